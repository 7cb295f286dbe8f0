/// <summary>
/// Turns all three doll-house gesture flags on, closes the guide view and opens the transcript from
/// the main game view, then calls gateView.GuiderCallBack with 6 and later MakeWar.
/// </summary>
public class NewbieStep13 : NewbieBigStep
{

    public void Step_13_2_0()
    {
        MainDollHouseView.GuiderMove = true;
        MainDollHouseView.GuiderScale = true;
        MainDollHouseView.GuiderRotate = true;
        NewbieGuideView.Instance.Close();
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_13_3_0()
    {
        NewbieGuideView.Instance.gateView.GuiderCallBack(6);
    }

    public void Step_13_4_0()
    {
        NewbieGuideView.Instance.Close();
        NewbieGuideView.Instance.gateView.MakeWar();
    }
}
