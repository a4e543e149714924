/*
 * The Lucky Card betting felt's manager as the ticket desk sees it: the one instance, the
 * player's balance shown at the felt, and the active game while its scene is open, as
 * Spin95_BetManager sets it. The felt itself is not part of this project.
 */
using UnityEngine;

public class Lucky_Card_BetManager : MonoBehaviour
{
    public static Lucky_Card_BetManager Instance;

    public double totalAmount;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        SocketController.ActiveGame = gameObject.scene.name;
    }
}
