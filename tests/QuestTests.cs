/*
 * Checks BaseQuest's life cycle on its own and within a QuestList: a time limit that fails the
 * quest, the rewards and ending comic on completion, the list registry looked up by prefix, and
 * the line logged for each result. Quests come from Town with a time limit as the second argument,
 * and a listed quest is tied to its list through SetParentQuestList.
 */
using UnityEngine;
using Xunit;

public class QuestTests : SceneTest
{
    [Fact]
    public void QuestFailsWhenItsTimeRunsOut()
    {
        // Nine frames, 0.9 s, stay within the limit of 1; three more, 1.2 s in all, pass it.
        BaseQuest quest = Object.Instantiate(Town.Quest("timed", 1));
        Run(9);
        Assert.True(quest);
        Run(3);
        Assert.False(quest);
        Assert.Equal(new[] { "Quest failed" }, Log);
    }

    [Fact]
    public void TimeLimitRules()
    {
        // A limit of 0 means no limit: this quest outlives 2 s, while the listed quest's limit of
        // 0.5 runs out and it logs the list form.
        BaseQuest endless = Object.Instantiate(Town.Quest("endless", 0));
        BaseQuest listed = Object.Instantiate(Town.Quest("listed", 0.5f));
        listed.SetParentQuestList(Town.List("timeLimit_", listed));
        Run(20);
        Assert.True(endless);
        Assert.False(listed);
        Assert.Equal(new[] { "Quest from the list failed" }, Log);
    }

    [Fact]
    public void CompletedQuestRewardsAndShowsItsComic()
    {
        BaseQuest quest = Object.Instantiate(Town.Quest("rewarded", 100));
        // The comic starts with scale 2 and offsets of 5, so the checks below show that its copy
        // under the user panel has them reset.
        quest.endingComix = Engine.Prefab("comix", typeof(RectTransform)).transform;
        quest.endingComix.localScale = new Vector3(2, 2, 2);
        ((RectTransform)quest.endingComix).offsetMax = new Vector2(5, 5);
        ((RectTransform)quest.endingComix).offsetMin = new Vector2(5, 5);
        quest.SetParentQuestList(Town.List("completion_", quest));
        int gold = AchievementsManager.gold, xp = AchievementsManager.xp;

        quest.Completed(true);

        // Completing does not destroy the quest in the same frame; it is gone after the next step.
        Assert.True(quest);
        Engine.Step(Frame);
        Assert.False(quest);
        // The reward is 100 gold and 50 xp; RewardRules gets the same 100 gold from a quest with a
        // limit of 0, so the 100 here is only the time limit.
        Assert.Equal(gold + 100, AchievementsManager.gold);
        Assert.Equal(xp + 50, AchievementsManager.xp);
        RectTransform comix = (RectTransform)GameMenu.Instance.userPanel.transform.GetChild(0);
        Assert.Equal(Vector3.one, comix.localScale);
        Assert.Equal(Vector2.zero, comix.offsetMax);
        Assert.Equal(Vector2.zero, comix.offsetMin);
        Assert.Equal(new[] { "Quest from the list passed" }, Log);
    }

    [Fact]
    public void RewardRules()
    {
        BaseQuest noXp = Object.Instantiate(Town.Quest("noXp", 0));
        // A negative xp neither adds nor removes xp, and a failed quest pays nothing and shows no
        // comic, so the 100 gold come from noXp alone.
        noXp.xp = -5;
        BaseQuest failed = Object.Instantiate(Town.Quest("failed", 0));
        failed.endingComix = Engine.Prefab("comix", typeof(RectTransform)).transform;
        int gold = AchievementsManager.gold, xp = AchievementsManager.xp;

        noXp.Completed(true);
        failed.Completed(false);

        Assert.Equal(gold + 100, AchievementsManager.gold);
        Assert.Equal(xp, AchievementsManager.xp);
        Assert.Equal(0, GameMenu.Instance.userPanel.transform.childCount);
    }

    [Fact]
    public void LaterListReplacesTheEarlierUnderItsPrefix()
    {
        BaseQuest quest = Town.Quest("listed", 0);
        Town.List("replaced_", Town.Quest("old", 0));
        Engine.Step(Frame);
        // The later list under the same prefix replaces the earlier one, and its only quest is the
        // random pick.
        QuestList later = Town.List("replaced_", quest);
        Engine.Step(Frame);

        Assert.Same(later, QuestList.GetQuestList("replaced_"));
        Assert.Same(quest, QuestList.GetRandomQuest("replaced_"));
    }

    [Fact]
    public void QuestListLookUpRules()
    {
        // A list with no quests gives null for a random quest, as does a prefix that was never
        // registered.
        Town.List("empty_");
        Engine.Step(Frame);

        Assert.Null(QuestList.GetRandomQuest("empty_"));
        Assert.Null(QuestList.GetRandomQuest("unknown_"));
        Assert.Null(QuestList.GetQuestList("unknown_"));
    }

    [Fact]
    public void QuestSystemTellsEveryResult()
    {
        // A quest without a list logs the plain line and a listed one the list form, in the order
        // of the results.
        Object.Instantiate(Town.Quest("alone", 0)).Completed(true);
        BaseQuest listed = Object.Instantiate(Town.Quest("listed", 0));
        listed.SetParentQuestList(Town.List("system_", listed));
        listed.Completed(false);

        Assert.Equal(new[] { "Quest passed", "Quest from the list failed" }, Log);
    }
}
