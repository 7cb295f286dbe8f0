/*
 * Renders one mall good as a list cell and handles buying it. Init fills labels and sprites from a
 * Mall, destroys the cell when a purchase limit is used up, starts a countdown for time-limited
 * goods and binds the click handler. A click checks VIP level and diamond balance before opening
 * the goods dialog. The dialog's purchase callback adds to buyNum, then either asks ShopMallView
 * to reload the list or calls Init again on the same Mall. That Mall object is the one held in the
 * view's list, so buyNum changes are seen there too.
 */
using UnityEngine;
using System;
using LitJson;

public class ShopItem : MonoBehaviour
{
	//名字
	public UILabel goodsName;
	//卖出数量
	public UILabel num;
	//道具购买数量
	public UILabel buyNum;
	//价格
	public UILabel lbCost;
	//金币类型
	public UISprite cost;
	//买点类型
	public UISprite costType;
	//打折
	public UISprite sellOff;
	//打多少折
	public UISprite discountNum;
	public GameObject countObject;
	public GameObject tip;

	/// <summary>
	/// Set by Init; OnClick and CallBackByGoods read and update this same object.
	/// </summary>
	Mall _mMall;
	public PropItem propItem;
	public ShopMallView shopMallView;
	/// <summary>
	/// Goods type of the tab that created this cell; it is passed back to ShopMallView.UpdateProp
	/// when the countdown ends.
	/// </summary>
	public int type;
	public UILabel label_time;
	public UILabel label_vip;
	public GameObject objTimeBg;

	public void Init(Mall mall)
	{
		this._mMall = mall;
		goodsName.text = this._mMall.name;
		if (_mMall.num > 1) {
			num.text = _mMall.num.ToString ();
		}

		if (_mMall.limitType == 1) {
			countObject.SetActive (true);
			// Personal limit shows remaining/total, e.g. limitNum 5 and buyNum 2 give "3/5".
			buyNum.text = LocalizationManager.GetInstance.Get ("shop:limitPersonal", (_mMall.limitNum - _mMall.buyNum) + "/" + _mMall.limitNum);
		
			//达到最大可购买次数
			if (_mMall.buyNum >= _mMall.limitNum) {
				Destroy (this.gameObject);
			}
		} else if (_mMall.limitType == 2) {
			countObject.SetActive (true);
			// Server-wide limit shows only the remaining count, e.g. limitNum 100 and buyNum 40
			// give 60.
			buyNum.text = LocalizationManager.GetInstance.Get ("shop:limitServer", (_mMall.limitNum - _mMall.buyNum));
			//达到最大可购买次数
			if ((_mMall.limitNum - _mMall.buyNum) <= 0) {
				Destroy (this.gameObject);
			}
		} else {
			countObject.SetActive (false);
		}

		if (_mMall.costType == 2) {
			cost.spriteName = "-2";//点卷
		} else if (_mMall.costType == 3) {
			cost.spriteName = "-3";//金币 
		} else if (_mMall.costType == 8) {
			cost.spriteName = "-8";//钻石 
		}
		lbCost.text = _mMall.cost.ToString();
		propItem.InitTexture (mall);
		switch (_mMall.labelType) {
		case 1:
			tip.SetActive (true);
			costType.gameObject.SetActive (true);
			costType.spriteName = "hot";
			break;
		case 2:
			tip.SetActive (true);
			costType.gameObject.SetActive (true);
			costType.spriteName = "new";
			break;
		case 3:
			if (_mMall.discount == 100)
				break;
			tip.SetActive (true);
			sellOff.gameObject.SetActive (true);
			costType.spriteName = "shopmall_discount";
			// The sprite name is the discount divided by ten with integer division, e.g. 80 gives
			// "8"; a discount of 100 skips the whole badge.
			discountNum.spriteName = (_mMall.discount / 10).ToString ();
			break;
		case 4:
			tip.SetActive (true);
			label_vip.text = "VIP" + _mMall.limitVIP;
			label_vip.gameObject.SetActive (true);
			break;
		}

		//限时
		if (_mMall.hasLimitTime) {
			label_time.text = string.Empty;
			objTimeBg.SetActive (true);
			//剩余时间
			DateTime now = GameTool.getTime (UserInstance.instance.GetServerTime ());
			DateTime endTim = GameTool.getTime (_mMall.limitEndTime);
			TimeSpan ts4 = endTim - now;//活动剩余时间
			//活动时间还未结束
			if (ts4.TotalSeconds > 0) {
				// Reusing an existing TimerCountDown stops repeated Init calls, such as after a
				// purchase, from stacking timers on the cell.
				TimerCountDown t = this.gameObject.GetComponent<TimerCountDown> ();
				if (t == null) {
					t = this.gameObject.AddComponent<TimerCountDown> ();
				}
				t.totalSeconds = (int)ts4.TotalSeconds;
				t.OnChange = delegate(TimeSpan ts, int totalSeconds) {
					// Days are shown while at least one remains, otherwise hours and minutes, e.g.
					// 90000 seconds shows one day.
					label_time.text = ts.Days > 0 ? "剩余:" + ts.Days + "天" : "剩余:" + ts.Hours + "小时" + ts.Minutes + "分";
				};
				t.OnOver = delegate() {
					// When time runs out the whole tab is rebuilt, and UpdateProp drops goods
					// whose end time has passed.
					shopMallView.UpdateProp (type);
				};
			}
		}

		UIEventListener.Get (this.gameObject).onClick = OnClick;

	}

	void OnClick(GameObject go)
	{
		//Vip等级不够
		if (_mMall.labelType == 4 && UserInstance.UserData.vipLevel < _mMall.limitVIP) {
			GlobalManager.instance.messageController.Show ("Vip等级不足", "Insufficient VIP level, whether to increase the VIP level to purchase the item", "确定", "取消",
			                                               delegate() {
				ChargeAndVIPController controller = new ChargeAndVIPController ();
				controller.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
				UIManager.instance.NextMoudle (controller);
			}
			, null);

			return;
		}
		// A diamond shortfall only blocks costType 2; other currencies go straight to the goods
		// dialog.
		if (_mMall.costType == 2 && _mMall.cost > UserInstance.UserData.diamond) {
			GlobalManager.GoToBuyDiamond ();
			return;
		}

		// The callback is assigned before Show so the dialog reports the bought count back to this
		// cell.
		GlobalManager.instance.goodsAttributeController.callBackWhitParam = CallBackByGoods;
		GlobalManager.instance.goodsAttributeController.Show (_mMall, 0, null, true);
	}

	//购买成功回掉方法
	void CallBackByGoods(int count)
	{
		//增加购买次数
		_mMall.buyNum += count;
		//因为限购道具属于并排展示 所以在这里单独处理
		if (_mMall.limitType == 1 || _mMall.limitType == 2) {
			// Reaching the limit reloads the list from the server instead of refreshing this cell,
			// and the grid is rebuilt.
			if (_mMall.buyNum >= _mMall.limitNum) {
				shopMallView.ReqGoods ();
				return;
			}
		}
		//重新刷新
		Init (_mMall);
	}
}
