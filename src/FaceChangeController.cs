/*
 * Controller for the FaceChange prefab named in PrefabAttr, holding beforeLv, clickBack and
 * isGuider.
 */
using UnityEngine;
using System;

[PrefabAttr("FaceChange/Panel_faceChange")]
public class FaceChangeController : EasyBaseController<FaceChangeView>
{
	public FaceChangeController ()
	{
	}

	public int beforeLv;
	public Action clickBack;
	public bool isGuider = false;
}
