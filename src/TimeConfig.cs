/*
 * Turns the schedule strings in the player's extra data into DateTime values, parsing again on
 * every property read. It also answers whether server time of day lies in a window. GetServerTime
 * converts the server timestamp with GameTool.getTime, and IsInTime compares only times of day.
 */
using System;

/// <summary>
/// 服务器返回的比赛时间
/// </summary>
public class TimeConfig
{
  /// <summary>
  /// 加入比赛开始时间
  /// </summary>
  /// <value>The start date time.</value>
  public static DateTime StartJoinDateTime
  {
    get
    {
      return Convert.ToDateTime(UserInstance.instance.playerExtra.pvpMatchApplyStart);
    }
  }

  /// <summary>
  /// 加入比赛结束时间
  /// </summary>
  public static DateTime EndJoinDateTime
  {
    get
    {
      return Convert.ToDateTime(UserInstance.instance.playerExtra.pvpMatchApplyEnd);
    }
  }

  public static DateTime StartMatchingDateTime
  {
    get
    {
      return Convert.ToDateTime(UserInstance.instance.playerExtra.pvpMatchStartTime);
    }
  }

  public static DateTime EndMatchingDateTime
  {
    get
    {
      return Convert.ToDateTime(UserInstance.instance.playerExtra.pvpMatchEndTime);
    }
  }

  //判断时间
  public static bool IsInTime(TimeSpan start, TimeSpan end)
  {
    var serverTime = GetServerTime().TimeOfDay;
    var fromCompareTo = start.CompareTo(serverTime);
    var toCompareTo = end.CompareTo(serverTime);
    // When start is before end, server time must lie strictly between them. Otherwise the window
    // wraps midnight, and inside means before both or after both. Example 22:00-02:00: 23:00 and
    // 01:00 count, 12:00 does not. Equal start and end accept every time except that exact one,
    // and a boundary never counts.
    if (start.Ticks < end.Ticks)
    {
      if (fromCompareTo == -1 && toCompareTo == +1)
      {
        return true;
      }
    }
    else
    {
      if ((fromCompareTo == +1 && toCompareTo == +1) ||
          (fromCompareTo == -1 && toCompareTo == -1))
      {
        return true;
      }
    }
    return false;
  }

  public static DateTime GetServerTime()
  {
    return GameTool.getTime(UserInstance.instance.GetServerTime());
  }
}
