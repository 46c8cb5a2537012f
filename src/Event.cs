/*
 * Message carried by EventDispatcher: a type string used as the lookup key and an optional
 * payload.
 */
using UnityEngine;

public class Event
{
	// 事件类型
    public string eventType;
	// 消息提示参数
    public object eventParams;

    public Event(string eventType,object eventParams = null)
    {
        this.eventType = eventType;
        this.eventParams = eventParams;
    }
}
