/*
 * Drives the scrolling broadcast banner from two queues on UserInstance: server system notices in
 * BroadcastNotice and locally added player events in EventNoticeList. InitSystemNoticeData and
 * InitEventNoticeData fill those queues. RollNotice runs as a coroutine on a caller's
 * MonoBehaviour and loops forever, taking a due system notice first and otherwise the least-shown
 * player event. A notice plays by creating a BroadcastView and handing the notice to it, and the
 * view reports completion through LocalNotice.PlayOver. While a view exists, no new notice is
 * started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BroadcastController : EasySmallController<BroadcastView>
{

    /// <summary>
    /// Only notices with xtype 1 are taken. An existing entry with the same noticeId is updated in
    /// place rather than added again.
    /// </summary>
    public void InitSystemNoticeData(List<Notice> list)
    {
        foreach (Notice n in list)
        {
            if (n.xtype != 1) continue;
            DateTime startTime = GameTool.getTime(n.startTime);
            DateTime endTime = GameTool.getTime(n.endTime);
            LocalNotice old = UserInstance.instance.BroadcastNotice.Find(a => a.notice.noticeId == n.noticeId);
            if (old == null)
            {
                LocalNotice ln = new LocalNotice();
                ln.notice = n;
                ln.Type = LocalNotice.NoticeType.SystemNotice;
                // A notice still inside its window is scheduled at its start time if that lies
                // ahead, and otherwise at now. A notice that has already ended keeps its previous
                // NextPlayTime.
                if (endTime > DateTime.Now)
                    ln.NextPlayTime = startTime > DateTime.Now ? startTime : DateTime.Now;
                UserInstance.instance.BroadcastNotice.Add(ln);
            }
            else
            {
                if (endTime > DateTime.Now)
                    old.NextPlayTime = startTime > DateTime.Now ? startTime : DateTime.Now;
                old.notice = n;
            }
        }
    }

    /// <summary>
    /// 手动添加个人事件
    /// 只需要传入内容
    /// </summary>
    public void InitEventNoticeData(string content)
    {
        // Each event is shown three times. The count is read before adding, so when 50 entries are
        // already queued the oldest is dropped and the list stays at 50.
        int eventNum = UserInstance.instance.EventNoticeList.Count;
        LocalNotice ln = new LocalNotice();

        // 个人事件 消息设定播放次数为3次
        ln.Type = LocalNotice.NoticeType.PlayerEvent;
        ln.Content = content;
        ln.ShowTimes = 3;

        // 当消息事件数大于50时， 干掉最先进来的那个，因为播的话时间太长，所以后来的覆盖先来的
        if (eventNum >= 50)
        {
            UserInstance.instance.EventNoticeList.RemoveAt(0);
        }

        // 添加到管理列表
        UserInstance.instance.EventNoticeList.Add(ln);
    }

    public override BroadcastView CreateView()
    {
        GameObject parent = UIManager.getGameObject();
        // Without a UI root, no view is created and null is returned.
        if ((UnityEngine.Object)parent == (UnityEngine.Object)null)
        {
            return null;
        }
        GameObject asset = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_Broadcast");
        // goView is the shared field that RollNotice checks to know whether a banner is on screen.
        goView = NGUITools.AddChild(parent, asset).GetComponent<BroadcastView>();
        return goView;
    }

    public IEnumerator RollNotice(MonoBehaviour mb)
    {
        while (true)
        {
            LocalNotice systenNotice;
            // During loading it waits two extra seconds once, then goes on to the normal search
            // without checking again.
            if (UserInstance.instance.isLoading)
            {
                yield return new WaitForSeconds(2f);
            }
            // A due system notice always takes precedence. If a different banner is showing, the
            // notice's NextPlayTime is reset to now so it stays due, and it plays once the screen
            // is free.
            systenNotice = FindMostShowNotice();
            // 有系统消息优先系统消息
            if (systenNotice != null)
            {
                // 有在播放的消息
                if ((UnityEngine.Object)goView != (UnityEngine.Object)null)
                {
                    // 正在播放的消息不是同类型的
                    if (systenNotice.notice != null && goView.content.text != systenNotice.notice.body)
                    {
                        // 给播着的消息延迟播出时间设置当前系统，等放完的时候让个人消息替换掉系统消息
                        systenNotice.NextPlayTime = System.DateTime.Now;
                    }
                }
                else
                {
                    // 播放消息
                    yield return mb.StartCoroutine(this.PlayNotice(systenNotice));
                }
            }
            else
            {
                // 没有系统消息查找需个人消息
                LocalNotice playerEventNotice = FindCurShowEventNotice();

                // Events play only when no banner view exists.
                if (playerEventNotice != null && !((UnityEngine.Object)goView != (UnityEngine.Object)null))
                {
                    yield return mb.StartCoroutine(this.PlayNotice(playerEventNotice));
                }
            }

            // 播放一个消息等待两秒后再播下一个
            yield return new WaitForSeconds(2f);
        }
    }
    IEnumerator PlayNotice(LocalNotice n)
    {
        // The view runs its own tween and destroys itself when done, so this coroutine returns
        // after one frame rather than waiting for the scroll to finish.
        this.CreateView().Init(n);
        yield return null;
    }
    static LocalNotice FindMostShowNotice()
    {
        List<LocalNotice> list = UserInstance.instance.BroadcastNotice;
        if (list.Count <= 0) return null;
        for (int i = 0; i < list.Count; i++)
        {
            // Expired notices are removed as they are found; the list is the shared UserInstance
            // one, so this changes stored state.
            if (DateTime.Compare(GameTool.getTime(list[i].notice.endTime), System.DateTime.Now) <= 0)
            {
                // 超过结束时间
                list.Remove(list[i]);
                continue;
            }

            // The test reduces to NextPlayTime minus now <= 0, meaning the notice is due. For
            // example, NextPlayTime one second ahead gives 1 + 2 = 3, which is more than 2, so it
            // is not due. The first due notice in list order wins.
            if ((list[i].NextPlayTime.AddSeconds(2) - System.DateTime.Now).TotalSeconds <= 2)
            {
                return list[i];
            }
        }
        return null;
    }
    static LocalNotice FindCurShowEventNotice()
    {
        List<LocalNotice> list = UserInstance.instance.EventNoticeList;
        if (list.Count <= 0) return null;

        // 遍历所有插进来的 播放次数>= 预设播放次数 干掉
        for (int i = 0; i < list.Count; i++)
        {
            // Drops events already shown ShowTimes times and steps i back after each removal.
            if (list[i].HasShowTimes >= list[i].ShowTimes)
            {
                list.Remove(list[i]);
                i--;
            }
        }
        
        // 找出当前插进来的中播放最少优先播放
        LocalNotice min = list.Count > 0 ? list[0] : null;
        // Picks the lowest HasShowTimes and keeps the earliest on ties, so newer events get shown
        // before ones that have already run.
        for (int i = 1; i < list.Count; i++)
        {
            if (list[i].HasShowTimes < min.HasShowTimes)
                min = list[i];
        }
        return min;
    }
}
