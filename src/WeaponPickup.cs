using UnityEngine;

/// <summary>
/// Lies in the world on the item pickup layer; picking it up puts a copy of weapon in the hand.
/// </summary>
public class WeaponPickup : MonoBehaviour
{
    public WeaponScript weapon;
}
