/// <summary>
/// Binds this controller and its view to the mode-select prefab path.
/// </summary>
[PrefabAttr( "GameModel/Prefab_GameModelSelect" )]
public class GameModelController : EasyBaseController<GameModelView>
{

}
