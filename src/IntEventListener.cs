/*
 * Forwards int values from a shared channel asset to an Inspector event: Awake reloads the channel
 * by name, OnEnable subscribes Respond and OnDisable unsubscribes it.
 */
using UnityEngine;
using UnityEngine.Events;

public class IntEventListener : MonoBehaviour
{
    [SerializeField] private IntEventChannelSO _channel;

    public IntEvent OnEventRaised;   // Inspector event

    private void Awake()
    {
        // Resolve SO from Resources using the assigned channel's name
        string channelName = _channel.name;
        // _channel must already be assigned because its name is read first; if no asset is found
        // it becomes null, and OnEnable and OnDisable then skip subscribing.
        _channel = Resources.Load<IntEventChannelSO>($"Events/{channelName}");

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

    private void Respond(int value)
    {
        OnEventRaised?.Invoke(value);
    }
}
