/*
 * Fills a list item's title and coin labels from a TinyDollHouseTreeInfo, then loads its icon
 * through a callback.
 */
using UnityEngine;

public class TreeItem : MonoBehaviour
{
    public UILabel label_title;
    public UILabel label_coin;
    public UITexture texture_icon;
    public void Init(TinyDollHouseTreeInfo dh)
    {
        this.label_title.text = "摇钱树Lv" + dh.level;
        this.label_coin.text = dh.gold + "";

        // The path joins texturePath, "tree" and modelId; the icon is set in the callback, not
        // directly by Init.
        DbUtil.LoadResourceTexture(MangeDollHouse.texturePath + "tree" + dh.modelId, (Texture2D t) => 
        {
           this.texture_icon.mainTexture = t;
        });

    }
}
