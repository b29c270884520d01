/*
 * Plain stand-in for the WeChat login and withdraw service. Nobody is logged in. Withdraw pays
 * nothing and answers false unless Pays is set; WithdrawHistory answers what was paid, as JSON
 * amount -> count, e.g. {"0.3":1}, or {} when nothing was. Amounts come in units of 1/10000
 * (3000 is 0.3). Every request is logged.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ETModel
{
    public class WeChat_AndroidHelps
    {
        public delegate void Callback(string message);
    }

    public class WeChatContral
    {
        public static readonly WeChatContral Instance = new WeChatContral();

        public ReactiveProperty<bool> mWexinIsLogin = new ReactiveProperty<bool>(false);
        // Set by a test to let Withdraw pay.
        public bool Pays;
        // Paid amount ("0.3") -> count.
        readonly Dictionary<string, int> paid = new Dictionary<string, int>();

        public void Init()
        {
            Debug.Log("WeChatContral.Init");
        }

        public void mInit()
        {
            Debug.Log("WeChatContral.mInit");
        }

        public void PushCoins(int coins, int level, Action<bool> callback)
        {
            Debug.Log("WeChatContral.PushCoins " + coins + " level " + level);
            callback(false);
        }

        public void Withdraw(int amount, Action<bool> callback)
        {
            Debug.Log("WeChatContral.Withdraw " + amount + (Pays ? " paid" : " refused"));
            if (Pays)
            {
                string key = (amount / 10000f).ToString(System.Globalization.CultureInfo.InvariantCulture);
                paid.TryGetValue(key, out int count);
                paid[key] = count + 1;
            }
            callback(Pays);
        }

        public void WithdrawHistory(WeChat_AndroidHelps.Callback onSuccess, WeChat_AndroidHelps.Callback onFail)
        {
            List<string> items = new List<string>();
            foreach (var item in paid)
            {
                items.Add("\"" + item.Key + "\":" + item.Value);
            }
            string history = "{" + string.Join(",", items) + "}";
            Debug.Log("WeChatContral.WithdrawHistory " + history);
            onSuccess(history);
        }
    }
}
