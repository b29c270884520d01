/*
 * Runs a timed mini-game in which envelopes fall and can be caught by touch. When the view is
 * shown, a hint group appears and transition t0 plays. When t0 finishes, the hint hides and an
 * 8-second linear tween starts. Its update callback spawns falling envelopes and refreshes the
 * countdown, while touches raise the shared counters num and haveClick. When the tween completes,
 * Jies turns haveClick into the stored reward and opens ObtainView.
 */
using System;
using DG.Tweening;
using FairyGUI;
using FUIFramework;
using UnityEngine;


public class HongBaoRainView : UiBase {
    private System.Random random;

    /// <summary>
    /// Set when any envelope is touched; Jies uses it to choose between GetHongbaoHalf and 0.
    /// </summary>
    private bool haveClick;

    /// <summary>
    ///     红包下落数量
    /// </summary>
    private int hbn;

    public override string WinName {
        get {
            return "HongBaoRainView";
        }
    }

    public override string PanelName {
        get {
            return "MainPanel";
        }
    }

    public override string[] TionNameArray {
        get {
            return new[] {"t0"};
        }
    }

    protected override void OnInit() {
        base.OnInit();

        random = new System.Random();
    }

    protected override void OnShown() {
        base.OnShown();

        UiObjs["groupHint"].asGroup.visible = true;
        UiObjs["group2"].asGroup.visible = false;

        UiTions["t0"].Play(delegate
        {
            UiObjs["groupHint"].asGroup.visible = false;
            StartHongbao();
        });

        // The counters and texts are reset on every show, so a reopened view starts from zero.
        haveClick = false;

        hbn = 0;
        num = 0;
        UiObjs["txtTime"].asTextField.text = "倒计时8秒";
        UiObjs["txtNum"].asTextField.text = "已接到红包" + num + "个";
    }

    private void StartHongbao() {
        var t = 0f;

        float i = 0;
        UiObjs["group2"].asGroup.visible = true;
        // i runs from 0 to 8 over 8 seconds, and t adds up frame time. Every 0.18 s at least one
        // envelope drops, so the 40 drops take about 7.2 s. hbn keeps counting past 40 so the
        // countdown can still refresh.
        DOTween.To(() => i, x => i = x, 8, 8).SetEase(Ease.Linear).OnUpdate(() =>
        {
            t += Time.deltaTime;
            if (t >= 0.18f) {
                t = 0;
                hbn++;
                if (hbn <= 40) {
                    OneHongbao();
                }

                // The countdown changes only on these ticks; at i = 2.5 it reads 5 seconds.
                UiObjs["txtTime"].asTextField.text = $"倒计时{Mathf.Floor(8 - i)}秒";
            }
        }).OnComplete(() =>
        {
            Jies();
        });
    }

    /// <summary>
    ///     一个红包下落
    /// </summary>
    private void OneHongbao() {
        var gcom = UIPackage.CreateObject("MainPanel", "HongBaoIcon").asCom;
        this.AddChild(gcom);
        // x is picked from 0 to width − 61, which keeps the 60-wide icon on screen; y = -160
        // starts it above the top edge.
        gcom.position = new Vector3(random.Next((int)GRoot.inst.width - 60), -160);
        gcom.onTouchBegin.Add(OnHongbao);
        // After a 3-second linear fall to the root's height, the envelope is removed and its
        // GameObject destroyed, whether or not it was caught.
        gcom.TweenMoveY(GRoot.inst.height, 3).SetEase(EaseType.Linear).OnComplete(() =>
        {
            gcom.visible = false;
            RemoveChild(gcom);
            UnityEngine.Object.Destroy(gcom.displayObject.gameObject);
        });
    }

    /// <summary>
    /// 已接到红包数量
    /// </summary>
    private int num;

    /// <summary>
    ///     点击红包（onTouchBegin）
    /// </summary>
    /// <param name="context"></param>
    private void OnHongbao(EventContext context) {
        // The first touch catches the envelope; the handler is then taken off it.
        var sender = (GComponent)context.sender;
        sender.onTouchBegin.Remove(OnHongbao);
        num++;
        sender.GetChild("n0").asImage.visible = false;
        haveClick = true;
        UiObjs["txtNum"].asTextField.text = "已接到红包" + num + "个";
        var graph = sender.GetChild("n1").asGraph;
        // The pooled effect is placed at the origin and wrapped in a GoWrapper so graph n1 draws
        // it inside the UI. Its scale is then set back to 1.
        var go = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_hongbaoRun", Vector3.zero, Quaternion.identity);
        var goWrapper = new GoWrapper(go.gameObject);
        graph.SetNativeObject(goWrapper);
        go.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    ///     结束处理
    /// </summary>
    private void Jies() {
        if (haveClick) {
            // Any catch, even a single one, earns the GetHongbaoHalf amount; the number caught
            // does not change the reward.
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbao = Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.GetHongbaoHalf();
        } else {
            Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbao = 0;
        }

        Util.Singleton<MyGameInfo>.Instance.hongbaoInfo.currHongbaoType = 3;
        Util.Singleton<UiManager>.Instance.ShowWind("ObtainView");
        DoHideAnimation();
    }

    protected override void OnHide() {
        base.OnHide();
    }
}
