using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extension
{
    /// <summary>
    /// Calls action for each item in order. An empty source never calls it.
    /// </summary>
    public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var t in source)
        {
            action(t);
        }
    }

    /// <summary>
    /// A vector as long as this one pointing angle degrees counter-clockwise from the right, the
    /// angle MagicBase.GetAttackAngle gives.
    /// </summary>
    public static Vector2 GetRotateVecByAngle(this Vector2 vec, float angle)
    {
        return new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * vec.magnitude;
    }
}
