// Stand-in for the Unity engine: the player itself, driven by the host program (scenes, frames, input, log).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static List<string> Log = new List<string>();
        public static event Action<string> LogWritten;
        public static string Scene;

        internal static List<GameObject> objects = new List<GameObject>();   // scene and prefabs, in creation order
        internal static int building;   // > 0 while a scene builder runs: AddComponent sends no Awake
        internal static string pendingLoad;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<string> sceneOrder = new List<string>();
        static Dictionary<Type, Dictionary<string, List<MethodInfo>>> methodCache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
        static readonly object[] NoArgs = new object[0];

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
                sceneOrder.Add(name);
            scenes[name] = build;
        }

        // fresh process state: every object, scene, timer, input, preference and log line goes
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            sceneOrder.Clear();
            pendingLoad = null;
            Scene = null;
            building = 0;
            Object.ResetDestroys();
            MonoBehaviour.ResetAll();
            Time.ResetAll();
            Input.ResetAll();
            PlayerPrefs.DeleteAll();
            Log.Clear();
            GUIRecorder.Reset();
            Network.Reset();
            Physics.Reset();
        }

        public static void LoadScene(string name)
        {
            DoLoad(name);
        }

        public static void Frame()
        {
            Network.Update();
            foreach (Behaviour b in Behaviours())
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Message(b, "Start");
                }
            // FixedUpdate runs exactly once a frame here, just before the physics step; Unity runs
            // it once for each fixed timestep that fits in the elapsed time, which can be none or
            // several times.
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            Coroutine.RunAll();
            MonoBehaviour.RunTimers();
            Each("LateUpdate");
            // A pass that answered a click or typing is followed by the repaint that shows its result.
            for (int pass = 0; pass < 2; pass++)
            {
                // Unity calls OnGUI at least twice a frame, for layout and repaint, and once more
                // for each input event; here there are at most two passes.
                GUIRecorder.BeginPass();
                if (pass > 0)
                    Event.current = new Event();
                foreach (Behaviour b in Behaviours())
                    if (b.started && Runs(b) && Methods(b.GetType(), "OnGUI").Count > 0)
                    {
                        GUIRecorder.BeginOnGUI();   // Unity resets the GUI state before each script's OnGUI
                        Message(b, "OnGUI");
                    }
                if (!GUIRecorder.EndPass())
                    break;
            }
            Object.RunDestroys();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                DoLoad(name);
            }
            Time.Advance();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.Step - 1e-3);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static GameObject MakePrefab(GameObject go)
        {
            if (go.transform.parent != null)
                go.transform.SetParent(null, true);
            go.prefab = true;
            return go;
        }

        public static void WriteLog(string line)
        {
            Log.Add(line);
            if (LogWritten != null)
                LogWritten(line);
        }

        public static void PressKey(string name, float seconds)
        {
            Input.Press(name, seconds);
        }

        public static void SetAxis(string name, float value, float seconds)
        {
            Input.SetAxis(name, value, seconds);
        }

        public static void SetMouse(float x, float y)
        {
            Input.SetMouse(x, y);
        }

        internal static int SceneIndex(string name)
        {
            return name == null ? -1 : sceneOrder.IndexOf(name);
        }

        // every GameObject in the scene (not prefabs), active or not
        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.FindAll(g => !g.destroyed && !g.IsPrefab);
        }

        // calls the method on every component of every active scene object
        internal static void BroadcastAll(string method, params object[] args)
        {
            foreach (GameObject go in SceneObjects())
                if (go.Live)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed)
                        {
                            object result;
                            TryCall(c, method, args, out result);
                        }
        }

        internal static object Invoke(Component c, string method, object[] args)
        {
            object result;
            TryCall(c, method, args, out result);
            return result;
        }

        static void DoLoad(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                WriteLog("ERROR: Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.prefab && !go.keep)
                    Object.DestroyNow(go);
            Scene = name;
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.Live)
                    go.Activate(true);
            BroadcastAll("OnLevelWasLoaded", SceneIndex(name));
            Object.RunDestroys();
        }

        static List<Behaviour> Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.Live)
                    foreach (Component c in go.components)
                        if (c is Behaviour)
                            list.Add((Behaviour)c);
            return list;
        }

        static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.m_enabled && b.gameObject.Live;
        }

        static void Each(string method)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && Runs(b))
                    Message(b, method);
        }

        // SendMessage, SendMessageUpwards, BroadcastMessage: every component of the live targets
        internal static void Send(List<GameObject> targets, string method, object value, SendMessageOptions options)
        {
            object[] args = value == null ? NoArgs : new object[] { value };
            bool received = false;
            foreach (GameObject go in targets)
                if (go.Live)
                    foreach (Component c in go.components.ToArray())
                    {
                        object result;
                        if (!c.destroyed && TryCall(c, method, args, out result))
                            received = true;
                    }
            if (!received && options == SendMessageOptions.RequireReceiver)
                WriteLog("ERROR: SendMessage " + method + " has no receiver!");
        }

        internal static void Message(Component c, string method)
        {
            object result;
            TryCall(c, method, NoArgs, out result);
        }

        internal static bool Call(object target, string method, object[] args)
        {
            object result;
            return TryCall(target, method, args, out result);
        }

        // calls the instance method of that name (public or private, on the type or a base) that takes
        // the arguments (numbers converted), else one without parameters; false if there is none
        internal static bool TryCall(object target, string method, object[] args, out object result)
        {
            result = null;
            List<MethodInfo> methods = Methods(target.GetType(), method);
            for (int pass = 0; pass < 2; pass++)
                foreach (MethodInfo m in methods)
                {
                    object[] fitted;
                    if ((m.GetParameters().Length == args.Length) != (pass == 0) || !Fit(m, args, out fitted))
                        continue;
                    try
                    {
                        result = m.Invoke(target, fitted);
                    }
                    catch (TargetInvocationException e)
                    {
                        LogException(e.InnerException);
                        return true;
                    }
                    if (result is IEnumerator && target is MonoBehaviour && !(target as MonoBehaviour).destroyed)
                        result = ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
                    return true;
                }
            return false;
        }

        internal static List<MethodInfo> Methods(Type type, string name)
        {
            Dictionary<string, List<MethodInfo>> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, List<MethodInfo>>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.IsGenericMethodDefinition)
                            continue;
                        List<MethodInfo> list;
                        if (!byName.TryGetValue(m.Name, out list))
                            byName[m.Name] = list = new List<MethodInfo>();
                        MethodInfo baseDef = m.GetBaseDefinition();
                        if (!list.Exists(x => x.GetBaseDefinition() == baseDef))
                            list.Add(m);
                    }
                methodCache[type] = byName;
            }
            List<MethodInfo> found;
            return byName.TryGetValue(name, out found) ? found : new List<MethodInfo>();
        }

        // the arguments for m: as given (numbers converted to the parameter's type), none for a method
        // without parameters, a default for a single parameter when none is given
        internal static bool Fit(MethodInfo m, object[] args, out object[] fitted)
        {
            ParameterInfo[] ps = m.GetParameters();
            fitted = NoArgs;
            if (ps.Length == 0)
                return true;
            if (args.Length == 0 && ps.Length == 1)
                args = new object[] { null };
            if (ps.Length != args.Length)
                return false;
            fitted = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                object a = args[i];
                if (a == null)
                    fitted[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (pt.IsInstanceOfType(a))
                    fitted[i] = a;
                else if (a.GetType().IsPrimitive && pt.IsEnum)
                    fitted[i] = Enum.ToObject(pt, Convert.ToInt64(a));
                else if (a.GetType().IsPrimitive && pt.IsPrimitive)
                    fitted[i] = Convert.ChangeType(a, pt);
                else
                    return false;
            }
            return true;
        }

        internal static void LogException(Exception e)
        {
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            WriteLog("ERROR: " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " " + at : ""));
        }
    }
}
