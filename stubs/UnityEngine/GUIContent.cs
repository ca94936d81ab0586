// Stand-in for the Unity engine: GUIContent, the text and/or image a GUI control shows.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text { get; set; }
        public Texture image { get; set; }
        public string tooltip { get; set; }

        /// <summary>
        /// Each read builds a new instance here, whereas Unity keeps one shared static instance.
        /// </summary>
        public static GUIContent none { get { return new GUIContent(""); } }

        public GUIContent()
        {
            text = "";
            tooltip = "";
        }

        public GUIContent(string text) : this()
        {
            this.text = text ?? "";
        }

        public GUIContent(Texture image) : this()
        {
            this.image = image;
        }

        public GUIContent(string text, Texture image) : this(text)
        {
            this.image = image;
        }

        public GUIContent(string text, string tooltip) : this(text)
        {
            this.tooltip = tooltip ?? "";
        }
    }
}
