// Stand-in for the Unity engine: the screen as the host sees it. GUIRecorder keeps the controls the
// GUI drew in the last OnGUI pass and lets the host click buttons and toggles and type into fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public static class GUIRecorder
    {
        public class Control
        {
            public string Kind;
            public string Text;     // the text, else the art's name, else the style's name
            public string Style;    // a custom style's name, where it is not the text
            public Rect Rect;       // absolute, in GUI screen coordinates (y down)
            public bool Enabled = true;
            public int Depth;       // GUI.depth when drawn (lower is on top)
            public bool On;         // a toggle's state
            internal int Index;     // buttons/toggles: how many with the same text came before; fields: 1-based number

            internal bool Clickable { get { return Kind == "Button" || Kind == "Toggle"; } }
        }

        // A queued click: the button or toggle with this text, after that many others of that text.
        class ClickTarget
        {
            public string Text;
            public int Index;
        }

        public static List<Control> Controls = new List<Control>();

        static List<Control> s_Pass = new List<Control>();
        static Dictionary<string, int> s_SameText = new Dictionary<string, int>();
        static int s_Fields;
        static ClickTarget s_Click;
        static int s_TypeField;
        static string s_TypeText;
        static bool s_Answered;

        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Control c in Controls)
            {
                sb.Append(c.Kind).Append(" \"").Append((c.Text ?? "").Replace("\n", "\\n")).Append("\" ");
                if (c.Style != null)
                {
                    sb.Append('[').Append(c.Style).Append("] ");
                }
                sb.Append('(')
                    .Append(Num(c.Rect.x)).Append(',').Append(Num(c.Rect.y)).Append(',')
                    .Append(Num(c.Rect.width)).Append(',').Append(Num(c.Rect.height)).Append(')');
                if (c.Kind == "Toggle")
                {
                    sb.Append(c.On ? " on" : " off");
                }
                if (!c.Enabled)
                {
                    sb.Append(" disabled");
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        static string Num(float f)
        {
            return f.ToString("0.#", CultureInfo.InvariantCulture);
        }

        public static bool Click(string text)
        {
            foreach (Control c in Controls)
            {
                if (c.Clickable && c.Enabled && c.Text != null && c.Text.Trim() == text.Trim())
                {
                    Queue(c);
                    return true;
                }
            }
            return false;
        }

        public static void ClickAt(float x, float y)
        {
            Host.SetMouse(x, Screen.height - y);
            Host.PressKey("mouse 0", 0f);
            Control best = null;
            foreach (Control c in Controls)
            {
                if (c.Clickable && c.Enabled && c.Rect.Contains(new Vector2(x, y)) && (best == null || c.Depth <= best.Depth))
                {
                    best = c;
                }
            }
            if (best != null)
            {
                Queue(best);
            }
        }

        static void Queue(Control c)
        {
            s_Click = new ClickTarget();
            s_Click.Text = c.Text;
            s_Click.Index = c.Index;
        }

        public static bool Type(int n, string text)
        {
            foreach (Control c in Controls)
            {
                if ((c.Kind == "TextField" || c.Kind == "TextArea") && c.Index == n)
                {
                    s_TypeField = n;
                    s_TypeText = text ?? "";
                    return true;
                }
            }
            return false;
        }

        internal static void BeginPass()
        {
            s_Pass = new List<Control>();
            s_SameText.Clear();
            s_Fields = 0;
            s_Answered = false;
            Event.current = Event.ForKeys(Input.KeysDownThisFrame());
            BeginOnGUI();
        }

        // True when the pass answered a click or typing.
        internal static bool EndPass()
        {
            Controls = s_Pass;
            s_Pass = new List<Control>();
            s_Click = null;
            s_TypeField = 0;
            s_TypeText = null;
            Event.current = new Event();
            BeginOnGUI();
            return s_Answered;
        }

        // Unity resets the GUI state (skin, matrix, colour, enabled, changed, depth, layout) before
        // each behaviour's OnGUI.
        internal static void BeginOnGUI()
        {
            GUI.ResetState();
            GUILayoutUtility.ResetLayout();
        }

        internal static void Reset()
        {
            Controls = new List<Control>();
            s_Pass = new List<Control>();
            s_SameText.Clear();
            s_Fields = 0;
            s_Click = null;
            s_TypeField = 0;
            s_TypeText = null;
            Event.current = new Event();
            Screen.lockCursor = false;
            Screen.showCursor = true;
            BeginOnGUI();
        }

        internal static Control Record(string kind, Rect position, GUIContent content, GUIStyle style)
        {
            Control c = new Control();
            c.Kind = kind;
            c.Text = NameOf(content, style);
            if (style != null && !string.IsNullOrEmpty(style.name) && style.name != c.Text
                && !string.Equals(style.name, kind, StringComparison.OrdinalIgnoreCase))
            {
                c.Style = style.name;
            }
            c.Rect = GUI.ToScreen(position);
            c.Enabled = GUI.enabled;
            c.Depth = GUI.depth;
            if (c.Clickable)
            {
                int same;
                s_SameText.TryGetValue(c.Text, out same);
                c.Index = same;
                s_SameText[c.Text] = same + 1;
            }
            else if (kind == "TextField" || kind == "TextArea")
            {
                c.Index = ++s_Fields;
            }
            s_Pass.Add(c);
            return c;
        }

        internal static string NameOf(GUIContent content, GUIStyle style)
        {
            if (content != null && !string.IsNullOrEmpty(content.text))
            {
                return content.text;
            }
            if (content != null && content.image != null)
            {
                return content.image.name;
            }
            if (style != null && !string.IsNullOrEmpty(style.name))
            {
                return style.name;
            }
            if (style != null && style.normal.background != null)
            {
                return style.normal.background.name;
            }
            return "";
        }

        // True (and GUI.changed) when this is the button or toggle a queued click aims at.
        internal static bool TakeClick(Control c)
        {
            if (s_Click == null || !c.Enabled || s_Click.Text != c.Text || s_Click.Index != c.Index)
            {
                return false;
            }
            s_Click = null;
            s_Answered = true;
            GUI.changed = true;
            return true;
        }

        // The field's text: the queued typed text (cut to maxLength) when this is the field it aims at.
        internal static string TakeText(Control c, string text, int maxLength)
        {
            if (s_TypeText != null && c.Enabled && c.Index == s_TypeField)
            {
                string typed = s_TypeText;
                s_TypeText = null;
                s_Answered = true;
                s_TypeField = 0;
                if (maxLength >= 0 && typed.Length > maxLength)
                {
                    typed = typed.Substring(0, maxLength);
                }
                if (typed != text)
                {
                    GUI.changed = true;
                }
                text = typed;
            }
            return text;
        }
    }
}
