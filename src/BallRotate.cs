/*
 * Each frame turns this object 2 degrees about z, so speed depends on frame rate, and pulls the
 * child ball inward as the static timer grows.
 */
using UnityEngine;

public class BallRotate : MonoBehaviour
{
    public static bool isRotate = false;

    public static float timer = 0;

    public float radius;

    public float rotationSpeed;

    public GameObject childBall;

    public GameObject wheelRotator;

    private void Update()
    {
            timer += Time.deltaTime;
            // Mathf.Lerp clamps t, so radius stays 9.54 once timer passes 3.
            radius = Mathf.Lerp(12.82f, 9.54f, timer / 3);
            transform.Rotate(0, 0, 2);

            childBall.transform.localPosition = new Vector3(0.18f, radius, -0.5066667f);
    }
}
