// Stand-in for the Unity engine: GUIStyleState, a GUI style's look in one state (normal, hover...).
namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }
}
