/*
 * Per-item component on each mall list entry. MallView fills in its widgets, index and c_type when
 * it builds a tab. A click forwards the index and tab to mallView so the matching list entry is
 * bought.
 */
using UnityEngine;

public class MallParam : MonoBehaviour
{
    public UISprite icon_public_head;
    public UISprite icon_public_diamond;
    public UILabel label_public_name;
    public UILabel label_public_desc;
    public UILabel label_public_diamond;
    public UISprite sprite_has_get;
    public UISprite icon_priviledge_sth1;
    public UISprite icon_priviledge_sth2;
    public UISprite icon_priviledge_sth3;
    public UISprite icon_priviledge_diamond;
    public UILabel label_priviledge_diamon;
    public UILabel label_priviledge_limit_time;
    public MallView mallView;
    public int index;
    public bool hasGament;
    public MallView.ClickType c_type;

    /// <summary>
    /// Blocks buying a fashion the player already owns with a toast. Otherwise it hands index and
    /// c_type to MallView, which uses them to pick the entry from the list for that tab.
    /// </summary>
    public void OnClickPublicItem()
    {
        if (hasGament)
        {
            GlobalManager.instance.msgToastController.Show("已经拥有当前时装...无法购买");
        }
        else
        {
            mallView.GoToBuyPorpByGoldOrDiamond(index, c_type);
        }
    }
}
