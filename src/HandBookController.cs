/*
 * Opens the handbook prefab; type selects the initial top tab.
 */
using UnityEngine;
/// <summary>
/// 图鉴的主界面
/// </summary>
[PrefabAttr("HandBook/Prefab_HandBook")]
public class HandBookController : EasyBaseController<HandBookView> {

	public int type;
}
