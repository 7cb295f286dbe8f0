/*
 * Sets up one furniture cell in the upgrade screen, filling its frame, background, icon and level
 * from item config or from a fighter, and wiring its click. The three Init overloads cover three
 * uses. A placed house item reports to upgradeView.OnClickFurItem. A pack card toggles its
 * selection through upgradeView.OnClickFurCardsItem. A generic entry sends its click to a callback
 * the caller supplies. id, index and selectState are what these clicks pass back to the view;
 * index is not set here and must be assigned by the caller.
 */
using System.Linq;
using UnityEngine;

public class FurnitureItem : MonoBehaviour
{
    public UISprite sprite_frame;
    public UISprite sprite_bg;
    public UISprite sprite_select;
    public UISprite sprite_mask;
    public UITexture textrue_icon;
    public UILabel label_lv;
    public GameObject obj_mask;
    public int id;
    public int index;
    public int type;
    public bool selectState;//是否选择状态
    public UpgradeFurnitureView upgradeView;
    public void Init(DollHouseItem dHouseItem)
    {
        // If the item id has no config, the level label is still set, but id, art and the click
        // handler keep whatever they had before.
        ItemBase itemBase = Global.GetItemBaseById(dHouseItem.itemId);
        label_lv.text = "Lv" + dHouseItem.level;
        if (itemBase != null)
        {
            id = itemBase.id;
            SetFrameBG(itemBase);
            UIEventListener.Get(gameObject).onClick = OnClickFurItem;
        }
    }

    public void Init(Pack pack)
    {
        ItemBase itemBase = Global.GetItemBaseById(pack.goodsId);
        if (itemBase != null)
        {
            id = itemBase.id;
            SetFrameBG(itemBase);
            // Card cells start unselected, so the tick and mask that OnClickFurCardsItem shows
            // later are hidden here.
            sprite_select.gameObject.SetActive(false);
            obj_mask.SetActive(false);
            UIEventListener.Get(gameObject).onClick = OnClickFurCardsItem;
        }
    }

    public void Init(DollHouseItem dollHouseItem, int curType, UIEventListener.VoidDelegate callback)
    {
        id = dollHouseItem.itemId;
        type = curType;
        // Type 0 treats itemId as a fighter's roleId and draws that hero's head; any other type
        // draws item art and the item's level.
        if (curType == 0)
        {
            SetDollFrameBg(dollHouseItem);
        }
        else
        {
            ItemBase itemBase = Global.GetItemBaseById(dollHouseItem.itemId);
            if (itemBase != null)
            {
                SetFrameBG(itemBase);
            }
            label_lv.text = "Lv" + dollHouseItem.level;
        }
        UIEventListener.Get(gameObject).onClick = callback;
        // The click parameter packs type and id as text, for example type 1 with id 2005 gives
        // "1;2005".
        UIEventListener.Get(gameObject).parameter = curType + ";" + id;
    }

    public void SetFrameBG(ItemBase item)
    {
        if (sprite_frame != null)
        {
            // The {0:00} format pads quality to two digits, so quality 3 selects headframe_03 and
            // quality 12 selects headframe_12; the background sprite follows the same rule.
            string frameBgStr = "headframe_" + string.Format("{0:00}", item.quality);
            sprite_frame.spriteName = frameBgStr;
        }
        if (sprite_bg != null)
        {
            string bgStr = "headframe_bg_" + string.Format("{0:00}", item.quality);
            sprite_bg.spriteName = bgStr;
        }

		string headPath = "Icos/Props/";
        headPath += item.id;
        textrue_icon.mainTextureLater = headPath;
    }
    private void SetDollFrameBg(DollHouseItem dollHouseItem)
    {
        // Looks up the owned fighter whose roleId equals itemId; if there is none, nothing on the
        // cell changes.
        PlayerRole pr = UserInstance.instance.playerExtra.fighters.Where(a => a.roleId == dollHouseItem.itemId).FirstOrDefault();
        if (pr != null)
        {
            // The frame index comes from GetIndexByPhase using role and rebirth, after a literal
            // 0, so an index of 4 gives headframe_04.
            sprite_frame.spriteName = "headframe_0" + HeadIconItem.GetIndexByPhase(pr.roleId, pr.rebirth);
            sprite_bg.spriteName = "headframe_bg_0" + HeadIconItem.GetIndexByPhase(pr.roleId, pr.rebirth);

			string headPath = "Icos/BigHeadIco/";
			headPath += pr.roleId;
			textrue_icon.mainTextureLater = headPath;

            label_lv.text = "Lv" + pr.level;
        }
    }
    private void OnClickFurItem(GameObject go)
    {
        upgradeView.OnClickFurItem(id, index);
    }

    private void OnClickFurCardsItem(GameObject go)
    {
        // At most 10 cards may be selected. The cap only blocks new selections, so a card that is
        // already selected can still be cleared.
        if (upgradeView.selIdList.Count == 10 && !selectState)
        {
            GlobalManager._instance.msgToastController.Show("可放置的家私卡数量已满");
            return;
        }
        // A card cannot be picked until the view has a target furniture, meaning selectItemId is
        // nonzero.
        if (upgradeView.selectItemId == 0)
        {
            GlobalManager._instance.msgToastController.Show("请先选择升级家私");
            return;
        }
        // The tick and mask mirror selectState, and the view receives the new state together with
        // id and index.
        selectState = !selectState;
        sprite_select.gameObject.SetActive(selectState);
        obj_mask.SetActive(selectState);
        upgradeView.OnClickFurCardsItem(id, index, selectState);
    }
}
