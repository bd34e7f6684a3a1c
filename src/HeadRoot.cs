/*
 * Publishes this object's transform in a static field when it wakes.
 */
using UnityEngine;

public class HeadRoot : MonoBehaviour {
    public static Transform root;

    void Awake () {
        root = transform;
    }
}
