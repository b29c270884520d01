/*
 * Runs a simple window in MainPanel that closes itself with the hide animation when its back
 * button is pressed; its show and hide hooks only call the base class.
 */
using FUIFramework;
using UnityEngine;
using UnityEngine.UI;

public class StrategyView : UiBase
{
    public override string WinName
    {
        get
        {
            return "StrategyView";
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
       
        // The key must match the button name in the panel exactly as it is spelled there.
        UiObjs["btnBaclk"].asButton.onClick.Add(OnClose);
    }

    private void OnClose(FairyGUI.EventContext context)
    {
        DoHideAnimation();
    }

    protected override void OnShown()
    {
        base.OnShown();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
}
