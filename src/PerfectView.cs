/*
 * Offers a rewarded video that raises the level result to three stars before the win screen. The
 * stars shown come from currStars, and the decline button appears only two seconds after each
 * show. Either choice opens WinView and hides this view; only the ad path first sets currStars to
 * 3 and luckyN to 1.
 */
using DG.Tweening;
using FUIFramework;
using UnityEngine;

public class PerfectView : UiBase
{
    public override string WinName => "PerfectView";

    public override string PanelName => "MainPanel";

    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnPerfect"].asButton.onClick.Add(OnPerfect);
        UiObjs["btnNo"].asButton.onClick.Add(OnNo);
    }

    private void OnNo(FairyGUI.EventContext context) 
    {
        UiManager.Instance.ShowWind("WinView");
        DoHideAnimation();
    }

    private void OnPerfect(FairyGUI.EventContext context) 
    {
        AdControl.Instance.ShowRwAd("perfect_video", () =>
        {
            MyGameManager.Instance.currStars = 3;
            MyGameInfo.Instance.luckyN = 1;
            UiManager.Instance.ShowWind("WinView");
            DoHideAnimation();
        }); 
    }

    protected override void OnShown()
    {
        base.OnShown();
        SetStars(MyGameManager.Instance.currStars);
        UiObjs["btnNo"].asButton.visible = false;
        int time = 0; 
        // A throwaway int tween from 0 to 1, used only as a two-second timer for revealing btnNo.
        DOTween.To(() => time, x => time = x, 1, 2).OnComplete(()=> 
        {
            UiObjs["btnNo"].asButton.visible = true;
        }); 
    }
    private void SetStars(int n)
    {
        // Loops i from 1 to 3; for n of 2, star1 and star2 show and star3 hides.
        for (int i = 1; i < 4; i++)
        {
            if (i <= n)
            {
                UiObjs[$"star{i}"].asImage.visible = true;
            }
            else
            {
                UiObjs[$"star{i}"].asImage.visible = false;
            }
        }
    }
    protected override void OnHide()
    {
        base.OnHide();
    }


}
