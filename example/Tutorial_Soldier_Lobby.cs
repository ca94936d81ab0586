// Tutorial_Soldier_Lobby: the soldier tutorial, which the connect menu loads straight after hosting,
// so it holds its own persistedGameInfo as the lobby does. The player's node has no team, so the
// soldier spawns at the spawn point tagged for Team.None, at (0, 1, 0) facing +z, before any Start
// runs (NetworkMainGameStart.OnLevelWasLoaded), as SoldierTutorialManager's Start needs. The level's
// item bar, minimap, name plates and score board are there for the tutorial to turn off. Walking
// forward (w) reaches the trigger of step 1; the trigger of step 2 lies to the left (a).
using UnityEngine;

public static class Tutorial_Soldier_Lobby
{
    public static readonly Vector3 Spawn = new Vector3(0f, 1f, 0f);
    public static readonly Vector3 Step1Trigger = new Vector3(0f, 1f, 6f);
    public static readonly Vector3 Step2Trigger = new Vector3(-6f, 1f, 0f);

    public static void Build()
    {
        GameObject info = new GameObject("persistedGameInfo");
        info.AddComponent<NetworkView>();
        FPSChat chat = info.AddComponent<FPSChat>();
        chat.skin = Art.Skin("ServerMessage", "All", "RedTeamOnly", "BlueTeamOnly");
        info.AddComponent<NetworkPlayerConnectionInfo>();
        info.AddComponent<EndGameStatBoardGUI>().enabled = false;

        // No generators here: one light stands in for both of the score board's.
        Light light = new GameObject("GeneratorLight").AddComponent<Light>();
        GameObject general = GameLevel.Generalscripts(light, light);
        general.AddComponent<NetworkMainGameStart>().soldierPrefab = SoldierPrefab.Build();
        GameLevel.Itemscripts();
        GameLevel.MiniMap();

        GameObject spawn = new GameObject("SpawnPoint_None");
        spawn.tag = Network_RespawnableObject.spawnPointTagPrefix + Team.None;
        spawn.transform.position = Spawn;

        GameObject manager = new GameObject("TutorialManager");
        SoldierTutorialManager tutorial = manager.AddComponent<SoldierTutorialManager>();
        tutorial._instructions = manager.AddComponent<GUIText>();

        StateTrigger(1, Step1Trigger);
        StateTrigger(2, Step2Trigger);
    }

    static void StateTrigger(int state, Vector3 position)
    {
        GameObject go = new GameObject("TutorialStateTrigger" + state);
        go.transform.position = position;
        go.layer = 2;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(3f, 3f, 3f);
        box.isTrigger = true;
        TutorialStateTrigger trigger = go.AddComponent<TutorialStateTrigger>();
        trigger._newState = state;
        trigger._triggerOnEnter = true;
    }
}
