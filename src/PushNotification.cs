/*
 * Schedules local push messages. The hour-based overload turns an hour of the current day into a
 * DateTime and forwards it, with the repeat flag, to the DateTime overload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PushNotification : MonoBehaviour
{
    //本地推送

    public static void NotificationMessage(string message, int hour, bool isRepeatDay)
    {
        var year = System.DateTime.Now.Year;
        var month = System.DateTime.Now.Month;
        var day = System.DateTime.Now.Day;
        // An hour outside 0–23 throws ArgumentOutOfRangeException. A time already past today is
        // still built for today, and reading DateTime.Now three times can mix two days around
        // midnight.
        System.DateTime date = new System.DateTime(year, month, day, hour, 0, 0);
        NotificationMessage(message, date, isRepeatDay);
    }

    public static void NotificationMessage(string message, System.DateTime newDate, bool isRepeatDay)
    {
    }

    void Awake()
    {
    }


    void OnApplicationPause(bool paused)
    {
    }

    void CleanNotification()
    {
    }

    IEnumerator RemovePoint()
    {
        yield return null;
    }

}
