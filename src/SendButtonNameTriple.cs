/*
 * Sends this GameObject's name through the triple-bet event when it is pressed with the left
 * button, so one listener can work out which triple button was used.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SendButtonNameTriple : MonoBehaviour, IPointerDownHandler
{
    private Button button;

    public void OnPointerDown(PointerEventData eventData)
    {
        // Right and middle presses stop here, so the right-click event is sent only when something
        // calls SendButtonNameRightClick directly.
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

        if (button != null && !button.IsInteractable())
        {
            return;
        }

        SendButtonName();

    }

    void Start()
    {
        // Get the Button component attached to the GameObject
        button = GetComponent<Button>();
    }

    public void SendButtonName()
    {
        
        EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_BET_TRIPLE_EVENT", name);
    }

    public void SendButtonNameRightClick()
    {

        EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_BET_TRIPLE_RIGHT_CLICK_EVENT", name);
    }
}
