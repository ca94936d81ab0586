// Stand-in for the Unity engine: GUIStyle, a named look for GUI controls (a string names a style
// of the current GUI.skin).
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public string name { get; set; }
        public GUIStyleState normal { get; set; }
        public GUIStyleState hover { get; set; }
        public GUIStyleState active { get; set; }
        public GUIStyleState focused { get; set; }
        public GUIStyleState onNormal { get; set; }
        public GUIStyleState onHover { get; set; }
        public GUIStyleState onActive { get; set; }
        public GUIStyleState onFocused { get; set; }
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }

        /// <summary>
        /// Each read makes a new style here, so a change to one is not seen through the next read;
        /// Unity keeps one shared instance.
        /// </summary>
        public static GUIStyle none { get { return new GUIStyle(); } }

        public GUIStyle()
        {
            name = "";
            normal = new GUIStyleState();
            hover = new GUIStyleState();
            active = new GUIStyleState();
            focused = new GUIStyleState();
            onNormal = new GUIStyleState();
            onHover = new GUIStyleState();
            onActive = new GUIStyleState();
            onFocused = new GUIStyleState();
        }

        public GUIStyle(GUIStyle other) : this()
        {
            name = other.name;
            normal = Copy(other.normal);
            hover = Copy(other.hover);
            active = Copy(other.active);
            focused = Copy(other.focused);
            onNormal = Copy(other.onNormal);
            onHover = Copy(other.onHover);
            onActive = Copy(other.onActive);
            onFocused = Copy(other.onFocused);
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            stretchWidth = other.stretchWidth;
            stretchHeight = other.stretchHeight;
        }

        static GUIStyleState Copy(GUIStyleState s)
        {
            GUIStyleState c = new GUIStyleState();
            c.background = s.background;
            c.textColor = s.textColor;
            return c;
        }

        // Size of the content in this style: 8 px a character (the widest line), 20 px a line, or the
        // image's size; a fixed width or height wins.
        public Vector2 CalcSize(GUIContent content)
        {
            float w = 0f;
            // Unity measures with the style's font, padding and word wrap; this stub ignores all
            // three. For example, "ab\ncdef" gives 4 * 8 + 8 = 40 px wide and 2 * 20 = 40 px high.
            float h = 20f;
            if (content != null && !string.IsNullOrEmpty(content.text))
            {
                string[] lines = content.text.Split('\n');
                foreach (string line in lines)
                {
                    w = Mathf.Max(w, line.Length * 8f + 8f);
                }
                h = 20f * lines.Length;
            }
            else if (content != null && content.image != null)
            {
                w = content.image.width;
                h = content.image.height;
            }
            if (fixedWidth > 0f) w = fixedWidth;
            if (fixedHeight > 0f) h = fixedHeight;
            return new Vector2(w, h);
        }

        public static implicit operator GUIStyle(string str)
        {
            return GUI.skin.GetStyle(str);
        }

        public override string ToString()
        {
            return name;
        }
    }
}
