// Stand-in for the Unity engine: Event, the GUI event being handled (a key that went down this
// frame is the current event of the frame's OnGUI pass).
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }
        public char character { get; set; }

        public Event()
        {
            type = EventType.Repaint;
        }

        // The event of a frame's OnGUI pass: the first key (by Unity name) that went down, else a
        // mouse button that went down, else a repaint.
        internal static Event ForKeys(System.Collections.Generic.List<string> keys)
        {
            Event e = new Event();
            foreach (string key in keys)
            {
                if (key.StartsWith("mouse "))
                {
                    continue;
                }
                e.type = EventType.KeyDown;
                e.character = CharacterOf(key);
                return e;
            }
            if (keys.Count > 0)
            {
                e.type = EventType.MouseDown;
            }
            return e;
        }

        static char CharacterOf(string key)
        {
            switch (key)
            {
                case "return":
                case "enter":
                    return '\n';
                case "space":
                    return ' ';
                case "tab":
                    return '\t';
            }
            if (key.StartsWith("keypad ") && key.Length == 8)
            {
                return key[7];
            }
            return key.Length == 1 ? key[0] : '\0';
        }
    }
}
