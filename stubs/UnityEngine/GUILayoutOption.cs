// Stand-in for the Unity engine: GUILayoutOption, a size option for a GUILayout control.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal enum Type
        {
            Width,
            Height,
            ExpandWidth,
            ExpandHeight
        }

        internal Type type;
        internal float value;

        internal GUILayoutOption(Type type, float value)
        {
            this.type = type;
            this.value = value;
        }
    }
}
