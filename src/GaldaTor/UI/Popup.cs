/*
 * Shows a no-internet popup when InternetChecker reports a lost connection and hides it when the
 * connection returns. The reconnect button hides it and asks for an immediate check.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace GaldaTor.UI
{
    public class Popup : UIBase
    {
        private void Awake()
        {
            // Plain assignment replaces any handler set before.
            InternetChecker.Instance.OnInternetLost = ShowInternetLostPopup;
            InternetChecker.Instance.OnInternetRestored = ShowInternetRestored;
        }

        public void Show()
        {
            rootObject.SetActive(true);
        }

        public void Hide()
        {
            rootObject.SetActive(false);
        }

        public void OnReconnectClicked()
        {
            Hide();
            InternetChecker.Instance.CheckInternetNow();
        }

        private void ShowInternetLostPopup()
        {
            Show();
        }

        private void ShowInternetRestored()
        {
            Hide();
        }
    }
}
