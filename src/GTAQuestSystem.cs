using UnityEngine;

/// <summary>
/// Every quest's result ends here, from the quest itself or from its QuestList, and is told to the
/// player.
/// </summary>
public class GTAQuestSystem : MonoBehaviour
{
    public static GTAQuestSystem inst;

    void Awake()
    {
        inst = this;
    }

    // withoutQuestList is true when the quest reports itself, false when its QuestList hands it on.
    public void QuestCompletedInter(bool result, bool withoutQuestList)
    {
        Debug.Log(string.Format("{0} {1}", withoutQuestList ? "Quest" : "Quest from the list", result ? "passed" : "failed"));
    }
}
