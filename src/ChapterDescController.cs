/// <summary>
/// Show destroys any existing description view and builds a new one from the Prefab_ChapterDesc
/// prefab under the current UI screen. It then shows the window and assigns season, chapter and
/// callback before calling Init, which reads those values. CreateView returns null when there is no
/// current screen object.
/// </summary>
public class ChapterDescController : EasySmallController<ChapterDescView>
{
    public ChapterDescController()
    {

    }

    public void Show(int seasonId, int chapterId, System.Action action = null)
    {
        if (goView != null && goView.gameObject != null)
            UnityEngine.Object.Destroy(goView.gameObject);

        goView = CreateView();
        ShowWindow();
        goView.seasionId = seasonId;
        goView.chapterId = chapterId;
        goView.action = action;
        goView.Init();
    }

    public override ChapterDescView CreateView()
    {
        UnityEngine.GameObject GONowScreen = UIManager.getGameObject();
        if (GONowScreen == null)
            return null;

        // Create Prefab_ChapterDesc
        UnityEngine.GameObject go = GameTool.LoadPrefabByPath("UIPrefab/Transcript/Prefab_ChapterDesc");
        return NGUITools.AddChild(GONowScreen, go).GetComponent<ChapterDescView>();
    }
}
