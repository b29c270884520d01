/*
 * Combines five kinds of animal pieces into a pig. Suax shows each count and enables the compound
 * button only when all five are at least one. Pressing the button spins the wheel, spends one of
 * each piece, opens AcquirePigView and refreshes the counts.
 */
using UnityEngine;
using FUIFramework;
using DG.Tweening;
using FairyGUI;
using Util;

public class CompoundView : UiBase
{
    public override string WinName
    {
        get
        {
            return "CompoundView";
        }
    }

    public override string PanelName
    {
        get
        {
            return "MainPanel";
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        UiObjs["btnBack"].asButton.onClick.Add(OnBack);
        UiObjs["btnCompound"].asButton.onClick.Add(OnCompound);
        UiObjs["btnGo"].asButton.onClick.Add(OnBack2);
    }

    private void OnBack2(EventContext context)
    {
        Singleton<AdControl>.Instance.SendEvent("collect_adventure");

        DoHideAnimation();
    }

    /// <summary>
    /// Set by Suax; OnCompound acts only while it is true.
    /// </summary>
    bool canCompound = false;
    private void OnCompound(EventContext context)
    {
        if (canCompound)
        {
            // The button is locked at once so repeated taps cannot start a second spin before the
            // counts drop.
            UiObjs["btnCompound"].asButton.touchable = false;
            UiObjs["btnCompound"].asButton.grayed = true;

            var image = UiObjs["holder"].asGraph;
            Transform transform = Singleton<MyGameManager>.Instance.pool.Spawn("effect_jzhecheng", Vector3.zero, Quaternion.identity);
            var go = new GoWrapper(transform.gameObject);
            image.SetNativeObject(go);

            // Five more full turns, 1800 degrees, over 1.5 s.
            float angle = 360 * 5;
            UiObjs["pan"].asCom.TweenRotate(UiObjs["pan"].asCom.rotation - angle, 1.5f).OnComplete(()=> {
                // Pieces are spent only after the spin ends; Suax then recomputes the counts and
                // usually greys the button again, and the wrapped effect is destroyed.
                for (int i = 1; i < 6; i++)
                {
                    Singleton<MyGameInfo>.Instance.hongbaoInfo.ReduceAnimNum(i);
                }
                Singleton<UiManager>.Instance.ShowWind("AcquirePigView");
                Suax();
                GameObject.Destroy(transform.gameObject);
            });

            Singleton<AdControl>.Instance.SendEvent("synthp");
            if (!Singleton<MyGameInfo>.Instance.IsClick(6))
            {
                Singleton<AdControl>.Instance.SendEvent("synthu");
            }
        }

        // ComAnimNum rises on every call, including ones where compounding was not allowed.
        Singleton<MyGameInfo>.Instance.hongbaoInfo.ComAnimNum++;
    }

    private void OnBack(EventContext context)
    {
        DoHideAnimation();
    }

    protected override void OnShown()
    {
        base.OnShown();

        Suax();
    }

    private void Suax()
    {
        canCompound = true;
        for (int i = 1; i < 6; i++)
        {
            int v = Singleton<MyGameInfo>.Instance.hongbaoInfo.GetAnimNum(i);
            UiObjs["pan"].asCom.GetChild("txt" + i).asTextField.text = v.ToString();
            if(v<1)
            {
                canCompound = false;
            }
        }
        if(canCompound)
        {
            UiObjs["btnCompound"].asButton.touchable = true;
            UiObjs["btnCompound"].asButton.grayed = false;
        }
        else
        {
            UiObjs["btnCompound"].asButton.touchable = false;
            UiObjs["btnCompound"].asButton.grayed = true;
        }
    }


    protected override void OnHide()
    {
        base.OnHide();
    }
}
