/*
 * Drives one enemy. It stays still until enableFollowing starts its NavMeshAgent, then chases the
 * tagged player each frame and deals timed damage within attackDistance. Awake picks a random
 * stand-up animation variant, and Start caches the animator parameter hashes and finds the player.
 * TakeDamage leads to Die, which plays the death trigger and removes the object after five
 * seconds. playerDead freezes the enemy for good, and touching a structure or water trigger
 * destroys it at once.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour
{

     
    Animator animator;


    int standUpKindHash;
    int walkKindHash;
    int isCloseEnoughHash;
    int enemyDeadHash;
    int playerDeadHash;

    int randomStandUp;
    int randomWalk;

    NavMeshAgent navMeshAgent;
    GameObject target;

    public int maxHealth = 100;
    int currentHealth;

	public float attackDistance = 0.5f;
    public float attackInterval = 1.0f;
    public int attackDamage = 30;
    public Transform attackPoint;
    public LayerMask playerLayers;
    float nextAttack;

    bool isPlayerDead = false;

    void Awake()
    {
        // Next(0,2) returns 0 or 1 because the upper bound is exclusive, and Start turns it into
        // the StandUpKind bool.
        randomStandUp = new System.Random().Next(0,2);
        randomWalk = 1;
        navMeshAgent = GetComponent<NavMeshAgent>();
    }

    // Start is called before the first frame update
    void Start()
    {
       
        animator = GetComponent<Animator>();

        standUpKindHash = Animator.StringToHash("StandUpKind");
        animator.SetBool(standUpKindHash, Convert.ToBoolean(randomStandUp));

        isCloseEnoughHash = Animator.StringToHash("isCloseEnough");
        enemyDeadHash = Animator.StringToHash("enemyDead");
        walkKindHash = Animator.StringToHash("walkKind");
        playerDeadHash = Animator.StringToHash("playerDead");
        animator.SetBool(walkKindHash, Convert.ToBoolean(randomWalk));

        // The agent starts stopped and does not move until enableFollowing is called.
        navMeshAgent.isStopped = true;
        currentHealth = maxHealth;
        target = GameObject.FindWithTag("Player");
    }

    void OnTriggerStay(Collider other)
    {
        // Staying inside any of these tagged triggers destroys the enemy immediately, without the
        // death animation.
        if (other.CompareTag("ExtrudedStructure") || other.CompareTag("ModeledStructure") || other.CompareTag("AreaWater"))
        {
            animator.enabled = false;
            navMeshAgent.enabled = false;
            Destroy(gameObject);
            Debug.Log("enemy destroyed");

        }
    }

    public void enableFollowing()
    {
        // Once playerDead has run, this does nothing.
        if (!isPlayerDead)
        {
            navMeshAgent.isStopped = false;
            
        } 

    }

    public void TakeDamage(int damage)
    {
        // Starting from 100 health, hits of 30 leave 70, 40 and 10, and the fourth hit reaches -20
        // and calls Die.
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        navMeshAgent.isStopped = true;
        animator.SetTrigger(enemyDeadHash);

        // With its collider and collision detection off, the corpse neither blocks nor gets hit
        // while the animation plays.
        GetComponent<Collider>().enabled = false;
        GetComponent<Rigidbody>().detectCollisions = false;

        Destroy(gameObject, 5.0f);
    }

    public void playerDead()
    {
        
        animator.SetTrigger(playerDeadHash);
        GetComponent<Collider>().enabled = false;
        GetComponent<Rigidbody>().detectCollisions = false;
        isPlayerDead = true;
        navMeshAgent.isStopped = true;
        // Disabling the agent and setting isPlayerDead keeps Update from setting a destination
        // afterwards.
        navMeshAgent.enabled = false;

    }

    void Attack()
    {
        // isCloseEnough, stored in the animator, also acts as an attack-in-progress flag: a new
        // attack starts only while it is false.
        bool isCloseEnough = animator.GetBool(isCloseEnoughHash);
        float distanceToPlayer = Vector3.Distance(transform.position, target.transform.position);


        // With attackInterval 1.0, an attack at time 3.2 sets nextAttack to 4.2, so the next hit
        // needs a later time as well as a cleared flag.
        if (Time.time > nextAttack && !isCloseEnough && distanceToPlayer < attackDistance)
        {
            nextAttack = Time.time + attackInterval;

            // Every collider on playerLayers inside the sphere around attackPoint takes damage,
            // and each one must carry a PlayerAttack component.
            Collider[] hitPlayers = Physics.OverlapSphere(attackPoint.position, attackDistance, playerLayers);
            foreach (Collider player in hitPlayers)
            {
                player.GetComponent<PlayerAttack>().TakeDamage(attackDamage);
            }

            animator.SetBool(isCloseEnoughHash, true);

            if (!isPlayerDead)
            {
                navMeshAgent.isStopped = true;
            }

            


        }

        // The flag clears only after the player gets farther than attackDistance. That restarts
        // the chase and allows the next attack, so a player who stays close is hit once.
        if (isCloseEnough && distanceToPlayer > attackDistance)
        {
            animator.SetBool(isCloseEnoughHash, false);
            navMeshAgent.isStopped = false;
        }
    }

    
    void Update()
    {
        if (!isPlayerDead)
        {
            // The destination is refreshed every frame while the player lives.
            navMeshAgent.destination = target.transform.position;
            Attack();
        }
        
    }
}
