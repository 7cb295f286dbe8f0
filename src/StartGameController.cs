/*
 * Shows the start-game prefab, takes its view of type T, initialises it and links it back to this
 * controller before AfterShow.
 */
using UnityEngine;

/// <summary>
/// 进入游戏 Control
/// </summary>
public class StartGameController<T> : BaseController where T : BaseView
{
	private T view;

	public StartGameController() : base()
	{
	}

	public override void DoInit()
	{
		GameObject go = UIManager.instance.ShowPanel("StartGame/Prefab_UIStartGame", "001");
		view = go.GetComponent<T>();
        view.InitView();
		view.controller = this;
		AfterShow();
	}

	public override BaseView GetView()
    {
        
        return view;
    }
}
