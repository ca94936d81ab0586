// Blank placeholder art: the game's pictures, sounds and skins are not part of its scripts, so each
// texture or clip is an empty one named after its role, and each skin holds the custom styles the
// code names.
using UnityEngine;

public static class Art
{
    public static Texture2D Texture(string name)
    {
        Texture2D texture = new Texture2D(64, 64);
        texture.name = name;
        return texture;
    }

    public static Texture2D[] Textures(string name, int count)
    {
        Texture2D[] textures = new Texture2D[count];
        for (int i = 0; i < count; i++)
            textures[i] = Texture(name + i);
        return textures;
    }

    public static GUIStyle Style(string name)
    {
        GUIStyle style = new GUIStyle();
        style.name = name;
        style.normal.background = Texture(name);
        return style;
    }

    public static GUISkin Skin(params string[] customStyles)
    {
        GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
        GUIStyle[] styles = new GUIStyle[customStyles.Length];
        for (int i = 0; i < styles.Length; i++)
            styles[i] = Style(customStyles[i]);
        skin.customStyles = styles;
        return skin;
    }

    public static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }
}
