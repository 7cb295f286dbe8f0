/*
 * Lets a furniture entry be dragged out of the NGUI list and dropped onto the current floor of the
 * doll house. StartDragging follows the base clone-on-drag path and also passes item to the clone,
 * so the clone's release handler knows what to build. OnDragDropRelease casts a ray from the main
 * camera through the pointer against the dollHouse layer. On a floor of view.currHouseFloor it
 * loads the model for item.itemId and adds the component that matches the item's config category.
 * The new object then becomes the floor's selected item and is added to its list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class UIFitmentDray : UIDragDropItem {

    public DollHouseView view;
    public DollHouseItem item;
    public GameObject obj_roleParetn;

    protected override void StartDragging()
    {
        // Nothing starts when the item is not interactable or a drag is already running.
        if (interactable)
        {
            if (!mDragging)
            {
                if (cloneOnDrag)
                {
                    // The original stops counting as pressed; the touch is moved to the clone
                    // below.
                    mPressed = false;
                    GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
                    clone.transform.localPosition = transform.localPosition;
                    clone.transform.localRotation = transform.localRotation;
                    clone.transform.localScale = transform.localScale;
                    {
                        UIButtonColor bc = clone.GetComponent<UIButtonColor>();
                        // The clone takes the original's default button color.
                        if (bc != null) bc.defaultColor = GetComponent<UIButtonColor>().defaultColor;
                    }
                    // Perform the drag and drop operation on the clone
                    if (mTouch != null && mTouch.pressed == gameObject)
                    {
                        mTouch.current = clone;
                        mTouch.pressed = clone;
                        mTouch.dragged = clone;
                        mTouch.last = clone;
                    }

                    UIDragDropItem drag = clone.GetComponent<UIDragDropItem>();
                    drag.mTouch = mTouch;
                    drag.mPressed = true;
                    drag.mDragging = true;
                    // Start and then OnDragDropStart set the clone up as if it had begun the drag
                    // itself.
                    drag.Start();
                    drag.OnDragDropStart();
                    (drag as UIFitmentDray).item = this.item; 
                    // Keeps UICamera.currentTouch set before this item drops its own touch
                    // reference.
                    if (UICamera.currentTouch == null) UICamera.currentTouch = mTouch;
                    mTouch = null;
                    // Releases press and hover on the original so it does not stay highlighted.
                    UICamera.Notify(gameObject, "OnPress", false);
                    UICamera.Notify(gameObject, "OnHover", false);
                }
                else
                {
                    mDragging = true;
                    OnDragDropStart();
                }
            }

        }
    }
    protected override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
    }
    protected override void OnDragDropRelease(GameObject surface)
    {
        //被点中的地面
        base.OnDragDropRelease(surface);
        Debug.Log(" surface  " + surface);
        // A null surface means the drop landed on no UI surface, and nothing is placed.
        if (surface != null)
        {
            Vector3 v = Input.mousePosition;
            // ScreenToWorldPoint needs a depth; a depth of 1 gives a point on the pointer's view
            // ray, and the ray runs from the camera through that point.
            v.z = 1;
            v = Camera.main.ScreenToWorldPoint(v);
            Vector3 dir = v - Camera.main.transform.position;
            Ray ray = new Ray(Camera.main.transform.position, dir * 9999);
            RaycastHit info;
            // Only colliders on the dollHouse layer count, up to 99999 units away.
            if (Physics.Raycast(ray, out info, 99999,1<<LayerMask.NameToLayer("dollHouse")))
            {
                //1.判断是不是地面
                if (info.transform.CompareTag("floor"))
                {
                    //2.判断触碰点相同层
                    if (info.transform.parent.parent.GetComponent<DollHouseFloor>() == view.currHouseFloor)
                    {
                        view.currHouseFloor.UnSelect();
                        if (this.item != null)
                        {
                            //4.判断XML中有么有改ID
                            HouseItem hitem = XmlSysConfig.houseItem.Where(a => a.id == item.itemId).FirstOrDefault();
                            if (hitem != null)
                            {

                                // Ids above 1000 load from DollHouse/. Smaller ids load from
                                // UIPrefab/DollHouse/ and are then replaced by the character model
                                // M plus the id. An id of exactly 1000 keeps the UIPrefab path.
                                string path = item.itemId>1000?"DollHouse/":"UIPrefab/DollHouse/";
                                GameObject prefab = GameTool.LoadPrefabByPath(path+item.itemId);
                                if (item.itemId < 1000) prefab = GameTool.LoadPrefabByPath("GamePrefab/CharactorModel/M" + item.itemId);
                                if(prefab==null)
                                {
                                    Debug.Log("本地没有此物体的模型 "+item.itemId);
                                    return;  
                                }
                                if (item.itemId < 1000)
                                {
                                    // Characters are wrapped in RoleModle_Parent, named by their
                                    // id and scaled by 3.
                                    GameObject roleParent = GameObject.Instantiate(GameTool.LoadPrefabByPath(path + "RoleModle_Parent"));
                                    GameObject role = GameObject.Instantiate(prefab);
                                    role.transform.parent = roleParent.transform;
                                    role.name = item.itemId.ToString();
                                    role.transform.localScale = new Vector3(3, 3, 3);
                                    prefab = roleParent;
                                    GameObject.Destroy(roleParent);
                                }
                                GameObject go = GameObject.Instantiate(prefab);
                                go.name = item.itemId+"";
                                // The world position is the ray hit point, and parenting to the
                                // floor afterwards keeps that world position.
                                go.transform.position = info.point;
                                go.transform.parent = view.currHouseFloor.transform;
                                DollObjectItem di = null;
                                // Category 5 becomes a WallItem, category 7 a CarpetItem, and any
                                // other category a FitmentItem.
                                if (hitem.category == 5)
                                {
                                    di = go.AddComponent<WallItem>();
                                }
                                else if (hitem.category == 7)
                                {
                                    di = go.AddComponent<CarpetItem>();
                                }
                                else
                                {
                                    di = go.AddComponent<FitmentItem>();
                                    FitmentItem fi = di.GetComponent<FitmentItem>();
                                    // Categories 1 and 2 get isPlace false; every other fitment
                                    // category gets true.
                                    if (hitem.category == 1 || hitem.category == 2)
                                    {
                                        fi.isPlace = false;
                                    }
                                    else
                                    {
                                        fi.isPlace = true;
                                    }
                                    fi.category = hitem.category;
                                    if (hitem.slot > 0)//设置有卡槽的物品已经摆放
                                    {
                                        fi.isPlaced = true;
                                    }
                                }
                                // New data is built only when the component has none: x and y are
                                // the floor-local coordinates truncated to int, z is fixed at 1,
                                // and the slot list starts empty.
                                if (di.itemData == null)
                                {
                                    di.itemData = new DollHouseItem();
                                    di.itemData.itemId = item.itemId;
                                    di.itemData.slotInfo = new List<int>();
                                    Vector3 pos = go.transform.localPosition;
                                    di.itemData.x = (int)pos.x;
                                    di.itemData.y = (int)pos.y;
                                    di.itemData.z = 1;
                                }
                                // The new object becomes the floor's selected item and is added to
                                // its itemList before the house UI visibility is switched.
                                di.belongFloor = view.currHouseFloor;
                                di.selected = true;
                                di.Init(true);
                                view.currHouseFloor.currSelect = di;
                                view.currHouseFloor.itemList.Add(di);
                                DollHouseView.SetUIVisibleState(false, true);
                            }
                            else
                            {
                                Debug.Log("本地配置没有些物体");
                            }
                        }
                    }
                }
            }
        }
    }
}
