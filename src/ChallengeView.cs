/*
 * Builds one ChallengeItem per configured ChallengeDefine under the grid from a template object,
 * lays the grid out, then runs guide step 26. EnterChallengeGate lets the controller jump straight
 * into the item whose gateId matches currGateId. CheckItem refreshes every item's info line, and
 * the help panel shows a definition's name and description.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeView : EasyBaseView<ChallengeController>
{
	public GameObject helpPanel;
	public UILabel helpTitle;
	public UILabel helpInfo;

	public GameObject item;
	public UIGrid grid;

	public override void InitView ()
	{
		List<ChallengeDefine> cds = XmlSysConfig.ChallengeDefineList;
		foreach (var cd in cds) {
			GameObject go = NGUITools.AddChild (grid.gameObject, item);
			go.SetActive (true);

			var ci = go.GetComponent<ChallengeItem> ();
			ci.Init (cd, this);
        }
        grid.Reposition();
        Guider();
    }
 
    private void Guider()
    {
        UserInstance.CheckSubGuide(26);  
        if (NewbieGuideView.Open() )
        {
            NewbieGuideView.Instance.challengeView = this;
        }
        
    }

	public void CloseHelp ()
	{
		helpPanel.SetActive (false);
	}

	public void EnterChallengeGate ()
	{
		// Every item whose gateId matches is entered, so duplicate gate ids would open more than
		// one module.
		foreach (Transform t in grid.transform) {
			var cci = t.GetComponent<ChallengeItem> ();
			if (cci != null && cci.cd.gateId == GetController ().currGateId) {
				cci.EnterModule ();
			}
		}
	}

	public void OpenHelp (ChallengeDefine cd)
	{
		helpTitle.text = cd.name + "玩法";
		helpInfo.text = cd.description;

		helpPanel.SetActive (true);
	}

	public void CheckItem ()
	{
		// Only children carrying a ChallengeItem are refreshed. InitInfo re-reads daily counts and
		// time windows and re-applies the level lock.
		foreach (Transform t in grid.GetChildList()) {
			var ci = t.gameObject.GetComponent<ChallengeItem> ();
			if (ci != null) {
				ci.InitInfo ();
			}
		}
       
    }
}
