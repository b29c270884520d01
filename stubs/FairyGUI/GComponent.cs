// Stands in for FairyGUI: components (objects holding children), their controllers and transitions.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    public class GComponent : GObject
    {
        private readonly List<GObject> children = new List<GObject>();
        internal readonly List<Transition> transitions = new List<Transition>();
        public bool fairyBatching;
        public string gameObjectName;

        public List<Controller> Controllers { get; } = new List<Controller>();

        public int numChildren
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Adds on top; a child of this component already is moved on top.
        /// </summary>
        public GObject AddChild(GObject child)
        {
            if (child.parent != null)
            {
                child.parent.RemoveChild(child);
            }
            children.Add(child);
            child.parent = this;
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            if (child.parent == this)
            {
                children.Remove(child);
                child.parent = null;
            }
            return child;
        }

        public GObject GetChild(string name)
        {
            return children.Find(c => c.name == name);
        }

        public GObject GetChildAt(int index)
        {
            return children[index];
        }

        public int GetChildIndex(GObject child)
        {
            return children.IndexOf(child);
        }

        public Controller GetController(string name)
        {
            return Controllers.Find(c => c.name == name);
        }

        public Transition GetTransition(string name)
        {
            return transitions.Find(t => t.name == name);
        }
    }

    /// <summary>
    /// A page switch of a component; onChanged fires when the page changes.
    /// </summary>
    public class Controller
    {
        public readonly string name;
        public readonly EventListener onChanged;
        internal readonly int pageCount;
        private int index;

        internal Controller(string name, int pageCount)
        {
            this.name = name;
            this.pageCount = pageCount;
            onChanged = new EventListener(this);
        }

        public int selectedIndex
        {
            get { return index; }
            set
            {
                if (value < 0 || value >= pageCount)
                {
                    throw new Exception("Invalid selected index");
                }
                if (index != value)
                {
                    index = value;
                    onChanged.Call(null);
                }
            }
        }
    }

    /// <summary>
    /// An animation of a component; here only its length (from the package) on the frame clock.
    /// </summary>
    public class Transition
    {
        public readonly string name;
        private readonly float duration;
        private GTweener timer;

        internal Transition(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public bool playing
        {
            get { return timer != null; }
        }

        public void Play()
        {
            Play(null);
        }

        /// <summary>
        /// Starts over if playing; onComplete runs when the duration has passed.
        /// </summary>
        public void Play(PlayCompleteCallback onComplete)
        {
            if (timer != null)
            {
                timer.Kill();
            }
            timer = new GTweener(duration, null).OnComplete(() =>
            {
                timer = null;
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }
    }
}
