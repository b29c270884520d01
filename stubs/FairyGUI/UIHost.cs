// Stands in for FairyGUI's renderer and touch input: prints the open windows as text and clicks UI objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace FairyGUI
{
    public static class UIHost
    {
        /// <summary>
        /// The open windows, back to front: each as the component it was made from, then its
        /// visible objects indented by depth (kind, name, text, state; list items as #index).
        /// </summary>
        public static string Dump()
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < GRoot.inst.numChildren; i++)
            {
                GObject top = GRoot.inst.GetChildAt(i);
                Window win = top as Window;
                if (win == null)
                {
                    DumpObject(text, top, 0);
                    continue;
                }
                text.Append(win.contentPane.resName).Append(Pages(win.contentPane)).AppendLine();
                DumpChildren(text, win.contentPane, 1);
                for (int j = 0; j < win.numChildren; j++)
                {
                    if (win.GetChildAt(j) != win.contentPane)
                    {
                        DumpObject(text, win.GetChildAt(j), 1);
                    }
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Clicks the object at path ('/' between child names, a number for the child at that
        /// index, as a list item) in the open window made from the component window; an empty
        /// path clicks the window's content. The touch-begin and click events go from the object up
        /// to the window, and a list under them gets onClickItem with its item.
        /// </summary>
        public static void Click(string window, string path)
        {
            Window win = null;
            for (int i = 0; i < GRoot.inst.numChildren; i++)
            {
                Window open = GRoot.inst.GetChildAt(i) as Window;
                if (open != null && open.contentPane != null && open.contentPane.resName == window)
                {
                    win = open;
                }
            }
            if (win == null)
            {
                throw new InvalidOperationException("click: window " + window + " is not open");
            }
            GObject target = win.contentPane;
            if (path.Length > 0)
            {
                foreach (string part in path.Split('/'))
                {
                    GObject next = Child(target as GComponent, part);
                    if (next == null && target == win.contentPane)
                    {
                        next = Child(win, part);
                    }
                    if (next == null)
                    {
                        throw new InvalidOperationException("click: " + window + "/" + path + ": no object " + part);
                    }
                    if (!next.shown || !next.touchable)
                    {
                        throw new InvalidOperationException("click: " + window + "/" + path + ": " + part + " is not " + (next.shown ? "touchable" : "visible"));
                    }
                    target = next;
                }
            }
            List<GObject> chain = new List<GObject>();
            // The chain ends below the window, so neither the window nor the root gets these
            // events, while in FairyGUI touch events bubble from the touched object all the way up
            // to the stage.
            for (GObject obj = target; obj != null && obj != win; obj = obj.parent)
            {
                chain.Add(obj);
            }
            // In this stub the flag is true only while these events run, whereas FairyGUI sets it
            // from whatever UI object lies under the pointer, with or without a click.
            Stage.isTouchOnUI = true;
            try
            {
                foreach (GObject obj in chain)
                {
                    obj.onTouchBegin.Call(null);
                }
                // FairyGUI raises onTouchEnd before onClick, but this stub raises no touch-end
                // event at all.
                foreach (GObject obj in chain)
                {
                    obj.onClick.Call(null);
                    GList list = obj.parent as GList;
                    if (list != null)
                    {
                        // Here onClickItem is called straight from the click; FairyGUI's list
                        // first updates its selection for the clicked item, which this stub does
                        // not do.
                        list.onClickItem.Call(obj);
                    }
                }
            }
            finally
            {
                Stage.isTouchOnUI = false;
            }
        }

        private static GObject Child(GComponent com, string part)
        {
            int index;
            if (com == null)
            {
                return null;
            }
            if (int.TryParse(part, out index))
            {
                return index >= 0 && index < com.numChildren ? com.GetChildAt(index) : null;
            }
            return com.GetChild(part);
        }

        private static void DumpChildren(StringBuilder text, GComponent com, int depth)
        {
            for (int i = 0; i < com.numChildren; i++)
            {
                DumpObject(text, com.GetChildAt(i), depth);
            }
        }

        private static void DumpObject(StringBuilder text, GObject obj, int depth)
        {
            if (!obj.shown)
            {
                return;
            }
            text.Append(' ', depth * 2);
            if (obj.parent is GList)
            {
                text.Append('#').Append(obj.parent.GetChildIndex(obj)).Append(' ');
            }
            text.Append(Kind(obj)).Append(' ').Append(obj.name);
            if (obj is GTextField || (obj is GButton && !string.IsNullOrEmpty(obj.text)))
            {
                text.Append(" \"").Append((obj.text ?? string.Empty).Replace("\n", "\\n")).Append('"');
            }
            if (obj is GLoader && !string.IsNullOrEmpty(((GLoader)obj).url))
            {
                text.Append(' ').Append(((GLoader)obj).url);
            }
            if (obj is GImage && ((GImage)obj).fillAmount != 1)
            {
                text.Append(" fill=").Append(Number(((GImage)obj).fillAmount));
            }
            if (obj is GProgressBar)
            {
                text.Append(' ').Append(Number(((GProgressBar)obj).value)).Append('/').Append(Number(((GProgressBar)obj).max));
            }
            GGraph graph = obj as GGraph;
            if (graph != null && graph.nativeObject is GoWrapper)
            {
                text.Append(" <").Append(((GoWrapper)graph.nativeObject).wrapTarget.name).Append('>');
            }
            if (obj is GComponent)
            {
                text.Append(Pages((GComponent)obj));
            }
            if (obj.grayed)
            {
                text.Append(" grayed");
            }
            if (!obj.touchable)
            {
                text.Append(" untouchable");
            }
            text.AppendLine();
            if (obj is GComponent)
            {
                DumpChildren(text, (GComponent)obj, depth + 1);
            }
        }

        private static string Kind(GObject obj)
        {
            if (obj is GButton) return "button";
            if (obj is GTextField) return "text";
            if (obj is GImage) return "image";
            if (obj is GLoader) return "loader";
            if (obj is GGraph) return "graph";
            if (obj is GGroup) return "group";
            if (obj is GList) return "list";
            if (obj is GProgressBar) return "progress";
            return "com";
        }

        // The controllers' selected pages, as " [name=page ...]".
        private static string Pages(GComponent com)
        {
            if (com.Controllers.Count == 0)
            {
                return string.Empty;
            }
            List<string> pages = new List<string>();
            foreach (Controller ctrl in com.Controllers)
            {
                pages.Add(ctrl.name + "=" + ctrl.selectedIndex);
            }
            return " [" + string.Join(" ", pages) + "]";
        }

        private static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
