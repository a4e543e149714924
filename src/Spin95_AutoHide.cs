/*
 * Hides its object disableTime seconds after each enable, using a delayed Invoke.
 */
using UnityEngine;

public class Spin95_AutoHide : MonoBehaviour
{
    public float disableTime = 2f;

    void OnEnable()
    {
        Invoke(nameof(DelayedDisable), disableTime);
    }

    void DelayedDisable()
    {
        gameObject.SetActive(false);
    }
}
