// Stand-in for the Unity engine's input system: the start program presses keys and buttons for one
// frame and moves the pointer.
namespace UnityEngine.InputSystem
{
    public class ButtonControl
    {
        public bool wasPressedThisFrame;
    }

    public class Vector2Control
    {
        public Vector2 value;
        public Vector2 ReadValue() { return value; }
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public readonly ButtonControl escapeKey = new ButtonControl();
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public readonly ButtonControl leftButton = new ButtonControl(), rightButton = new ButtonControl();
        // Starts at the screen's centre.
        public readonly Vector2Control position = new Vector2Control { value = new Vector2(960, 540) };
    }
}
