/*
 * Keeps one head HP bar widget in step with a single Charactor. ChangeChara clears the hp and buff
 * callbacks, points them at this bar, and sets the portrait, name and hp display. ChangeHpBar
 * refreshes the "hp/ max" label and slider, and ShowTa starts the alpha flashing below 40% hp.
 * Buff icons are named with their effect id so RemoveState can find and delete them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class HeadHpBar : MonoBehaviour {
    public UISlider hpBar;
    public UILabel label_name;
    public UITexture headIco;
    public UIGrid grid;
    public GameObject state;
    public UILabel hplabel;
    public Charactor chara;
    public void ChangeChara(Charactor chara)
    {
        if (chara == null)
        {
            Log.err("chara is null");
            return;
        }
        // A null or unchanged character is ignored.
        if (this.chara == chara)
            return;
        if (this.chara == null)
        {
            this.chara = chara;
        }
        // The callbacks are cleared here, but buff callbacks are set again only for npcType 1, so
        // other characters get no buff icons.
        this.chara.OnChangeHp = null;
        this.chara.OnAddBuff = null;
        this.chara.OnRemoveBuff = null;
        if (chara.roleInfo.npcType == 1)
        {
            chara.OnAddBuff = AddState;
            chara.OnRemoveBuff = RemoveState;
        }
        this.chara = chara;
        string path = "Icos/BigHeadIco/";
        headIco.mainTextureLater = path + chara.roleInfo.modelId;
        headIco.width = 86;
        headIco.height = 86;
        // Model ids 1, 3, 4 and 11 get a taller 86x108 portrait, while others stay at 86x86.
        if (chara.roleInfo.modelId == 1 || chara.roleInfo.modelId == 3 || chara.roleInfo.modelId == 4 || chara.roleInfo.modelId == 11)
        {
            headIco.height = 108;
        }
        // Uses the role id when the name is empty. A RoleConfig that matches the model id then
        // overrides either choice.
        label_name.text = chara.roleInfo.name==string.Empty ?chara.roleId.ToString():chara.roleInfo.name;
        RoleConfig role = XmlSysConfig.RoleList.Where(a => a.id ==chara.roleInfo.modelId).FirstOrDefault();
        if (role != null)
            label_name.text = role.name;
        chara.OnChangeHp = ChangeHpBar;
        ChangeHpBar();
        hpBar.value = chara.hp * 1f / chara.hpMax;
        ShowTa(hpBar.value);
    }

    void ChangeHpBar()
    {
        hplabel.text = chara.hp + "/ " +chara.hpMax;
        hpBar.value = chara.hp * 1f / chara.hpMax;
        ShowTa(hpBar.value);
    }

    /// <summary>
    /// 添加状态
    /// </summary>
    public void AddState(RoleBuffEffectSnap rbe)
    {
        if (rbe.ups!= 0) AddBuffIco(rbe.ups, true,rbe.effectType);
        if (rbe.downs!= 0) AddBuffIco(rbe.downs, false,rbe.effectType);
        grid.Reposition();
    }

    void AddBuffIco(int i, bool isUp,int id)
    {
        List<int> list = HpBarState.GetBuff(i);
        foreach (var item in list)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, state);
            go.GetComponent<UISprite>().spriteName = "arrow_up_0"+item;
            // Down buffs use the same arrow sprite flipped upside down.
            go.transform.localScale = new Vector3(1, isUp ? 1 : -1, 1);
            go.SetActive(true);
            // Named after the effect type, so RemoveState removes every icon of that effect at
            // once.
            go.name = id.ToString();
        }
    }

    public void RemoveState(int id)
    {
        foreach (Transform t in grid.transform)
        {
            if (t.name == id.ToString())
            {
                grid.RemoveChild(t);
                Destroy(t.gameObject);
            }
        }
    }

    //是否血量低于40%
    void ShowTa(float value)
    {
        // Example: 30/100 gives 0.3, so the flashing starts. At 50/100 it stops and alpha goes
        // back to 1, so the bar does not stay half faded.
        var slider = hpBar.GetComponent<UISlider>().foregroundWidget.GetComponent<TweenAlpha>();
        if (value < 0.4)
        {
            slider.enabled = true;
        }
        else
        {
            slider.enabled = false;
            slider.GetComponent<UISprite>().alpha = 1;
        }
    }
}
