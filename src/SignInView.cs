/*
 * Shows a seven-day sign-in calendar built from SignInConfig entries, where SignNum counts the
 * days already claimed and SignData holds the saved time of the last claim. A day is claimable
 * only when it is the one after SignNum and today is not the same day as SignData. Claiming runs a
 * rewarded video, then records the claim, stores that day's config and opens GetPropView. The hint
 * counter follows UpdataHints while shown, animating toward the new total.
 */
using DG.Tweening;
using EasyExcelGenerated;
using FairyGUI;
using FUIFramework;
using System;
using UnityEngine;

public class SignInView : UiBase
{
    public override string WinName => "SignInView";

    public override string PanelName => "MainPanel";
    GList list;
    /// <summary>
    /// Config of the claimable day, captured while rendering and read by OnGet; it keeps its last
    /// value if no day is claimable.
    /// </summary>
    SignInConfig todayConfig;
    private Vector2 startPos;
    private Vector2 endPos;
    
    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnBack"].asButton.onClick.Add(OnBack);
        list = UiObjs["list"].asList;
        list.itemRenderer = OnItemRenderer;
        GGraph holder = UiObjs["holder"].asGraph;
        GameObject obj = MyGameManager.Instance.pool.Spawn("effect_hongbaojin_1", Vector3.zero, Quaternion.identity).gameObject;
        GoWrapper gw = new GoWrapper(obj);
        holder.SetNativeObject(gw);
    }
    protected override void OnShown()
    {
        base.OnShown();
        UiObjs["txtHint"].asTextField.text=MyGameInfo.Instance.HaveHints.ToString();
        MyGameInfo.Instance.UpdataHints += Instance_UpdataHints;
        // Fixed at seven items, rendering days 1 through 7.
        list.numItems = 7;

        if (!MyGameInfo.Instance.IsClick(20))
            AdControl.Instance.SendEvent("signin_num", MyGameInfo.Instance.SignNum.ToString());
    }
    private void OnItemRenderer(int index, GObject item)
    {
        index++;
        
        SignInConfig sic = MyGameInfo.Instance.GetSignInConfig(index);
        item.asCom.GetChild("txtDay").asTextField.text = $"第{index}天";
        item.asCom.GetChild("btnGet").asButton.visible = false;
        item.asCom.GetChild("mask").asLoader.visible = false;
        item.asCom.GetChild("haveGet").asLoader.visible = false;
        
        // Each config holds three reward slots whose type picks the icon: 0 a day-specific hongbao
        // icon, 1 hint, 2 pan, 3 a skin by id, 4 an anim icon, 5 a fixed icon; types 3 to 5 always
        // show a count of 1.
        for (int i = 0; i < 3; i++)
        {
            string url = "";
            int num = 0;
            if (sic.type[i] == 0)
            {
                url = "hongbao" + index;
                num = sic.num[i];
            }
            else if (sic.type[i] == 1)
            {
                url = "hint";
                num = sic.num[i];
            }
            else if (sic.type[i] == 2)
            {
                url = "pan";
                num = sic.num[i];
            }
            else if (sic.type[i] == 3)
            {
                // A skin the player already owns is shown with the hint icon instead.
                if (MyGameInfo.Instance.HaveSkin(sic.num[i].ToString()))
                {
                    url = "hint";
                }
                else
                {
                    url = $"{sic.num[i]}";
                }
                num = 1;
            }
            else if (sic.type[i] == 4)
            {
                url = $"anim{sic.num[i]}";
                num = 1;
            }
            else if (sic.type[i] == 5)
            {
                url = $"0";
                num = 1;
            }
            // An unmatched type leaves url empty and the count at 0.
            item.asCom.GetChild("loder"+(i+1)).asLoader.url = UIPackage.GetItemURL("MainPanel", url);
            item.asCom.GetChild("txtNum" + (i + 1)).asTextField.text = num.ToString();
        }
        // Example: with SignNum 3, days 1 to 3 render as claimed, day 4 is claimable if today
        // differs from SignData, and days 5 to 7 are greyed and untouchable.
        if (MyGameInfo.Instance.SignNum >= index)
        {
            item.asCom.GetChild("bg").asLoader.url = UIPackage.GetItemURL("MainPanel", "bg1");
            item.asCom.GetChild("haveGet").asLoader.visible = true;
            item.asCom.GetChild("mask").asLoader.visible = true;
            item.asCom.GetChild("loderXX").asLoader.visible = false;
        }
        else
        {
            // DateTime.Parse throws on text it cannot parse, so SignData must hold a date string
            // before this runs.
            if (MyGameInfo.Instance.SignNum+1 == index && !MyGameInfo.Instance.IsOneDay(MyGameInfo.Instance.today,DateTime.Parse(MyGameInfo.Instance.SignData)))
            {
                item.asCom.GetChild("bg").asLoader.url = UIPackage.GetItemURL("MainPanel", "bg2");
                item.asCom.GetChild("btnGet").asButton.visible = true;
                item.asCom.GetChild("btnGet").asButton.onClick.Add(OnGet);
                todayConfig = sic;
            }
            else
            {
                item.asCom.GetChild("bg").asLoader.url = UIPackage.GetItemURL("MainPanel", "bg1");
                item.asCom.GetChild("btnGet").asButton.visible = true;
                item.asCom.GetChild("btnGet").asButton.touchable = false;
                item.asCom.GetChild("btnGet").asButton.grayed = true;
            }
        }
    }

    private void Instance_UpdataGolds()
    {
        UiObjs["txtGold"].asTextField.text = MyGameInfo.Instance.Golds.ToString("f2");
    }

    private void Instance_UpdataHints()
    {
        // Starts from the number currently displayed, so the text must hold an integer, then
        // tweens it to HaveHints over half a second.
        int cur = int.Parse(UiObjs["txtHint"].asTextField.text);
        DOTween.To(() => cur, a => cur = a, MyGameInfo.Instance.HaveHints, 0.5f).OnUpdate(() =>
        {
            UiObjs["txtHint"].asTextField.text = cur.ToString();
        });
    }

    private void OnGet(EventContext context)
    {
        AdControl.Instance.ShowRwAd("qd_video", () =>
        {
            AdControl.Instance.SendEvent("video_signin", MyGameInfo.Instance.SignNum.ToString());
            // All state changes happen inside the reward callback, so nothing is recorded unless
            // that callback runs.
            MyGameInfo.Instance.SignData = MyGameInfo.Instance.today.ToString();
            MyGameInfo.Instance.propType = 2;
            MyGameInfo.Instance.signInConfig = todayConfig;
            // propType 2 and signInConfig are set, and SignNum is raised, before GetPropView
            // opens.
            MyGameInfo.Instance.SignNum += 1;
            UiManager.Instance.ShowWind("GetPropView");
            AudioController.Play("coins");
            AdControl.Instance.SendEvent("video_signin", MyGameInfo.Instance.SignNum.ToString());
            DoHideAnimation();
        }); 
    }

    private void OnBack(EventContext context)
    {
        DoHideAnimation();
    }
    private void OnDouble(EventContext context)
    {
    }
    protected override void OnHide()
    {
        base.OnHide();
        // Removes the handler added in OnShown so the hidden view's text stops updating.
        MyGameInfo.Instance.UpdataHints -= Instance_UpdataHints;
    }


}
