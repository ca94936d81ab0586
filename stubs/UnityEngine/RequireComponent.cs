// Stand-in for the Unity engine: RequireComponent (AddComponent adds the required components first).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type[] types;

        public RequireComponent(Type requiredComponent)
        {
            types = new Type[] { requiredComponent };
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            types = new Type[] { requiredComponent, requiredComponent2 };
        }
    }
}
