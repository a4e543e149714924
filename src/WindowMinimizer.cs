using UnityEngine;
using System.Runtime.InteropServices;

public class WindowMinimizer : MonoBehaviour
{
    #if UNITY_STANDALONE_WIN && !UNITY_EDITOR
    [DllImport("user32.dll")]
    private static extern System.IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(System.IntPtr hWnd, int nCmdShow);

    private const int SW_MINIMIZE = 6;
    #endif

    public void Minimize()
    {
#if UNITY_STANDALONE_WIN && !UNITY_EDITOR
        System.IntPtr hWnd = GetActiveWindow();
        if (hWnd != System.IntPtr.Zero)
        {
            ShowWindow(hWnd, SW_MINIMIZE);
        }
#endif
    }
}
