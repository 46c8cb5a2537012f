/*
 * Shared registry that maps event type strings to EventListener holders, reached through the
 * lazily created Instace. Listeners subscribe and unsubscribe by type. dispatchEvent looks up the
 * holder for the event's type and runs its subscribed delegates synchronously, in subscription
 * order. Statistics uses it to announce task updates.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件分发类
/// </summary>
public class EventDispatcher
{
    private static EventDispatcher _instance;

    public static EventDispatcher Instace
    {
        get
        {
            if (_instance==null)
            {
                _instance = new EventDispatcher();
            }
            return _instance;
        }
    }

    protected Dictionary<string,EventListener> eventListenerDict;

    public EventDispatcher()
    {
        eventListenerDict = new Dictionary<string, EventListener>();
    }

    /// <summary>
    /// 添加事件监听
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="callback"></param>
    public void addEventListener(string eventType, EventListener.EventListenerDelegate callback)
    {
        if (!eventListenerDict.ContainsKey(eventType))
        {
            // A holder is created on the first subscription to a type and never removed, even
            // after all its delegates unsubscribe.
            eventListenerDict.Add(eventType, new EventListener());
        }

        eventListenerDict[eventType].OnEvent += callback;
    }

    /// <summary>
    /// 移除事件监听
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="callback"></param>
    public void removeEventListener(string eventType, EventListener.EventListenerDelegate callback)
    {
        if (eventListenerDict.ContainsKey(eventType))
        {
            // Removing from an unknown type, or removing a delegate that was never added, changes
            // nothing.
            eventListenerDict[eventType].OnEvent -= callback;
        }
    }

    /// <summary>
    /// 派发事件
    /// </summary>
    /// <param name="evt"></param>
    public void dispatchEvent(Event evt)
    {
        EventListener listener;
        // Events of a type nobody subscribed to are dropped silently.
        if (!eventListenerDict.TryGetValue(evt.eventType, out listener) || listener == null)
        {
            return;
        }
        listener.Excute(evt);
    }

    /// <summary>
    /// 判断是否有对应的事件监听
    /// </summary>
    /// <param name="eventType"></param>
    /// <returns></returns>
    public bool hasListener(string eventType)
    {
        // Stays true once any delegate has subscribed to the type, even after all have been
        // removed, because holders are never removed.
        return eventListenerDict.ContainsKey(eventType);
    }
}
