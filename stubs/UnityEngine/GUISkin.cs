// Stand-in for the Unity engine: GUISkin, the set of styles the GUI draws with (built-in styles
// plus the game's custom styles, found by name).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; }
        public GUIStyle button { get; set; }
        public GUIStyle toggle { get; set; }
        public GUIStyle label { get; set; }
        public GUIStyle textField { get; set; }
        public GUIStyle textArea { get; set; }
        public GUIStyle window { get; set; }
        public GUIStyle scrollView { get; set; }
        public GUIStyle horizontalScrollbar { get; set; }
        public GUIStyle verticalScrollbar { get; set; }
        public GUIStyle[] customStyles { get; set; }

        // Styles asked for by a name the skin lacks (Unity warns and draws them plainly).
        Dictionary<string, GUIStyle> missing = new Dictionary<string, GUIStyle>();

        public GUISkin()
        {
            box = Named("box");
            button = Named("button");
            toggle = Named("toggle");
            label = Named("label");
            textField = Named("textfield");
            textArea = Named("textarea");
            window = Named("window");
            scrollView = Named("scrollview");
            horizontalScrollbar = Named("horizontalscrollbar");
            verticalScrollbar = Named("verticalscrollbar");
            customStyles = new GUIStyle[0];
        }

        static GUIStyle Named(string name)
        {
            GUIStyle s = new GUIStyle();
            s.name = name;
            return s;
        }

        public GUIStyle FindStyle(string styleName)
        {
            GUIStyle[] builtIn = { box, button, toggle, label, textField, textArea, window, scrollView, horizontalScrollbar, verticalScrollbar };
            foreach (GUIStyle s in builtIn)
            {
                if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
                {
                    return s;
                }
            }
            if (customStyles != null)
            {
                foreach (GUIStyle s in customStyles)
                {
                    if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
                    {
                        return s;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown name gets a blank style named after it, the same instance on every later
        /// call, and nothing is logged; Unity logs a warning and returns GUIStyle.none.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if (s != null)
            {
                return s;
            }
            styleName = styleName ?? "";
            if (!missing.TryGetValue(styleName, out s))
            {
                s = Named(styleName);
                missing[styleName] = s;
            }
            return s;
        }
    }
}
