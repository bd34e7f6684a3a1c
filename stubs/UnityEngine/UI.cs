// Stand-in for Unity's UI package (UnityEngine.UI): plain holders of what the views show. Buttons are wired in the
// editor to the views' public handler methods, so a tap is a call of that method; there is no listener API.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
        public bool vertical = true;
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Dropdown : Behaviour
    {
        private Text caption;
        private int selected;
        public List<OptionData> options = new List<OptionData>();

        /// <summary>The chosen option; choosing one shows it in the caption, as a pick from the list does.</summary>
        public int value
        {
            get { return selected; }
            set
            {
                selected = value;
                if (value < options.Count) captionText.text = options[value].text;
            }
        }

        /// <summary>The label showing the chosen option (a blank one when the prefab names none).</summary>
        public Text captionText
        {
            get { return caption ?? (caption = (Text)Prefabs.Placeholder(typeof(Text), "Label")); }
            set { caption = value; }
        }

        public void AddOptions(List<OptionData> added)
        {
            options.AddRange(added);
            if (value < options.Count) captionText.text = options[value].text;
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }
}
