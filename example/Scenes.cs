// The scenes the game loads by name, each built by its builder class as the engine's player would
// load it from the game's scene files.
using UnityEngine;

public static class Scenes
{
    public static void RegisterAll()
    {
        Host.RegisterScene("Scene1_ConnectMenu", Scene1_ConnectMenu.Build);
        Host.RegisterScene("Scene2_TeamModeSelect", Scene2_TeamModeSelect.Build);
        Host.RegisterScene("Tutorial_Soldier_Lobby", Tutorial_Soldier_Lobby.Build);
        Host.RegisterScene("Level-Gauntlet", GameLevel.Build);
        Host.RegisterScene("Level-Gorge", GameLevel.Build);
    }

    public static GameObject Child(GameObject parent, string name)
    {
        return Child(parent, name, Vector3.zero);
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }
}
