/*
 * Enemy type that adds nothing and behaves exactly like EnemyScript.
 */
using UnityEngine;

public class SmallAxeman : EnemyScript
{
}
