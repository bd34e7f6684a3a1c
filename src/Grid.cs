using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Place this script in a game object with some child objects, and it will arrange them in a grid pattern
/// when the game starts.
/// </summary>
public class Grid : MonoBehaviour
{
	/// <summary>
	/// In vertical mode each entry of lineCount runs along x and steps by height, while lines
	/// advance down y by width. Horizontal mode is the reverse.
	/// </summary>
	public bool vertical = false;
	public int lineCount = 1;
	public bool center = true;
	public float width = 1,height = 1;

    // Use this for initialization
    void Start () {
		ResetPosition();
	}

	public void ResetPosition()
    {
		List<Transform> objList = new List<Transform>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
			var t = this.transform.GetChild(i);
			if(t.gameObject.activeSelf)
            {
				objList.Add(t);
            }
		}

		// Only active children are placed, so call ResetPosition again after toggling one. yNum is
		// the line count: 5 children with lineCount 2 give 3 lines, centred at offsets -1, 0, 1.
		// lineCount must be at least 1.
		int yNum = Mathf.CeilToInt(objList.Count / (float)lineCount);
		for (int i = 0; i < objList.Count; i++)
		{
            if (vertical)
            {
                objList[i].localPosition = center ? new Vector3((i % lineCount) * height, ((yNum - 1) / 2f - i / lineCount) * width, 0) : new Vector3(   (i % lineCount) * height, -1 * (i / lineCount) * width, 0);
            }
            else
            {
                objList[i].localPosition = center ? new Vector3((-1 * (yNum - 1) / 2f + i / lineCount) * width, -1 * (i % lineCount) * height, 0) : new Vector3( (i / lineCount) * width, -1 * (i % lineCount) * height, 0);
            }
		}
	}
}
