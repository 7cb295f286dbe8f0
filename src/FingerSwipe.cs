/// <summary>
/// Turns swipes into map page changes only while mapSelect's controller is the current UI. A right
/// swipe pages left when the current section is above 1; a left swipe pages right when
/// mapSelect.CanRight allows it.
/// </summary>
public class FingerSwipe : UnityEngine.MonoBehaviour
{
    public MapSelect mapSelect;

    void OnSwipe(SwipeGesture gesture)
    {
        if (UIManager.instance.getCurrUIController() == mapSelect.controller)
        {
            FingerGestures.SwipeDirection swipeDirection = gesture.Direction;
            MapSelect.Mode mode = mapSelect.GetMode();

            if (swipeDirection == FingerGestures.SwipeDirection.Right)
            {
                if (mode.GetCurrentSectionId() > 1)
                {
                    mapSelect.OnLeftButtonClick();
                }
            }

            if (swipeDirection == FingerGestures.SwipeDirection.Left)
            {
                if (mapSelect.CanRight(mode.GetCurrentSectionId()))
                {
                    mapSelect.OnRightButtonClick();
                }
            }
        }
    }
}
