// Stand-in for FingerGestures' gesture data: what a recognizer hands with its OnSwipe, OnPinch and
// OnTwist messages. The game reads these members; whatever recognizes gestures fills them in.
using UnityEngine;

/// <summary>The phase of a gesture that lasts over several frames.</summary>
public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended
}

public partial class Gesture
{
}

/// <summary>A gesture lasting over several frames, such as a pinch or a twist.</summary>
public partial class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
}

public partial class SwipeGesture : Gesture
{
    /// <summary>The swipe's movement, in screen pixels.</summary>
    public Vector2 Move { get; set; }

    /// <summary>The swipe's speed, in screen pixels a second.</summary>
    public float Velocity { get; set; }

    public FingerGestures.SwipeDirection Direction { get; set; }
}

public partial class PinchGesture : ContinuousGesture
{
    /// <summary>The distance between the two fingers, in screen pixels.</summary>
    public float Gap { get; set; }

    /// <summary>How much the gap changed since the last update.</summary>
    public float Delta { get; set; }
}

public partial class TwistGesture : ContinuousGesture
{
    /// <summary>The rotation since the last update, in degrees.</summary>
    public float DeltaRotation { get; set; }

    /// <summary>The rotation since the twist started, in degrees.</summary>
    public float TotalRotation { get; set; }
}
