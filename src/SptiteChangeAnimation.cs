/*
 * Animates one die image. Play cycles sprite frames with a repeating DOTween delayed call, while
 * MoveNext tweens the image through a chain of points. At the last point it stops the frames and
 * shows the face for DiceNumber. The chain is Straightpoints when Movetype is "Straight",
 * otherwise points, crosspoints2 or crosspoints3 picked by crossmovetype, which advances after
 * each finished run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SptiteChangeAnimation : MonoBehaviour
{
    public Image targetImage;        
    public Sprite[] frames;          
    public float fps = 60;
    public bool loop = true;
    public Sprite Number1;
    private int index = 0;
    private Tween sequenceTween;

    [Header("Movement")]
    public Transform[] points;      
    public Transform[] crosspoints2;
    public Transform[] crosspoints3;
    public Transform[] Straightpoints;
    /// <summary>
    /// Used as the DOMove duration in seconds for each point, not as a speed.
    /// </summary>
    public float moveSpeed = 2f;  
    public string Movetype="Straight";
    private int moveIndex = 0;
    private int crossmovetype = 0;
    private Tween moveTween;

    /// <summary>
    /// Must be 1 to 6 before a run ends, since FinalFaceSprite is indexed at DiceNumber - 1: a 4
    /// shows FinalFaceSprite[3].
    /// </summary>
    public int DiceNumber=0;
    public Sprite[] FinalFaceSprite;
    void Start()
    {
    }

    public void Play()
    {
        loop = true;
        Stop();

        if (frames == null || frames.Length == 0)
        {
            Debug.LogWarning("No sprite frames assigned!");
            return;
        }

        float delay = 1f / fps;
        // A delay of 1/fps repeated forever, so fps 60 advances a frame about every 0.0167 s;
        // SetUpdate(true) runs it on unscaled time.
        sequenceTween = DOVirtual.DelayedCall(delay, NextFrame)
                                  .SetLoops(-1)
                                  .SetUpdate(true);
    }

    public void MoveNext()
    {
        int target_length = 0;

        Transform targetPoint = null;
        if (Movetype == "Straight")
            targetPoint = Straightpoints[moveIndex];
        else
        {
            if (crossmovetype == 0)
                targetPoint = points[moveIndex];
            else if (crossmovetype == 1)
                targetPoint = crosspoints2[moveIndex];
            else if (crossmovetype == 2)
                targetPoint = crosspoints3[moveIndex];
        }

        // Each hop's OnComplete advances moveIndex and starts the next hop, so the chain moves one
        // point at a time.
        moveTween = targetImage.gameObject.transform.DOMove(targetPoint.position, moveSpeed)
            .SetEase(Ease.OutQuad)
            .OnComplete(() =>
            {
               
                    moveIndex++;
                    if (Movetype == "Straight")
                    {
                        target_length = Straightpoints.Length;
                    }
                    else
                    {
                        if (crossmovetype == 0)
                            target_length = points.Length;
                        else if (crossmovetype == 1)
                            target_length = crosspoints2.Length;
                        else if (crossmovetype == 2)
                            target_length = crosspoints3.Length;
                    }

                    // The length comes from the array used for this run, since crossmovetype
                    // changes only inside this block after the last point.
                    if (moveIndex >= target_length)
                    {
                        loop = false;
                        targetImage.sprite = FinalFaceSprite[DiceNumber - 1];
                        // Cycles 0, 1, 2, 0, so successive non-straight runs use points,
                        // crosspoints2 and crosspoints3 in turn; straight runs also advance it.
                        if (crossmovetype >= 2)
                        {
                            crossmovetype = 0;
                        }
                        else
                        {
                            crossmovetype++;

                        }
                        // loop is now false, so MoveNext stops calling itself; Stop resets
                        // moveIndex to 0 for the next run.
                        Stop();
                    }

                

                if (loop)
                {
                    MoveNext();
                }

            });
    }

    void NextFrame()
    {
        targetImage.sprite = frames[index];
        index++;

        // With loop true the frames wrap back to 0; otherwise the frame tween is stopped on the
        // last frame.
        if (index >= frames.Length)
        {
            if (loop)
                index = 0;
            else
                Stop();
        }
    }

    public void Stop()
    {
        // Kills only the frame tween; moveTween is left running.
        if (sequenceTween != null && sequenceTween.IsActive())
            sequenceTween.Kill();

        index = 0;
        moveIndex = 0;
    }
}
