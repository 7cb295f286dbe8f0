using UnityEngine;

///选服
[NoStaticTop]
[PrefabAttr("SelectService/Prefab_SelectServiece")]
public class SelectServiceController : EasyBaseController<SelectServiceView> 
{
	
}
