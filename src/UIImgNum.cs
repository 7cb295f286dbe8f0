using System;
using UnityEngine;

/// <summary>
/// A number drawn with images, one per digit (the battle screen's round counter). Setting Num
/// shows it.
/// </summary>
public class UIImgNum : MonoBehaviour
{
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
    /// Draws num. Which sprites make the digits and how they are laid out is not known.
    /// </summary>
    private void Show()
    {
        throw new NotImplementedException();
    }
}
