/*
 * Animates one toast: it starts at a position picked by direction and moves 50 units further over
 * appearTime. After waiting showTime it runs the callback and destroys itself, with no exit tween.
 */
using System;
using UnityEngine;

public class ToastView : MonoBehaviour
{
	public UILabel lbContent;
	//头部和底部的高度
	private float height;
	private float space = 50f;
	private Action<ToastInfoModel> back;
	private ToastInfoModel model;
	
	private float showTime = 1f;
	private float appearTime = 0.5f;
	
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void Show(ToastInfoModel model,Action<ToastInfoModel> back)
	{
		this.model = model;	
		this.back = back;
		lbContent.text = model.content;
		appear();
	}
	
	private void appear()
	{
		transform.localPosition = getPos(model.direction);
		TweenPosition tp = TweenPosition.Begin(gameObject,appearTime,getMoveDistant(model.direction));
		tp.AddOnFinished(hold);
	}
	
	private void hold()
	{
		// Invoke finds the method by the name "hide", so renaming hide leaves the toast on screen.
		Invoke("hide",showTime);
	}
	
	private void hide()
	{
		Debug.Log("ToastView hide ");
		// The callback comes first so the controller can clear isShowing and show the next toast.
		back(model);
		Destroy(this.gameObject);
	}
	
	private void finish()
	{

	}

	/// <summary>
	/// Down moves the toast 50 units lower than its start, and any other direction moves it 50
	/// units higher.
	/// </summary>
	private Vector3 getMoveDistant(ToastDirection direction)
	{
		if (direction == ToastDirection.down)
		{
			return getPos(direction) + new Vector3(0, -space,0);
		}
		else
		{
			return getPos(direction) + new Vector3(0, space, 0);
		}
	}

	private Vector3 getPos(ToastDirection direction)
	{
		if (direction == ToastDirection.down)
		{
			// Screen.height / 2 is integer division: a height of 1080 gives 540 before half of
			// height is subtracted.
			return new Vector3(0, Screen.height /2 - height / 2, 0);
		}
		else
		{
			return new Vector3(0, -Screen.height /2 + height / 2 , 0);
		}
	}
	
	
	
}
