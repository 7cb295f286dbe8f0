/*
 * Controller for the army information prefab; DefaultClose closes through the view's back action,
 * and public fields carry the options used when opening it.
 */
using System;
using UnityEngine;
using LitJson;

[PrefabAttr("Army/Prefab_ArmyInformation")]
[NoStaticTop]
public class ArmyInformationController : EasyBaseController<ArmyInformationView>
{
	public void DefaultClose ()
	{
		GetView ().ClickBack ();
	}

	public System.Action OverrideClickClose;
	public int defalutPanel;
	

	public bool IsFromPetPreFightPanel;
}
