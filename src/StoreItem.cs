/*
 * Holds the Inspector references for one store entry: four category roots, a cost-type sprite,
 * per-category icon sprites and a time label.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour
{

    public GameObject fashion;
    public GameObject preferential;
    public GameObject exchange;
    public GameObject chest;

    public UISprite costType;

    /// <summary>
    /// Icon shown under the fashion root.
    /// </summary>
    public UISprite fashionIco;

    /// <summary>
    /// Three icons shown under the preferential root.
    /// </summary>
    public UISprite prefIco1;
    public UISprite prefIco2;
    public UISprite prefIco3;

    public UILabel time;

    public UISprite exchangeIco;

    public UISprite chestIco;


    public void Init()
    {

    }
}
