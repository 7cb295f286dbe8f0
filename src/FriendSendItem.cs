/*
 * One row of the friend gift panel. InitItem takes the item id and daily send limit from a config
 * row, sets the icon and name, then refreshes. UpdateItem reads today's given count and the bag
 * count to fill the labels and enable or grey out the send button. Sending needs VIP 6 or higher;
 * below that, a dialog offers the VIP screen. A successful send refreshes the row.
 */
using UnityEngine;

public class FriendSendItem : MonoBehaviour
{
    #region item sample

    /// <summary>
    /// 要赠送的物品
    /// </summary>
    public PropItem IconPropItem;
    /// <summary>
    /// 物品名称
    /// </summary>
    public UILabel ItemName;
    /// <summary>
    /// 物品数目
    /// </summary>
    public UILabel ItemCount;
    /// <summary>
    /// 已赠送
    /// </summary>
    public UILabel SendedCount;
    /// <summary>
    /// 赠送按钮
    /// </summary>
    public UIButton SendBtn;

    #endregion

    #region private value

    private long _friendId;
    private int _itemId;

    /// <summary>
    /// Daily limit, taken from the config's xvalue.
    /// </summary>
    private int _totalCanSendCount;

    private const int VipLimit = 6;

    #endregion

    #region func interface

    /// <summary>
    /// 创建面板中的item
    /// </summary>
    /// <param name="friendId"></param>
    /// <param name="funcoConfig"></param>
    public void InitItem(long friendId, FuncConfig funcoConfig)
    {
        _friendId = friendId;
        _itemId = funcoConfig.xkey;
        _totalCanSendCount = funcoConfig.xvalue;
        IconPropItem.InitTexture(_itemId);
        ItemName.text = GameTool.GetNameByItemId(_itemId);
        UIEventListener.Get(SendBtn.gameObject).onClick = OnClickSendBtn;
        UpdateItem();
    }

    #endregion

    #region  private func

    /// <summary>
    /// 更新
    /// </summary>
    private void UpdateItem()
    {
        int req = GetGivenCount(_itemId);
        int itemCount = GameTool.GetBagPropNumById(_itemId);
        ItemCount.text = itemCount.ToString();
        // Shows sends left over the limit: a limit of 5 with 2 given today reads "(3/5)".
        SendedCount.text = string.Format("({0}/{1})", _totalCanSendCount - req, _totalCanSendCount);
        SetSendBtnState(itemCount, req, _totalCanSendCount);
    }

    /// <summary>
    /// 设置赠送按钮
    /// </summary>
    /// <param name="itemCount"></param>
    /// <param name="sended"></param>
    /// <param name="total"></param>
    private void SetSendBtnState(int itemCount, int sended, int total)
    {
        // Enabled only while sends remain and the bag holds at least one item. Five given of 5, or
        // zero items, disables the collider and switches the sprite.
        bool flag = (sended >= total || itemCount <= 0)?false:true;
        SendBtn.GetComponent<BoxCollider>().enabled = flag;

        string state = flag?"button_4":"button_01";
        SendBtn.normalSprite = state;
        SendBtn.GetComponent<UISprite>().spriteName =state;
    }

    #endregion

    #region  Responses

    /// <summary>
    /// 赠送按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickSendBtn(GameObject go)
    {
        // At VipLimit (6) or higher the request is sent; lower levels get a dialog whose confirm
        // opens the charge and VIP screen.
        if (UserInstance.UserData.vipLevel >= VipLimit)
        {
            new ReqPlayerFriend().GiveItem(CallBack, _friendId, _itemId);
        }
        else
        {
            GlobalManager.instance.messageController.Show(string.Empty, "Send Daily Gift Items Opened At VIP" + VipLimit, "Go VIP", "Cancel", () =>
            {
                UIManager.instance.NextMoudle(new ChargeAndVIPController());
            }, null);
        }
    }

    #endregion

    private void CallBack(bool b)
    {
        // A failed send leaves the labels unchanged.
        if (b == false)
        {
            return;
        }
        UpdateItem();
    }

    static int GetGivenCount(int id)
    {
        ItemGiven r = UserInstance.instance.DailyInfo.dailyPresentGiven.Find(a => a.itemId == id);
        // No record for the item today counts as zero given.
        return r == null ? 0 : r.givenToday;
    }
}
