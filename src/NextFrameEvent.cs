/*
 * Runs a callback one frame late: InitView arms it, the first Update only counts, and the second
 * calls the callback and removes this component, leaving its GameObject in place.
 */
using System;
using UnityEngine;

public class NextFrameEvent : MonoBehaviour
{
    private bool isNextEvent;
    private Action callevent;
    private int NextEventCount;

    private void Update()
    {
        if (isNextEvent)
        {
            if (NextEventCount < 1)
            {
                NextEventCount++;
            }
            else
            {
                isNextEvent = false;
                if (callevent != null)
                {
                    callevent();
                }
                Destroy(this);
            }
        }
    }

    public void InitView(Action back)
    {
        // Calling again before it fires replaces the callback without resetting the count.
        callevent = back;
        isNextEvent = true;
    }
}
