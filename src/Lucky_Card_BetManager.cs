/*
 * The Lucky Card betting felt's manager as the ticket desk sees it: the one instance and the
 * player's balance shown at the felt. The felt itself is not part of this project.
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
}
