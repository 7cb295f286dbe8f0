/*
 * Mode-select screen with both mode buttons disabled at start. Entering fetches chapter career
 * data, stores it on the user, and opens map selection.
 */
using System.Collections.Generic;

public class GameModelView : BaseView
{
    public UIButton chaotic;
    public UIButton fairyland;

    private void Start()
    {

        fairyland.isEnabled = false;
        chaotic.isEnabled = false;
    }

    public void OnReturnClick()
    {
        ClickBack();
    }

    public void OnEnterTranscriptClick()
    {
        var request = new ReqCareer();
        request.FindChapterCareer(GetChapterCareer);
    }

    void GetChapterCareer(PlayerCareer pc1,List<GateTry> gateTry)
    {
        // Both values are stored before the next module opens, so map selection can read them.
        UserInstance.instance.PlayerCareer = pc1;
        UserInstance.instance.DailyInfo.careerTry = gateTry;
        UIManager.instance.NextMoudle(new MapSelectController());
    }
}
