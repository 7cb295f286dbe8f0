/// <summary>
/// Builds the charge popup by adding its prefab under the UI manager's root object, sets the
/// popup's texture, then plays the show effect.
/// </summary>
[PrefabAttr("UIPrefab/Common/Prefab_ChargePopup")]
public class ChargePopUpController:EasySmallController<ChargePopUpView>
{
    public const string prefabPath = "UIPrefab/Common/Prefab_ChargePopup";

    public void Show()
    {
        ChargePopUpView popupView = CreateView();
        if (popupView != null)
        {
            popupView.uit.mainTextureLater = "UI/Common/1yuan";
        }
        ShowWindow();
    }

    public override ChargePopUpView CreateView()
    {
        // With no root object CreateView returns null and leaves goView as it was.
        var grid = UIManager.getGameObject();
        if (grid == null)
        {
            return null;
        }
        var prefab = GameTool.LoadPrefabByPath(prefabPath);
        goView = NGUITools.AddChild(grid, prefab).GetComponent<ChargePopUpView>();
        return goView;
    }
}
