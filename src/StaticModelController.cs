/*
 * Manages the shared top bar, which is created once and held in staticModel. Create builds its
 * controller and view, then stores the view's object here and the view in
 * StaticModelView.Instance. Hide and Show toggle the bar, and Show creates it on first use.
 * CheckHideTop decides for each other controller whether the bar is shown.
 */
using System;
using System.Reflection;

[PrefabAttr("StaticModel/Prefab_StaticTop")]
[NoLoadingShow]
public class StaticModelController : EasyBaseController<StaticModelView>
{
	public static UnityEngine.GameObject staticModel;

	public StaticModelController()
		: base()
	{
	}

	public static void Create()
	{
		// A second call does nothing once the bar object exists.
		if (staticModel == null)
		{
			StaticModelController smc = new StaticModelController();
			smc.DoInit();
			if (smc.view != null && smc.view.gameObject != null)
			{
				staticModel = smc.view.gameObject;
			}
			else
			{
				Log.i("没有找到StaticModel");
			}
			StaticModelView.Instance = smc.view;
		}
	}

	public static void HideStaticMoudle()
	{
		if (staticModel != null)
		{
			staticModel.SetActive(false);
		}
	}

	public static void ShowStaticMoudle()
	{
		if (staticModel != null)
		{
			staticModel.SetActive(true);
		}
		else
		{
			Create();
		}
	}

	/**
     * 带有NoStaticTop标识的界面隐藏顶部按钮，否则显示顶部按钮
     * @param bc      控制器
     */
	public static void CheckHideTop(BaseController bc)
	{
		// The top bar's own controller never changes its visibility.
		if (bc.GetType() != typeof(StaticModelController))
		{
			Action[] actions = new Action[2] { HideStaticMoudle, ShowStaticMoudle };
			// 是否带有NoStaticTop标识
			NoStaticTop noStaticTop = (NoStaticTop)Attribute.GetCustomAttribute(bc.GetType(), typeof(NoStaticTop));
			// 有标识则隐藏顶部按钮，否则显示
			Action action = noStaticTop != null ? actions[0] : actions[1];
			// 控制器标记强制显示隐藏才起作用
			if (bc.forceNoStaticTop != null)
			{
				// A set forceNoStaticTop overrides the attribute: true hides the bar and false
				// shows it.
				action = bc.forceNoStaticTop.Value() ? actions[0] : actions[1];
			}
			action();
			Log.b("HideTop:" + bc.GetType() + "," + action.Method);
		}
	}
}
