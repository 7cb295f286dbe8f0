/*
 * Holds the prop id and the optional gate list read when GateLootView opens.
 */
using System.Collections.Generic;

[PrefabAttr( "GateLoot/Prefab_GateLoot" )]
public class GateLootController : EasyBaseController<GateLootView>
{
    public int propId;
    public List<GateSimple> gateList;
}
