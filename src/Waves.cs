using UnityEngine;

/// <summary>
/// One wave: the enemy prefabs it spawns, in order.
/// </summary>
[System.Serializable]
public class Waves
{
    public GameObject[] enemies;
}
