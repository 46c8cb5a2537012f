using System;
using UnityEngine;

/// <summary>
/// Base of every pop-up window. PopView calls Init each time the window is shown; each view
/// overrides it.
/// </summary>
public class BasePop : MonoBehaviour
{
    public virtual void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
    }
}
