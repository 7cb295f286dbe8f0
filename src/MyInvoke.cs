/*
 * Runs a callback once after the seconds given to InitView have elapsed, draining an optional
 * sprite's fill meanwhile, then hides the sprite and removes this component.
 */
using System;
using UnityEngine;
public class MyInvoke:MonoBehaviour {
	private Action back;
	private UISprite sp;
	private int second;
	private float curTime;
	private bool isStart=false;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(isStart){
			curTime +=Time.deltaTime;
			if(sp!=null){
			// Fill falls from 1 toward 0; 1.5 s into a 3 s timer it is 0.5.
			sp.fillAmount = 1-curTime/second;

			}
			if(curTime>second){
				isStart=false;
               finish();
			}

		}
	}
	public void InitView(int second,Action back,UISprite sp=null){
		isStart=true;
		this.second= second;
		this.back=back;
		this.sp=sp;
		if(sp!=null){
			this.sp.gameObject.SetActive(true);
		}
}
	private void finish(){
		if(sp!=null){
			sp.gameObject.SetActive(false);
		}
		this.back();
		Destroy(this);
	}


}
