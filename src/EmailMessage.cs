/*
 * One row in the mail list. A click either reads a mail or opens a battle record, depending on the
 * ClickType that EmailView assigned. The reply to a mail read opens EmailDisplayMessage, clears
 * the red point and reloads the list.
 */
using UnityEngine;

public class EmailMessage : MonoBehaviour {

	public long emailId;
	public UILabel date;
	public UILabel title;
	public UISprite icon;
	public UISprite award;
	public GameObject aleadyRevenge;
	public GameObject canRevenge;
	public EmailDisplayMessage edm;
	public GameObject robView;
	public EmailView emailView;
	public PvpRecord pvpRecord;
	public EmailView.ClickType v_ClickType;
	public void EmailMessageOnClick()
	{
		switch (v_ClickType)
		{
		case EmailView.ClickType.EMAIL : 
			ReadMail(); 
			break;
		// Lowers EmailView's unread battle-record count before the record is fetched.
		case EmailView.ClickType.ROB : 
			emailView.UpdateData();
			gameObject.GetComponent<UIButton>().SetRedPoint(false);
			ReadRob();
			break;
		}
	
	}

	void ReadMail()
	{
		new ReqMail().Read(CallbackFun, emailId);
	}

	void CallbackFun(Mail ml)
	{
		icon.spriteName = "icon_mail_word";
		edm.InitView(ml);
		gameObject.GetComponent<UIButton> ().SetRedPoint (false);
		emailView.InitView();
		edm.gameObject.SetActive(true);
	}

	void ReadRob()
	{
		new ReqMail().ReadPvpRecord(CallBackReadRob,pvpRecord.id);
	}

	void CallBackReadRob(PvpRecord pvpRc)
	{
		// Uses the pvpRecord stored when the row was built. InitView runs before SetActive, so
		// RobDisplayMessage.OnEnable already sees the record.
		robView.GetComponent<RobDisplayMessage>().InitView(pvpRecord);
		robView.SetActive(true);
	}
}
