/*
 * Fills one attribute row from a RingPassiveSkill when it is assigned. Effect id 0 shows a
 * not-opened text, 32000 an opened text, and any other id shows its name from
 * Sophistication.attributeInfo plus a number.
 */
using UnityEngine;

/// <summary>
/// 戒灵提升属性
/// </summary>
public class AttributeItem : MonoBehaviour
{
    private RingPassiveSkill ringPS;

    public UILabel label;
    public UISprite sprite;
    public UILabel attributeNumber;

    public RingPassiveSkill RingPS
    {
        get
        {
            return ringPS;
        }
        set
        {
            // The value must not be null, since its effectId is read before anything else.
            if (value.effectId == 0 || value.effectId == 32000)       //32000表示已经开启
            {
                if (value.effectId == 0)
                {
                    label.text = "未开启";
                }
                else
                {
                    label.text = "已经开启";

                }
            }
            else
            {
                string str = string.Empty;      //string类型的属性
                label.text = Sophistication.attributeInfo[value.effectId] + ": " + str;
                attributeNumber.text ="+" + Random.Range(100, 5000);
            }
            // The skill is stored only after the labels are filled, so the getter returns the last
            // assigned value in all three cases.
            ringPS = value;
        }
    }
}
