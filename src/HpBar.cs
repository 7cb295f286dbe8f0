/*
 * Tracks HP for a tk2d bar by clipping the front sprite's width to hpCurr/hpMax, and hides both
 * sprites when HP reaches zero.
 */
using UnityEngine;
using DG.Tweening;


public class HpBar : MonoBehaviour {
	public tk2dClippedSprite hpF;
	public tk2dSprite hpB;
	
	public float hpMax;
	public float hpCurr;

	public void ChangeHpValue(float value,bool showNumber)
	{
		// The result is clamped to 0..hpMax. For example, with hpMax 100 and hpCurr 90, a value of
		// +25 gives 100 and a full-width clip.
		hpCurr +=value;
		if(hpCurr > hpMax){
			hpCurr = hpMax;
		}

		if(hpCurr < 0){
			hpCurr = 0;
		}

		hpF.ClipRect = new Rect(0,0,hpCurr/hpMax,1.0f);
		if(hpCurr <= 0){
			SetBarShow(false);
		}else{
			SetBarShow(true);
		}

		if(showNumber && value != 0){
			string str = (value > 0?"+":"")+value.ToString();
			TextType text = new TextType(str,FlyType.BLOOD);
		}
	}
	
	public void SetHpValue(float value)
	{
		if(value < 0){
			value = 0;
		}
		if(value > hpMax){
			value = hpMax;
		}

		if(value > 0){
			SetBarShow(true);
		}

		hpCurr = value;
		hpF.ClipRect = new Rect(0,0,value/hpMax,1.0f);
	}

	public void SetBarShow(bool b){
		MeshRenderer mr0 = hpF.GetComponent<MeshRenderer>();
		MeshRenderer mr1 = hpB.GetComponent<MeshRenderer>();
		mr0.enabled = b;
		mr1.enabled = b;
	}
}
