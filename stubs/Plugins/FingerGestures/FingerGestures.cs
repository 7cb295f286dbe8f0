// Stand-in for FingerGestures' main component (FingerGestures) and its swipe directions. There is
// no touch screen here; the gesture data classes are in Gestures.cs.
using UnityEngine;

public partial class FingerGestures : MonoBehaviour
{
    /// <summary>The direction a swipe went.</summary>
    public enum SwipeDirection
    {
        Right = 1,
        Left = 2
    }
}
