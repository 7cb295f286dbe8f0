/*
 * Shows a list of awards in a MessageItemView popup, recreating the popup from its prefab when
 * none exists or the last one was dismissed, and can close the current one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageItemController
{

    private MessageItemView _view;

    public MessageItemController()
    {

    }

    public void Show(List<Award> list)
    {
		Show(list,null);
    }

	public void Show(List<Award> list, Action actionOK)
	{
		if (view != null)
		{
			// Award lists are always shown with type -1.
			view.Show(list, actionOK, -1);
		}
		else
			Debug.Log(" MessagerView is null");
	}

    public MessageItemView view
    {
        get
        {
            if (_view == null || _view.MessageEnabled == false)
            {
                GameObject window = UIManager.getGameObject();
                if (window == null)
                {
                    return null;
                }

                GameObject go = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_Messager_Item");
                _view = NGUITools.AddChild(window, go).GetComponent<MessageItemView>();
            }

            return _view;
        }
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void CloseWindow()
    {
       
        // Returns without action when no popup was made or its GameObject is gone, so closing
        // twice does nothing extra.
        if (_view == null || _view.gameObject == null || _view.gameObject.ToString() == "NULL")
        {
            return;
        }
        _view.CloseWindow();
    }
}
