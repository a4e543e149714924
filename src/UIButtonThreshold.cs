/*
 * On Start, makes both image groups ignore clicks where sprite alpha is under 0.5, so only the
 * drawn shape reacts; the sprites must be readable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonThreshold : MonoBehaviour
{
    [Header("Custom Button")]
    [Space(5)]
    [SerializeField] Image[] buttons;
    [SerializeField] Image[] groupBetButtons;


    void Start()
    {
        foreach (var item in buttons)
            item.alphaHitTestMinimumThreshold = 0.5f;

        foreach (var item in groupBetButtons)
            item.alphaHitTestMinimumThreshold = 0.5f;
    }
}
