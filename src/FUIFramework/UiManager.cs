/*
 * Opens and closes the windows by name. A window is made once (from the UiBase subclass of that
 * name) and kept, so later shows reuse it.
 */
using System;
using System.Collections.Generic;
using Util;

namespace FUIFramework
{
    public class UiManager : Singleton<UiManager>
    {
        private Dictionary<string, UiBase> windows = new Dictionary<string, UiBase>();

        /// <summary>
        /// Shows the window; one already open is only brought to front, so its OnShown does not
        /// run twice.
        /// </summary>
        public void ShowWind(string name)
        {
            UiBase win;
            if (!windows.TryGetValue(name, out win))
            {
                win = (UiBase)Activator.CreateInstance(typeof(UiManager).Assembly.GetType(name));
                windows.Add(name, win);
            }
            if (win.isShowing)
            {
                win.BringToFront();
            }
            else
            {
                win.Show();
            }
        }

        public void CloseWind(string name)
        {
            UiBase win;
            if (windows.TryGetValue(name, out win))
            {
                win.Hide();
            }
        }

        public bool IsOpenWindow(string name)
        {
            UiBase win;
            return windows.TryGetValue(name, out win) && win.isShowing;
        }

        public void DeleteAllWindows()
        {
            foreach (UiBase win in GetAllOpenWindows())
            {
                win.HideImmediately();
            }
        }

        public List<UiBase> GetAllOpenWindows()
        {
            List<UiBase> list = new List<UiBase>();
            foreach (UiBase win in windows.Values)
            {
                if (win.isShowing)
                {
                    list.Add(win);
                }
            }
            return list;
        }
    }
}
