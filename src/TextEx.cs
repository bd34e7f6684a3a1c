using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A line typed out into label one character per interval. text takes the whole line and starts the typing
/// over; color is a rich-text opening tag (such as "&lt;color=#f4eedb&gt;") put around what is shown; show is
/// true while typing; ShowAll ends the typing at once.
/// </summary>
public class TextEx : MonoBehaviour
{
    public Text label;
    public bool show;

    private const float interval = 0.05f;
    private string fullText = string.Empty;
    private string colorTag = string.Empty;
    private int count;
    private float startTime;

    public string text
    {
        get { return fullText; }
        set
        {
            fullText = value ?? string.Empty;
            count = 0;
            startTime = Time.time;
            show = fullText.Length > 0;
            Refresh();
        }
    }

    public string color
    {
        get { return colorTag; }
        set
        {
            colorTag = value ?? string.Empty;
            Refresh();
        }
    }

    void Update()
    {
        if (show)
        {
            count = Mathf.Min(fullText.Length, (int)((Time.time - startTime) / interval));
            show = count < fullText.Length;
            Refresh();
        }
    }

    public void ShowAll()
    {
        count = fullText.Length;
        show = false;
        Refresh();
    }

    private void Refresh()
    {
        label.text = colorTag + fullText.Substring(0, count) + (colorTag.Length > 0 ? "</color>" : string.Empty);
    }
}
