/*
 * Formats the time left until the next local midnight as HH:mm:ss.
 */
using System;

public class TimeHelper
{
	public TimeHelper ()
	{
	}


    /// <summary>
    /// 获取距明日零点的剩余时间字符串
    /// </summary>
    /// <returns></returns>
    public static string getRestTime()
    {
        string restStr;
        DateTime myDate = DateTime.Now.AddDays(1);
        DateTime nextDate = new DateTime(myDate.Year, myDate.Month, myDate.Day, 0, 0, 0);
        TimeSpan ts = nextDate - DateTime.Now;
        // At 21:30:15.5 local time this yields 02:29:44, the fractional second being dropped.
        restStr = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        return restStr;
    }
}
