
/// <summary>
/// Touches the first and then the second card of the star PVE view, each only when that view
/// exists, and closes the message item window in between.
/// </summary>
public class NewbieStep25 : NewbieBigStep
{
    public void Step_25_0_0()
    {
    }

    public void Step_25_1_0()
    {
        if (NewbieGuideView.Instance.starpveView != null)
        {
            NewbieGuideView.Instance.starpveView.TouchCard(0);
        }
    }

    public void Step_25_1_1()
    {
    }

    public void Step_25_1_2()
    {
        GlobalManager.instance.messageItemController.CloseWindow();
    }

    public void Step_25_2_0()
    {
        if (NewbieGuideView.Instance.starpveView != null)
        {
            NewbieGuideView.Instance.starpveView.TouchCard(1);
        }
    }

    public void Step_25_2_1()
    {
    }
}
