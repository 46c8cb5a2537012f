/*
 * Wraps one multicast event for an event type; Excute raises it only when at least one delegate is
 * attached.
 */
using UnityEngine;

public class EventListener
{
    public delegate void EventListenerDelegate(Event evt);

    public event EventListenerDelegate OnEvent = null;

    public void Excute(Event evt)
    {
        if (OnEvent != null)
        {
            OnEvent(evt);
        }
    }

}
