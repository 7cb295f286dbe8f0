/*
 * Fills an enemy portrait tile from an NpcRole: head texture, element and class icons, a frame by
 * rebirth and the level text, with boss NPCs enlarged.
 */
using UnityEngine;

public class GateItem : MonoBehaviour
{
    public UISprite sprite_frame;
    public UISprite sprite_bg;
    public UISprite sprite_icon;
    public UISprite sprite_class;
    public UISprite sprite_star;
    public UILabel label_lv;
    public UISprite sprite_boss;

    public UITexture texture_icon;

    public void Init(NpcRole npcRole)
    {
        string strImgPath = "Icos/BigHeadIco/" + npcRole.modelId;
        texture_icon.mainTextureLater = strImgPath;

        // Rebirth 0 is shown with the first frame, so both 0 and 1 give sheadframe_01.
        int tmpRebirth = npcRole.rebirth == 0 ? 1 : npcRole.rebirth;
        sprite_star.spriteName = "element_" + npcRole.element;

        sprite_class.spriteName = "class_" + npcRole.roleClass;
        sprite_frame.spriteName = "sheadframe_0" +tmpRebirth;
        sprite_bg.spriteName = "headframe_bg_0" + tmpRebirth;
        label_lv.text = "Lv."+npcRole.level.ToString();
        
        bool isBoss = npcRole.npcType == 1 ? true : false;

        if (isBoss)
        {
            transform.localScale =new Vector3(1.2f, 1.2f,1.2f);
            // x moves 6 right of its layout position, while y is set to 6 and z to 0 outright.
            transform.localPosition = new Vector3(transform.localPosition.x + 6, 6, 0);
        }
 
        sprite_boss.gameObject.SetActive(isBoss);
        NpcRoleConfig np = XmlSysConfig.NpcRoleInfo(npcRole.modelId);
        Log.b(np.modelId+":"+np.name+":"+np.description+npcRole.element);
    }
}
