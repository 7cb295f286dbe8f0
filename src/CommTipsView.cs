/*
 * Fills and shows one of three tip panels: role, prop or pet. Init picks the panel from type 0, 1
 * or 2 and loads its texts and icons from the XmlSysConfig tables. Tapping the mask closes the
 * window.
 */
using UnityEngine;

[AppearEffect(AppearType.SHRINK, true)]
public class CommTipsView : EasySmallView
{
    public GameObject mask;
    public GameObject obj_Role;
    public GameObject obj_Prop;
    public GameObject obj_Pet;
    public UILabel label_Rname;
    public UILabel label_Rdesc;
    public UILabel label_Rattribute;
    public HeadIconItem roleItemIcon;
    public UISprite roleStatus;

    public UILabel label_Pname;
    public UILabel label_Pdesc;
    public PropItem propItem;

    public UILabel label_Petname;
    public UILabel label_Petdesc;
    public GameObject spIsBoss;
    public UISprite petBg;
    public UISprite petFrame;
    public UITexture petHeadIcon;
    private const int ID_BOUND = 1000;

    enum tipsType
    {
        ROLE = 0,//角色
        PROP,    //道具
        PET,     //灵宠
    }

    void Start()
    {
        UIEventListener.Get(mask).onClick = CloseTips;
    }

    void CloseTips(GameObject go)
    {
        CloseWindow();
    }

    public void Init(int id, int type, int offsetX)
    {
        // offsetX moves only the prop panel sideways and keeps its y; the other panels stay put.
        obj_Prop.transform.localPosition = new Vector3(offsetX, obj_Prop.transform.localPosition.y, 0);

        Log.L("id:" + id + "type:" + type);
        switch (type)
        {
            case 0:
                InitRole(id);
                obj_Role.SetActive(true);
                obj_Prop.SetActive(false);
                obj_Pet.SetActive(false);
                break;
            case 1:
                obj_Role.SetActive(false);
                obj_Prop.SetActive(true);
                obj_Pet.SetActive(false);
                InitProp(id);
                break;
            case 2:
                obj_Role.SetActive(false);
                obj_Prop.SetActive(false);
                obj_Pet.SetActive(true);
                InitPet(id);
                break;
            // Any other type logs errors and leaves every panel's active state as it was.
            default:
                Debug.LogError("传入的type不对 0：代表角色，1:代表道具，3:代表灵宠");
                Debug.LogError("RoleId " + id);
                break;
        }
    }

    public void InitRole(int roleId)
    {
        string nameStr = string.Empty;
        string desStr = string.Empty;
        string attr = string.Empty;

        // Ids at 1000 or above are NPC roles, looked up by model id, with no attribute text and a
        // blank status sprite; lower ids are player roles. Missing config leaves the labels empty,
        // while the head icon is still set.
        if (roleId >= ID_BOUND)
        {
            NpcRoleConfig partnerRolbase = XmlSysConfig.NpcRoleConfig.Find(a => a.modelId == roleId);
            if (partnerRolbase != null)
            {
                desStr = partnerRolbase.description;
                nameStr = partnerRolbase.name;
            }
        }
        else
        {
            RoleConfig tempRole = XmlSysConfig.RoleList.Find(a => a.id == roleId);
            if (tempRole != null)
            {
                nameStr = tempRole.name;
                desStr = tempRole.description;
                attr = tempRole.attribute;
            }
        }

        roleItemIcon.SetHeadIcon(roleId);
        label_Rname.text = nameStr;
        label_Rdesc.text = desStr;
        label_Rattribute.text = attr;
        if (roleId >= ID_BOUND)
        {
            roleStatus.spriteName = string.Empty;
            return;
        }

        // Player roles show "notget" when not owned, "playing" when listed in the default role's
        // rIds, and "ready" otherwise.
        if (UserInstance.MyRole(roleId) == null)
        {
            //未获得
            roleStatus.spriteName = "notget";
        }
        else
        {
            if (UserInstance.instance.TempPlayerDefaultRole().rIds.IndexOf(roleId) != -1)
            {
                roleStatus.spriteName = "playing";
            }
            else
            {
                roleStatus.spriteName = "ready";
            }

        }
    }

    public void InitProp(int itemId)
    {
        Debug.Log("itemId is : " + itemId);
        ItemBase tempItem = XmlSysConfig.itemList.Find(a => a.id == itemId);
        // When the item is missing, only a log is written, so the labels keep whatever they showed
        // before.
        if (tempItem != null)
        {
            propItem.InitTexture(itemId);
            label_Pname.text = tempItem.name;
            label_Pdesc.text = tempItem.info;
            this.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("id  null     id:" + itemId);
        }
    }

    public void InitPet(int petId)
    {
        PetConfig tempConfig = XmlSysConfig.PetConfig.Find(a => a.id == petId);
        // An unknown pet id leaves the panel unchanged.
        if (tempConfig == null)
        {
            return;
        }
        string name = tempConfig.name;
        string des = tempConfig.description;
        bool isBoss = tempConfig.isBoss > 0 ? true : false;
        // quality is fixed at 0, so the sprites are always "sheadframe_01" and "headframe_bg_01".
        int quality = 0;

        label_Petname.text = name;
        label_Petdesc.text = des;
        spIsBoss.SetActive(isBoss);

        petFrame.spriteName = "sheadframe_0" + (quality + 1);
        petBg.spriteName = "headframe_bg_0" + (quality + 1);

        // The icon path is the folder plus the pet's model id, such as "Icos/BigHeadIco/305" for
        // model 305.
        string str = "Icos/BigHeadIco/";
        str += tempConfig.modelId;
        if (petHeadIcon != null)
        {
            petHeadIcon.mainTextureLater = str;
        }
    }
}
