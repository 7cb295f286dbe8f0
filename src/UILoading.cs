/*
 * Drives one shared loading mask through static methods; the mask object is created from a prefab
 * under the UI root on first use and recreated if destroyed. Show and Mask raise maxLevel to the
 * level passed and turn on the mask and spinner, and MaskBoxllider does the same without touching
 * maxLevel. Close hides the mask only when its level is at least maxLevel, then resets maxLevel to
 * 0. Begin hides the mask without any level check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILoading
{
    public const int REQUESTING = 0;
    public const int LOADINGRES = 1;
    public const int IMPORTANTREQ = 2;

    static private int maxLevel = 0;

    private static GameObject _go;
    public static GameObject go{
    	get{
    		// Unity reports a destroyed object as null, so this also rebuilds the mask after it
    		// has been destroyed. With no UI root it returns null, and callers skip their work.
    		if (_go == null)
    		{
    			GameObject parent = UIManager.getGameObject();
    			if (parent == null){
    				return null;
    			}
    			GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/Common/Mask");
    			_go = NGUITools.AddChild(parent, prefab);
			}
			return _go;
		}
	}

	void Start()
	{
	}
	void Update()
	{
	}

	//请求刷新interval时间开始，起到遮罩层的作用
	public static void Begin()
	{
		if (go != null) {
			go.SetActive(false);
		}
	}
	
	//请求刷新interval时间开始，起到遮罩层的作用
	public static void Mask(int level = 0)
	{
		if (maxLevel < level){
			maxLevel = level;
		}
		if (go != null)
		{
			go.SetActive(true);
			getView().spMask.gameObject.SetActive(true);
			getView().spLoading.gameObject.SetActive(true);
		}
	}

	public static void MaskBoxllider()
	{
		if (go != null)
		{
			go.SetActive(true);
			getView().spMask.gameObject.SetActive(true);
			getView().spLoading.gameObject.SetActive(true);
		}
	}

	//显示菊花，并且半透明马克让人不可操作
	public static void Show(int level = 0)
	{
		if (maxLevel < level){
			maxLevel = level;
		}

		
		if (go != null)
		{
			go.SetActive(true);
			getView().spMask.gameObject.SetActive(true);
			getView().spLoading.gameObject.SetActive(true);
		}
	}

	public static void Close(int level = 0)
	{
		// Example: after Show(2), Close(0) and Close(1) only log, while Close(2) hides the mask
		// and resets maxLevel to 0.
		if (level < maxLevel){
			Log.i("---------Close level not enough"+level+" <max "+ maxLevel);
			return;
		}
		maxLevel = 0;
		if (go != null)
		{
			go.SetActive(false);
		}else
		{
			Debug.LogError("Close is error!");
		}
	}
	
	private static UIloadingView getView()
	{
		return go.GetComponent<UIloadingView>();
	}
	
}

public class UIloadingView : MonoBehaviour
{
	public UISprite spLoading;
	public UISprite spMask;
	private int countDown = 18;
	private void Start()
	{
		StartCoroutine(MyCountDown());
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Every enable restores the countdown to 18.
	/// </summary>
	void OnEnable()
	{
		countDown = 18;
	}

	private IEnumerator MyCountDown()
	{
		yield return new WaitForSeconds(2);
		countDown = countDown - 2;
		if(countDown<=0)
		{
			Destroy(this.gameObject);
		}
	}

}
