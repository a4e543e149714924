/*
 * Asset that any component can reference to send an int to every current subscriber.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Events/Int Event Channel")]
public class IntEventChannelSO : ScriptableObject
{
    public UnityAction<int> OnEventRaised;

    public void RaiseEvent(int value) => OnEventRaised?.Invoke(value);
}
