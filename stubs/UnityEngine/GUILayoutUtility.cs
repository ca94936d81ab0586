// Stand-in for the Unity engine: GUILayoutUtility, the automatic layout behind GUILayout. Simple
// boxes: controls stack down a vertical group (full width) or along a horizontal one (natural
// width: 8 px a character), 20 px a line, 4 px apart; no flexible space.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUILayoutUtility
    {
        const float Spacing = 4f;

        internal class Group
        {
            public bool horizontal;
            public Rect rect;       // where the group starts and the space it may use
            public float cursor;    // next x (horizontal) or y (vertical)
            public float extent;    // widest (vertical) or tallest (horizontal) item so far
            public bool any;        // holds an item already

            public Group(bool horizontal, Rect rect)
            {
                this.horizontal = horizontal;
                this.rect = rect;
                cursor = horizontal ? rect.x : rect.y;
            }
        }

        static List<Group> s_Groups = new List<Group>();
        static List<List<Group>> s_Outer = new List<List<Group>>();

        // Before each OnGUI call: the layout starts afresh on the whole screen.
        internal static void ResetLayout()
        {
            s_Groups = new List<Group>();
            s_Outer.Clear();
        }

        static Group Current
        {
            get
            {
                if (s_Groups.Count == 0)
                {
                    s_Groups.Add(new Group(false, new Rect(0f, 0f, Screen.width, Screen.height)));
                }
                return s_Groups[s_Groups.Count - 1];
            }
        }

        static float Option(GUILayoutOption[] options, GUILayoutOption.Type type, float fallback)
        {
            if (options != null)
            {
                foreach (GUILayoutOption o in options)
                {
                    if (o != null && o.type == type)
                    {
                        fallback = o.value;
                    }
                }
            }
            return fallback;
        }

        // Where the next item of the current group starts, and how wide and tall it may be.
        static Rect NextSpace(Group g)
        {
            float gap = g.any ? Spacing : 0f;
            if (g.horizontal)
            {
                float x = g.cursor + gap;
                return new Rect(x, g.rect.y, g.rect.xMax - x, g.rect.height);
            }
            float y = g.cursor + gap;
            return new Rect(g.rect.x, y, g.rect.width, g.rect.yMax - y);
        }

        static void Advance(Group g, Rect used)
        {
            g.any = true;
            if (g.horizontal)
            {
                g.cursor = used.xMax;
                g.extent = Mathf.Max(g.extent, used.height);
            }
            else
            {
                g.cursor = used.yMax;
                g.extent = Mathf.Max(g.extent, used.width);
            }
        }

        // Places an item of the given natural size in the current group.
        internal static Rect Place(Vector2 size, bool stretchWidth, GUILayoutOption[] options)
        {
            Group g = Current;
            Rect space = NextSpace(g);
            bool expand = Option(options, GUILayoutOption.Type.ExpandWidth, stretchWidth ? 1f : 0f) != 0f;
            float w = size.x;
            if (!g.horizontal && expand)
            {
                w = space.width;
            }
            w = Option(options, GUILayoutOption.Type.Width, w);
            float h = Option(options, GUILayoutOption.Type.Height, size.y);
            Rect r = new Rect(space.x, space.y, w, h);
            Advance(g, r);
            return r;
        }

        internal static Rect Place(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            if (style == null)
            {
                style = GUIStyle.none;
            }
            return Place(style.CalcSize(content), style.stretchWidth, options);
        }

        internal static void Space(float pixels)
        {
            Group g = Current;
            g.cursor += pixels;
            g.any = true;
        }

        internal static void BeginGroup(bool horizontal, GUILayoutOption[] options)
        {
            Rect space = NextSpace(Current);
            space.width = Option(options, GUILayoutOption.Type.Width, space.width);
            space.height = Option(options, GUILayoutOption.Type.Height, space.height);
            s_Groups.Add(new Group(horizontal, space));
        }

        internal static void EndGroup()
        {
            if (s_Groups.Count < 2)
            {
                s_Groups.Clear();
                return;
            }
            Group g = s_Groups[s_Groups.Count - 1];
            s_Groups.RemoveAt(s_Groups.Count - 1);
            Group parent = Current;
            Rect used = g.rect;
            if (g.horizontal)
            {
                used.width = g.cursor - g.rect.x;
                used.height = g.extent;
            }
            else
            {
                used.height = g.cursor - g.rect.y;
                if (parent.horizontal)
                {
                    used.width = g.extent;
                }
            }
            Advance(parent, used);
        }

        // A scroll view starts at the next place of its group; its content is a vertical group
        // inside it, and the view ends up as tall as that content (at most the rest of the group).
        internal static Rect BeginScrollArea(GUILayoutOption[] options)
        {
            Rect r = NextSpace(Current);
            r.width = Option(options, GUILayoutOption.Type.Width, r.width);
            r.height = Option(options, GUILayoutOption.Type.Height, r.height);
            s_Groups.Add(new Group(false, r));
            s_Groups.Add(new Group(false, new Rect(0f, 0f, r.width, float.MaxValue / 4f)));
            return r;
        }

        static Dictionary<string, float> s_ScrollContentHeights = new Dictionary<string, float>();

        static string Key(Rect r)
        {
            return r.x + "," + r.y + "," + r.width + "," + r.height;
        }

        internal static float ScrollContentHeight(Rect view)
        {
            float height;
            return s_ScrollContentHeights.TryGetValue(Key(view), out height) ? height : 0f;
        }

        internal static void EndScrollArea()
        {
            if (s_Groups.Count < 3)
            {
                s_Groups.Clear();
                return;
            }
            Group content = s_Groups[s_Groups.Count - 1];
            Group view = s_Groups[s_Groups.Count - 2];
            s_Groups.RemoveRange(s_Groups.Count - 2, 2);
            Rect used = view.rect;
            s_ScrollContentHeights[Key(view.rect)] = content.cursor - content.rect.y;
            used.height = Mathf.Min(used.height, content.cursor - content.rect.y);
            Advance(Current, used);
        }

        // An area (and a window) has its own coordinates, set by GUI.BeginGroup (or the window).
        internal static void BeginArea(Rect screenRect)
        {
            s_Outer.Add(s_Groups);
            s_Groups = new List<Group>();
            s_Groups.Add(new Group(false, new Rect(0f, 0f, screenRect.width, screenRect.height)));
        }

        internal static void EndArea()
        {
            if (s_Outer.Count > 0)
            {
                s_Groups = s_Outer[s_Outer.Count - 1];
                s_Outer.RemoveAt(s_Outer.Count - 1);
            }
        }

        // Window content starts below the title bar, inside a small border.
        internal static void BeginWindow(Rect clientRect)
        {
            s_Outer.Add(s_Groups);
            s_Groups = new List<Group>();
            s_Groups.Add(new Group(false, new Rect(6f, 18f, clientRect.width - 12f, clientRect.height - 24f)));
        }

        internal static void EndWindow()
        {
            EndArea();
        }

        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return Place(content, style, options);
        }

        public static Rect GetRect(float width, float height)
        {
            return Place(new Vector2(width, height), false, null);
        }
    }
}
