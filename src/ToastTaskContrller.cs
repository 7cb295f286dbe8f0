/*
 * Queues task toasts with a title and content and shows them one at a time through ToastTaskView.
 * Show appends a model and tries to display the head of the queue; the view's ShowBack callback
 * removes it and shows the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToastTaskModel
{
	public string content;
	public string title;
}

public class ToastTaskContrller
{
	private bool isShowing = false;
	/// <summary>
	/// Static, so queued toasts are shared by every instance and outlive any one of them, while
	/// isShowing belongs to each instance.
	/// </summary>
	private static List<ToastTaskModel> _listToast;
	
	public static List<ToastTaskModel> listToast
	{
		get{
			if(_listToast == null)
			{
				_listToast = new List<ToastTaskModel>();
			}
			return _listToast;
		}
	}

	public void CheckDelayToast() {
		Debug.Log("检查是否有没显示的toast  listToast.Count:" + listToast.Count);
		if (listToast.Count > 0)
		{
			ShowFirstModel();
		}
	}

	public void Show(string content,string title)
	{
		ToastTaskModel model = new ToastTaskModel();
		model.content = content;
		model.title = title;
		listToast.Add(model);
		ShowFirstModel();
	}

	private void ShowFirstModel()
	{
		if(!isShowing && listToast.Count >0)
		{
			// Without a UI root nothing is shown and the toast stays queued for CheckDelayToast.
			ToastTaskView view = getNewView();
			if(view == null)
			{
				return ;
			}
			isShowing = true;
			view.Show(listToast[0],ShowBack);
		}
	}

	private void ShowBack(ToastTaskModel model)
	{
		listToast.Remove(model);
		isShowing = false;
		ShowFirstModel();
	}

	public ToastTaskView getNewView()
	{
		GameObject parent = UIManager.getGameObject();
		if (parent == null){
			return null;
		}
		GameObject prefab = GameTool.LoadPrefabByPath("PrefabLight/Moudle/Messager/Prefab_ToastTask");
		return NGUITools.AddChild(parent, prefab).GetComponent<ToastTaskView>();
	}

}
