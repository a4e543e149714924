/*
 * Turns a left-button press on this object into a dispatched double-bet event whose payload is the
 * GameObject's name, so one listener can tell which button was pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SendButtonNameDouble : MonoBehaviour, IPointerDownHandler
{
    private Button button;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

        // With no Button component the press still goes through; only a Button that is present and
        // not interactable blocks it.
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
        
        EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_BET_DOUBLE_EVENT", name);
    }
     public void SendButtonNameRightClick()
    {
        
        EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_BET_DOUBLE_RIGHT_CLICK_EVENT", name);
    }
}
