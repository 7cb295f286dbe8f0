/*
 * Panel for pay-on-behalf mails, laid out by mailType in Init. A PAY_RQUEST mail gets a short
 * panel with cancel and send-message buttons. Other types show the first award as the item and an
 * optional second award as the cost. PAY_RECEIVE then gets a receive button, and any other type
 * gets pay and refuse buttons. Every finishing path calls CloseWindow, which shows the list again
 * and reloads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmailPay : MonoBehaviour
{
	public UILabel title;
	public UILabel content;
	public UILabel lbGem;
	public UILabel awardTitle;
	public UILabel awardCost;
	
	public GameObject RefusePanel;
	public GameObject AwardPanel;
	
	public GameObject btnSendMessage;
	public GameObject btnCancel;
	
	public GameObject btnReceive;
	public GameObject btnPay;
	public GameObject btnRefuse;
	
	public PropItem propItem;
	public UIPanel scrollViewContent;
	public UISprite ContenBg;
	public UISprite Bg;
	private Mail mMail;
	public EmailView ev;
	public GameObject emailView;
	/// <summary>
	/// One ReqMail is reused for receive calls, while pay and refuse create a new ReqMall each
	/// time.
	/// </summary>
	private ReqMail req = new ReqMail ();
	
	public void Init (Mail mail)
	{
		mMail = mail;
		title.text = mMail.title;
		content.text = mMail.content;
		
		if (mMail.mailType == MailType.PAY_RQUEST) {
			Bg.height = 290;
			RefusePanel.SetActive (true);
			AwardPanel.SetActive (false);
			
			UIEventListener.Get (btnCancel).onClick = OnClickCancel;
			UIEventListener.Get (btnSendMessage).onClick = OnClickSendMessage;
			
		} else {
			Bg.height = 371;
			RefusePanel.SetActive (false);
			AwardPanel.SetActive (true);
			
			// Outside PAY_RQUEST, awardlist must hold at least one award, because index 0 is read
			// unchecked.
			awardTitle.text = Global.GetItemBaseById (mMail.awardlist[0].itemId).name;
			
			// A second award, when present, supplies the cost figure. With one award the cost
			// label is hidden.
			if (mMail.awardlist.Count > 1) {
				awardCost.text = mMail.awardlist [1].num.ToString ();
				awardCost.gameObject.SetActive (true);
			} else {
				awardCost.gameObject.SetActive (false);
			}
			
			propItem.InitTexture (mMail.awardlist[0]);
			
			if (mMail.mailType == MailType.PAY_RECEIVE) {
				UIEventListener.Get (btnReceive).onClick = OnClickReceive;
				btnReceive.gameObject.SetActive (true);
				btnPay.gameObject.SetActive (false);
				btnRefuse.gameObject.SetActive (false);
			} else {
				UIEventListener.Get (btnPay).onClick = OnClickPay;
				UIEventListener.Get (btnRefuse).onClick = OnClickRefuse;
				btnReceive.gameObject.SetActive (false);
				btnPay.gameObject.SetActive (true);
				btnRefuse.gameObject.SetActive (true);
			}
			
		}
	}
	
	void OnClickReceive (GameObject go)
	{
		req.Receive (CallBackReceive, mMail.id);
	}
	
	void OnClickRefuse (GameObject go)
	{
		ReqMall reqMall = new ReqMall ();
		// The flag is false here and true in OnClickPay; both send the mail id to HelpPay.
		reqMall.HelpPay (CallBackRefuse, mMail.id, false);
	}
	
	void OnClickPay (GameObject go)
	{
		ReqMall reqMall = new ReqMall ();
		reqMall.HelpPay (CallBackPay, mMail.id, true);
	}
	
	void OnClickSendMessage (GameObject go)
	{
	}
	
	void OnClickCancel (GameObject go)
	{
		CloseWindow ();
	}
	
	/// <summary>
	/// A false result does nothing, and the window stays open.
	/// </summary>
	void CallBackReceive (bool b)
	{
		if (b) {
			GlobalManager.instance.messageItemController.Show (mMail.awardlist);
			// Deletion is requested before closing, and CloseWindow reloads the list too.
			ev.Delete (mMail.id);
			CloseWindow ();
		}
	}
	
	void CallBackRefuse (List<Award> list)
	{
		CloseWindow ();
	}
	
	void CallBackPay (List<Award> list)
	{
		GlobalManager.instance.msgToastController.Show ("代付成功， 您的好友将通过邮件接收代付后的道具");
		CloseWindow ();
	}
	
	public void CloseWindow ()
	{
		gameObject.SetActive (false);
		emailView.SetActive (true);
		ev.InitView ();
	}
}
