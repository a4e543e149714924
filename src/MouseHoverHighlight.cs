/*
 * Enlarges a UI element while the pointer is over it, or passes the hover state to a
 * TripleChance_BetManager found above it or in the scene and skips its own scaling. MouseEnterCoin
 * and MouseExitCoin work as a pair, and isMouseOver makes an exit count only after an enter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class MouseHoverHighlight : MonoBehaviour
{
    public Vector3 highlightScale = new Vector3(1.2f, 1.2f, 1.2f); // Scale to highlight the image
    public RectTransform imageTransform;
    private Vector3 originalScale;
    private bool isMouseOver = false;
    private TripleChance_BetManager betManager;


    void Start()
    {
        // Replaces any RectTransform set in the Inspector with this object's own, and the enlarged
        // scale is measured from the scale it has at Start.
        imageTransform = GetComponent<RectTransform>();
        if (imageTransform != null)
        {
            originalScale = imageTransform.localScale;
        }
    }
    public void MouseEnterCoin()
    {
        if (imageTransform != null)
        {
            isMouseOver = true;
            TripleChance_BetManager manager = BetManager();
            if (manager != null)
            {
                manager.ChipHover(imageTransform, true);
                return;
            }

            // The highlight multiplies the original scale: 1 becomes 1.2 on each axis.
            imageTransform.localScale = Vector3.Scale(originalScale, highlightScale);
        }
    }

    // When the mouse exits the image, revert to the original scale
    public void MouseExitCoin()
    {
        if (imageTransform != null && isMouseOver)
        {
            isMouseOver = false;
            TripleChance_BetManager manager = BetManager();
            if (manager != null)
            {
                manager.ChipHover(imageTransform, false);
                return;
            }

            imageTransform.localScale = originalScale;
        }
    }

    private TripleChance_BetManager BetManager()
    {
        if (betManager == null)
        {
            betManager = GetComponentInParent<TripleChance_BetManager>();
        }

        // The result is cached in betManager, so the scene-wide search runs only when no parent
        // has the component, and it runs again on every call while none is found.
        if (betManager == null)
        {
            betManager = FindObjectOfType<TripleChance_BetManager>();
        }

        return betManager;
    }

    public void MouseEnterTriple()
    {
        Color textcolor = Color.black;  
         // Set your desired color
    }
}
