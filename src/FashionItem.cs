/*
 * A fashion entry that shows its already-selected sprite at Start when roldId equals
 * fashionRoldId.
 */
using UnityEngine;

public class FashionItem : MonoBehaviour
{
    public UIButton confirmBtn;

    public int fashionId;
    public int roldId;
    public int fashionRoldId;

    public Fashion fashion;
    public UISprite isReadlySelectObj;

    void Start()
    {
        if (roldId == fashionRoldId)
        {
            isReadlySelectObj.gameObject.SetActive(true);
        }
    }
    public void FashionBtnOnClick()
    {
    }
}
