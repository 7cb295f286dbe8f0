/*
 * Fills one UI cell. The string Init sets the label and picks the sprite by Key. The id Init looks
 * the entry up with Global.GetHouseItem, loads its icon texture and routes clicks to the given
 * callback.
 */
using UnityEngine;
using System;
using DG.Tweening;
using LitJson;

public class DollItem : MonoBehaviour {
    public UILabel      label_name;
    public UITexture    texture_icon;
    public UISprite     sprite_icon;
    public UILabel      label_cnt;   
    public GameObject   shadowObj;

    public string       Key;
    public int          id;
	private string 		path = "Icos/Props/";
    public void Init(string str)
    {
        label_name.text = str;
        sprite_icon.spriteName = Key;

    }

    public void Init(int itemId, UIEventListener.VoidDelegate callback,bool  state =false)
    {
        HouseItem   houseItem =  Global.GetHouseItem(itemId);
        label_name.text = houseItem.name;

        // Key must be set before this call. When it is "doll", path changes for this instance and
        // keeps that value for later calls.
        if(Key.Equals("doll"))
        {
            path = "Icos/BigHeadIco/";
        }

        id =  itemId;
        texture_icon.mainTextureLater =path + itemId;
        UIEventListener.Get(gameObject).onClick =  callback;
        // With state true the click parameter is the bare id. Otherwise it is "Key;id", for
        // example "doll;12", so the callback can tell which list the cell came from.
        if(state)
        {
            UIEventListener.Get(gameObject).parameter = id;
        }else
        {
            UIEventListener.Get(gameObject).parameter = Key.ToString() +";"+id;
        }

        shadowObj.SetActive(state);
    }
}
