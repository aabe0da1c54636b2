/*
 * Awake stores this component in the static Instance, beside the player's userPanel.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
    public static GameMenu Instance;

    public GameObject userPanel; // панель интерфейса игрока

    void Awake()
    {
        Instance = this;
    }
}
