/*
 * Mail list screen with a mail tab and a battle-record tab. InitView requests both lists. The
 * reply keeps only MailType.MAIL mails, rebuilds the grid for the tab stored in the controller and
 * starts a two-second poll that copies the battle-record red-point flag onto its tab. Rows are
 * EmailMessage clones, capped at 50 and sorted newest first. Building them also recomputes the
 * global hasNewMail and hasNewRobRcord flags. Detail panels call Delete or InitView here to reload
 * after they act.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EmailView : EasyBaseView<EmailController>
{
	/// <summary>
	/// The values are used as indexes into toggleList, so its order must match: EMAIL 0, ROB 1, PAY
	/// 2.
	/// </summary>
	public enum ClickType 
	{
		EMAIL,
		ROB,
		PAY
	}

	public GameObject item;
	public GameObject grid;
	public GameObject mailView;
	public GameObject robView;
	public GameObject noEmail;
	public UILabel lbTitle;
	public EmailDisplayMessage edm;

	/// <summary>
	/// Only the first 50 rows after sorting are created.
	/// </summary>
	const int MaxItemCount = 50;
	private List<Mail> _mailList = new List<Mail>();
	private List<PvpRecord> _robList = new List<PvpRecord>();
	public List<EmailMessage> ItemsList = new List<EmailMessage>();
	public List<UIToggle> toggleList;
	public ClickType curClickType;
	private int _unreadCount = 0;

	public override void InitView ()
	{
		new ReqMail ().QueryList (GetMailListData);
	}

    void GetMailListData(List<Mail> vMailList,List<PvpRecord> vPvpDefendList)
    {
		// Mails of any other type are dropped here, so they appear in neither the list nor the
		// red-point counts.
		_mailList = vMailList.Where (a => a.mailType == MailType.MAIL).ToList();

		_robList = vPvpDefendList;
        InitScrollViewByType(GetController().clickType);
		// Fires at once and then every 2 seconds until OnDestroy cancels it.
		InvokeRepeating ("UpdateInfo", 0, 2);
    }

    /// <summary>
    /// Turns epoch seconds into a local date string. Appending seven zeros multiplies the seconds
    /// by 10^7, giving ticks. For 86400 that is one day past the local epoch, printed as 1970/01/02
    /// in a zone at or east of UTC.
    /// </summary>
    static string GetTime(long time)
    {
        long t = time;
        System.DateTime timeStamp = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = long.Parse(t + "0000000");
        System.TimeSpan toNow = new System.TimeSpan(lTime);
        System.DateTime targetDt = timeStamp.Add(toNow);
        string ss = targetDt.ToString("yyyy/MM/dd");
        return ss;
    }

	/// <summary>
	/// The reply reloads the whole list through InitView, whatever the result.
	/// </summary>
	public void Delete(long id)
	{
		new ReqMail ().Delete (CallBackDeleteEmail, id);
	}

    void CallBackDeleteEmail(bool bl)
    {
        InitView();
    }

    void InitScrollViewByType(ClickType vType)
	{
        GetController().clickType = vType;
		// Marks the tab toggle by enum index before the rows are rebuilt.
		toggleList [(int)vType].value = true;
		// Removes the previous rows, so switching tabs never stacks two lists.
		GameTool.DeleteGridChild(grid);
        if (vType == ClickType.EMAIL || vType == ClickType.PAY)
		{
			InitScollViewInfoOfEmail();
		}
		else if (vType == ClickType.ROB)
		{
			InitScollViewInfoOfRob();
		}
	}

	void InitScollViewInfoOfEmail()
	{
		// This is the same list object as _mailList, so SortEmail reorders the stored list in
		// place.
		List<Mail> tempList = _mailList;
		if (ItemsList.Count > 0)
			ItemsList.Clear ();
		noEmail.SetActive(tempList.Count <= 0);
        SortEmail(tempList);
		for (int i = 0;i < tempList.Count && i < MaxItemCount;i ++)
		{
			GameObject childEmailItem = NGUITools.AddChild(grid,item);
			EmailMessage emailMessage = childEmailItem.GetComponent<EmailMessage>();
            // Copies the active tab type so the row's click reaches the matching handler.
            emailMessage.v_ClickType = curClickType;
			emailMessage.emailId = tempList[i].id;
			emailMessage.edm = edm;
			emailMessage.title.text = tempList[i].title;
			// sendTime is in milliseconds, while GetTime expects seconds.
			string currenTime = GetTime(tempList[i].sendTime/1000);
			emailMessage.date.text = currenTime;
			string iconName = "icon_mail";
			// A read mail always ends with icon_mail_word. An unread one gets icon_mail_reward if
			// it has awards and is not PAY_REFUSE, and icon_mail otherwise.
			if (tempList[i].mailType != MailType.PAY_REFUSE && tempList[i].awardlist != null && tempList[i].awardlist.Count > 0)
			{
				emailMessage.award.gameObject.SetActive(true);
				iconName = "icon_mail_reward";
			}
			// Any isRead value other than 1 shows the red point.
			bool isUnRead = !tempList[i].isRead.Equals(1);
			iconName = tempList[i].isRead.Equals(1) ? "icon_mail_word" : iconName;
			emailMessage.icon.spriteName = iconName;
			emailMessage.GetComponent<UIButton>().SetRedPoint(isUnRead);
			ItemsList.Add(emailMessage);
			childEmailItem.SetActive(true);
		}

		// Counted over every stored mail, not only the 50 shown. The flag is 1 if any mail is
		// unread (isRead 0) or any non-PAY_REFUSE mail has awards.
		Global.UserInstance.RedPoint.hasNewMail = (GetUnReadCount(_mailList) > 0) || (GetUnGetAwardCount(_mailList) > 0) ? 1 : 0;
	}

	private static int GetUnReadCount(List<Mail> tempList)
	{
		return tempList.Count (item => item.isRead.Equals (0));
	}

	private static int GetUnGetAwardCount(List<Mail> tempList)
	{
		return tempList.Count (item => item.mailType != MailType.PAY_REFUSE && item.awardlist != null && item.awardlist.Count > 0);
	}
	
	void InitScollViewInfoOfRob()
	{
		// Reset so the count covers only this rebuild.
		_unreadCount = 0;
		if (ItemsList.Count > 0)
			ItemsList.Clear ();
		noEmail.SetActive(_robList.Count <= 0);
		SortRobMessage(_robList);
        for (int i = 0; i < _robList.Count && i < MaxItemCount; i++)
		{
			GameObject childRobItem = NGUITools.AddChild(grid,item);
			EmailMessage emailMessage = childRobItem.GetComponent<EmailMessage>();
            emailMessage.v_ClickType = ClickType.ROB;

            // Type 10 and type 20 pick the icon, and result 1 or 0 picks the localized win or loss
            // title. Other values keep the template defaults.
            if (_robList[i].type == 10)
            {
                emailMessage.icon.spriteName = "icon_seize";
                if (_robList[i].result == 1)
                {
					emailMessage.title.text = LocalizationManager.GetInstance.Get("win");
                }
                else if (_robList[i].result == 0)
                {
                    emailMessage.title.text = LocalizationManager.GetInstance.Get("loss");
                }

            }
            if (_robList[i].type == 20)
            {
                emailMessage.icon.spriteName = "icon_taken";
                if (_robList[i].result == 1)
                {
					emailMessage.title.text = LocalizationManager.GetInstance.Get("win");
                }
                else if (_robList[i].result == 0)
                {
					emailMessage.title.text = LocalizationManager.GetInstance.Get("loss");
                }
            }
			// Revenge markers appear only on losses: revenge 1 shows canRevenge and revenge 2
			// shows aleadyRevenge.
			if (_robList[i].result == 0 && _robList[i].revenge == 1)
			{
				emailMessage.canRevenge.SetActive (true);
			}
			if (_robList[i].result == 0 && _robList[i].revenge == 2)
			{
				emailMessage.aleadyRevenge.SetActive (true);
			}
			emailMessage.emailId = _robList [i].id;
			emailMessage.date.text = GetTime (_robList [i].createTime/1000);
			emailMessage.robView = robView;
			emailMessage.pvpRecord = _robList [i];
			// Only type-20 losses not yet read by the defender get a red point and raise
			// _unreadCount.
			if (_robList [i].type == 20 && _robList [i].result == 0 && 
			    !_robList[i].isDefenderRead)
			{
				emailMessage.GetComponent<UIButton>().SetRedPoint(true);
				_unreadCount ++;
				Debug.Log("_unreadCount=" + _unreadCount);
			}
			else
			{
				emailMessage.GetComponent<UIButton>().SetRedPoint(false);
			}
			// Rewritten after each row, so after the loop it covers all rows shown. With no rows
			// it keeps its earlier value.
			Global.UserInstance.RedPoint.hasNewRobRcord = _unreadCount > 0 ? 1 : 0;

			ItemsList.Add(emailMessage);
			childRobItem.SetActive(true);
		}
	}

    /// <summary>
    /// 时间降序
    /// </summary>
    void SortEmail(List<Mail> list)
    {
        // Bubble sort by descending sendTime. Each pass k walks j from the end down to k+1 and
        // swaps when the later item is newer, so the newest remaining item rises to index k. For
        // times [1,3,2], pass 0 gives [3,1,2] and pass 1 gives [3,2,1]. Equal times are not
        // swapped.
        for (int i = list.Count - 1,k = 0; k < i; k++) 
        {
            for (int j = i; j > k; j--)
            {
                if (list[j].sendTime > list[j - 1].sendTime)
                {
                    Mail m = list[j];
                    list[j] = list[j - 1];
                    list[j - 1] = m;
                }
            }
        }
    }

    void SortRobMessage(List<PvpRecord> list)
    {
        // The same descending bubble sort keyed on createTime, applied in place.
        for (int i = list.Count - 1, k = 0; k < i; k++)
        {
            for (int j = i; j > k; j--)
            {
				if (list[j].createTime > list[j - 1].createTime)
                {
                    PvpRecord m = list[j];
                    list[j] = _robList[j - 1];
                    list[j - 1] = m;
                }
            }
        }
    }

	/// <summary>
	/// Called by a battle-record row when it is clicked. Clears hasNewRobRcord once the count
	/// reaches zero or below.
	/// </summary>
	public void UpdateData()
	{
		_unreadCount--;
		if (_unreadCount <= 0)
		{
			Global.UserInstance.RedPoint.hasNewRobRcord = 0;
		}
	}
	
	public void OnClickCloseButton ()
	{
        ClickBack();
	}

	public void OnClickRobBUtton ()
	{
		curClickType = ClickType.ROB;
		lbTitle.text = LocalizationManager.GetInstance.Get("rob");
		lbTitle.MakePixelPerfect ();
		InitScrollViewByType (ClickType.ROB);
	}

	public void OnClickEmailButton()
	{
		curClickType = ClickType.EMAIL;
		lbTitle.text = LocalizationManager.GetInstance.Get("mail");
		lbTitle.MakePixelPerfect ();
		InitScrollViewByType (ClickType.EMAIL);
	}

	/// <summary>
	/// Skips the update while the view is inactive.
	/// </summary>
	void UpdateInfo()
	{
		if (isActiveAndEnabled)
		{
			UpdateRedPointInfo();
		}
	}

	/// <summary>
	/// Copies the global flag onto the ROB tab at toggle index 1. Values other than 0 and 1 leave
	/// the red point as it is.
	/// </summary>
	void UpdateRedPointInfo()
	{
		if (Global.UserInstance.RedPoint.hasNewRobRcord == 1)
		{
			toggleList[1].GetComponent<UIButton>().SetRedPoint(true);
		}
		if (Global.UserInstance.RedPoint.hasNewRobRcord == 0)
		{
			toggleList[1].GetComponent<UIButton>().SetRedPoint(false);
		}
	}

	void OnDestroy()
	{
		// Stops the UpdateInfo repeat started in GetMailListData.
		CancelInvoke ();
	}
}
