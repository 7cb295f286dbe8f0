/*
 * Acts as the client's broadcast hub for server pushes and local state changes. Each send or
 * update method may first merge the pushed data into the shared player state held by
 * UserInstance.instance or Global.playerExtra, and then notifies subscribers. Most broadcasts go
 * through ExecuteDelegatePush, which calls each handler separately, skips handlers whose Unity
 * object is gone, and logs exceptions so one failing handler does not stop the rest. Where a merge
 * step exists it runs before the broadcast, so handlers already see the updated lists. Some
 * methods also refresh red points or the fighting power text afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventController
{
    public delegate void delegate_userDataChange();

    /// <summary>
    /// 用户数据变更推送
    /// </summary>
    public event delegate_userDataChange UserDataChangeEvent;


    public delegate void delegate_pushNotice(List<Notice> list);
    /// <summary>
    /// 推送通知消息
    /// </summary>
    public event delegate_pushNotice PushNoticeEvent;

    public delegate void delegate_pushPackUpdate(List<Pack> list);
    /// <summary>
    /// 推送背包变更
    /// </summary>
    public event delegate_pushPackUpdate PushPackUpdateEvent;


    public delegate void delegate_pushFighterUpdate(List<PlayerRole> list);
    /// <summary>
    /// 推送角色变更事件
    /// </summary>
    public event delegate_pushFighterUpdate PushFighterUpdateEvent;


    public delegate void delegate_pushSingleRoleUpdate(int roleId, PlayerRoleAttr attr);

    /// <summary>
    /// 推送角色变更事件
    /// </summary>
    public event delegate_pushSingleRoleUpdate SingleRoleUpdateEvent;

    /// <summary>
    /// Unlike the event members, this and the Action fields further down are public fields, so any
    /// code can overwrite or invoke them directly, not only subscribe with +=.
    /// sendPushDailyInfoEvent still routes this one through ExecuteDelegatePush.
    /// </summary>
    public System.Action<DailyInfo> PushDailyInfoEvent;

    public delegate void delegate_pushPlayerInfo(Player player);
    /// <summary>
    /// 推送玩家基本信息变更
    /// </summary>
    public event delegate_pushPlayerInfo PushPlayerInfoEvent;

    public delegate void delegate_pushExtendUpdate(PlayerExtend extra);
    /// <summary>
    /// 推送玩家附加信息变更
    /// </summary>
    public event delegate_pushExtendUpdate PushExtendUpdateEvent;


    public delegate void delegate_PushNewMail();
    /// <summary>
    /// 推送新邮件信息
    /// </summary>
    public event delegate_PushNewMail PushNewMailEvent;

    public delegate void delegate_PushNewAchievement(List<int> achList);
    public event delegate_PushNewAchievement PushNewAchievementEvent;

    public delegate void delegate_PushMissionFinish(List<int> list);
    public event delegate_PushMissionFinish PushMissionFinishEvent;

    public delegate void delegate_LoginOut();
    /// <summary>
    /// 游戏退出事件
    /// </summary>
    public event delegate_LoginOut PushLoginOutEvent;


    public delegate void delegate_soundChange();
    /// <summary>
    /// 声音变化
    /// </summary>
    public event delegate_soundChange PushSoundChangeEvent;

    public delegate void delegate_hideHenshinModel();
    /// <summary>
    /// 隐藏角色模型 推送
    /// </summary>
    public event delegate_hideHenshinModel PushHideHenshinModelEvent;

    public delegate void delegate_showHenshinModel();
    /// <summary>
    /// 显示角色模型 推送
    /// </summary>
    public event delegate_showHenshinModel PushShowHenshinModelEvent;

    public delegate void delegate_updateTaskPanel(List<QuestProgress> list);
    /// <summary>
    /// 每日让任务进度推送
    /// </summary>
    public event delegate_updateTaskPanel PushUpdateTaskPanelEvent;

    public delegate void delegate_updateAchievementPanel(List<QuestProgress> list);
    /// <summary>
    /// 成就进度推送
    /// </summary>
    public event delegate_updateAchievementPanel PushUpdateAchievementPanelEvent;

    public delegate void delegate_updatePlayerDefault(PlayerDefaultRole playerDefault);
    /// <summary>
    /// 部署阵容推送
    /// </summary>
    public event delegate_updatePlayerDefault PushUpdatePlayerDefault;

    public System.Action<List<RoleGarment>> updateRoleGarment;
    public System.Action<List<RoleEquip>> updateRoleEquip;
    public System.Action<List<DollHouseItem>> updateDollHouseItem;

    public System.Action<Player> onUpgrade;

    /// <summary>
    /// Invokes the multicast delegate directly rather than through ExecuteDelegatePush, so an
    /// exception in one handler propagates to the caller and the handlers after it do not run.
    /// </summary>
    public void sendUserDataChangeEvent()
    {
        if (UserDataChangeEvent != null)
        {
            UserDataChangeEvent();
        }
    }

    public void sendPushNoticeEvent(List<Notice> list)
    {
        if (PushNoticeEvent != null)
        {
            Log.i("广播 推送通知消息");
            ExecuteDelegatePush(PushNoticeEvent, list);
        }
    }

    public void sendPushPackUpdateEvent(List<Pack> list)
    {
        if (PushPackUpdateEvent != null)
        {
            Log.i("推送背包变更消息，用根据指定的packId替换");
            ExecuteDelegatePush(PushPackUpdateEvent, list);
        }
    }

    /// <summary>
    /// The list must be non-null: CheckRoleUpdate tolerates null, but the loop below reads
    /// list.Count. Order matters here: fighters is merged first, which also fires per-role diff
    /// events. Red points are then refreshed against the new role objects, the batch event fires,
    /// and the fighting text is updated last.
    /// </summary>
    public void sendPushFighterUpdateEvent(List<PlayerRole> list)
    {
        CheckRoleUpdate(list);
        for (int i = 0; i < list.Count; i++)
        {
            // Entries with roleId 0 get no red point refresh, though CheckRoleUpdate has already
            // merged them into fighters.
            if (list[i].roleId != 0)
            {
                RoleRedPoint redPoint = UserInstance.instance.GetRoleRedPoint(list[i].roleId);
                // Roles with no red point record are skipped; for the rest, the record's role
                // reference is swapped to the pushed object before its four red point checks run.
                if (redPoint == null) continue;
                redPoint.role = list[i];
                redPoint.UpdateHenshinRedPoint();
                redPoint.UpdateChangelifeRedPoint();
                redPoint.UpdateEquipRedPoint();
                redPoint.UpdateSkillRedPoint();
            }
        }

        Log.i("广播 推送角色变更消息，用根据指定的fighterId替换");
        if (PushFighterUpdateEvent != null)
        {
            ExecuteDelegatePush(PushFighterUpdateEvent, list);
        }

        UserInstance.instance.SetFightingText();
    }

    /// <summary>
    /// Upserts each pushed role into playerExtra.fighters by roleId. For an existing role, the old
    /// object is removed and the difference from UserAttr.Minus(old, new) is broadcast as a
    /// single-role update. Only then is the new object appended, so SingleRoleUpdateEvent handlers
    /// run while that role is absent from fighters, and replaced roles move to the list's end. A
    /// new role is appended and then triggers ReloadRedPoint(true). A roleId repeated within one
    /// push is processed twice, the second entry replacing the first.
    /// </summary>
    private void CheckRoleUpdate(List<PlayerRole> list)
    {
        if (list == null) return;
        foreach (var role in list)
        {
            bool isAdd = false;
            PlayerRole playerRole = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == role.roleId);
            if (playerRole != null)
            {
                UserInstance.instance.playerExtra.fighters.Remove(playerRole);
                PlayerRoleAttr playerAttr = UserAttr.Minus(playerRole, role);
                sendPushSingleRoleUpdateEvent(playerRole.roleId, playerAttr);
            }
            else
            {
                isAdd = true;
            }
            UserInstance.instance.playerExtra.fighters.Add(role);
            if (isAdd)
            {
                UserInstance.instance.ReloadRedPoint(true);
            }
        }
    }

    /// <summary>
    /// Also called from CheckRoleUpdate for every replaced role, before that role is re-added to
    /// fighters.
    /// </summary>
    public void sendPushSingleRoleUpdateEvent(int roleId,PlayerRoleAttr attr)
    {
        if (SingleRoleUpdateEvent != null)
        {
            // Arguments go into the params array in the delegate's parameter order, roleId then
            // attr.
            ExecuteDelegatePush(SingleRoleUpdateEvent,roleId,attr);
        }
    }

    /// <summary>
    /// Calls each handler separately through DynamicInvoke with args passed positionally, so args
    /// must match the delegate's parameter count and types. A mismatch or a handler exception is
    /// caught for that handler and logged, and the loop continues. The invocation list is taken
    /// once up front, so subscription changes made by a handler do not affect this broadcast.
    /// Handlers with a null Target, which includes handlers bound to static methods, are never
    /// called.
    /// </summary>
    private void ExecuteDelegatePush(System.Delegate e, params System.Object[] args)
    {
        var temp = e.GetInvocationList();
        if (temp != null)
        {
            foreach (var d in temp)
            {
                if (d != null && d.Target != null)
                {
                    try
                    {
                        // A handler whose target's ToString returns the text null is logged and
                        // skipped for this broadcast.
                        if (d.Target != null && d.Target.ToString() == "null")
                        {
                            Log.i("mb is recycled, remove delegate");
                            System.Delegate.Remove(e, d);
                            continue;
                        }
                        if (d.Target is MonoBehaviour)
                        {
                            MonoBehaviour m = d.Target as MonoBehaviour;
                            // A MonoBehaviour target whose gameObject compares equal to null under
                            // Unity's overloaded == is skipped, and only the delegate type is
                            // logged.
                            if (m.gameObject == null)
                            {
                                Log.i(e.GetType());
                                continue;
                            }
                        }
                        d.DynamicInvoke(args);
                    }
                    catch (Exception err)
                    {
                        // DynamicInvoke wraps an exception thrown inside a handler in a
                        // TargetInvocationException, so the logged error carries the handler's
                        // exception as its inner exception.
                        Log.e(err);
                    }
                }
            }
        }
    }

    /**
     * 推送玩家基本信息变更
     */
    public void sendPushPlayerInfoEvent(Player player)
    {
        if (PushPlayerInfoEvent != null)
        {
            Log.i("广播 推送玩家基本信息变更");
            ExecuteDelegatePush(PushPlayerInfoEvent, player);
        }
    }

    /**
     * 推送每日操作
     * */
    public void sendPushDailyInfoEvent(DailyInfo di)
    {
        if (PushDailyInfoEvent != null)
        {
            Log.i("广播 每日操作");
            ExecuteDelegatePush(PushDailyInfoEvent, di);
        }
    }

    /**
* 推送玩家附加信息变更
*/
    public void sendPushExtendUpdate(PlayerExtend extra)
    {
        if (PushExtendUpdateEvent != null)
        {
            Log.i("广播 推送玩家基本信息变更");
            ExecuteDelegatePush(PushExtendUpdateEvent, extra);
        }
    }

    /**
* 推送新邮件信息
*/
    public void sendPushNewMail()
    {
        if (PushNewMailEvent != null)
        {
            Log.i("广播 推送新邮件信息");
            // With no arguments the params array is empty, matching the parameterless delegate.
            ExecuteDelegatePush(PushNewMailEvent);
        }
    }

    /// <summary>
    /// 有新成就信息
    /// </summary>
    /// <param name="achList"></param>
    public void SendPushNewAchievement(List<int> achList)
    {
        if (PushNewAchievementEvent != null)
        {
            Log.i("广播 有新成就信息");
            ExecuteDelegatePush(this.PushNewAchievementEvent, achList);
        }
    }

    /// <summary>
    /// 任务完成
    /// </summary>
    /// <param name="list"></param>
    public void SendPushMissionFinishEvent(List<int> list)
    {
        if (PushMissionFinishEvent != null)
        {
            Log.i("广播 有任务完成信息");
            ExecuteDelegatePush(this.PushMissionFinishEvent, list);
        }
    }

    public void sendPushLoginOutEvent()
    {
        if (PushLoginOutEvent != null)
        {
            Log.i("广播   游戏登出事件");
            ExecuteDelegatePush(this.PushLoginOutEvent);
        }
    }

    public void sendSoundChangeEvent()
    {
        if (PushSoundChangeEvent != null)
        {
            Log.i("广播 游戏声音修改事件");
            ExecuteDelegatePush(this.PushSoundChangeEvent);
        }
    }

    /// <summary>
    /// 隐藏角色模型
    /// </summary>
    public void hideHenshinModelEvent()
    {
        if (PushHideHenshinModelEvent != null)
        {
            ExecuteDelegatePush(PushHideHenshinModelEvent);
        }
    }

    public void showHenshinModelEvent()
    {
        if (PushShowHenshinModelEvent != null)
        {
            ExecuteDelegatePush(PushShowHenshinModelEvent);
        }
    }

    public void updateTaskPanel(List<QuestProgress> list)
    {
        if (PushUpdateTaskPanelEvent != null)
        {
            Log.i("推送，日常任务进度");
            ExecuteDelegatePush(PushUpdateTaskPanelEvent, list);
        }
    }

    public void updateAchievementPanel(List<QuestProgress> list)
    {
        if (PushUpdateAchievementPanelEvent != null)
        {
            Log.i("推送，成就进度");
            ExecuteDelegatePush(PushUpdateAchievementPanelEvent, list);
        }
    }

    public void sendPlayerDefaultRole(PlayerDefaultRole playerDefault)
    {
        // Logs at error level on every call, including when there are no subscribers, before the
        // regular info log.
        Debug.LogError(" 推送，部署阵容 "+ PushUpdatePlayerDefault);
        if (PushUpdatePlayerDefault != null)
        {
            Log.i("推送，部署阵容");
            ExecuteDelegatePush(PushUpdatePlayerDefault, playerDefault);
        }
        // Runs even when no one is subscribed, so the fighting text refreshes after every lineup
        // push.
        UserInstance.instance.SetFightingText();
    }

    /// <summary>
    /// Merges the garments into Global.playerExtra before broadcasting, so handlers can read the
    /// updated roleGarmentList.
    /// </summary>
    public void UpdateRoleGarment(List<RoleGarment> list)
    {
        CheckRoleGarmentUpdate(list);
        Log.i("推送，角色时装更新");
        if (this.updateRoleGarment != null)
        {
            ExecuteDelegatePush(updateRoleGarment, list);
        }
    }

    /// <summary>
    /// Adds only garments whose (roleId, garmentId) pair is not yet listed. Existing entries are
    /// kept as they are, not replaced, and null entries are skipped.
    /// </summary>
    private void CheckRoleGarmentUpdate(List<RoleGarment> list)
    {
        foreach (RoleGarment item in list)
        {
            RoleGarment addItem = item;
            if (addItem == null) continue;
            RoleGarment garment = Global.playerExtra.roleGarmentList.Find(a => a.roleId == addItem.roleId && a.garmentId == addItem.garmentId);
            if (garment == null)
            {
                Global.playerExtra.roleGarmentList.Add(addItem);
            }
        }
    }

    public void UpdateRoleEquip(List<RoleEquip> list)
    {
        CheckRoleEquipUpdate(list);
        Log.i("推送，角色装备更新");
        if (this.updateRoleEquip != null)
        {
            ExecuteDelegatePush(updateRoleEquip, list);
        }
    }

    private void CheckRoleEquipUpdate(List<RoleEquip> list)
    {
        DataHelper.MergeEquip(list);
    }

    public void UpdateDollHouseItem(List<DollHouseItem> list)
    {
        Log.i("推送，娃娃屋更新");
        CheckDollHouseItemUpdate(list);
        if (this.updateDollHouseItem != null)
        {
            ExecuteDelegatePush(updateDollHouseItem, list);
        }
    }

    /// <summary>
    /// Upserts by itemId: a matching entry is removed and the pushed one appended, so updated items
    /// move to the end of houseItemList. For example, pushing item 7 when the list holds items 5,
    /// 7, 9 leaves 5, 9, 7.
    /// </summary>
    private void CheckDollHouseItemUpdate(List<DollHouseItem> list)
    {
        foreach (DollHouseItem item in list)
        {
            DollHouseItem addItem = item;
            DollHouseItem houseItem = Global.playerExtra.houseItemList.Find(a => a.itemId == addItem.itemId);
            if (houseItem != null)
            {
                Global.playerExtra.houseItemList.Remove(houseItem);
            }
            Global.playerExtra.houseItemList.Add(addItem);
        }
    }

    /// <summary>
    /// onUpgrade is called directly, so a handler exception propagates and skips the arena red
    /// point check below. When no handler is attached, the check still runs.
    /// </summary>
    public void OnUpgrade(Player player)
    {
        if (onUpgrade != null)
        {
            onUpgrade(player);
        }
        // 检测竞技场挑战红点
        UserInstance.instance.UpdateArenaRedPointOnUpgrade(player);
    }
}
