/*
 * Each time the object is enabled, it hides itself again after timer seconds.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    public float timer;

    private void OnEnable()
    {
        Invoke("TurnOffGameObject", timer);
    }

    private void TurnOffGameObject()
    {
        this.gameObject.SetActive(false);
    }
}
