/*
 * Manages a character's NGUI HP and energy bars, plus buff and debuff arrow icons laid out in a
 * grid. A buff bit mask becomes one arrow per set bit, and each arrow is named after its effect
 * type so RemoveState can remove them together. The HP setters turn the value into a 0..1 fill
 * ratio against maxHp.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
public class HpBarState : MonoBehaviour {
	public UIProgressBar hpBar;
	public UIProgressBar energyBar;

	public List<UISprite> states  = new List<UISprite>();
	public List<UILabel> stateTexts = new List<UILabel>();

	public UISprite occupation;

	public UIGrid gird;

	public GameObject state;
    public int maxHp;
    public int currHp;

	public TweenAlpha ta;

	/// <summary>
	/// Once this flag is set by the two-argument SetShow, SetShow(bool) no longer changes
	/// visibility.
	/// </summary>
	private bool isNever;
	
	public void AddState(RoleBuffEffectSnap rbe)
	{
		if(rbe.ups != 0){
			AddBuffIco(rbe.ups,true,rbe.effectType);
		}
		if(rbe.downs != 0){
			AddBuffIco(rbe.downs,false,rbe.effectType);
		}

		gird.Reposition();
	}

	void AddBuffIco(int i,bool isUp,int id)
	{
		List<int> list = GetBuff(i);
		foreach(int j in list){
			GameObject go = NGUITools.AddChild(gird.gameObject,state);
			go.GetComponent<UISprite>().spriteName = "arrow_up_0"+ j ;
			// Down arrows reuse the same sprites, flipped vertically by a y scale of -1.
			go.transform.localScale = new Vector3(1.0f,(isUp ? 1:-1),1.0f);
			go.SetActive(true);
			go.name = "" + id;
		}

	}

	/// <summary>
	/// Returns the 1-based positions of set bits among the low 8 bits, so 5 gives [1, 3]. Higher
	/// bits are ignored.
	/// </summary>
	public static List<int> GetBuff(int i)
	{
		List<int> list = new List<int>();
		for(int j = 1;j <9; j ++){
			int tmp = 1<<(j - 1);
			if((tmp & i) != 0){
				list.Add(j);
			}
		}
		return list;
	}
	public void RemoveState(int id)
	{
        if (gird == null)
        {
            return;
        }

		foreach(Transform t in gird.transform){
			if(t.name == id.ToString()){
				gird.RemoveChild(t);
				Destroy(t.gameObject);
			}
		}
	}

	public int CurrHp{
		get{
			return currHp;
		}
		set {
			float ratio = value * 1.0f / maxHp;
            hpBar.value = ratio;
			ShowTa(hpBar.value);
			currHp = value;
		}
	}

    public int maxEnergy;
    private float currEnegry;
    public float CurrEnegry
    {
        get
        {
            return currEnegry;
        }
        set
        {
            energyBar.value = value;
            currEnegry = value;
        }
    }

    public void ChangeHpValue(float value, bool showNumber)
    {
        // The value is truncated to an int and currHp is not clamped, so it can drop below zero or
        // rise above maxHp.
        currHp += (int)value;
		hpBar.value = currHp * 1.0f/maxHp;
		ShowTa(hpBar.value);
        if (currHp <= 0)
        {
            SetShow(false);
        }
        else
        {
            SetShow(true);
        }

        if (showNumber && value != 0)
        {
            string str = (value > 0 ? "+" : "") + value.ToString();
        }
    }

    public void SetHpValue(int v)
    {
        CurrHp = v;

    }

    public void SetShow(bool v)
    {

		if(!isNever)
			gameObject.SetActive(v);
    }
    public void SetShow(bool v,bool isNever)
    {
        gameObject.SetActive(v);
		this.isNever = isNever;
    }

	void ShowTa(float value){
	}
}
