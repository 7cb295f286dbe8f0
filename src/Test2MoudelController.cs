/// <summary>
///   This is a test class which is to test MoudleManager and so on.
/// </summary>
public class Test2MoudelController : BaseController
{
    /// <summary>
    /// Test controller that only returns a plain BaseView.
    /// </summary>
    public Test2MoudelController()
    {

    }
    public override BaseView GetView()
    {
        return new BaseView();
    }
}
