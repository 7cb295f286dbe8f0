/*
 * Parameters for the gate select window, filled in by callers such as ChapterHelper.GotoFB and
 * ChapterSelectView before UIManager opens it; curSeason stays -1 until a caller sets it.
 */
using System.Collections.Generic;

[PrefabAttr("Transcript/Prefab_GateSelect")]
public class GateSlectController : EasyBaseController<GateSlectView>
{
    public int ChapterId;
    public int curSeason = -1;
    public int maxGateId;
    public int _gatteId;

    public static int addGateId = 0;
    /// <summary>
    /// Every assignment is logged before it is stored.
    /// </summary>
    public int gatteId
    {
        get { return _gatteId; }
        set
        {
            UnityEngine.Debug.Log("1:" + value);
            _gatteId = value;
        }
    }
    public int MaxLv;
    public bool isBack = false;
    public bool isElite;
    public bool isGetPetMode;
    public int petId;
    public int petGateId;

    public PlaceInfo placeInfo;

    public bool canTurnBack = false;
    public List<GateDefine> gateDefineData = new List<GateDefine>();   


    /// <summary>
    /// isBack becomes true on each return, and this class never sets it back to false.
    /// </summary>
    public override void DoinitBack(BaseModel model)
    {
        UIManager.NowTime("DoinitBackStart");
        isBack = true;
        base.DoinitBack(model);
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
    }
}
