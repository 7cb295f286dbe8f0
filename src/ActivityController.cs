/// <summary>
/// Controller for the activity view prefab, holding one public boolean flag that defaults to false.
/// </summary>
[PrefabAttr("Activity/Prefab_Activity")]
[NoStaticTop]
public class ActivityController : EasyBaseController<ActivityView>
{
    public bool isShowSevenDaysFirst=false;
}
