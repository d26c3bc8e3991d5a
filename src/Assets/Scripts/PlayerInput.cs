/*
 * Groups the character actions, keyboard movement and left mouse attack, so a behaviour can enable
 * or disable both together.
 */
using UnityEngine.InputSystem;

public class PlayerInput
{
    public CharacterControlsActions CharacterControls = new CharacterControlsActions();

    public class CharacterControlsActions
    {
        public InputAction Move = new InputAction("<Keyboard>/wasd");
        public InputAction Attack = new InputAction("<Mouse>/leftButton");

        public void Enable() { Move.Enable(); Attack.Enable(); }
        public void Disable() { Move.Disable(); Attack.Disable(); }
    }
}
