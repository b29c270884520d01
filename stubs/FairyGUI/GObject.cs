// Stands in for FairyGUI: the base UI object, its display object and the wrapper of a GameObject.
using UnityEngine;

namespace FairyGUI
{
    public enum RelationType
    {
        Size
    }

    public class DisplayObject
    {
        internal string name;
        private GameObject go;

        /// <summary>
        /// Made on first use.
        /// </summary>
        public GameObject gameObject
        {
            get { return go ?? (go = new GameObject(name)); }
        }
    }

    /// <summary>
    /// Holds a GameObject (an effect) shown inside a graph.
    /// </summary>
    public class GoWrapper : DisplayObject
    {
        public GameObject wrapTarget;

        public GoWrapper(GameObject go)
        {
            wrapTarget = go;
        }
    }

    public class GObject
    {
        public string name = string.Empty;
        public bool visible = true;
        public bool touchable = true;
        public bool grayed;
        public float alpha = 1;
        public float x;
        public float y;
        public float width;
        public float height;
        public Vector2 scale = Vector2.one;
        public float rotation;
        public float pivotX;
        public float pivotY;
        public bool pivotAsAnchor;
        public readonly EventListener onClick;
        public readonly EventListener onTouchBegin;

        // The package item this object was made from (set on the roots made by UIPackage).
        internal string resName;
        // From the package: the group it is in, and the controller of its parent and the page it shows on.
        internal string group;
        internal string gearController;
        internal int gearPage;
        private DisplayObject display;

        public GObject()
        {
            onClick = new EventListener(this);
            onTouchBegin = new EventListener(this);
        }

        public GComponent parent { get; internal set; }

        /// <summary>
        /// Visible, its group shown and its controller on its page.
        /// </summary>
        internal bool shown
        {
            get
            {
                if (!visible || (group != null && !parent.GetChild(group).shown))
                {
                    return false;
                }
                return gearController == null || parent.GetController(gearController).selectedIndex == gearPage;
            }
        }

        public DisplayObject displayObject
        {
            get { return display ?? (display = new DisplayObject { name = name }); }
        }

        public virtual string text
        {
            get { return null; }
            set { }
        }

        public Vector2 xy
        {
            get { return new Vector2(x, y); }
            set { x = value.x; y = value.y; }
        }

        public Vector3 position
        {
            get { return new Vector3(x, y, 0); }
            set { x = value.x; y = value.y; }
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
        }

        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GImage asImage { get { return this as GImage; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GGraph asGraph { get { return this as GGraph; } }
        public GGroup asGroup { get { return this as GGroup; } }
        public GList asList { get { return this as GList; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }

        public void SetSize(float w, float h)
        {
            width = w;
            height = h;
        }

        public void SetScale(float sx, float sy)
        {
            scale = new Vector2(sx, sy);
        }

        /// <summary>
        /// Nothing is laid out here, so a relation keeps nothing in step.
        /// </summary>
        public void AddRelation(GObject target, RelationType relationType)
        {
        }

        /// <summary>
        /// Adds the positions up to the root (no scale or rotation here).
        /// </summary>
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (GObject obj = this; obj != null; obj = obj.parent)
            {
                pt += obj.xy;
            }
            return pt;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            for (GObject obj = this; obj != null; obj = obj.parent)
            {
                pt -= obj.xy;
            }
            return pt;
        }

        public GTweener TweenMove(Vector2 end, float duration)
        {
            Vector2 start = xy;
            return new GTweener(duration, r => xy = new Vector2(start.x + (end.x - start.x) * r, start.y + (end.y - start.y) * r));
        }

        public GTweener TweenMoveY(float end, float duration)
        {
            float start = y;
            return new GTweener(duration, r => y = start + (end - start) * r);
        }

        public GTweener TweenFade(float end, float duration)
        {
            float start = alpha;
            return new GTweener(duration, r => alpha = start + (end - start) * r);
        }

        public GTweener TweenRotate(float end, float duration)
        {
            float start = rotation;
            return new GTweener(duration, r => rotation = start + (end - start) * r);
        }
    }
}
