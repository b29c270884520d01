// Stands in for FairyGUI: event callbacks, listeners and the context handed to them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class InputEvent
    {
        public KeyCode keyCode;
    }

    public class EventContext
    {
        public object sender;
        public object data;
        public InputEvent inputEvent = new InputEvent();
    }

    /// <summary>
    /// The callbacks of one event of one object; a callback added twice is kept once.
    /// </summary>
    public class EventListener
    {
        private readonly object owner;
        private readonly List<Delegate> callbacks = new List<Delegate>();

        public EventListener(object owner)
        {
            this.owner = owner;
        }

        public void Add(EventCallback0 callback)
        {
            callbacks.Remove(callback);
            callbacks.Add(callback);
        }

        public void Add(EventCallback1 callback)
        {
            callbacks.Remove(callback);
            callbacks.Add(callback);
        }

        public void Remove(EventCallback1 callback)
        {
            callbacks.Remove(callback);
        }

        public void Call(object data)
        {
            EventContext context = new EventContext { sender = owner, data = data };
            // Callbacks run in the order they were added, of either kind. FairyGUI runs every
            // EventCallback1 callback before the EventCallback0 ones.
            foreach (Delegate callback in callbacks.ToArray())
            {
                if (callback is EventCallback1)
                {
                    ((EventCallback1)callback)(context);
                }
                else
                {
                    ((EventCallback0)callback)();
                }
            }
        }
    }
}
