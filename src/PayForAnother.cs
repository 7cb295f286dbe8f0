/*
 * Lets a player ask a friend to pay for a mall item. Init stores the item id and count and
 * requests the friend list. The reply's callback builds one row per friend, up to 50, in the grid.
 * Each row's button carries that friend's playerId, and clicking it sends a pay request with the
 * stored mall id and count. A successful reply shows a toast and hides this window.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayForAnother : MonoBehaviour
{

    public int num;

    private int mallId;

    private bool isUpdateData;

    public GameObject friendItem = null;

    public UIGrid grid;

    private List<PlayerFriendInfo> mMyFriendList = new List<PlayerFriendInfo>();

    /// <summary>
    /// 代付
    /// </summary>
    /// <param name="mallId"></param>
    /// <param name="count"></param>
    public void Init(int mallId,int count)
    {
        this.mallId = mallId;

        this.num = count;

		ReqPlayerFriend request = new ReqPlayerFriend();

		request.QueryFriendList(this.GetFriends);
    }

	private void GetFriends(List<PlayerFriendInfo> friendList)
	{
		this.mMyFriendList = friendList;
		
		this.UpdatePanel();
	}
	
	/// <summary>
	/// isUpdateData is set once the first row is built, so later friend-list replies add no rows; a
	/// reply with zero friends leaves it false.
	/// </summary>
	void UpdatePanel()
	{
		///用于判断刷新数据
		if(isUpdateData)
		{
			return;
		}
		
		for (int i = 0; i < mMyFriendList.Count && i < 50; i++) 
		{
			///动态创建副本在Grid下
			GameObject Tem = NGUITools.AddChild(grid.gameObject,friendItem) as GameObject;

			///查找Image设置头像ID
			Tem.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = mMyFriendList[i].head.ToString();
			
			///查找Label显示名称
			Tem.transform.FindChild("Label").GetComponent<UILabel>().text = mMyFriendList[i].name;
			
			///查找Label显示名称vip等级
			Tem.transform.FindChild("vipLabel").GetComponent<UILabel>().text = mMyFriendList[i].vipLevel.ToString();
			
			UIEventListener.Get(Tem.transform.FindChild("Btn").gameObject).onClick = OnClickPayForAnother;

			UIEventListener.Get(Tem.transform.FindChild("Btn").gameObject).parameter = mMyFriendList[i].playerId;

			Tem.SetActive(true);
			grid.Reposition();
			
			isUpdateData = true;
		}
	}

    private void OnClickPayForAnother(GameObject go)
    {
        // Reads back the playerId that UpdatePanel stored on this row's button.
        long id = (long)UIEventListener.Get(go).parameter;

        ReqMall request = new ReqMall();

        request.RequestPay(this.CallBackPayFor, id, this.mallId,this.num);
    }


    private void CallBackPayFor(bool b)
    {
        if (b)
        {
            GlobalManager.instance.msgToastController.Show("请求邮件已经发送咯，好友代付后物品将通过邮件发送给您，耐心等待好友给您回复吧！");

            CloseWindow();
        }
    }

    private void CloseWindow()
    {
        gameObject.SetActive(false);
    }

 
}
