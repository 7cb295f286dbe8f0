/*
 * Builds floating battle text widgets from NGUI prefabs: image digits, image words, plain text
 * labels, and side-specific skill or awakening banners. Each prefab is loaded the first time its
 * static property is read and is reused after that. Each creator instantiates a fresh copy and
 * fills it through the CreatImageNum component the prefab carries. Banner head icons go through a
 * static texture cache, which is filled as textures are delivered.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
public class CreatImageNum : MonoBehaviour {
	public UIGrid gird;
	public UISprite numGo;

	public UISprite skillName;
	public UISprite headIco;
	public UITexture headIcoTexture;
	public UILabel labelSkillName;
	
	/// <summary>
	/// Maps a display word to its sprite name. CreatWord builds an image only for words listed here
	/// and returns null for any other word.
	/// </summary>
	public static Dictionary<string, string> imgNames = new Dictionary<string, string>(){
		{"反伤","anti_injury"}, {"攻击","attack"}	, {"被克制","be_restrained"}, {"燃烧伤害","burn_injury"}, {"免爆","burst_free"}, {"混乱","chaos"},
		{"暴击","crit"}, {"防御","defense"}	, {"降伤","fall_injury"}, {"冰冻","frozen"}, {"命中","hit"}, {"增加","increase"},
		{"中毒伤害","poison_damage"}, {"减少","reduce"}	, {"克制","restraint"}, {"速度","speed"}, {"吸伤","suction_injury"}, {"眩晕","vertigo"},
		{"闪避","dodge"}, {"灼烧","burn"} , {"中毒","poison"}
	};

	/// <summary>
	/// This static field is shared by all instances. If the loaded object is destroyed, Unity's
	/// null check reports it as null, so the getter loads it again.
	/// </summary>
	static GameObject numgo;
	public static GameObject Go {
		get {
			if(numgo == null){
				numgo = GameTool.LoadPrefabByPath("GamePrefab/Other/ImageNum");
			}
			return numgo;
		}
	}

	static GameObject imageWord;
	public static GameObject ImageWord {
		get {
			if(imageWord == null){
				imageWord = GameTool.LoadPrefabByPath("GamePrefab/Other/ImageWord");
			}
			return imageWord;
		}
	}

	static GameObject textWord;
	public static GameObject TextWord {
		get {
			if(textWord == null){
				textWord = GameTool.LoadPrefabByPath("GamePrefab/Other/TextWord");
			}
			return textWord;
		}
	}

	static GameObject skillTipsGo1;
	public static GameObject SkillTipsGo1{
		get {
			if(skillTipsGo1 == null){
				skillTipsGo1 = GameTool.LoadPrefabByPath("GamePrefab/Other/SkillTips1");
			}
			return skillTipsGo1;
		}
	}
	static GameObject skillTipGo2;
	public static GameObject SkillTipsGo2{
		get {
			if(skillTipGo2 == null){
				skillTipGo2 = GameTool.LoadPrefabByPath("GamePrefab/Other/SkillTips2");
			}
			return skillTipGo2;
		}
	}

	static GameObject upDown;
	public static GameObject UpDown{
		get {
			if(upDown == null){
				upDown = GameTool.LoadPrefabByPath("GamePrefab/Other/UpDown");
			}
			return upDown;
		}
	}

	/// <summary>
	/// Each character of s becomes one sprite named with an "r" or "g" prefix plus that character,
	/// so red "-35" gives "r-", "r3" and "r5". The root width is cellWidth times the character
	/// count, and the grid moves left by half of that to centre the digits.
	/// </summary>
	public static GameObject CreatNum(string s,bool isRed = false){
		GameObject go = Instantiate(Go) as GameObject;
		go.transform.localScale = Vector3.one;
		CreatImageNum num = go.GetComponent<CreatImageNum>();
		foreach(char c in s){
			GameObject g = NGUITools.AddChild(num.gird.gameObject,num.numGo.gameObject);
			g.SetActive(true);
			g.GetComponent<UISprite>().spriteName = (isRed ? "r":"g") + c;
			g.GetComponent<UISprite>().MakePixelPerfect();
		}

		UIWidget w = go.GetComponent<UIWidget>();
		w.width =(int)(num.gird.cellWidth * s.Length);
		num.gird.transform.localPosition = new Vector3(-w.width/2,0,0);
		
		num.gird.Reposition();




		return go;
	}

	public static GameObject CreatWord(string str){
		string spirteName;
		if( imgNames.TryGetValue(str,out spirteName)){
			GameObject go = Instantiate(ImageWord) as GameObject;
			go.transform.localScale = Vector3.one;
			UISprite sp = go.GetComponent<UISprite>();
			sp.spriteName = spirteName ;
			sp.MakePixelPerfect();
			return go;
		}
		return null;
	}

	public static GameObject CreatText(string str){
		GameObject go = Instantiate(TextWord) as GameObject;
		go.transform.localScale = Vector3.one;
		UILabel label = go.GetComponent<UILabel>();
		label.text = str;
		label.MakePixelPerfect();
		return go;
	}

	/// <summary>
	/// On a hit, the cached texture is assigned at once. On a miss, the texture is requested by
	/// key, and the callback shown stores whatever texture is delivered in smallCache for later
	/// calls.
	/// </summary>
	public static void GetInSmallCache(UITexture texture, string key){
		Texture2D cache = null;
		smallCache.TryGetValue(key, out cache);
		if (cache != null)
		{
			texture.mainTexture = cache;
		}
		else{
			texture.mainTextureLaterIfExistsWithAction(key, delegate (Texture2D td)
			{
				smallCache[key] = td;
			});
		}
	}
	/// <summary>
	/// Left-side banners use SkillTips1 and right-side banners use SkillTips2, and both are
	/// parented under the UIManager object. If no skill matches skillId, the label keeps the
	/// prefab's text.
	/// </summary>
	public static GameObject CreateSkillTips(int skillId,int roleid,bool isLeft){
		GameObject go= null;
		if(isLeft){
			go = NGUITools.AddChild(UIManager.instance.gameObject,SkillTipsGo1);
		}else{
			go = NGUITools.AddChild(UIManager.instance.gameObject,SkillTipsGo2);
		}
		go.transform.localScale = Vector3.one;

		CreatImageNum num = go.GetComponent<CreatImageNum>();

        SkillConst sc = XmlSysConfig.SkillList.Where(a => a.id == skillId).FirstOrDefault();
		if(sc != null){
			num.labelSkillName.text = sc.name;
		}
		const string prefixHead = "Icos/HeadIco/";
		GetInSmallCache(num.headIcoTexture, prefixHead+roleid);
		num.headIcoTexture.name = "" + roleid;

		num.skillName.MakePixelPerfect();

		return go;
    }

	public static Dictionary<string, Texture2D> smallCache = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Uses the same layout and icon lookup as CreateSkillTips, but the label shows the role's name
	/// followed by " Awake".
	/// </summary>
	public static GameObject CreateShiftTips(int roleid, bool isLeft)
	{
		GameObject go = null;
		if (isLeft)
		{
			go = NGUITools.AddChild(UIManager.instance.gameObject, SkillTipsGo1);
		}
		else
		{
			go = NGUITools.AddChild(UIManager.instance.gameObject, SkillTipsGo2);
		}
		go.transform.localScale = Vector3.one;

		CreatImageNum num = go.GetComponent<CreatImageNum>();

		RoleConfig rc = XmlSysConfig.RoleList.Find(a => a.id == roleid);
		if (rc != null)
		{
			num.labelSkillName.text = rc.name + " Awake";
		}
		const string prefixHead = "Icos/HeadIco/";
		GetInSmallCache(num.headIcoTexture, prefixHead + roleid);
		num.headIcoTexture.name = "" + roleid;

		num.skillName.MakePixelPerfect();

		return go;
	}
}
