/*
 * Offers the skin stored in currLockSkin. OnShown loads its icon from MainPanel, Use makes it
 * currSkin, and both buttons close the window with the hide animation.
 */
using FairyGUI;
using FUIFramework;
using UnityEngine;
using UnityEngine.UI;

public class NewSkinView:UiBase
{
    public override string WinName
    {
        get
        {
            return nameof(NewSkinView);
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
        UiObjs["btnUse"].asButton.onClick.Add(OnUse);
        UiObjs["btnLater"].asButton.onClick.Add(OnLater);
    }

    private void OnLater(EventContext context)
    {
        DoHideAnimation();
    }

    /// <summary>
    /// Only copies the skin id; MainView shows the new skin on its next OnShown.
    /// </summary>
    private void OnUse(EventContext context)
    {
        Util.Singleton<MyGameInfo>.Instance.currSkin = Util.Singleton<MyGameInfo>.Instance.currLockSkin;
        DoHideAnimation();
    }
    protected override void OnShown()
    {
        base.OnShown();
        UiObjs["loder"].asLoader.url = UIPackage.GetItemURL(nameof(MainPanel), Util.Singleton<MyGameInfo>.Instance.currLockSkin.ToString());
    }
    protected override void OnHide()
    {
        base.OnHide();
    }
}
