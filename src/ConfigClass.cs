/*
 * Static lookups that turn battle codes into presentation choices: attack and hurt animation
 * states, hurt effect names, floating text for buffs and attribute changes, and an
 * element-advantage label. The snapshot GetBuffText relies on GetAttrText to split bitmasks into
 * one text per set bit. GetAttckText relies on GetStartId to resolve each side's element before
 * reading XmlSysConfig.FuncMall.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ConfigClass
{

    /// <summary>
    /// Keys are attack type codes, and several codes share a label: 3 and 4 both give CRIT, and 2
    /// and 11 both give MISS.
    /// </summary>
    public static Dictionary<int, string> AttackTypeText = new Dictionary<int, string>(){
        {2,"MISS"},{4,"CRIT"},{3,"CRIT"},{6,"Anti injury"},{7,"Sucker"},
        {11,"MISS"},{131,"Burning damage"},{151,"Poisoning damage"}
    };

    public static AnimState GetAttckAnim(SkillType st)
    {
        if (st == SkillType.Normal)
        {
            return AnimState.f_Hit;
        }
        else
        {
            return AnimState.f_Skill;
        }
    }

    /// <summary>
    /// Codes 1 and 2 both map to the fall-out hurt animation and 3 to the buff animation. 0 and any
    /// other value keep the normal hurt animation.
    /// </summary>
    public static AnimState GetHurtAnim(int i)
    {
        AnimState hurtAnim = AnimState.f_HurtNormal;
        switch (i)
        {
            case 0:
                hurtAnim = AnimState.f_HurtNormal;
                break;
            case 1:
                hurtAnim = AnimState.f_HurtOutFall;
                break;
            case 2:
                hurtAnim = AnimState.f_HurtOutFall;
                break;
            case 3:
                hurtAnim = AnimState.f_Buff;
                break;
        }

        return hurtAnim;
    }
    /// <summary>
    /// Only art play types "6" and "7" use the skill's own artEffectC; every other type falls back
    /// to the "hurt2" effect.
    /// </summary>
    public static string GetHurtFx(SkillConst sc)
    {
        if (sc.artPlayType == "6" || sc.artPlayType == "7")
        {
            return sc.artEffectC;
        }
        else
        {
            return "hurt2";
        }
    }
    public static string GetDefaultHurtFx(SkillConst sc)
    {
        return "hurt2";
    }
    /// <summary>
    /// Effect types 1 to 5 each give a text with FlyType.NONE; any other type leaves the string
    /// empty and the method returns null instead of a TextType.
    /// </summary>
    public static TextType GetBuffText(RoleBuffEffect rbe)
    {
        string str = string.Empty;
        TextType tt = new TextType();
        switch (rbe.effectType)
        {
            case 1:

                tt.flyType = FlyType.NONE;
                str = "中毒";
                str = "Poisoned";
                break;
            case 2:

                tt.flyType = FlyType.NONE;
                str = "眩晕";
                str = "Stun";
                break;
            case 3:

                tt.flyType = FlyType.NONE;
                str = "混乱";
                str = "Chaotic";
                break;
            case 4:
                //灼烧
                tt.flyType = FlyType.NONE;
                str = "灼烧";
                str = "Burn";
                break;
            case 5:
                //冻结
                tt.flyType = FlyType.NONE;
                str = "冰冻";
                str = "Freeze";
                break;
        }

        if (str != string.Empty)
        {
            tt.text = str;
            return tt;
        }
        else
        {
            return null;
        }
    }
    public static List<TextType> GetBuffText(RoleBuffEffectSnap rbes)
    {
        List<TextType> tts = new List<TextType>();

        // ups and downs are bitmasks. A value equal to PropertyIntervene.None adds nothing;
        // otherwise raised attributes are listed before lowered ones.
        if (rbes.ups != (int)PropertyIntervene.None)
        {
            tts.AddRange(GetAttrText(rbes.ups, true));
        }

        if (rbes.downs != (int)PropertyIntervene.None)
        {
            tts.AddRange(GetAttrText(rbes.downs, false));
        }

        return tts;
    }


    public static List<TextType> GetAttrText(int i, bool isUp)
    {
        string str = string.Empty;

        List<TextType> tts = new List<TextType>();

        string[] values = new string[] { string.Empty, "ATK", "DEF", string.Empty, "SPD", "HIT", "MISS", "CRIT", "IMM.C" };

        for (int j = 1; j < values.Length; j++)
        {
            // Shift binds looser than subtraction, so this is 1 << (j - 1) and bit 0 maps to
            // values[1]; for i = 3 the result is ATK then DEF. Bits above 7 are never tested, and
            // bit 2 gives an entry whose text is empty.
            int reback = 1 << j - 1;
            if ((reback & i) != 0)
            {
                TextType tt = new TextType(values[j], isUp?FlyType.ATTUP:FlyType.ATTDOWN);
                tts.Add(tt);
            }
        }

        return tts;
    }
    public static string GetAttckText(BattleLine bl, BattleField bf, AttackerSnap aks)
    {
        string str = string.Empty;

        string start = GetStartId(bl.attacker, bf);
        string end = GetStartId(aks, bf);

        // The key pairs the attacker's element with the defender's. An unresolved role leaves its
        // part of the key empty, and a missing key or a price other than 0 to 2 returns an empty
        // string.
        string key = "FIGHTSTAR-" + start + "-" + end;

        FuncMall fm = null;
        if (XmlSysConfig.FuncMall.TryGetValue(key, out fm))
        {
            switch (fm.price)
            {
                case 0:
                    str = "克1制1";
                    str = "Restrains";
                    break;
                case 1:
                    str = string.Empty;
                    break;
                case 2:
                    str = "被克2制2";
                    str = "Restrained";
                    break;
                default:
                    break;
            }
        }

        return str;
    }

    /// <summary>
    /// Looks only within the side chosen by isLeft and returns an empty string when no role there
    /// has the id.
    /// </summary>
    private static string GetStartId(AttackerSnap aks, BattleField bf)
    {
        Attacker atk = null;
        if (aks.isLeft)
        {
            atk = bf.left.attackerSnap.Where(a => a.roleId == aks.roleId).FirstOrDefault();
        }
        else
        {
            atk = bf.right.attackerSnap.Where(a => a.roleId == aks.roleId).FirstOrDefault();
        }

        if (atk != null)
        {
            return atk.roleInfo.element.ToString();
        }

        return string.Empty;
    }
}
