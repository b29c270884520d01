/*
 * Drives the main menu screen. Opening it refreshes the balance, skin, dividend and level hints
 * from the MyGameInfo singleton and subscribes to its update events, and OnHide removes those
 * subscriptions. A timed reward builds up in curGolds through a chain of DOTween fills, and
 * claiming it resets the start time and opens ObtainView with type 4. The hongbao rain button runs
 * a two-minute cooldown after each rewarded-video use, and the dividend area switches among three
 * states based on pig count and claim flag. Other buttons open further windows through UiManager,
 * and several also send events through AdControl.
 */
using ETModel;
using FairyGUI;
using FUIFramework;
using System;
using System.Timers;
using UniRx;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainView:UiBase
{
    /// <summary>
    /// Cached children of the GetGold component, set in OnInit; the timed-reward code writes the
    /// count and the fill amount through them.
    /// </summary>
    GTextField txtGetGold;
    GTextField txtTime;
    GImage imgYellow;
    /// <summary>
    /// Timed reward amount shown on GetGold. ShowGetGold derives it from elapsed minutes, each fill
    /// cycle raises it by eachGold, it stops growing at 60, and a claim sets it back to zero.
    /// </summary>
    int curGolds;
    /// <summary>
    /// tween holds the current fill cycle of the timed reward and rainTween holds the rain
    /// cooldown; OnHide kills both.
    /// </summary>
    Tween tween;
    Tween rainTween;
    /// <summary>
    /// Start and end points of the coin fly animation in OneGold.
    /// </summary>
    Vector3 startPos, endPos;
    public override string WinName
    {
        get
        {
            return nameof(MainView);
        }
    }

    public override string PanelName
    {
        get
        {
            return nameof(MainPanel);
        }
    }

    /// <summary>
    /// Wires each button handler once per view instance; the UiObjs keys must match the child names
    /// in the UI package.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();

        UiObjs["btnPlay"].asButton.onClick.Add(OnPlay);
        UiObjs["btnLevel"].asButton.onClick.Add(OnLevel);
        UiObjs["btnSkin"].asButton.onClick.Add(OnSkin);
        UiObjs["btnSetting"].asButton.onClick.Add(OnSetting);
        UiObjs["GetGold"].asCom.onClick.Add(OnGetGold);
        UiObjs["btnWithDraw"].asButton.onClick.Add(OnWithDraw);
        UiObjs["btnHBRain"].asButton.onClick.Add(OnHBRain);
        UiObjs["btnCompound"].asButton.onClick.Add(OnCompound);
        UiObjs["btnSigin"].asButton.onClick.Add(OnSigin);
        UiObjs["btnTurntable"].asButton.onClick.Add(OnTurntable);
        UiObjs["btnGet"].asButton.onClick.Add(OnGetFH);
        UiObjs["btnDividend"].asButton.onClick.Add(OnDividend);

        txtGetGold = UiObjs["GetGold"].asCom.GetChild("txtGetGold").asTextField;
        imgYellow = UiObjs["GetGold"].asCom.GetChild("imgYellow").asImage;



        // Spawns a pooled effect and hosts it inside graph n62 through GoWrapper, so the native
        // object renders within the FairyGUI tree.
        Transform spawnTransform = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_hongbaotixing", Vector2.zero, Quaternion.identity);
        GGraph graph = UiObjs["n62"].asGraph;
        spawnTransform.localPosition = Vector3.zero;
        GoWrapper wrapper = new GoWrapper(spawnTransform.gameObject);
        graph.SetNativeObject(wrapper);

        // hintSection visibility follows each RedSection value pushed after this point; OnShown
        // also sets it from the current value.
        Util.Singleton<MyGameInfo>.Instance.RedSection.Subscribe((value) =>
        {
            if (value)
            {
                UiObjs["hintSection"].asGraph.visible = true;
            }
            else
            {
                UiObjs["hintSection"].asGraph.visible = false;
            }
        });
    }

    /// <summary>
    /// Runs each time the view opens; OnHide removes the handlers added here, so each show and hide
    /// pair leaves the event lists balanced.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();
        ShowGetGold();
        Util.Singleton<MyGameInfo>.Instance.UpdataGolds += Instance_UpdataGolds;
        Util.Singleton<MyGameInfo>.Instance.UpdataRedPoint += Instance_UpdataRedPoint;
        Util.Singleton<MyGameInfo>.Instance.UpdateFenghong += CheckFH;
        Instance_UpdataRedPoint();
        UiObjs["txtGold"].asTextField.text = Util.Singleton<MyGameInfo>.Instance.Golds.ToString("f2") + "元";
        UiObjs["loadSkin"].asLoader.url = UIPackage.GetItemURL(nameof(MainPanel), Util.Singleton<MyGameInfo>.Instance.currSkin.ToString());
        // Splits the "F2" text into integer and fractional parts; for 3.45 the first field gets
        // "3" and the second "45".
        var text = Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.dayEarnings.ToString("F2");
        UiObjs["txtFenhong"].asTextField.text = text.Substring(0, text.Length - 3);
        UiObjs["txtFenhong2"].asTextField.text = text.Substring(text.Length - 2, 2);
        UiObjs["hintSection"].asGraph.visible = Util.Singleton<MyGameInfo>.Instance.RedSection.Value;


        // Example: with taskLevel03 at 10 and newLevel at 7, the hint shows 3 levels left. Once
        // that level is reached, the sign-in window opens automatically on any day whose SignData
        // is not today.
        if (Util.Singleton<MyGameInfo>.Instance.newLevel < Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel03)
        {
            UiObjs["groupLevelHint"].asGroup.visible = true;
            UiObjs["txtGetWD"].asTextField.text = string.Format("还差{0}关可提现", (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.taskLevel03 - Util.Singleton<MyGameInfo>.Instance.newLevel));
        }
        else
        {
            UiObjs["groupLevelHint"].asGroup.visible = false;
            if (!Util.Singleton<MyGameInfo>.Instance.IsOneDay(Util.Singleton<MyGameInfo>.Instance.today, Convert.ToDateTime(Util.Singleton<MyGameInfo>.Instance.SignData)))
            {
                UiManager.Instance.ShowWind(nameof(SignInView));
            }
        }
        // isRim hides the whole groupRim. Otherwise the dividend and rain states are refreshed,
        // and if haveNewHongbao is still 0 the game starts at once through OnPlay.
        if (Util.Singleton<MyGameInfo>.Instance.isRim)
        {
            UiObjs["groupRim"].asGroup.visible = false;
        }
        else
        {
            CheckFH();
            CheckRun();
            if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.haveNewHongbao == 0)
            {
                OnPlay();
            }
        }
    }
    /// <summary>
    /// Recomputes the sign-in and skin red dots; it runs on show and on each UpdataRedPoint event.
    /// </summary>
    private void Instance_UpdataRedPoint()
    {
        if (Util.Singleton<MyGameInfo>.Instance.IsOneDay(Util.Singleton<MyGameInfo>.Instance.today, Convert.ToDateTime(Util.Singleton<MyGameInfo>.Instance.SignData)))
        {
            UiObjs["hintSigin"].asGraph.visible = false;
        }
        else
        {
            UiObjs["hintSigin"].asGraph.visible = true;
        }
        // && binds tighter than ||, so the dot shows when skin 7 is missing past level 10, or when
        // skin 6 is missing past level 5; at level 8 without skin 6 it shows.
        if (!Util.Singleton<MyGameInfo>.Instance.HaveSkin("7")&& Util.Singleton<MyGameInfo>.Instance.currLevel>10||(!Util.Singleton<MyGameInfo>.Instance.HaveSkin("6") && Util.Singleton<MyGameInfo>.Instance.currLevel > 5))
        {
            UiObjs["hintSkin"].asGraph.visible = true;
        }
        else
        {
            UiObjs["hintSkin"].asGraph.visible = false;
        }
    }
    /// <summary>
    /// Three dividend states. With no MyPigs a prompt shows. When haveFengHong is 0, yesterday's
    /// dividend is claimable and btnGet appears. Any other value means it is claimed, so a
    /// per-second countdown replaces the button.
    /// </summary>
    private void CheckFH()
    {
        if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.MyPigs == 0)
        {
            UiObjs["txtfh"].asTextField.text = "获得分红消防车后可分红";
            UiObjs["btnGet"].asButton.visible = false;
        }
        else if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.haveFengHong == 0)
        {
            UiObjs["txtfh"].asTextField.text = "昨日分红已到账";
            UiObjs["btnGet"].asButton.visible = true;
        }
        else
        {
            UiObjs["btnGet"].asButton.visible = false;
            // One handler at a time; OnHide removes it.
            Util.Singleton<MyGameInfo>.Instance.UpdateSecond -= Instance_UpdateSecond;
            Util.Singleton<MyGameInfo>.Instance.UpdateSecond += Instance_UpdateSecond;
        }
    }
    private void Instance_UpdateSecond()
    {
        System.DateTime now = System.DateTime.Now;
        // Builds a time from the hours, minutes and seconds left until 23:59:59 today; at 14:20:05
        // it shows 9:39:54. The text format of ToLongTimeString depends on the current culture.
        System.DateTime targetTime = new System.DateTime(now.Year, now.Month, now.Day, (23 - now.Hour), (59 - now.Minute), (59 - now.Second));
        UiObjs["txtfh"].asTextField.text = string.Format("还剩[color=#FF0000]" + targetTime.ToLongTimeString() + "[/color]可领取分红");
    }

    private void OnDividend(EventContext context)
    {
        UiManager.Instance.ShowWind(nameof(DividendView));
    }

    /// <summary>
    /// Marks the dividend claimed before opening ObtainView with type 3, which shows only the get
    /// button there. The label then switches to the countdown, as in the claimed state of CheckFH.
    /// </summary>
    private void OnGetFH(EventContext context)
    {
        Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.haveFengHong = 1;
        Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbao = Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.GetHongbao();
        Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType = 3;
        UiManager.Instance.ShowWind(nameof(ObtainView));
        UiObjs["btnGet"].asButton.visible = false;
        Util.Singleton<MyGameInfo>.Instance.UpdateSecond -= Instance_UpdateSecond;
        Util.Singleton<MyGameInfo>.Instance.UpdateSecond += Instance_UpdateSecond;
    }

    private void OnTurntable(EventContext context)
    {
        UiManager.Instance.ShowWind(nameof(TurntableView));
    }

    private void OnSigin(EventContext context)
    {
        UiManager.Instance.ShowWind(nameof(SignInView));
        // daily_iconu is sent on every click, and daily_iconp only while IsClick(19) returns
        // false; OnCompound follows the same pattern with 17.
        Util.Singleton< AdControl>.Instance.SendEvent("daily_iconu");
        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(19))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("daily_iconp");
        }
    }
    private void OnCompound(EventContext context)
    {
        UiManager.Instance.ShowWind(nameof(CompoundView));

        Util.Singleton<AdControl>.Instance.SendEvent("collect_iconu");
        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(17))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("collect_iconp");
        }
    }

    /// <summary>
    /// Nothing happens when no runs are left. The counter is spent, and the cooldown started, only
    /// inside the rewarded-video callback. The click events after it are sent as soon as the ad is
    /// requested.
    /// </summary>
    private void OnHBRain(EventContext context)
    {
        if (Util.Singleton<MyGameInfo>.Instance.TodayRedRun <= 0)
        {
            return;
        }
        Util.Singleton<AdControl>.Instance.ShowRwAd("hby_video",()=> {
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.HongBaoYuData = System.DateTime.Now;
            Util.Singleton<MyGameInfo>.Instance.TodayRedRun -= 1;
            CheckRun();
            Util.Singleton<FUIFramework.UiManager>.Instance.ShowWind(nameof(HongBaoRainView));            
        });
        Util.Singleton<AdControl>.Instance.SendEvent("RBY_Click");
        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(1))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("RBY_Click2");
        }
    }

    /// <summary>
    /// Sets the rain button from the two-minute cooldown since HongBaoYuData and from TodayRedRun.
    /// After the cooldown the button is touchable and shows the remaining count or a
    /// come-back-tomorrow text. During the cooldown an mm:ss countdown runs and the button is not
    /// touchable.
    /// </summary>
    private void CheckRun()
    {
        TimeSpan chaTime = DateTime.Now - Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.HongBaoYuData;
        if (chaTime.TotalMinutes >= 2)
        {
            UiObjs["btnHBRain"].asButton.touchable = true;
            UiObjs["txtHbTime"].asTextField.textFormat.size = 20;
            UiObjs["txtHbTime"].asTextField.text = string.Format("剩余次数：{0}", Util.Singleton<MyGameInfo>.Instance.TodayRedRun);
            if (Util.Singleton<MyGameInfo>.Instance.TodayRedRun > 0)
            {
                UiObjs["hintRain"].asGraph.visible = true;
            }
            else
            {
                UiObjs["hintRain"].asGraph.visible = false;
                UiObjs["txtHbTime"].asTextField.text = "明日再来!";
            }
        }
        else
        {
            if (Util.Singleton<MyGameInfo>.Instance.TodayRedRun <= 0)
            {
                UiObjs["hintRain"].asGraph.visible = false;
                UiObjs["txtHbTime"].asTextField.text = "明日再来!";
            }
            else
            {
                UiObjs["txtHbTime"].asTextField.textFormat.size = 28;
                UiObjs["btnHBRain"].asButton.touchable = false;
                UiObjs["hintRain"].asGraph.visible = false;
                // Example: 45 seconds since the last run gives time 75. The linear tween from 75
                // to 0 over 75 seconds drops one per second and first shows 01:15.
                int time = 120 - (int)chaTime.TotalSeconds;
                int minutes = 0;
                int seconds = 0;
                // SetUpdate(true) makes the countdown run on unscaled time, so it keeps ticking
                // while time scale is paused. One countdown at a time; OnHide kills it.
                rainTween.Kill();
                rainTween = DOTween.To(() => time, x => time = x, 0, time).SetEase(Ease.Linear).OnUpdate(() =>
                {
                    minutes = (int)Mathf.Floor(time / 60);
                    seconds = time % 60;
                    UiObjs["txtHbTime"].asTextField.text = minutes.ToString("d2") + ":" + seconds.ToString("d2");
                })
                .OnComplete(() =>
                {
                    UiObjs["btnHBRain"].asButton.touchable = true;
                    UiObjs["txtHbTime"].asTextField.textFormat.size = 20;
                    UiObjs["txtHbTime"].asTextField.text = string.Format("剩余次数：{0}", Util.Singleton<MyGameInfo>.Instance.TodayRedRun);
                    UiObjs["hintRain"].asGraph.visible = true;
                }).SetUpdate(true);
            }
        }
    }

    private void OnWithDraw(EventContext context)
    {
        UiManager.Instance.ShowWind(nameof(WithdrawView));
    }

    private void ClearIcons()
    {
        
    }



    private void Instance_UpdataGolds()
    {
        UiObjs["txtGold"].asTextField.text = Util.Singleton<MyGameInfo>.Instance.Golds.ToString("f2") + "元";
    }

    /// <summary>
    /// Derives the reward from the time since GetTime. At maxTime hours or more it is fixed at 60
    /// and shown full. Otherwise each elapsed minute counts as one, so 25 minutes give 25, and the
    /// fill cycle starts.
    /// </summary>
    private void ShowGetGold()
    {
        TimeSpan chaTime = DateTime.Now - Convert.ToDateTime(Util.Singleton<MyGameInfo>.Instance.GetTime);
        if (chaTime.TotalHours >= Util.Singleton<MyGameInfo>.Instance.maxTime)
        {
            curGolds = 60;
            SetUpper();
        }
        else
        {
            curGolds = (int)chaTime.TotalMinutes;
            SetStart();
        }
        txtGetGold.text = curGolds.ToString();
    }

    private void SetUpper()
    {      
        imgYellow.fillAmount = 1;
        UiObjs["GetGold"].asCom.GetChild("img11").asImage.visible = true;
    }



    private void SetStart()
    {
        UiObjs["GetGold"].asCom.GetChild("img11").asImage.visible = false;
        imgYellow.fillAmount = 0;
        CountDown();
    }

    /// <summary>
    /// Each call fills imgYellow from 0 to 1 over eachTime seconds, then adds eachGold and calls
    /// itself again. The chain stops only when curGolds reaches 60 or the tween is killed. n16
    /// shows once at least 1 has been collected.
    /// </summary>
    private void CountDown()
    {
        if (curGolds >= 60)
        {
            SetUpper();
         return;
        }
        float cur = 0;
        tween = DOTween.To(() => cur, x => cur = x, 1, Util.Singleton<MyGameInfo>.Instance.eachTime).SetEase(Ease.Linear).
                OnUpdate(() =>
                {
                    imgYellow.fillAmount = cur;
                }).OnComplete(() =>
                {
                    curGolds += Util.Singleton<MyGameInfo>.Instance.eachGold;
                    txtGetGold.text = curGolds.ToString();
                    CountDown();
                });
        if (curGolds < 1)
        {
            UiObjs["n16"].asImage.visible = false;
        }
        else
        {
            UiObjs["n16"].asImage.visible = true;
        }

    }


    /// <summary>
    /// Claims only with at least 1 collected. It stops the fill chain, records the amount in
    /// goldsTimes for ObtainView's double event, resets GetTime to now and opens ObtainView with
    /// type 4; ShowGetGold then restarts from zero elapsed minutes.
    /// </summary>
    private void OnGetGold(EventContext context)
    {
        if (curGolds < 1)
        {
            return;
        }
        if (tween != null)
        {
            tween.Kill();
        }
        if (!Util.Singleton<MyGameInfo>.Instance.IsClick((int)BtnId.time))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("time_hbp");
        }
        Util.Singleton<AdControl>.Instance.SendEvent("time_hbu", curGolds.ToString());
        Util.Singleton<MyGameInfo>.Instance.goldsTimes = curGolds;
        curGolds = 0;
        txtGetGold.text = curGolds.ToString();
        Util.Singleton<MyGameInfo>.Instance.GetTime = DateTime.Now.ToString();
        Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbao = Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.GetHongbao();
        Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType = 4;

        UiManager.Instance.ShowWind(nameof(ObtainView));
        ShowGetGold();
    }


    /// <summary>
    /// Over a half-second tween, spawns a coin each time about 0.05 seconds of frame time has built
    /// up, which gives roughly ten coins.
    /// </summary>
    private void GoldAnims()
    {
        System.Random random = new System.Random();
        float time = 0;
        float cur = 0;
        DOTween.To(() => cur, x => cur = x, 1, 0.5f).SetEase(Ease.Linear).
                    OnUpdate(() =>
                    {
                        time += Time.deltaTime;
                        if (time >= 0.05f)
                        {
                            time = 0;
                            OneGold(random);
                        }
                    });
    }

    /// <summary>
    /// Each coin first jumps to a random point where the absolute x and y offsets sum to 50 around
    /// startPos, so circle 20 gives (±20, ±30). It then flies to endPos and is hidden.
    /// </summary>
    private void OneGold(System.Random random)
    {
        GImage image = UIPackage.CreateObject(nameof(MainPanel), "icon").asImage;
        this.AddChild(image);
        image.position = startPos;
        int circle = random.Next(0, 50);
        image.TweenMove(new Vector2(circle * GetOneOrMinusOne(random), (50 - circle) * GetOneOrMinusOne(random)) + (Vector2)startPos, 1).SetEase(EaseType.BackOut)
                .OnComplete(() => {
                    image.TweenMove(endPos, 1).SetEase(EaseType.BackIn).OnComplete(() =>
                    {
                        image.visible = false;
                    });
                });
    }

    /// <summary>
    /// Next() &amp; 2 is either 0 or 2, so the result is -1 or 1.
    /// </summary>
    private int GetOneOrMinusOne(System.Random r)
    {
        return ((r.Next() & 2) - 1);
    }

    /// <summary>
    /// mapu is sent only while IsClick(1) returns false, and mapp on every click; both carry
    /// currLevel.
    /// </summary>
    private void OnLevel(EventContext context)
    {
        UiManager.Instance.ShowWind(nameof(SectionView));
        DoHideAnimation();
        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(1))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("mapu", Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
        }
        Util.Singleton<AdControl>.Instance.SendEvent("mapp", Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
    }

    private void OnSkin(EventContext context)
    {
        UiManager.Instance.ShowWind(nameof(SkinView));
        DoHideAnimation();
    }

    private void OnSetting(EventContext context)
    {
        UiManager.Instance.ShowWind(nameof(SettingView));
    }

    /// <summary>
    /// When IsLockLevel returns true for currLevel + 1, the game manager advances with NextLevel;
    /// otherwise it replays with ReStart. The menu hides in both cases.
    /// </summary>
    private void OnPlay()
    {
        if (Util.Singleton<MyGameInfo>.Instance.IsLockLevel(Util.Singleton<MyGameInfo>.Instance.currLevel+1))
        {
            Util.Singleton<MyGameManager>.Instance.NextLevel();
        }
        else
        {
            Util.Singleton<MyGameManager>.Instance.ReStart();
        }
             
        DoHideAnimation();
    }


    /// <summary>
    /// Compares calendar dates only, so 23:59 and 00:01 of the next day count as different days.
    /// </summary>
    private bool IsOneDay(DateTime t1,DateTime t2)
    {
        return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
    }
    

    /// <summary>
    /// Removes the handlers added in OnShown and CheckFH and stops both countdowns, so these events
    /// and tweens no longer update this view while it is hidden.
    /// </summary>
    protected override void OnHide()
    {           
        base.OnHide();
        Util.Singleton<MyGameInfo>.Instance.UpdataGolds -= Instance_UpdataGolds;
        Util.Singleton<MyGameInfo>.Instance.UpdateSecond -= Instance_UpdateSecond;
        Util.Singleton<MyGameInfo>.Instance.UpdateFenghong -= CheckFH;
        Util.Singleton<MyGameInfo>.Instance.UpdataRedPoint -= Instance_UpdataRedPoint;
        tween.Kill();
        rainTween.Kill();
    }
}
