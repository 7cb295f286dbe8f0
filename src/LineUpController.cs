/*
 * Controller that opens the lineup prefab and passes its lineup type to the view.
 */
using UnityEngine;

[PrefabAttr("LineUp/Prefab_LineUp")]
[NoStaticTop]
public class LineUpController : EasyBaseController<LineUpView>
{
    public LineUpType lineUpType;
    public LineUpController ()
	{
	}
}
