/// <summary>
/// Binds LoadingButtonView to its login prefab with no loading screen.
/// </summary>
[NoLoadingShow]
[PrefabAttr("Login/Prefab_Load")]
[NoStaticTop]
public class LoadingButtonController : EasyBaseController<LoadingButtonView>
{
    public LoadingButtonController()
        : base()
    {
    }
}
