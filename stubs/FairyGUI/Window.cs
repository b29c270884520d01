// Stands in for FairyGUI: the root of the UI and its windows.
using UnityEngine;

namespace FairyGUI
{
    public class GRoot : GComponent
    {
        private static GRoot root;
        public float soundVolume = 1;

        public static GRoot inst
        {
            get { return root ?? (root = new GRoot { width = Screen.width, height = Screen.height }); }
        }

        /// <summary>
        /// FairyGUI places the window just above the topmost other window, below a modal layer
        /// unless it is modal; this stub just calls AddChild again for a window already on the root
        /// and ignores one that is not.
        /// </summary>
        public void BringToFront(Window win)
        {
            if (win.parent == this)
            {
                AddChild(win);
            }
        }
    }

    /// <summary>
    /// A window shown on the root. The first Show runs OnInit, every Show that opens it runs
    /// OnShown; HideImmediately takes it off the root and runs OnHide.
    /// </summary>
    public class Window : GComponent
    {
        private GComponent pane;
        private bool inited;

        public GComponent contentPane
        {
            get { return pane; }
            set
            {
                if (pane != null)
                {
                    RemoveChild(pane);
                }
                pane = value;
                if (pane != null)
                {
                    AddChild(pane);
                    SetSize(pane.width, pane.height);
                }
            }
        }

        public bool isShowing
        {
            get { return parent != null; }
        }

        public void Show()
        {
            if (isShowing)
            {
                GRoot.inst.AddChild(this);
                return;
            }
            GRoot.inst.AddChild(this);
            if (!inited)
            {
                inited = true;
                OnInit();
            }
            DoShowAnimation();
        }

        public void Hide()
        {
            if (isShowing)
            {
                DoHideAnimation();
            }
        }

        public void HideImmediately()
        {
            if (isShowing)
            {
                parent.RemoveChild(this);
                OnHide();
            }
        }

        public void BringToFront()
        {
            GRoot.inst.BringToFront(this);
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void DoShowAnimation()
        {
            OnShown();
        }

        protected virtual void DoHideAnimation()
        {
            HideImmediately();
        }
    }
}
