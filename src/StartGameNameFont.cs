using UnityEngine;

/// <summary>
/// Random player names for character creation and renaming: a family name followed by a given
/// name, both drawn from the lists below.
/// </summary>
public class StartGameNameFont
{
    private static readonly string[] familyNames =
    {
        "李", "王", "张", "刘", "陈", "杨", "赵", "黄", "周", "吴", "徐", "孙", "胡", "朱", "高", "林",
        "何", "郭", "马", "罗", "梁", "宋", "郑", "谢", "韩", "唐", "冯", "于", "董", "萧", "程", "曹",
        "欧阳", "上官", "司马", "慕容"
    };

    private static readonly string[] givenNames =
    {
        "小萌", "若雪", "紫萱", "梦琪", "雨桐", "思雨", "晓月", "诗涵", "可馨", "欣怡", "雅静", "婉清",
        "子墨", "浩然", "逸飞", "天佑", "景行", "星辰", "俊熙", "云帆", "一鸣", "安然", "清风", "明轩"
    };

    public string getNameByRandom()
    {
        return familyNames[Random.Range(0, familyNames.Length)] + givenNames[Random.Range(0, givenNames.Length)];
    }
}
