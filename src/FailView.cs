/*
 * Runs the level-fail window. OnShown writes the level and star total, plays the "fail" sound,
 * shows a message ad, hides the banner and locks the four buttons for one second. Home, restart
 * and level each open a next step and play the hide animation. Lucky opens the turntable after a
 * rewarded ad. luckyN is shared state: the lucky reward sets it to 1 so the next restart skips the
 * interstitial, and restart sets it back to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using FUIFramework;
using DG.Tweening;
using Util;

public class FailView : UiBase
{
 
    public override string WinName
    {
        get { return "FailView"; }
    }
    public override string PanelName
    {
        get { return "MainPanel"; }
    }
    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnHome"].asButton.onClick.Add(OnHome);
        UiObjs["btnRestart"].asButton.onClick.Add(OnRestart);

        UiObjs["btnLucky"].asButton.onClick.Add(OnLucky);
        UiObjs["btnLevel"].asButton.onClick.Add(OnLevel);
    }

    private void OnLevel(FairyGUI.EventContext context)
    {
        // "mapu" goes out only while IsClick(1) is false, "mapp" on every press.
        if (!Singleton<MyGameInfo>.Instance.IsClick(1))
        {
            Singleton<AdControl>.Instance.SendEvent("mapu");
        }
        Singleton<AdControl>.Instance.SendEvent("mapp");
        Singleton<UiManager>.Instance.ShowWind("SectionView");
        DoHideAnimation();
    }

    private void OnLucky(FairyGUI.EventContext context)
    {
        Singleton<AdControl>.Instance.ShowRwAd("level_up_lucky_video", () => {
            Singleton<MyGameInfo>.Instance.panNum += 1;
            Singleton<UiManager>.Instance.ShowWind("TurntableView");
            HideAD();
            // Makes the next OnRestart skip the interstitial ad.
            Singleton<MyGameInfo>.Instance.luckyN = 1;
        }, null, null);
    }
    private void OnHome()
    {
        Singleton<UiManager>.Instance.ShowWind("MainView");
        DoHideAnimation();
    }
    private void OnRestart()
    {
        // The interstitial runs only when HaveWinIntAd holds for the current level and luckyN is
        // 0.
        if (Singleton<MyGameManager>.Instance.HaveWinIntAd(Singleton<MyGameInfo>.Instance.currLevel)&& Singleton<MyGameInfo>.Instance.luckyN == 0)
        {
            Singleton<AdControl>.Instance.ShowIntAd("level_fail", null, null);
        }
        // Cleared after the check, so only the first restart after a lucky reward skips the ad.
        Singleton<MyGameInfo>.Instance.luckyN = 0;

        Singleton<AdControl>.Instance.SendEvent("fail_to_restartu", Singleton<MyGameInfo>.Instance.currLevel.ToString());
        if (!Singleton<MyGameInfo>.Instance.IsClick(11))
        {
            Singleton<AdControl>.Instance.SendEvent("fail_to_restartp", Singleton<MyGameInfo>.Instance.currLevel.ToString());
        }
        Singleton<MyGameManager>.Instance.ReStart();
        DoHideAnimation();
    }

    protected override void OnShown()
    {
        base.OnShown();
        UiObjs["txtLevel"].asTextField.text = Singleton<MyGameInfo>.Instance.currLevel.ToString();
        // Example: 14 stars gathered with maxLevel 10 shows "14/30".
        UiObjs["txtAllStar"].asTextField.text = Singleton<MyGameInfo>.Instance.AllGetStars.ToString()+"/"+ (Singleton<MyGameInfo>.Instance.maxLevel * 3).ToString();
        AudioController.Play("fail");
        ShowAD();
    }

    
    private void ShowAD()
    {
        Singleton<AdControl>.Instance.ShowMessageAd("msg", 0, 0, null, null, null);
        Singleton<AdControl>.Instance.HideBanner();
        Waiting(false);
        int i = 0;
        // Tweens a local counter from 0 to 1 over one second purely as a timer, and OnComplete
        // unlocks the buttons.
        DOTween.To(() => i, x => i = x, 1, 1f).OnComplete(()=> {
            Waiting(true);
        });
    }
    private void Waiting(bool b)
    {
        UiObjs["btnHome"].asButton.touchable = b;
        UiObjs["btnRestart"].asButton.touchable = b;
        UiObjs["btnLucky"].asButton.touchable = b;
        UiObjs["btnLevel"].asButton.touchable = b;
    }
    private void HideAD()
    {
        Singleton<AdControl>.Instance.HideMessageAd();
    }
    protected override void OnHide()
    {
        base.OnHide();
        // Also removes the message ad shown in OnShown when the window closes by any path.
        HideAD();
    }
}
