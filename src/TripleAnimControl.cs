/*
 * Tracks which of the single, double and triple bet modes is on, sets matching Animator bools and
 * recolours the three mode images. ActiveAnim is the entry point. Pressing the mode that is
 * already on turns it off and sets its "XToX" exit bool. Pressing another mode sets the old mode's
 * exit bool and turns the new one on, so at most one flag stays true. Every call ends in
 * ChangeSprite so the images follow the flags. A reset event, handled only while enabled, replays
 * the last name to turn the active mode off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TripleAnimControl : MonoBehaviour
{
    public Animator animator;
    public bool isSingle;
    public bool isDouble;
    public bool isTriple;
    /// <summary>
    /// Holds the name passed to the latest ActiveAnim; AnimReset replays it and then clears it.
    /// </summary>
    private string storeBetname;

    public Sprite yellowSprite;
    public Sprite greenSprite;
    public Image singleImage;
    public Image doubleImage;
    public Image tripleImage;

    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled control gets no resets
        // and the dispatcher keeps no handler for it.
        EventDispatcher.Instance.Subscribe("TRIPLE_CHANCE_ANIMATION_RESET_EVENT", AnimReset);
    }
    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe("TRIPLE_CHANCE_ANIMATION_RESET_EVENT", AnimReset);
    }

    public void ChangeSprite()
    {

        // Yellow marks the active mode and green marks the others; any flag left true in the
        // Inspector also shows yellow.
        if (isSingle == true)
        {
            singleImage.sprite = yellowSprite;
        }
        else
        {

            singleImage.sprite = greenSprite;
        }

        if (isDouble == true)
        {
            doubleImage.sprite = yellowSprite;
        }
        else
        {
            doubleImage.sprite = greenSprite;
        }
        if (isTriple == true)
        {
            tripleImage.sprite = yellowSprite;
        }
        else
        {
            tripleImage.sprite = greenSprite;
        }

    }

    public void AnimReset()
    {
        // While a mode is on, storeBetname is the name that turned it on, so replaying it takes
        // the "already on" path and turns the mode off. For example, after "Double" a reset calls
        // ActiveAnim("Double"), which clears isDouble and sets DoubleToDouble. When no mode is on,
        // nothing is replayed.
        if (isSingle == true || isDouble == true || isTriple == true)
        {
            ActiveAnim(storeBetname);
        }

        // Cleared even when nothing was replayed, so a later reset does not replay an old name.
        storeBetname = "";
    }

    public void ActiveAnim(string betname)
    {
        storeBetname = betname;

        // The exit bools are cleared on every call so that one set by an earlier press does not
        // stay true in the Animator. The branch below sets only the one it needs.
        animator.SetBool("SingleToSingle", false);
        animator.SetBool("DoubleToDouble", false);
        animator.SetBool("TripleToTriple", false);
        UnityEngine.Debug.Log(betname);

        if (betname == "Single")
        {
            // When another mode is on, its bool is set false and its exit bool true. Because of
            // the else-if, a true isDouble wins if both other flags were set, but both flags are
            // cleared next.
            if (isDouble == true)
            {
                animator.SetBool("Double", false);
                animator.SetBool("DoubleToDouble", true);
            }
            else if (isTriple == true)
            {
                animator.SetBool("Triple", false);
                animator.SetBool("TripleToTriple", true);
            }
            if (isDouble == true || isTriple == true)
            {
                isDouble = false;
                isTriple = false;
            }
            
            // By now isDouble and isTriple are false, so only the inner "Single" test can match: a
            // second Single press turns the mode off and sets SingleToSingle.
            if (isSingle == true)
            {
                if (betname == "Single")
                {
                    isSingle = false;
                    isDouble = false;
                    isTriple = false;
                    animator.SetBool("Single", false);
                    animator.SetBool("SingleToSingle", true);
                }
                else if (betname == "Double")
                {
                    isSingle = false;
                    isDouble = true;
                    isTriple = false;
                    animator.SetBool("Single", false);
                    animator.SetBool("SingleToSingle", true);
                    animator.SetBool("Double", true);
                }
                else if (betname == "Triple")
                {
                    isSingle = false;
                    isDouble = false;
                    isTriple = true;
                    animator.SetBool("Single", false);
                    animator.SetBool("SingleToSingle", true);
                    animator.SetBool("Triple", false);
                }
            }
            else if (isDouble == false && isTriple == false)
            {
                // Reached whenever Single was off. The other flags were just cleared, so Single
                // becomes the only active mode and its exit bool is cleared.
                isSingle = true;
                animator.SetBool("SingleToSingle", false);
                animator.SetBool("Single", true);
                
                
            }






        }
        else if (betname == "Double")
        {
            // Same pattern as the Single branch: an active single or triple gets its exit bool
            // before Double takes over.
            if (isSingle == true)
            {
                animator.SetBool("Single", false);
                animator.SetBool("SingleToSingle", true);
                
            }
            else if (isTriple == true)
            {
                animator.SetBool("Triple", false);
                animator.SetBool("TripleToTriple", true);
            }
            if (isSingle == true || isTriple == true)
            {
                isSingle = false;
                isTriple = false;
            }

            // Only the inner "Double" test can match here, so a repeated Double press turns the
            // mode off and sets DoubleToDouble.
            if (isDouble == true)
            {
                if (betname == "Single")
                {
                    isSingle = true;
                    isDouble = false;
                    isTriple = false;
                    animator.SetBool("Double", false);
                    animator.SetBool("DoubleToDouble", false);
                    animator.SetBool("Single", true);
                }
                else if (betname == "Double")
                {
                    isSingle = false;
                    isDouble = false;
                    isTriple = false;
                    animator.SetBool("Double", false);
                    animator.SetBool("DoubleToDouble", true);

                }
                else if (betname == "Triple")
                {
                    isSingle = false;
                    isDouble = false;
                    isTriple = true;
                    animator.SetBool("Double", false);
                    animator.SetBool("DoubleToDouble", false);
                    animator.SetBool("Triple", true);
                }
            }
            else if (isSingle == false && isTriple == false)
            {
                // Double was off, so it becomes the only active mode.
                isDouble = true;
                animator.SetBool("DoubleToDouble", false);
                animator.SetBool("Double", true);
            }

        }
        else if (betname == "Triple")
        {
            // An active single or double gets its exit bool before Triple takes over.
            if (isSingle == true)
            {
                animator.SetBool("Single", false);
                animator.SetBool("SingleToSingle", true);
            }
            else if (isDouble == true)
            {
                animator.SetBool("Double", false);
                animator.SetBool("DoubleToDouble", true);
            }
            if (isSingle == true || isDouble == true)
            {
                isSingle = false;
                isDouble = false;
            }

            // Only the inner "Triple" test can match, so a repeated Triple press turns triple off
            // and sets TripleToTriple.
            if (isTriple == true)
            {
                if (betname == "Single")
                {
                    isSingle = true;
                    isDouble = false;
                    isTriple = false;
                    animator.SetBool("Triple", false);
                    animator.SetBool("TripleToTriple", false);
                    animator.SetBool("Single", true);
                }
                else if (betname == "Double")
                {
                    isSingle = false;
                    isDouble = true;
                    isTriple = false;
                    animator.SetBool("Triple", false);
                    animator.SetBool("TripleToTriple", false);
                    animator.SetBool("Double", true);
                }
                else if (betname == "Triple")
                {
                    isSingle = false;
                    isDouble = false;
                    isTriple = false;
                    animator.SetBool("Triple", false);
                    animator.SetBool("TripleToTriple", true);

                }
            }
            else if (isSingle == false && isDouble == false)
            {
                // Triple becomes the only active mode, with its Triple bool set and its exit bool
                // cleared.
                isTriple = true;
                animator.SetBool("TripleToTriple", false);
                animator.SetBool("Triple", true);
            }
        }

        // Runs for every name. A name matching none of the three modes leaves the flags unchanged,
        // yet storeBetname still records it, so a later reset replays that name and changes
        // nothing.
        ChangeSprite();
    }
}
