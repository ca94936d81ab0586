// Stand-in for the Unity engine: Input (keys, buttons, axes and mouse, fed by the host through Host).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        static Dictionary<string, double> held = new Dictionary<string, double>();   // key -> release time
        static List<string> down = new List<string>();
        static List<string> up = new List<string>();
        static Dictionary<string, KeyValuePair<float, double>> axes = new Dictionary<string, KeyValuePair<float, double>>();
        static Vector3 mouse = new Vector3(640f, 512f, 0f);

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKey(string name) { return held.ContainsKey(Norm(name)); }
        public static bool GetKeyDown(string name) { return down.Contains(Norm(name)); }
        public static bool GetKeyUp(string name) { return up.Contains(Norm(name)); }
        public static bool GetKey(KeyCode key) { return GetKey(KeyName(key)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(KeyName(key)); }
        public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }
        public static bool GetButton(string buttonName) { return GetKey(ButtonKey(buttonName)); }
        public static bool GetButtonDown(string buttonName) { return GetKeyDown(ButtonKey(buttonName)); }
        public static bool GetButtonUp(string buttonName) { return GetKeyUp(ButtonKey(buttonName)); }

        public static float GetAxis(string axisName)
        {
            KeyValuePair<float, double> set;
            if (axes.TryGetValue(axisName, out set))
                return set.Key;
            if (axisName == "Horizontal")
                return (GetKey("d") || GetKey("right") ? 1f : 0f) - (GetKey("a") || GetKey("left") ? 1f : 0f);
            if (axisName == "Vertical")
                return (GetKey("w") || GetKey("up") ? 1f : 0f) - (GetKey("s") || GetKey("down") ? 1f : 0f);
            return 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        static string ButtonKey(string buttonName)
        {
            switch (buttonName)
            {
                case "Fire1": return "mouse 0";
                case "Fire2": return "mouse 1";
                case "Fire3": return "mouse 2";
                case "Jump": return "space";
                case "Test": return "t";
                default: return "";
            }
        }

        // Unity's key names; the keypad digits are "keypad 1" (Unity's "[1]" is taken too)
        static string Norm(string name)
        {
            name = name.Trim().ToLowerInvariant();
            if (name.Length == 3 && name[0] == '[' && name[2] == ']' && char.IsDigit(name[1]))
                return "keypad " + name[1];
            return name;
        }

        internal static string KeyName(KeyCode key)
        {
            int k = (int)key;
            if (k > 32 && k < 127)
                return ((char)k).ToString();
            if (k >= 256 && k <= 265)
                return "keypad " + (k - 256);
            if (k >= 282 && k <= 293)
                return "f" + (k - 281);
            if (k >= 323 && k <= 329)
                return "mouse " + (k - 323);
            switch (key)
            {
                case KeyCode.Backspace: return "backspace";
                case KeyCode.Tab: return "tab";
                case KeyCode.Return: return "return";
                case KeyCode.Escape: return "escape";
                case KeyCode.Space: return "space";
                case KeyCode.Delete: return "delete";
                case KeyCode.KeypadEnter: return "enter";
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightControl: return "right ctrl";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightAlt: return "right alt";
                case KeyCode.LeftAlt: return "left alt";
                default: return "";
            }
        }

        // keys (not mouse buttons) that went down this frame, for GUI KeyDown events
        internal static List<string> KeysDownThisFrame()
        {
            return down.FindAll(k => !k.StartsWith("mouse "));
        }

        internal static void Press(string name, float seconds)
        {
            name = Norm(name);
            double until = Time.now + seconds;
            double old;
            if (!held.TryGetValue(name, out old))
            {
                down.Add(name);
                old = until;
            }
            held[name] = System.Math.Max(old, until);
        }

        internal static void SetAxis(string name, float value, float seconds)
        {
            axes[name] = new KeyValuePair<float, double>(value, Time.now + seconds);
        }

        internal static void SetMouse(float x, float y)
        {
            mouse = new Vector3(x, y, 0f);
        }

        // end of frame (after time advanced): one-frame state goes, keys and axes whose time is up release
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyValuePair<string, double> k in new List<KeyValuePair<string, double>>(held))
                if (Time.now + 1e-5 >= k.Value)
                {
                    held.Remove(k.Key);
                    up.Add(k.Key);
                }
            foreach (KeyValuePair<string, KeyValuePair<float, double>> a in new List<KeyValuePair<string, KeyValuePair<float, double>>>(axes))
                if (Time.now + 1e-5 >= a.Value.Value)
                    axes.Remove(a.Key);
        }

        internal static void ResetAll()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            mouse = new Vector3(640f, 512f, 0f);
        }
    }
}
