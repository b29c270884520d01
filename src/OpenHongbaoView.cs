/*
 * Shows a red-envelope popup that takes one of two paths on each show. The first-level new-player
 * envelope is used when currLevel is 1 and haveNewHongbao is 0; otherwise a video-gated envelope
 * is shown, and its close button appears only after a three-second countdown. OnOpen repeats the
 * same test as OnShown, so the two must stay in step. The first path stores a fixed 18.88 and sets
 * haveNewHongbao to 1, which sends later shows to the other path. Both open paths end by showing
 * ObtainView after setting currHongbao, then hiding this view.
 */
using DG.Tweening;
using FairyGUI;
using FUIFramework;
using UnityEngine;

public class OpenHongbaoView : UiBase
{
    public override string WinName => "OpenHongbaoView";

    public override string PanelName => "MainPanel";

    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnOpen"].asButton.onClick.Add(OnOpen);
        UiObjs["btnClose"].asButton.onClick.Add(OnClose);
        GGraph holder = UiObjs["holder"].asGraph;
        // The spawned effect is wrapped in a GoWrapper and attached to the holder graph once at
        // init, so it persists across shows.
        GameObject obj = MyGameManager.Instance.pool.Spawn("effect_hongbaog2j", Vector3.zero, Quaternion.identity).gameObject;
        GoWrapper gw = new GoWrapper(obj);
        holder.SetNativeObject(gw);
    }
    protected override void OnShown()
    {
        base.OnShown();
        
        if (MyGameInfo.Instance.currLevel==1 && MyGameInfo.Instance.hongbaoInfo.haveNewHongbao==0)
        {
            UiObjs["groupNew"].asGroup.visible = true;
            UiObjs["groupOther"].asGroup.visible = false;
            // The close button is hidden on this path too, so the new-player envelope can only be
            // left by opening it.
            UiObjs["btnClose"].asButton.visible = false;
            UiObjs["txtTime"].text = "";
        }
        else
        {
            UiObjs["groupNew"].asGroup.visible = false;
            UiObjs["groupOther"].asGroup.visible = true;
            UiObjs["btnClose"].asButton.visible = false;
            UiObjs["txtGap"].asTextField.visible = true;
            // CountDown re-shows btnClose after three seconds; without it this path offers no way
            // out except the ad.
            CountDown();
            if (MyGameInfo.Instance.hongbaoInfo.currHongbaoType == 4)
            {
                UiObjs["n9"].asTextField.text = "消除红包";
            }
            else
            {
                UiObjs["n9"].asTextField.text = "过关红包";
            }

        }
        AudioController.Play("hongbao");
        // Example: with Golds at 12.5 the text shows 87.50, to two decimals; txtGap is written on
        // both paths but set visible only on the second.
        UiObjs["txtGap"].asTextField.text = $"还差{100-MyGameInfo.Instance.Golds:f2}元提现！";
    }
    
    private void OnClose(EventContext context)
    {
        // Closing may return to WinView when a win is pending and may show an interstitial for the
        // current level, then hides this view.
        if (MyGameInfo.Instance.isWining)
        {
            UiManager.Instance.ShowWind("WinView");
        }
        if (MyGameManager.Instance.HaveWinIntAd(MyGameInfo.Instance.currLevel)) 
        {
            AdControl.Instance.ShowIntAd("level_win");
        }
        DoHideAnimation();
    }
    private void OnOpen(EventContext context)
    {
        if (MyGameInfo.Instance.currLevel == 1 && MyGameInfo.Instance.hongbaoInfo.haveNewHongbao == 0)
        {
            MyGameInfo.Instance.hongbaoInfo.currHongbao = 18.88f;
            UiManager.Instance.ShowWind("ObtainView");
            MyGameInfo.Instance.hongbaoInfo.haveNewHongbao = 1;
            DoHideAnimation();
        }
        else
        {
            string type = "";
            if (MyGameInfo.Instance.hongbaoInfo.currHongbaoType == 1)
            {
                type = "hb_video";
            }
            if (MyGameInfo.Instance.hongbaoInfo.currHongbaoType == 4)
            {
                type = "eliminate_hb_video";
            }
            // Only types 1 and 4 map to a rewarded-video placement; any other type leaves type
            // empty, so the click does nothing.
            if (type.Length > 0)
            {
                AdControl.Instance.ShowRwAd(type, () =>
                {
                    // The amount is drawn from GetHongbao only inside the reward callback, so
                    // nothing is granted unless that callback runs.
                    MyGameInfo.Instance.hongbaoInfo.currHongbao = MyGameInfo.Instance.hongbaoInfo.GetHongbao();
                    UiManager.Instance.ShowWind("ObtainView");
                    MyGameInfo.Instance.haveVideoing = true;
                    if (type == "hb_video")
                    {
                        AdControl.Instance.SendEvent("level_hb", $"{MyGameInfo.Instance.currLevel}");
                    }
                    DoHideAnimation();
                });
            }
        }
    }
    private void CountDown()
    {
        int time = 3;
        // Tweens the int from 3 down to 0 linearly over 3 seconds; each tween step writes the
        // current value, and OnComplete clears the text and reveals btnClose.
        DOTween.To(() => time, x => time = x, 0, 3f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            UiObjs["txtTime"].text = time.ToString();
        }).OnComplete(() =>
        {
            UiObjs["txtTime"].text = "";
            UiObjs["btnClose"].asButton.visible = true;
        });
    }
    protected override void OnHide()
    {
        base.OnHide();
    }

    
}
