// Stand-in for the Unity engine: GameObject (components, name, tag, layer, active state, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool m_active = true;
        internal bool prefab;   // on a root: the hierarchy is a prefab (Host.MakePrefab)
        internal bool keep;     // on a root: DontDestroyOnLoad
        Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            m_transform = (Transform)AddRaw(typeof(Transform));
            Host.objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag that is not defined in the project
        /// is set.
        /// </summary>
        public string tag { get; set; }
        /// <summary>
        /// Any int is kept here; Unity rejects a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        internal bool IsPrefab { get { return m_transform.root.gameObject.prefab; } }

        // in the scene, active and not destroyed: gets messages
        internal bool Live { get { return !destroyed && activeInHierarchy && !IsPrefab; } }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined just compares unequal here; Unity reports an error for it.
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_active != value)
                ChangeActive(value, false);
        }

        public void SetActiveRecursively(bool state)
        {
            ChangeActive(state, true);
        }

        void ChangeActive(bool value, bool recursive)
        {
            List<GameObject> tree = Tree();
            bool[] before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++)
                before[i] = tree[i].Live;
            if (recursive)
                foreach (GameObject g in tree)
                    g.m_active = value;
            else
                m_active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (!before[i] && tree[i].Live)
                    tree[i].Activate();
                else if (before[i] && !tree[i].Live)
                    tree[i].Deactivate();
            }
        }

        // this object and every descendant, parents first
        internal List<GameObject> Tree()
        {
            // Breadth first: all children come before any grandchild. Unity walks depth first for
            // GetComponentsInChildren and BroadcastMessage, so with grandchildren the order can
            // differ from Unity's.
            List<GameObject> list = new List<GameObject>();
            list.Add(this);
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].m_transform.children)
                    list.Add(child.gameObject);
            return list;
        }

        // became live: Awake the first time, then OnEnable, component by component (onlyNew: only
        // the components never woken, after a scene builder)
        internal void Activate(bool onlyNew = false)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !Live || (onlyNew && c.awoken))
                    continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    Host.Message(c, "Awake");
                }
                if (c.IsEnabled && !c.destroyed && Live)
                    Host.Message(c, "OnEnable");
            }
        }

        void Deactivate()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.awoken && c.IsEnabled)
                    Host.Message(c, "OnDisable");
                if (c is MonoBehaviour)
                    ((MonoBehaviour)c).StopAllCoroutines();
            }
        }

        internal void DestroyTree()
        {
            List<GameObject> tree = Tree();
            foreach (GameObject g in tree)
                if (g.Live)
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken && c.IsEnabled)
                            Host.Message(c, "OnDisable");
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c.awoken && !g.IsPrefab)
                        Host.Message(c, "OnDestroy");
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
                Host.objects.Remove(g);
            }
            if (m_transform.parent != null)
                m_transform.parent.children.Remove(m_transform);
        }

        internal void RemoveComponent(Component c)
        {
            if (Live && c.awoken && c.IsEnabled)
                Host.Message(c, "OnDisable");
            if (c.awoken)
                Host.Message(c, "OnDestroy");
            components.Remove(c);
            c.destroyed = true;
        }

        // a component without any message
        internal Component AddRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Gives back the existing Transform; Unity refuses a second Transform and returns
            // null.
            if (componentType == typeof(Transform))
                return m_transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in req.types)
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            Component c = AddRaw(componentType);
            if (Host.building == 0 && Live)
            {
                c.awoken = true;
                Host.Message(c, "Awake");
                if (c.IsEnabled && !c.destroyed && Live)
                    Host.Message(c, "OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type)
                        return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            return Collect(type, false, false).ToArray();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return Collect(typeof(T), false, false).ConvertAll(c => (T)c).ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> all = Collect(type, true, false);
            return all.Count > 0 ? all[0] : null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return (T)GetComponentInChildren(typeof(T));
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return Collect(type, true, includeInactive).ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return Collect(typeof(T), true, includeInactive).ConvertAll(c => (T)c).ToArray();
        }

        List<Component> Collect(Type type, bool children, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject g in children ? Tree() : new List<GameObject> { this })
                if (!children || includeInactive || g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (type.IsInstanceOfType(c))
                            found.Add(c);
            return found;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Host.Send(new List<GameObject> { this }, methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = m_transform; t != null; t = t.parent)
                chain.Add(t.gameObject);
            Host.Send(chain, methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Host.Send(Tree(), methodName, parameter, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public static GameObject Find(string name)
        {
            string first = name.TrimStart('/');
            string rest = null;
            int slash = first.IndexOf('/');
            if (slash >= 0)
            {
                rest = first.Substring(slash + 1);
                first = first.Substring(0, slash);
            }
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.name != first || !go.activeInHierarchy || (name.StartsWith("/") && go.m_transform.parent != null))
                    continue;
                if (rest == null)
                    return go;
                Transform t = go.m_transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, and null from FindWithTag;
            // Unity throws a UnityException.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Host.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy)
                    found.Add(go);
            return found.ToArray();
        }
    }
}
