using UnityEngine;

/// <summary>
/// The map marker of the object it sits on. It points at that object until a script sets another
/// target.
/// </summary>
public class IndicateObjOnMap : MonoBehaviour
{
    [System.Serializable]
    public class MapMark
    {
        public Transform target;
    }

    public MapMark Mark;

    void Awake()
    {
        Mark = new MapMark();
        Mark.target = transform;
    }
}
