/*
 * Swaps sprites and tints on the betting table's images to show which numbers a bet covers.
 * Numbers, normals and highlights are parallel arrays indexed alike, as are miscBet with its
 * sprite sets and the green and red groups. Each Highlight method pairs with a Normal method, so
 * undo with the matching one and the same start value.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightNumbers : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake wins and other scripts reach the table without a
    /// reference.
    /// </summary>
    public static HighlightNumbers Instance;

    public Image[] Numbers;
    public Sprite[] normals;
    public Sprite[] highlights;

    public Sprite[] miscHighlight;
    public Sprite[] miscNormal;

    public Image[] miscBet;

    public Color alphaZero;
    public Color alphaOne;

    [Space(10)]
    public Image[] greenNumbers;
    public Sprite[] greennormals;
    public Sprite[] greenhighlights;
    [Space(10)]
    public Image[] redNumbers;
    public Sprite[] rednormals;
    public Sprite[] redhighlights;

    int MouseHover = 0;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Resets every number and misc image; normals and miscNormal must be at least as long as
    /// Numbers and miscBet.
    /// </summary>
    public void OverAllNormal()
    {
        
            for (int i = 0; i < Numbers.Length; i++)
            {
                Numbers[i].sprite = normals[i];
                Numbers[i].color = alphaZero;
            }
        
            for (int i = 0; i < miscBet.Length; i++)
            {
                miscBet[i].sprite = miscNormal[i];
                miscBet[i].color = alphaZero;
            }
    }

    /// <summary>
    /// Steps by 3 over 12 indices, e.g. value 1 touches 1, 4, ..., 34, so value+33 must stay inside
    /// Numbers.
    /// </summary>
    public void TwotoOneHighlight(int value)
    {
        for (int i = 0; i < 12; i++)
        {
            Numbers[value].sprite = highlights[value];
            Numbers[value].color = alphaOne;
            value += 3;
        }
    }

    public void TwotoOneNormal(int value)
    {
        for (int i = 0; i < 12; i++)
        {
            Numbers[value].color = alphaZero;
            Numbers[value].sprite = normals[value];
            value += 3;
        }
    }

    /// <summary>
    /// Always covers the first 18 entries, so the green image and sprite arrays need at least 18
    /// items; the red methods have the same rule.
    /// </summary>
    public void GreenHighlight()
    {
        for (int i = 0; i < 18; i++)
        {
            greenNumbers[i].sprite = greenhighlights[i];
            greenNumbers[i].color = alphaOne;
        }
    }

    public void GreenNormal()
    {
        for (int i = 0; i < 18; i++)
        {
            greenNumbers[i].color = alphaZero;
            greenNumbers[i].sprite = greennormals[i];
        }
    }

    public void RedHighlight()
    {
        for (int i = 0; i < 18; i++)
        {
            redNumbers[i].sprite = redhighlights[i];
            redNumbers[i].color = alphaOne;
        }
    }

    public void RedNormal()
    {
        for (int i = 0; i < 18; i++)
        {
            redNumbers[i].color = alphaZero;
            redNumbers[i].sprite = rednormals[i];
        }
    }

    /// <summary>
    /// Touches 12 consecutive indices, e.g. value 13 covers 13 to 24.
    /// </summary>
    public void FirstSecondThrid_12Highlight(int value)
    {
        for (int i = 0; i < 12; i++)
        {
            Numbers[value].sprite = highlights[value];
            Numbers[value].color = alphaOne;
            value++;
        }
    }

    public void FirstSecondThrid_12Normal(int value)
    {
        for (int i = 0; i < 12; i++)
        {
            Numbers[value].color = alphaZero;
            Numbers[value].sprite = normals[value];
            value++;
        }
    }

    /// <summary>
    /// Touches 18 consecutive indices, e.g. value 19 covers 19 to 36.
    /// </summary>
    public void NineteenToThirtySixHighlight(int value)
    {
        for (int i = 0; i < 18; i++)
        {
            Numbers[value].sprite = highlights[value];
            Numbers[value].color = alphaOne;
            value++;
        }
    }

    public void NineteenToThirtySixNormal(int value)
    {
        for (int i = 0; i < 18; i++)
        {
            Numbers[value].color = alphaZero;
            Numbers[value].sprite = normals[value];
            value++;
        }
    }

    /// <summary>
    /// Steps by 2 over 18 indices, e.g. value 1 gives 1, 3, ..., 35, so value+34 must stay inside
    /// Numbers.
    /// </summary>
    public void OddOrEvenHighlight(int value)
    {
        for (int i = 0; i < 18; i++)
        {
            Numbers[value].sprite = highlights[value];
            Numbers[value].color = alphaOne;
            value += 2;
        }
    }

    public void OddOrEvenNormal(int value)
    {
        for (int i = 0; i < 18; i++)
        {
            Numbers[value].color = alphaZero;
            Numbers[value].sprite = normals[value];
            value += 2;
        }
    }

    /// <summary>
    /// Single-cell pair with no bounds check beyond the arrays' own.
    /// </summary>
    public void NumberHighlight(int value)
    {
        Numbers[value].sprite = highlights[value];
        Numbers[value].color = alphaOne;
    }

    public void NumberNormal(int value)
    {
        Numbers[value].sprite = normals[value];
        Numbers[value].color = alphaZero;
    }

    /// <summary>
    /// Same as the number pair, but indexes miscBet, miscHighlight and miscNormal.
    /// </summary>
    public void MiscHighlight(int value)
    {
        miscBet[value].sprite = miscHighlight[value];
        miscBet[value].color = alphaOne;
    }

    public void MiscNormal(int value)
    {
        miscBet[value].sprite = miscNormal[value];
        miscBet[value].color = alphaZero;
    }
}
