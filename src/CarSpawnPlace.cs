using UnityEngine;

// Метка точки появления машины
public class CarSpawnPlace : MonoBehaviour
{
}
