/*
 * Fills one NGUI item cell (icon sprite or lazily loaded texture, count label, quality frame and
 * background, fragment marker) from a Pack, Award, Mall, ItemBase or bare id. Most Init variants
 * end in SetFrameBG, which caches the ItemBase and picks frame sprites from its quality. The Init
 * variants also set the shared fields item, itemId, type and index, which OnClick later reads to
 * forward the stored Pack and index to propView. Clicks do nothing until an initializer has set
 * itemId, and nothing ever resets type once it becomes 11.
 */
using System;
using UnityEngine;
 


public class PropItem : MonoBehaviour
{
    public UILabel num;
    public UISprite icon;//道具－装备的icon
    public UISprite bg;
    public UISprite bgFrame;
    public UISprite piece;// 碎片
    public UISprite sprite_numBg;

    public GameObject obj_redCnt;
    public UISprite newTip;
    public UISprite sprite_star;

    public GameObject obj_select;
    public UISprite debris;
    /// <summary>
    /// Stays -1 until InitTexture(Pack), Init(ItemBase) or Init(ItemBase, int) sets it; OnClick
    /// ignores clicks while it is -1.
    /// </summary>
    public int itemId = -1;
    public UITexture textureIco;

    //sprite_class 保存用于显示魂石是类型图片
    public UISprite sprite_class;

    public UIButton buttonItem;
    public int index;
    /// <summary>
    /// Prefix that SetFrameBG joins with the two-digit quality, giving "headframe_03" for quality 3
    /// by default.
    /// </summary>
    public string frameName = "headframe_";
    /// <summary>
    /// Only InitTexture(Award) writes this, setting 11 for pet heads so OnClick skips the detail
    /// panel.
    /// </summary>
    public int type;
    /// <summary>
    /// Pack handed to propView on click.
    /// </summary>
    private Pack item;
    public PropsView propView;
    public ItemBase itemBase;
    public UILabel itemName;
    private bool _thisEnough = true;
    /// <summary>
    /// Counts above 99 display "99+"; when GameTool.ExistenceSprite reports false for the goods id,
    /// sprite "1" is shown instead.
    /// </summary>
    public void Init(Pack i)
    {
        item = i;
        num.text = i.goodsCount > 99 ? "99+" : i.goodsCount.ToString();
        icon.spriteName = GameTool.ExistenceSprite(icon, i.goodsId.ToString()) ? i.goodsId.ToString() : "1";
    }

    public void Init(Award i)
    {
        icon.spriteName = ChapterHelper.AwardToImg(i);
        // Only values above 99999 are abbreviated, to whole ten-thousands plus "W": 123456 shows
        // "12W" and 1234567 "123W".
        num.text = (i.num > 99999 ? i.num / 10000 + "W" : i.num.ToString());
    }

    /// <summary>
    /// Wraps the mall row in an Award of type 0 so it takes the ordinary prop path rather than the
    /// type 8 or 11 branches.
    /// </summary>
    public void InitTexture(Mall mall)
    {
        Award award = new Award();
        award.itemId = mall.goodsId;
        award.num = mall.num;
        award.type = 0;
        InitTexture(award);
    }

    /// <summary>
    /// 支持伙伴头像
    /// </summary>
    /// <param name="award"></param>
    public void InitTexture(Award award)
    {
        // Type 11 exits before any of the later steps, so frame, name and count are left as they
        // were.
        string path = "Icos/Props/";

        int itemId = award.itemId;
        string goodsId = award.itemId.ToString();

        if (award.type == 11)
        {
            type = 11;
            InitPetHeadIcon(award);
            return;
        }

        path += ChapterHelper.AwardToImg(award);

        if (textureIco != null)
        {
            textureIco.mainTextureLater = path;
        }
        else
        {
            Debug.LogError("item Texture is Null  id:" + award.itemId + "     path:" + path);
        }

        // For type 8 the last digit is dropped before lookup: id 12345 is looked up as 12340.
        int realID = award.itemId;

        if (award.type == 8)
        {
            realID = award.itemId / 10 * 10;
        }
        ItemBase itemb = Global.GetItemBaseById(realID);
        SetFrameBG(itemb);

        if (itemb != null)
        {
            if (itemName != null)
            {
                itemName.text = itemb.name;
            }
        }

        // The label keeps only the text before "名片"; a name without it is shown whole.
        if (award.type == 8)
        {
            ItemBase itemb1 = Global.GetItemBaseById(award.itemId / 10 * 10);
            if (itemb1 != null && itemb1.name != null)
            {
                string[] names = itemb1.name.Split(new string[] { "名片" }, StringSplitOptions.None);
                itemName.text = names[0];
            }
        }
        // A count below 1 leaves the label's previous text.
        if (num != null && award.num>=1)
        {
            num.text = ChapterHelper.GetStringContentByNum(award.num);
        }
    }

    /// <summary>
    /// Loads from the BigHeadIco folder and leaves frame and count untouched.
    /// </summary>
    private void InitPetHeadIcon(Award award) //为宠物写的头像
    {
        if (textureIco != null)
        {
            textureIco.mainTextureLater = "Icos/BigHeadIco/" + ChapterHelper.AwardToImg(award);
        }
    }

    /// <summary>
    /// Builds "Icos/{prefix}/{str}", e.g. prefix "SkillIco" and "101" give "Icos/SkillIco/101";
    /// frame and count are not touched.
    /// </summary>
    public void InitTextureWithPrefix(string prefix, string str)
    {
        string path = "Icos/" + prefix + "/";
        path += str;
        if (textureIco != null)
        {
            textureIco.mainTextureLater = path;
        }
        else
        {
            Debug.LogError("item Texture is Null  id:" + str + "     path:" + path);
        }
    }

    public void InitTexture(string str)
    {
        string path = "Icos/Props/";
        path += str;
        if (textureIco != null)
        {
            textureIco.mainTextureLater = path;
        }
        else
        {
            Debug.LogError("item Texture is Null  id:" + str + "     path:" + path);
        }

    }

    #region init texture without goodsid
    /// <summary>
    /// The false flag selects the non-role texture from GameTool; an id missing from the item table
    /// leaves the frame unchanged because SetFrameBG returns on null.
    /// </summary>
    public void InitTexture(int itemId)
    {
        if (textureIco != null)
        {
            textureIco.mainTextureLater = GameTool.GetTextureByItemId(itemId, false);
        }
        ItemBase itemb = Global.GetItemBaseById(itemId);
        SetFrameBG(itemb);
    }

    /// <summary>
    /// A synthetic ItemBase of quality 1 gives "headframe_01", and SetFrameBG stores it as
    /// itemBase.
    /// </summary>
    public void InitRoleTexture(int itemId)
    {
        if (textureIco != null)
        {
            textureIco.mainTextureLater = GameTool.GetTextureByItemId(itemId, true);
        }
        ItemBase itemb = new ItemBase();
        itemb.itemType = 1;
        itemb.quality = 1;
        SetFrameBG(itemb);
    }

    public void InitRoleTexture(int roleId, int quality)
    {
        if (textureIco != null)
        {
            textureIco.mainTextureLater = GameTool.GetTextureByItemId(roleId, true);
        }
        else
        {
            Debug.LogError(roleId + " head is null");
        }
        // If no role matches, the element and class sprites keep their previous names.
        RoleConfig role = XmlSysConfig.RoleList.Find(a => a.id == roleId);
        if (role != null)
        {
            if (sprite_star != null)
            { sprite_star.spriteName = "element_" + role.element; }
            if (sprite_class != null)
            { sprite_class.spriteName = "class_" + role.roleClass; }
        }

        ItemBase itemb = new ItemBase();
        itemb.itemType = 1;
        itemb.quality = quality;
        SetFrameBG(itemb);
    }


    public void InitSkillTexture(string str)
    {
        string path = "Icos/SkillIco/";
        path += str;
        if (textureIco != null)
        {
            textureIco.mainTextureLater = path;
        }
        else
        {
            Debug.LogError("item Texture is Null  id:" + str + "     path:" + path);
        }
    }
    public void InitHeadIconTexture(string str)
    {
        string path = "Icos/BigHeadIco/";
        path += str;
        if (textureIco != null)
        {
            textureIco.mainTextureLater = path;
        }
        else
        {
            Debug.LogError("item Texture is Null  id:" + str + "     path:" + path);
        }
    }

    /// <summary>
    /// Same steps as InitTexture(int); the click-enabled Init overloads use it.
    /// </summary>
    public void InitTextureWithoutGD(int itemId)
    {
        if (textureIco != null)
        {
            textureIco.mainTextureLater = GameTool.GetTextureByItemId(itemId, false);
        }
        ItemBase itemb = Global.GetItemBaseById(itemId);
        SetFrameBG(itemb);
    }
    #endregion

    /// <summary>
    /// Stores the pack and its id so OnClick can forward them; the count is shown in full with no
    /// "99+" cap.
    /// </summary>
    public void InitTexture(Pack pack)
    {
        item = pack;
        int itemId = pack.goodsId;
        this.itemId = itemId;
        string path = "Icos/Props/";
        string goodsId = itemId.ToString();
        path += ChapterHelper.PackToImg(pack);

        num.text = pack.goodsCount.ToString();
        textureIco.mainTextureLater = path;
        ItemBase itemb = Global.GetItemBaseById(itemId);
        SetFrameBG(itemb);
    }

    /// <summary>
    /// Uses the sprite icon rather than the texture.
    /// </summary>
    public void Init(Mall mall)
    {
        ItemBase itemb = Global.GetItemBaseById(mall.goodsId);
        //buy 界面的显示为mall表每一行物品的数量，
        num.text = mall.num.ToString();
        icon.spriteName = mall.goodsId.ToString();
        SetFrameBG(itemb);
    }


    /// <summary>
    /// The count is written before Init(item), which never touches num, and the pack is kept for
    /// OnClick.
    /// </summary>
    public void Init(ItemBase item, Pack pack)
    {

        num.text = pack.goodsCount.ToString();
        Init(item);
        gameObject.GetComponent<UISprite>().spriteName = string.Empty;  //value为一个空字符串，清除后面精灵的显示
        this.item = pack;
    }

    /// <summary>
    /// 只给haveview的ItemTotalRes调用
    /// </summary>
    /// <param name="goodsId"></param>
    public void Init(int goodsId)
    {
        ItemBase item = XmlSysConfig.itemList.Find(a => a.id == goodsId);
        if (item != null)
        {
            Init(item);
        }
    }
    /// <summary>
    /// Requires a non-null item, since itemType is read after SetFrameBG. Type 4 marks a fragment:
    /// id 20013 shows piece "p3" over icon "20010".
    /// </summary>
    public void Init(ItemBase item)
    {
        SetFrameBG(item);
        if (item.itemType == 4)
        {
            piece.gameObject.SetActive(true);
            piece.spriteName = "p" + item.id % 10;
            int id = item.id / 10 * 10;
            icon.spriteName = id.ToString();  //装备图片名字int转string
        }
        else
        {
            icon.spriteName = item.id.ToString();  //装备图片名字int转string
        }
        itemId = item.id;
    }

    public void Init(ItemBase item, int count)
    {
        Init(item);
        if (itemName != null)
        {
            itemName.text = item.name;
        }
        itemId = item.id;
        num.text = count.ToString();
    }

    // 根据品质显示框
    public void SetFrameBG(ItemBase item)
    {
        if (item == null)
        {
            return;
        }
        this.itemBase = item;
        if (bgFrame != null)
        {
            string mframeName = frameName + string.Format("{0:00}", item.quality);
            bgFrame.spriteName = mframeName; // bgFrame表示道具框
        }

        if (bg != null)
        {
            string bgName = "headframe_bg_" + string.Format("{0:00}", item.quality);
            bg.spriteName = bgName;   //bg表示背景
        }

        if (debris != null)
        {
            if (item.itemType == 4)
            {
                string t = item.id.ToString();
                debris.spriteName = "p" + t[t.Length - 1];
                debris.gameObject.SetActive(true);
            }
            else
            {
                debris.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike SetFrameBG, this requires both bgFrame and bg to be assigned.
    /// </summary>
    public void SetFrameBgAsSelect()
    {
        string mframeName = "headframe_00";
        bgFrame.spriteName = mframeName;
        string bgName = "headframe_bg_00";
        bg.spriteName = bgName;
    }

    /// <summary>
    /// 点击后显示道具详情
    /// </summary>
    public void OnClick()
    {
        Log.InfoError(" itemid " + itemId);
        if (itemId == -1)
        {
            return;
        }
        //11代表宠物无详情面板
        if (type == 11)
        {
            return;
        }
        if (propView != null)
        {
            propView.UpdateItemDetailInfoById(item, index);
        }
    }


    /// <summary>
    /// The frame prefix is fixed rather than taken from frameName, the background uses quality
    /// minus one (quality 3 gives "headframe_bg_02"), and itemBase is not updated.
    /// </summary>
    public void Init(ItemBase item, int imgId, int cnt)
    {
        num.text = ChapterHelper.GetStringContentByNum(cnt);
        icon.spriteName = imgId + string.Empty;
        string mframeName = "headframe_" + string.Format("{0:00}", item.quality);
        bgFrame.spriteName = mframeName;
        gameObject.GetComponent<UISprite>().spriteName = string.Empty;  //value为一个空字符串，清除后面精灵的显示
        string bgName = "headframe_bg_" + string.Format("{0:00}", item.quality - 1);
        bg.spriteName = bgName;
    }
    // 有无数量
    public void Init(ItemBase item, int type, bool hasNum, UIEventListener.VoidDelegate action, int index, int cnt = 0)
    {
        if (item == null) return;
        InitTextureWithoutGD(item.id);
        if (hasNum)
        {
            sprite_numBg.gameObject.SetActive(true);
            num.text = GameTool.GetBagPropNumById(item.id) + "/" + cnt;

            if (hasNum)
            {
                Color32 color = GameTool.GetBagPropNumById(item.id) < cnt ? new Color32(255, 0, 0, 255) : new Color32(255, 255, 255, 255);
                num.color = color;
            }
        }
        UIEventListener.Get(gameObject).onClick = action;
        UIEventListener.Get(gameObject).parameter = index;
        this.index = index;
    }

    /// <summary>
    /// Same as the overload above but with the owned amount supplied by the caller; this.index is
    /// left unchanged.
    /// </summary>
    public void Init(ItemBase item, int type, bool hasNum, UIEventListener.VoidDelegate action, int index, int cnt,int nowHave )
    {
        if (item == null) return;
        InitTextureWithoutGD(item.id);
        if (hasNum)
        {
            sprite_numBg.gameObject.SetActive(true);
            num.text = nowHave + "/" + cnt;

            if (hasNum)
            {
                Color32 color = nowHave < cnt ? new Color32(255, 0, 0, 255) : new Color32(255, 255, 255, 255);
                num.color = color;
            }
        }
        UIEventListener.Get(gameObject).onClick = action;
        UIEventListener.Get(gameObject).parameter = index;
    }

    private void SetPropStartAndClass(int roleId)
    {
        RoleConfig role = XmlSysConfig.RoleList.Find(a => a.id == roleId);
        // Star sprite is "star_{starId}_", e.g. starId 4 gives "star_4_".
        sprite_star.spriteName = "star_" + role.starId + "_";
        sprite_class.spriteName = "class_" + role.roleClass;

    }

    /// <summary>
    /// 显示掉落道具的图标和数量
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="cnt"></param>
    public void InitGateDrop(int itemId, int cnt)
    {
        string path = "Icos/Props/" + itemId;
        num.text = cnt.ToString();
        textureIco.mainTextureLater = path;
        ItemBase itemb = Global.GetItemBaseById(itemId);
        SetFrameBG(itemb);
    }
    /// <summary>
    /// 金额是否满足
    /// </summary>
    /// <returns></returns>
    public bool thisEnough
    {
        get { return _thisEnough; }
        set
        {
            _thisEnough = value;
            if (!value)
            {
                num.color = new Color(1f, 0f, 0f);
            }
        }
    }
    /// <summary>
    /// Draws the award first, then colours the count by DataHelper.CheckAwardCostEnough.
    /// </summary>
    public void SetCostingStatusItem(Award award)
    {
        InitTexture(award);
        thisEnough = DataHelper.CheckAwardCostEnough(award);
    }
}
