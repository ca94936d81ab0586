// Scene1_ConnectMenu: the connect menu, one object with the menu's GUI and its network back end.
using UnityEngine;

public static class Scene1_ConnectMenu
{
    public static void Build()
    {
        GameObject menu = new GameObject("NetworkMenu");
        menu.AddComponent<NetworkMultiplayerMenu>();
        NetworkConnectMenuGUI gui = menu.AddComponent<NetworkConnectMenuGUI>();
        gui.guiSkin = Art.Skin("BackButton", "smallButton", "smallLabel");
        gui.backgroundImage = Art.Texture("MenuBackground");
        gui._versionRect = new Rect(10f, 994f, 200f, 20f);
    }
}
