// Stand-in for the Unity engine: GUI, the immediate-mode GUI. It draws nothing: each control is
// recorded by GUIRecorder (with its absolute rectangle), and a queued click or typed text comes
// back from the control.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin s_Skin;
        static GUISkin s_DefaultSkin;
        static List<Vector2> s_Offsets = new List<Vector2>();

        public static GUISkin skin
        {
            get
            {
                if (s_Skin != null)
                {
                    return s_Skin;
                }
                if (s_DefaultSkin == null)
                {
                    s_DefaultSkin = ScriptableObject.CreateInstance<GUISkin>();
                }
                return s_DefaultSkin;
            }
            set { s_Skin = value; }
        }

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool changed { get; set; }
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        // Resets the state Unity resets before each OnGUI call.
        internal static void ResetState()
        {
            s_Skin = null;
            color = Color.white;
            backgroundColor = Color.white;
            contentColor = Color.white;
            changed = false;
            enabled = true;
            depth = 0;
            matrix = Matrix4x4.identity;
            s_Offsets.Clear();
        }

        // Screen rectangle of a rectangle in the current group/scroll view/window, through GUI.matrix.
        internal static Rect ToScreen(Rect r)
        {
            Vector2 offset = Offset;
            float x0 = r.x + offset.x;
            float y0 = r.y + offset.y;
            float x1 = x0 + r.width;
            float y1 = y0 + r.height;
            Vector3[] corners = { new Vector3(x0, y0, 0f), new Vector3(x1, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f) };
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (Vector3 c in corners)
            {
                Vector3 p = matrix.MultiplyPoint3x4(c);
                minX = Mathf.Min(minX, p.x);
                minY = Mathf.Min(minY, p.y);
                maxX = Mathf.Max(maxX, p.x);
                maxY = Mathf.Max(maxY, p.y);
            }
            return Rect.MinMaxRect(minX, minY, maxX, maxY);
        }

        // Sum of the offsets of the open groups, scroll views and windows.
        internal static Vector2 Offset
        {
            get
            {
                Vector2 sum = Vector2.zero;
                foreach (Vector2 v in s_Offsets)
                {
                    sum += v;
                }
                return sum;
            }
        }

        static GUIContent Content(string text) { return new GUIContent(text); }
        static GUIContent Content(Texture image) { return new GUIContent(image); }

        public static void Label(Rect position, string text) { Label(position, Content(text), skin.label); }
        public static void Label(Rect position, Texture image) { Label(position, Content(image), skin.label); }
        public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, Content(text), style); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, Content(image), style); }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            GUIRecorder.Record("Label", position, content, style);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            GUIRecorder.Record("Texture", position, Content(image), null);
        }

        public static void Box(Rect position, string text) { Box(position, Content(text), skin.box); }
        public static void Box(Rect position, Texture image) { Box(position, Content(image), skin.box); }
        public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
        public static void Box(Rect position, string text, GUIStyle style) { Box(position, Content(text), style); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, Content(image), style); }

        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
            GUIRecorder.Record("Box", position, content, style);
        }

        public static bool Button(Rect position, string text) { return Button(position, Content(text), skin.button); }
        public static bool Button(Rect position, Texture image) { return Button(position, Content(image), skin.button); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, Content(text), style); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, Content(image), style); }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            GUIRecorder.Control c = GUIRecorder.Record("Button", position, content, style);
            return GUIRecorder.TakeClick(c);
        }

        public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, Content(text), skin.toggle); }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, Content(text), style); }

        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
        {
            GUIRecorder.Control c = GUIRecorder.Record("Toggle", position, content, style);
            c.On = value;
            if (GUIRecorder.TakeClick(c))
            {
                value = !value;
                c.On = value;
            }
            return value;
        }

        public static string TextField(Rect position, string text) { return TextField(position, text, -1, skin.textField); }
        public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, skin.textField); }
        public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            return DoTextField("TextField", position, text, maxLength, style);
        }

        public static string TextArea(Rect position, string text) { return TextArea(position, text, -1, skin.textArea); }
        public static string TextArea(Rect position, string text, int maxLength) { return TextArea(position, text, maxLength, skin.textArea); }
        public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text, -1, style); }

        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
        {
            return DoTextField("TextArea", position, text, maxLength, style);
        }

        static string DoTextField(string kind, Rect position, string text, int maxLength, GUIStyle style)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            GUIRecorder.Control c = GUIRecorder.Record(kind, position, Content(text), style);
            text = GUIRecorder.TakeText(c, text, maxLength);
            c.Text = GUIRecorder.NameOf(Content(text), style);
            return text;
        }

        public static void BeginGroup(Rect position)
        {
            // Only the group's position is pushed and its size is not kept, whereas Unity clips
            // the group's contents to its rectangle.
            s_Offsets.Add(new Vector2(position.x, position.y));
        }

        public static void EndGroup()
        {
            PopOffset();
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            s_Offsets.Add(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
            // No scrollbar or wheel input is handled, so the position comes back unchanged, while
            // Unity returns where the user scrolled and clips the view to position.
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            PopOffset();
        }

        static void PopOffset()
        {
            // An unmatched EndGroup or EndScrollView is silently ignored, whereas Unity reports a
            // GUI clip error.
            if (s_Offsets.Count > 0)
            {
                s_Offsets.RemoveAt(s_Offsets.Count - 1);
            }
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, Content(text), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func, Content(image), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content, skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, Content(text), style); }

        // The window is recorded, then its function runs at once inside it (with its own layout).
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
        {
            GUIRecorder.Record("Window", clientRect, content, style);
            List<Vector2> outer = s_Offsets;
            s_Offsets = new List<Vector2>(outer);
            s_Offsets.Add(new Vector2(clientRect.x, clientRect.y));
            GUILayoutUtility.BeginWindow(clientRect);
            try
            {
                // Unity calls the window function after the rest of the OnGUI code rather than
                // during GUI.Window.
                func(id);
            }
            finally
            {
                GUILayoutUtility.EndWindow();
                s_Offsets = outer;
            }
            // The rectangle comes back as given, so a window never moves, while Unity returns it
            // after any drag.
            return clientRect;
        }

        // Window focus and keyboard focus change nothing in the recording.
        public static void FocusWindow(int windowID)
        {
        }

        public static void UnfocusWindow()
        {
        }

        /// <summary>
        /// Unity attaches the name to the next control, but here it is dropped.
        /// </summary>
        public static void SetNextControlName(string name)
        {
        }

        public static void FocusControl(string name)
        {
        }
    }
}
