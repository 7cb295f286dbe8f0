/*
 * Drives the doll-house scene screen. On InitView it copies the owner's or a visited friend's
 * house list into the shared MangeDollHouse manager, builds per-room wall and floor ids, and
 * spawns or reuses the house object. It also sets the main camera's CameraTouchMove and the
 * cleaning camera's RotateCramera to the same orbit. Each LateUpdate turns a press into a raycast
 * that switches a doll's pose, dispatches sweep, mail, tree or watering actions by tag, or starts
 * a one-finger pan that moves both camera targets together. Newbie-guide progress lives in static
 * flags that the press and release handlers read to show gesture hints and advance the guide. The
 * rest toggles the friend panel, opens other screens, and runs coroutine timers for the money-tree
 * countdown and red points.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine;

public class MainDollHouseView : EasyBaseView<MainDollHouseController>
{
    /// <summary>
    /// Set in InitView after the wall and floor data is built. LoadHouseData reads the controller
    /// through it, so it refers to the most recently initialised view.
    /// </summary>
    public static MainDollHouseView Instance;
    /// <summary>
    /// Comes from the spawned house root, or is the one the controller kept when the screen is
    /// re-entered. Once set, LateUpdate calls HideWall on its floor every frame.
    /// </summary>
    public DollHouseInfo dollHouseInfo;
    /// <summary>
    /// Read by GuiderMouseUp. While the scale or rotate step is open, a release advances the guide
    /// only once the matching flag is true.
    /// </summary>
    public static bool IsGuiderScale;
    public static bool IsGuiderRotate;

    private ReqDollHouse reqDollHouse = new ReqDollHouse();
    public List<GameObject> gestureList;    //0-move,1-scale,2-Rotate
    public DollHouseFloor curFloor;
    /// <summary>
    /// Shown when the guide starts in Guider and hidden again by GuiderComplete.
    /// </summary>
    public GameObject GuiderBoxlider;

    public GameObject button_upgrade;

    public UILabel label_loliCnt;
    public UILabel label_furnitureCnt;
    public UILabel label_helpCnt;

    public GameObject helpObj;

    public GameObject nameGameObject;
    public UILabel label_houseName;

    public UITexture textureGameObject;

    public UIButton button_Cards;

    public GameObject tmpDemo;

    private CameraTouchMove tmpCtm;

    /// <summary>
    /// Static, so a house spawned under one view instance is destroyed by the next one before
    /// GetAllHouseData instantiates a fresh copy.
    /// </summary>
    private static GameObject dollHouse;
    private CameraTouchMove ctm;
    private RotateCramera rc;
    private Vector3 lookPoint;
    /// <summary>
    /// Camera target position captured at each press. GuiderMouseUp measures the move step against
    /// it.
    /// </summary>
    private Vector3 targetPos;
    private bool moveCamera;
    public static bool isUpdate;
    /// <summary>
    /// True from a press on ground, or on a fitment numbered above 900, until release or a second
    /// touch. Only then does a held press pan the camera.
    /// </summary>
    private bool isMoveDollHouse;
    private Vector3 hitPos;
    private Vector3 housePos;
    /// <summary>
    /// Target local position and pointer position at press time. The pan offset is always computed
    /// from these, not accumulated frame by frame.
    /// </summary>
    private Vector3 cameraPos;
    private Vector3 lastHousPos;
    public bool isTwoTouch;
    public bool isFingerMove;
    public UILabel label_last;
    public UILabel label_now;
    private bool isBound;
    private Vector3 mousePos;
    private Vector3 tempPos;

    public UIScrollView scrollView_friend;
    public GameObject grid_friend;
    public GameObject item_friend;
    public GameObject item_my;
    public Transform friendTrans;
    public GameObject obj_mask;
    public UISprite sprite_edit;
    public UISprite sprite_arrow;
    public List<PlayerFriendInfo> friendList;
    private long tmpEventId;
    public bool isGuider;
    /// <summary>
    /// Collection sets grouped by groupId, filled for groups 1 to 6 by ClassfiyHouset and handed to
    /// the card screen.
    /// </summary>
    public Dictionary<int, List<HouseSet>> tHouseSet;

    /// <summary>
    /// Set once when the view object is created. OnClickChat ignores presses until more than a
    /// second has passed since then.
    /// </summary>
    private DateTime laterActive = DateTime.Now;
    /// <summary>
    /// Lets the first release during the guide pass without running the step check.
    /// </summary>
    public bool firstTouchUp = true;

    void Awake()
    {
        // Click effects are switched off for this scene. BackToMainUI turns them back on.
        ClickEffect.effectEnable = false;
    }

    void Start()
    {
        GameTool.SetCarmeraX(Camera.main, true, 25f);
        GameTool.GravityTop(tmpDemo.transform, 2f);
    }

    public override void InitView()
    {
        // Must run before GetDollHouseData, since it sets MangeDollHouse.addressId and the house
        // list that camera setup and house building read.
        GetWallOrFloorData();
        UIManager.NowTime("MainDollHouseView start");

        Instance = this;

        GetDollHouseData();
        GetController().targerPos = CameraTouchMove.Instance.target.position;
        UIEventListener.Get(obj_mask).onClick = MoveFriendPanel;

        // For one's own house the logged-in player's id is always used. Otherwise the id already
        // placed on the controller is kept, and later requests go out with it.
        GetController().playerId = GetController().isMyself ? UserInstance.UserData.playerId : GetController().playerId;
        Guider();

        GotoSuit();

        SetHouseName();

        ClassfiyHouset();

        // Runs after Guider so isGuider is known, because sweep and tree data are not requested
        // while the guide is active.
        RequestSweepAllData();

        StartCoroutine(SetRedPoint());
    }

    public void SetHouseName()
    {
        // Own house gives an empty name, which hides the name object. The label text is still
        // written with the suffix.
        string str = GetController().isMyself ? string.Empty : GetController().friend.name;

        bool isShow = str.Equals(string.Empty) ? false : true;
        nameGameObject.SetActive(isShow);
        label_houseName.text = str + "的娃娃屋";
    }
    public void GetWallOrFloorData()
    {
        // Order matters: GetSingleRoomFloorAndWallId reads the addressId and the manager house
        // list that InitDollHouseListData fills.
        InitDollHouseListData();
        GetSingleRoomFloorAndWallId();
    }

    public void InitDollHouseListData()
    {
        // Index 0 must exist, because the first house's address id decides the wall material, room
        // count and camera preset.
        List<DollHouse> tempDollHouseList = GetController().isMyself ? UserInstance.instance.playerExtra.dollHouseList : GetController().dollhouseList;
        MangeDollHouse.addressId = tempDollHouseList[0].addressId;                                                      //地址id

        sprite_edit.spriteName = GetController().isMyself ? "decorate" : "go home";

        if (MangeDollHouse.Instance.wallAfloorList == null)
            MangeDollHouse.Instance.wallAfloorList = new List<Material>();
        // After the loads below, index 0 holds the wall material for this address and index 1 the
        // floor material.
        MangeDollHouse.Instance.wallAfloorList.Clear();                                                   //分层材质球

        var lobby_wall = GameTool.LoadMaterial(MangeDollHouse.path + "wall" + MangeDollHouse.addressId);
        MangeDollHouse.Instance.wallAfloorList.Add(lobby_wall);

        lobby_wall = GameTool.LoadMaterial(MangeDollHouse.path + "floor");
        MangeDollHouse.Instance.wallAfloorList.Add(lobby_wall);

        // Upgrade is hidden when the player's own first house already has address 3, or when
        // visiting another player's house.
        if (UserInstance.instance.playerExtra.dollHouseList[0].addressId == 3 || !GetController().isMyself)
        {
            button_upgrade.SetActive(false);
        }

        if (MangeDollHouse.Instance.dollHouseList == null)
            MangeDollHouse.Instance.dollHouseList = new List<DollHouse>();
        // Entries are copied into the manager's own list, and the source list is not modified.
        MangeDollHouse.Instance.dollHouseList.Clear();

        for (int i = 0; i < tempDollHouseList.Count; i++)                                                      //获取娃娃屋数据
        {
            MangeDollHouse.Instance.dollHouseList.Add(tempDollHouseList[i]);
        }
        helpObj.SetActive(!GetController().isMyself);
    }

    public override void InitData()
    {
        Guider();                                        //引导数据初始化
    }

    #region 引导
    /// <summary>
    /// Only the own house runs the guide. Sub-guide 10 is checked, and if NewbieGuideView opens,
    /// its instance is cleared and pointed back at this view. InitView and InitData both call this.
    /// </summary>
    public void Guider()
    {
        if (GetController().isMyself)
        {
            UserInstance.CheckSubGuide(10);                 //引导状态,10
            isGuider = NewbieGuideView.Open();
            if (isGuider)                                   //引导中
            {
                NewbieGuideView.Instance.ClearInstance();
                NewbieGuideView.Instance.mainDollHouseView = this;
                GuiderBoxlider.SetActive(true);             //引导已经开启
            }
        }
    }
    #endregion

    #region 初始化家具放置数,和所有家具购买放置数


    /// <summary>
    /// Stores both counts on the manager, then shows each as count/limit from the config entry
    /// whose addressId matches. With no match the labels stay unchanged. Example: 20 placed items
    /// with itemNumber 20 shows 20/20 in red; 19 shows 19/20 in black.
    /// </summary>
    public void InitPlaceUpFurnitueCnt(int lolicCnt, int otherCnt)
    {
        MangeDollHouse.Instance.loliCnt = lolicCnt;
        MangeDollHouse.Instance.otherCnt = otherCnt;

        HouseAddressConfig limitConfig = XmlSysConfig.houseAddressConfig.Where(a => a.addressId == MangeDollHouse.addressId).FirstOrDefault();//家具数量限制
        if (limitConfig == null)
            return;

        var fColor = otherCnt >= limitConfig.itemNumber ? new Color32(255, 0, 0, 255) : new Color32(0, 0, 0, 255);
        label_furnitureCnt.text = otherCnt + "/" + limitConfig.itemNumber;
        label_furnitureCnt.color = fColor;

        label_loliCnt.text = lolicCnt + "/" + limitConfig.roleNumber;
        fColor = lolicCnt >= limitConfig.roleNumber ? new Color32(255, 0, 0, 255) : new Color32(0, 0, 0, 255);
        label_loliCnt.color = fColor;
    }

    #endregion

    #region 获取单个房间的地图和墙数据
    /// <summary>
    /// Builds RoomWallAFloorTex as room number 1..N mapped to a two-slot list [wall item id, floor
    /// item id], both starting at 0. Every item of every house is then scanned: config category 6
    /// writes slot 0 and category 9 writes slot 1. A later item of the same category in the same
    /// room overwrites an earlier one. Items missing from config are skipped, and a houseId outside
    /// 1..N shows a toast instead.
    /// </summary>
    public void GetSingleRoomFloorAndWallId()
    {
        var Cnt = GetRoomCnt();

        // Cleared first so the Add calls below do not hit existing keys on a repeat call.
        MangeDollHouse.Instance.RoomWallAFloorTex.Clear();

        for (int i = 1; i <= Cnt; i++)
        {
            MangeDollHouse.Instance.RoomWallAFloorTex.Add(i, new List<int>());
            MangeDollHouse.Instance.RoomWallAFloorTex[i].Add(0);
            MangeDollHouse.Instance.RoomWallAFloorTex[i].Add(0);
        }


        foreach (DollHouse info in MangeDollHouse.Instance.dollHouseList)
        {
            foreach (DollHouseItem item in info.items)
            {
                var house = XmlSysConfig.houseItem.Find(a => a.id == item.itemId);
                if (house != null)
                {
                    switch (house.category)
                    {
                        case 6:       //墙

                            if (MangeDollHouse.Instance.RoomWallAFloorTex.ContainsKey(info.houseId))
                            {
                                MangeDollHouse.Instance.RoomWallAFloorTex[info.houseId][0] = item.itemId;
                            }
                            else
                            {
                                GlobalManager._instance.msgToastController.Show("(wall)ground is" + MangeDollHouse.addressId + " room is" + info.houseId + " is Exception");
                            }

                            break;

                        case 9:       //ground

                            if (MangeDollHouse.Instance.RoomWallAFloorTex.ContainsKey(info.houseId))
                            {
                                MangeDollHouse.Instance.RoomWallAFloorTex[info.houseId][1] = item.itemId;
                            }
                            else
                            {
                                GlobalManager._instance.msgToastController.Show("(floor)ground is" + MangeDollHouse.addressId + " room is" + info.houseId + " is Exception");
                            }

                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Address 1 has one room, address 2 has three, and any address above 2 has four. An address of
    /// 0 or below also gets one.
    /// </summary>
    static int GetRoomCnt()
    {
        int tmpNum = 1;
        if (MangeDollHouse.addressId > 1)
        {
            if (MangeDollHouse.addressId == 2)
            {
                tmpNum = 3;
            }
            else
            {
                tmpNum = 4;
            }
        }

        return tmpNum;
    }

    #endregion

    #region 获取娃娃屋数据及展示

    /// <summary>
    /// 获取单个娃娃屋数据
    /// </summary>
    public void GetDollHouseData()
    {
        LoadingManager.instance.XMove(0.5f);

        // A controller still holding house info means the screen is being re-entered, so the
        // existing house is reused and refreshed instead of rebuilt.
        if (GetController().dollHouseInfo != null)                                      //返回或者发送表情
        {
            dollHouseInfo = GetController().dollHouseInfo;
            SetCamera(true);
            GetController().isBack = false;
            dollHouseInfo.isSaveSuccess = false;
            CameraTouchMove.Instance.isFirstStart = false;
            UpdatMainHouseData();
        }
        else
        {
            GetAllHouseData();
        }

    }

    /// <summary>
    /// 获取所有娃娃屋数据
    /// </summary>
    public void GetAllHouseData()
    {
        // With an empty list no house is built, but the loading finish is still started.
        List<DollHouse> list = MangeDollHouse.Instance.dollHouseList;
        LoadingManager.instance.XMove(0.75f);
        if (list.Count > 0)
        {
            // On a back navigation the kept house info is reused and UpdatMainHouseData is not
            // called.
            if (GetController().isBack && GetController().dollHouseInfo != null)
            {
                dollHouseInfo = GetController().dollHouseInfo;
                GetController().isBack = false;
                SetCamera(true);
            }
            else
            {
                // Destroying the previous root first leaves a single house object in the scene.
                if (dollHouse != null)
                {
                    GameObject.Destroy(dollHouse);
                }
                GameObject temp = GameTool.LoadPrefabByPath("DollHouse/DollHouseParent");                   //预制
                GameObject house = GameObject.Instantiate(temp) as GameObject;                              //实例化
                house.transform.localPosition = Vector3.zero;
                house.transform.localScale = Vector3.one;
                dollHouse = house;
                dollHouseInfo = house.GetComponent<DollHouseInfo>();
                GetController().dollHouseInfo = dollHouseInfo;
                SetCamera(true);

                UpdatMainHouseData();   
            }
        }
        StartCoroutine(LoadingManager.instance.FinishLoading(this));
    }

    public void UpdatMainHouseData()
    {
        MangeDollHouse.Instance.AddDollHouseByIndex(0.5f);
        StartCoroutine(LoadingManager.instance.FinishLoading(this));
    }

    /// <summary>
    /// Puts the main camera's CameraTouchMove and the manager's cameraLj RotateCramera on the same
    /// orbit: target at the preset for the address, angle x -227 and y 35, no vertical drag (ySpeed
    /// 0), pitch limited to ±50 and field of view 27. Start and maximum distance are 45 for address
    /// 1 and 65 otherwise, so main-camera zoom spans 15 to 45 or 15 to 65.
    /// </summary>
    public void SetCamera(bool state = false)
    {
        // One target preset per address, indexed by addressId - 1, so addressId must be 1 to 3
        // here.
        List<Vector3> posList = new List<Vector3>();
        posList.Add(new Vector3(-0.6567575f, 0f, -1.118214f));
        posList.Add(new Vector3(-2.057907f, 0f, -1.50637f));
        posList.Add(new Vector3(-2.642407f, 0f, -1.253179f));

        List<float> XList = new List<float>();
        XList.Add(28.5f);
        XList.Add(37.25f);
        XList.Add(46.75f);

        GameTool.SetCarmera(SweepManager.Ins.camera_lj, 1f, 960f, 540f);

        ctm = Camera.main.transform.GetComponent<CameraTouchMove>();
        MangeDollHouse.Instance.cameraLj.gameObject.SetActive(true);
        rc = MangeDollHouse.Instance.cameraLj.GetComponent<RotateCramera>();

        tmpCtm = ctm;
        ctm.enabled = true;
        rc.enabled = true;
        if (ctm != null)
        {
            float maxD = MangeDollHouse.addressId == 1 ? 45 : 65;
            Vector3 pos = posList[MangeDollHouse.addressId - 1];
            ctm.target.localPosition = pos;
            ctm.ReSet();
            ctm.distance = maxD;
            ctm.x = -227;
            ctm.y = 35;
            ctm.xSpeed = 100;
            ctm.ySpeed = 0;
            ctm.mSpeed = 10;
            ctm.minDistance = 15;
            ctm.maxDistance = maxD;
            ctm.maxDistance = maxD;
            ctm.yMaxLimit = 50;
            ctm.yMinLimit = -50;
            Camera.main.fieldOfView = 27;

            rc.target.localPosition = pos;
            rc.ReSet();
            rc.distance = maxD;
            rc.x = -227;
            rc.y = 35;
            rc.xSpeed = 100;
            rc.ySpeed = 0;
            rc.mSpeed = 10;
            rc.yMaxLimit = 50;
            rc.yMinLimit = -50;
            MangeDollHouse.Instance.cameraLj.fieldOfView = 27;
        }
    }

    #endregion

    /// <summary>
    /// Guide steps still open, in the order move, scale, rotate. GuiderMouseUp evaluates only the
    /// first open one per release, and LateUpdate pans only while GuiderMove is true.
    /// </summary>
    public static bool GuiderMove = true;
    public static bool GuiderScale = true;
    public static bool GuiderRotate = true;


    /// <summary>
    /// In the own house a server request goes out first and its callback opens the decorating
    /// screen. In a friend's house this goes back to the player's own house.
    /// </summary>
    public void OnClicEiditButton()
    {
        if (GetController().isMyself)
        {
            HearBeatForException();
        }
        else
        {
            GlobalManager._instance.GoToDollHouse(UserInstance.instance.playerExtra.dollHouseList, null, null, true);
        }
    }

    public void OnClickChat()
    {
        // Presses within the first second after the view object was created are ignored.
        var interval = DateTime.Now.Subtract(laterActive);
        if (interval.TotalSeconds > 1)
        {
            ChatController controller = new ChatController();
            controller.ShowView();
        }
    }

    //--减免砍树时间
    public void OnClickGetCoinButton()
    {
        // Acts only while the tree still has farm time left. The server is asked for the diamond
        // cost. With enough diamonds, a confirm dialog sends StopFarm with that cost and stores
        // the returned tree info; otherwise the charge panel is offered. A null reply from
        // StopFarm leaves the tree info unchanged.
        SweepManager Ins = SweepManager.Ins;

        if (Ins != null && Ins.dhTreeInfo != null && Ins.dhTreeInfo.farmLastTime > 0)
        {
            new ReqDollHouseEvent().GetStopFarmDiamondNum(cnt =>
            {
                if (UserInstance.UserData.diamond >= cnt)
                {
                    GlobalManager.instance.messageController.Show("减免时间", "是否花费" + cnt + "钻石,立即领取金币?", "确定", "取消"
                         , () =>
                         {
                             new ReqDollHouseEvent().StopFarm(dht =>
                             {
                                 if (dht == null) return;

                                 Debug.LogError("time is " + dht.farmLastTime);

                                 SweepManager.Ins.dhTreeInfo = dht;

                                 GlobalManager._instance.msgToastController.Show("减免CD时间成功,可以收获摇钱树!!!");
                             }, cnt);
                         }, null);
                }
                else
                {
                    GlobalManager.instance.messageController.Show("钻石不足", "Insufficient Dragon,go to recharge?", "确定", "取消"
                       , () =>
                       {
                           ChargeAndVIPController controller = new ChargeAndVIPController();
                           controller.gotoPanel =  ChargeAndVIPView.PanelType.CHARGE;
                           UIManager.instance.NextMoudle(controller);
                       }, null);
                }
            });

            return;
        }
    }

    //判断setting设置是否有异常,包括起床,睡觉
    public void HearBeatForException()
    {
        // The callback opens the decorating screen whatever its bool result is, passing the
        // current house info.
        ReqLogin req = new ReqLogin();
        req.SetContext(SimpleContext.GetDefault());
        req.EnegryRecover(HeartBeatCallBack);
    }

    public void HeartBeatCallBack(bool isCon)
    {
        DollHouseController controller = new DollHouseController();
        controller.dollHouseInfo = dollHouseInfo;
        UIManager.instance.NextMoudle(controller);
    }

    public override void ClickHome()
    {
        BackToMainUI();
    }

    public override void ClickBack()
    {
        // From a friend's house Back returns to the player's own house. From the own house it
        // returns to the main scene.
        if (GetController().isMyself)
        {
            BackToMainUI();
        }
        else
        {
            GlobalManager._instance.GoToDollHouse(UserInstance.instance.playerExtra.dollHouseList, null, null, true);
        }
    }

    public Vector2 lastPos = Vector2.zero;
    public Vector3 lastPos3 = Vector3.zero;
    public bool firstTouchFlag = true;

    //返回大厅优化
    public void BackToMainUI()
    {
        // Undoes the Awake setting before leaving. Cached collection texts are cleared and unused
        // assets unloaded before the cross-scene load to "Main", which finishes on its own and
        // opens MainGameController.
        ClickEffect.effectEnable = true;

        MangeDollHouse.Instance.cacheCollText.Clear();

        Resources.UnloadUnusedAssets();

        UIManager.NowTime("BackToMainUI");
        UIManager.instance.CrossScenceLoading(delegate(LandLoadingController llc)
        {
            UIManager.NowTime("CrossScenceLoading start");
            llc.startLoading = delegate(LandLoadingView a)
            {
            };

            llc.nextModule = new MainGameController();
            llc.autoFinish = true;
        }, "Main", 0.3f);
    }

    #region 移动配置脚本

    void LateUpdate()
    {
        // A new press resets pan state, then casts a ray from the camera through the world point
        // DollHouseFloor.S2W gives for the pointer.
        if (Input.GetMouseButtonDown(0))                                           //第一次点击场景
        {
            moveCamera = true;
            isMoveDollHouse = false;
            isTwoTouch = false;

            Vector3 temp = DollHouseFloor.S2W();
            Vector3 direction = temp - Camera.main.transform.position;
            Ray f = new Ray(Camera.main.transform.position, direction * 9999f);
            // Recorded before the UI check, so the guide's move test always has a start point.
            this.targetPos = CameraTouchMove.Instance.target.position;
            // Runs before the ray test, so guide hints hide even when the press lands on UI.
            GuiderMouseDown();
            RaycastHit hit;
            if (Physics.Raycast(f, out hit, 99999f))
            {

                // Presses over NGUI do nothing in the scene.
                if (UICamera.isOverUI)
                {
                    return;
                }

                if (hit.transform.CompareTag("fitment"))                                   // tag=fitment用于判断娃娃和家具动作更换
                {
                    // Fitment objects must be named with an integer, since Convert.ToInt32 throws
                    // on any other name. Numbers above 900 start a pan like bare ground; the rest
                    // are dolls whose pose is switched.
                    int Index = System.Convert.ToInt32(hit.transform.name);
                    if (Index > 900)
                    {
                        isMoveDollHouse = true;
                        mousePos = Input.mousePosition;
                        cameraPos = CameraTouchMove.Instance.target.localPosition;
                        return;
                    }


                    // The doll's Animator sits on a child with the same name as the hit object.
                    Animator anim = hit.transform.FindChild(hit.transform.name).GetComponent<Animator>();         //娃娃动画直接锁定在stand和sit状态
                    AnimatorClipInfo[] clipinfo = anim.GetCurrentAnimatorClipInfo(0);                            //提取指定层（0）当前动画的状态信息（animclipinfo）
                    string targetState = string.Empty;

                    if (clipinfo.Length > 0)
                    {
                        // Plain stand and sit set randomId 0 or 3 before picking a standing or
                        // sitting pose. Other clips pick by prefix: stand gives standing, lie
                        // passes the current clip name, and anything else gives sitting.
                        switch (clipinfo[0].clip.name)                                                           //此配置为之前家具与动作
                        {
                            case "stand":
                                DollHouseView.randomId = 0;
                                targetState = DollHouseView.GetLoliRandPose(true);
                                break;
                            case "sit":
                                DollHouseView.randomId = 3;
                                targetState = DollHouseView.GetLoliRandPose(false);
                                break;
                            default:
                                DollHouseView.GetIndex(clipinfo[0].clip.name);
                                string tname = clipinfo[0].clip.name;
                                if (tname.StartsWith("stand"))
                                {
                                    targetState = DollHouseView.GetLoliRandPose(true);
                                }
                                else if (tname.StartsWith("lie"))
                                {
                                    targetState = DollHouseView.GetLoliRandLiePos(tname);
                                }
                                else
                                {
                                    targetState = DollHouseView.GetLoliRandPose(false);
                                }
                                break;
                        }//更换目标动作

                        // Crossfades over 0.2 seconds. With no clip playing on layer 0, the pose
                        // is left alone.
                        anim.CrossFade(targetState, 0.2f);
                    }
                }
                else
                {
                    Debug.Log("isCleaning " + SweepManager.Ins.isCleaning);
                    // While a cleaning runs, tagged objects and ground presses are ignored, so no
                    // pan starts either.
                    if (SweepManager.Ins.isCleaning)
                    {
                        return;
                    }
                    string tag = hit.transform.tag;
                    Debug.Log("tag is " + tag);
                    switch (tag)
                    {
                        case "Sweep":
                            SweepManager.Ins.OnClickCleanLJ(hit.transform);
                            break;
                        case "Email":

                            // Mail and tree open only in the player's own house. Sweeping and
                            // watering also work in a friend's house, using that player's id.
                            if (GetController().isMyself)
                            {
                                GlobalManager._instance.SweepLogControler.Show();
                            }
                            break;
                        case "Tree":
                            {
                                if (GetController().isMyself)
                                {
                                    SweepManager.Ins.GoToTreeView();
                                }
                                break;
                            }
                        case "Water":
                            {
                                RequestWatering();
                                break;
                            }
                        // Any other tag starts a camera pan from the current pointer and target.
                        default:
                            {
                                isMoveDollHouse = true;
                                mousePos = Input.mousePosition;
                                cameraPos = CameraTouchMove.Instance.target.localPosition;
                                break;
                            }
                    }
                }
            }
        }
        // Release ends any pan. During the guide the first release is skipped, and every later one
        // runs the step check.
        if (Input.GetMouseButtonUp(0))
        {
            isFingerMove = false;
            isMoveDollHouse = false;

            if (isMoveDollHouse && dollHouseInfo != null)
            {
                isMoveDollHouse = false;
            }


            if (isGuider)
            {
                if (firstTouchUp)
                {
                    firstTouchUp = false;
                    return;
                }
                GuiderMouseUp();
            }
        }

        // Once two touches are seen, panning stops for the rest of the press, so a pinch is never
        // treated as a pan.
        if (Input.GetMouseButton(0) && isMoveDollHouse)
        {
            if (isFingerMove) return;
            if (Input.touchCount == 2)
            {
                isMoveDollHouse = false;
                isTwoTouch = true;
                return;
            }
            if (isTwoTouch)
            {
                isMoveDollHouse = false;
                return;
            }

            if (!moveCamera || !GuiderMove) return;

            // Pointer offset since the press, scaled to world units, with screen y copied into z.
            // Example: pointer 100 pixels left of the press gives delta (0.8, 0, 0) before the
            // camera-relative terms.
            Vector3 delta = mousePos - Input.mousePosition;
            delta *= 0.008f;
            delta.z = delta.y;
            Vector3 targetPos = cameraPos + delta;

            // Height stays at its press-time value.
            targetPos.y = cameraPos.y;

            // Flat camera forward and right axes add a view-relative push scaled by factor, so a
            // vertical drag also moves the target along the camera's facing on the ground plane.
            Vector3 forward = CameraTouchMove.Instance.target.position - Camera.main.transform.position;
            forward.y = 0;
            forward.Normalize();
            Vector3 right = Vector3.Cross(forward, Vector3.up);
            right.Normalize();


            Vector3 truePos = targetPos;

            truePos += new Vector3(forward.x, 0, forward.z) * delta.y * CameraTouchMove.Instance.factor;
            truePos -= new Vector3(right.x, 0, right.z) * delta.x * CameraTouchMove.Instance.factor;

            // Positions outside x -15..15 or z -10..10 are dropped, not clamped, so the target
            // stays where the last in-range frame put it. Both camera targets get the same point,
            // keeping the two cameras aligned.
            if (truePos.x > -15 && truePos.x < 15 && truePos.z < 10 && truePos.z > -10)
            {
                CameraTouchMove.Instance.target.localPosition = truePos;
                RotateCramera.ins.target.localPosition = truePos;
            }
        }

        // Runs every frame, pressed or not, once a house with a floor exists.
        if (dollHouseInfo != null && dollHouseInfo.floorInstite != null)
        {
            dollHouseInfo.floorInstite.HideWall();
        }
    }

    #endregion

    #region 更新好友列表和自己的状态

    //更新我的详细信息
    public void UpdataMySelfInfo()
    {
        FriendHouseInfo fhif = item_my.GetComponent<FriendHouseInfo>();
        fhif.Init();
    }

    /// <summary>
    /// Rebuilds the grid from friendList: old rows are deleted, one row per entry is cloned from
    /// item_friend, and the scroll view is reset.
    /// </summary>
    void InitFriendInfo()
    {
        GameTool.DeleteGridChild(grid_friend);
        foreach (var info in friendList)
        {
            GameObject tempObject = NGUITools.AddChild(grid_friend, item_friend);
            tempObject.SetActive(true);
            FriendHouseInfo fhi = tempObject.GetComponent<FriendHouseInfo>();
            fhi.Init(info);
        }
        scrollView_friend.ResetPosition();
    }

    //有人reply的时候刷新信息
    public void InitInviateFriendInfo(long eventId)
    {
        // The id is kept so each row built by the callback carries it.
        tmpEventId = eventId;
        new ReqDollHouseEvent().InviteList(InitFriendInfoWithInviate, eventId);
    }

    void InitFriendInfoWithInviate(List<PlayerFriendInfo> list)
    {
        // The callback toggles the friend panel before filling it.
        SetPanelFriendPos();

        //设置自己的信息块
        UpdataMySelfInfo();

        GameTool.DeleteGridChild(grid_friend);


        // Higher inviteStatus rows come first.
        list = list.OrderByDescending(a => a.inviteStatus).ToList();

        foreach (var info in list)
        {
            GameObject tempObject = NGUITools.AddChild(grid_friend, item_friend);
            tempObject.SetActive(true);
            FriendHouseInfo fhi = tempObject.GetComponent<FriendHouseInfo>();
            fhi.eventId = tmpEventId;
            fhi.InitInvaiteInfo(info);

        }
        scrollView_friend.ResetPosition();
    }


    void Log(List<PlayerFriendInfo> list, string str)
    {
        foreach (var info in list)
        {
            Debug.Log(info.playerId + "   " + info.playerId);
        }
    }

    /// <summary>
    /// 获取好友列表回调
    /// </summary>
    void GetFriendsList(List<PlayerFriendInfo> list)
    {
        // Sorted by sosStatus, then faceTotal, both descending. The fixed GM entry is then
        // inserted at the top.
        friendList = list.OrderByDescending(a => a.sosStatus).ThenByDescending(c => c.faceTotal).ToList();
        friendList.Insert(0, CreateGMData());

        InitFriendInfo();
    }

    /// <summary>
    /// playerId 19 is the same id that RequestSweepAllData skips and that LoadHouseData can look up
    /// in friendList.
    /// </summary>
    PlayerFriendInfo CreateGMData()
    {
        var GMInfo = new PlayerFriendInfo()
        {
            faceLevel = 50,
            faceTotal = 3568,
            name = "GM姐姐",
            playerId = 19,
            head = 19
        };

        return GMInfo;
    }


    /// <summary>
    /// Toggles the panel. At x -300 it slides to -660 over 0.5 seconds; from any other x, including
    /// a mid-slide position, it slides to -300. Only when heading to -300 is the mask shown and
    /// horizontal camera rotation stopped (xSpeed 0). The arrow sprite is mirrored on every call.
    /// </summary>
    public void SetPanelFriendPos()
    {
        float friendPosx = friendTrans.localPosition.x;
        friendPosx = friendPosx == -300 ? -660 : -300;

        friendTrans.DOLocalMoveX(friendPosx, 0.5f);
        bool state = friendPosx == -300 ? true : false;
        obj_mask.SetActive(state);
        ctm.xSpeed = state ? 0 : 100;

        Vector3 a = sprite_arrow.transform.localScale;
        a.x = a.x * -1;
        sprite_arrow.transform.localScale = a;
    }

    /// <summary>
    /// Mask clicks take the same path as the friend button, so the list is requested again.
    /// </summary>
    public void MoveFriendPanel(GameObject go)
    {
        OnClickFriendButton();
    }
    #endregion

    /// <summary>
    /// 获取其他玩家娃娃屋回调
    /// </summary>
    public void GetOtherFriendHouseDataCallback(List<DollHouse> dollHouseList, List<PlayerRoleGarment> playerRoleGarment)
    {
        // Loads the friend's house, then toggles the friend panel.
        LoadHouseData(dollHouseList, playerRoleGarment);
        SetPanelFriendPos();
    }

    /// <summary>
    /// 获取GM数据
    /// </summary>
    public void GetGMHouseDataCallback(List<DollHouse> dollHouseList, List<PlayerRoleGarment> playerRoleGarment)
    {
        SetPanelFriendPos();

        // Shows a loaded texture over the view, switches the edit icon to its go-home form and
        // hides the count labels. GuiderOver puts the icon and texture back.
        DbUtil.LoadResourceTexture(MangeDollHouse.texturePath + "DollHouse_Model", t =>
        {
            textureGameObject.mainTexture = t;
            textureGameObject.gameObject.SetActive(true);
        });

        sprite_edit.spriteName = "go home";
        SetLableCntState(false);
    }

    public void GuiderOver()
    {
        sprite_edit.spriteName = "decorate";    //更换按钮图标
        textureGameObject.gameObject.SetActive(false);
    }

    public void GuiderComplete()
    {
        // Sets all three step flags back to true, hides GuiderBoxlider and shows the count labels.
        GuiderMove = true;
        GuiderScale = true;
        GuiderRotate = true;
        GuiderBoxlider.SetActive(false);
        SetLableCntState(true);
    }


    public void SetLableCntState(bool state)
    {
        // Toggles the parents of the count labels, not only their text.
        label_furnitureCnt.transform.parent.gameObject.SetActive(state);
        label_loliCnt.transform.parent.gameObject.SetActive(state);
    }

    public void LoadHouseData(List<DollHouse> dollhouseList, List<PlayerRoleGarment> playerRoleGarment)
    {
        // An empty list does nothing. The friend entry may be null when the current playerId is
        // not in friendList.
        if (dollhouseList.Count > 0)
        {
            PlayerFriendInfo info = friendList.Where(a => a.playerId == Instance.GetController().playerId).FirstOrDefault();
            GlobalManager._instance.GoToDollHouse(dollhouseList, playerRoleGarment, info, false);
        }
    }

    public void OnClickUpgradeButton()
    {
        UIManager.instance.NextMoudle(new BuyDollHouseController());
    }

    public void OnClickFriendButton()
    {
        SetPanelFriendPos();
        UpdataMySelfInfo();
        ReqPlayerFriend req = new ReqPlayerFriend();
        req.QueryFriendList(GetFriendsList);
    }

    public void OnclickFaceButton()
    {
        ReqDollHouse req = new ReqDollHouse();
        req.SetContext(SimpleContext.GetDefault());
        req.QueryOthersHouseItems(FaceCallBack, GetController().playerId);
    }

    public void OnClickShop()
    {
        GotoHelper.OnClick_Shop(ShopItemSecondLable.DollHouse);
    }

    public void OnClickFriendShop()
    {
        GotoHelper.OnClick_Shop(ShopItemSecondLable.HouseStore);
    }

    public void OnClickCollFur()
    {
        CollFurnCardsController collFurnCardsController = new CollFurnCardsController();
        collFurnCardsController.tHouseSet = tHouseSet;
        UIManager.instance.NextMoudle(collFurnCardsController);
    }

    public void OnClickRule()
    {
        GlobalManager.instance.DollHouseRule.Show();
    }

    void FaceCallBack(List<DollHouseItem> list)
    {
        List<DollHouse> params1 = new List<DollHouse>();
        // The house list reaches the face screen as a new list holding the same entries.
        List<DollHouse> dollhouseList = GetController().isMyself ? UserInstance.instance.playerExtra.dollHouseList : GetController().dollhouseList;
        foreach (DollHouse d in dollhouseList)
        {
            params1.Add(d);
        }

        FurnitureFaceController ffc = new FurnitureFaceController();
        ffc.dollhouseList = params1;
        ffc.houseList = list;
        ffc.playerId = GetController().playerId;
        ffc.friend = GetController().friend;
        // isIntoSuit is consumed here, so selectType 1 is preselected only once.
        if (GetController().isIntoSuit)
        {
            ffc.selectType = 1;
            GetController().isIntoSuit = false;
        }

        UIManager.instance.NextMoudleForNewWin(ffc);
    }

    //设置动素状态
    public void SetGetstrueByType(int type, bool state = false)
    {
        // Index 0 is move, 1 scale, 2 rotate. The child is always hidden first, and when shown the
        // RePlayAnimation is played.
        var repanel = gestureList[type].transform.GetComponent<RePlayAnimation>();
        repanel.child.SetActive(false);
        gestureList[type].SetActive(state);
        if (state) repanel.Play();
    }

    /// <summary>
    /// Evaluates only the first open step on each release. Move passes on distance. Scale and
    /// rotate pass once IsGuiderScale or IsGuiderRotate is true. A failing step shows its gesture
    /// hint; a passing one hides it and tells the guide to execute the next step.
    /// </summary>
    void GuiderMouseUp()
    {
        if (GuiderMove || GuiderRotate || GuiderScale)
        {
            if (NewbieGuideView.Instance != null)
            {
                if (GuiderMove)                                                     //移动
                {
                    // targetPos holds the camera target from the start of the press. The step counts
                    // as done once the camera target is at least 0.3 units from it.
                    float dist = Vector3.Distance(targetPos, CameraTouchMove.Instance.target.position);
                    if (dist < 0.3)                                                 //如果没有移动一定距离，提示继续操作
                    {
                        SetGetstrueByType(0, true);
                        return;
                    }
                    else
                    {
                        SetGetstrueByType(0, false);
                        NewbieGuideView.Instance.ExecuteNext();
                    }
                }
                else if (GuiderScale)                                               //缩放
                {
                    if (!IsGuiderScale)
                    {
                        SetGetstrueByType(1, true);
                    }
                    else
                    {
                        SetGetstrueByType(1, false);
                        NewbieGuideView.Instance.ExecuteNext();
                    }
                }
                else if (GuiderRotate)                                          //旋转
                {
                    if (!IsGuiderRotate)
                    {
                        SetGetstrueByType(2, true);
                    }
                    else
                    {
                        SetGetstrueByType(2, false);
                        NewbieGuideView.Instance.ExecuteNext();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first press during the guide is skipped. Later presses hide the hints of every open
    /// step, so a hint reappears only if the next release fails its check.
    /// </summary>
    void GuiderMouseDown()
    {
        if (!this.isGuider) return;

        if (firstTouchFlag)
        {
            firstTouchFlag = false;
            return;
        }
        if (GuiderMove)
        {
            SetGetstrueByType(0, false);
        }
        if (GuiderScale)
        {
            SetGetstrueByType(1, false);
        }
        if (GuiderRotate)
        {
            SetGetstrueByType(2, false);
        }
    }

    /// <summary>
    /// Makes the doll in the floor's second item sit: the child named "1" under it gets randomId 3
    /// and a sitting pose. Any missing piece along the way ends the call silently.
    /// </summary>
    public void GuiderChangeLoliPos()
    {
        if (curFloor == null) return;

        Transform obj = curFloor.itemList[1].transform;
        if (obj == null) return;

        Transform child = obj.FindChild("1");
        if (child == null) return;

        Animator anim = child.GetComponent<Animator>();                 //娃娃动画直接锁定在stand和sit状态
        if (anim == null) return;

        AnimatorClipInfo[] clipinfo = anim.GetCurrentAnimatorClipInfo(0);
        DollHouseView.randomId = 3;
        string targetState = DollHouseView.GetLoliRandPose(false);        //切换SIT

        //更换目标动作
        anim.CrossFade(targetState, 0.2f);
    }

    //从换装馆进来
    public void GotoSuit()
    {
        // Entering from the suit screen goes straight to the face screen. FaceCallBack clears the
        // flag.
        if (GetController().isIntoSuit)
        {
            ReqDollHouse req = new ReqDollHouse();
            req.SetContext(SimpleContext.GetDefault());
            req.QueryOthersHouseItems(FaceCallBack, GetController().playerId);
        }
    }

    /// <summary>
    /// Groups the config sets by groupId, then copies groups 1 to 6 into tHouseSet. The config must
    /// contain all six groups or the dictionary lookup throws, and groups above 6 are not copied.
    /// </summary>
    void ClassfiyHouset()
    {
        if (tHouseSet == null)
            tHouseSet = new Dictionary<int, List<HouseSet>>();
        // Cleared first so the Add calls below do not meet existing keys on a second call.
        tHouseSet.Clear();

        Dictionary<int, List<HouseSet>> tmpHouseSet = new Dictionary<int, List<HouseSet>>();

        foreach (var hs in XmlSysConfig.HouseSet)
        {
            if (!tmpHouseSet.ContainsKey(hs.groupId))
            {
                tmpHouseSet.Add(hs.groupId, new List<HouseSet>());
            }
            tmpHouseSet[hs.groupId].Add(hs);
        }

        //整理一下table结构
        for (int i = 1; i < 7; ++i)
        {
            tHouseSet.Add(i, new List<HouseSet>());
            tHouseSet[i] = tmpHouseSet[i];
        }
        tmpHouseSet.Clear();
        tmpHouseSet = null;

        SetColCardsRedHot();
    }

    //设置是否显示收藏家具红点
    public void SetColCardsRedHot()
    {
        //下一轮家具全部获得时显示红点，否则不显示
        bool tmpShow = true;
        // Checks the group after the last one received. Example: houseCollectReceive 2 tests group
        // 3 and shows the point only if Global.GetHouseItmeBaseById finds every item in it. A
        // value of 6 tests group 7, which tHouseSet never holds, so no point shows.
        int tmpNextTurn = UserInstance.instance.playerExtra.lastingInfo.houseCollectReceive + 1;

        if (tHouseSet.ContainsKey(tmpNextTurn))
        {
            foreach (var hs in tHouseSet[tmpNextTurn])
            {
                if (Global.GetHouseItmeBaseById(hs.id) == null)
                {
                    tmpShow = false;
                    break;
                }
            }
        }
        else
        {
            tmpShow = false;
        }
        button_Cards.SetRedPoint(tmpShow);
    }

    /// <summary>
    /// 世界树，邮件
    /// </summary>
    void RequestSweepAllData()
    {
        // Skipped during the guide and for playerId 19, the id of the GM entry.
        if (!isGuider && GetController().playerId != 19)
        {
            StartCoroutine(RequestSweepData());
            StartCoroutine(RequestTreeInfo());
        }
    }

    IEnumerator RequestSweepData()
    {
        //--获取家园清理服务器数据
        yield return new WaitForFixedUpdate();

        // Sent after one fixed update. The reply goes to SweepManager.CreatLJList.
        new ReqDollHouseEvent().GetEvent(SweepManager.Ins.CreatLJList, GetController().playerId);
    }
    IEnumerator RequestTreeInfo()
    {
        //--获取摇钱树数据
        yield return new WaitForFixedUpdate();

        new ReqDollHouseEvent().GetTree(SweepManager.Ins.RequestTreeCallBack, GetController().playerId);
    }

    public void RequestWatering()
    {
        //--浇水
        new ReqDollHouseEvent().Wartering(SweepManager.Ins.RequestWateringCallBack, GetController().playerId);
    }

    public UISprite sprite_tree;
    public UILabel label_time;
    /// <summary>
    /// The tree icon shows only in state 2, with its sprite chosen by level, and a one-second
    /// countdown is started.
    /// </summary>
    public void UpdateTreeIconInfo(DollHouseTreeInfo dht)
    {
        if (dht != null)
        {
            sprite_tree.transform.parent.gameObject.SetActive(dht.state == 2);

            if (dht.state == 2)
            {
                //贴图显示
                sprite_tree.spriteName = "icon_tree" + dht.level;
                StartCoroutine(UpdateTime());
            }
        }
    }

    /// <summary>
    /// Counts SweepManager's farmLastTime down once per second, restarting itself each tick. Below
    /// zero the icon hides, state becomes 3 and SweepManager updates the tree; otherwise the label
    /// shows hh:mm:ss. Example: 3725 seconds gives hour 1, minutes 125 / 60 truncated to 2 and
    /// seconds 5, shown as 01:02:05.
    /// </summary>
    IEnumerator UpdateTime()
    {
        yield return new WaitForSeconds(1);

        SweepManager.Ins.dhTreeInfo.farmLastTime--;

        if (SweepManager.Ins.dhTreeInfo.farmLastTime < 0)
        {
            sprite_tree.transform.parent.gameObject.SetActive(false);
            SweepManager.Ins.dhTreeInfo.state = 3;
            SweepManager.Ins.UpdateTreeState();
        }
        else
        {
            float hour = SweepManager.Ins.dhTreeInfo.farmLastTime / 3600 * 1f;
            float min = SweepManager.Ins.dhTreeInfo.farmLastTime % 3600 / 60f * 1f;
            float second = SweepManager.Ins.dhTreeInfo.farmLastTime % 3600 % 60f;

            label_time.text = string.Format("{0:00}", Math.Truncate(hour)) + ":" + string.Format("{0:00}", Math.Truncate(min)) + ":" + string.Format("{0:00}", second);
            StartCoroutine(UpdateTime());
        }
    }

    public UIButton button_friend;
    public UIButton button_chat;
    public void SetAllRedPointState()
    {
        // In a friend's house the mail effect and friend red point are turned off regardless of
        // server flags.
        if (!GetController().isMyself)
        {
            SweepManager.Ins.emailEffect.SetActive(false);
            button_friend.SetRedPoint(false);
            return;
        }

        if (SweepManager.Ins != null)
        {
            if (SweepManager.Ins.drp != null)
            {
                var info = SweepManager.Ins.drp;
                // The mail effect shows when either log flag is set.
                SweepManager.Ins.emailEffect.SetActive(info.log || info.log1);
                button_friend.SetRedPoint(info.friend);
            }
        }
    }

    /// <summary>
    /// Waits one second after InitView, then sets the friend red point from hasSOSFriend, own house
    /// only.
    /// </summary>
    IEnumerator SetRedPoint()
    {
        yield return new WaitForSeconds(1f);
        if (GetController().isMyself)
        {
            button_friend.SetRedPoint(Global.UserInstance.RedPoint.hasSOSFriend == 1);
        }
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Polls the four chat flags every half second by starting a new copy of itself after each
    /// wait.
    /// </summary>
    IEnumerator SetTalkRedPoint()
    {
        if (UserInstance.instance.RedPoint.hasNewPrivateTalk || UserInstance.instance.RedPoint.hasNewServiceTalk || UserInstance.instance.RedPoint.hasNewGlobalTalk || UserInstance.instance.RedPoint.hasNewLeagueTalk)
        {
            button_chat.SetRedPoint(true);
        }
        else
        {
            button_chat.SetRedPoint(false);
        }

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(SetTalkRedPoint());
    }
}
