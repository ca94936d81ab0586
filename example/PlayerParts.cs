// The parts every player prefab shares: its NetworkView, health, respawn, the tag the game looks for
// (GameModePlayer, PuzzlePlayer for the hacker) and the NamePlate child with its NamePlateTextMesh.
// Each part is added only if the prefab does not have it yet, so callers may add parts before or after.
using UnityEngine;

public static class PlayerParts
{
    public static void Add(GameObject player, string tag)
    {
        player.tag = tag;
        Need<NetworkView>(player);
        Need<DamageReceiver>(player);
        Need<Network_RespawnableObject>(player);
        if (player.transform.Find("NamePlate") != null)
            return;
        GameObject plate = new GameObject("NamePlate");
        plate.transform.parent = player.transform;
        plate.transform.localPosition = new Vector3(0, 2.5f, 0);
        plate.AddComponent<NamePlate>();
        GameObject text = new GameObject("NamePlateTextMesh");
        text.transform.parent = plate.transform;
        text.transform.localPosition = Vector3.zero;
        text.AddComponent<TextMesh>();
        text.AddComponent<MeshRenderer>();
    }

    static T Need<T>(GameObject go) where T : Component
    {
        T part = go.GetComponent<T>();
        return part != null ? part : go.AddComponent<T>();
    }
}
