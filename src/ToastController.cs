/*
 * Queues toasts and shows them one at a time. Show appends a model and calls ShowFirstModel, which
 * creates a ToastView for the head of the queue only when none is showing. When the view calls
 * ShowBack, that model is removed and the next one is shown. If no UI root exists the toast stays
 * queued, and CheckDelayToast can show it later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToastInfoModel
{
	public string content;
	public ToastDirection direction;
}

public class ToastController
{
	/// <summary>
	/// True while a view is on screen; cleared only by ShowBack.
	/// </summary>
	private bool isShowing = false;
	private List<ToastInfoModel> _listToast;
	
	public List<ToastInfoModel> listToast
	{
		get{
			if(_listToast == null)
			{
				_listToast = new List<ToastInfoModel>();
			}
			return _listToast;
		}
	}

	public void CheckDelayToast()
	{
		if (listToast.Count > 0)
		{
			Debug.Log("ToastController  CheckToast");
			ShowFirstModel();
		}
		
	}

	/// <summary>
	/// 展示toast,默认在下方
	/// </summary>
	/// <param name="content">Content.</param>
	public void Show(string content)
	{
		Show(content,ToastDirection.down);
	}

	/// <summary>
	/// 展示toast
	/// </summary>
	/// <param name="content">Content.</param>
	/// <param name="direction">Direction.顶部和底部</param>
	public void Show(string content,ToastDirection direction)
	{
		ToastInfoModel model = new ToastInfoModel();
		model.content = content;
		model.direction = direction;
		listToast.Add(model);
		ShowFirstModel();
	}

	private void ShowFirstModel()
	{
		if(!isShowing && listToast.Count >0)
		{
			// isShowing is set only after a view exists, so a failed creation leaves the queue
			// ready for another try.
			ToastView view = getNewView();
			if(view == null)
			{
				Debug.Log("toast  --  view  is  null"+listToast.Count);
				return ;
			}
			isShowing = true;
			view.Show(listToast[0],ShowBack);
		}
	}

	private void ShowBack(ToastInfoModel model)
	{
		// Removal is by reference, so the model given to the view must be the queued one.
		listToast.Remove(model);
		isShowing = false;
		ShowFirstModel();
	}

	public ToastView getNewView()
	{
		GameObject parent = UIManager.getGameObject();
		if (parent == null){
			return null;
		}
		GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_Messager_Toast");
		return NGUITools.AddChild(parent, prefab).GetComponent<ToastView>();
	}

}
