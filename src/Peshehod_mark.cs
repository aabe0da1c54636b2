using UnityEngine;

// Метка точки появления пешехода
public class Peshehod_mark : MonoBehaviour
{
}
