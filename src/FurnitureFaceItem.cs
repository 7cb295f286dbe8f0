/*
 * Fills one row of the face-value panel, either for a furniture suit or for a single owned piece
 * of furniture. Both Init overloads check placement through IsJoinHouse, so dollhouseList must be
 * assigned first, and idList too before Init(SuitConf). Suit rows clone the item template into
 * grid once per member id. Single-item rows configure the item template itself. Clicks open goods
 * details or the single-furniture window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FurnitureFaceItem : MonoBehaviour
{
    public UILabel label_name;
    public UILabel label_addFace;

    public UILabel label_level;
    public GameObject obj_putDown;


    public GameObject obj_active;

	public FurnitureItem furnitureItem;


	public GameObject grid;
	public GameObject item;

	public List<int> idList;
	public List<DollHouseItem> dollhouseList;
	public int level;
	public ItemBase itemBase;

    public void Init(SuitConf suitConf)
    {
        // A null config leaves the row blank, although the caller has already added it to the
        // grid.
        if (suitConf != null)
        {
            label_name.text = suitConf.name;
            label_addFace.text = "颜值+" + suitConf.face;

			bool isActive=true;
			foreach(int id in idList)
			{
				GameObject go=NGUITools.AddChild(grid,item);
				go.SetActive(true);
				// itemBase is overwritten on every pass, so after the loop it holds the last
				// member found. An id with no ItemBase still gets a cell but does not affect
				// isActive.
				itemBase=Global.GetItemBaseById(id);
				if(itemBase!=null)
				{
				    FurnitureItem furniture=go.GetComponent<FurnitureItem>();
				    furniture.SetFrameBG(itemBase);
				    bool isJoinHouse=IsJoinHouse(id);
				    furniture.obj_mask.SetActive(!isJoinHouse);
				    // isActive stays true only if every member found is placed. For example, with
				    // three members of which two are placed, one cell is masked and obj_active is
				    // hidden.
				    isActive=!isJoinHouse?false:isActive;
			        UIEventListener.Get(furniture.gameObject).onClick=GlobalManager.instance.goodsDetailsGotController.ShowDetails;
		            // The clicked member's id travels as the listener parameter for ShowDetails.
		            UIEventListener.Get(furniture.gameObject).parameter=id;

				}

			}
		 obj_active.SetActive(isActive);
           
        }
    }

    public void Init(DollHouseItem houseItem)
    {
        itemBase = Global.GetItemBaseById(houseItem.itemId);
        if (itemBase != null)
        {
            label_name.text = itemBase.name;
            label_level.text = houseItem.level.ToString();
            level = houseItem.level;
            label_addFace.text = (GameTool.GetFurnitureFace(itemBase.id, level)).ToString();
            obj_putDown.SetActive(IsJoinHouse(houseItem.itemId));
            // Here the template object is configured directly rather than cloned.
            FurnitureItem furnitureItem = item.GetComponent<FurnitureItem>();
            furnitureItem.SetFrameBG(itemBase);

            UIEventListener.Get(furnitureItem.gameObject).onClick = OnClickDetailInfo;
        }
    }

    bool IsJoinHouse(int id)
    {
        // Any entry with a matching itemId counts as placed, including slot-only entries created
        // by the view.
        DollHouseItem item = dollhouseList.Where(a => a.itemId == id).FirstOrDefault();
        return item==null?false:true;
    }

    int GetFaceByItembaseQuality(string key)
    {

        // Returns -1 when the key is missing, 0 when the entry is null, and the entry's price
        // otherwise.
        if (!XmlSysConfig.FuncMall.ContainsKey(key))
        {
            return -1;
        }
        FuncMall mall = XmlSysConfig.FuncMall[key];
        if (mall == null)
        {
            return 0;
        }
        return mall.price;
    }

    void OnClickDetailInfo(GameObject go)
    { 
        SingleFurnitureInfoController info=new SingleFurnitureInfoController();
        info.level=level;
        info.itemBase=itemBase;
        info.dollhouseList=dollhouseList;
        UIManager.instance.NextMoudleForNewWin(info);
    }
}
