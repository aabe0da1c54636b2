using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaypointPlacerTests : SceneTest
{
    // One street of three segments along x; a sidewalk of two segments 20 x 4 and two parking bays
    // 24 x 6 beside it.
    [Fact]
    public void PlaceSpawnPointsBuildsTheNetworkAndThinsTheSpawnPoints()
    {
        List<Vector3> road = new List<Vector3>(), sidewalk = new List<Vector3>();
        List<int> roadTriangles = new List<int>(), sidewalkTriangles = new List<int>();
        Town.Street(road, roadTriangles, true, 0, 0, 60);
        Town.Quad(sidewalk, sidewalkTriangles, 0, 7.3f, 20, 11.3f);
        Town.Quad(sidewalk, sidewalkTriangles, 20, 7.3f, 40, 11.3f);
        Town.Quad(sidewalk, sidewalkTriangles, 0, -13.3f, 24, -7.3f);
        Town.Quad(sidewalk, sidewalkTriangles, 24, -13.3f, 48, -7.3f);
        Town.RunContextMenu(Town.Placer(Town.MeshObject("Roads", road, roadTriangles), Town.MeshObject("SideWalks", sidewalk, sidewalkTriangles)), "PlaceSpawnPoints");

        // Eight points placed; the lanes' chains shortened.
        CarWayPoint[] points = Object.FindObjectsOfType<CarWayPoint>();
        Assert.InRange(points.Length, 4, 7);
        Assert.Equal(new[]
        {
            "The number of footpassangerSpawnPoints is 1",
            "The number of carSpawnPlaces is 1",
            "The number of waypoints is " + points.Length,
        }, Log);
        // One loop through all: down toward +x, the turn back, upper toward -x, the turn back.
        Assert.Equal(points.Length / 2, points.Count(w => w.mark == CarWayPoint.Mark.upper));
        Assert.Equal(points.Length / 2, points.Count(w => w.mark == CarWayPoint.Mark.down));
        CarWayPoint p = points[0];
        HashSet<CarWayPoint> visited = new HashSet<CarWayPoint>();
        while (visited.Add(p))
        {
            CarWayPoint next = p.list_otm.Single();
            float dx = next.transform.position.x - p.transform.position.x;
            Assert.True(next.mark != p.mark ? dx == 0 : p.mark == CarWayPoint.Mark.down ? dx > 0 : dx < 0);
            p = next;
        }
        Assert.Equal(points.Length, visited.Count);
        Assert.Same(points[0], p);
        Assert.All(points, w => Assert.False(w.GetComponent<Collider>()));
        Transform car = Object.FindObjectsOfType<Transform>().Single(t => t.gameObject.name.StartsWith("carSpawnPoint"));
        Assert.False(car.GetComponent<CarSpawnPlace>());
    }

    // A side street ending short of a street along x links into the middle of its lower lane, a
    // point that the reduction removes.
    [Fact]
    public void ReductionLeavesNoLinkToARemovedWaypoint()
    {
        List<Vector3> road = new List<Vector3>(), sidewalk = new List<Vector3>();
        List<int> roadTriangles = new List<int>(), sidewalkTriangles = new List<int>();
        Town.Street(road, roadTriangles, true, 0, 0, 60);
        Town.Street(road, roadTriangles, false, 20, -40, -20);
        Town.RunContextMenu(Town.Placer(Town.MeshObject("Roads", road, roadTriangles), Town.MeshObject("SideWalks", sidewalk, sidewalkTriangles)), "PlaceSpawnPoints");

        CarWayPoint[] points = Object.FindObjectsOfType<CarWayPoint>();
        Assert.Contains(points, w => w.list_otm.Any(l => w.transform.position.z < -7.3f && l.transform.position.z > -7.3f));
        Assert.All(points, w => Assert.All(w.list_otm, l => Assert.True(l)));
    }
}
