// Stand-in for the touch screen as UnityEngine.Input reports it (the mouse's first button is the
// finger): the console player puts the finger down at a screen point, moves it and lifts it, for
// the doll house, which reads Input.mousePosition and GetMouseButton/Down/Up. Down and up last one
// frame (Engine.Frame clears them).
namespace UnityEngine
{
    public static partial class Input
    {
        /// <summary>The finger at this screen point: put down this frame, held since, or lifted this frame.</summary>
        public static void Finger(Vector3 position, bool down, bool up)
        {
            mouse = position;
            if (down)
            {
                buttonDown = true;
                buttonHeld = true;
            }
            if (up)
            {
                buttonUp = true;
                buttonHeld = false;
            }
        }
    }
}
