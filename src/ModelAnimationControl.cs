/*
 * Plays a looping preview sequence on a role model shown by one of three view panels. Start copies
 * the role id and first skill id from whichever view is assigned, then InitAnimation plays the
 * Animator state, effect prefab and voice clips that match animationStatus. OnOver advances
 * animationStatus through a cycle that depends on the owning view, replays through InitAnimation,
 * and reports some steps back to that view through ChangeModelShow. The static helpers split
 * bone-binding strings into SkillBone lists, attach effects to bones and search model hierarchies
 * by name, and they share the static bones dictionary.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ModelAnimationControl : MonoBehaviour
{
    public HenshinShow henshinView;
    public ActivityView activityView;
    public ActivityCenterView activityCenterView;
    public AnimationStatus animationStatus;
    /// <summary>
    /// In all three OnOver handlers, modelType 0 also calls ChangeModelShow(1, HENSHIN_SHIFT2) on
    /// the owning view after each step.
    /// </summary>
    public int modelType;  //0为播放动画 1为什么也不做

    /// <summary>
    /// Static, so it is shared by every instance; FindInChild clears it on each call, so it holds
    /// at most one entry, the bone from the latest successful search.
    /// </summary>
    public static Dictionary<string, Transform> bones = new Dictionary<string, Transform>();

    /// <summary>
    /// Null until Start runs; Unity calls OnEnable before Start, so OnEnable's null check stops the
    /// first enable from playing before the ids are loaded.
    /// </summary>
    private Animator animator;
    public bool isShift; //是否是换装形态

    /// <summary>
    /// Copied from the view config in Start; the Play methods use these in config lookups, effect
    /// folder paths and audio clip names.
    /// </summary>
    int skill1;
    int roleId;

    /// <summary>
    /// Holds only the latest instance made by PlayEffect, since each call overwrites it; OnDestroy
    /// destroys this one.
    /// </summary>
    GameObject tempFxGo;

    /// <summary>
    /// The view checks run in order and each overwrites the ids, so when several views are set,
    /// activityCenterView wins over activityView, which wins over henshinView.
    /// </summary>
    void Start()
    {
        animator = transform.gameObject.GetComponent<Animator>();

        if (henshinView != null)   //initView() 需要已经加载好视图
        {
            skill1 = henshinView.playConfig.skill1;
            roleId = henshinView.playConfig.id;
        }
        if (activityView != null)
        {
            skill1 = activityView.roleConfig.skill1;
            roleId = activityView.roleConfig.id;
        }
        if (activityCenterView != null)
        {
            skill1 = activityCenterView.roleConfig.skill1;
            roleId = activityCenterView.roleConfig.id;
        }
        // Runs after the ids are copied, because every Play method builds paths and audio names
        // from skill1 and roleId.
        InitAnimation();
    }


    /// <summary>
    /// Replays only on re-enable under a HenshinShow tab, after Start has set the animator, and
    /// only if the status is not the enum's zero value.
    /// </summary>
    void OnEnable()
    {
        if (henshinView != null  //initView() 需要已经加载好视图
            && henshinView.roleShow.CurrTab is HenshinShow
            && animator != null
            && (int)animationStatus != 0)
        {
            InitAnimation();
        }
    }

    //***********************************
    //播放动画

    void InitAnimation()
    {
        int state = 0;
        // A status other than these four cases plays nothing.
        switch (animationStatus)
        {
            case AnimationStatus.HENSHIN_SHIFT1:
                PlayShift1Animation();
                state = 0;
                break;
            case AnimationStatus.HENSHIN_SHIFT2:
                PlayShift2Animation();
                state = 0;
                break;
            case AnimationStatus.NORMAOL:
                PlayNormalAnimation();
                state = 1;
                break;
            case AnimationStatus.SKILL:
                PlaySkillAnimation();
                state = 2;
                break;
        }
    }

    /// <summary>
    /// A null prefab does nothing; otherwise the effect is spawned at the model's parent and
    /// parented to it, so it sits beside the model rather than under it.
    /// </summary>
    void PlayEffect(GameObject obj_preab)
    {
        if (obj_preab == null)
        {
            return;
        }
        GameObject tempGO = Instantiate(obj_preab, transform.parent.position,Quaternion.identity) as GameObject;
		tempFxGo = tempGO;
        // Setting Transform.parent keeps the world position from Instantiate; the next line then
        // aligns the rotation with the parent.
        tempGO.transform.parent = transform.parent;
        tempGO.transform.localRotation=Quaternion.identity;

    }

    //换装1
    void PlayShift1Animation()
    {
        SkillConst sc = XmlSysConfig.SkillList.Where(a => a.id == skill1).FirstOrDefault();
        string str = string.Empty;
        
        // For example, roleId 1001 loads "shift_1001" from "GamePrefab/Fxs/role/1001/shift/" and
        // plays the voice clip "RoleTag/S1001_1_3".
        str = "shift_" + roleId;
        GameObject fxGo = GameTool.CheckLoadSkillAndLoad("GamePrefab/Fxs/role/" + roleId + "/shift/", str);
        PlayEffect(fxGo);

        animator.Play(ModelAnim.AnimState.f_Shift01.ToString());
        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(string.Format("RoleTag/S{0}_1_3", roleId), false, 0);
    }

    //换装2
    void PlayShift2Animation()
    {
        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(string.Format("battleCommon/Shift"), false, 0);

        animator.Play(ModelAnim.AnimState.f_Shift02.ToString());
    }

    //普通攻击
    void PlayNormalAnimation()
    {
        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(string.Format("RoleTag/S{0}_2_1", roleId), false, 0);

        // Takes the first attack entry for this role with shift == 1; if there is none, no effect
        // spawns, but the hit clip and sound still play.
        AttackConst ac = XmlSysConfig.attackConstList.Where(a => a.id == roleId && a.shift == 1).FirstOrDefault();
        if (ac != null)
        {
            GameObject fxGo = GameTool.CheckLoadSkillAndLoad("GamePrefab/Fxs/role/" + ac.id + "/normal/", ac.artEffectA);
            
            PlayEffect(fxGo);
        }
       
        animator.Play(ModelAnim.AnimState.f_Hit.ToString());
    }

    //技能
    void PlaySkillAnimation()
    {
        // The effect folder is keyed by the skill id, not the role id; if no skill matches skill1,
        // only the clip and the two sounds play.
        SkillConst sc = XmlSysConfig.SkillList.Where(a => a.id == skill1).FirstOrDefault();
        if (sc != null)
        {
            GameObject fxGo = GameTool.CheckLoadSkillAndLoad("GamePrefab/Fxs/skill/" + sc.id + "/normal/", sc.artEffectA);
            
            PlayEffect(fxGo);
        }
        
        // Passing layer 0 and normalized time 0 starts the skill clip from its beginning.
        animator.Play(ModelAnim.AnimState.f_Skill.ToString(), 0, 0);

        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(string.Format("RoleTag/S{0}_1_1", roleId), false, 0);

        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(string.Format("Skill/J_{0}", skill1), false, 0);
    }

    /// <summary>
    /// Sets the layer on go itself and on its descendants; GetComponentsInChildren without
    /// includeInactive skips inactive children.
    /// </summary>
    public static void ChangeLayer(GameObject go, int layer)
    {
        foreach (Transform item in go.GetComponentsInChildren<Transform>())
        {
            item.gameObject.layer = layer;
        }
    }

    //***********************************
    //播放动画 回调

    /// <summary>
    /// 动画播放完成后调用
    /// </summary>
    void OnOver()
    {
        //阵容
        if (activityView != null && henshinView == null)
        {
            // The activity handlers are used only when henshinView is unset; whenever henshinView
            // is assigned, the henshin cycle runs even if another view is also set.
            ActivityModelShow();
            return;
        }

        //阵容
        if (activityCenterView != null && henshinView == null)
        {
            ActivityCenterModelShow();
            return;
        }

        HenshinModelShow();
    }

    //模型控制

    void ActivityModelShow()
    {
        //现在是换装2
        if (animationStatus == AnimationStatus.HENSHIN_SHIFT2)
        {
            //0 换装形态 换装2->攻击
            animationStatus = AnimationStatus.NORMAOL;

            //替换当前动画
            InitAnimation();
        }
        //现在是换装1
        else if (animationStatus == AnimationStatus.HENSHIN_SHIFT1)
        {
            animationStatus = AnimationStatus.HENSHIN_SHIFT2;

            // The view hears of SHIFT2 before the clip starts, while in the SKILL branch it hears
            // of SHIFT1 after InitAnimation.
            activityView.ChangeModelShow(0, AnimationStatus.HENSHIN_SHIFT2);
            //替换当前动画
            InitAnimation();
        }
        //这时播放的是普通攻击
        else if (animationStatus == AnimationStatus.NORMAOL)
        {
            animationStatus = AnimationStatus.SKILL;

            //替换当前动画
            InitAnimation();
        }
        //这时播放的是技能
        else if (animationStatus == AnimationStatus.SKILL)
        {
            //技能->换装1
            animationStatus = AnimationStatus.HENSHIN_SHIFT1;

            //替换当前动画
            InitAnimation();

            activityView.ChangeModelShow(0, AnimationStatus.HENSHIN_SHIFT1);
        }

        if (modelType == 0)// 0为播放动画
        {
            activityView.ChangeModelShow(1, AnimationStatus.HENSHIN_SHIFT2);

        }
    }

    /// <summary>
    /// Same cycle and view notifications as ActivityModelShow, sent to activityCenterView instead.
    /// </summary>
    void ActivityCenterModelShow()
    {
        //现在是换装2
        if (animationStatus == AnimationStatus.HENSHIN_SHIFT2)
        {
            //0 换装形态 换装2->攻击
            animationStatus = AnimationStatus.NORMAOL;

            //替换当前动画
            InitAnimation();
        }
        //现在是换装1
        else if (animationStatus == AnimationStatus.HENSHIN_SHIFT1)
        {
            animationStatus = AnimationStatus.HENSHIN_SHIFT2;

            activityCenterView.ChangeModelShow(0, AnimationStatus.HENSHIN_SHIFT2);
            //替换当前动画
            InitAnimation();
        }
        //这时播放的是普通攻击
        else if (animationStatus == AnimationStatus.NORMAOL)
        {
            animationStatus = AnimationStatus.SKILL;

            //替换当前动画
            InitAnimation();
        }
        //这时播放的是技能
        else if (animationStatus == AnimationStatus.SKILL)
        {
            //技能->换装1
            animationStatus = AnimationStatus.HENSHIN_SHIFT1;

            //替换当前动画
            InitAnimation();

            activityCenterView.ChangeModelShow(0, AnimationStatus.HENSHIN_SHIFT1);
        }

        if (modelType == 0)// 0为播放动画
        {
            activityCenterView.ChangeModelShow(1, AnimationStatus.HENSHIN_SHIFT2);

        }
    }

    /// <summary>
    /// The henshin cycle only alternates SHIFT2 and SHIFT1, and reports only the switch to SHIFT1;
    /// NORMAOL and SKILL keep their status, so the same clip replays each time it ends.
    /// </summary>
    void HenshinModelShow()
    {
        //现在是换装2
        if (animationStatus == AnimationStatus.HENSHIN_SHIFT2)
        {
            //换装2->换装1
            animationStatus = AnimationStatus.HENSHIN_SHIFT1;

            henshinView.ChangeModelShow(0, AnimationStatus.HENSHIN_SHIFT1);
            //替换当前动画
            InitAnimation();
        }
        //现在是换装1
        else if (animationStatus == AnimationStatus.HENSHIN_SHIFT1)
        {
            animationStatus = AnimationStatus.HENSHIN_SHIFT2;

            //替换当前动画
            InitAnimation();
        }
        //这时播放的是普通攻击
        else if (animationStatus == AnimationStatus.NORMAOL)
        {
            // Reassigns the same value, so InitAnimation restarts the hit clip.
            animationStatus = AnimationStatus.NORMAOL;

            //替换当前动画
            InitAnimation();
        }
        //这时播放的是技能
        else if (animationStatus == AnimationStatus.SKILL)
        {
            animationStatus = AnimationStatus.SKILL;

            //替换当前动画
            InitAnimation();
        }

        if (modelType == 0)// 0为播放动画
        {
            henshinView.ChangeModelShow(1, AnimationStatus.HENSHIN_SHIFT2);
        }
    }

    /// <summary>
    /// 在骨骼下绑定特效
    /// </summary>
    /// <param name="boneParentTransform"></param>
    /// <param name="go"></param>
    public static void BindEffectOnModel(Transform boneParentTransform, GameObject go)
    {
        // A null prefab is ignored; the copy goes under the bone at local position zero, while
        // Transform.parent keeps its world rotation and scale.
        if (null != go)
        {
            GameObject boneGo = GameObject.Instantiate(go);
            boneGo.transform.parent = boneParentTransform;

            boneGo.transform.localPosition = Vector3.zero;
        }
	}

	/// <summary>
	/// 初始化普通技能骨骼
	/// </summary>
	public static List<BaseSkillCost.SkillBone> InitAttactBone(AttackConst sc,bool isShift)
	{
		List<BaseSkillCost.SkillBone> list = new List<BaseSkillCost.SkillBone>();

		// artEffectABone must be non-null; entries are split on ';' and each entry on ','. Entries
		// with fewer than two fields are skipped.
		string str = sc.artEffectABone;
		string[] skillNames = str.Split(';');
		if (skillNames.Length > 0)
		{
			foreach (string s in skillNames)
			{
				string[] ss = s.Split(',');
				if (ss.Length > 1)
				{
					GameObject skillGo = null;
                    // For example, artEffectA "fx" and entry "1,Bip01" give the effect name "fx_1"
                    // and the bone "Bip01".
                    string clName = sc.artEffectA + "_" + ss[0];

                    if (TryLoadSkill(clName, isShift, out skillGo))
                    { 
					    BaseSkillCost.SkillBone skillBone = new BaseSkillCost.SkillBone();
					    skillBone.skillFxGo = skillGo;
					    skillBone.boneName = ss[1];
					    list.Add(skillBone);
                    }
				}
			}
		}
		return list;
	}

	/// <summary>
    /// 初始化技能骨骼
    /// </summary>
    public static List<BaseSkillCost.SkillBone> InitSkillBone(SkillConst sc,bool isShift)
    {
        List<BaseSkillCost.SkillBone> list = new List<BaseSkillCost.SkillBone>();

        string str = sc.artEffectABone;
        string[] skillNames = str.Split(';');
        if (skillNames.Length > 0)
        {
            foreach (string s in skillNames)
            {
				string[] ss = s.Split(',');
				if (ss.Length > 1)
                {
                    GameObject skillGo = null;
					// Unlike InitAttactBone, the name gains "_shift" when isShift; for example
					// "fx" with entry "1,b" gives "fx_1_shift".
					string clName = sc.artEffectA + "_" + ss[0] + (isShift ? "_shift" : string.Empty);

                    if (TryLoadSkill(clName,isShift,out skillGo))
                    {
						BaseSkillCost.SkillBone skillBone = new BaseSkillCost.SkillBone();
						skillBone.skillFxGo = skillGo;
                        // The bone name here is also prefixed with artEffectA, so entry "1,b"
                        // binds to bone "fx_b".
                        skillBone.boneName = sc.artEffectA + "_" + ss[1];   
                        list.Add(skillBone);
                    }
                }
            }
        }
        return list;
    }

    public static bool TryLoadSkill(string name, bool isShift, out GameObject go)
    {
		go = null;
        return true;
    }

    /// <summary>
    /// Returns the match in modelShift when isShift is true, otherwise the match in model.
    /// </summary>
    public static Transform FindBone(string name, GameObject model, GameObject modelShift = null, bool isShift = false)
    {
        Transform tf = FindInChild(name, model);
        if (isShift)
        {
            Transform tf2=FindInChild(name, modelShift);

            return tf2;
        }
        return tf;

    }
    /// <summary>
    /// 在role上查找bone
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Transform FindInChild(string name,GameObject roleModel)
    {
        // Clearing first means that after a failed search the shared dictionary is empty.
        bones.Clear();
        Transform[] tfs = roleModel.GetComponentsInChildren<Transform>();
        foreach (Transform item in tfs)
        {
            // The search is exact and case-sensitive; it returns the first match in
            // GetComponentsInChildren order, which starts with roleModel itself.
            if (item.name == name)
            {
                bones[name] = item;
                return item;
            }
        }
        return null;
    }

    void OnDestroy()
    {
        // Only the latest effect instance is destroyed here.
        Destroy(tempFxGo);
    }
}
