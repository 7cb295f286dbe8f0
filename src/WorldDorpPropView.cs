/*
 * World drop list. It builds one icon per dropList entry, and a long press shows an info tip with
 * the item's icon, name and description. NGUI press callbacks set the press state and the icon's
 * list index. While the press is held, LateUpdate counts frames and, past 30, places and fills the
 * tip once.
 */
using UnityEngine;
using System.Linq;
//世界掉落物品

public class WorldDorpPropView : EasyBaseView<WorldDorpPropController>
{
    public GameObject grid;
    public GameObject item;

    public GameObject commTips;

    bool isOnPress = false;

    int index;

    ItemBase itemBase;

    int time = 1;

    Vector3 tipsPos = Vector3.zero;

    public override void InitView()
    {
        // One tip instance per InitView, at half scale and hidden until needed.
        commTips = Object.Instantiate(GameTool.LoadPrefabByPath("UIPrefab/Common/PropInfoShow")) as GameObject;
        commTips.transform.parent = this.transform;
        commTips.transform.localScale = Vector3.one / 2;
        commTips.transform.localPosition = Vector3.zero;
        commTips.SetActive(false);

        InitWorldData();
    }

    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("pos" + Input.mousePosition);
        }

        if (isOnPress)
        {
            Vector3 pos = (Vector3)Input.mousePosition;

            time++;

            // time restarts at 1 whenever nothing is pressed, so the tip fires after 30 held
            // frames. Clearing isOnPress makes it fire only once per press.
            if (time > 30)
            {
                tipsPos = (Vector3)Input.mousePosition;
                isOnPress = false;
                UpDateCommmTipsPostion();
            }
        }
        else
        {
            time = 1;
        }
    }

    private void InitWorldData()
    {
        GameTool.DeleteGridChild(grid);

        int i = 0;
        foreach(var worldItme in GetController().dropList)
        {
            GameObject obj = NGUITools.AddChild(grid, item);
            obj.SetActive(true);
            obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = worldItme.itemId.ToString();
            UIEventListener.Get(obj).onPress = OnPressItem;
            // Stores the list index that later picks the dropList entry.
            UIEventListener.Get(obj).parameter = i;

            i++;
        }
    }

    public void OnPressItem(GameObject go, bool state)
    {
        isOnPress = state;
        index = System.Convert.ToInt32(UIEventListener.Get(go).parameter);
    }

    void UpDateCommmTipsPostion()
    {
        if (commTips != null)
        {
            // Takes the first ItemBase with the matching id; with no match the tip stays as it
            // was.
            itemBase = XmlSysConfig.ItemList.Where(a => a.id == GetController().dropList[index].itemId).FirstOrDefault();

            if (itemBase != null)
            {
                // mousePosition is in screen pixels but is used as a local position: x moves 280
                // left and y is fixed at 40, e.g. (500, 300) gives (220, 40).
                tipsPos.x -= 280;
                tipsPos.y = 40;

                commTips.transform.localPosition = tipsPos;

                Debug.LogError("tipPos " + tipsPos);

                commTips.transform.FindChild("icon").GetComponent<UISprite>().spriteName = GetController().dropList[index].itemId.ToString();
                commTips.transform.FindChild("Label_name").GetComponent<UILabel>().text = itemBase.name;
                commTips.transform.FindChild("Label_desc").GetComponent<UILabel>().text = itemBase.info;

                commTips.SetActive(true);
            }
        }
    }
}
