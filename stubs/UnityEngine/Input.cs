// Stand-in for Unity's Input System: actions with started/performed/canceled, pressed by name from the
// start (the gamepad stand-in).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        static readonly List<InputAction> enabled = new List<InputAction>();

        public string name;
        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name) { this.name = name; }

        public void Enable()
        {
            if (!enabled.Contains(this)) enabled.Add(this);
        }

        public void Disable() => enabled.Remove(this);

        // ボタンを押して離す
        public static void Press(string name)
        {
            // Press raises started, performed and canceled together, while Unity raises canceled
            // on release.
            foreach (InputAction a in Enabled(name))
            {
                Engine.Try(() => a.started?.Invoke(default));
                Engine.Try(() => a.performed?.Invoke(default));
                Engine.Try(() => a.canceled?.Invoke(default));
            }
        }

        // スティックを倒したままにする。0で離す
        public static void Hold(string name, Vector2 value)
        {
            foreach (InputAction a in Enabled(name))
            {
                CallbackContext context = new CallbackContext { value = value };
                Engine.Try(() => (value.x == 0 && value.y == 0 ? a.canceled : a.performed)?.Invoke(context));
            }
        }

        static InputAction[] Enabled(string name) => enabled.Where(a => a.name == name).ToArray();

        public struct CallbackContext
        {
            internal Vector2 value;

            public T ReadValue<T>() where T : struct => (T)(object)value;
        }
    }
}
