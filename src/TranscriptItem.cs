/*
 * One button in the season list. Init reads the gate at index. Index 0 is season 1, always shown
 * open and tagged with its chapterId. Any other index is taken as the previous season's last gate,
 * with index+1 as the next season's first gate, which decides whether the button unlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class TranscriptItem : MonoBehaviour
{
	public UILabel label_season;
	public UILabel label_lv;
	public GameObject obj_lv;
	public UISprite sprite_item;

	public void Init(List<GateDefine> gateDefine,int index, UIEventListener.VoidDelegate callback)
	{
        var gateDefineItem = gateDefine[index];

		//各章节赛季数量和等级限制
        UIEventListener.Get(gameObject).onClick = callback;
        if(index == 0)
		{
            label_season.text = strSeason[gateDefineItem.chapterId - 1] + string.Empty;

            obj_lv.SetActive(false);

            sprite_item.spriteName = "season1";

            UIEventListener.Get(gameObject).parameter = gateDefineItem.chapterId;

            return;
		}
		
        // isOpenSeason ends true when the player's level is below this gate's level or the gate
        // has 0 stars. It then shows obj_lv and hides label_season.
        int star = ChapterHelper.FindNormalGateStar(gateDefineItem.gateId);

        //用户刚创建，等级为1，所以不用考虑赛季1（直接开放且有赛季图标）
        bool isOpenSeason = (UserInstance.instance.USER_DATA.level < gateDefineItem.level) ? true : false;

        isOpenSeason = ((star == 0) || isOpenSeason) ? true : false;

        obj_lv.SetActive(isOpenSeason);

        // The previous season's chapterId picks the next name, e.g. chapterId 1 gives "Season 2".
        // With five names, chapterId can be at most 4 here.
        label_season.text = strSeason[gateDefineItem.chapterId] + string.Empty;

        label_season.gameObject.SetActive(!isOpenSeason);

        gateDefineItem = gateDefine[index + 1];

        label_lv.text = "Level "+ gateDefineItem.level+" open";

        // The button unlocks only when the level reaches the next season's first gate and
        // isOpenSeason is false. The parameter becomes that chapterId, or -1, which OnClickItem
        // treats as closed.
        bool isChange = (UserInstance.UserData.player.level >= gateDefineItem.level && !isOpenSeason) ? true : false;

        string season = isChange ? "season1" : "gray";
        sprite_item.spriteName = season;
        int seasonState = isChange ? gateDefineItem.chapterId : -1;
        UIEventListener.Get (this.gameObject).parameter = seasonState;
	}

    List<string> strSeason=new List<string>()
    {
        "Season 1",
        "Season 2",
        "Season 3",
        "Season 4",
        "Season 5"
    };
}
