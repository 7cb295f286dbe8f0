/*
 * Shows a pet's head icon, its boss marker and a countdown that ends three hours after the given
 * refresh time.
 */
using System;
using UnityEngine;

public class GatePetItem : MonoBehaviour
{
    public UILabel timeLabel;
    public UITexture headIcon;
    public GameObject isBoss;

    public void Init(long refreshtime,PetConfig petConf)
    {
        if (petConf == null)
        {
            return;
        }

        ShowCountdown(refreshtime);
        SetHeadIcon(petConf.modelId);

        if (isBoss != null)
        {
            isBoss.SetActive(petConf.isBoss > 0 ? true : false);
        }
    }

    void SetHeadIcon(int petRoleId)
    {
        string iconPath = "Icos/BigHeadIco/";
        iconPath += petRoleId;
        if (headIcon != null)
        {
            headIcon.mainTextureLater = iconPath;
        }
    }

    /// <summary>
    /// time arrives in milliseconds and is divided down to seconds. An existing TimerCountDown is
    /// reused if present and its OnChange handler is replaced.
    /// </summary>
    void ShowCountdown(long time)
    {
        TimerCountDown timer = timeLabel.gameObject.GetComponent<TimerCountDown>();
        if (timer == null)
        {
            timer = timeLabel.gameObject.AddComponent<TimerCountDown>();
        }
        DateTime resetTime = ConvertLongDateTime((long)(time / 1000L));

        timer.totalSeconds = (int)(resetTime.AddHours(3) - DateTime.Now).TotalSeconds;

        timer.OnChange = (ts, t) =>
        {
            timeLabel.text = ts.ToString();
        };
    }

    /// <summary>
    /// Appending seven zeros multiplies seconds by 10^7, the number of 100-nanosecond ticks per
    /// second. d = 60 gives 600000000 ticks, one minute after the epoch shifted to local time.
    /// </summary>
    public static DateTime ConvertLongDateTime(long d)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long lTime = long.Parse(d + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime targetDt = dtStart.Add(toNow);
        return targetDt;
    }
}
