/// <summary>
/// Pairs PreFightView with its prefab and holds one back flag, defaulting to true.
/// </summary>
[PrefabAttr("PreFight/Prefab_preFight")]
public class PreFightController : EasyBaseController<PreFightView>
{
    public bool isDefalutBack = true;
}
