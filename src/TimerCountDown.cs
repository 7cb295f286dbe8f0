using System;
using UnityEngine;

/// <summary>
/// A countdown in whole seconds, put on a label's object by the views that show a remaining time.
/// Setting totalSeconds (re)starts it: from the next frame on, OnChange is called with the time
/// left and then once a second as it goes down, and OnOver once when it reaches 0. The component
/// is reused by the views, so a new totalSeconds replaces the running countdown; the callbacks are
/// read when they are called, so they may be assigned after totalSeconds.
/// </summary>
public class TimerCountDown : MonoBehaviour
{
    /// <summary>
    /// Called with the time left and the same as a number of seconds.
    /// </summary>
    public Action<TimeSpan, int> OnChange;

    public Action OnOver;

    private int _totalSeconds;
    private int left;
    private float elapsed;
    private bool running;
    private bool started;

    public int totalSeconds
    {
        get { return _totalSeconds; }
        set
        {
            _totalSeconds = value;
            left = value;
            elapsed = 0f;
            started = false;
            running = true;
        }
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        if (!started)
        {
            started = true;
        }
        else
        {
            elapsed += Time.deltaTime;
            if (elapsed < 1f)
            {
                return;
            }
            int seconds = (int)elapsed;
            elapsed -= seconds;
            left -= seconds;
        }
        if (left > 0)
        {
            if (OnChange != null)
            {
                OnChange(TimeSpan.FromSeconds(left), left);
            }
            return;
        }
        running = false;
        if (OnOver != null)
        {
            OnOver();
        }
    }
}
