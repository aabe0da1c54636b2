/// <summary>
/// One group of enemies for KillEnemiesJob: count random NPCs of npcType, or count of the NPC keyName.
/// </summary>
[System.Serializable]
public class EnemyItem
{
    public int count;
    public bool isRandom;
    public string npcType;
    public string keyName;
}
