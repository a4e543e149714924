/*
 * Toggles a confirmation panel's root object; confirming hides it and asks MainController to log
 * out, while declining only hides it.
 */
using UnityEngine;

public class ExitGame : UIBase
{
    /// <summary>
    /// Pressing the same button while the panel is already open closes it instead of reopening it.
    /// </summary>
    public void Show()
    {
        if (!rootObject.activeSelf)
            rootObject.SetActive(true);
        else
            Hide();
    }

    public void Hide() => rootObject.SetActive(false);
    public void ExitNo() => Hide();
    public void ExitYes()
    {
        Hide();
        MainController.Instance.Logout();

    }


}
