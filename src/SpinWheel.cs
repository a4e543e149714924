/*
 * Spins a wheel to land on a given result, then shows that result's number object and plays a stop
 * sound. RotateWheel finds the result's slot in prize, adds five full turns and starts SpinWheels,
 * which eases the Z rotation along a randomly picked curve over the given time. AngleSet snaps
 * straight to a stored angle without animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SpinWheel : MonoBehaviour
{
    public List<string> prize;
    public List<AnimationCurve> animationCurves;
    bool spinning;
    float angelPerItem;
    int fullTurns;
    int itemNumber;
    public bool isRotateOpposite = false;
    float targetAngle;
    public GameObject numbersParent;
    public List<GameObject> numbers;
    public AudioSource wheelStopSound;
    int resultNumber;
    public List<int> NumberAngle;
    int angleIndex;
    [SerializeField]
    TextMeshProUGUI timerText;

    float timer;
    Coroutine c;
    void Awake()
    {
        spinning = false;
        // Each slot covers an equal share of the circle, for example 36 degrees with 10 prizes.
        angelPerItem = 360f / prize.Count;

    }

    void Start()
    {

    }
    void Update()
    {
        // The timer label is held at "00" every frame while a spin runs.
        if (spinning)
        {
            timerText.text = "00";
        }
    }

    public void AngleSet(string WinningNumber)
    {
    if (!int.TryParse(WinningNumber, out angleIndex))
    {
        return;
    }

    if (NumberAngle == null || angleIndex < 0 || angleIndex >= NumberAngle.Count)
    {
        return;
    }

    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, NumberAngle[angleIndex]);
    }
    public void RotateWheel(string resutl, float rot, float t)
    {
        // int.Parse throws on a non-numeric result. If no prize entry matches, itemNumber keeps
        // its value from the previous spin.
        resultNumber = int.Parse(resutl);
        fullTurns = 5;
        timer = 0;
        for (int i = 0; i < prize.Count; i++)
        {
            if (prize[i] == resutl)
            {
                itemNumber = i;
            }
        }


        if (isRotateOpposite)
        {
            targetAngle = -360 * fullTurns - itemNumber * angelPerItem + rot;

        }
        else
        {
            // Example: 10 prizes, result in slot 3, rot 0: 1800 - 3 * 36 = 1692 degrees, which is
            // five turns and then 252.
            targetAngle = 360 * fullTurns - itemNumber * angelPerItem + rot;
        }

        c = StartCoroutine(SpinWheels(t, targetAngle));
    }
    IEnumerator SpinWheels(float time, float maxAngle)
    {

        spinning = true;
        float startAngle = transform.eulerAngles.z;
        // Turns the absolute target into a distance from the current angle. With a start of 90 the
        // wheel travels 1602 degrees and still ends at 1692.
        maxAngle = maxAngle - startAngle;
        var animationCurveNumber = UnityEngine.Random.Range(0, animationCurves.Count);

        while (timer < time)
        {
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, angle + startAngle);
            timer += Time.deltaTime;
            yield return 0;
        }

        print((maxAngle + startAngle).ToString() + "maxAngle + startAngle");
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, maxAngle + startAngle);

        spinning = false;

        // The number shown is picked by the parsed result value, not by its prize slot, so numbers
        // needs an entry at that index.
        numbers[resultNumber].SetActive(true);
        numbersParent.SetActive(true);
        wheelStopSound.Play();

    }

}
