/*
 * Shows a role's fashion garments two at a time beside the role model and lets the player buy or
 * put on each one. Init takes the page from the active toggle, loads the role's garment configs
 * and calls ShowGarment. ShowGarment joins owned garments to their suit numbers, drops the worn
 * suit, and fills the left and right slots for the page. Buy and dress clicks send server
 * requests, and their callbacks redraw the view; a purchase that changes the face level opens the
 * face-change window. Static helpers build model prefab names from role id and suit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


public class Fashion : RoleTab, IRoleTab
{
    private RoleConfig roleConfig;

    /// <summary>
    /// Holds the model instances spawned into the slots; InitConfig destroys them before every
    /// redraw.
    /// </summary>
    List<GameObject> _mFishModel = new List<GameObject>();
    /// <summary>
    /// 左右时装特效名字
    /// </summary>
    public List<UILabel> fishionName;
    /// <summary>
    /// 拥有或者未拥有
    /// </summary>
    public List<UISprite> fishionIsOwn;
    /// <summary>
    /// 战斗加成值
    /// </summary>
    public List<UILabel> fishionFace;
    /// <summary>
    /// 价格
    /// </summary>
    public List<UILabel> cost;
    /// <summary>
    /// 购买按钮
    /// </summary>
    public List<UISprite> buyButton;
    /// <summary>
    /// 使用按钮
    /// </summary>
    public List<UISprite> changeButton;

    public List<UISprite> clipSpList;

    public List<GameObject> toggleObj;
    public Camera showCamera;

    public List<GameObject> fishionModelPos;
    /// <summary>
    /// 角色所有的时装
    /// </summary>
    List<RoleGarmentExtend> _thisRoleGarmentIHave = new List<RoleGarmentExtend>();
    /// <summary>
    /// Every garment config for this role, in table order. Paging, the page-limit check and the
    /// guide's Buy and Dress all index into it.
    /// </summary>
    List<RoleGarmentConf> _thisRoleAllGarment;
    /// <summary>
    /// 是否有这个角色 有配置数据就算有  其他数据可以没有 没获得的时候数值需要为0
    /// </summary>
    private bool _isHaveRole;
    private int _currPage; //当前是第几页
    private int _currentFaceLevel;
    private int _diamondCost;


    public void Init(RoleConfig roleconfig, bool isHave, bool flag = true)
    {
        roleConfig = roleconfig;
        playConfig = roleconfig;
        _isHaveRole = isHave;
        // Stays at page 0 when no toggle is on.
        _currPage = 0;
        for (int i = 0; i < toggleObj.Count; i++)
        {
            if (toggleObj[i].GetComponent<UIToggle>().value)
            {
                _currPage = i;
                break;
            }
        }
        _thisRoleAllGarment = XmlSysConfig.roleGarment.FindAll(a => { return a.roleId == roleConfig.id; });
        GameTool.SetCarmeraRelative(showCamera, 1F, 960, 540);
        roleModel.SetModelConfig(roleconfig);
        ShowGarment();
        AdaptiveScreen();
    }

    private void InitConfig()
    {
        foreach (var FMrole in _mFishModel)
        {
            Destroy(FMrole);
        }
        _mFishModel.Clear();
        // For an owned role, both slots start with buy buttons shown and dress buttons hidden;
        // InitFishionInfo later swaps them for owned suits. Without the role, both slots are
        // cleared.
        if (_isHaveRole)
        {
            foreach (UISprite bts in buyButton)
            {
                bts.gameObject.SetActive(true);
                UIEventListener.Get(bts.gameObject).onClick = this.OnTouchClick;
            }
            foreach (UISprite bts in changeButton)
            {
                bts.gameObject.SetActive(false);
                UIEventListener.Get(bts.gameObject).onClick = this.OnTouchClick;
            }
        }
        else
        {
            ClearFishonInfo(0);
            ClearFishonInfo(1);
        }
        for (int i = 0; i < toggleObj.Count; i++)
        {
            UIEventListener.Get(toggleObj[i]).onClick = OnToggleClick;
            // OnToggleClick casts this parameter back to int.
            UIEventListener.Get(toggleObj[i]).parameter = i; //第几页
        }
    }


    /// <summary>
    /// Loads the prefab for the suit the player's role is wearing. If the role isn't owned or that
    /// prefab doesn't load, it falls back to the base model, "M" plus the role id.
    /// </summary>
    public static GameObject GetFashionModel(int roleId)
    {
        PlayerRole p = UserInstance.MyRole(roleId);
        GameObject FM;
        string modelName;
        if (p != null)
        {
            modelName = GetGarmentModleName(p);
            FM = GameTool.LoadResCaching("GamePrefab/CharactorModel/" + modelName);
            if (FM != null)
            {
                return FM;
            }
        }
        modelName = "M" + roleId;
        FM = GameTool.LoadResCaching("GamePrefab/CharactorModel/" + modelName);
        return FM;
    }

    private void ShowGarment()
    {
        // The owned list is rebuilt on every call; an owned garment with no matching config keeps
        // suit 0.
        List<RoleGarment> playerGarmentList = UserInstance.instance.playerExtra.roleGarmentList.FindAll(a => { return a.roleId == roleConfig.id; });

        _thisRoleGarmentIHave = new List<RoleGarmentExtend>();
        foreach (var rg in playerGarmentList)
        {
            RoleGarmentExtend roleGar = new RoleGarmentExtend();

            roleGar.roleGarment = rg;
            RoleGarmentConf conf = _thisRoleAllGarment.Find(a =>
            {
                return a.garmentId == rg.garmentId && a.roleId == rg.roleId;//把已经有的 拿到相应的suit number
            });
            if (conf != null)
            {
                roleGar.suit = conf.suit;
            }
            _thisRoleGarmentIHave.Add(roleGar);
        }
        RoleGarmentConf gar = FindWearingRoleGarConf();
        InitConfig();
        int leftGarmentSuit = gar.suit;
        List<RoleGarmentConf> playthisRoleAllGarment = new List<RoleGarmentConf>(); //当前仅保存播放的角色 的所有时装除了穿着的那件
        foreach (var rg in _thisRoleAllGarment)
        {
            if (rg.suit != leftGarmentSuit)
            {
                playthisRoleAllGarment.Add(rg);
            }
        }
        // Each page takes two of the garments left after removing the worn suit. With five configs
        // and suit 0 worn, four remain, so page 0 shows items 0 and 1 and page 1 shows items 2 and
        // 3.
        int leftIndex = _currPage * 2;
        RoleGarmentConf leftGarment = leftIndex < playthisRoleAllGarment.Count ? playthisRoleAllGarment[leftIndex] : null;
        RoleGarmentConf rightGarment = (leftIndex + 1) < playthisRoleAllGarment.Count ? playthisRoleAllGarment[leftIndex + 1] : null;
        ShowRightModel(leftGarment, 0);
        ShowRightModel(rightGarment, 1);
    }

    private void ShowRightModel(RoleGarmentConf rgf, int index)
    {
        if (rgf == null)
        {
            ClearFishonInfo(index);
        }
        else
        {
            LoadFishionModel(rgf, index);
            // Ownership is matched by suit number; owned suits switch to the owned sprite and the
            // dress button.
            RoleGarmentExtend roleIhave = _thisRoleGarmentIHave.Find(a => a.suit == rgf.suit);
            if (roleIhave != null)
            {
                InitFishionInfo(index);
            }
        }
    }

    private void ChangeGarmentRet(List<RoleGarment> garmentList)
    {
        // Stores the server's list first, because the role show, the model reload and ShowGarment
        // all read it.
        UserInstance.instance.playerExtra.roleGarmentList = garmentList;
        roleShow.UpdateFashionTempData(roleConfig.id);
        SetShowModel();
        ShowGarment();
        UIMainGameView.Instance.ReloadTeamResources();
    }
    /// <summary>
    /// 所做的工作：获得装扮 通过suit的值 和role id 为依据获得 garment config conf的值
    /// </summary>
    /// <returns></returns>
    private RoleGarmentConf FindWearingRoleGarConf()
    {
        // Goes from the role's worn suit, through the owned list, to a config by garment id. An
        // unowned role, an unowned suit or an unknown garment id returns the suit-0 config for the
        // role, which is null if none exists.
        PlayerRole pr = UserInstance.MyRole(playConfig.id);
        if (pr == null)
        {
            return DefaultGar();
        }
        RoleGarmentExtend rg = _thisRoleGarmentIHave.Find(a => a.roleGarment.roleId == playConfig.id && pr.suit == a.suit);
        if (rg != null)
        {
            RoleGarmentConf gar = XmlSysConfig.roleGarment.Find(a => a.garmentId == rg.roleGarment.garmentId);
            if (gar != null)
            {
                return gar;
            }
        }
        return DefaultGar();
    }

    RoleGarmentConf DefaultGar()
    {
        return XmlSysConfig.roleGarment.Find(a => { return a.suit == 0 && a.roleId == playConfig.id; });
    }

    private void SetShowModel()
    {
        // Reloads the large model only when the role is among the player's fighters.
        PlayerRole p = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == playConfig.id);
        if (p == null)
        {
            return;
        }
        string modelName = GetGarmentModleName(p);
        roleModel.LoadRoleModel(modelName);
    }
    private void LoadFishionModel(RoleGarmentConf garment, int index)
    {

        string modelName = GetGarmentModleName(garment);
        GameObject loadObj = UIManager.instance.Load("GamePrefab/CharactorModel/" + modelName);
        if (loadObj == null)
        {
            return;
        }
        // Parents the prefab to the slot anchor at its origin and tracks it so the next redraw
        // destroys it.
        GameObject obj = NGUITools.AddChild(fishionModelPos[index].transform.gameObject, loadObj);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        _mFishModel.Add(obj);
        fishionName[index].text = garment.name;
        fishionFace[index].text = "+" + garment.face;
        fishionFace[index].gameObject.SetActive(true);
        cost[index].text = garment.diamond + "";
        cost[index].gameObject.SetActive(true);
        // Every loaded slot starts as not owned with its price shown; ShowRightModel changes this
        // for owned suits.
        fishionIsOwn[index].spriteName = "Did not have";
        // Both buttons carry the garment, so OnTouchClick knows which item was pressed.
        UIEventListener.Get(buyButton[index].gameObject).parameter = garment;
        UIEventListener.Get(changeButton[index].gameObject).parameter = garment;
        clipSpList[index].gameObject.SetActive(true);
    }
    private void ClearFishonInfo(int index)
    {
        fishionName[index].text = string.Empty;
        buyButton[index].gameObject.SetActive(false);
        changeButton[index].gameObject.SetActive(false);
        clipSpList[index].gameObject.SetActive(false);
        fishionFace[index].gameObject.SetActive(false);
        cost[index].gameObject.SetActive(false);
    }
    private void InitFishionInfo(int index)
    {
        if (index >= fishionIsOwn.Count)
        {
            return;
        }
        fishionIsOwn[index].spriteName = "have";
        buyButton[index].gameObject.SetActive(false);
        changeButton[index].gameObject.SetActive(true);
        clipSpList[index].gameObject.SetActive(false);
        cost[index].gameObject.SetActive(false);
    }

    private void OnTouchClick(GameObject go)
    {
        RoleGarmentConf conf = UIEventListener.Get(go).parameter as RoleGarmentConf;
        if (conf == null)
        {
            return;
        }
        // Only the two buy buttons start a purchase; any other sender with a config, such as a
        // dress button, sends a dressing request.
        if (buyButton[0].gameObject == go || buyButton[1].gameObject == go)
        {
            Buy(conf);
        }
        else
        {
            new ReqRoleGarment().Dressing(ChangeGarmentRet, roleConfig.id, conf.garmentId);
        }
    }

    private void OnToggleClick(GameObject go)
    {
        int i = (int)UIEventListener.Get(go).parameter;
        // Page 1 needs at least four configs and page 2 at least six. Otherwise a toast shows and
        // the earlier toggle is selected again; for example, three configs and i = 1 is blocked.
        if (_thisRoleAllGarment.Count < 4 && i > 0 || (_thisRoleAllGarment.Count < 6 && i > 1))
        {
            GlobalManager.instance.msgToastController.Show("敬请期待！");
            toggleObj[_currPage].GetComponent<UIToggle>().Set(true);
            return;
        }
        _currPage = i;
        ShowGarment();
    }

    private void Buy(RoleGarmentConf conf)
    {
        GlobalManager.instance.messageController.Show(
            string.Empty,
            "花费"+conf.diamond+"钻石购买时装",
            () =>
        {
            // Cost and face level are captured only on confirm, so the callback can log spending
            // and spot a level change.
            _diamondCost = conf.diamond;
            _currentFaceLevel = UserInstance.instance.USER_DATA.player.faceLevel;
            new ReqRole().BuyRoleGarment(BuyGarmentCallBack, roleConfig.id, conf.suit);
        },
            null);
    }

    private void BuyGarmentCallBack(bool state)
    {

        // Redraws and logs the diamond cost whatever the value of state.
        ShowGarment();

        int nowlevel = UserInstance.instance.USER_DATA.player.faceLevel;

        // A changed face level opens the face-change window with the level from before the
        // purchase.
        if (nowlevel != _currentFaceLevel)
        {
            FaceChangeController ctrl = new FaceChangeController();
            ctrl.beforeLv = _currentFaceLevel;
            UIManager.instance.NextMoudleForNewWin(ctrl);
        }

        GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.BuyFashion,_diamondCost);
    }



    private void AdaptiveScreen()
    {
        // Height over width: 1024×768 gives 0.75 and size 0.35, while 1136×640 gives about 0.563
        // and leaves the size unchanged.
        float p = ((Screen.height) / (Screen.width * 1.0F));
        if (p > 0.65625F)
        {
            showCamera.orthographicSize = 0.35F;
            return;
        }
        if (p > 0.59375F)
        {
            showCamera.orthographicSize = 0.4F;
            return;
        }
    }

    public void SetRoleModelShow(RoleModelShow model)
    {
        roleModel = model;
    }

    public static string GetGarmentModleName(RoleGarmentConf garment)
    {
        string modelName;
        // Suit 0 maps to "M" plus the role id; other suits add "S" and the suit, so role 3 with
        // suit 2 gives M3S2.
        if (garment.suit == 0)
        {
            modelName = "M" + garment.roleId;
        }
        else
        {
            modelName = "M" + garment.roleId + "S" + garment.suit;
        }
        return modelName;
    }

    public static string GetGarmentModleName(PlayerRole pr)
    {
        // Wraps the role's id and worn suit in a temporary config to reuse the naming above.
        RoleGarmentConf conf = new RoleGarmentConf();
        conf.roleId = pr.roleId;
        conf.suit = pr.suit;
        return GetGarmentModleName(conf);
    }

    public static string GetGarmentModleName(TinyRole tinyRole)
    {
        RoleGarmentConf conf = new RoleGarmentConf();
        // Treats modelId as the role id and modelExtra as the suit.
        conf.roleId = tinyRole.modelId;
        conf.suit = tinyRole.modelExtra;
        return GetGarmentModleName(conf);
    }

    public void Buy()
    {
        // Guide path: buys the second config in table order with no confirmation, and its callback
        // flags the face-change window for the guide.
        RoleGarmentConf garment = _thisRoleAllGarment[1];
        _diamondCost = garment.diamond;
        _currentFaceLevel = UserInstance.instance.USER_DATA.player.faceLevel;
        new ReqRole().BuyRoleGarment(BuyGarmentCallBackGuider, roleConfig.id, garment.suit);
    }

    public void Dress()
    {
        // Dresses the same second config that the guide bought.
        RoleGarmentConf conf = _thisRoleAllGarment[1];
        new ReqRoleGarment().Dressing(ChangeGarmentRet, roleConfig.id, conf.garmentId);
    }

    private void BuyGarmentCallBackGuider(bool state)
    {
        ShowGarment();

        int nowlevel = UserInstance.instance.USER_DATA.player.faceLevel;

        if (nowlevel != _currentFaceLevel)
        {
            FaceChangeController ctrl = new FaceChangeController();
            ctrl.isGuider = true;
            ctrl.beforeLv = _currentFaceLevel;
            UIManager.instance.NextMoudleForNewWin(ctrl);
        }

        GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.BuyFashion,_diamondCost);
    }
}

/// <summary>
/// Pairs an owned garment record with the suit number from its config.
/// </summary>
class RoleGarmentExtend
{
    public RoleGarment roleGarment;
    public int suit;
}
