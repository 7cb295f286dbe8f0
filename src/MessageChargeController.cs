/*
 * Lazily creates the charge-waiting window from its prefab under the UI root and forwards Show to
 * it, logging instead when no UI root exists.
 */
using UnityEngine;

public class MessageChargeController
{
	private MessagerChargeView _view;

	public MessageChargeController()
	{

	}

	public void Show()
	{
		if (view != null)
		{
			view.Show();
		}
		else
			Debug.Log(" MessagerView is null");
	}

	public MessagerChargeView view
	{
		get
		{
			if (_view == null)
			{
				GameObject window = UIManager.getGameObject ();
				if(window == null)
				{
					return null;
				}
				
				GameObject go = GameTool.LoadPrefabByPath ("UIPrefab/Common/Prefab_Messager_Charge");
				_view = NGUITools.AddChild (window, go).GetComponent<MessagerChargeView> ();
			}
			
			return _view;
		}
	}

}
