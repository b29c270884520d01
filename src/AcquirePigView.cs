/*
 * Reward window shown when a pig is obtained. At init it places a ribbon effect in its holder
 * graph, it counts one more pig on every showing, and its Go button hides it and opens
 * DividendView.
 */
using UnityEngine;
using FUIFramework;
using FairyGUI;
using DG.Tweening;
using UniRx;
using Util;

public class AcquirePigView : UiBase
{
    public override string WinName
    {
        get
        {
            return "AcquirePigView";
        }
    }

    public override string PanelName
    {
        get
        {
            return "MainPanel";
        }
    }

    public override string[] TionNameArray
    {
        get
        {
            return new string[]
            {
                "t0"
            };
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        UiObjs["btnGo"].asButton.onClick.Add(OnGoTo);

        // The pooled effect is reset to the local origin and wrapped in a GoWrapper so FairyGUI
        // can display it inside the holder.
        Transform transform = Singleton<MyGameManager>.Instance.pool.Spawn("uieffect_caidai", Vector2.zero, Quaternion.identity);
        var image = UiObjs["holder"].asGraph;
        transform.localPosition = Vector3.zero;
        var go = new GoWrapper(transform.gameObject);
        image.SetNativeObject(go);
    }

    private void OnGoTo(EventContext context)
    {
        DoHideAnimation();

        Singleton<UiManager>.Instance.ShowWind("DividendView");
    }

    protected override void OnShown()
    {
        base.OnShown();

        // The check runs before the increment, so haveFengHong is set only when the first pig
        // arrives.
        if (Singleton<MyGameInfo>.Instance.hongbaoInfo.MyPigs==0)
        {
            Singleton<MyGameInfo>.Instance.hongbaoInfo.haveFengHong = 1;
        }
        Singleton<MyGameInfo>.Instance.hongbaoInfo.MyPigs++;
    }

    protected override void OnHide()
    {
        base.OnHide();

    }
}
