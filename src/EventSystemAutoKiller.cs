/*
 * Destroys its own GameObject when more than one active EventSystem exists at Awake, so it belongs
 * on the EventSystem object that may be duplicated.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemAutoKiller : MonoBehaviour
{
    void Awake()
    {
        var systems = FindObjectsByType<EventSystem>(FindObjectsSortMode.None);
        if (systems.Length > 1)
        {
            Debug.LogWarning("Duplicate EventSystem found. Destroying this one: " + gameObject.name);
            Destroy(gameObject);
        }
    }
}
