/// <summary>
/// A TimerCountDown with a scale tween on the same object (ts) that the view switches on to draw
/// attention near the end (MatchingView turns it on for the last seconds of the quiz). The tween
/// starts switched off.
/// </summary>
public class TweenTimerCountDown : TimerCountDown
{
    public TweenScale ts;

    void Awake()
    {
        ts = GetComponent<TweenScale>();
        if (ts == null)
        {
            ts = gameObject.AddComponent<TweenScale>();
        }
        ts.enabled = false;
    }
}
