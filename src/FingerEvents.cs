/*
 * Handles FingerGestures pinch, twist and swipe events for the doll house camera. A pinch changes
 * ctm.distance to zoom, but only in either doll house view and only when
 * MainDollHouseView.GuiderScale allows it. A twist orbits ctm and rc in the main view.
 */
using UnityEngine;

public class FingerEvents : MonoBehaviour
{

    public CameraTouchMove ctm;
    public RotateCramera rc;
    private float gap, total, rotDelta, disDelta;
    private int i;
    /// <summary>
    /// Converts a change in pinch gap into camera distance. A gap growth of 40 shortens
    /// ctm.distance by 1.
    /// </summary>
    private float factor = -0.025f;
    public UILabel dis, rot;

    private void OnPinch(PinchGesture gesture)
    {
        if (!CameraTouchMove.Instance.GetCurViewIsDollHouse() && !CameraTouchMove.Instance.GetCurViewIsDollHouseMain())
        {
            return;
        }
        if(!MainDollHouseView.GuiderScale)
        {
            return;
        }
        bool b = CameraTouchMove.Instance.GetCurViewIsDollHouse();
        // Clears CameraTouchMove's moveCarmera flag on every pinch that passes the checks above.
        CameraTouchMove.Instance.moveCarmera = false;
        ContinuousGesturePhase phase = gesture.Phase;
        gap = gesture.Gap;
        float delta = gesture.Delta;
        disDelta = delta;
        if (ctm != null)
        {
            MainDollHouseView.IsGuiderScale = true;
            ctm.distance += delta * factor;
            // The scale button is only updated in the doll house view, not the main one. The
            // control position is refreshed even when ctm is null.
            if(b)
            {
                DollHouseView.Instance.UpdateScaleButton();
            }
        }
        DollHouseView.UpdateControlPostionWithScaleHouse();
    }

    private void OnTwist(TwistGesture gesture)
    {

        // Only the main view with GuiderRotate off returns early. Other views pass this check but
        // change nothing, since the block below also needs the main view.
        if (CameraTouchMove.Instance.GetCurViewIsDollHouseMain() && !MainDollHouseView.GuiderRotate)
        {
            return;
        }
        ContinuousGesturePhase phase = gesture.Phase;
        float deltaRotation = gesture.DeltaRotation;
        total = gesture.TotalRotation;
        rotDelta = deltaRotation;
        if (ctm != null && CameraTouchMove.Instance.GetCurViewIsDollHouseMain())
        {
            // Each degree of twist turns both ctm.x and rc.x by 2.4. For example, 10 degrees adds
            // 24.
            ctm.x += deltaRotation * 2.4f;
            if (rc != null)
            {
                rc.x += deltaRotation * 2.4f;
            }
            MainDollHouseView.IsGuiderRotate = true;
        }
    }

    private void OnSwipe(SwipeGesture gesture)
    {
        Vector2 move = gesture.Move;
        float velocity = gesture.Velocity;
        FingerGestures.SwipeDirection direction = gesture.Direction;
        if (CameraTouchMove.Instance.GetCurViewIsDollHouseMain())
        {
        }
    }
}
