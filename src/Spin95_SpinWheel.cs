/*
 * Rotates the transform about z until the given segment's angle is reached, then calls back with
 * data supplied by the caller. StartSpin checks the request and stores the settings. SpinToTarget
 * adds 1800 degrees scaled by spinSpeedMultiplier to the 0 to 360 degree forward offset, eases
 * along that distance frame by frame, and then snaps to the exact target. A new spin cannot start
 * while one is running.
 */
using System;
using System.Collections;
using UnityEngine;

public class Spin95_SpinWheel : MonoBehaviour
{
    [Header("Wheel Settings")]
    public int segmentCount = 10;
    public float spinDuration = 5f;
    public AnimationCurve decelerationCurve;
    public float spinSpeedMultiplier = -1f;

    private bool isSpinning = false;
    private int winningNumber;

    public void StartSpin<T>(int winningNumber, int segmentCount, float spinDuration, Action<T> onSpinComplete, T additionalData = default)
    {
        // A call made during a spin is ignored, and its callback never runs.
        if (isSpinning) return;

        if (segmentCount <= 0)
        {
            Debug.LogError("Segment count must be greater than 0.");
            return;
        }

        if (winningNumber < 0 || winningNumber >= segmentCount)
        {
            Debug.LogError($"Invalid winning number. It should be between 0 and {segmentCount - 1}.");
            return;
        }

        // The passed values overwrite the Inspector fields, so later spins keep them.
        this.segmentCount = segmentCount;
        this.winningNumber = winningNumber;
        this.spinDuration = spinDuration;

        Debug.Log($"Spin95: Starting spin to number {winningNumber} in {spinDuration}s");
        float targetAngle = GetTargetAngle(winningNumber);
        StartCoroutine(SpinToTarget(targetAngle, onSpinComplete, additionalData));
    }

    private float GetTargetAngle(int number)
    {
        // 10 segments give 36 degrees each, so number 3 targets 108 degrees.
        float segmentAngle = 360f / segmentCount;
        return number * segmentAngle;
    }

    private IEnumerator SpinToTarget<T>(float finalAngle, Action<T> onSpinComplete, T additionalData)
    {
        isSpinning = true;
        float startAngle = transform.eulerAngles.z;
        float normalizedStart = NormalizeAngle(startAngle);
        float normalizedTarget = NormalizeAngle(finalAngle);

        // 5 full spins, scaled by spinSpeedMultiplier
        float fullSpinsAngle = 1800f * spinSpeedMultiplier;
        // With the default multiplier -1, a start of 0 and a target of 108: -1800 + 108 = -1692,
        // and -1692 % 360 = -252, the same orientation as 108 degrees.
        float rotationDistance = fullSpinsAngle + ((normalizedTarget - normalizedStart + 360f) % 360f);

        float elapsed = 0f;

        while (elapsed < spinDuration)
        {
            float t = elapsed / spinDuration;
            // Without a curve, ease-out cubic is used, so the wheel moves fastest at the start.
            float curveValue = decelerationCurve != null ? decelerationCurve.Evaluate(t) : EaseOutCubic(t);
            float currentAngle = normalizedStart + rotationDistance * curveValue;
            transform.eulerAngles = new Vector3(0f, 0f, currentAngle % 360f);
            elapsed += Time.deltaTime;
            yield return null;
        }

        // The snap covers a last frame that stops short of t = 1.
        transform.eulerAngles = new Vector3(0f, 0f, finalAngle);
        Debug.Log($"Spin95: Final angle = {finalAngle} for number {winningNumber}");
        // Cleared before the callback, so the callback may start a new spin.
        isSpinning = false;
        onSpinComplete?.Invoke(additionalData);
    }

    private float NormalizeAngle(float angle)
    {
        angle %= 360f;
        return angle < 0 ? angle + 360f : angle;
    }

    private float EaseOutCubic(float t)
    {
        t = Mathf.Clamp01(t);
        return 1f - Mathf.Pow(1f - t, 3);
    }
}
