/*
 * Fills the three-box star reward popup of a chapter. DoShow first resets every box to unclaimed,
 * then writes each box's star progress and fills the three item grids from the section's
 * configured rewards, normal or elite. Last, it marks boxes as claimed from the player's stored
 * award value. FindReceiveStatus decodes that value, with normal progress in the ones digit and
 * elite progress in the tens digit. Reward lists go to Grid_1, Grid_2 and Grid_3 in order,
 * alongside box rows 0 to 2 of transformMan.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterBoxView : MonoBehaviour
{
    //显示奖励部分装备
    //1.普通receiveStatus 1、2、3
    //2.精英receiveStatus 11、21、31区分
    public GameObject parent;

    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    /// <summary>
    /// Three box rows, indexed 0 to 2, each expected to have children named label, star,
    /// Sprite_hasGet and Button_get.
    /// </summary>
    public List<Transform> transformMan;
    public GameObject item;
    public GameObject Grid_1;
    public GameObject Grid_2;
    public GameObject Grid_3;

    /// <summary>
    /// Star thresholds of the three boxes, compared with the star count in DoShow.
    /// </summary>
    public const int STAR_1 = 9;
    public const int STAR_2 = 21;
    public const int STAR_3 = 30;

    //判断三个宝箱能否领取
    public static int FindReceiveStatus(int seassonID, int chapterId, bool elite)
    {
        PlayerCareer career = UserInstance.instance.PlayerCareer;
        // Matches the record's sectionId against the chapterId argument and its chapterId against
        // the season argument.
        SectionBoxInfo boxInfo = career.boxInfo.Find(a => (a.sectionId == chapterId && a.chapterId == seassonID));
        // Without a record the award value defaults to 0, so the result is 0 and no box shows as
        // claimed.
        if (boxInfo == null)
        {
            boxInfo = new SectionBoxInfo();
            boxInfo.award = 0;
            boxInfo.sectionId = chapterId;
        }
        int preReceiveStatus = boxInfo.award;
        // Elite reads the tens digit and normal the ones digit: award 23 gives 3 for normal and 2
        // for elite.
        int receiveStatus1or10 = elite ? preReceiveStatus / 10 : preReceiveStatus % 10;
        return receiveStatus1or10;
    }

    public void DoShow(int seasonId, int star, int sectionId, bool elite)
    {
        // Resetting first matters because the branches below only ever switch boxes to claimed, so
        // a reused view would otherwise keep the marks of an earlier chapter.
        UpdateButtonState();
        transformMan[0].FindChild("label").GetComponent<UILabel>().text = star.ToString() + "/" + STAR_1.ToString();
        transformMan[1].FindChild("label").GetComponent<UILabel>().text = star.ToString() + "/" + STAR_2.ToString();
        transformMan[2].FindChild("label").GetComponent<UILabel>().text = star.ToString() + "/" + STAR_3.ToString();
        // With star 15, box 1 gets star_01 while boxes 2 and 3 get star_02.
        transformMan[0].FindChild("star").GetComponent<UISprite>().spriteName = star >= STAR_1 ? "star_01" : "star_02";
        transformMan[1].FindChild("star").GetComponent<UISprite>().spriteName = star >= STAR_2 ? "star_01" : "star_02";
        transformMan[2].FindChild("star").GetComponent<UISprite>().spriteName = star >= STAR_3 ? "star_01" : "star_02";

        GateStarAward award = FindGateStarAward(sectionId);
        if (elite)
        {
            ShowAward(award.eliteAwards1, award.eliteAwards2, award.eliteAwards3);
        }
        else
        {
            ShowAward(award.awards1, award.awards2, award.awards3);
        }

        int receiveStatus1or10 = FindReceiveStatus(seasonId, sectionId, elite);
        Debug.LogError(" receiveStatus  "+ receiveStatus1or10);
        // The status is cumulative: a value of 2 marks the first two boxes as claimed and leaves
        // the third button active.
        if (receiveStatus1or10 >= 1)
        {
            transformMan[0].FindChild("Sprite_hasGet").GetComponent<UISprite>().gameObject.SetActive(true);
            transformMan[0].FindChild("Button_get").gameObject.SetActive(false);
        }
        if (receiveStatus1or10 >= 2)
        {
            transformMan[1].FindChild("Sprite_hasGet").GetComponent<UISprite>().gameObject.SetActive(true);
            transformMan[1].FindChild("Button_get").gameObject.SetActive(false);
        }
        if (receiveStatus1or10 >= 3)
        {
            transformMan[2].FindChild("Sprite_hasGet").GetComponent<UISprite>().gameObject.SetActive(true);
            transformMan[2].FindChild("Button_get").gameObject.SetActive(false);
        }
    }

    private void ShowAward(List<Award> list1, List<Award> list2, List<Award> list3)
    {
        GameTool.DeleteGridChild(Grid_1);
        GameTool.DeleteGridChild(Grid_2);
        GameTool.DeleteGridChild(Grid_3);
        // Adds at most the first seven rewards of each list to its grid; later entries are not
        // shown.
        for (int i = 1; i <= 7; i++)
        {
            if (list1.Count >= i)
            {
                InitItemData(list1[i - 1], Grid_1);
            }
            if (list2.Count >= i)
            {
                InitItemData(list2[i - 1], Grid_2);
            }
            if (list3.Count >= i)
            {
                InitItemData(list3[i - 1], Grid_3);
            }
        }
    }

    private void InitItemData(Award award, GameObject grid)
    {
        int itemType = System.Convert.ToInt32(ChapterHelper.AwardToImg(award));

        // The clone is activated explicitly so it appears even when the item template itself is
        // inactive.
        GameObject go = NGUITools.AddChild(grid, item);
        go.SetActive(true);
        PropItem capsule = go.GetComponent<PropItem>();
        capsule.InitGateDrop(itemType, award.num);
    }

    public void UpdateButtonState()
    {
        for (int i = 0; i < 3; i++)
        {
            transformMan[i].FindChild("Sprite_hasGet").GetComponent<UISprite>().gameObject.SetActive(false);
            transformMan[i].FindChild("Button_get").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// List.Find returns null when no entry has this sectionId.
    /// </summary>
    private static GateStarAward FindGateStarAward(int sectionId)
    {
        List<GateStarAward> list = XmlSysConfig.GateStarAward;
        GateStarAward gateStarAward = list.Find(a => a.sectionId == sectionId);
        return gateStarAward;
    }

    public void DoHide()
    {

    }

    public void OnClickCloseButton()
    {
        gameObject.SetActive(false);
    }

    public void OnClickUnGetButton()
    {
        GlobalManager._instance.msgToastController.Show("Insufficient stars, unable to receive");
    }
}
