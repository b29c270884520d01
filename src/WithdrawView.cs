/*
 * Runs a withdrawal screen built on FairyGUI. OnInit wires the buttons and the "c1" controller.
 * Each OnShown refreshes the balance, then either asks WeChatContral for the withdrawal history
 * (when logged in) or goes straight to UpdateList. History values stored in MyGameInfo decide
 * which tier buttons are greyed and which c1 page is selected. OnClick and WD read that page to
 * choose between a withdrawal request and a hint. A looping DOTween timer scrolls a virtual
 * marquee list of random rows, and OnHide unsubscribes the balance handler and stops that timer.
 */
using UnityEngine;
using FairyGUI;
using System;
using DG.Tweening;
using ETModel;
using FUIFramework;
using Util;
/// <summary>
/// The selected index of controller "c1" acts as the current withdrawal tier. UpdateList and the
/// SuccUpdate methods write it, and OnClick and WD's callback read it.
/// </summary>
public class WithdrawView : UiBase
{
    /// <summary>
    /// Set by OnChanged to 3000 while c1 is on page 3 and to 0 otherwise. WD has a parameter of the
    /// same name, which hides this field inside WD.
    /// </summary>
    private int icon;
    public override string WinName
    {
        get
        {
            return "WithdrawView";
        }
    }
    public override string PanelName
    {
        get
        {
            return "MainPanel";
        }
    }
    public override string[] TionNameArray
    {
        get
        {
            return new string[] { "t0" };
        }
    }

    private GList listM;
    /// <summary>
    /// Next marquee row index for MoveListTo and OnKeyDown. It starts at 0, then cycles 1, 2, 3, 4,
    /// 1, … because values above 4 wrap back to 1.
    /// </summary>
    private int to = 0;
    /// <summary>
    /// Marquee timer, created in ShowMarquee and killed in OnHide.
    /// </summary>
    private Tween tween;
    System.Random random = new System.Random();
    /// <summary>
    /// Amounts picked at random for each marquee row in OnlistMRenderer.
    /// </summary>
    private float[] moneyArr = new float[] { 100, 150, 200 };
    /// <summary>
    /// Timer that hides the hint popup. ShowHint kills any running one first, so an older timer
    /// cannot hide a newer hint early.
    /// </summary>
    private Tween tween2;
    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnBack"].asButton.onClick.Add(OnBack);
        UiObjs["btnWithdraw"].asButton.onClick.Add(OnClick);
        UiObjs["btnLogin"].asButton.onClick.Add(OnLogin);
        UiObjs["btn0.3"].asButton.onClick.Add(OnButton3);
        UiObjs["btn15"].asButton.onClick.Add(OnButton2);
        UiObjs["btn0.4"].asButton.onClick.Add(OnButton4);
        UiObjs["btn0.5"].asButton.onClick.Add(OnButton5);
        UiObjs["btn100"].asButton.onClick.Add(OnButton1);
        UiObjs["btn150"].asButton.onClick.Add(OnButton1);
        UiObjs["btn200"].asButton.onClick.Add(OnButton1);
        UiObjs["btnSigin4"].asButton.onClick.Add(OnSigin4);
        UiObjs["btnSigin15"].asButton.onClick.Add(OnSigin15);
        UiCtrls["c1"].onChanged.Add(OnChanged);
        listM = UiObjs["listMarquee"].asList;
        // A virtual, looping list recycles row objects and fills them through itemRenderer, so the
        // row count set in ShowMarquee is all it needs.
        listM.SetVirtualAndLoop();
        listM.itemRenderer = OnlistMRenderer;
    }
    protected override void OnShown()
    {
        base.OnShown();
        // "F2" gives two decimals, so a balance of 12.5 shows as "12.50" before the currency
        // suffix.
        UiObjs["txtAllGolds"].asTextField.text = Singleton<MyGameInfo>.Instance.Golds.ToString("F2") + "元";
        UiObjs["txtID"].asTextField.text = "ID:" + Singleton<MyGameInfo>.Instance.hongbaoInfo.PlayerID.ToString();
        // Hides the hint popup and every condition group so nothing from the previous showing
        // lingers. The withdraw button is re-enabled because OnClick disables it.
        UiObjs["group1"].asGroup.visible = false;
        UiObjs["groupHint0.3"].asGroup.visible = false;
        UiObjs["groupHint0.4"].asGroup.visible = false;
        UiObjs["groupHint0.5"].asGroup.visible = false;
        UiObjs["groupHint15"].asGroup.visible = false;
        UiObjs["btnWithdraw"].asButton.touchable = true;
        // Both branches set the same button visibility. The logged-in branch refreshes history
        // from the server first, and its callback calls UpdateList once the reply arrives. The
        // other branch builds the buttons from history already stored.
        if (WeChatContral.Instance.mWexinIsLogin.Value)
        {
            UiObjs["btnWithdraw"].asButton.visible = true;
            UiObjs["btnLogin"].asButton.visible = false;
            GetHistory();
        }
        else
        {
            UiObjs["btnWithdraw"].asButton.visible = true;
            UiObjs["btnLogin"].asButton.visible = false;
            UpdateList();
        }
        // Subscribed on every show and removed in OnHide, so the handler is attached only once per
        // showing.
        Singleton<MyGameInfo>.Instance.UpdataGolds += Instance_UpdataGolds;
        ShowMarquee();
    }
    private void Instance_OnAwaken()
    {
        UiObjs["btnWithdraw"].asButton.touchable = true;
    }
    private void ShowMarquee()
    {
        // Four rows are registered. Because the list loops, scrolling past the last row wraps to
        // the first.
        listM.numItems = 4;
        int tmp = 0;
        // Tweens a throwaway int from 0 to 1 over 2 seconds with infinite loops. It serves purely
        // as a repeating 2-second timer whose step completion scrolls the marquee.
        tween = DOTween.To(() => tmp, x => tmp = x, 1, 2).SetLoops(-1).OnStepComplete(() =>
        {
            MoveListTo();
        });
    }

    private void MoveListTo()
    {
        // Scrolls with animation and, through the third argument, places the target row first in
        // the view.
        listM.ScrollToView(to, true, true);
        to++;
        if (to > 4)
        {
            to = 1;
        }
    }

    /// <summary>
    /// Scales each visible row by how close its centre is to the middle of the viewport, giving the
    /// centred row the largest size.
    /// </summary>
    private void DoSpecialEffect()
    {
        // Middle of the visible area in list content coordinates: the scroll offset plus half the
        // view height.
        float middle = listM.scrollPane.posY + listM.viewHeight / 2;

        int cnt = listM.numChildren;
        for (int i = 0; i < cnt; i++)
        {
            GObject obj = listM.GetChildAt(i);
            float dist = Mathf.Abs(middle - obj.y - obj.height / 2);
            if (dist > obj.height) //no intersection
                obj.SetScale(1, 1);
            else
            {
                // Scale grows linearly to 1.24 at the centre. For a row of height 40 at distance
                // 10 the result is 1 + 0.75 × 0.24 = 1.18. Rows at distance 40 or more stay at 1.
                float ss = 1 + (1 - dist / obj.height) * 0.24f;
                obj.SetScale(ss, ss);
            }
        }
    }
    private void OnSigin15()
    {
    }
    private void OnSigin4()
    {
    }
    private void OnSigin5()
    {
    }
    private void OnButton4()
    {
    }
    private void OnButton5()
    {
        // History key "3" is where GetHistory stores the "0.4" entry. Only a value of 2 shows the
        // 0.5 conditions; any other value hides all hint groups.
        if (Singleton<MyGameInfo>.Instance.GetWithdrawHistory(3.ToString()) == 2)
        {
            ShowCondition(0.5f);
            // Picks the threshold set. While the required login count (sigins) is still above
            // LoginNum, it uses taskLevel5_1 and sigins. Otherwise it uses taskLevel5_2 and
            // sigins2. Each progress bar takes the target as max and the current count as value.
            if (Singleton<MyGameInfo>.Instance.hongbaoInfo.sigins > Singleton<MyGameInfo>.Instance.LoginNum)
            {
                var strCondition1 = "1.通关" + Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel5_1 + "关：\n目前" + Singleton<MyGameInfo>.Instance.TodayLevel + "/" + Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel5_1;
                UiObjs["txtCondition0.5-1"].asTextField.text = strCondition1;
                UiObjs["pro0.5-1"].asProgress.max = Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel5_1;
                UiObjs["pro0.5-1"].asProgress.value = Singleton<MyGameInfo>.Instance.TodayLevel;

                var strCondition2 = "2.连续登陆" + Singleton<MyGameInfo>.Instance.hongbaoInfo.sigins + "天：\n目前" + Singleton<MyGameInfo>.Instance.LoginNum + "/" + Singleton<MyGameInfo>.Instance.hongbaoInfo.sigins;
                UiObjs["txtCondition0.5-2"].asTextField.text = strCondition2;
                UiObjs["pro0.5-2"].asProgress.max = Singleton<MyGameInfo>.Instance.hongbaoInfo.sigins;
                UiObjs["pro0.5-2"].asProgress.value = Singleton<MyGameInfo>.Instance.LoginNum;
            }
            else
            {
                var strCondition1 = "1.通关" + Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel5_2 + "关：\n目前" + Singleton<MyGameInfo>.Instance.TodayLevel + "/" + Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel5_2;
                UiObjs["txtCondition0.5-1"].asTextField.text = strCondition1;
                UiObjs["pro0.5-1"].asProgress.max = Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel5_2;
                UiObjs["pro0.5-1"].asProgress.value = Singleton<MyGameInfo>.Instance.TodayLevel;

                var strCondition2 = "2.连续登陆" + Singleton<MyGameInfo>.Instance.hongbaoInfo.sigins2 + "天：\n目前" + Singleton<MyGameInfo>.Instance.LoginNum + "/" + Singleton<MyGameInfo>.Instance.hongbaoInfo.sigins2;
                UiObjs["txtCondition0.5-2"].asTextField.text = strCondition2;
                UiObjs["pro0.5-2"].asProgress.max = Singleton<MyGameInfo>.Instance.hongbaoInfo.sigins2;
                UiObjs["pro0.5-2"].asProgress.value = Singleton<MyGameInfo>.Instance.LoginNum;
            }


        }
        else
        {
            ShowCondition(0);
        }
    }
    private void OnChanged(EventContext context)
    {
        if (UiCtrls["c1"].selectedIndex == 3)
        {
            icon = 3000;
        }
        else
        {
            icon = 0;
        }
    }
    /// <summary>
    /// Shared by the btn100, btn150 and btn200 buttons. It only hides all condition groups.
    /// </summary>
    private void OnButton1(EventContext context)
    {
        ShowCondition(0);
    }
    private void OnButton2()
    {
    }
    private void OnButton3()
    {
        // When newLevel has reached taskLevel03, the login button is enabled and the hints are
        // hidden. Otherwise the 0.3 group shows "current/target"; for example, newLevel 2 and
        // target 5 gives "2/5".
        if (Singleton<MyGameInfo>.Instance.newLevel >= Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel03)
        {
            UiObjs["btnLogin"].asButton.touchable = true;
            UiObjs["btnLogin"].asButton.grayed = false;
            ShowCondition(0);
        }
        else
        {
            ShowCondition(0.3f);
            UiObjs["txtTongguo"].asTextField.text = "通过" + Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel03 + "关:\n目前" + Singleton<MyGameInfo>.Instance.newLevel + "/" + Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel03;
        }
    }
    /// <summary>
    /// Shows at most one of the four hint groups. The comparisons are exact float equality, which
    /// matches because callers pass the same literals (0.3f, 0.4f, 0.5f). Any other value,
    /// including 0, hides all four.
    /// </summary>
    private void ShowCondition(float num)
    {
        if (num == 0.3f)
        {
            UiObjs["groupHint0.3"].asGroup.visible = true;
            UiObjs["groupHint15"].asGroup.visible = false;
            UiObjs["groupHint0.4"].asGroup.visible = false;
            UiObjs["groupHint0.5"].asGroup.visible = false;
        }
        else if (num == 15)
        {
            UiObjs["groupHint0.3"].asGroup.visible = false;
            UiObjs["groupHint15"].asGroup.visible = true;
            UiObjs["groupHint0.4"].asGroup.visible = false;
            UiObjs["groupHint0.5"].asGroup.visible = false;
        }
        else if (num == 0.4f)
        {
            UiObjs["groupHint0.3"].asGroup.visible = false;
            UiObjs["groupHint15"].asGroup.visible = false;
            UiObjs["groupHint0.4"].asGroup.visible = true;
            UiObjs["groupHint0.5"].asGroup.visible = false;
        }
        else if (num == 0.5f)
        {
            UiObjs["groupHint0.3"].asGroup.visible = false;
            UiObjs["groupHint15"].asGroup.visible = false;
            UiObjs["groupHint0.4"].asGroup.visible = false;
            UiObjs["groupHint0.5"].asGroup.visible = true;
        }
        else
        {
            UiObjs["groupHint0.3"].asGroup.visible = false;
            UiObjs["groupHint15"].asGroup.visible = false;
            UiObjs["groupHint0.4"].asGroup.visible = false;
            UiObjs["groupHint0.5"].asGroup.visible = false;
        }
    }
    private void OnLogin(EventContext context)
    {
    }

    void GetHistory()
    {
        // Success callback of the history request. It parses the reply into MyGameInfo's
        // withdrawal history and then rebuilds the tier buttons.
        WeChat_AndroidHelps.Callback historyCallback = new WeChat_AndroidHelps.Callback((historyMessage) =>
        {
            // An empty or null reply returns before UpdateList, so the buttons keep their current
            // state.
            if (historyMessage == null || historyMessage.Length < 1)
            {
                return;
            }
            Debug.Log("提现记录" + historyMessage);
            // The reply is flattened by stripping braces and splitting on commas, then colons. For
            // example, {"0.3":1,"0.5":0} gives history key 1 = 1 and key 2 = 0, and {} nothing.
            string[] historyArr = historyMessage.Replace("{", "").Replace("}", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Declared outside the loop. An entry whose key matches none of the three strings is
            // therefore stored under the previous entry's number, or under 0 if it comes first.
            int key = 0;
            foreach (var history in historyArr)
            {
                string keystr = history.Split(new[] { ':' })[0];
                // An entry with no colon throws here, and a non-integer value makes int.Parse
                // throw below. Either way, the remaining entries and UpdateList are skipped.
                string valuesstr = history.Split(new[] { ':' })[1];


                // Keys are compared with their quotes still attached. The mapping is "0.3" to 1,
                // "0.5" to 2 and "0.4" to 3.
                if (keystr == "\"0.3\"")
                {
                    key = 1;
                }
                if (keystr == "\"0.4\"")
                {
                    key = 3;
                }
                if (keystr == "\"0.5\"")
                {
                    key = 2;
                }

                Singleton<MyGameInfo>.Instance.SetWithdrawHistory(key.ToString(), int.Parse(valuesstr));
                Debug.Log(key + ":" + Singleton<MyGameInfo>.Instance.GetWithdrawHistory(key.ToString()));

            }
            UpdateList();
        });

        WeChat_AndroidHelps.Callback historyFailCallback = new WeChat_AndroidHelps.Callback((historyMessage) =>
        {
            Debug.Log("获取提现记录失败：" + historyMessage);
        });
        // The failure callback only logs, so the buttons stay as they were before the request.
        WeChatContral.Instance.WithdrawHistory(historyCallback, historyFailCallback);
    }


    /// <summary>
    /// State after the first tier is taken: only the 0.3 controls are greyed. It selects page 1 and
    /// shows that tier's conditions through OnButton5.
    /// </summary>
    void SuccUpdate()
    {
        UiObjs["btn0.3"].asButton.touchable = false;
        UiObjs["btn0.3"].asButton.grayed = true;
        UiObjs["txt0.3"].asTextField.grayed = true;
        UiObjs["n89"].asLoader.grayed = true;

        UiObjs["btn0.4"].asButton.touchable = true;
        UiObjs["btn0.4"].asButton.grayed = false;
        UiObjs["txt0.4"].asTextField.grayed = false;
        UiObjs["n92"].asLoader.grayed = false;

        UiObjs["btn0.5"].asButton.touchable = true;
        UiObjs["btn0.5"].asButton.grayed = false;
        UiObjs["txt0.5"].asTextField.grayed = false;
        UiObjs["n97"].asLoader.grayed = false;
        UiCtrls["c1"].selectedIndex = 1;
        OnButton5();
    }
    /// <summary>
    /// State after the second tier: the 0.3 and 0.4 controls are greyed, 0.5 stays active, and page
    /// 3 is selected.
    /// </summary>
    void SuccUpdate2()
    {
        UiObjs["btn0.3"].asButton.touchable = false;
        UiObjs["btn0.3"].asButton.grayed = true;
        UiObjs["txt0.3"].asTextField.grayed = true;
        UiObjs["n89"].asLoader.grayed = true;

        UiObjs["btn0.4"].asButton.touchable = false;
        UiObjs["btn0.4"].asButton.grayed = true;
        UiObjs["txt0.4"].asTextField.grayed = true;
        UiObjs["n92"].asLoader.grayed = true;

        UiObjs["btn0.5"].asButton.touchable = true;
        UiObjs["btn0.5"].asButton.grayed = false;
        UiObjs["txt0.5"].asTextField.grayed = false;
        UiObjs["n97"].asLoader.grayed = false;
        UiCtrls["c1"].selectedIndex = 3;
        OnButton2();
    }
    /// <summary>
    /// State after every tier: all three sets of controls are greyed and page 3 is selected.
    /// </summary>
    void SuccUpdate3()
    {
        UiObjs["btn0.3"].asButton.touchable = false;
        UiObjs["btn0.3"].asButton.grayed = true;
        UiObjs["txt0.3"].asTextField.grayed = true;
        UiObjs["n89"].asLoader.grayed = true;

        UiObjs["btn0.4"].asButton.touchable = false;
        UiObjs["btn0.4"].asButton.grayed = true;
        UiObjs["txt0.4"].asTextField.grayed = true;
        UiObjs["n92"].asLoader.grayed = true;

        UiObjs["btn0.5"].asButton.touchable = false;
        UiObjs["btn0.5"].asButton.grayed = true;
        UiObjs["txt0.5"].asTextField.grayed = true;
        UiObjs["n97"].asLoader.grayed = true;
        UiCtrls["c1"].selectedIndex = 3;
        OnButton2();
    }
    /// <summary>
    /// Checks history keys in the order 2, 3, 1, and the first with value 1 wins. For example,
    /// {1:1, 3:1} leads to SuccUpdate2. If none equals 1, every tier is enabled, page 0 is
    /// selected, and OnButton3 evaluates the 0.3 condition.
    /// </summary>
    void UpdateList()
    {
        if (Singleton<MyGameInfo>.Instance.GetWithdrawHistory(2.ToString()) == 1)
        {
            SuccUpdate3();
            return;
        }
        if (Singleton<MyGameInfo>.Instance.GetWithdrawHistory(3.ToString()) == 1)
        {
            SuccUpdate2();
            return;
        }
        if (Singleton<MyGameInfo>.Instance.GetWithdrawHistory(1.ToString()) == 1)
        {
            SuccUpdate();
            return;
        }
        UiObjs["btn0.3"].asButton.touchable = true;
        UiObjs["btn0.3"].asButton.grayed = false;
        UiObjs["txt0.3"].asTextField.grayed = false;
        UiObjs["n89"].asLoader.grayed = false;

        UiObjs["btn0.4"].asButton.touchable = true;
        UiObjs["btn0.4"].asButton.grayed = false;
        UiObjs["txt0.4"].asTextField.grayed = false;
        UiObjs["n92"].asLoader.grayed = false;

        UiObjs["btn0.5"].asButton.touchable = true;
        UiObjs["btn0.5"].asButton.grayed = false;
        UiObjs["txt0.5"].asTextField.grayed = false;
        UiObjs["n97"].asLoader.grayed = false;
        UiCtrls["c1"].selectedIndex = 0;
        OnButton3();
    }
    private void OnClick(EventContext context)
    {
        // Disabled to block repeated taps. The button is re-enabled only when a ShowHint timer
        // completes, and every branch below, including WD's result, ends in ShowHint.
        UiObjs["btnWithdraw"].asButton.touchable = false;
        // Page 0 withdraws once newLevel reaches taskLevel03. Page 2 always shows the conditions
        // hint, and every other page shows the insufficient-balance hint.
        if (UiCtrls["c1"].selectedIndex == 0)
        {
            if (Singleton<MyGameInfo>.Instance.newLevel >= Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel03)
            {
                WD(3000);
            }
            else
            {
                ShowHint("完成提现条件后可提现!");
            }
        }
        else if (UiCtrls["c1"].selectedIndex == 2)
        {
            ShowHint("完成提现条件后可提现!");
        }
        else
        {
            ShowHint("余额不足，继续游戏，赚取红包！");
        }
    }
    private void WD(int icon)
    {
        // The callback reads c1 when the result arrives, so the page at that moment decides which
        // SuccUpdate runs.
        WeChatContral.Instance.Withdraw(icon, (b) =>
        {
            Debug.Log("提现结果：" + b.ToString());
            if (b)
            {
                if (UiCtrls["c1"].selectedIndex == 0)
                {
                    SuccUpdate();
                    // The analytics event for each tier is sent only when IsClick returns false
                    // for that tier's number.
                    if (Singleton<MyGameInfo>.Instance.IsClick(333333) == false)
                    {
                        Singleton<AdControl>.Instance.SendEvent("0.3with");
                    }
                }
                else if (UiCtrls["c1"].selectedIndex == 1)
                {
                    SuccUpdate2();
                    if (Singleton<MyGameInfo>.Instance.IsClick(444444) == false)
                    {
                        Singleton<AdControl>.Instance.SendEvent("0.5with", Singleton<MyGameInfo>.Instance.currLevel.ToString());
                    }
                }
                else if (UiCtrls["c1"].selectedIndex == 2)
                {
                    SuccUpdate3();
                    if (Singleton<MyGameInfo>.Instance.IsClick(555555) == false)
                    {
                        Singleton<AdControl>.Instance.SendEvent("new_0.5with");
                    }
                }
                ShowHint("提现已提交，请注意微信消息！");
                // A one-second dummy tween serves as a delay before the history is fetched again
                // from the server.
                int tmp = 0;
                DOTween.To(() => tmp, x => tmp = x, 1, 1).OnComplete(() =>
                {
                    GetHistory();
                });

            }
            else
            {
                ShowHint("提现失败！");
            }
        });

    }

    /// <summary>
    /// Puts the message in the popup and shows it for 1.5 seconds. When the popup hides, the
    /// withdraw button is re-enabled.
    /// </summary>
    private void ShowHint(string msg)
    {
        UiObjs["n56"].asTextField.text = msg;

        if (tween2 != null)
        {
            tween2.Kill();
        }
        UiObjs["group1"].asGroup.visible = true;

        int tmp = 0;
        tween2 = DOTween.To(() => tmp, x => tmp = x, 1, 1.5f).OnComplete(() =>
        {
            UiObjs["group1"].asGroup.visible = false;
            UiObjs["btnWithdraw"].asButton.touchable = true;
        });
    }
    /// <summary>
    /// If MainView or GameView is open, the view just hides. Otherwise it opens BoxView when keys
    /// are 3 or more, or WinView when isWining is set and BoxView is not open, and then hides.
    /// </summary>
    void OnBack(EventContext context)
    {
        if (Singleton<UiManager>.Instance.IsOpenWindow(nameof(MainView)) || Singleton<UiManager>.Instance.IsOpenWindow(nameof(GameView)))
        {
            DoHideAnimation();
            return;
        }



        if (Singleton<MyGameInfo>.Instance.keys >= 3)
        {
            Singleton<UiManager>.Instance.ShowWind(nameof(BoxView));

        }
        else
        {
            if (Singleton<MyGameInfo>.Instance.isWining && !Singleton<UiManager>.Instance.IsOpenWindow(nameof(BoxView)))
            {
                Singleton<UiManager>.Instance.ShowWind("WinView");
            }

        }
        DoHideAnimation();
    }
    void OnlistMRenderer(int index, GObject item)
    {
        // Each row render draws a new ID in [100000, 900000) and a random amount from moneyArr, so
        // recycled rows show new text each time.
        item.asCom.GetChild("n1").asTextField.text = "恭喜ID:" + random.Next(100000, 900000) + "提现" + moneyArr[random.Next(0, moneyArr.Length)] + "元";
    }
    private void Instance_UpdataGolds()
    {
        // Uses the same formatting as OnShown, keeping the balance text consistent after gold
        // changes.
        UiObjs["txtAllGolds"].asTextField.text = Singleton<MyGameInfo>.Instance.Golds.ToString("F2") + "元";
    }
    protected override void DoHideAnimation()
    {
        base.DoHideAnimation();
    }

    protected override void OnHide()
    {
        base.OnHide();
        Singleton<MyGameInfo>.Instance.UpdataGolds -= Instance_UpdataGolds;
        // Stops the infinite marquee timer; otherwise it would keep scrolling the list after the
        // view hides.
        tween.Kill();

    }
    /// <summary>
    /// Escape quits the application. Space logs the current index and advances the marquee exactly
    /// as MoveListTo does, with the same wrap from 4 back to 1.
    /// </summary>
    private void OnKeyDown(EventContext context)
    {
        if (context.inputEvent.keyCode == KeyCode.Escape)
        {
            Application.Quit();
        }
        if (context.inputEvent.keyCode == KeyCode.Space)
        {
            Debug.Log(to);
            listM.ScrollToView(to, true, true);
            to++;
            if (to > 4)
            {
                to = 1;
            }
        }
    }

}
