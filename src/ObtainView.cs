/*
 * Shows a granted hongbao reward. OnShown reads currHongbao into golds, adds it to Golds at once
 * and animates the amounts. For type 3, or a first hongbao (haveNewHongbao 0), only the get and
 * close buttons appear. Other types offer doubling, and a three-second countdown holds back the
 * close button. Doubling plays a rewarded video chosen by type and credits golds again. Closing
 * reports golds to WeChatContral and opens WinView when isWining is set.
 */
using DG.Tweening;
using FairyGUI;
using FUIFramework;
using UnityEngine;

public class ObtainView:UiBase
{
    /// <summary>
    /// Amount of this reward; a doubling video doubles it in place, so OnClose reports the final
    /// amount.
    /// </summary>
    float golds;
    bool isDouble;
    public override string WinName
    {
        get
        {
            return nameof(ObtainView);
        }
    }

    public override string PanelName
    {
        get
        {
            return nameof(MainPanel);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnClose"].asButton.onClick.Add(OnClose);
        UiObjs["btnDouble"].asButton.onClick.Add(OnDouble);
        UiObjs["btnGet"].asButton.onClick.Add(OnGet);
        GGraph graph = UiObjs["holder"].asGraph;
        GoWrapper wrapper = new GoWrapper(Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_hongbao", Vector3.zero, Quaternion.identity).gameObject);
        graph.SetNativeObject(wrapper);
    }

    protected override void OnShown()
    {

        base.OnShown();
        // Golds is credited here, before any doubling, so closing without watching still keeps the
        // base amount.
        golds = Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbao;
        UiObjs["btnClose"].asButton.visible = false;
        if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType == 3||Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.haveNewHongbao == 0)
        {
            UiObjs["btnDouble"].asButton.visible = false;
            UiObjs["btnGet"].asButton.visible = true;
            UiObjs["btnClose"].asButton.visible = true;
            UiObjs["txtTime"].asTextField.text="";
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.haveNewHongbao = 1;
        }
        else
        {
            UiObjs["btnDouble"].asButton.visible = true;
            UiObjs["btnGet"].asButton.visible = false;
            CountDown();
        }
        AudioController.Play("icon2");
        Util.Singleton<MyGameInfo>.Instance.Golds += golds;
        if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.haveNewHongbao == 0)
        {
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.haveNewHongbao = 1;
        }
        Refresh();
    }

    private void OnGet(EventContext context)
    {
        OnClose();
    }

    /// <summary>
    /// Types 1 and 6 map to hb_double_video, 2 to qd_double_video and 4 to time_hb_double_video;
    /// any other type leaves type empty and the click does nothing. Example inside the callback:
    /// golds of 0.30 adds 0.30 more to Golds and becomes 0.60.
    /// </summary>
    private void OnDouble(EventContext context)
    {
        string type = "";
        if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType == 1|| Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType == 6)
        {
            type = "hb_double_video";
        }
        if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType == 2)
        {
            type = "qd_double_video";
        }
        if (Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType == 4)
        {
            type = "time_hb_double_video";
        }
        if (type.Length > 0)
        {
            Util.Singleton<AdControl>.Instance.ShowRwAd(type, () => {
                Util.Singleton<MyGameInfo>.Instance.Golds += golds;
                golds += golds;
                UiObjs["btnDouble"].asButton.visible = false;
                UiObjs["btnGet"].asButton.visible = true;
                isDouble = true;
                Util.Singleton<MyGameInfo>.Instance.haveVideoing = true;
                Refresh();

                if (!Util.Singleton<MyGameInfo>.Instance.IsClick(16)&& type == "hb_double_video")
                {
                    Util.Singleton<AdControl>.Instance.SendEvent("level_hb_video", Util.Singleton<MyGameInfo>.Instance.currLevel.ToString());
                }

                if (type == "time_hb_double_video")
                {
                    Util.Singleton<AdControl>.Instance.SendEvent("time_hb_double", Util.Singleton<MyGameInfo>.Instance.goldsTimes.ToString());
                }

            });
        }
     
    }
    /// <summary>
    /// golds is sent in ten-thousandths and truncated to int, so 0.25 becomes 2500.
    /// </summary>
    private void OnClose()
    {
        if(Util.Singleton<MyGameInfo>.Instance.isWining)
        {
            UiManager.Instance.ShowWind(nameof(WinView));
        }
        ETModel.WeChatContral.Instance.PushCoins((int)(golds * 10000), Util.Singleton<MyGameInfo>.Instance.currLevel, (b) => {
        });
        DoHideAnimation();
    }

    /// <summary>
    /// An int tween from 3 to 0 over 3 seconds shows the seconds left, then reveals the close
    /// button.
    /// </summary>
    private void CountDown()
    {
        int time = 3;
        DOTween.To(() => time, x => time = x, 0, 3).SetEase(Ease.Linear).OnUpdate(() =>
        {
            UiObjs["txtTime"].text = time.ToString();
        })
        .OnComplete(() =>
        {
            UiObjs["txtTime"].text = "";
            UiObjs["btnClose"].asButton.visible = true;
        });
    }
    /// <summary>
    /// Counts up over 0.5 seconds: the earned amount from 0 to golds, and the balance from Golds
    /// minus golds to Golds. After doubling, Golds is the old balance plus twice the base and golds
    /// is twice the base, so the balance animates up from the old balance. n5 shows what is left to
    /// reach 100; Golds of 37.5 gives 62.50.
    /// </summary>
    private void Refresh()
    {      
        UiObjs["groupBig"].asGroup.visible = false;
        UiObjs["groupMin"].asGroup.visible = true;

        float cur = 0;
        DOTween.To(() => cur, x => cur = x, golds, 0.5f).
                OnUpdate(() =>
                {
                    UiObjs["txtGet2"].asTextField.text = cur.ToString("F2") + "元已存入";
                });
        float cur2 = Util.Singleton<MyGameInfo>.Instance.Golds - golds;
        DOTween.To(() => cur2, x => cur2 = x, Util.Singleton<MyGameInfo>.Instance.Golds, 0.5f).
                OnUpdate(() =>
                {
                    UiObjs["txtHaveGold2"].asTextField.text = cur2.ToString("F2") + "元";
                });

        UiObjs["n5"].asTextField.text = "还差" +( 100F - Util.Singleton<MyGameInfo>.Instance.Golds).ToString("F2") + "元可提现";
    }

    protected override void OnHide()
    {
        base.OnHide();
        isDouble = false;
    }


}
