/*
 * Top bar view with currency labels, back and home buttons and a mask. InitView sets its
 * background, places it at z = -150 and a screen-dependent y, and starts refreshing the labels
 * every 2 seconds. It also pins the return and close buttons with GravityLeftRight. Back and home
 * clicks are debounced against each other and then forwarded to the current UI controller's view.
 * Gold and energy clicks go to the global buy controller, and gem and VIP clicks open the charge
 * screen.
 */
using UnityEngine;
using System.Collections;
using System;


[AppearEffect(AppearType.NONE)]
public class StaticModelView : EasyBaseView<StaticModelController>
{
	private const int pos_z = -150;
	//显示金币
	public UILabel label_gem;
	public UILabel label_gold;
	public UILabel label_energy;
	public UISprite maskSprite;
    public UITexture bg;
    public Texture2D bottomBg;

    public UISprite returnBt;
    public UISprite closeBt;

	public UILabel label_friendMedal;

	public GameObject obj_enery;
	public GameObject obj_friend;

	//记录上次点击时间
	DateTime lastClickBack = DateTime.MinValue;
	DateTime lastClickHome = DateTime.MinValue;

	public static StaticModelView Instance = null;

	/// <summary>
	/// Static lock shared by every instance, guarding the two click timestamps.
	/// </summary>
	private static object locker = new object ();

	//两个点击时间间隔如果小于0.3秒则不处理
	private bool DonotClickSameTime (DateTime dt) {
		// True when dt was less than 0.3 s ago; a click 0.2 s after the other button is ignored.
		if ((DateTime.Now - dt).TotalSeconds < 0.3f) {
			return true;
		}
		return false;
	}

	public void PlayBackSound()
	{
		GameTool.PlaySoundEffect("uiCommon/ClosePanel");
	}
	
	public void TurnBack()
	{//返回处理
		lock (locker) {
			// Back checks only the last home click and records its own time for BackHome's check,
			// which mirrors this one.
			if(DonotClickSameTime(lastClickHome)){
				return;
			} else {
				lastClickBack = DateTime.Now;
			}
		}

		PlayBackSound();
        // 状态换回
        SetLabelState(false);
        // Forwarded to the current controller's view, which decides what going back does.
        UIManager.instance.getCurrUIController().GetView().ClickBack();
	}
	
	public void BackHome()
	{//返回主界面
		lock (locker) {
			if(DonotClickSameTime(lastClickBack)){
				return;
			} else {
				lastClickHome = DateTime.Now;
			}
		}

		PlayBackSound();

		// Home is handled by the current view's ClickHome, and the label state is reset
		// afterwards.
		UIManager.instance.getCurrUIController().GetView().ClickHome();
        // 状态还原
        SetLabelState(false);
	}
	
	public override void InitView()
	{
        bg.mainTextureLater = "UI/Common/General-top";
		RenderHelper.SetByGoldBg (label_gem.parent.transform, label_energy.parent.transform, label_gold.parent.transform, obj_friend.transform);
        Vector3 ttp = transform.localPosition;
        ttp.z = pos_z;
        // The y position comes from AdaptiveScreen, and z is fixed at pos_z.
        int height = AdaptiveScreen();
        ttp.y = height;  
        transform.localPosition = ttp;
        StartCoroutine(UpdateMainGameInfo());
        Debug.Log("Screen " + Screen.width + " :" + Screen.height);
        Debug.Log("Screen k" + (Screen.width * 9f / (16f * Screen.height)) + " closeBt.width " + closeBt.width);
        Debug.Log("Screen k" + closeBt.transform.position);
        
        GameTool.GravityLeftRight(returnBt);
        GameTool.GravityLeftRight(closeBt);
	}

    private int AdaptiveScreen()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        // Only a height-to-width ratio above 9:16 (such as 4:3) moves the bar: y = activeHeight /
        // 2 - 270, so 1080 gives 270. Ratios of 9:16 and wider return 0.
        if ((float)Screen.height / (float)Screen.width > 9f / 16f)
        {
            int height = root.activeHeight / 2;
            return height - 270;
        }
        return 0;
    }
	
	public void UpdateInfo()
	{
		// Without user data the labels keep their previous text.
		if(null == UserInstance.UserData)
		{
			return;
		}
		label_gold.text = UserInstance.UserData.gold.ToString();
		label_gem.text = UserInstance.UserData.diamond.ToString();
		// Energy above 9999 shows as "9999+" and is always over a fixed 200, for example "85 /
		// 200".
		string energyStr = UserInstance.UserData.energy > 9999 ? "9999+" : UserInstance.UserData.energy.ToString();
		label_energy.text = energyStr + " / " + 200;
		label_friendMedal.text = UserInstance.UserData.friendShip + string.Empty;
	}
    /// <summary>
    /// 设置显示的文字，true 为战斗界面显示义气值
    /// </summary>
    /// <param name="state"></param>
	public void SetLabelState(bool state){
        // The energy and friendship groups exclude each other: true shows friendship and false
        // shows energy.
        obj_enery.SetActive(!state);
		obj_friend.SetActive(state);
	}
	
	public void ShowMask()
	{
		maskSprite.gameObject.SetActive(true);
	}


	public void HideMask()
	{
        maskSprite.gameObject.SetActive(false);
	}
    private System.Collections.IEnumerator UpdateMainGameInfo()
    {
        // The loop ends only when Unity stops the coroutine, such as on destroy or deactivation.
        while (true)
        {
	        UpdateInfo();
	        yield return new WaitForSeconds( 2f );
        }
    }
	
	public void OnClikc_Head(){
		UIManager.instance.NextMoudle(new ArmyInformationController());
	}
	
	public void OnClick_Gold()
	{
		GlobalManager.instance.buyGoldEnergyController.BuyGold (null);
	}

	/// <summary>
	/// 活动和VIP等级界面.
	/// </summary>
	public void ClickChargeAndVIP(){
		var chargeActivityInfoController = new ChargeAndVIPController();
		UIManager.instance.NextMoudle(chargeActivityInfoController);
	}
	
	public void OnClick_Gem()
	{
		ChargeAndVIPController chargeActivityInfoController = new ChargeAndVIPController();
		// Opens the same screen as ClickChargeAndVIP, but goes straight to the charge panel.
		chargeActivityInfoController.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
		UIManager.instance.NextMoudle(chargeActivityInfoController);
	}
	
	public void OnClick_Energy()
	{
		GlobalManager.instance.buyGoldEnergyController.BuyEnergy (null);
	}
	
	private void ReceiveResult(bool b)
	{
		if (b) {
			GlobalManager.instance.messageController.Show ( "购买成功" );
		} 
		else 
			GlobalManager.instance.messageController.Show ( "购买失败" );
	}
}
