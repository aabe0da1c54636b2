// The engine's part for one scene: builds in code what the game's scene file would hold, and does
// what the editor does with it (sets the serialized fields, runs a context menu item).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Town
{
    public const float RoadWidth = 14.6f;
    public const float SegmentLength = 20;

    // The inspector: sets a field, a private [SerializeField] one too.
    public static void Set(Object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // The context menu: runs the method whose [ContextMenu] names the item.
    public static void RunContextMenu(MonoBehaviour target, string item)
    {
        foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            ContextMenu menu = m.GetCustomAttribute<ContextMenu>();
            if (menu != null && menu.menuItem == item)
                m.Invoke(target, null);
        }
    }

    public static GameObject Node(string name, Vector3 position, Transform parent = null, params System.Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.SetParent(parent);
        g.transform.position = position;
        return g;
    }

    // The quest system, the menu with its user panel, the player's parameters and the NPCs: the
    // "bandit" type and the exact "boss".
    public static void Systems()
    {
        new GameObject("GTAQuestSystem").AddComponent<GTAQuestSystem>();
        GameMenu menu = new GameObject("GameMenu").AddComponent<GameMenu>();
        menu.userPanel = Node("userPanel", Vector3.zero, menu.transform, typeof(RectTransform));
        new GameObject("CharParameters").AddComponent<CharParameters>();
        NpcAsset npcs = new GameObject("NpcAsset").AddComponent<NpcAsset>();
        foreach (string key in new[] { "bandit", "boss" })
            npcs.npcs.Add(new NpcAsset.Npc { keyName = key, npcType = key, prefab = Engine.Prefab(key, typeof(AICharacter)) });
    }

    // The camera tagged MainCamera, under a rig that holds the RCC_Camera.
    public static Camera MainCamera(Vector3 position)
    {
        GameObject rig = Node("RCCCamera", position, null, typeof(RCC_Camera));
        GameObject camera = Node("Main Camera", position, rig.transform, typeof(Camera));
        camera.tag = "MainCamera";
        return camera.GetComponent<Camera>();
    }

    public static Transform Player(Vector3 position)
    {
        GameObject player = Node("Player", position);
        player.tag = "Player";
        return player.transform;
    }

    // An axis-aligned rectangle (x0, z0)-(x1, z1) as two triangles.
    public static void Quad(List<Vector3> vertices, List<int> triangles, float x0, float z0, float x1, float z1)
    {
        int a = vertices.Count;
        vertices.Add(new Vector3(x0, 0, z0));
        vertices.Add(new Vector3(x1, 0, z0));
        vertices.Add(new Vector3(x1, 0, z1));
        vertices.Add(new Vector3(x0, 0, z1));
        triangles.AddRange(new[] { a, a + 1, a + 2, a, a + 2, a + 3 });
    }

    // A street of segments RoadWidth wide and SegmentLength long from `from` to `to` along x (or
    // along z), centred on `at`.
    public static void Street(List<Vector3> vertices, List<int> triangles, bool alongX, float at, float from, float to)
    {
        for (float s = from; s < to; s += SegmentLength)
        {
            if (alongX)
                Quad(vertices, triangles, s, at - RoadWidth / 2, s + SegmentLength, at + RoadWidth / 2);
            else
                Quad(vertices, triangles, at - RoadWidth / 2, s, at + RoadWidth / 2, s + SegmentLength);
        }
    }

    public static GameObject MeshObject(string name, List<Vector3> vertices, List<int> triangles)
    {
        GameObject g = new GameObject(name, typeof(MeshFilter));
        g.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = vertices.ToArray(), triangles = triangles.ToArray() };
        return g;
    }

    // Two streets along x and two along z, crossing in the middle of their segments, and beside each
    // street along x a sidewalk (segments 20 x 4) and parking bays (24 x 6).
    public static WaypointPlacer Build()
    {
        List<Vector3> road = new List<Vector3>(), sidewalk = new List<Vector3>();
        List<int> roadTriangles = new List<int>(), sidewalkTriangles = new List<int>();
        foreach (float at in new[] { 0f, 60f })
        {
            Street(road, roadTriangles, true, at, -30, 90);
            Street(road, roadTriangles, false, at, -30, 90);
            for (float x = -30; x < 90; x += 20)
                Quad(sidewalk, sidewalkTriangles, x, at + 7.3f, x + 20, at + 11.3f);
            for (float x = -30; x < 90; x += 24)
                Quad(sidewalk, sidewalkTriangles, x, at - 13.3f, x + 24, at - 7.3f);
        }
        return Placer(MeshObject("Roads", road, roadTriangles), MeshObject("SideWalks", sidewalk, sidewalkTriangles));
    }

    // The builder with its three prefabs, each with a BoxCollider on layer 4 (mask 16).
    public static WaypointPlacer Placer(GameObject roads, GameObject sidewalks)
    {
        WaypointPlacer placer = new GameObject("WaypointPlacer").AddComponent<WaypointPlacer>();
        Set(placer, "_trafficWayPointPrefab", PointPrefab("trafficWayPoint", typeof(CarWayPoint)));
        Set(placer, "_carSpawnPlacePrefab", PointPrefab("carSpawnPlace", typeof(CarSpawnPlace)));
        Set(placer, "_footpassangerSpawnPlacePrefab", PointPrefab("footpassangerSpawnPlace", typeof(Peshehod_mark)));
        Set(placer, "_roads", roads);
        Set(placer, "_sideWalks", sidewalks);
        return placer;
    }

    static GameObject PointPrefab(string name, System.Type mark)
    {
        GameObject prefab = Engine.Prefab(name, mark, typeof(BoxCollider));
        prefab.layer = 4;
        return prefab;
    }

    // A quest prefab, its job (when given) under it.
    public static BaseQuest Quest(string name, float time, GameObject job = null)
    {
        GameObject quest = Engine.Prefab(name, typeof(BaseQuest));
        BaseQuest bq = quest.GetComponent<BaseQuest>();
        bq.name = name;
        bq.time = time;
        bq.gold = 100;
        bq.xp = 50;
        if (job)
            job.transform.SetParent(quest.transform);
        return bq;
    }

    // Tail the car: the car prefab, and the progress bar with its Image at the first child of its
    // first child.
    public static SpyCar TailJob(float time, float dangerTime, float minDistance, float maxDistance)
    {
        SpyCar spy = new GameObject("SpyCar").AddComponent<SpyCar>();
        spy.car = Engine.Prefab("car", typeof(RCC_CarControllerV3), typeof(Rigidbody)).transform;
        spy.ui = (RectTransform)Engine.Prefab("progressBar", typeof(RectTransform)).transform;
        Node("Image", Vector3.zero, Node("Slider", Vector3.zero, spy.ui, typeof(RectTransform)).transform, typeof(RectTransform), typeof(Image));
        spy.time = time;
        spy.dangerTime = dangerTime;
        spy.minDistance = minDistance;
        spy.maxDistance = maxDistance;
        spy.standartColor = new Color(0, 1, 0);
        spy.dangerColor = new Color(1, 0, 0);
        return spy;
    }

    // Kill the enemies: two random "bandit"s and the "boss", with the job's own map marker.
    public static KillEnemiesJob KillJob()
    {
        KillEnemiesJob kill = new GameObject("KillEnemiesJob", typeof(IndicateObjOnMap)).AddComponent<KillEnemiesJob>();
        kill.enemies = new List<EnemyItem>
        {
            new EnemyItem { count = 2, isRandom = true, npcType = "bandit" },
            new EnemyItem { count = 1, keyName = "boss" },
        };
        return kill;
    }

    public static QuestList List(string prefix, params BaseQuest[] quests)
    {
        QuestList list = new GameObject("QuestList").AddComponent<QuestList>();
        Set(list, "_questes", quests);
        Set(list, "_prefix", prefix);
        return list;
    }
}
