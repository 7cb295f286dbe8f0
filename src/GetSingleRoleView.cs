/*
 * Presents one newly obtained reward on a single screen: a role, a furniture piece, a pet or an
 * ancient-tree upgrade, picked in InitView from the controller's type. Each branch plays the
 * pickup sound and waits for its entrance tween (the tree waits one frame). It then loads a model,
 * places it under a display anchor and fills labels from XmlSysConfig or SweepManager data. The
 * shared isShowOver flag gates mask clicks. SetClickBack attaches the mask handler a second later,
 * and MaskCallBack then runs either MaskBackCallback or ClickBack, which fires the controller's
 * callBack once. Unless guide step 16 is reached, an opened newbie guide is handed this view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class GetSingleRoleView : EasyBaseView<GetSingleRoleConroller>
{
    private const string path = "Res/UI/TenLuck/";
    /// <summary>
    /// Assigned in InitView, so it points at the most recently initialized view of this type.
    /// </summary>
    public static GetSingleRoleView Instance;
    public UISprite startIco;
    public UISprite classIco;
    public UISprite loliIco;
    public UILabel roleName;
    public GameObject roleContainer;
    public Transform rolePos;
    public UISprite roleTitle;
    public UISprite sprite_title;

    /// <summary>
    /// roleModel is the normal form and roleModel2 the "R" shift form; the shift code shows one of
    /// them at a time.
    /// </summary>
    private GameObject roleModel;
    private GameObject roleModel2;

    private GameObject tempRoleFx;

    //家具
    public UILabel fitmentName;
    public UILabel face;
    public GameObject fitmentPos;
    public GameObject fitmentContainer;
    public PropItem fitmentItem;

    //宠物
    public UISprite elementIcon;
    public UILabel nameLabel;
    public UILabel growthLabel;
    public GameObject petPos;
    public GameObject petContainer;
    private GameObject petRoleModel;
    public GameObject petMatrixEffectGo;

    public GameObject roleGo;
    public GameObject fitmentGo;
    public GameObject petGo;

    public Camera showCamera;
    public Camera showFitmentCamera;
    public Camera showPetCamera;
    public GameObject mask;
    /// <summary>
    /// Stays false until a branch reaches its final display; MaskCallBack ignores clicks until
    /// then, and Shift2Over reads it to register with the guide only on its first pass.
    /// </summary>
    private bool isShowOver = false;

    //古树
    public Transform treeTransfomPos;
    public GameObject Tree;
    public GameObject treeContainer;
    public UITexture texture_bg;
    public UITexture texture_title;
    public UILabel label_oldLv;
    public UILabel label_newLv;
    public UILabel label_oldCoin;
    public UILabel label_newCoin;
    //按size排序
    List<float> scaleList = new List<float> { 6.2f, 6.2f, 5.2f, 5f, 4f };

    /// <summary>
    /// Filled by SetName and again by ShowRole from the same id; PlaySkill and the shift animations
    /// depend on it being non-null.
    /// </summary>
    private RoleConfig rc;

    public override void InitView()
    {
        // The background is assigned in the callback, whenever the load finishes, not necessarily
        // before the branch below runs.
        DbUtil.LoadResourceTexture("Res/UI/TenLuck/TenBg", (t) => { texture_bg.mainTexture = t as Texture2D; });

        Instance = this;
        GameTool.SetCarmera(showCamera, 1, 960, 540);
        GameTool.SetCarmera(showFitmentCamera, 1, 960, 540);
        GameTool.SetCarmera(showPetCamera, 1, 960, 540);
        // ROLE, GOTROLE and any unlisted type all take the role path; only the title sprite later
        // tells ROLE and GOTROLE apart.
        switch (GetController().type)
        {
            case GetSingleType.ROLE:
                InitRole();
                break;
            case GetSingleType.GOTROLE:
                InitRole();
                break;
            case GetSingleType.FITMENT:
                InitFitment();
                break;
            case GetSingleType.PET:
                InitPet();
                break;
            case GetSingleType.Tree:
                InitTree();
                break;
            default:
                InitRole();
                break;
        }
    }

    private IEnumerator SetClickBack()   //如果没有这个延时，在进入新手引导2700的时候，全局遮罩会挡得进不去
    {
        yield return new WaitForSeconds(1);
        Debug.LogError("add event  GetController().isEnable" + GetController().isEnable);
        // isEnable is checked after the wait, so a view disabled during that second never gets a
        // mask click handler.
        if (GetController().isEnable)
        {
            Debug.LogError("add event  SetClickBack");
            UIEventListener.Get(mask).onClick = MaskCallBack;
        }
    }

    #region 家具
    /// <summary>
    /// 家具展示
    /// </summary>
    private void InitFitment()
    {
        fitmentGo.SetActive(true);
        // For furniture, the controller's RoleId is used directly as the house item id.
        var id = GetController().RoleId;
        var fitmentData = XmlSysConfig.houseItem.Find(a => a.id == id);
        if (fitmentData != null)
        {
            fitmentName.text = fitmentData.name;
            // NGUI color tags wrap the label and the value; a face of 20 shows as "+20" in the
            // second color.
            face.text = "[c2af71]颜值：[-][ffc000]+" + fitmentData.face + "[-]";
        }
        StartCoroutine(ShowFitmentBefore());
    }

    private IEnumerator ShowFitmentBefore()
    {
        GameTool.PlaySoundEffect("uiCommon/Get");
        var ts = fitmentContainer.GetComponent<TweenScale>();
        var time = ts.duration;
        time += ts.delay;
        // Waits for the container's full scale-in, e.g. duration 0.3 plus delay 0.2 gives 0.5
        // seconds before the model appears.
        yield return new WaitForSeconds(time);
        ShowFitment();
    }

    private void ShowFitment()
    {
        isShowOver = true;
        var id = GetController().RoleId;
        var fitmentData = XmlSysConfig.houseItem.Where(a => a.id == id).FirstOrDefault();
        StartCoroutine(SetClickBack());

        // The guide gets a reference to this view only while big step 16 is not reached and
        // NewbieGuideView.Open() succeeds.
        if (!UserInstance.Guider.IsBigStep(16) && NewbieGuideView.Open())
        {
            NewbieGuideView.Instance.getSingleRoleView = this;
        }
        // Without config data the view still gets the mask handler and guide registration but
        // shows no model.
        if (fitmentData == null) return;

        //背景布置 地板布置 墙纸布置 无法获取物体 模型id为0 会报错 特殊处理
        if (GetTypeResult(fitmentData, "装潢")
            || GetTypeResult(fitmentData, "地板")
            || GetTypeResult(fitmentData, "墙纸"))
        {
            // These three types are shown as a flat texture through fitmentItem instead of loading
            // a model.
            ShowFitmentItem();
            return;
        }

        var path = "DollHouse/Model/" + fitmentData.modelId;
        GameObject doll = GameTool.Load(path) as GameObject;
        if (doll != null)
        {
            var go = UnityEngine.Object.Instantiate(doll) as GameObject;
            // Only the root object's layer is changed here; child objects keep the layers from the
            // prefab.
            go.layer = 22;
            go.SetActive(false);
            Global.SetFurnitureTexture(go, fitmentData.id);
            go.transform.parent = fitmentPos.transform;
            go.transform.localPosition = UnityEngine.Vector3.zero;

            // The zero position above is immediately replaced by the configured showPos string
            // parsed into a vector.
            var postion = NewbieGuideView.StringToV3(fitmentData.showPos);
            go.transform.localPosition = postion;
            // showZoom is a percentage: a value of 150 scales the model to 1.5.
            go.transform.localScale = Vector3.one * (fitmentData.showZoom / 100f);
            go.SetActive(true);

            StartCoroutine(RotationSlef(go));
        }
    }

    private IEnumerator RotationSlef(GameObject go)
    {
        // Requires a MeshFilter on the root object; the pivot is taken once in world space, so it
        // does not follow the object if it moves later.
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Vector3 center = go.transform.TransformPoint(mesh.bounds.center);
        go.transform.RotateAround(center, Vector3.up, 90);
        while (true)
        {
            yield return new WaitForSeconds(0.03f);
            // Two degrees every 0.03 seconds is roughly 67 degrees per second; the loop only ends
            // when the coroutine is stopped.
            go.transform.RotateAround(center, Vector3.up, 2);
        }
    }
    /// <summary>
    /// 用图片来展示特殊家具
    /// </summary>
    private void ShowFitmentItem()
    {
        fitmentItem.InitTexture(GetController().RoleId);
        fitmentItem.gameObject.SetActive(true);
    }

    /// <summary>
    /// 判断类型是否符合
    /// </summary>
    /// <param name="houseItem"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool GetTypeResult(HouseItem houseItem, string name)
    {
        // Returns false only for a non-null item whose typeDesc differs from name; a null item
        // counts as a match.
        if (houseItem != null && !houseItem.typeDesc.Equals(name))
            return false;
        return true;
    }

    #endregion

    #region 角色
    /// <summary>
    /// SetName runs immediately while the model load waits for the entrance tween in DelayExecute.
    /// </summary>
    private void InitRole()
    {
        roleGo.SetActive(true);
        StartCoroutine(DelayExecute());
        SetName();
    }

    private IEnumerator DelayExecute()
    {
        var ts = roleContainer.GetComponent<TweenScale>();
        var time = ts.duration;
        time += ts.delay;

        GameTool.PlaySoundEffect("uiCommon/Get");
        // GOTROLE and all other role types differ only in this title sprite.
        roleTitle.spriteName = (GetController().type == GetSingleType.GOTROLE) ? "huan cheng mingpian" : "congratulation word";
        roleTitle.MakePixelPerfect();
        yield return new WaitForSeconds(time);
        StartCoroutine(ShowRole());
    }

    private void SetName()
    {
        // Expects a child named "Titel" under roleContainer; without it the call below throws.
        var titel = roleContainer.transform.Find("Titel");
        GameTool.GravityTop(titel.gameObject, 4);
        // Integer arithmetic: a RoleId of 3125 gives (3125 - 3000) / 10 = 12 as the role config
        // id.
        var tempId = (GetController().RoleId - 3000) / 10;
        rc = XmlSysConfig.RoleList.Find(a => a.id == tempId);
        if (rc != null)
        {
            startIco.spriteName = "element_" + rc.element;
            classIco.spriteName = "class_" + rc.roleClass;
            var type = rc.isMaster ? "human" : "fairy";
            type += (rc.sex == 1) ? "_male" : "_female";
            loliIco.spriteName = type;
            // Drops the last digit, e.g. 3125 becomes 3120, to look up the base item for its
            // quality.
            var item = Global.GetItemBaseById(GetController().RoleId / 10 * 10);
            roleName.text = rc.name;
            // Quality is 1-based: quality 1 uses QualityColor[0], and values past the array length
            // keep the label's default color.
            if (item != null && item.quality <= RoleNameRebirthColor.QualityColor.Length)
                roleName.color = RoleNameRebirthColor.QualityColor[item.quality - 1];

            // A non-null roleConf marks a fashion reward, which also swaps the model name in
            // ShowRole.
            if (GetController().roleConf!=null)
            {
                sprite_title.spriteName = "new fashion";
                sprite_title.MakePixelPerfect();
            }
        }
    }

    private IEnumerator ShowRole()
    {
        var tempId = (GetController().RoleId - 3000) / 10;
        Debug.LogError(" single tempId " + tempId + "___" + GetController().RoleId);
        rc = XmlSysConfig.RoleList.Find(a => a.id == tempId);
        if (rc != null)
        {
            var modelName = "M" + rc.id;
            if (GetController().roleConf != null)
            {
                // With a fashion config the garment model replaces the plain "M" + id model; the
                // shift form below always uses the base id.
                modelName = Fashion.GetGarmentModleName(GetController().roleConf);
            }
            Debug.LogError("M:" + rc.id+"_name is "+ modelName);
            var rolePrefab = UIManager.instance.Load("GamePrefab/CharactorModel/" + modelName);
            var rolePrefab2 = UIManager.instance.Load("GamePrefab/CharactorModel/" + "M" + rc.id + "R");

            roleModel = SetModel(rolePrefab);
            roleModel2 = SetModel(rolePrefab2);
        }
        roleContainer.GetComponent<TweenScale>().PlayForward();
        // Assigned with =, so this replaces any handler already on the listener; Over counts the
        // animation endings.
        roleModel.GetComponent<CharactorEventListener>().onOver = Over;
        roleModel2.SetActive(false);
        GameTool.PlaySoundEffect("RoleTag/S" + rc.id + "_1_2");
        // Half a second matches the DOLocalMove in SetModel, so PlaySkill runs once the model has
        // slid into place.
        yield return new WaitForSeconds(0.5f);
        PlaySkill();
    }

    /// <summary>
    /// Instantiates under rolePos at local z -9.6 and slides it to the origin over 0.5 seconds; a
    /// null prefab logs and returns null.
    /// </summary>
    private GameObject SetModel(GameObject prefabk)
    {
        if (prefabk == null)
        {
            Log.b("模型为 null");
            return null;
        }
        var roleFx = GameObject.Instantiate(prefabk) as GameObject;
        roleFx.transform.parent = rolePos;
        roleFx.transform.localRotation = Quaternion.identity;
        roleFx.transform.localPosition = new Vector3(0, 0, -9.6f);
        roleFx.transform.DOLocalMove(Vector3.zero, 0.5f);

        return roleFx;
    }

    private int num = 0;
    /// <summary>
    /// Acts on every third animation end: calls one and two only count, the third runs PlaySkill
    /// and resets the counter.
    /// </summary>
    private void Over()
    {
        num++;
        if (num > 2)
        {
            PlaySkill();
            num = 0;
        }
    }
    private Action MaskBackCallback;
    /// <summary>
    /// Before isShowOver is set, clicks do nothing; afterwards a custom MaskBackCallback (set for
    /// pet id 5) takes priority over closing.
    /// </summary>
    private void MaskCallBack(GameObject go)
    { 
        if (isShowOver)
        {
            if (MaskBackCallback == null)
            {
                ClickBack();
                return;
            }
            else
            {
                MaskBackCallback();
                return;
            }
        }
    }

    /// <summary>
    /// The callback is cleared after use so a second ClickBack does not run it again.
    /// </summary>
    public override void ClickBack()
    {
        if (GetController().callBack != null)
        {
            GetController().callBack();
            GetController().callBack = null;
        }
        base.ClickBack();
    }

    /// <summary>
    /// Goes straight to the final shift state; nothing happens when no role config was found.
    /// </summary>
    private void PlaySkill()
    {
        if (rc != null)
        {
            Shift2Over();
        }
    }
    /// <summary>
    /// Starts a chain on the listener: the f_Shift01 end triggers PlayShift2Animation, whose
    /// f_Shift02 end triggers Shift2Over; needs rc and both models set.
    /// </summary>
    private void PlayShift1Animation()
    {
        SkillConst sc = XmlSysConfig.SkillList.Where(a => a.id == rc.skill1).FirstOrDefault();
        var skillName = string.Empty;
        skillName = "shift_" + rc.id;
        GameObject fx = GameTool.CheckLoadSkillAndLoad("GamePrefab/Fxs/role/" + rc.id + "/shift/", skillName);

        GameObject temp = GameObject.Instantiate(fx, roleModel.transform.position, Quaternion.identity) as GameObject;
        temp.transform.parent = roleModel.transform.parent;
        temp.transform.localRotation = Quaternion.identity;

        Animator roleanimator = roleModel.GetComponent<Animator>();
        roleanimator.Play(AnimState.f_Shift01.ToString());
        roleModel.GetComponent<CharactorEventListener>().onOver += PlayShift2Animation;
    }

    private void PlayShift2Animation()
    {
        // Swaps to the shift model, then moves the end listener from the first model to the second
        // so each handler fires once.
        roleModel.SetActive(false);
        roleModel2.SetActive(true);
        Animator roleanimator = roleModel2.GetComponent<Animator>();
        roleanimator.Play(AnimState.f_Shift02.ToString());
        roleModel.GetComponent<CharactorEventListener>().onOver -= PlayShift2Animation;
        roleModel2.GetComponent<CharactorEventListener>().onOver += Shift2Over;
    }

    /// <summary>
    /// Unsubscribes first so later animation ends on roleModel2 do not re-enter this method.
    /// </summary>
    private void Shift2Over()
    {
        roleModel2.GetComponent<CharactorEventListener>().onOver -= Shift2Over;
        StartCoroutine(WaitShiftBack());
        StartCoroutine(SetClickBack());
        // isShowOver is read before it is set below, so only the first pass through here registers
        // with the guide.
        if (!isShowOver && !UserInstance.Guider.IsBigStep(16) && NewbieGuideView.Open())
        {
            Debug.LogError("isshowOver:" + isShowOver);
            NewbieGuideView.Instance.getSingleRoleView = this;
        }
        isShowOver = true;
    }
    /// <summary>
    /// 变身2.0展示两秒再还原
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitShiftBack()
    {
        // The shift form stays visible for two seconds before the normal model returns.
        yield return new WaitForSeconds(2f);

        roleModel2.SetActive(false);
        roleModel.SetActive(true);
    }

    #endregion

    #region 宠物相关
    /// <summary>
    /// _petAward holds the draw result when present; _petDate is the pet shown, built from the
    /// award's new pet or the plain pet id.
    /// </summary>
    PetAward _petAward;
    PetRoleData _petDate;
    private void InitPet()
    {
        /*1、当petAward为null时，id为服务器发来的id
         * 2、当petAward不为null时，petAward.newget.id为新得宠物，petAward.old为抽出来的旧宠物
         */
        _petAward = GetController().petAward;
        _petDate = _petAward != null ? new PetRoleData( _petAward.newgot) : new PetRoleData(GetController().petId);
        petGo.SetActive(true);
        StartCoroutine(DelayExecutePetShow());
        SetPetInfo();
    }

    private IEnumerator DelayExecutePetShow()
    {
        var ts = roleContainer.GetComponent<TweenScale>();
        var time = ts.duration;

        time += ts.delay;

        GameTool.PlaySoundEffect("uiCommon/Get");
        yield return new WaitForSeconds(time);
        ShowPet();
    }
    //设置宠物信息
    void SetPetInfo()
    {
        // Only the element icon, name and growth value are filled; the model comes later in
        // ShowPet.
        if (_petDate == null)
            return;
        elementIcon.spriteName = "element_" + _petDate.element;
        nameLabel.text = _petDate.name;
        growthLabel.text = _petDate.growth.ToString();
    }

    private void ShowPet()
    {
        isShowOver = true;
        var titel = petContainer.transform.Find("Titel");
        GameTool.GravityTop(titel.gameObject, 4);

        if (!UserInstance.Guider.IsBigStep(16) && NewbieGuideView.Open())
        {
            NewbieGuideView.Instance.getSingleRoleView = this;
        }
        // For pet id 5 a mask click opens the pet pre-fight module and loads the Main scene
        // instead of closing.
        if (_petDate.id == 5)
        {
            MaskBackCallback = delegate()
            {
                PetPreFightController con = new PetPreFightController();
                UIManager.instance.TurnNextMoudle(con, null);
                Application.LoadLevel("Main");
            };
        }
        if (_petDate != null)
        {
            Debug.LogError("M:" + _petDate.modelId);
            // The pet's prefab comes from its modelId, while its display config is looked up by
            // pet id.
            var rolePrefab = UIManager.instance.Load("GamePrefab/CharactorModel/" + "M" + _petDate.modelId);
            PetConfig pc_temp = XmlSysConfig.PetConfig.Find(p => p.id == _petDate.id);

            petRoleModel = SetPetModel(rolePrefab, pc_temp);
        }
        petContainer.GetComponent<TweenScale>().PlayForward();

        StartCoroutine(SetClickBack());
    }

    private GameObject SetPetModel(GameObject prefabk,PetConfig pc)
    {
        if (prefabk == null)
        {
            Log.b("模型为 null");
            return null;
        }
        // Expects a child named "hull" under petPos; the pet is parented to it so hull rotation
        // and scale apply to the model.
        var hull = petPos.transform.FindChild("hull").transform;
        var petFx = GameObject.Instantiate(prefabk) as GameObject;
        petFx.transform.parent = hull;
        petFx.transform.localRotation = Quaternion.identity;
        petFx.transform.localPosition = Vector3.zero;
        petFx.transform.localPosition = new Vector3(0, 0, -9.6f);
        // Saves the world position before the hull is rotated and scaled, so the pet can be put
        // back there afterwards.
        var tempPostion = petFx.transform.position;
        // Every descendant tagged "TeXiao" is hidden, at any depth.
        var allby = FindAllByTag("TeXiao", petFx.transform);
        foreach (var b in allby)
        {
            b.gameObject.SetActive(false);
        }
        var rotatePos = NewbieGuideView.StringToV3(pc.rotatePos);
        //角度的变化
        hull.transform.localEulerAngles = rotatePos;
        // fullScreenZoomRate is a percentage: 80 scales the hull to 0.8 on every axis.
        hull.localScale = Vector3.one*pc.fullScreenZoomRate / 100;
        // Restoring the saved world position keeps the slide start where it was before the hull
        // changed, then the pet tweens to the hull's origin.
        petFx.transform.position = tempPostion;
        petFx.transform.DOLocalMove(Vector3.zero, 0.5f);
        return petFx;
    }
    /// <summary>
    /// Depth-first walk that collects matching descendants, parents before their children; the
    /// starting transform itself is never checked.
    /// </summary>
    private List<Transform> FindAllByTag(string tag, Transform t)
    {
        var ts = new List<Transform>();
        foreach (Transform child in t)
        {
            if (child.CompareTag(tag))
            {
                ts.Add(child);
            }
            // Leaves need no recursive call since they have no children to search.
            if (child.childCount <= 0)
            {
                continue;
            }
            var findChildren = FindAllByTag(tag, child);
            ts.AddRange(findChildren);
        }
        return ts;
    }
    #endregion

    #region
    private bool _isShowInfoPanel = true;
    public GameObject infoPanel;
    public PetHeadIcon headIcon1;
    public PetHeadIcon headIcon2;
    public UILabel price1;
    public UILabel price2;
    public UILabel desLabel;
    public GameObject glod;

    /// <summary>
    /// Without an award or an old pet there is nothing to compare, so the view closes through
    /// ClickBack.
    /// </summary>
    private void ShowInfoPanel()
    {
        _isShowInfoPanel = false;
        if (_petAward == null || _petAward.old == null)
        {
            ClickBack();
            return;
        }
        var pd = new PetRoleData(_petAward.old);
        headIcon1.SetHeadItem(pd);
        // isBetter shows both heads, the new one marked as new; otherwise the gold icon is shown
        // along with the second price label.
        if (_petAward.isBetter)
        {
            var pd2 = new PetRoleData(_petAward.newgot);
            pd2.isNew = true;
            headIcon2.SetHeadItem(pd2);
            //出售获得灵币
            price1.text = _petAward.money.ToString();
            price1.gameObject.SetActive(true);
            headIcon2.gameObject.SetActive(true);
            desLabel.text = "恭喜你获得更高级的相同灵宠，低级灵宠将被换取成金币！";
        }
        else
        {
            price1.text = _petAward.money.ToString();
            price2.gameObject.SetActive(true);
            glod.SetActive(true);
            desLabel.text = "灵宠阵容中已有更高级的相同灵宠，新灵宠将被换取成金币！";
        }
    }
    #endregion

    #region 古树
    private void InitTree()
    {
        // Only the title texture is loaded here; the level and coin labels are filled in
        // ShowTreeItem.
        DbUtil.LoadResourceTexture("Res/UI/TenLuck/treeupgrade", (t) => { texture_title.mainTexture = t as Texture2D; });

        Tree.SetActive(true);
        StartCoroutine(ShowTreeBefore());
    }

    private IEnumerator ShowTreeBefore()
    {
        GameTool.PlaySoundEffect("uiCommon/Get");
        // Waits one frame instead of a tween duration before showing the tree.
        yield return new WaitForEndOfFrame();
        ShowTreeItem();
    }

    private void ShowTreeItem()
    {
        isShowOver = true;
        StartCoroutine(SetClickBack());
        InitTreeData();
        // The model is chosen by the current tree info's modelId.
        var path = "DollHouse/OtherModel/Tree_" + SweepManager.Ins.dhTreeInfo.modelId;
        GameObject doll = GameTool.Load(path) as GameObject;
        if (doll != null)
        {
            var go = UnityEngine.Object.Instantiate(doll) as GameObject;
            
            go.SetActive(false);
            go.transform.parent = treeTransfomPos.parent;
            // The tree uses a fixed local position under the anchor's parent and starts at zero
            // scale so the copied tween grows it in.
            go.transform.localPosition = new Vector3(0, -5, 41);
            go.transform.localScale = Vector3.zero;
            go.SetActive(true);

            // The new tweens copy timing and curve settings from the template tweens on
            // treeTransfomPos, so the model animates like the anchor.
            var ts = this.treeTransfomPos.GetComponent<TweenScale>();
            var ts1 = go.AddComponent<TweenScale>();
            ts1.from = ts.from;
            // The target scale comes from scaleList by modelId - 1, so only modelIds 1 to 5 have
            // an entry: modelId 3 gives 5.2.
            ts1.to = Vector3.one * scaleList[SweepManager.Ins.dhTreeInfo.modelId-1];
            ts1.delay = ts.delay;
            ts1.duration = ts.duration;
            ts1.steeperCurves = ts.steeperCurves;
            ts1.PlayForward();

            // Rotation copies from, to, delay and duration unchanged; only the scale target
            // differs from the template.
            var tr = this.treeTransfomPos.GetComponent<TweenRotation>();
            var tr1 = go.AddComponent<TweenRotation>();
            tr1.from = tr.from;
            tr1.to = tr.to;
            tr1.delay = tr.delay;
            tr1.duration = tr.duration;
            tr1.steeperCurves = tr.steeperCurves;
            tr1.PlayForward();
        }
    }
    void InitTreeData()
    {
        // Old values come from old_dhTreeInfo and new ones from dhTreeInfo, shown side by side as
        // level and gold.
        label_oldLv.text = "等级:" + SweepManager.Ins.old_dhTreeInfo.level;
        label_newLv.text = "等级:" + SweepManager.Ins.dhTreeInfo.level;
        label_oldCoin.text = "金币:" + SweepManager.Ins.old_dhTreeInfo.gold;
        label_newCoin.text = "金币:" + SweepManager.Ins.dhTreeInfo.gold;
    }
    #endregion
}
