/*
 * Shows one ring attribute slot. Init fills a shared static table of effect-id labels once, then
 * shows either the attribute panel with its label and value, or the hole panel for ids 32000 and
 * 0. It also records the slot's background sprite, which ResetBg restores later.
 */
using UnityEngine;
using System.Collections.Generic;

public class RefreshAttrubute : MonoBehaviour
{

    public GameObject attr;
    public GameObject hole;
    public UILabel refreshAttType;
    public UILabel refteshAttNum;
    public UISprite refreshLogo;
    public UISprite holeIco;
    public UILabel label_enable;
    public bool isRefreshItem;
    public bool isLock;

    private RingPassiveSkill refreshSkill;
    
    private string defaultName;
    /// <summary>
    /// Static, so it is filled once for all instances; the flag below keeps InitDic from adding
    /// duplicate keys, which would throw.
    /// </summary>
    private static Dictionary<int, string> attributeInfo = new Dictionary<int, string>();
    private static bool flag;
    //getSet
    public RingPassiveSkill RefreshRingPS
    {
        get
        {
            return this.refreshSkill;
        }
        set 
        {
            // value.effectId must be a key of attributeInfo, or the lookup throws
            // KeyNotFoundException.
            this.refreshLogo.spriteName = value.effectId.ToString();
            this.refreshAttType.text = RefreshAttrubute.attributeInfo[value.effectId]+":";
            // Values strictly between 0 and 1 are shown as percentages, so 0.5 gives "+50%"; any
            // other value is shown as is, so 12 gives "+12".
            this.refteshAttNum.text = "+"+(value.val < 1 && value.val > 0 ? (value.val * 100).ToString()+"%" : value.val.ToString());
            this.refreshSkill = value;
        }
    }

    public void Init(RingPassiveSkill rps)
    {
        InitDic();

        attr.SetActive(false);
        hole.SetActive(false);
        // A null skill hides both panels and restores the background recorded by the last non-null
        // Init.
        if (rps == null)
        {
            ResetBg();
            return;
        }
        UISprite _sprte = base.gameObject.GetComponent<UISprite>();
        this.refreshSkill = rps;     
        // Any id other than 32000 and 0 goes through the RefreshRingPS setter, which fills the
        // labels and stores the skill.
        if (rps.effectId != 32000 && rps.effectId != 0)
        {
            
            this.attr.SetActive(true);

            this.RefreshRingPS = rps;
            _sprte.spriteName = "attribute_bg_01";
        }
        else
        {
            this.hole.SetActive(true);
            // Both hole states mark the slot locked; 32000 shows it opened, 0 shows it unopened
            // with a different background.
            this.isLock = true;
            if (rps.effectId == 32000)
            {
                this.holeIco.spriteName = "small_hole";
                this.label_enable.text = "Opened";
                _sprte.spriteName = "attribute_bg_01";
            }
            else if(rps.effectId == 0)
            {
                this.holeIco.spriteName = "small_lock";
                this.label_enable.text = "Unopened";
                _sprte.spriteName = "attribute_bg_02";
            }

        }
        // Recorded after the background is chosen, so ResetBg returns to the look of this state.
        defaultName = _sprte.spriteName;
    }

    public void ResetBg()
    {
        base.gameObject.GetComponent<UISprite>().spriteName = defaultName;
    }

    private static void InitDic()
    {
        if (!flag)
        {
            attributeInfo.Add(0, "Unopend");
            attributeInfo.Add(32000, "NUll");
            attributeInfo.Add(32001, "ATK");
            attributeInfo.Add(32002, "DEF");
            attributeInfo.Add(32003, "HP");
            attributeInfo.Add(32004, "SPD");
            attributeInfo.Add(32005, "HIT");
            attributeInfo.Add(32006, "AGI");
            attributeInfo.Add(32007, "CRT");
            attributeInfo.Add(32008, "DCRT");
			attributeInfo.Add(32010, "Frozen");
			attributeInfo.Add(32011, "Poison");
			attributeInfo.Add(32012, "Dizz");
			attributeInfo.Add(32013, "Confus");	
            attributeInfo.Add(32014, "Burn");
            flag = true;
        }

    }

}
