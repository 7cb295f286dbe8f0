/*
 * String tags naming the game module a screen is reached from or leads to, kept as constants so
 * producers and consumers compare the same text. Item config carries these values, and
 * GoodsDetailsGotView compares an item's source field against PVE to expand it into per-gate rows,
 * passing any other tag through unchanged.
 */
using UnityEngine;

/// <summary>
/// 从哪个模块跳转到
/// </summary>
public class FromModule
{
    /// <summary>
    /// Matching is by string value, so changing a value here breaks comparisons against config
    /// text, while renaming a field does not.
    /// </summary>
    public const string PVE = "PVE";
    public const string PVEELITE = "PVEELITE";
    public const string QUEST = "QUEST";
    public const string PVP = "PVP";
    public const string SHOP = "SHOP";
    public const string COMBINE = "COMBINE";
    /// <summary>
    /// These values use a hyphen although the field names use an underscore.
    /// </summary>
    public const string COMBINE_S = "COMBINE-S";
    public const string COMBINE_R = "COMBINE-R";
    public const string COMBINE_TH = "COMBINE-TH";
    public const string MAIL_ROB = "MAIL-ROB";
    public const string STARPVE = "STARPVE";
    public const string EXPPVE = "EXPPVE";
    public const string MAGICSHOP = "MAGICSHOP";
    public const string ARMY = "ARMY";
    public const string PACK = "PACK";
    public const string ARENA = "ARENA";
    public const string RANK = "RANK";
    public const string ROB = "ROB";
    public const string DOLLHOUSE = "DOLLHOUSE";
    public const string FRIENDS = "FRIENDS";
    public const string ROLE = "ROLE";
    public const string GOLD = "GOLD";
    public const string EXPERIENCE = "EXPERIENCE";
    public const string BUYGOLD = "BUYGOLD";
    public const string BUYMANUAL = "BUYMANUAL";
    public const string HOUSEITEM = "HOUSEITEM";
    public const string ROLEEQUIP = "ROLEEQUIP";
    public const string ROLEEXP = "ROLEEXP";
    public const string ROLESKILL = "ROLESKILL";
    public const string ROLESOPH = "ROLESOPH";
    public const string CHARGE = "CHARGE";
    public const string RADAR = "RADAR";
    public const string ROLERELATION = "ROLERELATION";
    public const string ROLESHIFT = "ROLESHIFT";
    public const string ROLEGARMENT = "ROLEGARMENT";
    public const string LINEUP = "LINEUP";

    public const string TIPS_FACE = "TIPS_FACE"; //表情
    public const string TIPS_ELEMENT = "TIPS_ELEMENT"; //属性
    public const string TIPS_BUFF = "TIPS_BUFF"; //buff/debuff

}
