/*
 * Toggles two audio categories from four buttons, and on each show sets the bgm and mus
 * controllers from the current volumes so the shown state matches. btnBGMOpen and btnMuiceOpen set
 * volume 0, while the Close buttons set it to 1. The Music buttons also set the FairyGUI root
 * sound volume to the same value.
 */
using FUIFramework;
using UnityEngine;

public class SettingView : UiBase
{
    public override string WinName => "SettingView";

    public override string PanelName => "MainPanel";

    protected override void OnInit()
    {
        base.OnInit();
        UiObjs["btnClose"].asButton.onClick.Add(()=> 
        {
            DoHideAnimation();
        });
        UiObjs["btnBGMOpen"].asButton.onClick.Add(() => 
        {
            AudioController.SetCategoryVolume("BGM", 0);
        });
        UiObjs["btnBGMClose"].asButton.onClick.Add(() => 
        {
            AudioController.SetCategoryVolume("BGM", 1);
        });
        UiObjs["btnMuiceClose"].asButton.onClick.Add(() => 
        {
            AudioController.SetCategoryVolume("Music", 1);
            FairyGUI.GRoot.inst.soundVolume = 1f;
        });
        UiObjs["btnMuiceOpen"].asButton.onClick.Add(() => 
        {
            AudioController.SetCategoryVolume("Music", 0);
            FairyGUI.GRoot.inst.soundVolume = 0;
        });
       
    }
    protected override void OnShown()
    {
        base.OnShown();
        // Controller page 1 stands for a volume of exactly 0, and page 0 for any other value,
        // partial volumes included.
        if (AudioController.GetCategoryVolume("BGM") == 0)
        {
            UiCtrls["bgm"].selectedIndex = 1;
        }
        else
        {
            UiCtrls["bgm"].selectedIndex = 0;
        }
        if (AudioController.GetCategoryVolume("Music") == 0)
        {
            UiCtrls["mus"].selectedIndex = 1;
        }
        else
        {
            UiCtrls["mus"].selectedIndex = 0;
        }
    }
    protected override void OnHide()
    {
        base.OnHide();
    }

    
}
