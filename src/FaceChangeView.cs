/*
 * Shows the player's face level before and after a change. The controller supplies the earlier
 * level; the current level, both title sprites and both mission bonus percentages come from user
 * data and the faceConst table. InitView makes the mask close the window, publishes the static
 * instance, fills the labels, and hands this view to the newbie guide when the controller's guide
 * flag is set.
 */
using UnityEngine;
using System.Linq;

public class FaceChangeView : EasyBaseView<FaceChangeController>
{
    public static FaceChangeView instance;

    public GameObject obj_mask;
    public UILabel label_uFace;
    public UILabel label_uLv;
    public UILabel label_uHurt;
    public UILabel label_uPvp;

    public UILabel label_uAddLv;
    public UILabel label_uAddHurt;
    public UILabel label_uAddPvp;


    public UISprite sprite_uTitle;
    public UISprite sprite_uAddTitle;

    public override void InitView()
    {
        UIEventListener.Get(this.obj_mask).onClick = OnCloseUpgradePopu;
        instance = this;
        this.InitChangeData();
        Guider();

    }

    void Guider()
    {
        if (GetController().isGuider == true)
        {
            // The guide flag is cleared after one pass whether or not the guide view opened.
            if (NewbieGuideView.Open())
            {
                NewbieGuideView.Instance.faceChange = this;
            }
            GetController().isGuider = false;
        }
    }

    void InitChangeData()
    {
        int beforeLV = GetController().beforeLv;
		Debug.LogError("beforeLv "+beforeLV+"  nowLV "+UserInstance.instance.USER_DATA.faceLevel);
        this.label_uFace.text = UserInstance.instance.USER_DATA.face.ToString();
        this.label_uAddLv.text = UserInstance.instance.USER_DATA.faceLevel.ToString();
        this.label_uLv.text = beforeLV.ToString();
        this.sprite_uTitle.spriteName = GameTool.GetFaceTitle(UserInstance.UserData.sex, beforeLV);
        this.sprite_uAddTitle.spriteName = GameTool.GetFaceTitle(UserInstance.UserData.sex, UserInstance.UserData.faceLevel);

        FaceConst fc = XmlSysConfig.faceConst.Where(a => a.lv == beforeLV).FirstOrDefault();
        if (fc != null)
        {
            // Divides by 100 before adding %, so a missionBonusMulti of 1500 reads 15%. The hurt
            // and PVP labels show the same value, and both keep their old text when no row matches
            // the level.
            this.label_uHurt.text = fc.missionBonusMulti / 100F + "%";
            this.label_uPvp.text = fc.missionBonusMulti / 100F + "%";
        }

        fc = XmlSysConfig.faceConst.Where(a => a.lv == UserInstance.UserData.faceLevel).FirstOrDefault();
        if (fc != null)
        {
            this.label_uAddHurt.text = fc.missionBonusMulti / 100F + "%";
            this.label_uAddPvp.text = fc.missionBonusMulti / 100F + "%";
        }
    }

    void OnCloseUpgradePopu(GameObject go)
    {
        if (this.GetController().clickBack != null)
        {
            this.GetController().clickBack();
        }
        ClickBack();
    }
}
