/*
 * Shows a 3D role model inside the UI that can be rotated, and plays its skill preview on click.
 * SetModelConfig must run first, because it stores the role config and that role's garment
 * configs, which IsIn and FindWearingRoleGarConf read. LoadRoleModel then runs a coroutine that
 * swaps the old model for a new one. Later clicks, drags and effect calls all act on that model. A
 * press held for one second or longer removes the click handler, so holding to drag does not also
 * trigger the skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class RoleModelShow : MonoBehaviour
{
    public GameObject modelPos;
    public RoleConfig roleConfig;
    public RoleTab m_Tab;

    private GameObject charaModel;

    public GameObject contanier;
    public GameObject levelEffectPos;
    public List<GameObject> eqpEffectPos;
    /// <summary>
    /// Garment configs of the current role, filled by SetModelConfig.
    /// </summary>
    private List<RoleGarmentConf> tempGatmentList;
    private List<RoleGarment> roleGarmentList = new List<RoleGarment>();
    private float time;

    private Coroutine cu;

    private bool isDrag;

    private static GameObject jingyantexiao = null;

    void Start()
    {
        UIEventListener.Get(contanier).onClick = OnClick;
        UIEventListener.Get(contanier).onPress = OnPress;
        UIEventListener.Get(contanier).onDragStart = OnDragStart;
        UIEventListener.Get(contanier).onDragEnd = OnDragEnd;
        UIEventListener.Get(contanier).onDragOver = OnDragOver;
        UIEventListener.Get(contanier).onDrag = OnDrag;

    }

    /// <summary>
    /// True when any garment config of the current role has the same garment id.
    /// </summary>
    public bool IsIn(RoleGarment rg)
    {
        foreach (RoleGarmentConf a in tempGatmentList)
        {
            if (a.garmentId == rg.garmentId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Prefers the config of the garment recorded for this role, and otherwise falls back to the
    /// role's config with suit 0.
    /// </summary>
    public RoleGarmentConf FindWearingRoleGarConf()
    {
        RoleGarment rg = roleGarmentList.Find(a => a.roleId == roleConfig.id);
        if (rg != null)
        {
            return XmlSysConfig.roleGarment.Find(a => a.garmentId == rg.garmentId);
        }

        return XmlSysConfig.roleGarment.Find(a => a.suit == 0 && a.roleId == roleConfig.id);
    }

    /// <summary>
    /// A press at 10.0 s released at 10.4 s restores OnClick before the click arrives. Released at
    /// 11.5 s, the handler stays null and that click is dropped.
    /// </summary>
    void OnPress(GameObject go, bool state)
    {
        if (state)
        {
            time = Time.time;
            UIEventListener.Get(contanier).onClick = null;
        }
        else if (Time.time - time < 1)
        {
            UIEventListener.Get(contanier).onClick = OnClick;
        }
    }
    public void SetModelConfig(RoleConfig config)
    {
        this.roleConfig = config;
        this.tempGatmentList = XmlSysConfig.roleGarment.FindAll(a => a.roleId == roleConfig.id);
    }
    public void LoadRoleModel(string modelName)
    {
        RoleGarmentConf a = this.FindWearingRoleGarConf();

        int suit = a.suit;
        int garmentId = a.garmentId;

        // Stopping the running load keeps two overlapping loads from both adding a model.
        if (this.cu != null)
        {
            StopCoroutine(this.cu);
        }
        this.cu = StartCoroutine(LoadRoleModelShow(modelName, suit));
    }

    IEnumerator LoadRoleModelShow(string modelName, int suit)
    {
        if (this.charaModel != null)
        {
            GameObject.Destroy(charaModel);
            // Waiting a frame lets Destroy take effect before the new model is parented.
            yield return new WaitForEndOfFrame();
        }

        GameObject obj_preab = GameTool.LoadCharaterByPath(modelName);
        Debug.Log(modelName);
        charaModel = this.AddDefaultChild(modelPos.transform.gameObject, obj_preab);
        charaModel.transform.localPosition = Vector3.zero;
        charaModel.transform.localScale = Vector3.one;
        // Turned 130 degrees about Y after AddDefaultChild has reset the rotation to identity.
        this.charaModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 130, 0));
        yield return new WaitForEndOfFrame();
    }

    public GameObject AddDefaultChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);

        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }

    void OnClick(GameObject go)
    {
        // The voice path is built from the role id, and the effect folder from the skill id.
        AudioPlay.GetInstance().PlayNotRepeat("RoleTag/S" + roleConfig.id+"_1_2");

        SkillConst sc = XmlSysConfig.SkillList.Where(a => a.id == roleConfig.skill1).FirstOrDefault();
        if (sc != null)
        {
            GameObject obj = GameTool.CheckLoadSkillAndLoad("GamePrefab/Fxs/skill/"+sc.id+"/normal/", sc.artEffectA);
            if (obj != null)
            {
                GameObject mainAwakeEffect = Instantiate(obj, charaModel.transform.position, charaModel.transform.rotation) as GameObject;
                // The effect is parented to the model so it follows the model's movement and
                // rotation.
                mainAwakeEffect.transform.parent = charaModel.transform;
                mainAwakeEffect.transform.localRotation = Quaternion.identity;
            }
        }
        List<BaseSkillCost.SkillBone> skillBones = ModelAnimationControl.InitSkillBone(sc, true);

        foreach (BaseSkillCost.SkillBone sb in skillBones)
        {
            Transform bone = ModelAnimationControl.FindBone(sb.boneName, charaModel);
            ModelAnimationControl.BindEffectOnModel(bone, sb.skillFxGo);
        }

        // The model's Animator must have an f_Skill state.
        Animator anim= charaModel.GetComponent<Animator>();
        anim.Play("f_Skill");
        

    }

    private void InitSkillEffect()
    {
        SkillConst sc = XmlSysConfig.SkillList.Where(a => a.id == roleConfig.skill1).FirstOrDefault();
        if (sc != null)
        {
        }
    }


    /// <summary>
    /// Starts the f_Buff state and ends on its first step.
    /// </summary>
    public IEnumerator PlayUpLevelSkill()
    {
        Animator ani = charaModel.GetComponent<Animator>();
        ani.Play("f_Buff");
        yield break;
    }

    public void PlayerSkillEffect()
    {
        Animator ani = charaModel.GetComponent<Animator>();
        ani.Play("f_Skill");
    }

    /// <summary>
    /// index is 1-based: index 1 uses eqpEffectPos[0].
    /// </summary>
    public void PlayEquipmentUpLevelEffect(int index)
    {
        GameObject go = UIManager.instance.Load("GamePrefab/Other/fangkuang UI");
        GameObject obj = NGUITools.AddChild(eqpEffectPos[index - 1], go);
        obj.transform.localPosition = Vector3.zero;
    }

    void OnDragStart(GameObject go)
    {
        this.isDrag = true;
    }

    void OnDragEnd(GameObject go)
    {
        this.isDrag = false;
    }

    void OnDragOver(GameObject go)
    {
    }

    /// <summary>
    /// A horizontal drag turns the model about Y; dragging 5 units right turns it by -5 degrees.
    /// Rotation applies only between drag start and drag end.
    /// </summary>
    void OnDrag(GameObject go, Vector2 v)
    {
        if (this.isDrag)
        {
            charaModel.transform.Rotate(new Vector3(0, -v.x, 0));
        }
    }
}
