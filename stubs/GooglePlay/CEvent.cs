// Stand-in for the event system of the Android sign-in plug-in (UnionAssets.FLE): CEvent and an
// event dispatcher whose listeners are added and removed by event name, with or without the event.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
    /// <summary>
    /// Listeners sit in lists keyed by event name; dispatch wraps the data in a CEvent, walks a
    /// copy of the list, and calls plain handlers bare and data handlers with the event. A handler
    /// added twice runs twice.
    /// </summary>
    public delegate void EventHandlerFunction();
    public delegate void DataEventHandlerFunction(CEvent e);

    public class CEvent
    {
        public string name;
        public object data;
        public object dispatcher;

        public CEvent(string name, object data, object dispatcher)
        {
            this.name = name;
            this.data = data;
            this.dispatcher = dispatcher;
        }
    }

    public class EventDispatcher : MonoBehaviour
    {
        private readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public void addEventListener(string eventName, EventHandlerFunction handler) { Add(eventName, handler); }
        public void addEventListener(string eventName, DataEventHandlerFunction handler) { Add(eventName, handler); }
        public void removeEventListener(string eventName, EventHandlerFunction handler) { Remove(eventName, handler); }
        public void removeEventListener(string eventName, DataEventHandlerFunction handler) { Remove(eventName, handler); }

        // Calls every listener of that name, in the order they were added; a listener may remove itself.
        public void dispatch(string eventName, object data = null)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                return;
            }
            CEvent e = new CEvent(eventName, data, this);
            foreach (Delegate handler in list.ToArray())
            {
                EventHandlerFunction plain = handler as EventHandlerFunction;
                if (plain != null)
                {
                    plain();
                }
                else
                {
                    ((DataEventHandlerFunction)handler)(e);
                }
            }
        }

        private void Add(string eventName, Delegate handler)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                list = new List<Delegate>();
                listeners[eventName] = list;
            }
            list.Add(handler);
        }

        private void Remove(string eventName, Delegate handler)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(eventName, out list))
            {
                list.Remove(handler);
            }
        }
    }
}
