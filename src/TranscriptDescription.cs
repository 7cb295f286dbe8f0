/*
 * Gate summary view with text labels, three star sprites and six equipment slots; the return
 * handler goes back through ClickBack.
 */
using UnityEngine;
using System.Collections.Generic;
//副本简介
public class TranscriptDescription : BaseView
{
    UILabel battlNumLabel;//怪物战斗力
    UILabel descriptionNameLabel;//副本简介标签
    UILabel expNumlLabel;//怪物经验数
    UILabel goldNumLabel;//怪物金币数
    UILabel transcriptLabel;//副本名字

    UISprite star1;//星级1
    UISprite star2;//星级2
    UISprite star3;//星级3

    UISprite equipment1;//装备1
    UISprite equipment2;//装备2
    UISprite equipment3;//装备3
    UISprite equipment4;//装备4
    UISprite equipment5;//装备5
    UISprite equipment6;//装备6

    UILabel equipment1Label;//装备物品1
    UILabel equipment2Label;//装备物品2
    UILabel equipment3Label;//装备物品3
    UILabel equipment4Label;//装备物品4
    UILabel equipment5Label;//装备物品5
    UILabel equipment6Label;//装备物品6

    /// <summary>
    /// Each pass overwrites the same labels. After the loop they hold the last gate's prefixed
    /// description and name, and all six equipment labels show the num of that gate's last normal
    /// item.
    /// </summary>
    private void ShowGateInfo(List<GateDefine> gamDefines)
    {
        for (int i = 0; i < XmlSysConfig.GateDefine.Count; i++)
        {

            descriptionNameLabel.text = "副本简介：" + XmlSysConfig.GateDefine[i].description;
            transcriptLabel.text = "副本名：" + XmlSysConfig.GateDefine[i].name;
            for (int j = 0; j < XmlSysConfig.GateDefine[i].normal.itemList.Count; j++)
            {
                equipment1Label.text = XmlSysConfig.GateDefine[i].normal.itemList[j].num.ToString();
                equipment2Label.text = XmlSysConfig.GateDefine[i].normal.itemList[j].num.ToString();
                equipment3Label.text = XmlSysConfig.GateDefine[i].normal.itemList[j].num.ToString();
                equipment4Label.text = XmlSysConfig.GateDefine[i].normal.itemList[j].num.ToString();
                equipment5Label.text = XmlSysConfig.GateDefine[i].normal.itemList[j].num.ToString();
                equipment6Label.text = XmlSysConfig.GateDefine[i].normal.itemList[j].num.ToString();
            }

        }

    }
    public void OnReturnClick()
    {
        ClickBack();
    }
}
