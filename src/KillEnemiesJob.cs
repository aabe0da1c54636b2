/*
 * Spawns quest enemies around this object, sends them to attack the player once the player comes
 * within 20 units, and reports to the parent BaseQuest how many are still alive. Start calls
 * SpawnBots, which fills the enems array that Update and OnDestroy then read. Update runs at most
 * once every intrv seconds and recounts bq.enames from scratch each time. When ifKillAllFinish is
 * set, it completes the quest once that count reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillEnemiesJob : MonoBehaviour
{
    /// <summary>
    /// Each entry adds its count of enemies; isRandom picks a random prefab of npcType, otherwise
    /// the prefab named by keyName is used.
    /// </summary>
    public List<EnemyItem> enemies;
    public bool ifKillAllFinish = true;

    Transform[] enems;
    Transform player;
    BaseQuest bq;
    /// <summary>
    /// True once the attack order has gone out to the current player; reset when a new player
    /// object is found.
    /// </summary>
    bool init;
    float tStamp;
    float intrv = 1;

    void Start()
    {
        bq = GetComponentInParent<BaseQuest>();
        if (player == null)
            if (GameObject.FindGameObjectWithTag("Player") != null)
                player = GameObject.FindGameObjectWithTag("Player").transform;

        SpawnBots();

        // Отменяем индикацию на миникарте
        if (GetComponent<IndicateObjOnMap>())
            Destroy(GetComponent<IndicateObjOnMap>());
    }

    void SpawnBots()
    {
        int count = 0;
        foreach (EnemyItem ei in enemies)
        {
            count += ei.count;
        }
        // Sized to the sum of all counts, so entries with counts 2 and 3 give five slots.
        enems = new Transform[count];

        // Start index of the current entry's block: with counts 2 and 3, the first entry fills
        // slots 0-1 and the second fills 2-4.
        int temp = 0;
        foreach (EnemyItem ei in enemies)
        {
            int cur = ei.count;
            if (ei.isRandom)
            {
                for (int i = temp; i < temp + cur; i++)
                {
                    // Each enemy is placed up to 5 units off this object on X and Z, sent to
                    // another such random point, and marked on the minimap.
                    enems[i] = Instantiate(
                        NpcAsset.Instance.GetRandomNpc(ei.npcType),
                        transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f),
                        new Quaternion()
                        ).transform;

                    enems[i].GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));
                    enems[i].gameObject.AddComponent<IndicateObjOnMap>();
                }
                temp += cur;
            }
            else
            {
                for (int i = temp; i < temp + cur; i++)
                {
                    enems[i] = Instantiate(
                        NpcAsset.Instance.GetExactNpc(ei.keyName),
                        transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f),
                        new Quaternion()
                        ).transform;

                    enems[i].GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));
                    enems[i].gameObject.AddComponent<IndicateObjOnMap>();
                }
                temp += cur;
            }
        }
    }

    void Update()
    {
        if (Time.time < tStamp + intrv)
            return;

        tStamp = Time.time;

        if (player == null)
            if (GameObject.FindGameObjectWithTag("Player") != null)
            {
                player = GameObject.FindGameObjectWithTag("Player").transform;
                init = false;
            }

        // The attack order goes out only once per player object; Unity's null check on enems[i]
        // skips enemies already destroyed.
        if (player != null && !init && Vector3.Distance(player.position, transform.position) < 20)
        {
            for (int i = 0; i < enems.Length; i++)
            {
                if (enems[i])
                    if (enems[i].GetComponent<AICharacter>())
                        enems[i].GetComponent<AICharacter>().Attack(player);
            }
            init = true;
        }

        bq.enames = enems.Length;

        // An enemy whose object is gone, or whose AICharacter component has been removed, counts
        // as killed.
        for (int i = 0; i < enems.Length; i++)
        {
            if (enems[i] == null)
                bq.enames--;
            else
                if (enems[i].GetComponent<AICharacter>() == null)
                    bq.enames--;
        }

        if (!ifKillAllFinish)
            return;

        if (bq.enames <= 0)
            bq.Completed(true);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < enems.Length; i++)
        {
            if (enems[i] != null)
                Destroy(enems[i].gameObject, 3);
        }
    }
}
