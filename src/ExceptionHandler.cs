/*
 * Maps server error codes in a BizException to player-facing UI. It returns true when the code was
 * shown as a toast or dialog. It returns false when the caller must handle it; an unmatched code
 * is logged with its info first. Several codes read the first comma-separated field of info as an
 * id. The lookup helpers return "*" when that field is not an integer, and the handler then
 * returns false.
 */
using System;
using UnityEngine;

public class ExceptionHandler
{

	public static bool HandleMoreException (BizException be)
	{
		if (be.code == 103) {
			GlobalManager.instance.msgToastController.Show (be.info);
			return true;
		}
		if (be.code == 10019) {
            // The confirm button runs the action returned by PopUpLater, which wraps the
            // buy-energy call.
            Action buyEnery = GlobalManager.instance.messageController.view.PopUpLater(() =>
            {
                GlobalManager.instance.buyGoldEnergyController.BuyEnergy(null);
            });
            GlobalManager.instance.messageController.Show(string.Empty,
                "体力不足，是否前往购买体力？", "前往", "取消", buyEnery, null);
			return true;
		}

		if (be.code == 10035) {
			GlobalManager.instance.messageController.Show (string.Empty, "Opened at VIP " + be.info + string.Empty, "查看VIP", "取消",
			                                               () => { UIManager.instance.NextMoudle(new ChargeAndVIPController()); },
			                                               null);
			return true;
		}
		
		// Handled only when the current view is a GateSlectView. Otherwise control falls through
		// to the later checks.
		if (be.code == 31007)
        {
			BaseView currUIController = UIManager.instance.getCurrUIController().GetView();
            GateSlectView gateView = currUIController as GateSlectView;
			if (gateView != null)
            {
                // int.Parse throws if the first field of info is not an integer, unlike the
                // TryParse in the helpers.
                int gateId = int.Parse(be.info.Split(',')[0]);
                GlobalManager.instance.messageController.Show("次数不足", "挑战次数已达今日上限，\n花费10爱心重置", "重置", "取消",
				                                               () => {gateView.ResetEliteTime(gateId); },
				                                               null);
				return true;
            }
		}
		// For info "1001,3", item 1001 is looked up. An id missing from config yields an empty
		// name, and that toast is still shown.
		if (be.code == 20003)
        {
			string itemName = FindItemNameByFirstPos(be);
			if (itemName == "*") {
				return false;
			}
			GlobalManager.instance.msgToastController.Show ("Shortage of " + itemName);
			return true;
		}
		if (be.code == 120009) {
			string itemItemName = FindHouseItemNameByFirstPos(be);
			if (itemItemName == "*") {
				return false;
			}
			GlobalManager.instance.msgToastController.Show ("悬挂物" + itemItemName + "位置错误，请放入仓库后从新放入试试");
			return true;
		}
		if (be.code == 120005) {
			string itemItemName = FindHouseItemNameByFirstPos(be);
			if (itemItemName == "*") {
				return false;
			}
			GlobalManager.instance.msgToastController.Show (itemItemName + "位置冲突，请放入仓库后从新放入试试");
			return true;
		}
		if (be.code == 99888)
		{
			string info = be.info;
			GlobalManager.instance.msgToastController.Show (info);
			return true;
		}
		Log.b (be.code);
		Log.b (be.info);
		return false;
	}

	/// <summary>
	/// Splits info on commas, parses the first part and looks it up in XmlSysConfig.itemList.
	/// Returns "*" when parsing fails and an empty string when no item matches.
	/// </summary>
	private static string FindItemNameByFirstPos (BizException be)
	{
		string str = be.info.Split (',') [0];
		int itemId = 0;
		bool result = int.TryParse (str, out itemId);
		
		if (!result) {
			return "*";
		}
		string itemName = string.Empty;

		ItemBase itembase = XmlSysConfig.itemList.Find (a => a.id == itemId);
		
		if (itembase != null) {
			itemName = itembase.name;
		}
		return itemName;
	}

	/// <summary>
	/// Works like FindItemNameByFirstPos but searches XmlSysConfig.houseItem.
	/// </summary>
	private static string FindHouseItemNameByFirstPos(BizException be)
	{
		string str = be.info.Split (',') [0];
		int itemId = 0;
		bool result = int.TryParse (str, out itemId);
		
		if (!result) {
			return "*";
		}
		string itemName = string.Empty;
		HouseItem houseItem = XmlSysConfig.houseItem.Find (a => a.id == itemId);
		
		if (houseItem != null) {
			itemName = houseItem.name;
		}
		return itemName;
	}
}
