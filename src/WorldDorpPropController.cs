/*
 * Controller for the world drop prefab; its dropList supplies the view's icons.
 */
using System.Collections.Generic;

//世界掉落

[PrefabAttr("Transcript/Prefab_WorldDrop")]
public class WorldDorpPropController : EasyBaseController<WorldDorpPropView>
{
    public List<WeightAward> dropList;
}
