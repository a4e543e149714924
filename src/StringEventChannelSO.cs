/*
 * Asset that passes a string to all subscribers; raising it with none subscribed does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Events/String Event Channel")]
public class StringEventChannelSO : UnityEngine.ScriptableObject
{
    public UnityAction<string> OnEventRaised;

    public void RaiseEvent(string value) => OnEventRaised?.Invoke(value);
}
