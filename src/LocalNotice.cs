/*
 * Holds one broadcast entry: a server notice with a play schedule or a local player event with a
 * show limit. PlayOver moves the schedule forward or counts one showing.
 */
using System;

public class LocalNotice
{
    public enum NoticeType
    {
        SystemNotice, // 系统消息 从服务器拉取
        PlayerEvent   // 个人事件 需手动插入
    }
    public NoticeType Type;
    public DateTime NextPlayTime;
    public Notice notice;

    public string Content;
    public int ShowTimes;
    public int HasShowTimes;

    public void PlayOver()
    {
        if (Type == NoticeType.SystemNotice)
        {
            DateTime now = DateTime.Now;
            // System notices come round again delaySecond seconds after playback ends.
            NextPlayTime = now.AddSeconds(notice.delaySecond);
        }
        else
        {
            HasShowTimes++;
        }
    }
}
