/*
 * Switches the window between full-screen and windowed each time Change is called.
 */
using UnityEngine;

public class FullScreen : MonoBehaviour
{
    public void Change()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

}
