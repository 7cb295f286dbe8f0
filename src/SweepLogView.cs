/*
 * Popup listing dollhouse event logs, with two tabs for the player's own records and friends'
 * help. Each tab or initial load calls ReqDollHouseEvent.Log, and LogCallBack rebuilds the grid.
 * It uses type to choose InitLog or InitVisit, so type must be set before each request. Clicking
 * the mask clears the log flags, refreshes red points and closes.
 */
using UnityEngine;
using System.Collections.Generic;

[AppearEffect(AppearType.SHRINK, true)]
public class SweepLogView : EasySmallView
{
    public List<GameObject> toggleList;

    public GameObject mask;

    public UIGrid grid;
    public GameObject item;
    public UIScrollView scrollview;

    public UILabel label_non;
    public GameObject obj_nonData;

    /// <summary>
    /// Maps toggle index to record type, so toggleList must have no more than two entries, in this
    /// order.
    /// </summary>
    List<int> typeList = new List<int>() { Constant.my_record, Constant.friend_help_record };

    private int type;


    public SweepLogView()
    {
        type = Constant.my_record;
    }

	void Start ()
	{
        UIEventListener.Get(mask).onClick = delegate(GameObject go) {
            // The log flags are cleared only when drp exists; the window closes either way.
            if (SweepManager.Ins.drp != null) {
                SweepManager.Ins.drp.log = false;
                SweepManager.Ins.drp.log1 = false;
                MainDollHouseView.Instance.SetAllRedPointState();
            }

            CloseWindow();
        };
        for (int i = 0; i < toggleList.Count; i++)
        {
            UIEventListener.Get(toggleList[i]).onClick = OnClickToggle;
            UIEventListener.Get(toggleList[i]).parameter = typeList[i];
        }

	}

    void OnClickToggle(GameObject go)
    {
        // The parameter is a boxed int, which is turned into text and parsed back.
        int i = int.Parse(UIEventListener.Get(go).parameter + string.Empty);
        type = i;
        new ReqDollHouseEvent().Log(LogCallBack, i);
    }

    public void InitData()
    {
      
        new ReqDollHouseEvent().Log(LogCallBack,type);
    }


    void LogCallBack(List<LogDollHouseEventInfo> list)
    {
        GameTool.DeleteGridChild(grid.gameObject);
        // Hiding the empty-state panel first removes an earlier message when the new list has
        // entries.
        obj_nonData.SetActive(false);
        if (list.Count == 0)
        {
            switch (type)
            {
                case Constant.my_record:
                    label_non.text = "你当前还木有任何操作哟!!!";
                    break;
                case Constant.friend_help_record:
                    label_non.text = "还木有好友帮你打扫，快去邀请吧";
                    break;
                default:
                    break;

            }
            obj_nonData.SetActive(true);
        }
        

        foreach (LogDollHouseEventInfo ldh in list)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, item);
            go.SetActive(true);
            LogItem logItem = go.GetComponent<LogItem>();

            // Types other than the two tabs still add a row but leave it unfilled.
            switch (type)
            {
                case Constant.friend_help_record:
                    logItem.InitVisit(ldh);
                    break;
                case Constant.my_record:
                    logItem.InitLog(ldh);
                    break;
                default:
                    break;
            }


        }

        scrollview.ResetPosition();

    }
	
	void Update () {
	
	}
}
