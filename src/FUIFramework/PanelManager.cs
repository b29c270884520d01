/*
 * Goes from panel to panel by name: loads the new panel's packages, removes the old one's package
 * when it asks to be unloaded, and opens the new panel's first window.
 */
using System;
using Util;

namespace FUIFramework
{
    public class PanelManager : Singleton<PanelManager>
    {
        private PanelBase currPanel;

        public void GoToPanel(string name)
        {
            PanelBase panel = (PanelBase)Activator.CreateInstance(typeof(PanelManager).Assembly.GetType(name));
            // The old package goes first, so a panel that follows itself keeps its package.
            if (currPanel != null && currPanel.IsUnLoad)
            {
                Singleton<MyPanelManager>.Instance.RemovePackage(currPanel.PackageName);
            }
            foreach (string path in panel.AssetsGroup)
            {
                Singleton<MyPanelManager>.Instance.AddPackage(path, null);
            }
            currPanel = panel;
            Singleton<UiManager>.Instance.ShowWind(panel.FirstWinName);
        }
    }
}
