/*
 * Animates a circular reveal in a mask texture. SetSize scales and places the object, then
 * allocates pixel buffers at 50 pixels per world unit of the renderer bounds. ChangeStatus maps a
 * world point to a pixel and starts the radius growing or shrinking. Each frame, Update moves the
 * radius, rewrites every pixel's alpha and uploads the texture to the material's _MaskTex. SetSize
 * must run before ChangeStatus, since both the buffers and the pixel sizes come from it.
 */
using UnityEngine;

public class RoomMask : MonoBehaviour
{
	private Renderer meshRender;

	private Texture2D texture2D;

	private int radius;

	private int maxRadius;

	private bool isOpen;

	private Vector2 showPos;

	private Color32[] colors1;

	private Color32[] colors2;

	private float worldSizeX;

	private float worldSizeY;

	private int width;

	private int height;

	private bool copy;

	private bool init;

	private Vector2 pos;

	/// <summary>
	/// Starts true so Update does nothing until ChangeStatus starts an animation.
	/// </summary>
	private bool showCompelete = true;

	private void Awake()
	{
		meshRender = GetComponent<Renderer>();
	}

	private void Update()
	{
		if (showCompelete)
		{
			return;
		}

		// Opening grows 5 pixels per frame up to maxRadius; closing shrinks 8 per frame, clamped
		// at 0. The frame that reaches the limit still redraws before stopping.
		if (isOpen)
		{
			if (radius < maxRadius)
			{
				radius += 5;
			}
			else
			{
				showCompelete = true;
			}
		}
		else if (radius > 0)
		{
			radius -= 8;
			radius = ((radius >= 0) ? radius : 0);
		}
		else
		{
			showCompelete = true;
		}

		// With radius 30: distances under 30 get alpha 0, under 40 get 60, under 50 get 120, and
		// anything farther is dimmed or opaque.
		int clearRadiusSqr = radius * radius;
		int innerRingSqr = (radius + 10) * (radius + 10);
		int outerRingSqr = (radius + 20) * (radius + 20);
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				int index = i + j * width;
				int dx = i - (int)showPos.x;
				int dy = j - (int)showPos.y;
				int distanceSqr = dx * dx + dy * dy;
				if (distanceSqr < clearRadiusSqr)
				{
					colors1[index].a = 0;
				}
				else if (distanceSqr < innerRingSqr)
				{
					colors1[index].a = 60;
				}
				else if (distanceSqr < outerRingSqr)
				{
					colors1[index].a = 120;
				}
				else if (copy)
				{
					// From the second frame on, a pixel outside the rings that was not fully
					// opaque last frame stays at 180, so areas revealed before remain dimly
					// visible.
					colors1[index].a = ((colors2[index].a != byte.MaxValue) ? ((byte)180) : byte.MaxValue);
				}
				else
				{
					colors1[index].a = byte.MaxValue;
				}
			}
		}

		copy = true;
		// Assigns the reference, so both fields share one array afterwards; each pixel's old alpha
		// is read before it is overwritten in the same pass.
		colors2 = colors1;
		texture2D.SetPixels32(colors1);
		texture2D.Apply();
		meshRender.material.SetTexture("_MaskTex", texture2D);
	}

	/// <summary>
	/// Door directions 1 to 4 (up, down, left, right) widen or shift the mask by tenths of a unit.
	/// For example, left plus right adds 0.4 to the width and no x shift.
	/// </summary>
	public void SetSize(bool isBoss, System.Collections.Generic.List<int> nextDoorDirect, int offsetX, int offsetY, Vector2 size)
	{
		bool up = nextDoorDirect.Contains(1);
		bool down = nextDoorDirect.Contains(2);
		bool left = nextDoorDirect.Contains(3);
		bool right = nextDoorDirect.Contains(4);
		float extraWidth = (left && right) ? 0.4f : ((!left && !right) ? 0f : 0.2f);
		float extraHeight = up && down ? 0.4f : ((!up && !down) ? 0f : (isBoss ? 0.4f : 0.2f));
		float shiftX = left && right ? 0f : (left ? -0.1f : (right ? 0.1f : 0f));
		float shiftY = up && down ? 0f : (up ? (isBoss ? 0.2f : 0.1f) : ((!down) ? 0f : (isBoss ? -0.2f : -0.1f)));
		// The target size plus the door margins is divided by the current bounds to get the scale
		// factor.
		float x = (size.x + extraWidth) / meshRender.bounds.size.x;
		float y = (size.y + extraHeight) / meshRender.bounds.size.y;
		base.transform.localScale = new Vector3(x, y, 1f);
		// Centres the mask on the room: the lower-left corner comes from the tile offsets, then
		// half the size and the door shift are added.
		base.transform.position = new Vector3(offsetX * MapManager.textSize + shiftX + size.x / 2f, (offsetY + 1) * MapManager.textSize + shiftY + size.y / 2f);
		// Bounds are truncated to whole units before multiplying, so bounds of 3.7 by 2.2 give a
		// 150 by 100 pixel texture.
		texture2D = new Texture2D((int)meshRender.bounds.size.x * 50, (int)meshRender.bounds.size.y * 50);
		colors1 = new Color32[texture2D.width * texture2D.height];
		colors2 = new Color32[texture2D.width * texture2D.height];
		// World units per pixel, which ChangeStatus uses to turn a world point into a pixel index.
		worldSizeX = meshRender.bounds.size.x / texture2D.width;
		worldSizeY = meshRender.bounds.size.y / texture2D.height;
		width = texture2D.width;
		height = texture2D.height;
	}

	public void ChangeStatus(bool open, Vector2 p)
	{
		// A repeated open request is ignored; a repeated close is redone only on the first call or
		// when the point changes.
		if (open && isOpen == open)
		{
			return;
		}

		if (init && isOpen == open && pos == p)
		{
			return;
		}

		init = true;
		pos = p;
		isOpen = open;
		showCompelete = false;
		// Measures the point from the bounds' lower-left corner, then converts it to pixels
		// clamped into 0..width-1 and 0..height-1.
		float localX = pos.x - meshRender.bounds.center.x + meshRender.bounds.extents.x;
		float localY = pos.y - meshRender.bounds.center.y + meshRender.bounds.extents.y;
		int pixelX = (int)(localX / worldSizeX);
		int pixelY = (int)(localY / worldSizeY);
		showPos = new Vector2((pixelX >= 0) ? ((pixelX >= width) ? (width - 1) : pixelX) : 0, (pixelY >= 0) ? ((pixelY >= height) ? (height - 1) : pixelY) : 0);
		// The radius needed to reach the farthest corner, so a full opening clears the whole
		// texture; a 150 by 100 texture opened from pixel (0,0) gives 180.
		maxRadius = (int)Mathf.Max(Vector2.Distance(showPos, new Vector2(0f, 0f)), Vector2.Distance(showPos, new Vector2(width, 0f)), Vector2.Distance(showPos, new Vector2(0f, height)), Vector2.Distance(showPos, new Vector2(width, height)));
	}
}
