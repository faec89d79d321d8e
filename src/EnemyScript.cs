/*
 * Enemy that walks a NavMeshAgent toward a target and strikes the GameManager's tree when within 4
 * units. It drops a nutrition object on death. Each Update checks the range, and an attack starts
 * a coroutine that halts the agent for one second before it resumes. The player's damage arrives
 * through TakeHealth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class EnemyScript : MonoBehaviour
{
    // Navigation
    NavMeshAgent enemyNavMeshAgent;

    // Combat
    [SerializeField] public float speed = 10;
    public int Health = 100;
    public bool isDead = true;

    [SerializeField] public Transform hitOrigin;
    [SerializeField] public int damage = 5;
    [SerializeField] public float attackDelay = 3;

    [SerializeField] public float enemySwingSize;
    float lastAttackTime;

    [SerializeField] public LayerMask playerLayer;
    [SerializeField] public Animator enemyAnimations;

    public GameObject nutritions;
    public GameObject hitEffect;
    public AudioClip deathSFX;

    private void Awake()
    {
        enemyNavMeshAgent = GetComponent<NavMeshAgent>();
    }
    void Update()
    {
        CollisionDetection();
    }
    public void SetDestination(Destinationable _destination)
    {
        enemyNavMeshAgent.destination = _destination.transform.position;
    }

    /// <summary>
    /// Damage at or above the remaining health kills: with Health 4 and _amount 5, 4 - 5 &lt;= 0,
    /// so health is zeroed, the drop spawns, the death clip plays and the object is destroyed.
    /// </summary>
    public virtual void TakeHealth(int _amount)
    {

        // The hit effect spawns on every call, lethal or not, and is removed after 3 seconds.
        GameObject hitParticle = Instantiate(hitEffect, transform.position, Quaternion.identity);
        Destroy(hitParticle, 3f);
        if (Health - _amount <= 0)
        {
            Health = 0;
            Instantiate(nutritions, transform.position, Quaternion.identity);
            AudioManager.instance.PlaySFX(deathSFX);
            Destroy(gameObject);
        }
        else
        {
            Health -= _amount;

        }
    }

    public virtual void CollisionDetection()
    {
        // Looked up every frame; the tree's position is taken from the GameManager object's
        // transform.
        GameManager game = FindObjectOfType<GameManager>();
        if (Mathf.Abs(Vector3.Distance(transform.position, game.transform.position)) <= 4)
        {
            // Attacks are rate-limited by fixed time. With lastAttackTime 10 and attackDelay 3,
            // the next strike lands only once Time.fixedTime passes 13.
            if (lastAttackTime + attackDelay < Time.fixedTime)
            {
                lastAttackTime = Time.fixedTime;
                game.TreeTakeDamage(damage);
                StartCoroutine(PauseNavMeshDestination());
            }
        }
    }
    /// <summary>
    /// Stops the agent and plays the attack, then resumes toward the saved destination after 1 second.
    /// </summary>
    IEnumerator PauseNavMeshDestination()
    {
        Vector3 destination = enemyNavMeshAgent.destination;
        enemyNavMeshAgent.isStopped = true;
        enemyAnimations.SetTrigger("Attack");
        yield return new WaitForSeconds(1);
        enemyNavMeshAgent.destination = destination;
        enemyNavMeshAgent.isStopped = false;
    }
}
