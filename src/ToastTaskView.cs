/*
 * Animates one task toast: the panel slides from posStart to posHold over appearTime and stays for
 * showTime. It then slides to posEnd, after which the callback runs and the object destroys
 * itself.
 */
using System;
using UnityEngine;

public class ToastTaskView : MonoBehaviour
{
	public UILabel lbTitle;
	public UILabel lbContent;
	public GameObject panel;
	private Action<ToastTaskModel> back;
	private ToastTaskModel model;
	private float showTime = 1f;
	private float appearTime = 0.5f;
	private Vector3 posStart = new Vector3(350, -436, 0);
	private Vector3 posHold = new Vector3(220, -436, 0);
	private Vector3 posEnd = new Vector3(220, -550, 0);
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void InitView()
	{

	}

	public void Show(ToastTaskModel model,Action<ToastTaskModel> back)
	{
		this.model = model;	
		this.back = back;

		lbContent.text = model.content;
		lbTitle.text = model.title;

		appear();
	}

	
	private void appear()
	{
		panel.transform.localPosition = posStart;
		TweenPosition tp = TweenPosition.Begin(panel,appearTime,posHold); 
		tp.AddOnFinished(hold);
	}
	
	private void hold()
	{
		// Invoke looks the method up by the name "hide", so renaming hide stops the toast from
		// leaving.
		Invoke("hide",showTime);
	}
	
	private void hide()
	{
		TweenPosition tp = TweenPosition.Begin(panel,appearTime,posEnd); 
		tp.AddOnFinished(finish);
	}
	
	private void finish()
	{
		// The callback runs before Destroy so the controller can show the next toast.
		back(model);
		Destroy(this.gameObject);
	}
}
