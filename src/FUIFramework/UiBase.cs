/*
 * A window of a UI package: made from the component WinName of the package PanelName, with its
 * direct children, controllers and named transitions looked up by name.
 */
using System.Collections.Generic;
using FairyGUI;

namespace FUIFramework
{
    public abstract class UiBase : Window
    {
        public abstract string WinName { get; }
        public abstract string PanelName { get; }

        /// <summary>
        /// Names of the transitions to look up; none by default.
        /// </summary>
        public virtual string[] TionNameArray
        {
            get { return new string[0]; }
        }

        public Dictionary<string, GObject> UiObjs = new Dictionary<string, GObject>();
        public Dictionary<string, Controller> UiCtrls = new Dictionary<string, Controller>();
        public Dictionary<string, Transition> UiTions = new Dictionary<string, Transition>();

        protected override void OnInit()
        {
            contentPane = UIPackage.CreateObject(PanelName, WinName).asCom;
            // Of two children with one name the first is kept, as GetChild finds it.
            for (int i = 0; i < contentPane.numChildren; i++)
            {
                GObject obj = contentPane.GetChildAt(i);
                if (!UiObjs.ContainsKey(obj.name))
                {
                    UiObjs.Add(obj.name, obj);
                }
            }
            foreach (Controller ctrl in contentPane.Controllers)
            {
                UiCtrls[ctrl.name] = ctrl;
            }
            foreach (string name in TionNameArray)
            {
                UiTions[name] = contentPane.GetTransition(name);
            }
        }

        /// <summary>
        /// Hides at once, so the window is closed when this returns.
        /// </summary>
        protected override void DoHideAnimation()
        {
            HideImmediately();
        }
    }
}
