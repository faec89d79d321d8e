using UnityEngine;

/// <summary>
/// Base class of items that the player can hold.
/// </summary>
public class ItemScript : MonoBehaviour
{
}
