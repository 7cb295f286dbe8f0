/*
 * Empty role slot: a click finds this transform's index in the view's list and opens the role
 * chooser for that index.
 */
using UnityEngine;

public class LineUpRolePos : MonoBehaviour
{
	public LineUpView lineUpView;

	public void OnClick_AddRole ()
	{
		Debug.Log ("addrole");

		for (int i = 0; i < lineUpView.rolePosList.Count; i++) {
			if (lineUpView.rolePosList [i] == transform) {
				lineUpView.lineUpChooseRoleOrGem.Init (true, i);
				break;
			}
		}
	}



}
