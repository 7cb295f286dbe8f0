/*
 * Shows floating combat text at a character's HP UI position, and shows skill or awakening banners
 * with a glow effect. A batch of TextType entries is sorted by flyType and shown one every 0.8
 * seconds by a coroutine running on a MonoBehaviour the caller supplies. Each entry goes to a
 * number, word, or number-plus-text builder, and each builder ends in AddAnim, which positions the
 * text, tweens it and schedules its destruction.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
public class FlyNumber:MonoBehaviour
{
	public string text;
	public UILabel label;
	public Color color;
	Vector3 v3Temp ;
	public float speed = 0.2f;

	static GameObject go;
	public static GameObject Go {
		get {
			if(go == null){
				GameTool.LoadPrefabAsGameObject(ref go,"Number",ScenceInit.instance.hpBarPanel.transform);
			}
            go.SetActive(false);
			return go;
		}
        set {
            go = value;
        }
	}
	void Start()
	{
		label.text = text;
		label.color = color;
		Destroy(gameObject,1);
	}
	void Update()
	{
		transform.position+= new Vector3(0,speed*Time.deltaTime,0);
	}
	public static void Create(Charactor pos,TextType text,bool isRed)
	{
		if(string.IsNullOrEmpty(text.text)){
			return;
		}
		// Positive values get a leading "+" written back into the TextType itself, so the caller's
		// object changes too.
		if(!isRed){
			text.text  = "+"+ text.text;
		}

		GameObject go = CreatImageNum.CreatNum(text.text,isRed);
		if(go == null){
			return;
		}
		AddAnim(go,pos,text);
	}



	public static void Create(Charactor pos,TextType t)
	{
		if(string.IsNullOrEmpty(t.text)){
			return;
		}

		string s = t.text;
		GameObject go ;
		switch(s){
			case "中毒" : 
			case "眩晕" :
			case "混乱" :
			case "燃烧伤害" :
			case "冰冻" :
			case "中毒伤害":
            case "灼烧":										
				go = CreatImageNum.CreatWord(t.text);
				break ;
			default:
				go= CreatImageNum.CreatText(t.text);
				break ;
		}
		if(go == null){
			return;
		}
		// For UP or DOWN, an up or down arrow is attached to the right of the word, and the alpha
		// tweens are removed from both. Its x offset is half the summed widths plus one, so widths
		// 40 and 20 give x = 31.
		if(t.flyType == FlyType.UP || t.flyType == FlyType.DOWN){
			GameObject goUpDown = NGUITools.AddChild(go,CreatImageNum.UpDown);
			TweenAlpha ta =  go.GetComponent<TweenAlpha>();

			TweenAlpha tad = goUpDown.GetComponent<TweenAlpha>();

			Destroy(ta);
			Destroy(tad);

			int w = go.GetComponent<UIWidget>().width;
			int wd = goUpDown.GetComponent<UIWidget>().width;
			w = (w + wd)/2 + 1;
			goUpDown.transform.localPosition = new Vector3(w,0,0);

			if(t.flyType == FlyType.UP)
				goUpDown.GetComponent<UISprite>().spriteName = "up";
			else if(t.flyType == FlyType.DOWN)
				goUpDown.GetComponent<UISprite>().spriteName = "down";
		}
		AddAnim(go,pos,t);
	}



	public static void AddAnim(GameObject go,Charactor chara,TextType t){
		float to = 0.1f;
		float time = 1.5f;
		PlayAudio(t);
		
		Vector3 pos = chara.HpUiPos;
		if(pos == Charactor.HpUiDestroyedPos){    //如果在提示文字过程中,角色已经销毁,则不在显示hp信息,直接返回
		    return;
		}
		// Text with flyType DOWN moves 0.3 units down, and all other text moves 0.3 units up,
		// starting 0.15 below the HP UI point. UP and DOWN text is destroyed after 1 second and
		// the rest after 1.5 seconds, while the move always lasts 1 second.
		if(t.flyType == FlyType.DOWN){
			to *= - 3;
			pos.y -= 0.15f;
		}else{
			pos.y -= 0.15f;
			to *= 3;
		}

		if(t.flyType == FlyType.DOWN || t.flyType == FlyType.UP){
			time = 1.0f;
		}
		go.transform.parent = UIManager.instance.transform;
		go.transform.localScale = Vector3.one * 0.5f;
		go.SetActive(true);
		go.transform.position = pos;
		float start = go.transform.position.y;
		float end = go.transform.position.y + to;
		// Each tween step reads the character's current HP UI x again, so the text follows the
		// character sideways while y follows the tween.
		DOTween.To(
			delegate(float v) {
				Vector3 vp = go.transform.position;
                if (chara != null)
                {
                    vp.x = chara.HpUiPos.x;
                }
				vp.y = v;
				go.transform.position = vp;
			},
			start,
			end,
			1.0f
			);
		Destroy(go,time);

	}

	public static void PlayAudio(TextType t)
	{
		if(t.IsAttr()){
			if(t.flyType == FlyType.UP){
				AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/AttrAdd");
			}
			if(t.flyType == FlyType.DOWN){
				AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/AttrMinus");
			}
		}
	}


	public static void Create(Charactor pos,List<TextType> list,MonoBehaviour b)
	{
		// Entries are grouped by flyType enum order. List.Sort is not stable, so entries with
		// equal flyType may change order.
		list.Sort((TextType a,TextType c)=>{
			if(a.flyType == c.flyType){
				return 0;
			}else if(a.flyType > c.flyType){
				return 1;
			}else{
				return -1;
			}
		});
		b.StartCoroutine(ShowText(pos,list));


	}
	static IEnumerator ShowText(Charactor pos,List<TextType> list)
	{
		foreach(var s in list){
			
			if(s.flyType == FlyType.PARALLEL){
				CreateNumAndText(pos,s);
			}else{
				// Negative numbers show in red and positive numbers in green. A zero shows nothing
				// but still costs the 0.8-second wait.
				if(s.IsNum){
					int hpTemp;
					int.TryParse(s.text,out hpTemp);
					
					if(hpTemp > 0){
						Create(pos,s,false);
					}else if(hpTemp < 0){
						Create(pos,s,true);
					}
				}else{
					Create(pos,s);
				}
			}
			
			yield return new WaitForSeconds(0.8f);
		}
	}

	public static void CreateNumAndText(Charactor pos,TextType text)
	{
		// Expects text of the form "number,text": "-120,CRIT" gives a red -120 with the label to
		// its right. A zero or non-numeric first part shows nothing, and text without a comma
		// throws when ss[1] is read.
		string [] ss = text.text.Split(new char[]{','});
		int num;
		if(int.TryParse(ss[0],out num)){
			GameObject go = null;
			if(num >0){
				go = CreatImageNum.CreatNum(ss[0],false);
			}else  if(num <0){
				go =  CreatImageNum.CreatNum(ss[0],true);
			}
			if(go == null){
				return;
			}
			GameObject goText =  CreatImageNum.CreatText(ss[1]);
			goText.transform.parent = go.transform;
			int w = go.GetComponent<UIWidget>().width;
			int wText = goText.GetComponent<UIWidget>().width;
			w = (w + wText)/2;
			goText.transform.localPosition = new Vector3(w,0,0);

			AddAnim(go,pos,text);

		}

	}

	/// <summary>
	/// The skill banner is destroyed after 2.5 seconds. The glow effect is parented at its centre
	/// only when Global.BATTLE_FXS holds that key.
	/// </summary>
	public static void Create(int skillId , int roleId, bool isLeft)
	{
		GameObject go = CreatImageNum.CreateSkillTips(skillId,roleId,isLeft);

		TweenPosition tp = go.GetComponent<TweenPosition>();
		tp.AddOnFinished(new EventDelegate(delegate() {
			tp.StartCoroutine(ShowBgMask());

		}));

        GameObject prefab = null;
        if (Global.BATTLE_FXS.TryGetValue("UI_jinengjieshaoxingguang", out prefab))
        {
            GameObject bgGo = Instantiate(prefab, go.transform.position, Quaternion.identity) as GameObject;
            bgGo.transform.parent = go.transform;
            bgGo.transform.localPosition = Vector3.zero;
        }

		
		Destroy(go,2.5f);
	}

	static IEnumerator ShowBgMask(){
		yield return new WaitForSeconds(0.5f);
	}


	public static void Create(int roleId, bool isLeft)
	{
		GameObject go = CreatImageNum.CreateShiftTips(roleId, isLeft);

		TweenPosition tp = go.GetComponent<TweenPosition>();
		tp.AddOnFinished(new EventDelegate(delegate () {
			tp.StartCoroutine(ShowBgMask());

		}));

		GameObject prefab = null;
		if (Global.BATTLE_FXS.TryGetValue("UI_jinengjieshaoxingguang", out prefab))
		{
			GameObject bgGo = Instantiate(prefab, go.transform.position, Quaternion.identity) as GameObject;
			bgGo.transform.parent = go.transform;
			bgGo.transform.localPosition = Vector3.zero;
		}


		Destroy(go, 2.5f);
	}
}
