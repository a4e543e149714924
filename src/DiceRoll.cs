/*
 * Reads three typed dice values and checks each is 1 to 6. It then gives them to the
 * SptiteChangeAnimation dice and starts each die's frame animation and movement.
 */
using UnityEngine;
using TMPro;

public class DiceRoll : MonoBehaviour
{

    public SptiteChangeAnimation[] Dice;
    public TMP_InputField Dice1Number;
    public TMP_InputField Dice2Number;
    public TMP_InputField Dice3Number;
    public TextMeshProUGUI Msg;
    
    public void DiceRollStart()
    {
        string Dice1 = Dice1Number.text;
        string Dice2 = Dice2Number.text;
        string Dice3 = Dice3Number.text;

        // Empty check
        if (string.IsNullOrEmpty(Dice1) ||
            string.IsNullOrEmpty(Dice2) ||
            string.IsNullOrEmpty(Dice3))
        {
            Msg.text = "Required Three Dice Number";
            Debug.Log("Input is EMPTY!");
            return;
        }

        // TryParse sets 0 when parsing fails, so text like "x" is rejected by IsValid below rather
        // than throwing.
        int.TryParse(Dice1, out int d1);
        int.TryParse(Dice2, out int d2);
        int.TryParse(Dice3, out int d3);

        if (!IsValid(d1) || !IsValid(d2) || !IsValid(d3))
        {
            Msg.text = "Your Input Only 1 to 6";
            return;
        }

        int[] faces = { d1, d2, d3 };
        int n = 0;
        // faces has three entries, so Dice must hold no more than three; the die at index k gets
        // the k-th input.
        foreach (var item in Dice)
        {
            item.DiceNumber = faces[n++];
            item.Play();
            item.MoveNext();
        }
    }

    bool IsValid(int n)
    {
        return n >= 1 && n <= 6;
    }
}
