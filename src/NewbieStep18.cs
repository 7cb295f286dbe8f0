
/// <summary>
/// Closes the guide view and begins the battle, then opens the transcript and presses the gate
/// view's chapter box.
/// </summary>
public class NewbieStep18 : NewbieBigStep
{
    public void Step_18_0_0()
    {
        NewbieGuideView.Instance.Close();
        ScenceInit.instance.l.BeginBattle();
    }

    public void Step_18_1_0()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_18_2_0()
    {
        NewbieGuideView.Instance.gateView.OnClickChapterBox();
    }
}
