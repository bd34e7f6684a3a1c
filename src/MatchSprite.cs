/*
 * On Awake, when autoMatch is set, moves the renderer's object to half the sprite's bounds width
 * and height in world space.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchSprite : MonoBehaviour {
    public SpriteRenderer render;
    public bool autoMatch = true;
    public List<Vector2> posList = new List<Vector2>();
    private void Awake()
    {
        if (autoMatch)
        {
            render.transform.position = new Vector3(render.sprite.bounds.size.x / 2, render.sprite.bounds.size.y / 2);
        }
    }
}
