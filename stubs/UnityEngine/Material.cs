// Stand-in for the Unity engine: Material, a bag of named shader properties.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Renderer m_Owner;
        private Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material()
        {
            name = "Default-Diffuse";
            color = Color.white;
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { m_Properties["_MainTex_Scale"] = value; } }

        public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetColor(string propertyName, Color value) { m_Properties[propertyName] = value; }
        public Color GetColor(string propertyName) { return Get(propertyName, new Color(0f, 0f, 0f, 0f)); }
        public void SetTexture(string propertyName, Texture value) { m_Properties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Properties[propertyName + "_Offset"] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_Offset", Vector2.zero); }

        private T Get<T>(string key, T fallback)
        {
            object value;
            return m_Properties.TryGetValue(key, out value) && value is T ? (T)value : fallback;
        }
    }
}
