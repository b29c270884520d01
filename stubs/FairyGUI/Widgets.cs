// Stands in for FairyGUI: the kinds of UI objects (button, text, image, loader, graph, group, list, progress bar).
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    public class GButton : GComponent
    {
        public string title = string.Empty;
        // From the package: the controller of its parent and the page a click selects.
        internal string relatedController;
        internal int relatedPage;

        public GButton()
        {
            onClick.Add(SelectPage);
        }

        private void SelectPage()
        {
            if (relatedController != null)
            {
                parent.GetController(relatedController).selectedIndex = relatedPage;
            }
        }

        public override string text
        {
            get { return title; }
            set { title = value; }
        }
    }

    public class TextFormat
    {
        public int size = 12;
    }

    public class GTextField : GObject
    {
        private string value = string.Empty;
        public Color color = Color.black;
        public TextFormat textFormat = new TextFormat();

        public override string text
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    public class GImage : GObject
    {
        public float fillAmount = 1;
    }

    public class GLoader : GObject
    {
        public string url;
    }

    public class GGraph : GObject
    {
        internal DisplayObject nativeObject;

        public void SetNativeObject(DisplayObject obj)
        {
            nativeObject = obj;
        }
    }

    public class GGroup : GObject
    {
    }

    public class GProgressBar : GComponent
    {
        public double max = 100;
        public double value;

        public GTweener TweenValue(double end, float duration)
        {
            double start = value;
            return new GTweener(duration, r => value = start + (end - start) * r);
        }
    }

    public class ScrollPane
    {
        public float posY;
    }

    /// <summary>
    /// A list whose items are made from its default item component. Every item is made (a virtual
    /// list too); items taken away wait in a pool and come back as they were.
    /// </summary>
    public class GList : GComponent
    {
        public ListItemRenderer itemRenderer;
        public readonly EventListener onClickItem;
        public readonly ScrollPane scrollPane = new ScrollPane();
        private readonly UIPackage package;
        internal readonly string defaultItem;
        private readonly Stack<GObject> pool = new Stack<GObject>();
        private bool loop;

        internal GList(UIPackage package, string defaultItem)
        {
            this.package = package;
            this.defaultItem = defaultItem;
            onClickItem = new EventListener(this);
        }

        public float viewHeight
        {
            get { return height; }
        }

        public int numItems
        {
            get { return numChildren; }
            set
            {
                while (numChildren < value)
                {
                    AddChild(pool.Count > 0 ? pool.Pop() : package.CreateObject(defaultItem));
                }
                while (numChildren > value)
                {
                    pool.Push(RemoveChild(GetChildAt(numChildren - 1)));
                }
                if (itemRenderer != null)
                {
                    for (int i = 0; i < value; i++)
                    {
                        itemRenderer(i, GetChildAt(i));
                    }
                }
            }
        }

        public void SetVirtualAndLoop()
        {
            loop = true;
        }

        /// <summary>
        /// Scrolls so the item is at the top (a looping list wraps the index).
        /// </summary>
        public void ScrollToView(int index, bool ani = false, bool setFirst = false)
        {
            scrollPane.posY = GetChildAt(loop ? index % numChildren : index).y;
        }
    }
}
