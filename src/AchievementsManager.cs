using UnityEngine;

/// <summary>
/// The player's gold and XP totals.
/// </summary>
public class AchievementsManager : MonoBehaviour
{
    public static int gold;
    public static int xp;

    public static void AddGold(int value)
    {
        gold += value;
    }

    public static void AddXP(int value)
    {
        xp += value;
    }
}
