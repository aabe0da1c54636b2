/*
 * Builds traffic waypoints and spawn points in the editor from the world-space triangles of a road
 * mesh and a sidewalk mesh, run from the component's context menu. Spawn points come from the
 * midpoints of the longest sides of sidewalk triangles and are thinned by destroying points that
 * lie near a point kept earlier. Lane waypoints are placed in pairs on the shortest side of each
 * road triangle. Each pair marks its points by their relative position, each point links one way
 * to the neighbors its raycasts find in directions set by its mark, and repeated passes merge away
 * points in the middle of chains where every point has one link. Every step finds points through
 * their colliders with layer mask 16, so a set's colliders are removed only after its last raycast
 * or overlap test.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointPlacer : MonoBehaviour {

    /// <summary>
    /// Must carry a CarWayPoint and a collider that mask 16 finds; its lossyScale.x lifts each
    /// waypoint and shrinks the pairing radius in MarkWaypoints.
    /// </summary>
    [SerializeField] private GameObject _trafficWayPointPrefab;
    /// <summary>
    /// Its lossyScale.y, not x, sets how high car spawn places are lifted; PlaceSpawnPoints strips
    /// CarSpawnPlace from the copies that survive thinning.
    /// </summary>
    [SerializeField] private GameObject _carSpawnPlacePrefab;
    /// <summary>
    /// Its lossyScale.x lifts each pedestrian spawn point; the copies get a new BoxCollider just
    /// for their thinning pass.
    /// </summary>
    [SerializeField] private GameObject _footpassangerSpawnPlacePrefab;
    /// <summary>
    /// Each PlaceSpawnPoints call creates these three as new root objects at the origin and uses
    /// them as parents for the placed copies.
    /// </summary>
    private GameObject _waypointsContainer;
    private GameObject _carPlacesContainer;
    private GameObject _footpassangerSpawnPointsContainer;
    /// <summary>
    /// Must have a MeshFilter; its triangles, converted to world space, are the source of the
    /// waypoints.
    /// </summary>
    [SerializeField] private GameObject _roads;
    /// <summary>
    /// Must have a MeshFilter; its triangles, converted to world space, are the source of both
    /// kinds of spawn point.
    /// </summary>
    [SerializeField] private GameObject _sideWalks;
    private Mesh _roadsMesh;
    private Mesh _sidewalksMesh;

    /// <summary>
    /// Reassigned by the placing methods; entries destroyed later stay in the lists as Unity null,
    /// so the loops over them check for null.
    /// </summary>
    private List<GameObject> _waypointList = new List<GameObject>();
    private List<GameObject> _carSpawnPlacesList = new List<GameObject>();
    private List<GameObject> _footpassangersSpawnPointsList = new List<GameObject>();

    private Triangle[] _meshTriangles;
    private Triangle[] _sidewalksMeshTriangles;
    /// <summary>
    /// Number of ReductWayPoints passes run after linking; zero skips merging.
    /// </summary>
    [SerializeField] private int _waypointsReductionScale = 6;

    /// <summary>
    /// With 14.6, a road triangle needs a shortest side over 13.6, its two lane points sit 1.4/3 ×
    /// 14.6 ≈ 6.81 apart, and that spacing is the basis of the pairing radius.
    /// </summary>
    [SerializeField] private float _roadWidth = 14.6f;
    /// <summary>
    /// With 20, a road triangle needs a longest side over 21, link rays reach 25, and axis-aligned
    /// hops longer than 18.5 can be merged.
    /// </summary>
    [SerializeField] private float _roadLength = 20.0f;
    /// <summary>
    /// OverlapSphere radius used to thin pedestrian spawn points.
    /// </summary>
    [SerializeField] private float _footpassangerSpawnPointsReductionScale = 20f;
    /// <summary>
    /// OverlapSphere radius used to thin car spawn places.
    /// </summary>
    [SerializeField] private float _carPlacesReductionScale = 40f;


    /// <summary>
    /// Spawn points are placed first, so their colliders are already removed before the waypoint
    /// raycasts and overlap tests run on the same mask. The logged counts include matching
    /// components anywhere in the loaded scenes.
    /// </summary>
    [ContextMenu("PlaceSpawnPoints")]
    private void PlaceSpawnPoints()
	{
        _waypointsContainer = new GameObject("WayPointsContainer");
        _carPlacesContainer = new GameObject("CarPlacesContainer");
        _footpassangerSpawnPointsContainer = new GameObject("FootpassangerSpawnPointsContainer");

        PlaceFootPassangerAndCarSpawnPoints();

        PlaceWaypoints();

        Debug.Log(string.Format("The number of footpassangerSpawnPoints is {0}", FindObjectsOfType<Peshehod_mark>().Length));
        Debug.Log(string.Format("The number of carSpawnPlaces is {0}", FindObjectsOfType<CarSpawnPlace>().Length));
        Debug.Log(string.Format("The number of waypoints is {0}", FindObjectsOfType<CarWayPoint>().Length));

        // Runs after the counts are logged, so the car count still includes these; the objects
        // stay in the scene without the component.
        foreach (GameObject o in _carSpawnPlacesList)
        {
            if (o != null)
            {
                DestroyImmediate(o.GetComponent<CarSpawnPlace>());
            }
        }
    }

    private void PlaceWaypoints()
    {
        // Each vertex goes through TransformVector and then has the transform's position added,
        // which gives its world position; triangles holds three vertex indices per triangle.
        _roadsMesh = _roads.GetComponent<MeshFilter>().sharedMesh;
        _meshTriangles = new Triangle[_roadsMesh.triangles.Length / 3];

        for(int i=0;i<_roadsMesh.triangles.Length / 3;i++)
        {
            _meshTriangles[i] = new Triangle(
                _roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[i * 3]]) + _roads.transform.position,
                _roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[i * 3 + 1]]) + _roads.transform.position,
                _roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[i * 3 + 2]]) + _roads.transform.position
                );
        }


        _waypointList = new List<GameObject>();

        foreach (Triangle t in _meshTriangles)
        {
            // Keeps triangles whose shortest side is at least about a road's width and whose
            // longest side is longer than a road piece; with the defaults, that is over 13.6 and
            // over 21.
            if(t.MinSide.sideLength > _roadWidth-1.0f && t.MaxSide.sideLength > _roadLength + 1.0f)
            {
                // Lane points sit at 0.8/3 and 2.2/3 of the way along the shortest side. A ray
                // cast down from 50 units above that finds a mask-16 collider means a point
                // already stands there, as when another triangle shares this edge, so none is
                // added.
                if (!Physics.Raycast(t.MinSide.firstPoint + (t.MinSide.secondPoint - t.MinSide.firstPoint) * 0.8f / 3 + Vector3.up * 50f, Vector3.down, 100, 16))
                {
                    // The center is raised by half the prefab's x scale above the road surface.
                    GameObject spawnedWaypoint = Instantiate(_trafficWayPointPrefab, 
                        t.MinSide.firstPoint + (t.MinSide.secondPoint - t.MinSide.firstPoint) * 0.8f / 3 + 0.5f * Vector3.up * _trafficWayPointPrefab.transform.lossyScale.x,
                        Quaternion.identity);
                    spawnedWaypoint.transform.SetParent(_waypointsContainer.transform);
                    // The container was created at the origin, so localPosition here equals the
                    // world position.
                    spawnedWaypoint.name = string.Format("trafficWayPoint{0}", spawnedWaypoint.transform.localPosition);

                    _waypointList.Add(spawnedWaypoint);
                }

                if (!Physics.Raycast(t.MinSide.firstPoint + (t.MinSide.secondPoint - t.MinSide.firstPoint) * 2.2f / 3 + Vector3.up * 50f, Vector3.down, 100, 16))
                {
                    GameObject spawnedWaypoint = Instantiate(_trafficWayPointPrefab,
                        t.MinSide.firstPoint + (t.MinSide.secondPoint - t.MinSide.firstPoint) * 2.2f / 3 + 0.5f * Vector3.up * _trafficWayPointPrefab.transform.lossyScale.x,
                        Quaternion.identity);
                    spawnedWaypoint.transform.SetParent(_waypointsContainer.transform);
                    spawnedWaypoint.name = string.Format("trafficWayPoint{0}", spawnedWaypoint.transform.localPosition);

                    _waypointList.Add(spawnedWaypoint);
                }
            }
        }

        // Marks must exist before linking because the link directions depend on them, and the
        // colliders must stay until the reduction passes are done.
        MarkWaypoints();
        LinkWaypoints();

        for (int i = 0; i < _waypointsReductionScale; i++)
        {
            ReductWayPoints();
        }

        RemoveColliders(_waypointList);
    }

    /// <summary>
    /// Gives each waypoint a direction mark taken from the lane partner found beside it.
    /// </summary>
    private void MarkWaypoints()
    {
        foreach(GameObject o in _waypointList)
        {
            // The radius is 14.6 × 1.4/3 − s/2 ≈ 6.81 − s/2, where s is the prefab's x scale, so
            // it just reaches the partner's collider at the lane spacing. The sphere also returns
            // the point's own collider, so an isolated pair gives exactly two.
            Collider[] nearestColliders = Physics.OverlapSphere(o.transform.position, _roadWidth * 1.4f / 3 - 0.5f * _trafficWayPointPrefab.transform.lossyScale.x, 16);

            if (nearestColliders.Length == 2)
            {
                GameObject neighborWayPoint = nearestColliders[0].gameObject.Equals(o) ? nearestColliders[1].gameObject : nearestColliders[0].gameObject;
                // Only the partner with the greater coordinate triggers marking, so a pair is
                // marked on whichever point's turn finds it greater. If z and x both differ, z is
                // tested first and MarkWaypoint keeps that first mark.
                if (o.transform.position.z > neighborWayPoint.transform.position.z)
                {
                    MarkWaypoint(o, CarWayPoint.Mark.upper);
                    MarkWaypoint(neighborWayPoint, CarWayPoint.Mark.down);
                }
                if (o.transform.position.x > neighborWayPoint.transform.position.x)
                {
                    MarkWaypoint(o, CarWayPoint.Mark.right);
                    MarkWaypoint(neighborWayPoint, CarWayPoint.Mark.left);
                }
            }
            else
            {
                // Any other count, whether a lone point or a crowded spot, leaves the mark at
                // none, and LinkWaypoints then has no case for it, so the point gets no links.
                Debug.Log(string.Format("false, {0} nearest colliders in position {1}", nearestColliders.Length, o.transform.localPosition));
            }
        }
    }

    /// <summary>
    /// Writes the mark only while the point's mark is none, unless rewriteMarks is true, so the
    /// first mark written wins.
    /// </summary>
    private void MarkWaypoint(GameObject waypoint, CarWayPoint.Mark mark, bool rewriteMarks = false)
    {
        if (waypoint.GetComponent<CarWayPoint>().mark == CarWayPoint.Mark.none || rewriteMarks)
        {
            waypoint.GetComponent<CarWayPoint>().mark = mark;
        }
    }

    /// <summary>
    /// Adds one-way links from each marked point to any point its rays hit within 1.25 ×
    /// _roadLength (25 by default). Each mark casts two diagonal rays and one axis ray. A fallback
    /// axis ray is cast only when the axis ray missed and the point still has no links. A Unity
    /// raycast does not report a collider its origin lies inside, so a point never hits its own
    /// collider.
    /// </summary>
    private void LinkWaypoints()
    {
        foreach (GameObject o in _waypointList)
        {
            switch (o.GetComponent<CarWayPoint>().mark)
            {
                // Upper points reach toward −x: diagonals (−1,0,1) and (−1,0,−1), then left, with
                // back as the fallback.
                case CarWayPoint.Mark.upper:
                    RaycastHit hit = new RaycastHit();

                    Physics.Raycast(o.transform.position, new Vector3(-1f, 0f, 1f), out hit, _roadLength * 5f / 4, 16);
                    Collider neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }

                    Physics.Raycast(o.transform.position, new Vector3(-1f, 0f, -1f), out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }

                    Physics.Raycast(o.transform.position, Vector3.left, out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }
                    else if (o.GetComponent<CarWayPoint>().list_otm.Count == 0)
                    {
                        Physics.Raycast(o.transform.position, Vector3.back, out hit, _roadLength * 5f / 4, 16);
                        neighborWayPoint = hit.collider;
                        if (neighborWayPoint != null)
                        {
                            LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                        }
                    }
                    break;
                // Down points mirror upper toward +x: diagonals (1,0,±1), then right, with forward
                // as the fallback.
                case CarWayPoint.Mark.down:
                    hit = new RaycastHit();

                    Physics.Raycast(o.transform.position, new Vector3(1f, 0f, 1f), out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }

                    Physics.Raycast(o.transform.position, new Vector3(1f, 0f, -1f), out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }

                    Physics.Raycast(o.transform.position, Vector3.right, out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }
                    else if (o.GetComponent<CarWayPoint>().list_otm.Count == 0)
                    {
                        Physics.Raycast(o.transform.position, Vector3.forward, out hit, _roadLength * 5f / 4, 16);
                        neighborWayPoint = hit.collider;
                        if (neighborWayPoint != null)
                        {
                            LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                        }
                    }
                    break;
                // Left points reach toward −z: diagonals (±1,0,−1), then back, with right as the
                // fallback.
                case CarWayPoint.Mark.left:
                    hit = new RaycastHit();

                    Physics.Raycast(o.transform.position, new Vector3(-1f, 0, -1f), out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }

                    Physics.Raycast(o.transform.position, new Vector3(1, 0, -1f), out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }

                    Physics.Raycast(o.transform.position, Vector3.back, out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }
                    else if (o.GetComponent<CarWayPoint>().list_otm.Count == 0)
                    {
                        Physics.Raycast(o.transform.position, Vector3.right, out hit, _roadLength * 5f / 4, 16);
                        neighborWayPoint = hit.collider;
                        if (neighborWayPoint != null)
                        {
                            LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                        }
                    }
                    break;

                // Right points reach toward +z: diagonals (±1,0,1), then forward, with left as the
                // fallback.
                case CarWayPoint.Mark.right:
                    hit = new RaycastHit();

                    Physics.Raycast(o.transform.position, new Vector3(-1f, 0, 1f), out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }

                    Physics.Raycast(o.transform.position, new Vector3(1, 0, 1f), out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }

                    Physics.Raycast(o.transform.position, Vector3.forward, out hit, _roadLength * 5f / 4, 16);
                    neighborWayPoint = hit.collider;
                    if (neighborWayPoint != null)
                    {
                        LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                    }
                    else if (o.GetComponent<CarWayPoint>().list_otm.Count == 0)
                    {
                        Physics.Raycast(o.transform.position, Vector3.left, out hit, _roadLength * 5f / 4, 16);
                        neighborWayPoint = hit.collider;
                        if (neighborWayPoint != null)
                        {
                            LinkTwoWaypoints(o, neighborWayPoint.gameObject);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Called only after all raycasts and overlap tests for a set are done, since those find the
    /// points through these colliders; entries that were destroyed are skipped.
    /// </summary>
    private void RemoveColliders(List<GameObject> toRemove)
    {
        foreach (GameObject o in toRemove)
        {
            if(o != null)
            DestroyImmediate(o.GetComponent<Collider>());
        }
    }

    /// <summary>
    /// Without inverse, adds to into fromArray's links; with inverse, adds fromArray into to's
    /// links. The Contains check keeps each target at most once per list.
    /// </summary>
    private void LinkTwoWaypoints(GameObject fromArray, GameObject to, bool inverse = false)
    {
        if (!inverse)
        {
            if (!fromArray.GetComponent<CarWayPoint>().list_otm.Contains(to.GetComponent<CarWayPoint>()))
            {
                fromArray.GetComponent<CarWayPoint>().list_otm.Add(to.GetComponent<CarWayPoint>());
            }
        }
        else
        {
            if (!to.GetComponent<CarWayPoint>().list_otm.Contains(fromArray.GetComponent<CarWayPoint>()))
            {
                to.GetComponent<CarWayPoint>().list_otm.Add(fromArray.GetComponent<CarWayPoint>());
            }
        }
    }

    /// <summary>
    /// For each point with a single link whose target also has a single link, removes that target
    /// and links past it to whatever point a ray finds beyond it.
    /// </summary>
    private void ReductWayPoints()
    {
        foreach (GameObject o in _waypointList)
        {
            // Points destroyed by an earlier merge, in this pass or a previous one, compare equal
            // to null and are skipped.
            if (o != null)
            {
                // Iterates over a copy because the loop body assigns into o's link list.
                foreach (CarWayPoint anotherWayPoint in new List<CarWayPoint>(o.GetComponent<CarWayPoint>().list_otm))
                {
                    if (anotherWayPoint.list_otm.Count == 1 && o.GetComponent<CarWayPoint>().list_otm.Count == 1)
                    {
                        RaycastHit hit = new RaycastHit();
                        Vector3 directionToHit = anotherWayPoint.gameObject.transform.position - o.transform.position;
                    
                        if (directionToHit.z != 0 && directionToHit.x != 0)
                        {
                            // For a diagonal hop, the ray continues from the target in the same
                            // direction for the same distance. If it finds a point, o and every
                            // other point linked to the target are relinked to it and the target is
                            // destroyed.
                            if (Physics.Raycast(anotherWayPoint.gameObject.transform.position, anotherWayPoint.gameObject.transform.position - o.transform.position, out hit, (anotherWayPoint.gameObject.transform.position - o.transform.position).magnitude, 16))
                            {
                                CarWayPoint hitWayPoint = hit.collider.gameObject.GetComponent<CarWayPoint>();
                                int index = o.GetComponent<CarWayPoint>().list_otm.IndexOf(anotherWayPoint);

                                o.GetComponent<CarWayPoint>().list_otm[index] = hitWayPoint;
                                RelinkWayPoints(anotherWayPoint, hitWayPoint);
                                DestroyImmediate(anotherWayPoint.gameObject);
                            }
                        }
                        else
                        {
                            // Axis-aligned hops merge only if longer than _roadLength − 1.5 (18.5
                            // by default) and the target's own link is axis-aligned too; the ray
                            // then has a range of 10000. Example: o at x=0 links to a point at
                            // x=20, which links to x=40. A ray from 20 toward +x hits the point at
                            // 40 if nothing lies between, so o now links to 40 and the point at 20
                            // is destroyed.
                            if (directionToHit.magnitude > _roadLength - 1.5f)
                            {
                                Vector3 directionHitWayPoint = anotherWayPoint.list_otm[0].gameObject.transform.position - anotherWayPoint.transform.position;
                                if (directionHitWayPoint.z == 0 || directionHitWayPoint.x == 0)
                                {
                                    if (Physics.Raycast(anotherWayPoint.gameObject.transform.position, anotherWayPoint.gameObject.transform.position - o.transform.position, out hit, 10000f, 16))
                                    {
                                       CarWayPoint hitWayPoint = hit.collider.gameObject.GetComponent<CarWayPoint>();
                                        int index = o.GetComponent<CarWayPoint>().list_otm.IndexOf(anotherWayPoint);

                                        o.GetComponent<CarWayPoint>().list_otm[index] = hitWayPoint;
                                        RelinkWayPoints(anotherWayPoint, hitWayPoint);
                                        DestroyImmediate(anotherWayPoint.gameObject);
                                    }
                                }
                            }
                        }     
                    }
                }
            }
        }
    }

    /// <summary>
    /// Points every link to a reduced waypoint at the one that replaces it, so no link is left on a
    /// destroyed point.
    /// </summary>
    private void RelinkWayPoints(CarWayPoint reduced, CarWayPoint replacement)
    {
        foreach (GameObject o in _waypointList)
        {
            if (o != null)
            {
                // The caller has already repointed o's own link, so IndexOf finds nothing there,
                // and in every other list only the first match is replaced.
                int index = o.GetComponent<CarWayPoint>().list_otm.IndexOf(reduced);
                if (index >= 0)
                    o.GetComponent<CarWayPoint>().list_otm[index] = replacement;
            }
        }
    }

    private void RefreshWayPoints()
    {

    }

    /// <summary>
    /// Places spawn points at the midpoint of each sidewalk triangle's longest side: pedestrians
    /// for lengths between 14 and 23, and cars for lengths above 23. A length of exactly 23, or of
    /// 14 or less, places nothing.
    /// </summary>
    private void PlaceFootPassangerAndCarSpawnPoints()
    {
        _sidewalksMesh = _sideWalks.GetComponent<MeshFilter>().sharedMesh;
        _sidewalksMeshTriangles = new Triangle[_sidewalksMesh.triangles.Length / 3];

        for (int i = 0; i < _sidewalksMesh.triangles.Length / 3; i++)
        {
            _sidewalksMeshTriangles[i] = new Triangle(
                _sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[i * 3]]) + _sideWalks.transform.position,
                _sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[i * 3 + 1]]) + _sideWalks.transform.position,
                _sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[i * 3 + 2]]) + _sideWalks.transform.position
                );
        }

        _carSpawnPlacesList = new List<GameObject>();
        _footpassangersSpawnPointsList = new List<GameObject>();

        foreach(Triangle t in _sidewalksMeshTriangles)
        {
            if (t.MaxSide.sideLength > 14f && t.MaxSide.sideLength < 23f)
            {
                // This ray has no layer mask and stops 0.01 short of the midpoint. The surface
                // there is not hit, but a point already raised above the same midpoint is, so
                // triangles that share a longest side produce one point.
                if (!Physics.Raycast(t.MaxSide.firstPoint + (t.MaxSide.secondPoint - t.MaxSide.firstPoint) * 0.5f + Vector3.up * 1000f, Vector3.down, 999.99f))
                {
                    GameObject spawnedPeshehodPlace = Instantiate(_footpassangerSpawnPlacePrefab, t.MaxSide.firstPoint + (t.MaxSide.secondPoint - t.MaxSide.firstPoint) * 0.5f + 0.5f * Vector3.up * _footpassangerSpawnPlacePrefab.transform.lossyScale.x, Quaternion.identity);
                    spawnedPeshehodPlace.transform.SetParent(_footpassangerSpawnPointsContainer.transform);

                    spawnedPeshehodPlace.name = string.Format("footpassangerSpawnPoint{0}", spawnedPeshehodPlace.transform.localPosition);
                    _footpassangersSpawnPointsList.Add(spawnedPeshehodPlace);        
                }  
            }

            if (t.MaxSide.sideLength > 23f)
            {
                if (!Physics.Raycast(t.MaxSide.firstPoint + (t.MaxSide.secondPoint - t.MaxSide.firstPoint) * 0.5f + Vector3.up * 1000f, Vector3.down, 999.99f))
                {
                    GameObject spawnedCarSpawnPlace = Instantiate(_carSpawnPlacePrefab, t.MaxSide.firstPoint + (t.MaxSide.secondPoint - t.MaxSide.firstPoint) * 0.5f + 0.5f * Vector3.up * _carSpawnPlacePrefab.transform.lossyScale.y, Quaternion.identity);
                    spawnedCarSpawnPlace.transform.SetParent(_carPlacesContainer.transform);

                    spawnedCarSpawnPlace.name = string.Format("carSpawnPoint{0}", spawnedCarSpawnPlace.transform.localPosition);
                    _carSpawnPlacesList.Add(spawnedCarSpawnPlace);            
                }
            }
        }

        // Pedestrian colliders are removed first so the car thinning, which destroys the object of
        // any mask-16 collider in range, cannot find and delete them.
        RemoveColliders(_footpassangersSpawnPointsList);

        _carSpawnPlacesList = ReduceSpawnPoinCount(_carSpawnPlacesList, _carPlacesReductionScale);
        RemoveColliders(_carSpawnPlacesList);
        foreach(GameObject o in _footpassangersSpawnPointsList)
        {
            o.AddComponent<BoxCollider>();
        }
        _footpassangersSpawnPointsList = ReduceSpawnPoinCount(_footpassangersSpawnPointsList, _footpassangerSpawnPointsReductionScale);
        RemoveColliders(_footpassangersSpawnPointsList);
    }

    /// <summary>
    /// Thins points in list order: each surviving point destroys every other object whose mask-16
    /// collider lies within reduceRadius and is then kept. Example with radius 20 and small
    /// colliders at 0, 15 and 30 on a line: the point at 0 destroys the one at 15, which is then
    /// skipped as null, and the one at 30, out of reach, is kept.
    /// </summary>
    private List<GameObject> ReduceSpawnPoinCount(List<GameObject> initialSpawnPointList, float reduceRadius)
    {
        List<GameObject> returnList = new List<GameObject>();

        for (int i = 0; i < initialSpawnPointList.Count; i++)
        {
            if (initialSpawnPointList[i] != null)
            {
                Collider[] nearestColliders = Physics.OverlapSphere(initialSpawnPointList[i].transform.position, reduceRadius, 16);

                foreach (Collider c in nearestColliders)
                {
                    // Only the point's own collider is spared; any object with a matching collider
                    // is destroyed, whether or not it is in this list.
                    if (!c.Equals(initialSpawnPointList[i].GetComponent<Collider>()))
                    {
                        DestroyImmediate(c.gameObject);
                    }
                }

                returnList.Add(initialSpawnPointList[i]);
            }
        }

        return returnList;
    }

    /// <summary>
    /// Holds the sides a→b, b→c and c→a, and finds the shortest and longest side once, in the
    /// constructor.
    /// </summary>
    private class Triangle
    {
        public Vector3[] verticies = new Vector3[3];
        private Side[] _sides = new Side[3];
        private Side _minSide;
        private Side _maxSide;

        public Triangle(Vector3 a, Vector3 b, Vector3 c)
        {
            verticies = new Vector3[] { a, b, c };
            _sides[0] = new Side(a, b);
            _sides[1] = new Side(b, c);
            _sides[2] = new Side(c, a);

            _minSide = FindMinSide(_sides);
            _maxSide = FindMaxSide(_sides);
        }

        /// <summary>
        /// The strict comparison keeps the earliest side on ties: for lengths 10, 10 and 14, the
        /// minimum is a→b.
        /// </summary>
        private Side FindMinSide(params Side[] sides)
        {
            Side min = sides[0];
            foreach(Side s in sides)
            {
                if(s < min)
                {
                    min = s;
                }
            }

            return min;
        }

        /// <summary>
        /// The strict comparison keeps the earliest side on ties: for lengths 14, 10 and 14, the
        /// maximum is a→b.
        /// </summary>
        private Side FindMaxSide(params Side[] sides)
        {
            Side max = sides[0];
            foreach (Side s in sides)
            {
                if (s > max)
                {
                    max = s;
                }
            }

            return max;
        }

        public Side MinSide
        {
            get
            {
                return _minSide;
            }
        }

        public Side MaxSide
        {
            get
            {
                return _maxSide;
            }
        }


        /// <summary>
        /// Holds an edge and its length, computed once in the constructor. Changing the public
        /// points later does not update sideLength, which the comparison operators use.
        /// </summary>
        public class Side
        {
            public Vector3 firstPoint = Vector3.zero;
            public Vector3 secondPoint = Vector3.zero;
            public float sideLength;

            public Side(Vector3 firstPoint, Vector3 secondPoint)
            {
                this.firstPoint = firstPoint;
                this.secondPoint = secondPoint;
                sideLength = (firstPoint - secondPoint).magnitude;
            }

            public static bool operator <(Side side1, Side side2)
            {
                return side1.sideLength < side2.sideLength ? true : false;
            }

            public static bool operator >(Side side1, Side side2)
            {
                return side1.sideLength > side2.sideLength ? true : false;
            }
        }
    }
}
