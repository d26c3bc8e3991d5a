/*
 * Orbits the camera around its parent object from Input System callbacks and keeps it aimed just
 * above that parent. Awake creates the input wrapper and subscribes both handlers, and OnEnable
 * and OnDisable then switch the control map on and off. Move input turns the camera sideways
 * around the parent. Zoom input changes the field of view by one degree per callback, within
 * minFOV to maxFOV. Update re-aims the camera every frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CameraControllerScript : MonoBehaviour
{
    //playerInput
    CameraInput cameraInput;
    Vector2 currentMovementInput;
    Vector2 currentZoomInput;
    bool isMoving;
    float rotationX;
    float rotationY;
    /// <summary>
    /// The orbit centre is the camera's parent, so the camera must be parented or the handlers and
    /// Update have nothing to work with.
    /// </summary>
    Transform target;

    //public vars
    public float sensitivity = 5f;
    public float smoothFactor = 0.5f;

    public float maxFOV = 70;
    public float minFOV = 30;
    private void Awake()
    {
        cameraInput = new CameraInput();

        target = this.transform.parent;

        // Subscribing to started, performed and canceled means a callback also runs on release,
        // reading a zero vector.
        cameraInput.CameraControls.Move.started += onMovementInput;
        cameraInput.CameraControls.Move.performed += onMovementInput;
        cameraInput.CameraControls.Move.canceled += onMovementInput;

        cameraInput.CameraControls.Zoom.started += onZoomInput;
        cameraInput.CameraControls.Zoom.performed += onZoomInput;
        cameraInput.CameraControls.Zoom.canceled += onZoomInput;
    }

    void onZoomInput(InputAction.CallbackContext context)
    {
        currentZoomInput = context.ReadValue<Vector2>();
        Vector3 initialPosition = this.transform.localPosition;

        // Negative y widens the view: at 69 it steps to 70, and at 70 it stays.
        if (currentZoomInput.y < 0)
        {   

            if (this.GetComponent<Camera>().fieldOfView < maxFOV)
            {
                this.GetComponent<Camera>().fieldOfView++;
            }
           
           
        }
        // Positive y narrows the view one degree at a time, stopping at minFOV.
        if (currentZoomInput.y > 0) {

           if (this.GetComponent<Camera>().fieldOfView > minFOV)
            {
                this.GetComponent<Camera>().fieldOfView--;
            }
        }
        


        this.transform.localPosition = initialPosition;
    }



    void onMovementInput(InputAction.CallbackContext context)
    {
        currentMovementInput = context.ReadValue<Vector2>();
        isMoving = currentMovementInput.x != 0 || currentMovementInput.y != 0;
        // Rotation happens only when a callback fires, not every frame, and it is scaled by the
        // frame time of that moment. Only the horizontal angle is applied, about world up through
        // the parent's position.
        rotationX = currentMovementInput.x * sensitivity * Time.deltaTime;
        rotationY = currentMovementInput.y * sensitivity * Time.deltaTime;


        this.transform.RotateAround(target.position, Vector3.up, rotationX);  
       
    }

    private void OnEnable()
    {
        cameraInput.CameraControls.Enable();
    }
    private void OnDisable()
    {
        cameraInput.CameraControls.Disable();
    }
    private void Update()
    {
        Vector3 targetPosition = target.position;
        // Aims 1.7 units above the parent's pivot rather than at the pivot itself.
        targetPosition.y += 1.7f;
        this.transform.LookAt(targetPosition);

    }
}
