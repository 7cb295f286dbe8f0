using UnityEngine;

public class SkillExplain : MonoBehaviour
{
    /// <summary>
    /// 技能小图标
    /// </summary>
    public UISprite skillIco;

    /// <summary>
    /// 技能名字
    /// </summary>
    public UILabel skillName;

    /// <summary>
    /// 技能介绍
    /// </summary>
    public UILabel skillExplain;

    /// <summary>
    /// 技能效果
    /// </summary>
    public UILabel skillEffect;

    /// <summary>
    /// 技能等级
    /// </summary>
    public UILabel skillLev;

    /// <summary>
    /// Takes arguments but sets nothing.
    /// </summary>
    public void Init(SkillItem si, string effect)
    {
    }
}
