/*
 * Defines a serializable string UnityEvent and a listener that relays values from a
 * StringEventChannelSO, loaded from Resources/Events, to that event while the component is
 * enabled.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class StringEvent : UnityEvent<string> { }

public class StringEventListener : MonoBehaviour
{
    [SerializeField] private StringEventChannelSO _channel;

    public StringEvent OnEventRaised;

    private void Awake()
    {
        // Resolve SO from Resources using the assigned channel's name
        string channelName = _channel.name;
        // The assigned asset's name is read first, so _channel must be set; Awake runs before
        // OnEnable, so the loaded asset is the one that gets subscribed.
        _channel = Resources.Load<StringEventChannelSO>($"Events/{channelName}");

        if (_channel == null)
            Debug.LogError($"'{channelName}' not found in Resources/Events");
    }

    private void OnEnable()
    {
        if (_channel != null)
            _channel.OnEventRaised += Respond;
    }

    private void OnDisable()
    {
        if (_channel != null)
            _channel.OnEventRaised -= Respond;
    }

    private void Respond(string value)
    {
        OnEventRaised?.Invoke(value);
    }
}
