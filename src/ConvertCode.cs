/*
 * Sends the typed exchange code to the server and reports the outcome with a toast. The input is
 * cleared as soon as the request is sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConvertCode : MonoBehaviour
{

	public UIInput label_code;

	public void OnClickConvertButton()
	{
		if(!string.IsNullOrEmpty(label_code.value))
		{
			//去除输入中的制表符、空格、换行符
			string code = label_code.value.Trim();

			ReqCdKey cdKey = new ReqCdKey();
			cdKey.Exchange(CovertExchangeResult,code);
			label_code.value = string.Empty;
		}
		else
		{
			GlobalManager._instance.msgToastController.Show("The exchange code can not be empty!");
		}
	}
	/// <summary>
	/// A success toast appears only for a non-empty award list; an empty list shows nothing.
	/// </summary>
	public void CovertExchangeResult(List<Award> award)
	{
		if (award.Count > 0) 
		{
			GlobalManager._instance.msgToastController.Show("The exchange code is exchanged successfully! Please check the cash exchange props in the mailbox!");
		}
	}

}
