/*
 * Waiting window for a payment. Show starts polling the order stored in
 * LJSDKController.ins.RecentOrderId, and ChargeSuccess handles each reply. A failed query is
 * retried after a longer delay each time, and the third failure closes the window with a message.
 * AliPayResult closes the window early when the payment result is anything other than 9000.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AppearEffect(AppearType.SHRINK, 0.25f, 1.1f, true)]
public class MessagerChargeView : EasySmallView
{
    public UILabel lbTitle;
    public UILabel lbcontent;
    public UIButton btnOK;
    public GameObject goItem;
    public UIGrid grid;

    private Action actionOK;
    int retryCount;

    public void InitView()
    {
        Vector3 pos = base.transform.localPosition;
        // z is set to -2400 before the window opens.
        pos.z = -2400;
        transform.localPosition = pos;
        InitWindow();
    }

    /// <summary>
    /// 每隔5秒进入查询状态
    /// </summary>
    public void Show()
    {
        lbcontent.text = "Processing orders, please wait.";

        StartCoroutine(CheckStatus(0, 5));
    }

    private IEnumerator CheckStatus(int i, float delay)
    {
        // retryCount takes the value of i, so each retry records how many failures came before it.
        retryCount = i;
		yield return new WaitForSeconds(delay);
        ReqOrder reqOrder = new ReqOrder();
        reqOrder.QueryOrderStatus(ChargeSuccess, LJSDKController.ins.RecentOrderId);
    }

    /// <summary>
    /// Example schedule: the first query runs at 5 s; the first failure sets retryCount to 1 and
    /// retries after 10 s; the second sets it to 2 and retries after 15 s; the third sets it to 3
    /// and closes. A success closes the window and, when the mall is known, records the purchase
    /// and refreshes the charge view if it is open.
    /// </summary>
    public void ChargeSuccess(bool b, int mallId)
    {
        if (b)
        {
            CloseWindow();
            Mall mall = UserInstance.instance.playerExtra.mallInfo.Find((a) => { return a.mallId == mallId; });
            if (mall == null)
                GlobalManager.instance.messageController.Show("Recharge success");
            else
            {
                retryCount = 0;
                GlobalManager.instance.messageController.Show("You have successfully purchased " + mall.name);
                DataEyeController.PayRecord(mall.name, mall.cost);
                if (ChargeAndVIPView.Instance != null && ChargeAndVIPView.Instance.ToString()!=string.Empty && ChargeAndVIPView.Instance.enabled )
                    ChargeAndVIPView.Instance.InitView();
            }
        }
        else
        {
            retryCount++;
            if (retryCount == 1)
            {
                lbcontent.text = "Waiting for the other server to return results, please wait.";
                StartCoroutine(CheckStatus(retryCount, 10));
            }
            else if (retryCount == 2)
            {
                lbcontent.text = "The server handles some network delays. Please wait patiently.";
                StartCoroutine(CheckStatus(retryCount, 15));
            }
            else
            {
                CloseWindow();
                GlobalManager.instance.messageController.Show("Please wait for the server to handle the order information temporarily.");
            }
        
        }
    }

    public void AliPayResult(string resultStatus)
    {
        // Result 9000 leaves polling running. 100082 is reported as paid and awaiting delivery,
        // and any other value as cancelled.
        if (!resultStatus.Equals("9000"))
        {
            StopCoroutine("CheckStatus");
            CloseWindow();
            if (!resultStatus.Equals("100082"))
                GlobalManager.instance.messageController.Show("Cancel Payment");
            else
                GlobalManager.instance.messageController.Show("Payment success, waiting for delivery");
        }
    }
}
