/*
 * Shows one opened mail: its title, an indented body and, when the mail carries awards, a reward
 * strip plus a grid of item cells with a receive button. The panel object is reused for every
 * mail, so InitView first tears down what the last mail left. It then picks one of two fixed
 * layouts and binds the button to the mail id. A receive goes through ReqMail. On success the
 * callback shows the awards, deletes the mail through EmailView, records analytics and closes the
 * panel. EmailView is reloaded after every receive reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmailDisplayMessage : BaseView
{
	public UILabel title;
	public UILabel content;
	public UIPanel scrollViewContent;
	public UISprite ContenBg;
	public GameObject goods;
	public GameObject grid;
	public GameObject emailView;
	public GameObject awardPanel;
	public GameObject btnGet;
	public List<UISprite> awardIconList;
	public List<UILabel> awardlabelList;
	private Mail _mail;
	public EmailView ev;
	/// <summary>
	/// Item cells spawned by AddGoods for the current mail. They are destroyed on the next InitView
	/// or on a successful receive.
	/// </summary>
	private List<GameObject> objList = new List<GameObject> ();

	public void InitView (Mail mMail)
	{
		_mail = mMail;
		
		for (int i=0; i<objList.Count; i++) {
			Object.Destroy(objList[i]);
		}
		objList.Clear ();
		
		ResetAward ();
		// Unparents whatever is left in the grid, so later Reposition calls lay out only the cells
		// added for this mail.
		grid.transform.DetachChildren ();
		title.text = mMail.title;
		content.text = "　" + mMail.content;

		// With no awards the body gets the taller 310 clip height, the award panel is hidden and
		// the method returns before any button binding.
		if (null == mMail.awardlist || mMail.awardlist.Count <= 0) {
			scrollViewContent.baseClipRegion = new Vector4 (0, -61.6f, 538f, 310f);
			ContenBg.pivot = UIWidget.Pivot.Top;
			ContenBg.height = 310;
			awardPanel.SetActive (false);
			return;
		} else {
			scrollViewContent.baseClipRegion = new Vector4 (0, 0, 538, 175);
			ContenBg.pivot = UIWidget.Pivot.Top;
			ContenBg.height = 178;
			awardPanel.SetActive (true);
		}

		// j is the next free slot in awardIconList, and only non-ITEM awards use a slot. For
		// awards GOLD, ITEM, GEM: GOLD fills slot 0, ITEM adds a grid cell and GEM fills slot 1.
		// Awards past the last slot are not shown.
		int j = 0;
		for (int i=0; i<mMail.awardlist.Count; i++) {
			// Stays empty for ITEM and for unlisted types, so those skip the slot code below.
			string tuanItemId = string.Empty;
			switch (mMail.awardlist [i].type) {
			case ItemType.GOLD: 
				tuanItemId = "-2";
				break;
			case ItemType.GEM: 
				tuanItemId = "-3";
				break;
			case ItemType.LOVE: 
				tuanItemId = "-4";
				break;
			case ItemType.STRENGTH: 
				tuanItemId = "-5";
				break;
			case ItemType.EXPLOIT: 
				tuanItemId = "-7";
				break;
			case ItemType.ONE_KEY_FINISH: 
				tuanItemId = "-13";
				break;
			case ItemType.ITEM: 
				AddGoods (mMail.awardlist [i]);
				break;
			}

			if (tuanItemId != string.Empty && j < awardIconList.Count) {
				awardIconList [j].spriteName = tuanItemId;
				awardlabelList [j].text = mMail.awardlist [i].num.ToString ();
				awardlabelList [j].gameObject.SetActive (true);
				j++;
			}
		}

		UIEventListener.Get (btnGet).onClick = OnReceiveClick;
		// The mail id is boxed into parameter, and OnReceiveClick reads it back.
		UIEventListener.Get (btnGet).parameter = mMail.id;
	}
	
	/// <summary>
	/// Clears every label's text so amounts from the previous mail never show. A label is hidden
	/// only when its icon's object is active.
	/// </summary>
	void ResetAward ()
	{
		for (int i=0; i<awardIconList.Count; i++) {
			if (awardIconList [i].gameObject.activeSelf) {
				awardlabelList [i].gameObject.SetActive (false);
			}
		}

		for (int i=0; i<awardlabelList.Count; i++) {
			awardlabelList [i].text = string.Empty;
		}
	}
	
	/// <summary>
	/// Makes one grid cell from the goods template, fills it from the award and sets its press
	/// handler to show a tip from the item id plus ",1". Reposition runs after each add.
	/// </summary>
	void AddGoods (Award item)
	{
		GameObject obj = NGUITools.AddChild (grid, goods);
		obj.GetComponent<PropItem> ().InitTexture (item);
		objList.Add (obj);
		obj.AddComponent <UIEventListener>();
		UIEventListener.Get (obj).onPress = GlobalManager._instance.commTipsController.Show;
		UIEventListener.Get (obj).parameter = item.itemId + ",1";
		
		obj.SetActive (true);
		grid.GetComponent<UIGrid> ().Reposition ();
	}
	
	void OnReceiveClick (GameObject go)
	{
		// The unboxing cast succeeds only when the boxed value is exactly a long.
		long id = (long)UIEventListener.Get (go).parameter;
		new ReqMail ().Receive (CallBackReceive, id);
	}
	
	void CallBackReceive (bool bl)
	{
		if (bl) {
			GlobalManager.instance.messageItemController.Show (_mail.awardlist);
			for (int i=0; i<objList.Count; i++) {
				Object.DestroyImmediate (objList [i]);
			}
			CloseOnClick ();
			
			// Asks the server to remove the mail; that reply reloads the list as well.
			ev.Delete (_mail.id);
			GlobalManager.instance.dataEyeController.ItemGet (_mail.awardlist, DataEyeController.ProduceSource.Mail_Get);
			GlobalManager.instance.dataEyeController.Gain (_mail.awardlist, DataEyeController.ProduceSource.Mail_Get);
		} else {
			GlobalManager.instance.messageController.Show ("领取失败！");
		}

		// Runs on both outcomes, so the list is rebuilt even after a failed receive.
		ev.InitView ();
	}
	
	public void CloseOnClick ()
	{
		emailView.SetActive (true);
		gameObject.SetActive (false);
	}
}
