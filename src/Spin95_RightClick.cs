/*
 * Sends a right mouse click on this chip to Spin95_BetManager.RightClickRemoveBet with its
 * Spin95_Bet; other buttons, or a missing manager, do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// Right-click a bet chip to remove that chip's bet.
[RequireComponent(typeof(Spin95_Bet))]
public class Spin95_RightClick : MonoBehaviour, IPointerClickHandler
{
    Spin95_Bet bet;
    void Awake()
    {
        bet = GetComponent<Spin95_Bet>();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData == null || eventData.button != PointerEventData.InputButton.Right) return;
        Spin95_BetManager mgr = Spin95_BetManager.Instance;
        if (mgr == null) return;
        mgr.RightClickRemoveBet(bet);
    }
}
