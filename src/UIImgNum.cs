using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A number drawn with images, one per digit (the battle screen's round counter). Setting Num
/// shows it: each digit is a copy of the digit sprite, named in the atlas by spritePrefix and the
/// digit, laid out in a row centred on this object.
/// </summary>
public class UIImgNum : MonoBehaviour
{
    /// <summary>The sprite a digit is drawn with; the copies are shown, not it.</summary>
    public UISprite digit;

    public string spritePrefix;

    public int digitWidth = 20;

    private readonly List<UISprite> digits = new List<UISprite>();

    private int num;

    public int Num
    {
        get
        {
            return num;
        }
        set
        {
            num = value;
            Show();
        }
    }

    /// <summary>
    /// Draws num with as many digit sprites as it has digits; those left over from a longer
    /// number are hidden.
    /// </summary>
    private void Show()
    {
        string text = num.ToString();
        digit.gameObject.SetActive(false);
        while (digits.Count < text.Length)
        {
            digits.Add(NGUITools.AddChild(gameObject, digit.gameObject).GetComponent<UISprite>());
        }
        for (int i = 0; i < digits.Count; i++)
        {
            digits[i].gameObject.SetActive(i < text.Length);
            if (i < text.Length)
            {
                digits[i].spriteName = spritePrefix + text[i];
                digits[i].transform.localPosition = new Vector3((i - (text.Length - 1) / 2f) * digitWidth, 0f, 0f);
            }
        }
    }
}
