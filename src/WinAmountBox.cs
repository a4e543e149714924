/*
 * Shows a win amount by counting a number up from zero to that amount with DOTween while a looping
 * count sound plays. When the count ends, it stops that sound, plays an end sound and fires the
 * "winRun" animator trigger. AmountCounter uses an integer counter when the amount has no fraction
 * and a two-decimal counter when it does. It picks the tween length from the size of the amount.
 * The targets are static, so every instance shares them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WinAmountBox : MonoBehaviour
{
    public Text WinAmountText;   
    public static int WholeNumTarget; // Target value i.e. 500;
    public static float DeciamlNumTarget; // Target value i.e. 325.32f
    private int WholeNumCurrentValue = 0; // Current value i.e. 1
    private float DeciamlNumCurrentValue = 0; // Current value i.e. 1.23f
    public GameObject AmountBox;
    public Animator WinAmountAnimation;
    public AudioSource AmountCount; 
    public AudioSource AmountEnd; 
    /// <summary>
    /// This keeps its value between calls, so a whole amount below 1 (such as 0) matches no range
    /// below and reuses the previous duration.
    /// </summary>
    private float duration = 2f;

    public void AmountCounter(double WinningMoney)
    {
        // The counters are reset to zero so that each call counts up from zero and not from the
        // last amount shown.
        WholeNumCurrentValue = 0; // Current value i.e. 1
        DeciamlNumCurrentValue = 0; // Current value i.e. 1.23f
        // The cast drops any fraction, so the whole-number target is only exact on the branch
        // where the amount has no fraction.
        WholeNumTarget=(int) WinningMoney;
        DeciamlNumTarget=(float) WinningMoney;

        AmountBox.SetActive(true);
        // An amount equal to its own floor has no fraction. For example, 250.0 takes this branch,
        // while 325.32 takes the decimal one.
        if (System.Math.Floor(WinningMoney) == WinningMoney)
        {
            // Worked example: 20 gives 0.5 s, 250 gives 1 s, 4000 gives 1.5 s, 10000 gives 2 s and
            // 20000 gives 3 s.
            if (WinningMoney >= 1 && WinningMoney <= 20)
                duration = 0.5f;
            else if(WinningMoney>20 && WinningMoney<=500)
                duration=1f;
            else if(WinningMoney>500 && WinningMoney<=5000)
                duration=1.5f;
            else if(WinningMoney>5000 && WinningMoney<=15000)
                duration=2f;
            else if(WinningMoney>15000)
                duration=3f;

            Debug.Log("Whole Number");
            AmountCount.loop = true; AmountCount.Play();
                
            DOTween.To(() => WholeNumCurrentValue, x => {
                WholeNumCurrentValue = x;
                WinAmountText.text = WholeNumCurrentValue.ToString();
            }, WholeNumTarget,duration).OnComplete(()=>{
                AmountCount.loop = false; AmountCount.Stop();
                AmountEnd.Play();
                WinAmountAnimation.SetTrigger("winRun");
                
        });
        }
        else
        {
            // Decimal amounts use two speeds only. For example, 325.32 counts for 2 s and 14500.5
            // counts for 3 s.
            if(WinningMoney<=14000)
            duration=2f;
            else if(WinningMoney>14000)
                duration=3f;
                
            Debug.Log("Decimal Number");
            AmountCount.loop = true; AmountCount.Play();
            DOTween.To(() => DeciamlNumCurrentValue, x => {
                DeciamlNumCurrentValue = x;
                WinAmountText.text = DeciamlNumCurrentValue.ToString("F2");
            }, DeciamlNumTarget,duration).OnComplete(()=>{
                AmountCount.loop = false; AmountCount.Stop();
                AmountEnd.Play();
                WinAmountAnimation.SetTrigger("winRun");
        });
        }
        
        
    }


    
}
