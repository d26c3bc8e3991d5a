/*
 * Moves the player over the ground plane from a two-axis input and keeps the animator's walking
 * flag in step. Input callbacks only store the latest vector; Update applies it each frame unless
 * DisableMovement has turned movement off, and Start locks the cursor, which UnlockCursor frees.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MovementAndAnimationPlayerController : MonoBehaviour
{
    PlayerInput playerInput;
    Animator animator;
    Vector2 currentMovementInput;
    bool canMove = true;
    int isWalkingHash;

    public float speed = 5f;

    private void Awake()
    {
        playerInput = new PlayerInput();
        animator = GetComponent<Animator>();
        isWalkingHash = Animator.StringToHash("isWalking");

        // Handling all three phases lets a release write the zero vector, which ends walking.
        playerInput.CharacterControls.Move.started += onMovementInput;
        playerInput.CharacterControls.Move.performed += onMovementInput;
        playerInput.CharacterControls.Move.canceled += onMovementInput;
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void onMovementInput(InputAction.CallbackContext context)
    {
        currentMovementInput = context.ReadValue<Vector2>();
    }

    public void DisableMovement()
    {
        canMove = false;
    }

    public void EnableMovement()
    {
        canMove = true;
    }

    public void UnlockCursor()
    {
        Cursor.lockState = CursorLockMode.None;
    }

    private void OnEnable()
    {
        playerInput.CharacterControls.Enable();
    }
    private void OnDisable()
    {
        playerInput.CharacterControls.Disable();
    }
    private void Update()
    {
        bool isWalking = canMove && (currentMovementInput.x != 0 || currentMovementInput.y != 0);
        animator.SetBool(isWalkingHash, isWalking);

        if (isWalking)
        {
            // Input y drives world z; at speed 5 and 1/30 s frames, input (1, 0) moves 1/6 unit
            // per frame.
            Vector3 movement = new Vector3(currentMovementInput.x, 0, currentMovementInput.y);
            transform.position += movement * speed * Time.deltaTime;
        }
    }
}
