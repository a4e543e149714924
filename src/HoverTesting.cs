/*
 * Swaps one number image between its highlight sprite with the alphaOne colour and its normal
 * sprite with the alphaZero colour. The index selects the same slot in Numbers, highlights and
 * normals, so those arrays must line up.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoverTesting : MonoBehaviour
{
    public Image[] Numbers;
    public Sprite[] highlights;
    public Sprite[] normals;
    public Color alphaZero;
    public Color alphaOne;

    public void NumberHighlight(int value)
    {
        Numbers[value].sprite = highlights[value];
        Numbers[value].color = alphaOne;
    }

    public void NumberNormal(int value)
    {
        print("Normal");
        Numbers[value].sprite = normals[value];
        Numbers[value].color = alphaZero;
    }
}
