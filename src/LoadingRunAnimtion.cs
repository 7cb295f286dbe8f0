/*
 * Flip-book loading animation. Each enable alternates between two sprites, loads an atlas prefab
 * from a fixed path and shows its sprites in turn, advancing one frame every fifth FixedUpdate.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class LoadingRunAnimtion : MonoBehaviour
{
    private List<UISpriteData> animtionList;
    public UISprite sprite1;
    public UISprite sprite2;

    public UILabel lb;

    int index;
    UISprite sprite;
    static bool b = false;

	// Use this for initialization
	void Start ()
    {
	}

    void OnEnable()
    {
        // The toggle is static, so consecutive enables across all instances switch sprites. Only
        // the chosen sprite is active.
        b = !b;
        sprite = b ? sprite1 : sprite2;
        string path = "LoadingAnim/3";

        index = 0;
        GameObject txt = GameTool.Load(path, typeof(GameObject)) as GameObject;
        sprite.atlas = txt.GetComponent<UIAtlas>();
        sprite.spriteName = sprite.atlas.spriteList[0].name;
        animtionList = sprite.atlas.spriteList;
        sprite1.gameObject.SetActive(b);
        sprite2.gameObject.SetActive(!b);
        UpdateAnimtion();
    }

    void UpdateAnimtion()
    {
        // Wraps to the first sprite after the last one.
        if (index >= animtionList.Count)
        {
            index = 0;
        }
        sprite.spriteName = animtionList[index].name;
        index++;
    }

    int counter = 0;
	// Update is called once per frame
	void FixedUpdate ()
    {
        counter++;
        // At Unity's default 0.02 s fixed step, this advances one frame every 0.1 s.
        if (counter % 5 == 0)
        {
            UpdateAnimtion();
        }
	}

}
