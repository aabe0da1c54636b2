// Stand-in for the car controller asset (RCC_*), which no registry serves: only the members that
// the scripts call, written from those calls. The AI drives the car's Rigidbody from waypoint to
// waypoint along the CarWayPoint links.
using System.Collections;
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public bool engineRunning;

    // The engine runs from the next frame on.
    public IEnumerator StartEngine()
    {
        yield return null;
        engineRunning = true;
    }
}

public class RCC_AICarController : MonoBehaviour
{
    public bool limitSpeed;
    public float maximumSpeed;         // km/h
    public float nextWaypointPassRadius;
    public float sideRayLength;
    public float tightRayLength;
    public float wideRayLength;
    const float acceleration = 5;      // m/s each second

    Transform target;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    void FixedUpdate()
    {
        RCC_CarControllerV3 car = GetComponent<RCC_CarControllerV3>();
        Rigidbody body = GetComponent<Rigidbody>();
        if (!target || !car.engineRunning || !car.canControl)
            return;

        Vector3 toTarget = target.position - transform.position;
        toTarget.y = 0;
        if (toTarget.magnitude < nextWaypointPassRadius)
        {
            CarWayPoint waypoint = target.GetComponent<CarWayPoint>();
            if (waypoint == null || waypoint.list_otm.Count == 0)
            {
                body.velocity = Vector3.zero;
                return;
            }
            target = waypoint.list_otm[Random.Range(0, waypoint.list_otm.Count)].transform;
            toTarget = target.position - transform.position;
            toTarget.y = 0;
        }

        float speed = body.velocity.magnitude + acceleration * Time.deltaTime;
        if (limitSpeed)
            speed = System.Math.Min(speed, maximumSpeed / 3.6f);
        transform.LookAt(transform.position + toTarget);
        body.velocity = toTarget.normalized * speed;
    }
}
