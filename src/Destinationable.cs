/*
 * Empty marker component whose transform SetDestination uses as an enemy navigation target.
 */
using UnityEngine;

public class Destinationable : MonoBehaviour
{
}
