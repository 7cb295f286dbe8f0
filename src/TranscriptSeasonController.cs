/// <summary>
/// Controller for the season list prefab; every show starts the main background sound before the
/// base show runs.
/// </summary>
[PrefabAttr("Transcript/Prefab_TranscripSeason")]
public class TranscriptSeasonController : EasyBaseController<TranscriptSeasonView>
{
    public int CurSeasonID = 1;

    public override void DoShow(BaseController subMoudle, object obj)
    {
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
        base.DoShow(subMoudle, obj);

    }
}
