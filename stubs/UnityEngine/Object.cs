// Stand-in for the Unity engine: UnityEngine.Object (null when destroyed, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        static List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();

        int id = ++nextId;
        string m_name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
                pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).gameObject;
            if (go != null)
                go.transform.root.gameObject.keep = true;
        }

        // the queued Destroys that are due (end of frame); Destroys queued meanwhile run too
        internal static void RunDestroys()
        {
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                if (pendingDestroys[i].Value > Time.now + 1e-5)
                    continue;
                Object o = pendingDestroys[i].Key;
                pendingDestroys.RemoveAt(i--);
                DestroyNow(o);
            }
        }

        internal static void ResetDestroys()
        {
            pendingDestroys.Clear();
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
                return;
            if (obj is GameObject)
                ((GameObject)obj).DestroyTree();
            else if (obj is Transform)
                Host.WriteLog("ERROR: Destroying the transform component is not allowed.");
            else if (obj is Component)
                ((Component)obj).gameObject.RemoveComponent((Component)obj);
            else
                obj.destroyed = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        // active scene objects (and their components) of that type, in an array created as type[]
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                result.SetValue(found[i], i);
            return (Object[])result;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        // copies the whole hierarchy of original's GameObject; references inside it lead to the copies
        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject;
            if (src == null && original is Component)
                src = ((Component)original).gameObject;
            if (src == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> tree = src.Tree();
            List<GameObject> copies = new List<GameObject>();
            foreach (GameObject g in tree)
            {
                GameObject n = new GameObject(g.name);
                n.tag = g.tag;
                n.layer = g.layer;
                n.m_active = g.m_active;
                map[g] = n;
                copies.Add(n);
                foreach (Component c in g.components)
                    map[c] = c is Transform ? n.transform : n.AddRaw(c.GetType());
            }
            foreach (GameObject g in tree)
            {
                Transform a = g.transform, b = ((GameObject)map[g]).transform;
                if (g != src)
                    b.SetParent((Transform)map[a.parent], false);
                b.localPosition = a.localPosition;
                b.localRotation = a.localRotation;
                b.localScale = a.localScale;
                foreach (Component c in g.components)
                {
                    Component d = (Component)map[c];
                    if (c is Behaviour)
                        ((Behaviour)d).m_enabled = ((Behaviour)c).m_enabled;
                    CopyFields(c, d, map);
                }
            }
            Transform root = copies[0].transform;
            root.localPosition = place ? position : src.transform.position;
            root.localRotation = place ? rotation : src.transform.rotation;
            copies[0].name = src.name + "(Clone)";
            if (Host.building == 0)
                foreach (GameObject g in copies)
                    if (g.Live)
                        g.Activate();
            return map[original];
        }

        /// <summary>
        /// Copies every instance field, private ones included, whereas Unity's Instantiate copies
        /// only serialized fields (public or marked SerializeField) and leaves the others at their
        /// initializers.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour)
                && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), f.GetValue(to), map));
            }
        }

        static object CopyValue(object v, object fresh, Dictionary<Object, Object> map)
        {
            if (v == null)
                return null;
            if (v is Object)
            {
                Object m;
                return map.TryGetValue((Object)v, out m) ? m : v;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string)
                return v;
            if (v is Array)
            {
                Array a = (Array)v, b = (Array)a.Clone();
                if (a.Rank == 1 && !t.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++)
                        b.SetValue(CopyValue(a.GetValue(i), null, map), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList b = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v)
                    b.Add(CopyValue(x, null, map));
                return b;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System."))
            {
                object b = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, b, map);
                return b;
            }
            return fresh ?? v;   // other objects: the copy keeps what its own initializer made, else shares
        }
    }
}
