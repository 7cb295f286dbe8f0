/*
 * Fills one task or achievement row from BaseTaskAchieveData: icon, title, description, a
 * "current/total" progress label, an action button and two award slots. taskAchievementView must
 * be set first, because its curType chooses the claim handler and how the second award is shown.
 * SetButton sets the button's look and handler from the entry's state and jump module.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskAchievementItem : MonoBehaviour
{  
    public UILabel lbTitle;
    public UILabel lbDes;
    public UILabel laProgress;
    public UISprite goBtn;
    public UISprite spBtnName;
    public UILabel lableBtnName;    
    public PropItem propItem;

    /// <summary>
    /// this[0] 是固定奖励，this[1]是额外奖励（通常用于任务）
    /// </summary>
    public UILabel[] lbAward;
    public List<PropItem> propAward;

    public TaskAchievementView taskAchievementView;
    //基础信息
    private DailyQuestDefine taskData;

    /// <summary>
    /// item 编号
    /// </summary>
    string GetAwardTextureId(Award award)
    { 
        // Award types 2, 3, 4 and 7 become their negated number as text, e.g. type 3 gives "-3".
        // Type 0 uses the itemId, and null or any other type gives an empty id.
        if (award == null)
        {
            return string.Empty;
        }
        switch (award.type)
        {
            case 3:
                return "-3";
            case 2:
                return "-2";
            case 4:
                return "-4";
            case 7:
                return "-7";
            case 0:
                return award.itemId.ToString();
            default:
                return string.Empty;
        }
    }

    public void InitTaskItem(BaseTaskAchieveData data)
    {
        //base icon
        propItem.InitTexture(data.Icon);

        //name
        lbTitle.text = data.Name;

        //describe 
        lbDes.text = data.Describe;

        // For example CurProgess 3 and TotalProgess 10 show "3/10".
        laProgress.text = data.CurProgess + "/" + data.TotalProgess;

        // The Task tab claims through OnClickGetTaskAward and any other tab through
        // OnClickGetAchieAward; both share OnClickGoto.
        if(taskAchievementView.curType == TaskAchievementView.TabType.Task)
        {
            SetButton(data, taskAchievementView.OnClickGetTaskAward, taskAchievementView.OnClickGoto);
        }
        else
        {
            SetButton(data, taskAchievementView.OnClickGetAchieAward, taskAchievementView.OnClickGoto);
        }

        // 特殊： 特训徽章 合角对齐 问题
        if (data.id == 100 || data.id == 101 || data.id == 102)
        {
            laProgress.gameObject.SetActive(false);
        }

        //award 1
        lbAward[0].text = data.FirstAward.type == 0 ? string.Empty : "[" + "a36e1e" + "]X" + data.FirstAward.num;
        propAward[0].InitTexture(GetAwardTextureId(data.FirstAward));
  

        //award 2
        Award temp = new Award();
        // The default second award is type 0 with itemId -8, so its texture id is "-8" and its
        // count is awardPoint.
        temp.type = 0;
        temp.itemId = -8;
        string num_his = "[" + "a36e1e" + "]X" + data.awardPoint; ;
        // Only achievements swap in SconedAward; on the Task tab the second slot always shows
        // awardPoint.
        if (taskAchievementView.curType == TaskAchievementView.TabType.Achievement)
        {
            if (data.SconedAward != null )
            {
                num_his = "[" + "a36e1e" + "]X" + data.SconedAward.num;
                temp = data.SconedAward;
            }
            else
            {
                // With no second award both widgets are hidden, yet the text and texture below are
                // still set on them.
                lbAward[1].gameObject.SetActive(false);
                propAward[1].gameObject.SetActive(false);
            }
            
        }
        lbAward[1].text = num_his;

        propAward[1].InitTexture( GetAwardTextureId(temp) );
    }

    /// <summary>
    /// If either handler is null, an error is logged and the button is left as it was.
    /// </summary>
    private void SetButton(BaseTaskAchieveData data, UIEventListener.VoidDelegate getAwardEvent, UIEventListener.VoidDelegate gotoEvent)
    {
        if (getAwardEvent == null || gotoEvent == null)
        {
            Debug.LogError("getAwardEvent == null || gotoEvent == null");

            return;
        }

        goBtn.gameObject.SetActive(true);

        // Finish is checked first, so a finished entry shows Get even if it also has a jump
        // module; the id becomes the click parameter.
        if (data.state == (int)AchievementType.Finish)//已完成, 可领奖
        {
            goBtn.spriteName = "button_3";
            spBtnName.spriteName = "get";
            lableBtnName.text = "Get";

            UIEventListener.Get(goBtn.gameObject).onClick = getAwardEvent;
            UIEventListener.Get(goBtn.gameObject).parameter = data.id;
        }
        else if (data.JumpModule != "0") //未完成, 可跳转
        {
            goBtn.spriteName = "button_01";
            spBtnName.spriteName = "go to";
            lableBtnName.text = "Go";

            UIEventListener.Get(goBtn.gameObject).onClick = gotoEvent;
            UIEventListener.Get(goBtn.gameObject).parameter = data.JumpModule;
        }
        else
        {
            goBtn.gameObject.SetActive(false); // 现在预设中, 不带这样素材
        }
    }
}
