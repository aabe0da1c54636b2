/*
 * Drives each quest job through the shared scene frame by frame and checks what it leaves behind:
 * the kill job's spawned enemies, the inventory listener's pistol count, the car the player must
 * drive to a point, and the car to be tailed with its progress bar. Each test builds its quest and
 * objects from Town, steps the engine in 0.1 s frames, and reads the result from the quest object
 * being destroyed and from the line the quest system logs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : SceneTest
{
    [Fact]
    public void KillJobSpawnsEnemiesThatAttackAndCompletesWhenAllAreDead()
    {
        Transform player = Town.Player(new Vector3(10, 0, 0));
        // A time of 0 sets no limit, so only the job can end this quest; the one step below is
        // enough for the job to spawn its enemies.
        BaseQuest quest = Object.Instantiate(Town.Quest("kill", 0, Town.KillJob().gameObject));
        Engine.Step(Frame);

        AICharacter[] enemies = Object.FindObjectsOfType<AICharacter>();
        Assert.Equal(new[] { "bandit(Clone)", "bandit(Clone)", "boss(Clone)" }, enemies.Select(e => e.gameObject.name).OrderBy(n => n));
        // Every enemy spawns within 5 of the origin on x and z, while the player waits 10 away on
        // x.
        Assert.All(enemies, e => Assert.True(System.Math.Abs(e.transform.position.x) <= 5 && System.Math.Abs(e.transform.position.z) <= 5));
        Assert.All(enemies, e => Assert.True(e.GetComponent<IndicateObjOnMap>()));
        // Only the spawned enemies get a map marker, not the job object under the quest.
        Assert.False(quest.transform.GetChild(0).GetComponent<IndicateObjOnMap>());

        // Eighty frames are 8 s, long enough for all three to close the 10 units to the player and
        // be counted in enames.
        Run(80);
        Assert.All(enemies, e => Assert.True(Vector3.Distance(e.transform.position, player.position) < 0.1f));
        Assert.Equal(3, quest.enames);

        // Removing only the first enemy's AICharacter component is enough, with the other two
        // objects gone, for the job to see all three as dead.
        Object.Destroy(enemies[0]);
        Object.Destroy(enemies[1].gameObject);
        Object.Destroy(enemies[2].gameObject);
        // The loop stops on the frame the quest is destroyed, so the frames run below count from
        // that moment.
        for (int i = 0; i < 11 && quest; i++)
            Engine.Step(Frame);
        Assert.False(quest);
        Assert.Equal(new[] { "Quest passed" }, Log);
        // The first enemy's object, left without its AICharacter, lasts 29 more frames and is gone
        // within two frames after that.
        Run(29);
        Assert.True(enemies[0].gameObject);
        Run(2);
        Assert.False(enemies[0].gameObject);
    }

    [Fact]
    public void KillJobRules()
    {
        // With the player 25 away the enemies stay by their spawn: 7.1 just exceeds 5√2 ≈ 7.07,
        // the farthest corner of the ±5 square they spawn in.
        Transform player = Town.Player(new Vector3(25, 0, 0));
        KillEnemiesJob job = Town.KillJob();
        // With ifKillAllFinish off, killing every enemy leaves the quest running while enames
        // falls to 0.
        job.ifKillAllFinish = false;
        BaseQuest quest = Object.Instantiate(Town.Quest("kill", 0, job.gameObject));
        Run(80);

        AICharacter[] enemies = Object.FindObjectsOfType<AICharacter>();
        Assert.All(enemies, e => Assert.True(e.transform.position.magnitude < 7.1f));
        foreach (AICharacter e in enemies)
            Object.Destroy(e.gameObject);
        Run(11);
        Assert.True(quest);
        Assert.Equal(0, quest.enames);
    }

    [Fact]
    public void ChangingThePistolCountCompletesTheQuest()
    {
        BaseQuest quest = Object.Instantiate(Town.Quest("pistol", 0, new GameObject("job", typeof(ListnerInventar))));
        int gold = AchievementsManager.gold;
        // Within two frames the quest pays 1000 gold but stays open; only the count changing to 2
        // ends it.
        Run(2);
        Assert.True(quest);
        Assert.Equal(gold + 1000, AchievementsManager.gold);

        CharParameters.inst.InventarDEgal = 2;
        Engine.Step(Frame);
        Assert.False(quest);
        Assert.Equal(new[] { "Quest passed" }, Log);
    }

    [Fact]
    public void PistolCountOfOneAtStartCompletesAtOnce()
    {
        // A count of one set before the job starts ends the quest in its first frame.
        CharParameters.inst.InventarDEgal = 1;
        BaseQuest quest = Object.Instantiate(Town.Quest("pistol", 0, new GameObject("job", typeof(ListnerInventar))));
        Engine.Step(Frame);
        Assert.False(quest);
        Assert.Equal(new[] { "Quest passed" }, Log);
    }

    // The listener beside the quest outlives it: one change completes the quest once.
    [Fact]
    public void AListenerBesideTheQuestCompletesItOnce()
    {
        new GameObject("job", typeof(ListnerInventar));
        BaseQuest quest = Object.Instantiate(Town.Quest("pistol", 0));
        Engine.Step(Frame);
        CharParameters.inst.InventarDEgal = 2;
        // The second frame gives a repeated completion the chance to log a second line.
        Run(2);
        Assert.False(quest);
        Assert.Equal(new[] { "Quest passed" }, Log);
    }

    // A car under a parent, its sphere at nextPoint, as the scene holds it: nextPoint is set before
    // Awake.
    static SitInCar Car(Vector3 nextPoint)
    {
        GameObject sphere = Town.Node("sphere", nextPoint, null, typeof(MeshRenderer));
        // The car starts at the origin under a parent at (1, 1, 1), which it must leave on Awake.
        GameObject car = Town.Node("car", Vector3.zero, Town.Node("parent", Vector3.one).transform, typeof(IndicateObjOnMap));
        // Awake runs only when the object turns active, so keeping the car inactive while SitInCar
        // is added lets nextPoint be set before Awake reads it.
        car.SetActive(false);
        SitInCar sit = car.AddComponent<SitInCar>();
        sit.nextPoint = sphere.transform;
        car.SetActive(true);
        return sit;
    }

    [Fact]
    public void DrivingThePlayersCarToThePointCompletesTheQuestOnce()
    {
        RCC_Camera rcc = Town.MainCamera(Vector3.zero).transform.root.GetComponent<RCC_Camera>();
        BaseQuest quest = Object.Instantiate(Town.Quest("drive", 0));
        SitInCar sit = Car(new Vector3(50, 0, 0));
        MeshRenderer sphere = sit.nextPoint.GetComponent<MeshRenderer>();
        // After Awake the car has left its parent, and the target sphere stays hidden until the
        // player is in the car.
        Assert.Null(sit.transform.parent);
        Assert.False(sphere.enabled);

        // Making this car the camera's playerCar moves the map marker from the car to the target
        // point and shows the sphere.
        rcc.playerCar = sit.transform;
        Engine.Step(Frame);
        Assert.Same(sit.nextPoint, sit.GetComponent<IndicateObjOnMap>().Mark.target);
        Assert.True(sphere.enabled);

        // At 46 the car is 4 short of the sphere at 50 on x, close enough to arrive; the second
        // quest started now shows that the arrival ends only the first one.
        sit.transform.position = new Vector3(46, 0, 0);
        Object.Instantiate(Town.Quest("next", 0));
        Run(2);
        Assert.False(quest);
        // The car object is destroyed along with the quest.
        Assert.False(sit);
        Assert.Equal(new[] { "Quest passed" }, Log);
    }

    [Fact]
    public void SitInCarMarksTheCarWhileThePlayerIsNotInIt()
    {
        RCC_Camera rcc = Town.MainCamera(Vector3.zero).transform.root.GetComponent<RCC_Camera>();
        SitInCar sit = Car(new Vector3(50, 0, 0));
        rcc.playerCar = sit.transform;
        Engine.Step(Frame);

        // With another car as playerCar the marker returns to this car and the sphere is hidden
        // again.
        rcc.playerCar = Town.Node("other car", Vector3.zero).transform;
        Engine.Step(Frame);
        Assert.Same(sit.transform, sit.GetComponent<IndicateObjOnMap>().Mark.target);
        Assert.False(sit.nextPoint.GetComponent<MeshRenderer>().enabled);

        rcc.playerCar = sit.transform;
        // A disabled camera counts as the player being out of the car even though playerCar still
        // names it.
        rcc.enabled = false;
        Engine.Step(Frame);
        Assert.Same(sit.transform, sit.GetComponent<IndicateObjOnMap>().Mark.target);
    }

    // Two waypoints 20 apart, each linked to the other.
    static CarWayPoint[] Waypoints()
    {
        CarWayPoint a = Town.Node("a", new Vector3(0, 0.5f, 0)).AddComponent<CarWayPoint>();
        CarWayPoint b = Town.Node("b", new Vector3(20, 0.5f, 0)).AddComponent<CarWayPoint>();
        a.list_otm.Add(b);
        b.list_otm.Add(a);
        return new[] { a, b };
    }

    [Fact]
    public void TailingTheCarLongEnoughCompletesTheQuest()
    {
        CarWayPoint[] points = Waypoints();
        // The tail job reacts to the camera's distance from the car, as TailTimerRules shows; here
        // the camera hovers 50 above the middle of the route.
        Town.MainCamera(new Vector3(10, 50, 0));
        BaseQuest quest = Object.Instantiate(Town.Quest("tail", 0, Town.TailJob(2, 1, 10, 200).gameObject));
        Engine.Step(Frame);

        RCC_AICarController ai = Object.FindObjectOfType<RCC_AICarController>();
        Transform car = ai.transform;
        Assert.Equal(new object[] { true, 100f, 3f, 3f, 5f, 5f }, new object[] { ai.limitSpeed, ai.maximumSpeed, ai.nextWaypointPassRadius, ai.sideRayLength, ai.tightRayLength, ai.wideRayLength });
        Assert.True(ai.GetComponent<IndicateObjOnMap>());
        // The car starts at one of the two waypoints, moving at speed 10.
        CarWayPoint start = points.Single(p => Vector3.Distance(p.transform.position, car.position) < 1.1f);
        Assert.Equal(10, car.GetComponent<Rigidbody>().velocity.magnitude, 3);

        // The step above and these nine frames make 1 s, and the green bar at 0.5 matches half of
        // the 2 passed first to TailJob.
        Run(9);
        Image bar = Object.FindObjectOfType<Image>();
        Assert.Equal(0.5f, bar.fillAmount, 3);
        Assert.Equal(new Color(0, 1, 0), bar.color);
        Assert.True(car.GetComponent<RCC_CarControllerV3>().engineRunning);
        // By now the car is heading for the waypoint linked from its start.
        Assert.True(Vector3.Distance(car.position, start.list_otm[0].transform.position) < 10);

        // Eleven more frames bring the total to 2.1 s, past 2, so the quest passes; the car stays
        // but loses its marker, and the bar is destroyed.
        Run(11);
        Assert.False(quest);
        Assert.Equal(new[] { "Quest passed" }, Log);
        Assert.True(car);
        Assert.False(car.GetComponent<IndicateObjOnMap>());
        Assert.False(bar.gameObject);
    }

    [Fact]
    public void TailTimerRules()
    {
        Waypoints();
        Camera camera = Town.MainCamera(new Vector3(10, 20, 0));
        BaseQuest quest = Object.Instantiate(Town.Quest("tail", 0, Town.TailJob(1, 0.5f, 10, 30).gameObject));
        Engine.Step(Frame);
        Transform car = Object.FindObjectOfType<RCC_AICarController>().transform;
        Image bar = Object.FindObjectOfType<Image>();

        // Each frame first sets the camera straight above the car, so the height alone decides the
        // distance.
        System.Action<int, float> frames = (n, height) =>
        {
            for (int i = 0; i < n; i++)
            {
                camera.transform.position = car.position + Vector3.up * height;
                Engine.Step(Frame);
            }
        };
        // Twelve frames, 1.2 s, at height 100 neither fill the bar nor end the quest; the bar
        // stays hidden.
        frames(12, 100);
        Assert.True(quest);
        Assert.False(bar.gameObject.activeInHierarchy);

        // Four frames at height 5 are 0.4 s, and the red bar at 0.8 is 0.4 of the 0.5 passed
        // second to TailJob.
        frames(4, 5);
        Assert.Equal(0.8f, bar.fillAmount, 3);
        Assert.Equal(new Color(1, 0, 0), bar.color);
        // One frame at height 20 restarts that count: the next four frames leave the quest alive,
        // and it fails only after two more, 0.6 s in all.
        frames(1, 20);
        frames(4, 5);
        Assert.True(quest);
        frames(2, 5);
        Assert.False(quest);
        Assert.Equal(new[] { "Quest failed" }, Log);
    }

    [Fact]
    public void SetParentNullMovesItsObjectToTheRoot()
    {
        GameObject parent = Town.Node("parent", new Vector3(1, 2, 3));
        // The parent's offset and scale of 2 make local and world coordinates differ, so the check
        // below shows which of them the unparenting keeps.
        parent.transform.localScale = new Vector3(2, 2, 2);
        GameObject child = Town.Node("child", new Vector3(5, 5, 5), parent.transform, typeof(SetParentNull));
        Engine.Step(Frame);

        Assert.Null(child.transform.parent);
        Assert.Equal(new Vector3(5, 5, 5), child.transform.position);
    }
}
