using UnityEngine;

public class ListnerInventar : MonoBehaviour
{
    int ak;
    int pist;
    int knife;
    int rpg;
    int shotg;
    void Start()
    {
        // The pistol count is noted here and again at each change; a change is treated as a pickup.
        ak = CharParameters.inst.InventarAk47;
        pist = CharParameters.inst.InventarDEgal;
        knife = CharParameters.inst.InventarKnife;
        rpg = CharParameters.inst.InventarRPG;
        shotg = CharParameters.inst.InventarShotgun;
        // A count of 1 at start completes the quest at once.
        if (pist == 1)
            FindObjectOfType<BaseQuest>().Completed(true);

        AchievementsManager.AddGold(1000);
    }
    private void FixedUpdate()
    {
        if (pist != CharParameters.inst.InventarDEgal)
        {
            pist = CharParameters.inst.InventarDEgal;
            FindObjectOfType<BaseQuest>().Completed(true);
        }
    }
}
