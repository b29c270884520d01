/*
 * Runs a prize wheel screen. A spin uses a free spin from panNum, or is paid for with a rewarded
 * ad. GetEndNum picks a weighted slot, the wheel is tweened to that slot, and Jiesuan then grants
 * the matching config's reward through JiesuanBefore, resets the wheel and redraws. Each spin also
 * raises TurntableNum; at five or more, a gift button grants one extra weighted reward without
 * spinning. skinId is set by Refresh and read by JiesuanBefore, so a Refresh must run before a
 * result is settled.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EasyExcelGenerated;
using FUIFramework;
using UnityEngine;
using FairyGUI;
public class TurntableView:UiBase
{
    private GComponent pan;

    /// <summary>
    /// Wheel configs loaded once in OnInit; the settled slot number is used directly as an index
    /// into this list.
    /// </summary>
    private List<PanConfig> configs;
    /// <summary>
    /// The config of the last settled result; it stays null until the first result is settled.
    /// </summary>
    private PanConfig conf;
    /// <summary>
    /// Set by Refresh to a skin the player does not own, for use as the skin prize, or to 0 when
    /// there is none.
    /// </summary>
    private int skinId;

    public override string WinName
    {
        get
        {
            return "TurntableView";
        }
    }

    public override string PanelName
    {
        get
        {
            return "MainPanel";
        }
    }

    private Vector3 startPos;
    private Vector3 endPos;
    protected override void OnInit()
    {
        base.OnInit();
        pan = UiObjs["Pan"].asCom;

        UiObjs["btnStart"].asButton.onClick.Add(OnStart);
        UiObjs["btnStartFree"].asButton.onClick.Add(OnStartFree);
        
        UiObjs["btnNo"].asButton.onClick.Add(OnNo);
        UiObjs["btnBack"].asButton.onClick.Add(OnClose);
        UiObjs["btnGetGit"].asButton.onClick.Add(OnGetGit);
        configs = Util.Singleton<MyGameInfo>.Instance.GetList<PanConfig>();
       
        // Spawns a particle effect from the pool and wraps it in a GoWrapper inside the "holder"
        // graph, so the GameObject is drawn inside the FairyGUI component at the scale set here.
        Transform t = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_choujiangbaoxiang", Vector2.zero, Quaternion.identity);
        GGraph graph = pan.GetChild("holder").asGraph;
        t.localPosition = Vector3.zero;
        t.localScale = new Vector3(25, 25, 10);
        GoWrapper w = new GoWrapper(t.gameObject);
        graph.SetNativeObject(w);
       
    }

    protected override void OnShown()
    {
        base.OnShown();
        // 22.5 degrees is the wheel's resting angle; OnStartFree's target angles are measured from
        // this same offset.
        pan.rotation = 22.5f;
        Refresh();
        UiObjs["btnNo"].asButton.visible = false;
        UiObjs["txtHint"].asTextField.text = Util.Singleton<MyGameInfo>.Instance.HaveHints.ToString();
        UiObjs["btnStart"].asButton.title = "开始";
        Util.Singleton<MyGameInfo>.Instance.UpdataHints += Instance_UpdataHints;
        if (!Util.Singleton<MyGameInfo>.Instance.IsClick(3))
        {
            Util.Singleton<AdControl>.Instance.SendEvent("lucky_iconp");
        }
        Util.Singleton<AdControl>.Instance.SendEvent("lucky_iconu");
    }

    private void Refresh()
    {
        for(int i=0;i<configs.Count;i++)
        {
            // Cleared on each pass, so the value left after the loop comes from the last config in
            // the list.
            skinId = 0;
            if (configs[i].type==2)
            {
                // Keeps the last entry of skinList the player does not own, because later matches
                // overwrite earlier ones.
                for(int j=0;j<configs[i].skinList.Length;j++)
                {
                    if(!Util.Singleton<MyGameInfo>.Instance.HaveSkin(configs[i].skinList[j].ToString()))
                    {
                        skinId = configs[i].skinList[j];
                    }
                }
                if(skinId!=0)
                {
                    // The prize slot shows that skin's image, or the hint icon when every listed
                    // skin is owned.
                    pan.GetChild("loder8").asLoader.url = UIPackage.GetItemURL("MainPanel", skinId.ToString());
                }
                else
                {
                    pan.GetChild("loder8").asLoader.url = UIPackage.GetItemURL("MainPanel", "hint");
                }
            }
        }
        // A free-spin count above zero shows the free button, titled with the count; otherwise
        // only the ad-paid start button is shown.
        if (Util.Singleton<MyGameInfo>.Instance.panNum > 0)
        {
            UiObjs["btnNo"].asButton.visible = false;
            UiObjs["btnStartFree"].asButton.visible = true;
            UiObjs["btnStart"].asButton.visible = false;
            UiObjs["btnStartFree"].asButton.title = Util.Singleton<MyGameInfo>.Instance.panNum.ToString();
        }
        else
        {
            UiObjs["btnNo"].asButton.visible = false;
            UiObjs["btnStartFree"].asButton.visible = false;
            UiObjs["btnStart"].asButton.visible = true;
        }
        UpdateGit();
    }

    private void Instance_UpdataHints()
    {
        // Parses the number on screen, so txtHint must hold a plain integer, as set in OnShown.
        int cur = int.Parse(UiObjs["txtHint"].asTextField.text);
        // Counts the shown number from its current value up to HaveHints over half a second,
        // rewriting the text on each tween update.
        DOTween.To(
           () =>
           {
               return cur;
           }
           , (a) =>
           {
               cur = a;
           }, Util.Singleton<MyGameInfo>.Instance.HaveHints, 0.5f).
           OnUpdate(() =>
           {
               UiObjs["txtHint"].asTextField.text = cur.ToString();
           });
    }

    private void Instance_UpdataGolds()
    {
        UiObjs["txtGold"].asTextField.text = Util.Singleton<MyGameInfo>.Instance.Golds.ToString("f2");
    }

    /// <summary>
    /// Returns a slot number from 1 to 8 with weights: r.Next(0,100) gives 0..99, so 0..65 (66%)
    /// picks 1, 3 or 5; 66..90 (25%) picks 2 or 7; 91..99 (9%) picks 4 or 8. Slot 6 never comes
    /// up.
    /// </summary>
    private int GetEndNum()
    {

        System.Random r = new System.Random();
        int ran = r.Next(0, 100);
        if (ran <= 65)
        {
            int ran2 = r.Next(0, 3);
            if (ran2 == 0) ran2 = 1;
            else if (ran2 == 1) ran2 = 3;
            else if (ran2 == 2) ran2 = 5;
            return ran2;
        }
        else if (ran > 65 && ran <= 90)
        {
            ran = r.Next(0, 2);
            if(ran==0)
            {
                ran = 2;
            }
            else
            {
                ran = 7;
            }
            return ran;
        }
        else
        {
            ran = r.Next(0, 2);
            if (ran == 0)
            {
                ran = 4;
            }
            else
            {
                ran = 8;
            }
            return ran;
        }
    }
    
    private void OnStartFree()
    {
        // Converts the 1..8 slot number into a 0-based index into configs.
        int num = GetEndNum() -1;
        Debug.Log(num);
        // 1800 degrees is five full turns; each slot is 45 degrees. Example: slot 3 gives num 2
        // and a target of 1800 + 90 + 22.5 = 1912.5.
        float rotate = 1800 + num * 45 + 22.5f;
            // The reward is granted only when the 4.5-second tween completes.
            pan.TweenRotate(rotate, 4.5f).OnComplete(() =>
            {
                Jiesuan(num);
            });
        Util.Singleton<MyGameInfo>.Instance.panNum -= 1;
        Util.Singleton<MyGameInfo>.Instance.TurntableNum += 1;
        // Buttons stay untouchable until Jiesuan turns them back on after the wheel stops.
        SettingClick(false);
    }

    private void Jiesuan(int num)
    {
        JiesuanBefore(num);
        UiObjs["btnStart"].asButton.title = "再来一次";
        // Resets the angle so the next spin's absolute target lands on the right slot.
        pan.rotation = 22.5f;
        Refresh();
        SettingClick(true);
    }

    private void JiesuanBefore(int num)
    {
        // Type 2 gives a skin or a hint, type 0 cash, type 1 hints, and type 4 opens
        // AcquirePigView; other types grant nothing.
        conf = configs[num];
        if (conf.type == 2)
        {
            // The ownership check is repeated here, so if the skin was gained elsewhere after
            // Refresh, a hint is given instead.
            if (skinId != 0 && !Util.Singleton<MyGameInfo>.Instance.HaveSkin(skinId.ToString()))
            {
                Util.Singleton<MyGameInfo>.Instance.UnlockSkin(skinId.ToString());
                Util.Singleton<MyGameInfo>.Instance.currLockSkin = skinId;
                Util.Singleton<UiManager>.Instance.ShowWind("NewSkinView");
            }
            else
            {
                // The url and propType are set before GetPropView is shown.
                Util.Singleton<MyGameInfo>.Instance.url = "hint";
                Util.Singleton<MyGameInfo>.Instance.propType = 1;
                Util.Singleton<MyGameInfo>.Instance.HaveHints += 1;
                Util.Singleton<UiManager>.Instance.ShowWind("GetPropView");
            }
        }
        if (conf.type == 0)
        {
            float num2 = Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.GetHongbao();
            if(conf.id == 1)
            {
                // The config with id 1 doubles the amount drawn from hongbaoInfo.
                num2 *= 2;
            }
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType = 3;
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbao =num2;
            Util.Singleton<UiManager>.Instance.ShowWind("ObtainView");
        }
        if (conf.type == 1)
        {
            Util.Singleton<MyGameInfo>.Instance.url = "hint";
            Util.Singleton<MyGameInfo>.Instance.propType = 1;
            if(conf.id==2)
            {
                // The config with id 2 gives two hints; every other type-1 config gives one.
                Util.Singleton<MyGameInfo>.Instance.HaveHints += 2;
            }
            else
            {
                Util.Singleton<MyGameInfo>.Instance.HaveHints += 1;
            }
            Util.Singleton<UiManager>.Instance.ShowWind("GetPropView");
        }
        if (conf.type == 4)
        {
            Util.Singleton<UiManager>.Instance.ShowWind("AcquirePigView");
        }
    }

    private void SettingClick(bool b)
    {
        // The gift button is not included here; it stays under UpdateGit's control.
        UiObjs["btnStart"].asButton.touchable = b;
        UiObjs["btnStartFree"].asButton.touchable = b;
        UiObjs["btnNo"].asButton.touchable = b;
        UiObjs["btnBack"].asButton.touchable = b;
    }

    private void OnStart(EventContext context)
    {
        // An ad-paid spin calls the same spin routine, so it adds the spin that routine takes.
        Util.Singleton<AdControl>.Instance.ShowRwAd("lucky_video", () =>
        {
            UiObjs["btnNo"].asButton.visible = false;
            // OnStartFree also disables the buttons, so the SettingClick call that follows repeats
            // that step.
            Util.Singleton<MyGameInfo>.Instance.panNum += 1;
            OnStartFree();
            SettingClick(false);
            Util.Singleton<MyGameInfo>.Instance.luckyN = 1;
            if (!Util.Singleton<MyGameInfo>.Instance.IsClick(21))
            {
                Util.Singleton<AdControl>.Instance.SendEvent("lucky_videop");
            }
            Util.Singleton<AdControl>.Instance.SendEvent("lucky_videou");
        });
    }

    private void OnGetGit(EventContext context)
    {
        // The counter is cleared before the reward is granted, so the UpdateGit call then greys
        // out the gift button again.
        Util.Singleton<MyGameInfo>.Instance.TurntableNum = 0;
        GetGit();
        UpdateGit();
    }

    private void GetGit()
    {
        // Uses the same weighted pick as a spin, but settles the reward directly without turning
        // the wheel or touching panNum.
        int num = GetEndNum() - 1;
        Debug.Log(num);
        JiesuanBefore(num);
    }

    private void UpdateGit()
    {
        // Shows imgTime1 to imgTime5 up to the spin count. Example: a count of 3 shows three
        // images, and the text asks for 2 more spins.
        for(int i=1;i<6;i++)
        {
            if(i<=Util.Singleton<MyGameInfo>.Instance.TurntableNum)
            {
                UiObjs["imgTime"+i].asImage.visible = true;
            }
            else
            {
                UiObjs["imgTime" + i].asImage.visible = false;
            }
        }
        // Five spins or more open the gift.
        if(Util.Singleton<MyGameInfo>.Instance.TurntableNum>=5)
        {
            UiObjs["txtGit"].asTextField.text = "点击领取神秘礼物！";
            UiObjs["btnGetGit"].asButton.touchable = true;
            UiObjs["btnGetGit"].asButton.grayed = false;
        }
        else
        {
            UiObjs["txtGit"].asTextField.text ="再抽"+(5- Util.Singleton<MyGameInfo>.Instance.TurntableNum)+ "次可以领奖";
            UiObjs["btnGetGit"].asButton.touchable = false;
            UiObjs["btnGetGit"].asButton.grayed = true;
        }
    }

    private void OnNo(EventContext context)
    {
        DoHideAnimation();
    }

    private void OnGetThree(EventContext context)
    {
        Util.Singleton<AdControl>.Instance.ShowRwAd("treble_gold_video", () =>
        {
            // Reads conf from the last settled result; gold is given for type 0 and hints for
            // every other type, each as num times three.
            if (conf.type == 0)
            {
                Util.Singleton<MyGameInfo>.Instance.Golds += conf.num * 3;
                Anim();
            }
            else
            {
                Util.Singleton<MyGameInfo>.Instance.HaveHints += conf.num * 3;
            }
        });
    }

    private void OnClose(EventContext context)
    {
        DoHideAnimation();
    }

    private void Anim()
    {
        // Only plays the coin sound.
        AudioController.Play("coins");
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Removes the handler added in OnShown, so a hidden window does not keep animating the
        // hint count.
        Util.Singleton<MyGameInfo>.Instance.UpdataHints -= Instance_UpdataHints;
    }
}
