/*
 * Extension that attaches a callback for one EventSystems event type to a GameObject, adding an
 * EventTrigger component first if it has none.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public static class EventTriggerExtension
{
    public static void AddTriggersListener(this GameObject obj, EventTriggerType eventID, UnityAction<BaseEventData> action)
    {
        EventTrigger trigger = obj.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = obj.AddComponent<EventTrigger>();
        }
        // Each call appends a new entry, even for an event ID already present, so registering
        // twice fires the action twice.
        if (trigger.triggers.Count == 0)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventID;
        entry.callback.AddListener(action);

        trigger.triggers.Add(entry);
    }

}
