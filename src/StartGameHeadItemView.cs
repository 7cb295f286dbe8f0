/*
 * One selectable head picture. InitView stores the callback and id, uses the sprite named picture_
 * plus the id and sets the selection mark, changeState swaps the selected and unselected sprites,
 * and ClickItem reports the id back.
 */
using UnityEngine;
using System;

public class StartGameHeadItemView : MonoBehaviour {

    public UISprite spImage;
    public UISprite spSelect;
    public UISprite spNotSelect;

    Action<int> back;
    int id;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitView(Action<int> back, int id, bool isSelect)
    {
        this.back = back;
        this.id = id;
        this.spImage.spriteName = "picture_" + id;

        spSelect.gameObject.SetActive(isSelect);
    }


    public void changeState(bool isSelect)
    {
        if (isSelect)
        {
            spNotSelect.gameObject.SetActive(false);
            spSelect.gameObject.SetActive(true);
        }
        else
        {
            spNotSelect.gameObject.SetActive(true);
            spSelect.gameObject.SetActive(false);
        }
    }

    void ClickItem()
    {
        back(id);
    }
}
