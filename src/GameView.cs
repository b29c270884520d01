/*
 * Runs the in-level HUD. When MyGameManager raises ClickStart, it starts a countdown and a
 * progress bar. It shows a finger guide at half time and a red warning at five seconds, then sends
 * win, fail, hint, skip and restart to other windows, ads and analytics events. MyGameManager
 * events are subscribed in OnShown and removed in OnHide. The handlers share the stored tweens and
 * the isStart and stars flags with SetDefaultValue, which resets them and kills those tweens
 * before a new run. Win and fail both wait one second on tween2 before leaving the view, and
 * OnHint does nothing while that wait runs.
 */
using System;
using DG.Tweening;
using EasyExcelGenerated;
using FairyGUI;
using FUIFramework;
using UnityEngine;
using Util;

public class GameView : UiBase
{
    public override string WinName { get { return "GameView"; } }
    public override string PanelName { get { return "MainPanel"; } }
    /// <summary>
    /// This view plays these transitions through UiTions: t0 in Instance_ClickHint and t2 in
    /// RedHint.
    /// </summary>
    public override string[] TionNameArray
    {
        get
        {
            return new string[] { "t0" ,"t2"};
        }
    }

    /// <summary>
    /// Countdown length in seconds. OnShown replaces the 9 with levelsConfig.time.
    /// </summary>
    int levelTime = 9;

    /// <summary>
    /// Seconds of the last progress bar stage, in which the bar falls from 60 to 0. OnShown reads
    /// it from levelsConfig.starTime.
    /// </summary>
    int starTime = 7;

    int starTime2 = 2;
    /// <summary>
    /// Countdown stage: 3 before the half-time guide, 2 after it, 1 after the five-second warning.
    /// Each check in Instance_ClickStart needs the previous value, so each stage fires once per
    /// run.
    /// </summary>
    int stars = 3;
    private int currTime;
    private bool isStart;
    private Tween tween;
    private Tween tween2;
    private Tween tween3;
    /// <summary>
    /// Reassigned when the first bar stage completes, so KillTween stops whichever stage is
    /// running.
    /// </summary>
    private GTweener gtween;
    /// <summary>
    /// Hint particle that OnInit takes from the pool once. OnHint replays it.
    /// </summary>
    private ParticleSystem hint;

    /// <summary>
    /// Wires every button once. The particle is wrapped in a GoWrapper so it renders inside the
    /// holder graph, and it is scaled by 100 on each axis.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnMore"].asButton.onClick.Add(OnMore);
        UiObjs["btnRestart"].asButton.onClick.Add(OnRestart);
        UiObjs["btnSkip"].asButton.onClick.Add(OnSkip);
        UiObjs["btnHint"].asButton.onClick.Add(OnHint);
        UiObjs["NavigationView"].asCom.GetChild("btnClose").asButton.onClick.Add(OnClose);
        UiObjs["NavigationView"].asCom.GetChild("btnLevel").asButton.onClick.Add(OnLevel);
        UiObjs["NavigationView"].asCom.GetChild("btnHome").asButton.onClick.Add(OnHome);

        // btnMuiceClose restores Music volume and the FairyGUI sound volume to 1, and btnMuiceOpen
        // sets both to 0. OnShown reads the Music volume back to pick the ms controller page.
        UiObjs["NavigationView"].asCom.GetChild("btnMuiceClose").asButton.onClick.Add(() => {
            AudioController.SetCategoryVolume("Music", 1f);
            GRoot.inst.soundVolume =1f;
        });
        UiObjs["NavigationView"].asCom.GetChild("btnMuiceOpen").asButton.onClick.Add(() => {
            AudioController.SetCategoryVolume("Music", 0f);
            GRoot.inst.soundVolume = 0f;
        });
        // The BGM pair only changes the BGM category. OnShown maps a volume of exactly 0 to bgm
        // page 1.
        UiObjs["NavigationView"].asCom.GetChild("btnBGMClose").asButton.onClick.Add(() => {
            AudioController.SetCategoryVolume("BGM", 1f);
        });
        UiObjs["NavigationView"].asCom.GetChild("btnBGMOpen").asButton.onClick.Add(() => {
            AudioController.SetCategoryVolume("BGM", 0f);
        });

        UiObjs["btnWithDraw"].asButton.onClick.Add(OnWithDraw);
        UiObjs["BtnDividend"].asButton.onClick.Add(OnDividend);
        UiObjs["BtnQuestion"].asButton.onClick.Add(OnQuestion);
        GGraph h = UiObjs["holder"].asGraph;

        hint = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_tishi", Vector3.zero, Quaternion.identity).GetComponent<ParticleSystem>();
        GoWrapper wrapper = new GoWrapper(hint.gameObject);
        h.SetNativeObject(wrapper);
        hint.transform.localScale = new Vector3(100, 100, 100);
    }

    /// <summary>
    /// Resets the HUD for a new level, subscribes to the manager events, loads the level timings
    /// and picks which buttons to show from the hongbao and hint state.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();
        UiObjs["NavigationView"].asCom.visible =false;
        UiObjs["groupHint"].asGroup.visible =false;
        UiObjs["btnSkip"].asButton.visible =false;
        UiObjs["btnHint"].asButton.visible =true;
        UiObjs["groupGuide"].asGroup.visible =false;
        // The time text written here still uses the previous levelTime. txtTime is written again
        // after the level config is read below.
        SetDefaultValue();
        // Each += here is paired with a -= in OnHide. Without that pairing, handlers would pile up
        // and fire more than once after the view is shown again.
        Util.Singleton<MyGameManager>.Instance.EndHint+=Instance_EndHint;
        Util.Singleton<MyGameManager>.Instance.OnWin+=Instance_OnWin;
        Util.Singleton<MyGameManager>.Instance.OnFail+=Instance_OnFail;
        Util.Singleton<MyGameManager>.Instance.ClickStart+=Instance_ClickStart;
        Util.Singleton<MyGameManager>.Instance.ClickHint+=Instance_ClickHint;
        levelTime = Util.Singleton<MyGameManager>.Instance.levelsConfig.time;
        starTime = Util.Singleton<MyGameManager>.Instance.levelsConfig.starTime;
        starTime2 = Util.Singleton<MyGameManager>.Instance.levelsConfig.starTime2;
        UiObjs["txtTime"].asTextField.text =levelTime.ToString()+"秒";
        UiObjs["txtDividend"].asTextField.text =Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.dayEarnings.ToString("F2");
        // Shows how many levels remain as fengHongInv minus fengHongPro. Instance_OnWin raises
        // fengHongPro by one on the non-rim path.
        UiObjs["txtGetFenghong"].asTextField.text=string.Format("还差{0}关可获得分红部件",Util.Singleton<MyGameInfo>.Instance.fengHongInv-Util.Singleton<MyGameInfo>.Instance.fengHongPro);
        if (AudioController.GetCategoryVolume("BGM") ==0f)
        {
            UiObjs["NavigationView"].asCom.GetController("bgm").selectedIndex=1;
        }
        else
        {
            UiObjs["NavigationView"].asCom.GetController("bgm").selectedIndex =0;
        }
        if (AudioController.GetCategoryVolume("Music") == 0f)
        {
            UiObjs["NavigationView"].asCom.GetController("ms").selectedIndex = 1;
        }
        else
        {
            UiObjs["NavigationView"].asCom.GetController("ms").selectedIndex = 0;
        }

        // With no new hongbao, the rim, menu, restart, skip and hint controls are all hidden. The
        // else branch shows them, which also overrides the hidden skip button set above.
        if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.haveNewHongbao==0)
        {
            UiObjs["groupRim"].asGroup.visible =false;
            UiObjs["btnMore"].asButton.visible =false;
            UiObjs["btnRestart"].asButton.visible =false;
            UiObjs["btnSkip"].asButton.visible =false;
            UiObjs["btnHint"].asButton.visible =false;
            UiObjs["imgHintNum"].asImage.visible =false;
            UiObjs["txtHint"].asTextField.visible =false;
            UiObjs["n5"].asImage.visible =false;

        }
        else{
            UiObjs["groupRim"].asGroup.visible =true;
            UiObjs["btnMore"].asButton.visible =true;
            UiObjs["btnRestart"].asButton.visible =true;
            UiObjs["btnSkip"].asButton.visible =true;
            UiObjs["btnHint"].asButton.visible =true;
            UiObjs["imgHintNum"].asImage.visible =true;
            UiObjs["txtHint"].asTextField.visible =true;
            
            // With hints in stock the count badge shows the number. With none, n5 is shown instead
            // and the badge is hidden.
            if (Util.Singleton<MyGameInfo>.Instance.HaveHints>0)
            {
            UiObjs["n5"].asImage.visible =false;
            UiObjs["imgHintNum"].asImage.visible =true;
            UiObjs["txtHint"].asTextField.visible =true;
            UiObjs["txtHint"].asTextField.text =Util.Singleton<MyGameInfo>.Instance.HaveHints.ToString();
            }
            else
            {
                UiObjs["n5"].asImage.visible =true;
            UiObjs["imgHintNum"].asImage.visible =false;
            UiObjs["txtHint"].asTextField.visible =false;

            }
            
        }
        UiObjs["groupTip"].asGroup.visible =true;
        if (Util.Singleton<MyGameInfo>.Instance.currLevel == 1)
        {
            //显示第一关游戏摆放手指
            Util.Singleton<MyGameManager>.Instance.ShowFingerOnClick();
        }
        // Checked last, so isRim hides groupRim even when the hongbao branch just showed it.
        if (Util.Singleton<MyGameInfo>.Instance.isRim)
        {
            UiObjs["groupRim"].asGroup.visible =false;
        }
    }

    private void OnQuestion(EventContext context)
    {
        Util.Singleton<UiManager>.Instance.ShowWind("StrategyView");
    }
    private void OnDividend(EventContext context)
    {
        Util.Singleton<UiManager>.Instance.ShowWind("DividendView");
    }

    /// <summary>
    /// Shows the sign-in marker only when IsOneDay reports today and SignData as different days.
    /// SignData goes through Convert.ToDateTime, which throws FormatException on text it cannot
    /// parse.
    /// </summary>
    private void Instance_UpdataRedPoint()
    {
        if (Util.Singleton<MyGameInfo>.Instance.IsOneDay(Util.Singleton<MyGameInfo>.Instance.today,Convert.ToDateTime(Util.Singleton<MyGameInfo>.Instance.SignData)))
        {
            UiObjs["hintSigin"].asGraph.visible =false;
        }
        else{
            UiObjs["hintSigin"].asGraph.visible =true;
        }
    }
    private void OnTurntable(EventContext context)
    {
       Util.Singleton<UiManager>.Instance.ShowWind("TurntableView");
    }

        private void OnSigin(EventContext context)
    {
        Util.Singleton<UiManager>.Instance.ShowWind("SignInView");
    }

    private void OnWithDraw(EventContext context)
    {
        Util.Singleton<UiManager>.Instance.ShowWind("WithdrawView");
    }


    /// <summary>
    /// Ignored while t0 is still playing, so repeated clicks do not restart the banner. After t0,
    /// n26 is faded to alpha 1 over one second and then hidden.
    /// </summary>
    private void Instance_ClickHint()
    {
        if (UiTions["t0"].playing)
	        {
		        return;
	        }

        UiObjs["n26"].asGroup.visible =true;
        UiTions["t0"].Play(()=>{
        UiObjs["n26"].asGroup.TweenFade(1,1f).OnComplete(()=>{
            UiObjs["n26"].asGroup.visible =false;
        });
       });
        

    }
    /// <summary>
    /// Starts the level countdown, the two-stage progress bar and the level-start event on the
    /// first ClickStart of a run.
    /// </summary>
    private void Instance_ClickStart()
    {
        // ClickStart can be raised repeatedly, and isStart keeps a second countdown from starting.
        // SetDefaultValue clears it so the next click starts again.
        if (isStart)
        {
            return;
        }
        isStart =true;

        int i = 0;
        // Tweens i linearly from 0 to levelTime over levelTime seconds, so i grows by about one
        // per second and currTime counts down from levelTime.
        tween = DOTween.To(()=> { return i; },  x => { i = x; },levelTime,levelTime).OnUpdate(()=>{
            currTime = levelTime-i;
            UiObjs["txtTime"].asTextField.text =currTime.ToString()+"秒";
            // levelTime / 2 is integer division. For levelTime 20, the guide appears at currTime
            // 10 and the warning at 5. For levelTime 9 the half is 4, already at or below 5, so
            // both fire in the same update.
            if (currTime <= levelTime / 2&&stars ==3)
            {
                ShowGuide();
                stars = 2;
            }
            if (currTime <=5&&stars ==2)
            {
                RedHint();
                stars=1;
                Util.Singleton<MyGameManager>.Instance.BackFire();
            }
        }).OnComplete(()=>{
            // Running out of time takes the same path as a fail raised by the manager.
            Instance_OnFail();
        }).SetEase(Ease.Linear);

        UiObjs["groupTip"].asGroup.visible =false;

        // The bar starts at 100, as set by SetDefaultValue. For levelTime 30 and starTime 10, it
        // falls to 60 over 20 seconds, then to 0 over the last 10.
        gtween =UiObjs["progress"].asProgress.TweenValue(60,levelTime-starTime).OnComplete(()=>{
            gtween =UiObjs["progress"].asProgress.TweenValue(0,starTime);
        });

            if (Util.Singleton<MyGameInfo>.Instance.currLevel == 1)
            {
                //隐藏第一关游戏摆放手指
                Util.Singleton<MyGameManager>.Instance.HideFinger();
            }

            // The key is currLevel plus 1000. For any level of 1 or more it differs from the fixed
            // keys 1, 10, 12, 13 and 14 used by the other handlers.
            if (!Util.Singleton<MyGameInfo>.Instance.IsClick(Util.Singleton<MyGameInfo>.Instance.currLevel+1000))
            {
                Util.Singleton<AdControl>.Instance.SendEvent("Levelstart",Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
            }
    }
    /// <summary>
    /// Turns the time text red while t2 plays, then back to black when t2 completes.
    /// </summary>
    private void RedHint()
    {
        UiObjs["txtTime"].asTextField.color=Color.red;
        UiTions["t2"].Play(()=>{
            UiObjs["txtTime"].asTextField.color=Color.black;
        });
    }
    /// <summary>
    /// Tells the manager first. A one-second tween held in tween2 then delays FailView, the failure
    /// events and hiding this view.
    /// </summary>
    private void Instance_OnFail()
    {
        int i = 0;
        Util.Singleton<MyGameManager>.Instance.OnFailing();
        tween2= DOTween.To(()=> { return i; },  x => { i = x; },1,1).OnComplete(()=>{
            Util.Singleton<UiManager>.Instance.ShowWind("FailView");
            //输了
            Util.Singleton<AdControl>.Instance.SendEvent("level_failu",Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());

            if (!Util.Singleton<MyGameInfo>.Instance.IsClick(10))
            {
                Util.Singleton<AdControl>.Instance.SendEvent("level_failp",Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
            }

            DoHideAnimation();
        });
    }
    /// <summary>
    /// KillTween runs first so the countdown cannot complete and report a fail after a win. The
    /// one-second wait in tween2 then picks the next window.
    /// </summary>
    private void Instance_OnWin()
    {
        KillTween();
        int i = 0;
        tween2= DOTween.To(()=> { return i; },  x => { i = x; },1,1).OnComplete(()=>{
            if (Util.Singleton<MyGameInfo>.Instance.isRim)
            {
                Util.Singleton<UiManager>.Instance.ShowWind("WinView");
                DoHideAnimation();
            }
            else        
            {   
                // isWining is read and cleared by GetPropView.OnGet, which then calls NextLevel.
                // DeleteAllWindows closes this view on this path, in place of DoHideAnimation.
                Util.Singleton<MyGameInfo>.Instance.isWining =true;
                Util.Singleton<UiManager>.Instance.DeleteAllWindows();
                Util.Singleton<UiManager>.Instance.ShowWind("OpenHongbaoView");
                Util.Singleton<MyGameInfo>.Instance.fengHongPro += 1;
            }
        
        });
    }

    /// <summary>
    /// Ends the locked state that OnHint sets up: skip becomes clickable again and the hint panel
    /// closes.
    /// </summary>
    private void Instance_EndHint()
    {
        UiObjs["btnSkip"].asButton.touchable=true;
        UiObjs["groupHint"].asGroup.visible =false;
    }
    /// <summary>
    /// Each stored tween is null-checked, because a field stays null until its tween is first
    /// created.
    /// </summary>
    private void KillTween()
    {
        if (tween!=null)
        {
            tween.Kill();
        }
        if (gtween!=null)
        {
            gtween.Kill();   
        }
        if (tween2!=null)
        {
            tween2.Kill(); 
        }
        if (tween3!=null)
        {
            tween3.Kill();
        }
    }

    /// <summary>
    /// Returns the timer to its pre-start state and kills the stored tweens. isStart goes back to
    /// false so the next ClickStart begins a new countdown.
    /// </summary>
    private void SetDefaultValue()
    {
        stars =3;
        UiObjs["progress"].asProgress.value =100;
        UiObjs["txtTime"].asTextField.text =levelTime.ToString()+"秒";
        UiObjs["txtTime"].asTextField.color =Color.black;
        UiObjs["txtTime"].asTextField.scale=Vector2.one;
        UiObjs["groupGuide"].asGroup.visible =false;
        Util.Singleton<MyGameManager>.Instance.HideFinger();
        isStart=false;
        KillTween();
    }

    /// <summary>
    /// Shows star1 to star3 up to n. For example, n 2 shows star1 and star2 and hides star3.
    /// </summary>
    private void SetStars(int n)
    {
        for (int i = 1; i < 4; i++)
        {
            if (i<=n)
            {
                UiObjs["star"+i].asImage.visible =true;
            }
            else{
                UiObjs["star"+i].asImage.visible =false;

            }
        }
    }

    /// <summary>
    /// Opens the navigation menu and freezes Unity time with timeScale 0. OnClose, which OnLevel
    /// and OnHome also call, sets it back to 1.
    /// </summary>
    private void OnMore(EventContext context)
    {
        UiObjs["NavigationView"].asCom.visible =true;
        UiObjs["NavigationView"].asCom.GetChild("txtLevel").asTextField.text =Util.Singleton<MyGameInfo>.Instance.currLevel.ToString();
        Time.timeScale=0;
    }
    /// <summary>
    /// The interstitial is requested, then the level restarts. SetDefaultValue stops the running
    /// countdown and lets the next ClickStart begin again.
    /// </summary>
    private void OnRestart()
    {

        Util.Singleton<AdControl>.Instance.ShowIntAd("restart_game", null, null);
        
        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(12))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("restart_game",Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
        }
        Util.Singleton<MyGameManager>.Instance.ReStart();
        SetDefaultValue();


    }
    /// <summary>
    /// The reward callback stops the tweens, records three stars and shows WinView.
    /// </summary>
    private void OnSkip(EventContext context)
    {
         Util.Singleton<AdControl>.Instance.ShowRwAd("skip_video",()=>{
        KillTween();
        Util.Singleton<MyGameManager>.Instance.currStars =3;
        DoHideAnimation();
        Util.Singleton<UiManager>.Instance.ShowWind("WinView");
    }, null, null);

         // The skip event is sent at click time, whatever the ad's outcome.
         if (!Util.Singleton<MyGameInfo>.Instance.IsClick(14))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("skip",Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
        }

    }
    /// <summary>
    /// Spends a stored hint, or asks for a rewarded video when none remain. Either way the
    /// countdown is reset and the manager shows the hint.
    /// </summary>
    private void OnHint(EventContext context)
    {
        // The particle plays before the guard below, so it also plays when the hint is refused.
        hint.Play();

        // Refused during the one-second wait after a win or fail, while tween2 is still playing.
        if (tween2 !=null&&tween2.IsPlaying())
        {
            return;
        }
        if (Util.Singleton<MyGameInfo>.Instance.HaveHints>0)
        {
            Util.Singleton<MyGameInfo>.Instance.HaveHints-=1;
             SetDefaultValue();
            UiObjs["groupHint"].asGroup.visible =true;
            Util.Singleton<MyGameManager>.Instance.Hint();
            
            UiObjs["btnSkip"].asButton.visible =true;
            // Skip stays visible but not clickable until the manager raises EndHint.
            UiObjs["btnSkip"].asButton.touchable=false;
            UiObjs["btnHint"].asButton.visible =false;
            UiObjs["n5"].asImage.visible =false;
            UiObjs["imgHintNum"].asImage.visible =false;
            UiObjs["txtHint"].asTextField.visible =false;
            isStart=false;
        }
        else
        {
            Util.Singleton<AdControl>.Instance.ShowRwAd("point_video",()=>{
                SetDefaultValue();
                UiObjs["groupHint"].asGroup.visible =true;
                Util.Singleton<MyGameManager>.Instance.Hint();
                
                UiObjs["btnSkip"].asButton.visible =true;
                UiObjs["btnSkip"].asButton.touchable=false;
                UiObjs["btnHint"].asButton.visible =false;
                UiObjs["n5"].asImage.visible =false;
                UiObjs["imgHintNum"].asImage.visible =false;
                UiObjs["txtHint"].asTextField.visible =false;
                isStart=false;
            }, null, null);
        }

        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(13))
        {
                Util.Singleton<AdControl>.Instance.SendEvent("point",Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
        }
    }

    /// <summary>
    /// Converts the hint button's FairyGUI stage position to world space so the finger points at
    /// it.
    /// </summary>
    private void ShowGuide()
    {
        UiObjs["groupGuide"].asGroup.visible =true;
        Vector3 pos = FGUIUtil.StagePosFairyGuiToWorld(UiObjs["btnHint"].position);
        Util.Singleton<MyGameManager>.Instance.ShowFinger(pos);

    }

    private void OnClose()
    {
        UiObjs["NavigationView"].asCom.visible =false;
        Time.timeScale=1;
    }
    /// <summary>
    /// mapu is gated by IsClick(1), while mapp is sent on every press. OnClose restores timeScale
    /// before the view hides.
    /// </summary>
    private void OnLevel(EventContext context)
    {

        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(1))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("mapu",Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
        }
        Util.Singleton<AdControl>.Instance.SendEvent("mapp",Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());

        Util.Singleton<UiManager>.Instance.ShowWind("LevelView");
        OnClose();
        DoHideAnimation();
    }
    private void OnHome(EventContext context)
    {
        Util.Singleton<UiManager>.Instance.ShowWind("MainView");
        OnClose();
        DoHideAnimation();
    }
    /// <summary>
    /// Removes all five event handlers added in OnShown and stops the stored tweens before the
    /// manager destroys the level.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        Util.Singleton<MyGameManager>.Instance.EndHint-=Instance_EndHint;
        Util.Singleton<MyGameManager>.Instance.OnWin-=Instance_OnWin;
        Util.Singleton<MyGameManager>.Instance.OnFail-=Instance_OnFail;
        Util.Singleton<MyGameManager>.Instance.ClickStart-=Instance_ClickStart;
        KillTween();
        Util.Singleton<MyGameManager>.Instance.DestoryLevel();
        Util.Singleton<MyGameManager>.Instance.ClickHint-=Instance_ClickHint;
    }
}
