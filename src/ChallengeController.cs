/*
 * Remembers the gate id of the challenge last entered, so the view can re-enter it after init. It
 * also refreshes each item's info whenever the screen is shown.
 */
using UnityEngine;

[PrefabAttr("Challenge/Prefab_Challenge")]
public class ChallengeController : EasyBaseController<ChallengeView>
{
	public int currGateId = -1;

	public override void DoinitBack (BaseModel model)
	{
		base.DoinitBack (model);

		if (currGateId < 0)
						return;
		view.EnterChallengeGate ();
	}

	public override void DoShow (BaseController subMoudle, object obj)
	{
		base.DoShow (subMoudle, obj);
		view.CheckItem ();	
	}
}
