/*
 * Builds the display models for the daily-task and achievement panels from the server's quest
 * details and the static definitions in XmlSysConfig. TaskData and AchievementData each take the
 * detail of their type (1 for tasks, 2 for achievements) and keep its progress records and claimed
 * milestone ids. Each then builds one row per definition. RefreshTask and RefreshAchie merge
 * pushed progress into the kept records before rebuilding the rows. SetTaskActiveProgress marks
 * one milestone as claimed before rebuilding the milestone list. Every list is cleared and
 * refilled in place rather than replaced, so a held reference stays current.
 */
using System;
using System.Linq;
using System.Collections.Generic;

//任务信息
public class BaseTaskAchieveData
{
    //任务或成就Id
    public int id;          
    //名字          
    public string Name;
    //描述
    public string Describe;
    //图标
    public string Icon;
    //当前进度   
    public int CurProgess;     
    //总过目   
    public int TotalProgess;
    //跳转模块 
    public string JumpModule;
    //是否显示
    public bool IsDisplay;
    //状态
    public int state;
    //任务奖励
    public Award FirstAward;
    //任务积分
    public int awardPoint;
    //成就第二奖励
    public Award SconedAward;
}


/// <summary>
/// A point milestone reward. IsComplete holds when the current points reach point.
/// </summary>
public class ActiveData
{
    //奖励或者成就Id
    public int id;                      
    //总进度
    public int point;
    //描述
    public string description;
    //奖励列表
    public List<Award> awardList;
    //状态
    public bool isGet;
    //是否达成
    public bool IsComplete;
}

public class TaskData
{
    public List<BaseTaskAchieveData> TaskList;
    public List<ActiveData> TaskActiveList;

    public int pointCount;
    /// <summary>
    /// Sum of awardPoint over all of TaskList, hidden rows included. It is recomputed only in
    /// SetTaskActivListData, so RefreshTask leaves it unchanged. Example: tasks worth 10, 20 and 30
    /// give 60.
    /// </summary>
    public int totalPoint;
    public int curFineshCout;
    public int totalCount;

    /// <summary>
    /// Assigned from the type 1 detail by reference, not copied, so RefreshTask's Add also grows
    /// that detail's own list. These empty initial lists stand when no detail has type 1.
    /// </summary>
    private List<QuestProgress> taskProgress = new List<QuestProgress>();
    private List<int> activeProgress = new List<int>();

    /// <summary>
    /// If several details have type 1, the last one wins.
    /// </summary>
    public TaskData(List<QuestDetail> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].type == 1)
            {
                pointCount = list[i].point;
                taskProgress = list[i].questProgress;
                activeProgress = list[i].achievements;
            }
        }
        // Order matters here: SetTaskActivListData sums over TaskList and GetCount reads it, so
        // the task list has to be built first.
        SetTaskListData(taskProgress);
        SetTaskActivListData(activeProgress);
        GetCount(ref curFineshCout, ref totalCount);
    }

    /// <summary>
    /// Merges pushed records by id. A known id has its phase, progress, status and target
    /// overwritten in place, and an unknown id is appended. Example: records for ids 3 and 9, with
    /// only 3 known, update 3 and add 9. Only the task rows and counts are rebuilt.
    /// </summary>
    public void RefreshTask(List<QuestProgress> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var data = taskProgress.Find(a => a.id == list[i].id);
            if (data != null)
            {
                data.phase = list[i].phase;
                data.progress = list[i].progress;
                data.status = list[i].status;
                data.targetProgress = list[i].targetProgress;
            }
            else
            {
                taskProgress.Add(list[i]);
            }
        }

        SetTaskListData(taskProgress);
        GetCount(ref curFineshCout, ref totalCount);
    }

    /// <summary>
    /// Records a claimed milestone id once and rebuilds the milestones; a repeated id does nothing.
    /// </summary>
    public void SetTaskActiveProgress(int id)
    {
        if (!activeProgress.Contains(id))
        {
            activeProgress.Add(id);
            SetTaskActivListData(activeProgress);
        }
    }

    /// <summary>
    /// Builds one row per task definition. Records whose id has no definition are ignored, and a
    /// definition without a record gets progress 0.
    /// </summary>
    private void SetTaskListData(List<QuestProgress> Progress)
    {
        if (TaskList == null)
        {
            TaskList = new List<BaseTaskAchieveData>();
        }
        TaskList.Clear();

        List<DailyQuestDefine> temp = XmlSysConfig.TaskDefineList;
        int curHour = GetCurHourTime(UserInstance.instance.GetServerTime());
        for (int i = 0; i < temp.Count; i++)
        {
            var progress = Progress.Find(a => a.id == temp[i].id);
            BaseTaskAchieveData task = new BaseTaskAchieveData();
            task.id = temp[i].id;
            task.Name = temp[i].name;
            task.Describe = temp[i].description;
            task.Icon = temp[i].icon;
            task.CurProgess = progress != null ? progress.progress : 0;
            task.TotalProgess = temp[i].target;
            task.JumpModule = temp[i].jumpModule;
            task.state = Getstate(temp[i].id, progress);
            task.IsDisplay = GeIsDisplay(temp[i].id, temp[i].level, curHour, task.state);
			// Players at level 100 and above get the second award set and point value, lower
			// levels the first; only the first award of a set is kept.
			task.FirstAward = UserInstance.UserData.level >= 100 ? temp[i].award2[0] : temp[i].award1[0];
			task.awardPoint = UserInstance.UserData.level >= 100 ? temp[i].awardPoint2 : temp[i].awardPoint1;
            TaskList.Add(task);
        }
        SortTaskList(TaskList);
    }

    private void SetTaskActivListData(List<int> activeProgress)
    {
        if (TaskActiveList == null)
        {
            TaskActiveList = new List<ActiveData>();
        }
        TaskActiveList.Clear();
        List<AchievementAward> temp = XmlSysConfig.ActiveDefineList;
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i].type == 1)
            {
                ActiveData active = new ActiveData();
                active.id = temp[i].id;
                active.point = temp[i].point;
                active.description = temp[i].description;
                active.awardList = temp[i].award;
                // With pointCount 60 a milestone at point 60 is complete, as the server holds it.
                active.IsComplete = pointCount >= active.point;
                active.isGet = activeProgress.Contains(temp[i].id);
                TaskActiveList.Add(active);
            }
        }

        totalPoint = 0;
		for (int i=0;i<TaskList.Count;i++)
		{
			totalPoint += TaskList [i].awardPoint;
		}

    }
    
    /// <summary>
    /// Called with the fields by ref, so the same-named parameters write straight into them.
    /// Finished means state above 0, except ids 100–102, which Getstate sets to 1 without a record.
    /// The total counts displayed rows, those three ids included during their hours. Example: id 1
    /// at state 2, id 5 at 0 and id 100 at 13:00, all displayed, give 1 of 3.
    /// </summary>
    void GetCount(ref int curFineshCout, ref int totalCount)
    {
        curFineshCout = 0;
        totalCount = 0;
        for (int i = 0; i < TaskList.Count; i++)
        {
            if (TaskList[i].state > 0 && TaskList[i].id != 100 && TaskList[i].id != 101 && TaskList[i].id != 102)
            {
                ++curFineshCout;
            }
            if (TaskList[i].IsDisplay)
            {
                ++totalCount;
            }
        }
    }

    /// <summary>
    /// Ids below 100 show once the player's level reaches the definition's level. Ids 100, 101 and
    /// 102 show for two hours from 12, 18 and 21 o'clock, the end hour excluded. Any other id of
    /// 100 or more never shows. Example: curHour 14 hides id 100.
    /// </summary>
    bool GeIsDisplay(int id, int level, int curHour, int state)
    {
        bool isDisplay = false;
        if (id < 100)
        {
            if (UserInstance.UserData.level >= level)
            {     
                isDisplay = true; 
            }
        }
        else
        { 
            if (id == 100 && curHour >= 12 && curHour < 14)
            {
                isDisplay = true;
            }
            if (id == 101 && curHour >= 18 && curHour < 20)
            {
                isDisplay = true;
            }

            if (id == 102 && curHour >= 21 && curHour < 23)
            {
                isDisplay = true;
            }
        }
        return isDisplay;
    }

    /// <summary>
    /// A record's status wins; without one, ids 100–102 start at 1 and all others at 0. The view
    /// lists rows not in state 2 and counts state 1 as claimable.
    /// </summary>
    int Getstate(int id, QuestProgress progress)
    {
        if (progress != null)
        {
            return progress.status;
        }
        if (id == 100 || id == 101 || id == 102)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Back-to-front bubble sort: a later row moves ahead when its state is higher, and otherwise
    /// when its CurProgess/TotalProgess ratio is higher. Full ties never swap, so definition order
    /// holds. Example: equal states with 3/5 = 0.6 and 1/2 = 0.5 put the 0.6 row first. A
    /// TotalProgess of 0 gives Infinity, or NaN for 0/0, and NaN never wins a comparison.
    /// </summary>
    void SortTaskList(List<BaseTaskAchieveData> taskList)
    {
        var length = taskList.Count - 1;
        for (var i = 0; i < length; ++i)
        {
            for (var j = length; j > i; --j)
            {
                if (taskList[j] == null || taskList[j - 1] == null)
                {
                    continue;
                }
                if (taskList[j].state > taskList[j - 1].state)
                {
                    var tmp = taskList[j];
                    taskList[j] = taskList[j - 1];
                    taskList[j - 1] = tmp;
                }
                //完成度降序
                else
                {

                    float progressA = (float)taskList[j].CurProgess / (float)taskList[j].TotalProgess;
                    float progressB = (float)taskList[j - 1].CurProgess / (float)taskList[j - 1].TotalProgess;
                    if (progressA > progressB)
                    {
                        var tmp = taskList[j];
                        taskList[j] = taskList[j - 1];
                        taskList[j - 1] = tmp;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Treats time as milliseconds since 1970: appending four zeros multiplies it by 10,000, which
    /// gives 100-nanosecond ticks. The epoch is converted to the device's local zone, so the hour
    /// returned is the device's local hour. Example: 3,600,000 is one hour past the epoch, which is
    /// hour 9 on a UTC+8 device.
    /// </summary>
    public static int GetCurHourTime(long time)
    {
        long curTime = time;
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        TimeSpan span = new TimeSpan(long.Parse(curTime + "0000"));
        return startTime.Add(span).Hour;
    }
}

public class AchievementData
{
    public List<BaseTaskAchieveData> AchieveList;
    public List<ActiveData> AchieveActiveList;

    public int pointCount;
    /// <summary>
    /// Counts every definition row, all phases included, while AchieveList holds one row per
    /// phase-1 definition. Example: two achievements with three phase rows each give 6 against 2
    /// rows.
    /// </summary>
    public int totalCount;

    private List<QuestProgress> achieProgress = new List<QuestProgress>();
    private List<int> activeProgress = new List<int>();

    /// <summary>
    /// The last detail with type 2 wins; with none, the empty lists and zero points stand.
    /// </summary>
    public AchievementData(List<QuestDetail> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].type == 2)
            {
                pointCount = list[i].point;
                achieProgress = list[i].questProgress;
                activeProgress = list[i].achievements;
            }
        }

        totalCount = XmlSysConfig.AchieDefineList.Count;
        SetAchieListData(achieProgress);
        SetAchieActivListData(activeProgress);
    }

    /// <summary>
    /// Same merge as RefreshTask. Only the achievement rows are rebuilt, leaving totalCount and the
    /// milestones alone.
    /// </summary>
    public void RefreshAchie(List<QuestProgress> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var data = achieProgress.Find(a => a.id == list[i].id);
            if (data != null)
            {
                data.phase = list[i].phase;
                data.progress = list[i].progress;
                data.status = list[i].status;
                data.targetProgress = list[i].targetProgress;
            }
            else
            {
                achieProgress.Add(list[i]);
            }
        }

        SetAchieListData(achieProgress);
    }

    public void SetTaskActiveProgress(int id)
    {
        if (!activeProgress.Contains(id))
        {
            activeProgress.Add(id);
            SetAchieActivListData(activeProgress);
        }
    }


    /// <summary>
    /// Starts from each phase-1 definition. When the record is on another phase, that phase's
    /// definition supplies the text, target and awards. Example: a record on phase 3 of quest 7
    /// uses the row with questId 7 and phase 3. Without such a row, the phase-1 row stays but is
    /// hidden.
    /// </summary>
    private void SetAchieListData(List<QuestProgress> Progress)
    {
        if (AchieveList == null)
        {
            AchieveList = new List<BaseTaskAchieveData>();
        }
        // This flag is reset for each achievement, so only an achievement with no definition for
        // its phase is hidden.
        bool IsDisPlay = true;
        AchieveList.Clear();

        List<QuestDefine> temp = XmlSysConfig.AchieDefineList.Where(a => a.phase == 1).ToList();
        for (int i = 0; i < temp.Count; i++)
        {
            QuestDefine defin = temp[i];
            IsDisPlay = true;
            var progress = Progress.Find(a => a.id == temp[i].questId);
            if (progress != null && progress.phase != temp[i].phase)
            {
                var phaseDefine = XmlSysConfig.AchieDefineList.Find(a1 => a1.questId == temp[i].questId && a1.phase == progress.phase);
                if (phaseDefine != null)
                {
                    defin = phaseDefine;

                }
                else
                {
                    IsDisPlay = false;

                }
            }

            BaseTaskAchieveData achieve = new BaseTaskAchieveData();
            achieve.id = defin.questId;
            achieve.Name = defin.name;
            achieve.Describe = defin.description;
            achieve.Icon = defin.icon;
            // Progress and state come from the record, whichever definition was chosen.
            achieve.CurProgess = progress != null ? progress.progress : 0;
            achieve.TotalProgess = defin.target;
            achieve.JumpModule = defin.jumpModule;
            achieve.state = progress != null ? progress.status : 0;
            achieve.IsDisplay = IsDisPlay;
            achieve.FirstAward = defin.award[0];
            achieve.SconedAward = defin.award.Count > 1 ? defin.award[1] : null;
            AchieveList.Add(achieve);
        }
        SortAchieList(AchieveList);
    }

    /// <summary>
    /// Same as the task milestone build but for type 2, and no point sum is made; the view uses
    /// totalCount as the bar's total instead.
    /// </summary>
    private void SetAchieActivListData(List<int> activeProgress)
    {
        if (AchieveActiveList == null)
        {
            AchieveActiveList = new List<ActiveData>();
        }
        AchieveActiveList.Clear();
        List<AchievementAward> temp = XmlSysConfig.ActiveDefineList;
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i].type == 2)
            {
                ActiveData active = new ActiveData();
                active.id = temp[i].id;
                active.point = temp[i].point;
                active.description = temp[i].description;
                active.awardList = temp[i].award;
                // Reached means the milestone's point is met, the same rule as for tasks.
                active.IsComplete = pointCount >= active.point;
                active.isGet = activeProgress.Contains(temp[i].id);
                AchieveActiveList.Add(active);
            }
        }
    }

    /// <summary>
    /// Ratio-only version of the task sort: highest CurProgess/TotalProgess first, with equal
    /// ratios keeping their order.
    /// </summary>
    private void SortAchieList(List<BaseTaskAchieveData> achieList)
    {
        var length = achieList.Count - 1;
        for (var i = 0; i < length; ++i)
        {
            for (var j = length; j > i; --j)
            {
                if (achieList[j] == null || achieList[j - 1] == null)
                {
                    continue;
                }
                //完成度降序
                float progressA = (float)achieList[j].CurProgess / (float)achieList[j].TotalProgess;
                float progressB = (float)achieList[j - 1].CurProgess / (float)achieList[j - 1].TotalProgess;
                if (progressA > progressB)
                {
                    var tmp = achieList[j];
                    achieList[j] = achieList[j - 1];
                    achieList[j - 1] = tmp;
                }
            }
        }
    }

}
