/*
 * A serializable int UnityEvent for Inspector wiring, as StringEvent is for strings.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class IntEvent : UnityEvent<int> { }
