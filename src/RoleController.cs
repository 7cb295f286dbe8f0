/*
 * Carries one-shot navigation flags and a target role id that RoleView reads in InitView to open a
 * role's detail screen.
 */
using UnityEngine;
using LitJson;

public class RoleController : EasyBaseController<RoleView> {

	public bool goToSophi = false;
	public bool goToDetailRole = false;
	public int RoleId = 0;

	public bool isAutoSelectRole = false;
	public GotoType gotoType = GotoType.NON;

	public enum GotoType
	{
		NON = 0, SKILL, SOPHI, EQUIP, LEVELUP,FASHION, SHIFT, GRADE,RELATION
	}
}
