/*
 * Fills one pet head icon from a PetRoleData. Optional widgets are skipped when unassigned. The
 * frame and bg sprites are always written, and the mask is toggled only when haveMask is set. The
 * int overload builds the PetRoleData from an id. Static helpers map a quality to a color name and
 * a packed RGB int to a Color.
 */
using UnityEngine;

public class PetHeadIcon : MonoBehaviour {

    public UILabel name;
    public UISprite frame;
    public UISprite bg;
    public UISprite type;
    public GameObject isBoss;
    public GameObject isNew;
    public UISprite levelBg;
    public UILabel levelLabel;
    public UITexture headIcon;

    public GameObject mask;
    public bool haveMask = false;

    public static int[] levelBgColor = new[] { 0xcae4ef, 0x6de887, 0x5fb7ef, 0xb36edf, 0xe59e56, 0xecdc62 };



    public void SetHeadItem(PetRoleData petRole)
    {
        if (name != null)
        {
            name.text = petRole.name;
        }
        if (type != null)
        {
            type.spriteName = "element_" + petRole.element;
        }
        if (isBoss != null)
        {
            isBoss.SetActive(petRole.isBoss);
        }
        if (isNew != null)
        {
            isNew.SetActive(petRole.isNew);
        }
        if (haveMask)
        {
            // The mask shows for pets not owned. With haveMask set, mask must be assigned.
            mask.SetActive(!petRole.isHave);
        }
        if (levelLabel != null)
        {
            levelLabel.text = petRole.growth + "";
        }

        SetHeadIcon(petRole.modelId);
        SetFrameAndBg(petRole.quality);
    }

    private void SetHeadIcon(int petRoleId)
    {
        // For example, modelId 7 gives "Icos/BigHeadIco/7".
        string path = "Icos/BigHeadIco/";
        path += petRoleId;
        if (headIcon != null)
        {
            headIcon.mainTextureLater = path;
        }
    }

    public void SetHeadItem(int petId)
    {
        PetRoleData petRole = new PetRoleData(petId);
        SetHeadItem(petRole);
    }


    private void SetFrameAndBg(int quality)
    {
        // Clamping at 5 keeps the suffixes in 01–06. For example, quality 2 gives "sheadframe_03"
        // and "headframe_bg_03".
        if (quality > 5)
        {
            quality = 5;
        }
        frame.spriteName = "sheadframe_0" + (quality + 1);
        bg.spriteName = "headframe_bg_0" + (quality + 1);
        if (levelBg != null)
        {
            levelBg.spriteName = GetBgColorName(quality);
        }
    }

    public static string GetBgColorName(int quality)
    {
        // Any quality outside 0–5 falls back to "white".
        switch (quality)
        {
            case 0:
                return "white";
            case 1:
                return "green";
            case 2:
                return "blue";
            case 3:
                return "purple";
            case 4:
                return "orange";
            case 5:
                return "gold";
            default:
                return "white";
        }
    }

    public static Color GetColorByValue(int value)
    {
        // Splits a packed int into bytes. For example, 0x102030 gives r=16, g=32, b=48, and each
        // is divided by 256 to get the channel value.
        int b = value % 256;
        int g = value / 256 % 256;
        int r = value / 256 / 256;
        return new Color(r / 256f, g / 256f, b / 256f);
    }
}
