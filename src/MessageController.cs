/*
 * Wraps a MessagerView popup and offers many Show overloads that fill in defaults for title,
 * buttons, callbacks and level before forwarding to it. The view property creates the popup from
 * its prefab under the UI root on first use, and again whenever the previous one has been
 * disabled, so each call after a popup closes gets a fresh one. When no UI root exists the view is
 * null, and most overloads log instead of showing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MessageController
{
	private MessagerView _view;
	
	public MessageController()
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
	
	/// <summary>
	/// Content only: this passes an empty title and no callback, and the three-argument overload
	/// sends level 0.
	/// </summary>
	public void Show(string content)
	{
		Show (string.Empty, content, null);
	}

	public void Show(string title, List<Award> list)
	{
		Show (title, list, null, -1);
	}

	public void Show(string content, Action actionOK)
	{
		Show(string.Empty, content, actionOK);
	}
	/// <summary>
	/// 2016.10.21----添加全局--10级通用，坐骑进阶，宝石镶嵌12级，物品改造12级----
	/// </summary>
	/// <param name="content">Content.</param>
	/// <param name="actionOK">Action ok.</param>
	public void ShowPro(string content, Action actionOK)
	{
		// Like the other overloads, this one logs instead of showing when no UI window
		// exists.
		if (view != null)
		{
			// Same as the plain content overload, except the level passed to the view is 10.
			view.Show(string.Empty, content, actionOK,10);
		}
		else
			Debug.Log(" MessagerView is null");
	}
	public void Show(string title, string content, Action actionOK)
	{
		if (view != null)
		{
			view.Show(title, content, actionOK,0);
		}
		else
			Debug.Log(" MessagerView is null");
	}
	public void Show(string title, string content, Action actionOK,Action actionCanel)
	{
		if (view != null)
		{
			view.Show(title, content, actionOK,actionCanel,0);
		}
		else
			Debug.Log(" MessagerView is null");
	}
	/// <summary>
	///  2016.10.21 添加可替代等级显示，暂时没有实际用处
	/// 相关功能：性转万，时间装备召唤，时间装备洗练，坐骑幸运洗练，10级通用，坐骑进阶，宝石镶嵌12级，物品改造12级
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="content">Content.</param>
	/// <param name="actionOK">Action ok.</param>
	/// <param name="actionCanel">Action canel.</param>
	/// <param name="level">Level.</param>
	public void ShowPro(string title, string content, Action actionOK,Action actionCanel,int level)
	{
		// Button labels come from the localization keys confirm and cancel; if the view is null,
		// nothing is shown and nothing is logged.
		if (view != null)
		{
			view.Show(title, content,LocalizationManager.GetInstance.Get("confirm"),LocalizationManager.GetInstance.Get("cancel"), actionOK,actionCanel,level);
		}
	}
    //为功勋遗迹放加了字符串自定义
    public void ShowPro(string title, string content, Action actionOK, Action actionCanel,string strOK,string strCancel, int level)
    {
        if (view != null)
        {
            view.Show(title, content, strOK, strCancel, actionOK, actionCanel, level);
        }
    }
    public void Show(string title, string content, string strLabel1, string strLabel2, Action actionOk, Action actionCacel = null)
    {
        if (view != null)
        {
            view.Show(title, content, strLabel1, strLabel2, actionOk, actionCacel, 0);
        }
        else
            Debug.Log(" MessagerView is null");
    }

	public void Show(string title, List<Award> list, Action actionOK, int type = -1)
	{
		if (view != null)
		{
			// type is passed through unchanged; -1 is the default for award lists.
			if (type == -1)
			{
				view.Show( title, list, actionOK, -1);
			}
			else
			{
				view.Show(title, list, actionOK, type);
			}
		}
		else
			Debug.Log(" MessagerView is null");
	}
	
	
	public MessagerView view
	{
		get 
		{
			// MessageEnabled set to false marks a popup that has been dismissed, so a new one is
			// instantiated rather than reused.
			if (_view == null || _view.MessageEnabled == false)
			{
				GameObject window = UIManager.getGameObject ();
				if(window == null)
				{
					return null;
				}
				
				GameObject go = GameTool.LoadPrefabByPath ("UIPrefab/Common/Prefab_Messager");
				_view = NGUITools.AddChild (window, go).GetComponent<MessagerView> ();
			}
			
			return _view; 
		}
	}
	
 }
