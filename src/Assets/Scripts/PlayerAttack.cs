/*
 * Handles the player's melee attack and health. An accepted attack damages every collider on
 * enemyLayers within attackRange of attackPoint; TakeDamage lowers health and, at zero or below,
 * Die stops movement and tells the game controller the player died and to fade out.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerAttack : MonoBehaviour
{
    PlayerInput playerInput;

    public int maxHealth = 100;
    int currentHealth;

    public float attackRange = 1.0f;
    public float attackInterval = 0.5f;
    public int attackDamage = 40;
    public Transform attackPoint;
    public LayerMask enemyLayers;
    float nextAttack;

    private void Awake()
    {
        playerInput = new PlayerInput();
        playerInput.CharacterControls.Attack.performed += onAttackInput;
    }

    void Start()
    {
        currentHealth = maxHealth;
    }

    void onAttackInput(InputAction.CallbackContext context)
    {
        // Cooldown: an attack at t = 1.0 sets the next allowed time to 1.5, so input at 1.3 is
        // ignored.
        if (Time.time < nextAttack)
        {
            return;
        }
        nextAttack = Time.time + attackInterval;

        Collider[] hitEnemies = Physics.OverlapSphere(attackPoint.position, attackRange, enemyLayers);
        foreach (Collider enemy in hitEnemies)
        {
            // Every collider on enemyLayers must carry an EnemyController.
            enemy.GetComponent<EnemyController>().TakeDamage(attackDamage);
        }
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;
        Debug.Log("player health " + currentHealth);
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        GetComponent<MovementAndAnimationPlayerController>().DisableMovement();

        // Needs an active object tagged GameController.
        GameControllerScript gameController = GameObject.FindWithTag("GameController").GetComponent<GameControllerScript>();
        gameController.playerDead();
        gameController.CallFadeOut();
    }

    private void OnEnable()
    {
        playerInput.CharacterControls.Enable();
    }
    private void OnDisable()
    {
        playerInput.CharacterControls.Disable();
    }
}
