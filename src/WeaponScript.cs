/*
 * Base for usable weapons: subclasses override Use, origin locates their hit area, and the base
 * Use only logs an error.
 */
using UnityEngine;

public class WeaponScript : ItemScript
{
    public Transform origin;
    public virtual void Use()
    {
        Debug.LogError("No item inheritence!");
    }
}
