using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the NPC prefabs, each under its key and its type.
/// </summary>
public class NpcAsset : MonoBehaviour
{
    [System.Serializable]
    public class Npc
    {
        public string keyName;
        public string npcType;
        public GameObject prefab;
    }

    public static NpcAsset Instance;

    public List<Npc> npcs = new List<Npc>();

    void Awake()
    {
        Instance = this;
    }

    // A random prefab of the type, or null when there is none.
    public GameObject GetRandomNpc(string npcType)
    {
        List<Npc> ofType = npcs.FindAll(n => n.npcType == npcType);
        return ofType.Count == 0 ? null : ofType[Random.Range(0, ofType.Count)].prefab;
    }

    public GameObject GetExactNpc(string keyName)
    {
        Npc npc = npcs.Find(n => n.keyName == keyName);
        return npc == null ? null : npc.prefab;
    }
}
