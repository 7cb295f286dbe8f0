/*
 * Shows an equipment upgrade panel. Toggle sprites pick an equipment type, two labels show the
 * stats at the current level and at the current level plus a chosen count, and cost labels total
 * the gold and stone items needed for each step. The count comes from the label centered in a
 * UICenterOnChild picker, read through GetUpgradeTime with a default of 1. The starting level
 * comes from the controller. After a successful upgrade, each type's new level is kept in
 * levelDictionary, which OnClick prefers when switching type. Stats and costs are looked up by
 * type and level in XmlSysConfig.RoleEquipList.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EuipmentIntensify : EasyBaseView<EuipmentIntensifyController>
{
    public List<UISprite> sprites;
    public UILabel beforeUpgradeLabel, afterUpgradeLabel;
    public UISprite middlePNG;
    public UILabel costNum, stoneNum;
    private UILabel UpgadeLevelTime;
    public UICenterOnChild centerOnChild;
    public UICenterOnChild child;

    private List<RoleEquipConf> roleEquipmentList;
    private EquipmentItem ei;

    private int level, typeId, roleId;
    /// <summary>
    /// Level per equipment type, read in OnClick at index type - 1.
    /// </summary>
    private List<int> levelList;

    /// <summary>
    /// Number of levels that one upgrade adds.
    /// </summary>
    private int addLevel = 1;
    /// <summary>
    /// Type picked through OnClick; IntensifyCallBack uses it in place of typeId once a type button
    /// has been clicked.
    /// </summary>
    private int typeIdTemp = 1;
    private bool equipmentBtnOnClick;
    private string str;

    // 存储强化前后数据
    private Dictionary<int, int> levelDictionary = new Dictionary<int, int>();

    private ReqRoleEquip rre = new ReqRoleEquip();

    public override void InitView()
    {
        child.onFinished = SetScrollFinishedValue;

        level = GetController().level;
        typeId = GetController().typeId;
        typeIdTemp = typeId;
        roleId = GetController().roleId;
        levelList = GetController().levelListTemp;

        SetHightLight(typeId);

        roleEquipmentList = XmlSysConfig.RoleEquipList;

        // 角色对应装备的外观
        for (int i = 0; i < sprites.Count; i++)
        {
            // The sprite at index i is named "e" + (i + 1) and stands for type i + 1;
            // SetHightLight and OnClick both depend on this naming.
            sprites[i].spriteName = "e" + (i + 1);
        }

        DisplayCostAndStoneNum(typeId, level, level + GetUpgradeTime());
    }

    /// <summary>
    /// Folds newer into old by itemId, adding counts for matching ids and appending copies of the
    /// rest; old is changed in place, newer's objects (the config's own) never.
    /// </summary>
    private void Merge(List<Award> old, List<Award> newer)
    {
        foreach (var newAward in newer)
        {
            var rs = false;
            foreach (var oldAward in old)
            {
                if (oldAward.itemId == newAward.itemId)
                {
                    oldAward.num += newAward.num;
                    rs = true;
                    break;
                }
            }
            if (!rs)
            {
                // A copy is added so that later merges, which add into old, do not change the
                // config's own Award objects.
                old.Add(new Award { type = newAward.type, itemId = newAward.itemId, num = newAward.num });
            }
        }
    }

    private void DisplayCostAndStoneNum(int _typeId, int _currentLevel, int _targetLevel)
    {
        int curency = 0;
        List<Award> stoneAwards = new List<Award>();

        // Sums the configs for each level from current up to, but not including, target. Current 3
        // with target 5 adds the entries at levels 3 and 4. A missing entry adds nothing, and a
        // target at or below current gives zero cost and no stones.
        if (_targetLevel - _currentLevel > 0)
        {
            for (int i = _currentLevel; i < _targetLevel; i++)
            {

                RoleEquipConf roleEquipConf = roleEquipmentList.Where(a => a.type == _typeId && a.level == i).FirstOrDefault();


                if (roleEquipConf != null)
                {
                    curency += roleEquipConf.gold;
                    Merge(stoneAwards, roleEquipConf.upgrade);
                }
            }
        }

        string allStone = string.Empty;
        foreach (var award in stoneAwards)
        {
            // Each entry is written as itemId, "X", count, followed by a " , " separator,
            // including after the last one.
            allStone += award.itemId + "X" + award.num + " , ";
        }
        costNum.text = "强化费用：" + curency;
        stoneNum.text = "强化道具：" + allStone;
    }

    /// <summary>
    /// Types are 1-based. Toggles before the match are turned off, the match is turned on, and the
    /// loop stops there, so toggles after it keep their state. An id outside 1..Count turns every
    /// toggle off and leaves middlePNG unchanged.
    /// </summary>
    private void SetHightLight(int equipmentId)
    {
        for (int i = 1; i <= sprites.Count; i++)
        {
            if (equipmentId == i)
            {
                sprites[i - 1].GetComponent<UIToggle>().value = true;
                middlePNG.spriteName = "e" + equipmentId;
                break;
            }
            else
            {
                sprites[i - 1].GetComponent<UIToggle>().value = false;
            }
        }
    }

    public void OnClick()
    {
        equipmentBtnOnClick = true;

        string spriteName = string.Empty;

        // If no toggle is on, spriteName stays empty, middlePNG is cleared and typeIdTemp keeps
        // its previous value.
        foreach (UISprite sprite in sprites)
        {
            if (sprite.GetComponent<UIToggle>().value)
            {
                spriteName = sprite.spriteName;
                break;
            }
        }

        middlePNG.spriteName = spriteName;

        if (!string.IsNullOrEmpty(spriteName))
        {
            // Takes the digits after "e", so "e3" gives type 3.
            typeIdTemp = int.Parse(spriteName.Substring(1));
        }

        // Reads the level at index type - 1; a type beyond the list leaves level unchanged.
        for (int i = 1; i <= levelList.Count; i++)
        {
            if (typeIdTemp == i)
            {
                level = levelList[i - 1];
                break;
            }
        }

        // A level recorded after a successful upgrade overrides the controller's value.
        foreach (var item in levelDictionary)
        {
            if (levelDictionary.Count > 0 && item.Key == typeIdTemp)
            {
                level = levelDictionary[typeIdTemp];
            }
        }

        addLevel = GetUpgradeTime();

        Upgrade(typeIdTemp, level, beforeUpgradeLabel);
        Upgrade(typeIdTemp, level + addLevel, afterUpgradeLabel);

        DisplayCostAndStoneNum(typeIdTemp, level, level + addLevel);
    }

    private void SetScrollFinishedValue()
    {
        if (centerOnChild.centeredObject != null)
        {
            UpgadeLevelTime = centerOnChild.centeredObject.GetComponent<UILabel>();
            // int.Parse throws if the centered label is not numeric.
            addLevel = int.Parse(UpgadeLevelTime.text);
            Upgrade(typeIdTemp, level + addLevel, afterUpgradeLabel);
            DisplayCostAndStoneNum(typeIdTemp, level, level + addLevel);
        }
    }

    public void IntensifyOnClick()
    {
        addLevel = GetUpgradeTime();
    }

    /// <summary>
    /// On success, with level 5 and addLevel 2: the before label shows level 7, level becomes 7,
    /// the after label shows level 9, and the dictionary stores 7. typeId is used until a type
    /// button is clicked; after that, typeIdTemp is used.
    /// </summary>
    private void IntensifyCallBack(bool isUpgade)
    {
        if (isUpgade)
        {
            GlobalManager.instance.messageController.Show("Strengthen success!");

            if (!equipmentBtnOnClick)
            {
                //升级一级时：
                addLevel = GetUpgradeTime();
                //显示强化后的属性值
                Upgrade(typeId, level + addLevel, beforeUpgradeLabel);
                //计算新的level
                level = level + addLevel;
                Upgrade(typeId, level + addLevel, afterUpgradeLabel);
                levelDictionary[typeId] = level;
            }
            else
            {
                //升级一级时：
                addLevel = GetUpgradeTime();
                //显示强化后的属性值
                Upgrade(typeIdTemp, level + addLevel, beforeUpgradeLabel);
                //计算新的level
                level = level + addLevel;
                Upgrade(typeIdTemp, level + addLevel, afterUpgradeLabel);
                levelDictionary[typeIdTemp] = level;
            }
        }
        else
        {
            GlobalManager.instance.messageController.Show("Strengthen fail!");
        }
    }

    private int GetUpgradeTime()
    {
        int result = 1;
        // Falls back to 1 when the picker has nothing centered.
        if (centerOnChild.centeredObject != null)
        {
            UpgadeLevelTime = centerOnChild.centeredObject.GetComponent<UILabel>();
            result = int.Parse(UpgadeLevelTime.text);
        }

        return result;
    }

    /// <summary>
    /// Uses the first config matching both type and level; with no match, the label keeps its old
    /// text.
    /// </summary>
    private void Upgrade(int _typeId, int _level, UILabel _label)
    {
        for (int i = 0; i < roleEquipmentList.Count; i++)
        {
            if (_typeId.Equals(roleEquipmentList[i].type) && _level.Equals(roleEquipmentList[i].level))
            {
                _label.text = Display(roleEquipmentList[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Lists only stats whose value is positive, since IsZero returns true for positive values. The
    /// last line gets no trailing newline.
    /// </summary>
    private string Display(RoleEquipConf recm)
    {
        str = "LV：" + recm.level + "\n";

        if (IsZero(recm.attack))
            str += "攻击：" + recm.attack + "\n";
        if (IsZero(recm.defence))
            str += "防御：" + recm.defence + "\n";
        if (IsZero(recm.hp))
            str += "血量：" + recm.hp + "\n";
        if (IsZero(recm.speed))
            str += "速度：" + recm.speed + "\n";
        if (IsZero(recm.hit))
            str += "命中：" + recm.hit + "\n";
        if (IsZero(recm.hitRes))
            str += "闪避：" + recm.hitRes + "\n";
        if (IsZero(recm.crit))
            str += "暴击：" + recm.crit + "\n";
        if (IsZero(recm.critRes))
            str += "免暴：" + recm.critRes;

        return str;
    }

    private bool IsZero(int num)
    {
        return num > 0 ? true : false;
    }

    public void ReturnOnClick()
    {
        ClickBack();
    }
}
