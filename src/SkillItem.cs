/*
 * Shows one skill row with a pop-up description and raises the skill level through server
 * requests. Init copies config and server data into private fields, then renders the row and the
 * panel. Holding the plus button makes Update add one pending level per interval, checking gold
 * and the role-level cap. After release, CheckAndSendAddRequest sends the whole batch as one
 * request within 0.3 s, and UpSkillCallBack renders the returned level. _o guards the pending
 * counters shared by those two steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkillItem : MonoBehaviour
{
    public PropItem spIcon;

    public UILabel lbName;

    public UILabel lbLevel;

    public UILabel lbCost;

    public GameObject goLock;

    public GameObject btnUpGrade;

    public UISprite sprite_upGrade;

    public UISprite skillframe;

    public PropItem showIcon;

    public UILabel showName;

    public UILabel showLevel;

    public UILabel showDes;

    public UILabel showExplain;

    public GameObject fxs;

    public GameObject skillShowPanel;

    private object _o = new object();

    // Display info
    private string _skillName;
    private int _skillLevel;
    private int _skillCost;
    private bool _isHave;
    private string _skillDes;
    private string _skillExplain;

    // Server info
    private SkillConst _skillConst;
    private int _roleId;
    private int _skillId;

    private bool _hasSkill;
    private int _maxLevel;
    private bool _isNewbeiGuider;

    private int _showLevel;
    private float _nextTime;
    private bool _isPressing;
    private int _addLevel;
    private int _pendingCost;
    private float _ptime;
    private int _reqRoleId;

    private GameObject _tips;

    public void Init(PlayerRole pr, SkillInfo si, bool ishave,int skillIndex)
    {
        _skillConst = XmlSysConfig.SkillList.Find((a) => a.id == si.skillId);
        _roleId = pr.roleId;
        _skillId = si.skillId;
        _skillName = _skillConst.name;
        _skillLevel = si.level;
        _skillCost = CostHelper.SkillCostByLevel(si.level);
        _isHave = ishave;
        _skillDes = _skillConst.info;
        _skillExplain = ShowEffectStr(_skillConst, si.level);
        _hasSkill = CheckHasSkill(pr.rebirth,skillIndex);
        // Skill levels are capped at the role's own level; _hasSkill depends on rebirth and the
        // row position.
        _maxLevel = pr.level;

        InitItemView();
        ShowDesPnal();

        if (NewbieGuideView.Instance != null)
        {
            _isNewbeiGuider = true;
        }
    }

    private void InitItemView()
    {
        lbName.text = _skillName;

        UpdateItemView();

        UIEventListener.Get(spIcon.gameObject).onPress = OnPress;
        UIEventListener.Get(btnUpGrade).onPress += AddButtonPressEvent;

        sprite_upGrade = btnUpGrade.GetComponent<UISprite>();
        sprite_upGrade.spriteName = "plus sign2";
    }

    private void UpdateItemView()
    {
        // Level, cost and the plus button appear only for owned roles with the skill unlocked; the
        // icon is gray when either condition fails or the level is 0.
        bool b = _isHave && _hasSkill;

        lbLevel.text = "Lv " + _skillLevel;
        lbCost.text = _skillCost.ToString();

        lbLevel.gameObject.SetActive(b);
        lbCost.gameObject.SetActive(b);
        btnUpGrade.SetActive(b);

        //调用图集数据更新显示
        spIcon.InitSkillTexture(_skillId.ToString());
        bool isGray = _skillLevel != 0 && b;
        spIcon.textureIco.TurnGray(!isGray);

        skillframe.spriteName = b ? "Skill box" : "Skill box2";
        goLock.SetActive(!b);
    }

    private void ShowDesPnal()
    {
        //调用图集数据更新显示
        showIcon.InitSkillTexture(_skillId.ToString());
        UpdateDesPanel();
    }

    private void UpdateDesPanel()
    {
        showName.text = _skillName;
        showLevel.text = "Lv " + _skillLevel;
        showDes.text = _skillDes;
        showExplain.text = _skillExplain;
    }

    #region ClickAndPress

    private void AddButtonPressEvent(GameObject go, bool k)
    {
        if (k)
        {
            // A new press counts from the real level only when no batch is pending, so presses
            // made before the batch is sent continue from the shown level.
            if (!_isPressing && _addLevel == 0)
            {
                _showLevel = _skillLevel;
            }
            _isPressing = true;
            sprite_upGrade.spriteName = "plus sign1";
        }
        else
        {
            Debug.Log("Not pressed" + _addLevel);
            ResetPressState();
            sprite_upGrade.spriteName = "plus sign2";
        }
    }

    private void ResetPressState()
    {
        _isPressing = false;
        _nextTime = 0;
    }

    private void DoShowLabelAndAdd()
    {
        // The next level's cost plus the pending batch must fit the player's gold; for example,
        // gold 100, pending 60 and a next cost of 50 ends the press with a buy prompt.
        _skillCost = CostHelper.SkillCostByLevel(_showLevel);
        if (_pendingCost + _skillCost > UserInstance.UserData.gold)
        {
            string str = "Your moon is not enough, go buy now!";
            GlobalManager.instance.messageController.Show(string.Empty, str, "购买", "取消", () =>
            {
                GlobalManager.instance.buyGoldEnergyController.BuyGold(null);
                
            },null);
            _isPressing = false;
            return;
        }

        _showLevel++;

        // _showLevel is over the cap by one here and is not rolled back; the next press restarts
        // from _skillLevel once the pending batch has been sent.
        if (_showLevel > _maxLevel)
        {
            GlobalManager.instance.msgToastController.Show("Skill level should not exceed the current person level.");
            _isPressing = false;
            return;
        }
        _addLevel++;
        _pendingCost += _skillCost;

        lbLevel.text = "Lv " + _showLevel;
        lbCost.text = _skillCost.ToString();

        Debug.Log(_addLevel);
    }

    private void Update()
    {
        CheckPress();
        CheckAndSendAddRequest();
    }

    private void CheckPress()
    {
        if (!_isPressing)
        {
            return;
        }
        Debug.Log("Do pressed" + _addLevel + "DT:" + Time.deltaTime);
        _nextTime -= Time.deltaTime;
        if (_nextTime >= 0)
        {
            return;
        }

        lock (_o)
        {
            DoShowLabelAndAdd();
            // The wait before the next level shrinks as the batch grows: 1.0 s after the first
            // level, 0.65 s after the second, approaching 0.3 s. If nothing was added, _isPressing
            // is already false, and ResetPressState zeroes the timer on release.
            float r = 0.3f + 0.7f / _addLevel;
            _nextTime = r;
        }
    }

    private void CheckAndSendAddRequest()
    {
        if (_isPressing)
        {
            return;
        }
        // Runs only while released, at most every 0.3 s; the batch is read and the counters zeroed
        // inside the lock before the request goes out.
        _ptime -= Time.deltaTime;

        if (_ptime >0)
        {
            return;
        }
        _ptime = 0.3f;
        lock (_o)
        {
            if (_addLevel>0)
            {
                var t = _addLevel;
                _addLevel = 0;
                _pendingCost = 0;
                fxs.SetActive(false);
                ReqRole req = new ReqRole();
                req.SetContext(SimpleContext.GetDefault());
                _reqRoleId = _roleId;
                req.UpSkillLevel(UpSkillCallBack, _roleId, _skillId, t);
            }
        }        
    }

    public void OnClickUpGrade()
    {
        fxs.SetActive(false);
        ReqRole req = new ReqRole();
        req.SetContext(SimpleContext.GetDefault());
        // Sends a single-level request outside the press batch.
        _reqRoleId = _roleId;
        req.UpSkillLevel(UpSkillCallBack, _roleId, _skillId, 1);
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1.96f);
        fxs.SetActive(false);
    }

    private void UpSkillCallBack(SkillInfo skillInfo, int i)
    {
        fxs.SetActive(true); 
        StartCoroutine(Delay());
        // The effect plays for 1.96 s in every case. The result of a request made for another role
        // is dropped unless the newbie guide was open at Init.
        if (!_isNewbeiGuider && _reqRoleId != _roleId)
        {
            return;
        }

        _skillLevel = skillInfo.level;
        _skillCost = CostHelper.SkillCostByLevel(skillInfo.level);
        _skillExplain = ShowEffectStr(_skillConst, skillInfo.level);

        UpdateItemView();
        UpdateDesPanel();

        RoleShowView.Instance.UpdateRedPointInfo();

        GameTool.PlaySoundEffect("uiCommon/SkillLevelUp");

        // Reports the cost of the level below the new one; for example, a new level of 5 reports
        // the cost of level 4.
        GlobalManager.instance.dataEyeController.GoldLost(DataEyeController.ProduceSource.SkillUpgrade, CostHelper.SkillCostByLevel(skillInfo.level - 1));
    }

    private void OnPress(GameObject go, bool isTouch)
    {
        if (isTouch)
        {
            // The description panel stays open only while the icon is held; on release, any shown
            // tip shrinks out.
            skillShowPanel.SetActive(true);
        }
        else
        {
            if (_tips != null)
            {
                AppearEffect show = new AppearEffect(AppearType.SHRINK, true);
                show.EasyTurnOut(_tips);
            }
            skillShowPanel.SetActive(false);
        }
    }

    #endregion

    #region EffectCalulate

    private static string ShowEffectStr(SkillConst sc, int level)
    {
        // Looks up "id-level" with level at least 1, so level 0 of skill 12 uses "12-1", and fills
        // the config's effect format with the comma-separated values. A fixed fallback text is
        // returned when the key is missing.
        if (level <= 0)
        {
            level = 1;
        }

        string effectExp = sc.effect;
        string effectong = sc.id + "-" + level;
        if (XmlSysConfig.SkillLevelList.ContainsKey(effectong))
        {
            string value = XmlSysConfig.SkillLevelList[sc.id + "-" + level];
            string[] kj = value.Split(',');
            if (kj.Length > 0)
            {
                return string.Format(effectExp, kj);
            }
        }
        return "无数据";
    }

    private static bool CheckHasSkill(int rebirth, int index)
    {
        // Row 0 is always unlocked, and rows 1, 2 and 3 need rebirth 2, 3 and 5; for example,
        // rebirth 3 unlocks rows 0-2.
        switch (index)
        {
            case 0:
                return true;
            case 1:
                return rebirth >= 2;
            case 2:
                return rebirth >= 3;
            case 3:
                return rebirth >= 5;
            default:
                return false;
        }
    }

    #endregion

    private void OnDestroy()
    {
        // onPress was set to OnPress in InitItemView, so this removes that handler.
        UIEventListener.Get(spIcon.gameObject).onPress -= OnPress;
    }
}
