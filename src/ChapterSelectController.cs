/*
 * Controller for the chapter select window: it carries the season, the highest reachable section
 * and the auto-select flags that ChapterSelectView reads, and restarts the view's chapter build
 * when the window regains focus.
 */
using System.Collections.Generic;

[PrefabAttr("Transcript/Prefab_ChapterSelect")]
public class ChapterSelectController : EasyBaseController<ChapterSelectView>
{
    public int curSeaonID;
    public int maxChapter;
    public int maxLv;
    public bool isAutoSelectGate;
    public bool isElite;
    public bool navFromTask = false;

    public Dictionary<int, List<GateDefine>> gateDefineData = new Dictionary<int, List<GateDefine>>();

    public override void DoShow(BaseController subMoudle, object obj)
    {
        UIManager.instance.LoadAudioSoundEffect("Main_background",true);
        base.DoShow(subMoudle, obj);
    }
    /// <summary>
    /// On return from a child window, the chapter list is rebuilt only if the view still exists.
    /// </summary>
    public override void DoinitBack(BaseModel model)
    {
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
        if (view != null)
        {
            view.StartCoroutine(view.InitChapterData());
        }
    }
}
