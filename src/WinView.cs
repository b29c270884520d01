/*
 * Runs the level-complete screen: when shown it records a three-star result for the current level,
 * unlocks the next one, adds a key and advances a skin progress bar, then decides which follow-up
 * window to open. The button handlers wired in OnInit lead to other windows, ads or the next
 * level, and most of them end with DoHideAnimation. A separate timer in ShowGetGold and CountDown
 * builds up a gold counter from the time stored in MyGameInfo.GetTime and fills imgYellow on each
 * cycle; OnGetGold cashes it out and restarts the timer. Game state lives in the MyGameInfo
 * singleton, and OnHide undoes the tween and event subscription made while the screen is shown.
 */
using UnityEngine;
using DG.Tweening;
using FUIFramework;
using FairyGUI;
using System;
using Util;
public class WinView :UiBase
{
    public override string WinName
    {
        get { return "WinView"; }
    }

    public override string PanelName
    {
        get { return "MainPanel"; }
    }
    private GTextField txtGetGold;
    private GTextField txtTime;
    private GImage imgYellow;
    /// <summary>
    /// Gold built up by the timer. It is capped at 60 only by the check at the start of CountDown,
    /// so a final eachGold step can take it past 60.
    /// </summary>
    private int curGolds;
    /// <summary>
    /// Holds only the current CountDown cycle, because each cycle overwrites it with a new tween;
    /// killing it stops the whole chain.
    /// </summary>
    private Tween tween;
    private Vector2 startPos;
    private Vector2 endPos;
    private ParticleSystem mid;
    private ParticleSystem left;
    private ParticleSystem right;
    private GProgressBar bar;
    /// <summary>
    /// Handlers are added once here rather than in OnShown, so showing the screen again does not
    /// stack duplicate click handlers.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnNext"].asButton.onClick.Add(OnPlay);
        UiObjs["btnLevel"].asButton.onClick.Add(OnLevel);
        UiObjs["btnSkin"].asButton.onClick.Add(OnSkin);
        UiObjs["GetGold"].asCom.onClick.Add(OnGetGold);
        txtGetGold = UiObjs["GetGold"].asCom.GetChild("txtGetGold").asTextField;
        imgYellow = UiObjs["GetGold"].asCom.GetChild("imgYellow").asImage;
        UiObjs["btnHome"].asButton.onClick.Add(OnHome);
        UiObjs["btnRestart"].asButton.onClick.Add(OnRestart);
        UiObjs["btnLucky"].asButton.onClick.Add(OnLucky);
        bar = UiObjs["proSkin"].asProgress;
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Buttons stay untouchable while the screen opens. SetClick(true) is only called from the
        // DelayShow timer, started when isRim keeps this screen open.
        SetClick(false);
        Singleton<MyGameInfo>.Instance.SetLevelStar(Singleton<MyGameInfo>.Instance.currLevel, 3);
        Singleton<MyGameInfo>.Instance.UnLockLevel();
        ++Singleton<MyGameInfo>.Instance.TodayLevel;
        SetStars(3);
        ShowGetGold();
        // OnHide removes this handler, which keeps subscriptions balanced across repeated shows.
        Singleton<MyGameInfo>.Instance.UpdataKeys += Instance_UpdataKeys;


        UiObjs["txtLevel"].asTextField.text = Singleton<MyGameInfo>.Instance.currLevel.ToString();
        // Total is three stars per level, e.g. maxLevel 20 gives "x/60".
        UiObjs["txtAllStar"].asTextField.text = Singleton<MyGameInfo>.Instance.AllGetStars.ToString() + "/" + (Singleton<MyGameInfo>.Instance.maxLevel * 3).ToString();
        Singleton<MyGameInfo>.Instance.keys++;
        // Progress only advances while skin 6 or skin 7 has not been shown yet.
        if(!Singleton<MyGameInfo>.Instance.HaveShowSkin(7.ToString())|| !Singleton<MyGameInfo>.Instance.HaveShowSkin(6.ToString()))
        {
        // Progress is capped at 100, e.g. 90 + 20 gives 110, stored as 100. Once at 100 with one
        // skin still unshown, later wins stay at 100 and offer the remaining skin.
        int temp = Singleton<MyGameInfo>.Instance.SkinProgress + 20;
            if (temp >= 100)
            {
                temp = 100;
            }
            Singleton<MyGameInfo>.Instance.SkinProgress = temp;
            CheckShow();
            // A full bar offers the first of skins 6 and 7 not shown yet, over what CheckShow opened.
            if (temp == 100)
            {
                // If skin 6 was already shown this picks 7; otherwise it picks 6, so the two are
                // offered in that order.
                int id = Singleton<MyGameInfo>.Instance.HaveShowSkin(6.ToString()) ? 7 : 6;
                Singleton<MyGameInfo>.Instance.currLockSkin = id;
                Singleton<MyGameInfo>.Instance.SetShowSkin(id.ToString());
                Singleton<UiManager>.Instance.ShowWind("LockNewSkinView");
            }
        }

        else
        {
            CheckShow();
        }
        if(Singleton<MyGameInfo>.Instance.isRim)
        {
            UiObjs["groupRim"].asGroup.visible = false;
            // Only when isRim is set do the buttons become touchable again, after the DelayShow
            // timer.
            DelayShow();
        }
    }

    private void Instance_UpdataKeys()
    {
    }

    void DelayShow()
    {
        int i = 0;
        // Tweening a throwaway int from 0 to 1 over 1.1 seconds serves purely as a delay timer.
        DOTween.To(() => { return i; }, x => { i = x; }, 1, 1.1f).OnComplete(() =>
        {
            SetClick(true);
            // isRim is checked again because it may change during the delay; CheckShow also
            // returns early when it is set.
            if (Singleton<MyGameInfo>.Instance.isRim)
                return;
            CheckShow(); 
        });
    }
    void CheckShow()
    {
        if (Singleton<MyGameInfo>.Instance.isRim)
            return;
        // The reward window takes priority over the key box; fengHongPro is reset so it must build
        // up again to fengHongInv.
        if (Singleton<MyGameInfo>.Instance.fengHongPro >= Singleton<MyGameInfo>.Instance.fengHongInv)
        {
            Singleton<MyGameInfo>.Instance.propType = 0;
            Singleton<UiManager>.Instance.ShowWind("GetPropView");
            HideAD();
            Singleton<MyGameInfo>.Instance.fengHongPro = 0;
        }
        else if (Singleton<MyGameInfo>.Instance.keys >= 3)
        {
            Singleton<UiManager>.Instance.ShowWind("BoxView");
            HideAD();
        }
        else
        {
            // When neither window is due, the game moves straight on to the next level.
            OnPlay();
        }
        DoHideAnimation();
    }
    void SetKeys(int n)
    {
        // Shows images key1 to keyN and hides the rest of the three, e.g. n = 2 shows key1 and
        // key2 and hides key3.
        for (int i = 1; i < 4; i++)
        {
            if (i <= n)
            {
                UiObjs["key" + i].asImage.visible = true;
            }
            else
            {
                UiObjs["key" + i].asImage.visible = false;
            }
        }
    }
    void SetStars(int n)
    {
        // Same pattern as SetKeys for star1 to star3; OnShown always passes 3.
        for (int i = 1; i < 4; i++)
        {
            if (i <= n)
            {
                UiObjs["star" + i].asImage.visible = true;
            }
            else
            {
                UiObjs["star" + i].asImage.visible = false;
            }
        }
    }
    void SetClick(bool b)
    {
        UiObjs["btnNext"].asButton.touchable = b;
        UiObjs["btnLevel"].asButton.touchable = b;
        UiObjs["btnSkin"].asButton.touchable = b;
        UiObjs["GetGold"].asCom.touchable = b;
        UiObjs["btnHome"].asButton.touchable = b;
        UiObjs["btnRestart"].asButton.touchable = b;
        UiObjs["btnLucky"].asButton.touchable = b;
    }

    private void OnLucky(EventContext context)
    {
        Singleton <AdControl>.Instance.ShowRwAd("level_up_lucky_video", ()=> {
            Singleton<MyGameInfo>.Instance.panNum += 1;
            Singleton<UiManager>.Instance.ShowWind("TurntableView");
            HideAD();
            Singleton<MyGameInfo>.Instance.luckyN = 1;
        });
    }

    private void OnHome()
    {
        Singleton<UiManager>.Instance.ShowWind("MainView");
        DoHideAnimation();
    }

    private void OnRestart()
    {
        Singleton<MyGameManager>.Instance.ReStart();
        DoHideAnimation();
        Singleton<AdControl>.Instance.ShowIntAd("restart_game");
        Singleton<AdControl>.Instance.SendEvent("restartout", Singleton<MyGameInfo>.Instance.currLevel.ToString());
    }

    void ShowGetGold()
    {
        // GetTime is a string parsed with Convert.ToDateTime; OnGetGold writes it with
        // DateTime.ToString, and both use the current culture.
        var sec = (DateTime.Now - Convert.ToDateTime(Singleton<MyGameInfo>.Instance.GetTime));
        // For example, if GetTime was 90 minutes ago and maxTime is 1, TotalHours is 1.5, so the
        // counter is shown full at 60. With 25 minutes elapsed it starts at 25 and the countdown
        // runs.
        if (sec.TotalHours >= Singleton<MyGameInfo>.Instance.maxTime)
        {
            curGolds = 60;
            SetUpper();
        }
        else
        {
            curGolds = (int)sec.TotalMinutes;
            SetStart();
        }
        txtGetGold.text = curGolds.ToString();
    }
    void SetUpper()
    {
        imgYellow.fillAmount = 1;
        UiObjs["GetGold"].asCom.GetChild("img11").asImage.visible = true;
    }

    void SetStart()
    {
        UiObjs["GetGold"].asCom.GetChild("img11").asImage.visible = false;
        imgYellow.fillAmount = 0;
        CountDown();
    }

    void CountDown()
    {
        // Recursion stops here, e.g. 58 plus an eachGold of 5 gives 63 on completion, and the next
        // call ends the chain.
        if(curGolds >= 60)
        {
            SetUpper();
            return;
        }
        float temp = 0;
          // One cycle fills imgYellow from 0 to 1 linearly over eachTime, then adds eachGold and
          // starts the next cycle.
          tween=  DOTween.To(() => { return temp; }, x => { temp = x; }, 1, Util.Singleton<MyGameInfo>.Instance.eachTime).OnUpdate(() =>
            {
                
                    imgYellow.fillAmount = temp;
                
            }).OnComplete(() =>
            {
                curGolds += Util.Singleton<MyGameInfo>.Instance.eachGold;
                txtGetGold.text = curGolds.ToString();
                CountDown();
            }).SetEase(Ease.Linear);
        // Indicator n16 appears only once there is at least 1 gold to collect.
        if(curGolds<1)
        {
            UiObjs["n16"].asImage.visible = false;            
        }
        else
        {
            UiObjs["n16"].asImage.visible = true;
        }
    }

    private void OnGetGold(EventContext context)
    {
        if (curGolds < 1)
        {
            return;
        }
        // The running cycle is stopped before curGolds is reset; otherwise its OnComplete would
        // still add gold to the reset value.
        if(tween!=null)
        {
            tween.Kill();
        }
        if (!Singleton<MyGameInfo>.Instance.IsClick((int)BtnId.time))
        {
            Singleton<AdControl>.Instance.SendEvent("time_hbp");//时间红包点击人数
        }
       
       // Sent before the reset, so it reports the amount actually collected.
       Singleton<AdControl>.Instance.SendEvent("time_hbu",curGolds.ToString());

      

        Singleton<MyGameInfo>.Instance.goldsTimes = curGolds;
        curGolds = 0;
        txtGetGold.text = curGolds.ToString();

        // Resetting GetTime makes the following ShowGetGold compute about 0 minutes, which
        // restarts the counter from empty.
        Singleton<MyGameInfo>.Instance.GetTime =  System.DateTime.Now.ToString();
        Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbao = Singleton<MyGameInfo>.Instance.hongbaoInfo.GetHongbao();
        Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType = 1;
        Singleton<UiManager>.Instance.ShowWind("ObtainView");
        ShowGetGold();
    }
    private void OnLevel(EventContext context)
    {
        Singleton<UiManager>.Instance.ShowWind("SectionView");
        DoHideAnimation();
    }
    private void OnSkin(EventContext context)
    {
        Singleton<UiManager>.Instance.ShowWind("SkinView");
        DoHideAnimation();
    }
    void OnPlay()
    {
        Singleton<MyGameInfo>.Instance.isWining = false;
        Singleton<MyGameManager>.Instance.NextLevel();
        
        DoHideAnimation();
    }
    //判断是否是同一天
    bool IsOneDay(DateTime t1, DateTime t2)
    {
        return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
    }

    void ShowAD()
    {
        Singleton<AdControl>.Instance.ShowMessageAd("msg",0,0);
        Singleton<AdControl>.Instance.HideBanner();
        Singleton<AdControl>.Instance.SendEvent("level_win", Singleton<MyGameInfo>.Instance.currLevel.ToString());
    }

    void HideAD()
    {
        Singleton<AdControl>.Instance.HideMessageAd();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Along with the unsubscribe below, this undoes what was set up while the screen was
        // shown.
        HideAD();
        tween.Kill();
        Singleton<MyGameInfo>.Instance.UpdataKeys -= Instance_UpdataKeys;
    }
}
