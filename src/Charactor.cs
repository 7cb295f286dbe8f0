/*
 * A battle unit that tracks hp, anger and buffs, switches between a base model and an optional
 * transformed model, and keeps its screen-space HP bar and head item in step with its state.
 * MakeHpBar has to run before Start and ChangeHp, since both use hpBarState without a null check.
 * AddBuff and RemoveBuff keep roleBuffList and buffGoList aligned by effect type, and the particle
 * objects are named after that type. Bone lookups and animation callbacks go through the
 * CharactorEventListener of whichever model is active, and ChangeModel rebinds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class Charactor : MonoBehaviour {
    /// <summary>
    /// Sentinel position (500, 500, 500) that HpUiPos returns when the HP bar anchor is missing or
    /// destroyed.
    /// </summary>
    public static Vector3 HpUiDestroyedPos = Vector3.one * 500;
    public Vector3 HpUiPos {
        get {
            // A destroyed UnityEngine.Object prints as "null", so the ToString test also catches
            // an anchor that has been destroyed.
            if (hpBarPosition == null || hpBarPosition.ToString () == "null") return HpUiDestroyedPos;
            // Projects the anchor's world position from the main camera into the UI camera's
            // space.
            var pos = GameTool.WorldTransScreen (hpBarPosition.transform.position, CameraManager.Instance.MainCamera, CameraManager.Instance.UiCamera);
            return pos;
        }
    }

    public Team team;
    public int index;

    public float hp;
    public float hpMax;
    public float anger;

    [System.NonSerialized]
    public float moveSpeed = 2f;
    public float moveTime = 0.5f;

    public GameObject stagePosition;
    public GameObject lookAtTarget;
    public GameObject hpBarPosition;
    public GameObject attackPosition;
    public GameObject intervenePos;
    public HpBarState hpBarState;
    public BattleHeadItem headState;
   

    public GameObject readyAttackGo;
    public GameObject readyShiftGo;

    private GameObject goField;
    public int roleId;

    /// <summary>
    /// Active buff snapshots; AddBuff keeps at most one entry for each effectType.
    /// </summary>
    public List<RoleBuffEffectSnap> roleBuffList = new List<RoleBuffEffectSnap>();
    /// <summary>
    /// Spawned buff particles, each named with its effectType so RemoveBuff can find it by name.
    /// </summary>
    public List<GameObject> buffGoList = new List<GameObject>();

    public Animator animator;

    public Transform skillPos1;
    public Transform skillPos2;
    public Transform skillPos3;
    public Transform closeLookPos;
    public Transform closeLookPos2;

    public System.Action OnChangeHp;
    public System.Action<RoleBuffEffectSnap> OnAddBuff;
    public System.Action<int> OnRemoveBuff;
   
    public GameObject model;
    public GameObject modelShift;
    public CharactorEventListener eventListener;
    public Vector3 standPos;

    // 人物当前的能量槽
    public HaloProgressBar AngerProgressBar;
    public HeadEnergyItem headEnergyItem;
    public Dictionary<string, Transform> bones = new Dictionary<string, Transform>();
    public TinyRole roleInfo;

    public bool isLeft;

    public int ModelId;
    /// <summary>
    /// Counts as transformed whenever the base model is inactive, so the unit also reads as shifted
    /// after Start hides the model.
    /// </summary>
    public bool IsShift {
        get {
            if (model.active) {
                return false;
            }
            return true;
        }
    }

    public bool IsCanShift {
        get {
            return modelShift != null;
        }
    }
    public void AddBuff(RoleBuffEffectSnap rbe) {
        if (rbe == null) {
            Debug.LogError (" add buff rbe is null");
            return ;
        }
        // A buff of the same type already present is replaced, and the OnAddBuff event, HP bar
        // state and particle are not repeated for it.
        var iRemove = roleBuffList.Where(a => a.effectType == rbe.effectType).FirstOrDefault();
        if (iRemove != null) {
            roleBuffList.Remove(iRemove);
        } else {
            if (OnAddBuff != null) {
                OnAddBuff(rbe);
            }
            hpBarState.AddState(rbe) ;
        }
        // Runs in both cases, so a refreshed buff moves to the end of the list.
        roleBuffList.Add(rbe);

        if (iRemove == null) {
            GameObject particle = null;

            // The prefab key is "buff_" plus the type, so type 3 gives "buff_3". If there is no
            // such prefab, the buff still counts but gets no particle.
            string BUFF_NAME = "buff_" + rbe.effectType;
            if (Global.BATTLE_FXS.TryGetValue(BUFF_NAME, out particle))
            {
                var buffEffect = Instantiate(particle, skillPos1.transform.position, Quaternion.identity) as GameObject;
                buffEffect.transform.parent = this.transform;
                // This name is what RemoveBuff matches on to find and destroy the particle.
                buffEffect.name = rbe.effectType.ToString();

                // This copies skillPos1's local offset, which matches the spawn point only when
                // skillPos1 is a direct child of this unit.
                buffEffect.transform.localPosition = skillPos1.transform.localPosition;
                buffEffect.transform.localRotation = new Quaternion(0, 0, 0, 1);
                buffGoList.Add(buffEffect);
            }
        }
    }

    /// <summary>
    /// Notifies listeners, the head item and the HP bar by type, then removes this exact snapshot
    /// and destroys the first live particle named after its type.
    /// </summary>
    public void RemoveBuff(RoleBuffEffectSnap rbe) {
        if (rbe == null)
        {
            Debug.LogError("remove buff rbe is null");
            return;
        }
        if (OnRemoveBuff != null)
        {
            OnRemoveBuff(rbe.effectType);
        }

        if (headState != null)
        {
            headState.RemoveBuff(rbe.effectType);
        }

        if (hpBarState != null)
        {
            hpBarState.RemoveState(rbe.effectType);
        }
        // Removal is by reference, so a different snapshot of the same type stays in the list.
        roleBuffList.Remove(rbe);
        var effectRemove = buffGoList.Where(a => a != null && a.name == rbe.effectType.ToString()).FirstOrDefault();
        if (effectRemove != null)
        {
            buffGoList.Remove(effectRemove);
            Destroy(effectRemove);
        }
    }

    public void ClearAllBuff() {
        // The loop count is fixed at the starting Count and it always removes index 0, because
        // each RemoveBuff call shrinks the list.
        for (int i = roleBuffList.Count; i > 0; i--)
        {
            RemoveBuff(roleBuffList[0]);
        }

        // Destroys any particles still left after the first pass, then both lists are emptied.
        for (int i = 0; i < buffGoList.Count; i++) {
            Destroy(buffGoList[i]);
        }
        buffGoList.Clear();
        roleBuffList.Clear();
    }

    /// <summary>
    /// Clamps anger to the range 0 to 1; for example 1.4 becomes 1 and -0.2 becomes 0.
    /// </summary>
    public void SetAnger(float value) {
        value = Mathf.Min(value, 1f);
        value = Mathf.Max(0, value);
        anger = value;
        if (hpBarState != null) {
            hpBarState.CurrEnegry = anger;
        }
        GameObject particle;
        // The ready_shift effect is spawned once when anger is full, and a non-null readyShiftGo
        // blocks duplicates. Lowering anger does not remove it here.
        if (value >= 1f && readyShiftGo == null) {
            if (Global.BATTLE_FXS.TryGetValue("ready_shift", out particle)) {
                readyShiftGo = GameObject.Instantiate(particle);
                readyShiftGo.transform.parent = this.transform;
                readyShiftGo.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Parents both models at this unit's origin, hides the shift model and takes eventListener
    /// from the base model only.
    /// </summary>
    public void SetModel(GameObject model, GameObject modelShift) {
        if (model == null) {
            Debug.LogError("基本模型为空，请确认模型素材");
            return;
        }
        this.model = model;
        model.transform.parent = this.transform;
        model.transform.localPosition = Vector3.zero;
        this.modelShift = modelShift;
        if (modelShift != null) {
            modelShift.transform.parent = this.transform;
            modelShift.transform.localPosition = Vector3.zero;
            modelShift.gameObject.SetActive(false);
        }

        CharactorEventListener cel = model.GetComponent<CharactorEventListener>();
        if (cel != null) {
            this.eventListener = cel;
        } else {
            Debug.LogError("些人物上的listener为空");
        }

        // NPC type 1 gets its base model scaled by 1.5, and MakeHpBar hides the bar for the same
        // type.
        if (roleInfo != null && roleInfo.npcType == 1)
        {
            model.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
    }

    public void AddWeaponFx(TinyRoleEquip tre) {
    }

    /// <summary>
    /// Attaches the "weapon_effect_&lt;modelId&gt;_&lt;level&gt;" prefab under the model's
    /// weaponBone; modelId 12 at level 2 gives "weapon_effect_12_2". Nothing is attached if the
    /// bone or the prefab is missing.
    /// </summary>
    void AddWeaponFxByModel(GameObject modelGo, int level) {
        if (modelGo == null) {
            return;
        }
        CharactorEventListener cel = modelGo.GetComponent<CharactorEventListener>();
        Transform bWeapon = null;
        if (cel.bones.TryGetValue("weaponBone", out bWeapon)) {
            GameObject fxWeapon;
            if (Global.BATTLE_FXS.TryGetValue("weapon_effect_" + roleInfo.modelId + "_" + level, out fxWeapon)) {
                GameObject g = GameObject.Instantiate(fxWeapon);
                g.transform.parent = bWeapon;
                g.transform.localPosition = Vector3.zero;
                g.transform.localRotation = Quaternion.identity;
            }
        }
    }
    /// <summary>
    /// Shows one model and hides the other, then rebinds eventListener and animator to the visible
    /// model. Callbacks set on the previous listener stay on that listener.
    /// </summary>
    public void ChangeModel(bool isShift)
    {
        if (!IsCanShift)
        {
            Log.b("些人物不能变身 或者 变身模型为空");
            return;
        }
        if (isShift)
        {
            this.model.gameObject.SetActive(false);
            this.modelShift.gameObject.SetActive(true);
            this.eventListener = this.modelShift.GetComponent<CharactorEventListener>();
            this.animator = this.modelShift.GetComponent<Animator>();
        }
        else
        {
            this.model.gameObject.SetActive(true);
            this.modelShift.gameObject.SetActive(false);
            this.eventListener = this.model.GetComponent<CharactorEventListener>();
            this.animator = this.model.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Both lookups run, filling each model's bone cache, but only the result for the active model
    /// is returned.
    /// </summary>
    public Transform FindBone(string name) {
        var lstChildBonesNormal = FindInChild(name, model);
        var lstChildBonesShift = FindInChild(name, modelShift);

        if (IsShift) {
            return lstChildBonesShift;
        }
        return lstChildBonesNormal;
    }

    /// <summary>
    /// Checks the listener's bone cache first, then scans descendants for an exact name match and
    /// caches the hit. It returns null if the model has no listener. The scan skips inactive
    /// objects, so on a hidden model only a bone that is already cached can be found.
    /// </summary>
    public Transform FindInChild(string name, GameObject roleModel) {
        if (roleModel == null) return null;
        var listener = roleModel.GetComponent<CharactorEventListener>();
        if (listener != null) {
            Transform t;
            if (listener.bones.TryGetValue(name, out t)) {
                return t;
            } else {
                var childBones = roleModel.GetComponentsInChildren<Transform>();
                for (var i = 0; i < childBones.Length; i++) {
                    var child = childBones[i];
                    if (child.name == name) {
                        listener.bones[name] = child;
                        return child;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same cache-then-scan lookup as FindInChild, also comparing names exactly.
    /// </summary>
    public Transform FindInChildLike(string nameLike, GameObject roleModel) {
        if (roleModel == null) return null;
        var listener = roleModel.GetComponent<CharactorEventListener>();
        if (listener != null) {
            Transform t;
            if (listener.bones.TryGetValue(nameLike, out t)) {
                return t;
            } else {
                var childBones = roleModel.GetComponentsInChildren<Transform>();
                for (var i = 0; i < childBones.Length; i++) {
                    var child = childBones[i];
                    if (child.name == nameLike) {
                        listener.bones[nameLike] = child;
                        return child;
                    }
                }
            }
        }
        return null;
    }

    public float AttackDis {
        get {
            return Vector3.Distance(this.transform.position, attackPosition.transform.position);
        }
    }

    /// <summary>
    /// Adds 1 to anger directly, with no clamp and no SetAnger call. It clears the listener's
    /// onOver callback when the result is positive, then plays f_Buff from its start on layer 0.
    /// </summary>
    public void PlayWin() {
        this.anger += 1f;
        if (this.anger > 0) {
            this.eventListener.onOver = null;
        }
        this.animator.Play(AnimState.f_Buff.ToString(), 0, 0);
    }

    public void Start() {
        ModelId = roleInfo.modelId;
        if (model != null) {
            animator = model.GetComponent<Animator>();
        }
        // hpBarState must already be set at this point, for example by MakeHpBar.
        hpBarState.SetShow(false);
        InitStagePostion();
        Vector3 pos = stagePosition.transform.position;
        // The unit starts with its model hidden, placed at stagePosition.
        model.SetActive(false);
        transform.position = pos;
    }

    /// <summary>
    /// Loads the "HPBarBG" prefab under the scene's hpBarPanel, sets the class icon to "class_"
    /// plus roleClass, and places the bar at HpUiPos. The hp values are cast to int, so 99.7
    /// becomes 99.
    /// </summary>
    public void MakeHpBar(float hpMax, float hpCurr, bool isEnergy, int level) {
        GameObject barObj = null;
        GameTool.LoadPrefabAsGameObject(ref barObj, "HPBarBG", ScenceInit.instance.hpBarPanel.transform);
        barObj.transform.localScale = Vector3.one;
        this.hpBarState = barObj.GetComponent<HpBarState>();
        this.hpBarState.occupation.spriteName = "class_" + this.roleInfo.roleClass;
        this.hpBarState.transform.position = HpUiPos;

        hpBarState.maxHp = (int)hpMax;
        hpBarState.CurrHp = (int)hpCurr;

        // Both branches have the same effect as setting the energy bar's active state to isEnergy.
        if (isEnergy) {
            hpBarState.energyBar.gameObject.SetActive(isEnergy);
        } else {
            hpBarState.energyBar.gameObject.SetActive(false);
        }
        if (roleInfo.npcType == 1) {
            hpBarState.SetShow(false,true);
        }
    }
    public void InitStagePostion() {
        var objectInfo = this.gameObject;
        // A unit named "Hero" on team 2 with index 3 becomes "Hero_team2_3"; each call adds the
        // suffix again.
        objectInfo.name = objectInfo.name + "_team" + team.index + "_" + index;
    }

    public bool IsDead() {
        return this.hp <= 0;
    }

    /// <summary>
    /// value is a delta. The bar receives the raw delta, and hp is then clamped to 0..hpMax; for
    /// example hp 30 with value -50 gives 0, which counts as dead.
    /// </summary>
    public void ChangeHp(float value,bool showNumber = true) {
        this.hpBarState.ChangeHpValue(value, showNumber);
        this.hp += value;
        this.hp = Mathf.Min(this.hp, this.hpMax);
        this.hp = Mathf.Max(0, this.hp);
        if (headState != null) {
            headState.SetHp((int)this.hp);
        }
        SetHpBarShow();

        if (OnChangeHp != null) {
            OnChangeHp();
        }
    }

    /// <summary>
    /// Sets hp to an absolute value, clamped to 0..hpMax, and unlike ChangeHp it tolerates a
    /// missing hpBarState.
    /// </summary>
    public void SetHp(int v) {
        this.hp = v;
        this.hp = Mathf.Min(this.hp, this.hpMax);
        this.hp = Mathf.Max(0, this.hp);
        if (hpBarState != null)
        {
            hpBarState.SetHpValue((int)hp);
        }

        if (headState != null) {
            headState.SetHp((int)this.hp);
        }
        SetHpBarShow();
        if (OnChangeHp != null) {
            OnChangeHp();
        }
    }

    /// <summary>
    /// When hp is 0 or less, hides the bar and resets anger. When alive, shows the bar again only
    /// if its object is inactive.
    /// </summary>
    void SetHpBarShow() {
        if (IsDead()) {
            if (hpBarState != null) {
                hpBarState.SetShow(false);
            }
            ReMoveAllBuffGo();
        } else {
            if (hpBarState != null && (!hpBarState.gameObject.active)) {
                hpBarState.SetShow(true);
            }
        }
    }

    /// <summary>
    /// Only resets anger to 0 through SetAnger; buff particles and lists are left unchanged.
    /// </summary>
    public void ReMoveAllBuffGo() {
        SetAnger(0);
        return;
    }
    /// <summary>
    /// Uses the same projection as HpUiPos, but without the check for a destroyed anchor.
    /// </summary>
    public void UpdateTk2dUiPosition() {
        if (hpBarState != null) {
            hpBarState.transform.position =
           GameTool.WorldTransScreen(
                                     this.hpBarPosition.transform.position,
                                     CameraManager.Instance.MainCamera,
                                     CameraManager.Instance.UiCamera
                                    );
        }

    }
}
