/// <summary>
/// Controller for the gate detail prefab; it holds the chosen gate and map mode for the view. On
/// show, when a battle field exists, its star result goes to the front of the career list before
/// the view refreshes.
/// </summary>
[PrefabAttr("Transcript/Prefab_TranscriptDescription")]
public class TranscriptButtonDescriptionController : EasyBaseController<TranscriptButtonDescription>
{
    public GateDefine CurrDefine;
    public MapSelect mapSelect;

    public override void DoShow(BaseController subMoudle, object obj)
    {
        if (BattleInstance.Field != null)
        {
            int star = BattleInstance.Field.result.star;
            SectionInfo info = new SectionInfo();
            info.gateId = CurrDefine.gateId;
            info.star = star;
            UserInstance.instance.PlayerCareer.careerInfo.Insert(0, info);
        }

        view.InitView();
    }
}
