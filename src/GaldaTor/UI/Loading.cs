/*
 * Shows or hides a loading screen by toggling its root object's active state.
 */
using UnityEngine;
using UnityEngine.UI;
namespace GaldaTor.UI
{
    public class Loading : UIBase
    {
        public void Show()
        {
            rootObject.SetActive(true);
        }

        public void Hide()
        {
            rootObject.SetActive(false);
        }
    }
}
