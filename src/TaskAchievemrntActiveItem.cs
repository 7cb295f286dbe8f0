/*
 * Sets up one row of a task or achievement reward list: it writes the localized point threshold
 * into the title, fills the award icons with press tips, and shows a claim button, a claimed
 * marker or neither. Which one it shows depends on the current points and the row's claimed flag.
 * The title's first local position is cached once, so a reinitialized row is restored before it is
 * shifted again. Claimable rows set the user's red-point flag for their tab to 1, and claimed rows
 * set it to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskAchievemrntActiveItem : MonoBehaviour
{
    public UILabel lbTitle;

    public GameObject BtnGet;

    public GameObject goGetted;

    public List<PropItem> awardList;

    public GameObject taskStar;

    public TaskAchievementView taskAchievementView;

    private bool titlePosSaved;

    private Vector3 titlePos;

    /// <summary>
    /// Fills only as many icon slots as both lists allow; extra awards beyond the slot count are
    /// not shown, and unused slots are hidden.
    /// </summary>
    private void SetAwardListIcon(List<Award> list)
    {
        for (int i = 0; i < list.Count && i < this.awardList.Count; i++)
        {
            this.awardList[i].InitTexture(list[i]);
            UIEventListener uIEventListener = UIEventListener.Get(this.awardList[i].gameObject);
            // The handler is assigned only when the slot has none, so reusing the row does not
            // overwrite a handler that is already there.
            if (uIEventListener.onPress == null)
            {
                uIEventListener.onPress = GlobalManager._instance.commTipsController.Show;
            }
            // Item awards pass "itemId,1". Awards with no item id pass the negated type instead;
            // for example, type 3 gives "-3,1".
            if (list[i].itemId != 0)
            {
                uIEventListener.parameter = list[i].itemId + ",1";
            }
            else
            {
                uIEventListener.parameter = 0 - list[i].type + ",1";
            }
            this.awardList[i].gameObject.SetActive(true);
        }
        for (int j = list.Count; j < this.awardList.Count; j++)
        {
            this.awardList[j].gameObject.SetActive(false);
        }
    }

    public void InitActiveItem(TaskAchievementView.TabType type, ActiveData active, int curPoint)
    {
        if (!this.titlePosSaved)
        {
            this.titlePos = this.lbTitle.transform.localPosition;
            this.titlePosSaved = true;
        }
        // The title starts from its first position, so a reused row never keeps an earlier shift.
        this.lbTitle.transform.localPosition = this.titlePos;
        this.goGetted.SetActive(false);
        this.BtnGet.SetActive(false);
        // The Task tab uses the activePoints key and any other tab uses achievements. The row's
        // point threshold is passed as the format argument.
        string text = LocalizationManager.GetInstance.Get((type != TaskAchievementView.TabType.Task) ? "dailyTask:achievements" : "dailyTask:activePoints", new object[]
        {
            active.point
        });
        this.lbTitle.text = text;
        this.SetAwardListIcon(active.awardList);
        if (type == TaskAchievementView.TabType.Task)
        {
            this.taskStar.SetActive(true);
        }
        else
        {
            this.taskStar.SetActive(false);
            // With the star hidden on non-task tabs, the title moves to x 0 and keeps its y.
            this.lbTitle.transform.localPosition = new Vector3(0f, this.lbTitle.transform.localPosition.y, 0f);
        }
        // A row is claimable once the points reach the threshold and it is not yet claimed. For
        // example, point 60 with curPoint 60 shows the button.
        if (curPoint >= active.point && !active.isGet)
        {
            this.BtnGet.SetActive(true);
            this.lbTitle.text = "[68433a]" + text;
            UIEventListener.Get(this.BtnGet).onClick = new UIEventListener.VoidDelegate(this.taskAchievementView.OnclickGetActiveAward);
            UIEventListener.Get(this.BtnGet).parameter = active.id;
            if (type == TaskAchievementView.TabType.Task)
            {
                // The red-point flag is shared by every row of the tab, so the last row
                // initialized that sets it decides its value.
                Global.UserInstance.RedPoint.hasTaskAwardReceive = 1;
                // The shift is taken from the title's first position, so calling this again on the
                // same row keeps the title in place.
                this.lbTitle.transform.localPosition = this.titlePos + new Vector3(-6f, 0f, 0f);
                this.taskStar.SetActive(true);
            }
            else
            {
                Global.UserInstance.RedPoint.hasAchieAwardReceive = 1;
                this.taskStar.SetActive(false);
                this.lbTitle.transform.localPosition = new Vector3(0f, this.lbTitle.transform.localPosition.y, 0f);
            }
        }
        else
        {
            this.BtnGet.SetActive(false);
        }
        // This check runs last, so a claimed row always ends with the button hidden and its tab's
        // flag cleared, whatever the earlier branches set.
        if (active.isGet)
        {
            if (type == TaskAchievementView.TabType.Task)
            {
                Global.UserInstance.RedPoint.hasTaskAwardReceive = 0;
            }
            else
            {
                Global.UserInstance.RedPoint.hasAchieAwardReceive = 0;
            }
            this.goGetted.SetActive(true);
            this.BtnGet.SetActive(false);
        }
    }
}
