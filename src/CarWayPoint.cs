using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point of the traffic network. mark is its lane, list_otm the points a car may drive on to.
/// </summary>
public class CarWayPoint : MonoBehaviour
{
    public enum Mark
    {
        none,
        upper,
        down,
        left,
        right,
    }

    public Mark mark;
    public List<CarWayPoint> list_otm = new List<CarWayPoint>();
}
