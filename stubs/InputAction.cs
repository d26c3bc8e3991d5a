// Stand-in for Unity's UnityEngine.InputSystem: the host feeds controls to the enabled actions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem;

public class InputAction
{
    public struct CallbackContext
    {
        internal Vector2 value;
        public T ReadValue<T>() => (T)(object)value;
    }

    static readonly List<InputAction> live = new();
    readonly string path;
    public event Action<CallbackContext> started, performed, canceled;
    public InputAction(string binding) => path = binding;
    /// <summary>
    /// Enabling twice lists the action twice, so callbacks fire twice; Unity ignores a repeated
    /// Enable.
    /// </summary>
    public void Enable() => live.Add(this);
    public void Disable() => live.Remove(this);

    public static void Feed(string path, Vector2 value)
    {
        var context = new CallbackContext { value = value };
        bool pressed = value.x != 0 || value.y != 0;
        foreach (var action in live.Where(a => a.path == path).ToList())
        {
            if (pressed) action.started?.Invoke(context);
            (pressed ? action.performed : action.canceled)?.Invoke(context);
        }
    }
}
