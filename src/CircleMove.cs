/*
 * Each frame, turns angle on at speed degrees per second and puts this object on a circle of
 * radius world units around target. It does nothing while target is unset.
 */
using UnityEngine;

/// <summary>
/// Circles target, starting at angle degrees.
/// </summary>
public class CircleMove : MonoBehaviour
{
    public Transform target;
    public float angle;
    private float radius = 0.15f;
    private float speed = 180f;

    private void Update()
    {
        if (target == null) return;
        // At 180 degrees per second one lap takes two seconds of scaled time, and angle keeps
        // growing past 360 without harm.
        angle += speed * Time.deltaTime;
        transform.position = target.position + new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * radius;
    }
}
