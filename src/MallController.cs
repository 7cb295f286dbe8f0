/// <summary>
/// Mall screen controller; the attribute names the prefab path and the base class ties it to
/// MallView.
/// </summary>
[PrefabAttr("Mall/Prefab_Mall")]
public class MallController : EasyBaseController<MallView>
{
}
