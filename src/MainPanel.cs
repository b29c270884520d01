/*
 * Describes the MainPanel UI package: its first window is MainView, it loads the FGUI/MainPanel
 * asset group, and it is never unloaded.
 */
using UnityEngine;
using FUIFramework;
using DG.Tweening;
using UniRx;

public class MainPanel : PanelBase
{

    public override string FirstWinName
    {
        get { return "MainView"; }
    }

    public override bool IsUnLoad
    {
        get { return false; }
    }

    public override string PackageName
    {
        get
        {
            return "MainPanel";
        }
    }

    public override string[] AssetsGroup
    {
        get
        {
            return new string[]
             {
                  "FGUI/MainPanel",
             };
        }
    }
}
