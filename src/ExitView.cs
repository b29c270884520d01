/*
 * A two-button window: one button ends the application through Application.Quit, the other hides
 * the window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FUIFramework;

public class ExitView : UiBase
{
 
    public override string WinName
    {
        get { return "ExitView"; }
    }
    public override string PanelName
    {
        get { return "MainPanel"; }
    }
    protected override void OnInit()
    {
        base.OnInit();

        UiObjs["btnQuit"].asButton.onClick.Add(() =>
        {
            Application.Quit();
        });
        UiObjs["btnNo"].asButton.onClick.Add(() =>
        {
            HideNow();
        });
    }


    /// <summary>
    /// Uses HideImmediately rather than the DoHideAnimation the other views call, so the window
    /// closes with no animation.
    /// </summary>
    private void HideNow()
    {
        HideImmediately();
      
    }
}
