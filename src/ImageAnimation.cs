/*
 * Cycles the Image's sprite through the sprites list, showing the next frame each time interval
 * seconds of game time pass and wrapping back to the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimation : MonoBehaviour {
    private Image image;
    public float interval = .5f;
    public List<Sprite> sprites = new List<Sprite>();
    private int index, count;
    private float time;
    // Use this for initialization
    void Awake () {
        image = GetComponent<Image>();
        count = sprites.Count;
    }
	
	// Update is called once per frame
	void Update () {
		// The sprite count is read once in Awake, so sprites added later are never shown; with 3
		// sprites the index runs 0, 1, 2, 0.
		if(Time.time > time)
        {
            time = Time.time + interval;
            image.sprite = sprites[index];
            index++;
            index = index % count;
        }
	}
}
