/// <summary>
/// Empty controller bound to ActivityCenterView, marked with the NoStaticTop attribute.
/// </summary>
[NoStaticTop]
public class ActivityCenterController : EasyBaseController<ActivityCenterView>
{
}
