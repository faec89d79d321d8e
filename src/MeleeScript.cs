/*
 * Weapon that damages every enemy-layer collider inside a box placed at the inherited origin.
 */
using UnityEngine;

public class MeleeScript : WeaponScript
{
    [Header("Combat")]
    [SerializeField] Vector3 swingSize = Vector3.one;
    [SerializeField] int meleeDamage = 3;
    [SerializeField] LayerMask enemyLayer;

    public override void Use()
    {
        // OverlapBox takes half extents, so the default Vector3.one covers a 2x2x2 box turned with
        // origin. Each collider it hits must carry EnemyScript.
        foreach (Collider collider in Physics.OverlapBox(origin.position, swingSize, origin.rotation, enemyLayer))
        {
            collider.GetComponent<EnemyScript>().TakeHealth(meleeDamage);
            Debug.Log("Melee Hit!");
        }
    }
}
