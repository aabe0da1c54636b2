using UnityEngine;

/// <summary>
/// An NPC that walks to the point it follows, or chases the target it attacks.
/// </summary>
public class AICharacter : MonoBehaviour
{
    public float speed = 3;

    Vector3 point;
    Transform target;

    void Awake()
    {
        point = transform.position;
    }

    public void Follow(Vector3 point)
    {
        this.point = point;
    }

    public void Attack(Transform target)
    {
        this.target = target;
    }

    void Update()
    {
        if (target)
            point = target.position;
        transform.position = Vector3.MoveTowards(transform.position, point, speed * Time.deltaTime);
    }
}
