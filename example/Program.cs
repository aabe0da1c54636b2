// The start: builds the town's scene, runs the editor's "PlaceSpawnPoints" on it, then starts a
// quest the way QuestList offers it and steps frames until the quest has ended.
using UnityEngine;

static class Program
{
    const float Frame = 0.02f;

    static void Main()
    {
        Town.Systems();
        Town.MainCamera(new Vector3(30, 40, 30));
        Town.Player(new Vector3(30, 0, 40));
        Town.RunContextMenu(Town.Build(), "PlaceSpawnPoints");

        BaseQuest tail = Town.Quest("Tail the car", 100, Town.TailJob(5, 3, 10, 200).gameObject);
        tail.endingComix = Engine.Prefab("comix", typeof(RectTransform)).transform;
        BaseQuest kill = Town.Quest("Kill the enemies", 10, Town.KillJob().gameObject);
        kill.transform.position = new Vector3(30, 0, 30);
        Town.List(QuestList.PrefStringSub1, tail, kill);
        Engine.Step(Frame); // the list registers at Start

        BaseQuest quest = Object.Instantiate(QuestList.GetRandomQuest());
        quest.SetParentQuestList(QuestList.GetQuestList());
        Debug.Log("Started: " + quest.name);
        while (quest)
            Engine.Step(Frame);
        Debug.Log(string.Format("Ended at {0:F2} s; gold {1}, xp {2}", Time.time, AchievementsManager.gold, AchievementsManager.xp));
    }
}
