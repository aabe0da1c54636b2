using UnityEngine;

/// <summary>
/// The player's counts of each weapon.
/// </summary>
public class CharParameters : MonoBehaviour
{
    public static CharParameters inst;

    public int InventarAk47;
    public int InventarDEgal;
    public int InventarKnife;
    public int InventarRPG;
    public int InventarShotgun;

    void Awake()
    {
        inst = this;
    }
}
