/*
 * Runs the panel for buying extra friend slots. Show keeps the friends view and fills the labels.
 * A buy click sends a server request, and its callback refreshes the cost and count labels, then
 * reports the new friendCountMax back to the view.
 */
using UnityEngine;

public class BuyFriendCeiling : MonoBehaviour
{
    public UILabel costLabel;
    public UILabel upNumberLabel;
    public UILabel curBuyCountLabel;

    private int curBuyCount ;
    private int upNumber = 1;
    private FriendsView friendView;
    
    public void Show(FriendsView view)
    {
        friendView = view;

        upNumberLabel.text = upNumber.ToString();
        UpdateCurBuyCountLabel();
    }

    /// <summary>
    /// 更新当前已购买次数
    /// </summary>
    private void UpdateCurBuyCountLabel()
    {
        int tmp = UserInstance.UserData.player.friendCountMax - 50;
        int curCount = tmp / upNumber;
        // Rounds (curCount+1)/5 up and multiplies by 10. With friendCountMax 62 and upNumber 1,
        // tmp and curCount are 12, 13/5 rounds up to 3, and the cost is 30.
        int cost = (curCount + 1) % 5 > 0 ? (curCount+1) / 5 + 1 : (curCount + 1) / 5;
        cost *= 10;
        costLabel.text = cost.ToString();

        // Counts down from 50 by the slots bought above the base of 50, so tmp 12 shows "(38/50)".
        curBuyCount = 50 - tmp;
        curBuyCountLabel.text = "(" + curBuyCount+"/"+50+")";
    }

    private void CallBackBuyCeilingFriend(bool flag)
    {
        Debug.LogError("CallBackBuyCeilingFriend." + flag);
        if (flag)
		{
		    UpdateCurBuyCountLabel();
		}
		friendView.CallBackAddFriendCeiling(flag, UserInstance.UserData.player.friendCountMax);
	}

    public void OnClickBuy()
    {
        new ReqPlayerFriend().AddFriendCeiling(CallBackBuyCeilingFriend);
    }

    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }
}
