using UnityEngine;

/// <summary>
///   This is a test class which is to test MoudleManager and so on.
/// </summary>
public class TestModelController : EasyBaseController<BaseView>
{
    /// <summary>
    /// Test controller with no behaviour of its own.
    /// </summary>
    public TestModelController()
    {

    }
}
