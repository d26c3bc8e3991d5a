/*
 * Groups the two camera actions, mouse movement and scroll wheel, so a caller can enable or
 * disable both with one call.
 */
using UnityEngine.InputSystem;

public class CameraInput
{
    public CameraControlsActions CameraControls = new CameraControlsActions();

    public class CameraControlsActions
    {
        public InputAction Move = new InputAction("<Mouse>/delta");
        public InputAction Zoom = new InputAction("<Mouse>/scroll");

        public void Enable() { Move.Enable(); Zoom.Enable(); }
        public void Disable() { Move.Disable(); Zoom.Disable(); }
    }
}
