using UnityEngine;

/// <summary>
///   This is a test class which is to test MoudleManager and so on.
/// </summary>
public class TestModelView : BaseView
{
    /// <summary>
    /// Empty view used only for testing.
    /// </summary>
    public TestModelView()
    {

    }
}
