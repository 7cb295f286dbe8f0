/*
 * Renders one entry of the dollhouse event log. InitLog writes the player's own help actions and
 * InitVisit writes help received from others. Text is built from NGUI color tags, with normalC for
 * plain words and lightC for names and amounts. The icon is loaded from texturePath plus the event
 * type, for example ".../Log/2" for type 2, and the time comes from logTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogItem : MonoBehaviour {
    private const string texturePath = "Res/DollHouse/Texture/Common/Log/";
    public UILabel label_desc;
    public UITexture texture_icon;
    public UILabel label_time;

    private LogDollHouseEventInfo ldhe;
    private int type;

    /// <summary>
    /// NGUI inline color tags in [RRGGBBAA] form; each tag colors the text that follows it until
    /// the next tag.
    /// </summary>
    string normalC="[2F2117FF]";
    string lightC="[a36e1eFF]";

    public void InitLog(LogDollHouseEventInfo ldh)
    {
        ldhe = ldh;
        string name = "你为好友";
        string desc=string.Empty;
        string type1 = "友情勋章";
        string info=string.Empty;
        type = ldhe.eventType;

        switch (type)
        {
            case 1:
                desc = "打扫房间成功,获得";

                break;
            case 2:
                desc = "维修家私成功,获得";

                break;
            case 3:
                desc = "的摇钱树浇水成功，获得";

                break;
            case 4:
                // The upgrade event carries no award, so the list is replaced with an empty one.
                ldhe.helpAward = new List<Award>();
                desc = "你的摇钱树升级成功，目前等级为 ";

                break;
        }

        if (type == 4)
        {
            // The level is the text after the first ':' in info; for "lv:5" it is "5". Info
            // without a ':' would throw here.
            string level = ldh.info.Split(':')[1];
            info = this.normalC + desc + this.lightC +level + this.normalC+"级";
        }
        else
        {
             // Every type other than 4, including unknown ones with an empty description, reads
             // helpAward[0], so the award list must not be empty.
             info = this.normalC+ name + this.lightC + ldhe.helpedPlayerName + this.normalC + desc + this.lightC + ldhe.helpAward[0].num + this.normalC + type1;
        }


        label_desc.text = info;
        DbUtil.LoadResourceTexture(texturePath + ldh.eventType, delegate(Texture2D t)
        {
            texture_icon.mainTexture = t;
        });
        label_time.text = GameTool.GetTimeStr(ldhe.logTime);

    }

    public void InitVisit(LogDollHouseEventInfo ldh)
    {
        type = 1;
        ldhe = ldh;
        string name = "玩家";
        string desc=string.Empty;
        // Type 1 reports gold coins; type 2 switches the unit to friendship medals.
        string type1 = "金币";
        type = ldhe.eventType;

        switch (type)
        {
            case 1:
                desc = "帮你打扫房间成功,你获得";
                break;
            case 2:
                desc = "帮你维修家私成功,你获得";
                type1 = "友情勋章";
                break;
            case 3:
                desc = "帮你摇钱树浇水成功，摇钱树提高了经验值!!!";
                break;
            case 4:
                desc = "帮你摇钱树浇水且升级成功!!!";
                break;
        }
        string info = string.Empty;
        // Watering events (3 and 4) have no amount; all other types read helpedAward[0].
        if (type == 4 || type == 3)
        {
             info =this.normalC+ name +this.lightC+ ldhe.helpPlayerName + this.normalC+desc;
        }
        else
        {
             info =this.normalC+ name +this.lightC+ ldhe.helpPlayerName + this.normalC+desc  + this.lightC+ldhe.helpedAward[0].num + this.normalC+type1;
        }


        label_desc.text = info;
        DbUtil.LoadResourceTexture(texturePath + ldh.eventType, delegate(Texture2D t)
        {
            texture_icon.mainTexture = t;
        });
        label_time.text = GameTool.GetTimeStr(ldhe.logTime);


       
    }
}
