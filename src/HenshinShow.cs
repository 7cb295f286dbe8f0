/*
 * Shows a role's transformation tab. Init clears the model anchor, copies the FuncMall table and
 * finds the role's TempRole; InitHenshinUI then reads the price, sets the activate button by state
 * and spawns the models. A front model loaded from "M"+id and a back model from "M"+id+"R" live
 * under henshinModelPos, with M2/M2R used when loading fails. Their ModelAnimationControl
 * components hold this view and switch between the two through ChangeModelShow. A successful
 * activation request marks the role transformed, and global hide/show events toggle modelCam until
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 变身界面  
/// </summary>
public class HenshinShow : RoleTab, IRoleTab
{
    public UILabel henshineffectDesc;
    public GameObject ActiveButton;
    public UISprite GoldenSp;       //金币图标
    public UILabel henshinNeedGoldenNum;

    public UILabel lbDes; //变身需求描述
    public GameObject henshinModelPos; //新加的空物体，用于Instance

    /// <summary>
    /// Copy of XmlSysConfig.FuncMall made on each Init.
    /// </summary>
    private Dictionary<string, FuncMall> roleTempDict;
    /// <summary>
    /// Entry from Global.g_tempRole matching the current config; InitHenshinUI may give it a
    /// placeholder role.
    /// </summary>
    private TempRole currentTempRole;    //角色的变身对象

    private GameObject m_HenshinModel;  //觉醒模型

    private Animator animator;           //动画组件

    private HenshinStatus status;
    public AnimationStatus AnimaStatus;

    private GameObject frontModelObj;    //新模型
    private GameObject backModelObj;     //旧模型

    public Camera modelCam;
    public UISprite henshinTitle;


    public UIToggle henshinBtn;
    public Camera showCamera;

    /// <summary>
    /// 消耗的金币
    /// </summary>
    private int cost = 0;
    /// <summary>
    /// 模型的名字
    /// </summary>
    private int modelName = 0;
    private MonoBehaviour helpActiveScript;
    AppearEffect ae = new AppearEffect(AppearType.SHRINK);

    /// <summary>    初始化变身面板
    /// 
    /// </summary>
    /// <param name="roleconfig">根据点击的角色配置文件id获得  </param>
    /// <param name="isHave">是否拥有</param>
    public void Init(RoleConfig roleconfig, bool isHave, bool flag = true)
    {
        // 获取父类中的角色配置信息
        playConfig = roleconfig;
        //销毁之前脚下的空物体上实例化的模型
        if (henshinModelPos.transform.childCount > 0)                                   //如果当前脚下有子节点
        {
            // DestroyImmediate removes it at once, so the child count is already lower when new
            // models are added.
            Transform instanced = henshinModelPos.transform.GetChild(0);                //获取子节点
            if (instanced != null && instanced.gameObject != null)                      //如果不为空
                GameObject.DestroyImmediate(instanced.gameObject); //销毁脚下的模型    
        }

        //如果此角色存在于角色列表
        roleTempDict = new Dictionary<string, FuncMall>(XmlSysConfig.FuncMall);
        
        // FirstOrDefault gives null when no entry matches, and InitHenshinUI reads currentTempRole
        // at once, so every shown config needs an entry.
        currentTempRole = Global.g_tempRole.Where(a => a.roleConfig.id == roleconfig.id).FirstOrDefault();
        
        //获得角色模型
        roleModel.SetModelConfig(roleconfig);


        modelCam.enabled = true;
        henshinBtn.value = true;

        ChangeHenshinTitle();


        // Runs after the title so the price, button state and model pair all reflect
        // currentTempRole.
        InitHenshinUI();

        //推送的隐藏模型事件 //
        GlobalManager.instance.eventController.PushHideHenshinModelEvent += new EventController.delegate_hideHenshinModel(HideHenshinModel);
        //推送的显示模型事件 //
        GlobalManager.instance.eventController.PushShowHenshinModelEvent += new EventController.delegate_showHenshinModel(ShowHenshinModel);
    }

    /// <summary>
    /// 变身是否是大招
    /// </summary>
    private void ChangeHenshinTitle()
    {
        henshinTitle.spriteName = playConfig.isMaster ? "Get behind" : "After the unlock";
    }

    /// <summary>
    /// 初始化变身界面
    /// </summary>
    private void InitHenshinUI()
    {

        // A role without PlayerRole data gets a tier-0 placeholder whose angerMax of 0 reads as
        // not transformed in CheckActived.
        if (currentTempRole.role == null)
        {
            currentTempRole.role = new PlayerRole();
            currentTempRole.role.roleId = playConfig.id;
            currentTempRole.role.rebirth = 0;
            currentTempRole.role.angerMax = 0;
        }

        //获取当前角色的变身信息
        string key = "SHAPE-SHIFTING-" + 0;
        // The price comes from one row for every role; when that row is absent a fresh FuncMall is
        // used.
        FuncMall mall = new FuncMall();
        if (roleTempDict.ContainsKey(key))
        {
            mall = roleTempDict[key];
        }
        string[] cost = mall.extra.Split(',');

        //当前角色的阶级
        PlayerRole role = currentTempRole.role;

        henshinNeedGoldenNum.text = mall.price + "";
        // Kept for the gold-loss log in HenshionCallBack.
        this.cost = mall.price;
        // Model prefabs are named from the config id, e.g. id 7 loads "M7" and "M7R".
        modelName = playConfig.id;
        CheckActived();
        OnClickShift();
    }

    /// <summary>
    /// 检查变身状态
    /// </summary>
    private void CheckActived()
    {
        // A non-zero angerMax marks the role as transformed; isHave 0 means it isn't owned.
        if (currentTempRole.role.angerMax != 0 || currentTempRole.isHave == 0)      //如果已经变身  或者  没有这个角色
        {
            ActiveButton.SetActive(false);
            // With the button hidden, the description moves down to fill its space.
            lbDes.transform.localPosition = new Vector3(-2, 10, 0);
        }
        else
        {
            lbDes.transform.localPosition = new Vector3(-2, 32, 0);
            ActiveButton.SetActive(true);
            GoldenSp.gameObject.SetActive(true);
            ActiveButton.GetComponent<BoxCollider>().isTrigger = true;
            ActiveButton.GetComponent<UIButton>().enabled = true;
        }
        lbDes.text = "In the battle, after the rage was released, the total performance increased by 15%, and the 3 round of roles continued 12 levels.";

    }

    /// <summary>
    /// 变身按钮 切换到变身状态
    /// </summary>
    public void OnClickShift()
    {
        // Both models are destroyed before rebuilding so only the new pair stays under the anchor.
        // Destroy takes effect at frame end.
        Destroy(frontModelObj);
        Destroy(backModelObj);
        GameObject bodyObj = GameTool.LoadCharaterByPath("M" + modelName);
        if (bodyObj == null)
            bodyObj = GameTool.LoadCharaterByPath("M2");
        //生成前景模型并获取动画组件
        frontModelObj = NGUITools.AddChild(henshinModelPos.transform.gameObject, bodyObj);
        frontModelObj.transform.localPosition = Vector3.zero;
        frontModelObj.AddComponent<ModelAnimationControl>();
        ModelAnimationControl frontAnimator = frontModelObj.GetComponent<ModelAnimationControl>();
        frontAnimator.animationStatus = AnimationStatus.HENSHIN_SHIFT1;
        frontAnimator.henshinView = this;
        frontAnimator.modelType = 0;
        frontAnimator.isShift = false;
        GameObject bodyObjR = GameTool.LoadCharaterByPath("M" + modelName + "R");
        if (bodyObjR == null)
            bodyObjR = GameTool.LoadCharaterByPath("M2R");
        //生成后景模型并获取动画组件
        backModelObj = NGUITools.AddChild(henshinModelPos.transform.gameObject, bodyObjR);
        backModelObj.transform.localPosition = Vector3.zero;
        backModelObj.AddComponent<ModelAnimationControl>();
        ModelAnimationControl backAnimator = backModelObj.GetComponent<ModelAnimationControl>();
        backAnimator.henshinView = this;
        backAnimator.modelType = 1;


        //刚进入变身界面加载前景模型并播放
        frontModelObj.SetActive(true);
        backModelObj.SetActive(false);
    }

    //变身按钮 切换到普通状态
    public void OnClickNomal()
    {
        // Only a back model is built here, playing the normal animation.
        Destroy(frontModelObj);
        Destroy(backModelObj);
        GameObject bodyObj = GameTool.LoadCharaterByPath("M" + modelName + "R");
        if (bodyObj == null)
            bodyObj = GameTool.LoadCharaterByPath("M2R");
        //生成后景模型并播放
        backModelObj = NGUITools.AddChild(henshinModelPos.transform.gameObject, bodyObj);
        backModelObj.transform.localPosition = Vector3.zero;
        backModelObj.AddComponent<ModelAnimationControl>();
        ModelAnimationControl backAnimator = backModelObj.GetComponent<ModelAnimationControl>();
        backAnimator.animationStatus = AnimationStatus.NORMAOL;
        backAnimator.henshinView = this;
        backAnimator.modelType = 1; //后景模型
        backModelObj.SetActive(true);
    }

    //变身按钮 切换到技能状态
    public void OnClickSkill()
    {
        // Same as OnClickNomal but plays the skill animation.
        Destroy(frontModelObj);
        Destroy(backModelObj);
        GameObject bodyObj = GameTool.LoadCharaterByPath("M" + modelName + "R");
        if (bodyObj == null)
            bodyObj = GameTool.LoadCharaterByPath("M2R");
        //生成后景模型并播放
        backModelObj = NGUITools.AddChild(henshinModelPos.transform.gameObject, bodyObj);
        backModelObj.transform.localPosition = Vector3.zero;
        backModelObj.AddComponent<ModelAnimationControl>();
        ModelAnimationControl backAnimator = backModelObj.GetComponent<ModelAnimationControl>();
        backAnimator.animationStatus = AnimationStatus.SKILL;
        backAnimator.henshinView = this;
        backAnimator.modelType = 1;
        backModelObj.SetActive(true);
    }


    /// <summary>
    /// Instance form that applies the switch to the pair this view currently holds.
    /// </summary>
    public void ChangeModelShow(int index, AnimationStatus aniStatus)
    {
        ChangeModelShow(frontModelObj, backModelObj, index, aniStatus);
    }

    /// <summary>
    /// 切换模型，播放指定动作
    /// </summary>
    /// <param name="frontObj">前景对象</param>
    /// <param name="backObj">后景对象</param>
    /// <param name="index">要显示的对象索引</param>
    /// <param name="aniStatus">要播放的动作</param>
    public static void ChangeModelShow(GameObject frontObj, GameObject backObj, int index, AnimationStatus aniStatus)
    {
        // Index 1 hides the front model and plays aniStatus on the back one; any other index does
        // the reverse. Status is set before SetActive, so the animation control sees it on enable.
        if (index == 1)        //1就显示前景模型，播放变身动画
        {
            frontObj.SetActive(false);
            ModelAnimationControl backAnimator = backObj.GetComponent<ModelAnimationControl>();
            backAnimator.animationStatus = aniStatus;
            backObj.SetActive(true);
        }
        else             //0--显示后景模型，播放具体动作，并改变标记
        {
            backObj.SetActive(false);
            ModelAnimationControl frontAnimator = frontObj.GetComponent<ModelAnimationControl>();
            frontAnimator.animationStatus = aniStatus;
            frontObj.SetActive(true);
        }
    }

    private void OnTouchHelp(GameObject go)
    {

        // Raises the global hide event, which reaches HideHenshinModel through the handler added
        // in Init.
        GlobalManager.instance.eventController.hideHenshinModelEvent();

    }

    private void OnTouchHelpMask(GameObject go)
    {

        // The global show event reaches ShowHenshinModel, which rebuilds the models.
        GlobalManager.instance.eventController.showHenshinModelEvent();

    }

    /// <summary>
    /// 初始化变身帮助界面
    /// </summary>
    private void InitHenshinHelp()
    {
    }

    /// <summary>
    /// 点击变身按钮
    /// </summary>
    public void OnTouchHenshinClick()
    {
        // HenshionCallBack receives whether the server accepted the transformation.
        ReqRole role = new ReqRole();
        role.ShapeShifting(HenshionCallBack, playConfig.id);

    }
    /// <summary>
    /// 变身成功
    /// </summary>
    /// <param name="isHenshin"></param>
    private void HenshionCallBack(bool isHenshin)
    {
        // A false result changes nothing.
        if (isHenshin)
        {
            // Setting angerMax to 100 makes CheckActived hide the button.
            currentTempRole.role.angerMax = 100;
            GoldenSp.gameObject.SetActive(false);
            CheckActived();

            // Applied after CheckActived so the button can't be clicked again.
            ActiveButton.GetComponent<BoxCollider>().isTrigger = false;
            ActiveButton.GetComponent<UIButton>().enabled = false;

            RoleRedPoint rrp = UserInstance.instance.GetRoleRedPoint(playConfig.id);
            if (rrp != null)
            {
                rrp.UpdateHenshinRedPoint();
            }
            RoleShowView.Instance.UpdateRedPointInfo();
            // The role display reloads its model to show the new state.
            roleShow.SetModel(playConfig.id);

            // Logs the price stored by InitHenshinUI.
            GlobalManager.instance.dataEyeController.GoldLost(DataEyeController.ProduceSource.Henshin,cost);
        }
    }

    
    public void SetRoleModelShow(RoleModelShow model)
    {
        roleModel = model;
    }
    /// <summary>
    /// 隐藏模型
    /// </summary>
    public void HideHenshinModel()
    {
        // The camera is disabled rather than the models destroyed, so showing again is immediate.
        if (modelCam != null)
            modelCam.enabled = false;
    }

    /// <summary>
    /// 显示模型
    /// </summary>
    public void ShowHenshinModel()
    {
        if (modelCam != null)
        {
            modelCam.enabled = true;
            // Rebuilding restarts the shift animation on the front model.
            OnClickShift();
        }
    }
    /// <summary>
    /// Delegates with the same target and method compare equal, so the new instances remove the
    /// handlers added in Init.
    /// </summary>
    private void OnDestroy()
    {
        //取消事件
        GlobalManager.instance.eventController.PushHideHenshinModelEvent -= new EventController.delegate_hideHenshinModel(HideHenshinModel);
        GlobalManager.instance.eventController.PushShowHenshinModelEvent -= new EventController.delegate_showHenshinModel(ShowHenshinModel);
    }
}
