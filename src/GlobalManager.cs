/*
 * Central access point for the game's shared UI controllers and a few navigation helpers. One
 * GlobalManager is created on the first read of instance, and each controller property builds its
 * controller on first read and returns that same object afterwards, so settings placed on a
 * controller persist across later uses; nothing guards concurrent first reads. RegisterManger and
 * GateCommData sit in static fields with their own static getters. The helper methods check
 * preconditions such as open level or item type, then hand off to UIManager to switch modules or
 * wire a press handler that shows tips.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalManager
{
    /// <summary>
    /// Does nothing; every controller is built on demand by its property.
    /// </summary>
    public GlobalManager()
    {
    }
    #region managerController
    private MessageController _messageController;
    private MessageChargeController _messageChargeController;
    private MessageItemController _messageItemController;
    private MsgToastController _msgToastController;
    private ChargePopUpController _chargePopUpController;
    private ToastTaskContrller _toasttaskController;
    private MessageServerController _messageServerController;
    private EventController _eventController;
    private SweepController _sweepController;
    private GoodsDetailsController _goodsDetailsController;
    private GoodsDetailsGotController _goodsDetailsGotController;
    /// <summary>
    /// Static, so the same RegisterManger is shared no matter which GlobalManager object is used;
    /// reInstance creates it.
    /// </summary>
    private static RegisterManger _reInstance;
    private CommTipsController _commTipsController;
    private ChapterDescController _chapterController;
    private OtherPlayerInfoController _otherPlyerInfoController;
    private BuyGoldEnergyController _buyGoldEnergyController;
    /// <summary>
    /// Static like _reInstance and built lazily by gateInstance.
    /// </summary>
    private static GateCommData _gateManger;
    private FightingPowerTextController _fightingPowerTextController;
    private GoodsAttributeController _goodsAttributeController;
    private TeamLevelUpController _teamLevelUpController;
    private VipLevelUpContriller _vipLevelUpContriller;
    private BroadcastController _broadcastController;
    private UserSpeakController _userSpeakController;
    /// <summary>
    /// Public unlike its siblings, so outside code can replace or clear it; helpBattleConroller
    /// recreates it whenever it is null.
    /// </summary>
    public HelpBattleConroller _helpBattleConroller;
    private DataEyeController _dataEyeController;
    private ChargeSelectController _chargeSelectType;
    private SweepLogController _sweepLogController;
    private DollhouseRuleController _drc;
    private CoinTreeController _coinTreeController;

	#endregion

    /// <summary>
    /// Only the instance getter creates the object; reading this field directly yields null until
    /// instance has been read at least once.
    /// </summary>
    public static GlobalManager _instance = null;
    /// <summary>
    /// The _message controller.警告信息控制器
    /// </summary>
    public MessageController messageController {
        // The first read constructs the controller and every later read returns the same object;
        // the remaining controller properties follow this same pattern.
        get {
            if (_messageController == null) {
                _messageController = new MessageController ();
            }

            return _messageController;
        }
    }

    public MessageChargeController messageChargeController {
        get {
            if(_messageChargeController == null) {
                _messageChargeController = new MessageChargeController ();
            }

            return _messageChargeController;
        }
    }

    /// <summary>
    /// The message item controller.道具消息控制器
    /// </summary>
    public MessageItemController messageItemController {
        get {
            if (_messageItemController == null) {
                _messageItemController = new MessageItemController ();
            }

            return _messageItemController;
        }
    }
    public MsgToastController msgToastController {
        get {
            if (_msgToastController == null) {
                _msgToastController = new MsgToastController ();
            }

            return _msgToastController;
        }
    }
    public ChargePopUpController ChargePopUpController {
        get {
            if (_chargePopUpController == null) {
                _chargePopUpController = new ChargePopUpController ();
            }
            return _chargePopUpController;
        }
    }

    public ToastTaskContrller toasttaskController {
        get {
            if (_toasttaskController == null) {
                _toasttaskController = new ToastTaskContrller ();
            }
            return _toasttaskController;
        }
    }
    public MessageServerController messageServerController {
        get {
            if (_messageServerController == null) {
                _messageServerController = new MessageServerController ();
            }
            return _messageServerController;
        }
    }

    public EventController eventController {
        get {
            if (_eventController == null) {
                _eventController = new EventController ();
            }
            return _eventController;
        }
    }
    public SweepController sweepController {
        get {
            if (_sweepController == null) {
                _sweepController = new SweepController ();
            }
            return _sweepController;
        }
    }
    public GoodsDetailsController goodsDetailsController {
        get {
            if (_goodsDetailsController == null) {
                _goodsDetailsController = new GoodsDetailsController ();
            }
            return _goodsDetailsController;
        }
    }
    public GoodsDetailsGotController goodsDetailsGotController {
        get {
            if (_goodsDetailsGotController == null) {
                _goodsDetailsGotController = new GoodsDetailsGotController ();
            }
            return _goodsDetailsGotController;
        }
    }

    #region Property Region
    /// <summary>
    /// Lazily constructs the shared GlobalManager; the public constructor still allows separate
    /// objects, whose controller fields are not shared with this one.
    /// </summary>
    public static GlobalManager instance {
        get {
            if (_instance == null) {
                _instance = new GlobalManager ();
            }
            return _instance;
        }
    }

    public static RegisterManger reInstance {
        get {
            if (_reInstance == null) {
                _reInstance = new RegisterManger ();
            }
            return _reInstance;
        }
    }



    public CommTipsController commTipsController {
        get {
            if (_commTipsController == null) {
                _commTipsController = new CommTipsController ();
            }
            return _commTipsController;
        }
    }

    public ChapterDescController ChapterController {
        get {
            if (_chapterController == null) {
                _chapterController = new ChapterDescController ();
            }
            return _chapterController;
        }
    }

    public OtherPlayerInfoController otherPlyerInfoController {
        get {
            if (_otherPlyerInfoController == null) {
                _otherPlyerInfoController = new OtherPlayerInfoController ();
            }
            return _otherPlyerInfoController;
        }
    }
    
    /// <summary>
    /// 购买金币体力控制器.
    /// </summary>
    /// <value>The instance of buy gold N enenrgy.</value>
    public BuyGoldEnergyController buyGoldEnergyController {
        get {
            if (_buyGoldEnergyController == null) {
                _buyGoldEnergyController = new BuyGoldEnergyController ();
            }
            
            return _buyGoldEnergyController;
        }
    }

    /// <summary>
    /// Static getter backed by the static _gateManger field, so it works without going through
    /// instance.
    /// </summary>
    public static GateCommData gateInstance {
        get {
            if (_gateManger == null) {
                _gateManger = new GateCommData ();
            }
            return _gateManger;
        }
    }

    public FightingPowerTextController fightingPowerTextController {
        get {
            if (_fightingPowerTextController == null) {
                _fightingPowerTextController = new FightingPowerTextController ();
            }
            return _fightingPowerTextController;
        }
    }

    public GoodsAttributeController goodsAttributeController {
        get {
            if (_goodsAttributeController == null) {
                _goodsAttributeController = new GoodsAttributeController ();
            }
            return _goodsAttributeController;
        }
    }

    /// <summary>
    /// 等级提升控制器
    /// </summary>
    /// <value>The instance of team level up.</value>
    public TeamLevelUpController teamLevelUpController {
        get {
            if (_teamLevelUpController == null) {
                _teamLevelUpController = new TeamLevelUpController ();
            }
            return _teamLevelUpController;
        }
    }
    /// <summary>
    /// VIP提升
    /// </summary>
    /// <value>The vip level up contriller.</value>
    public VipLevelUpContriller vipLevelUpContriller {
        get {
            if (_vipLevelUpContriller == null) {
                _vipLevelUpContriller = new VipLevelUpContriller ();
            }
            return _vipLevelUpContriller;
        }
    }

    /// <summary>
    /// 跑马灯控制器
    /// </summary>
    /// <value>The broadcast controller.</value>
    public BroadcastController broadcastController {
        get {
            if (_broadcastController == null) {
                _broadcastController = new BroadcastController ();
            }
            return _broadcastController;
        }
    }
    
    
    /// <summary>
    /// 玩家喊话控制器
    /// </summary>
    /// <value>The user speak controller.</value>
    public UserSpeakController userSpeakController {
        get {
            if (_userSpeakController == null) {
                _userSpeakController = new UserSpeakController ();
            }
            return _userSpeakController;
        }
    }

    /// <summary>
    /// 协战控制器.
    /// </summary>
    /// <value>The help battle conroller.</value>
    public HelpBattleConroller helpBattleConroller {
        get {
            if (_helpBattleConroller == null) {
                _helpBattleConroller = new HelpBattleConroller ();
            }
            return _helpBattleConroller;
        }
    }

    /// <summary>
    /// 去小屋
    /// </summary>
    public void GoToDollHouse (List<DollHouse> list, List<PlayerRoleGarment> playerRoleGarment, PlayerFriendInfo friend, bool isMyself = false)
    {
        // Looks up the open-level rule whose ico is "dollhouse"; when no such rule exists, the
        // level check below is skipped entirely.
        OpenLevelDefine openLevelFitment = XmlSysConfig.OpenLevelDefineList.Find (((OpenLevelDefine a) => {
            return a.ico == "dollhouse";
        }));
        // Blocks only when the required level is strictly higher, e.g. required 20 with player
        // level 19 shows the toast, while level 20 enters.
        if (openLevelFitment != null && openLevelFitment.level > UserInstance.UserData.level) {
            GlobalManager.instance.msgToastController.Show ("未达到开放等级");
            return;
        }
        // Precondition: list must hold at least one entry, since index 0 is read unchecked; its
        // addressId picks the scene name, e.g. addressId 3 loads "DollHouse3".
        int addressId = list [0].addressId;
        // The callback configures the loading controller: it installs an empty startLoading
        // handler, queues a MainDollHouseController carrying all the given data as the next
        // module, and sets autoFinish to false.
        UIManager.instance.CrossScenceLoading ((LandLoadingController llc) => {
            UIManager.NowTime ("CrossScenceLoading start");
            llc.startLoading = delegate(LandLoadingView a) {
            };
            MainDollHouseController ctr = new MainDollHouseController ();
            ctr.isMyself = isMyself;
            ctr.dollhouseList = list;
            ctr.playerRoleGarment = playerRoleGarment;
            // When isMyself is true the player's own id is used and friend is never dereferenced,
            // so friend may be null; otherwise friend must be non-null.
            ctr.playerId = isMyself ? UserInstance.UserData.playerId : friend.playerId;
            ctr.friend = friend;
            // The lists are assigned by reference, so the dollhouse controller sees the same list
            // objects the caller passed in.
            llc.nextModule = ctr;
            llc.autoFinish = false;
        }, "DollHouse" + addressId, 0.3f);
    }
   
    public DataEyeController dataEyeController {
        get {
            if (_dataEyeController == null) {
                _dataEyeController = new DataEyeController ();
            }
            return _dataEyeController;
        }
    }
    public ChargeSelectController chargeSlectType{
        get{
            if (_chargeSelectType == null) {
                _chargeSelectType = new ChargeSelectController();  
            }
            return _chargeSelectType;
        }
    }

    public SweepLogController SweepLogControler {
        get {
            if (_sweepLogController == null) {
                _sweepLogController = new SweepLogController ();
            }
            return _sweepLogController;
        }
    }

    /// <summary>
    /// 家园规则说明页面
    /// </summary>
    /// <value>The dollhouse rule.</value>
    public DollhouseRuleController DollHouseRule {
        get {
            if (_drc == null) {
                _drc = new DollhouseRuleController ();
            }
            return _drc;
        }
    }

    #endregion

    public CoinTreeController CoinTreeController
    {
        get
        {
            if (_coinTreeController == null)
            {
                _coinTreeController = new CoinTreeController();
            }
            return _coinTreeController;
        }
    }

    /// <summary>
    /// 跳到充值界面
    /// </summary>
    public void GoToCharget ()
    {
        // Opens the charge-and-VIP module directly on its CHARGE panel, with no confirmation,
        // unlike GoToBuyDiamond.
        ChargeAndVIPController ctr = new ChargeAndVIPController ();
        ctr.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
        UIManager.instance.NextMoudleForNewWin (ctr);
    }

    public static void GoToBuyDiamond ()
    {
        // Static, so it goes through instance; the charge panel opens only from the first
        // callback, and the argument given for the second button is null.
        instance.messageController.Show (
            "钻石不足",
            "Insufficient Dragon,go to recharge?",
            "确定",
            "取消",
            () => {
                ChargeAndVIPController ctr = new ChargeAndVIPController ();
                ctr.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
                // This path calls NextMoudle, while GoToCharget calls NextMoudleForNewWin, so the
                // two entry points open the same panel through different UIManager calls.
                UIManager.instance.NextMoudle (ctr);
            },
            null
        );
    }
    /// <summary>
    /// 设置长按
    /// </summary>
    public void AddOnPressEvent(Award award, GameObject evObj)
    {
        // Builds the press parameter "key,suffix" that commTipsController.Show receives; the key
        // starts as the award's image key from ChapterHelper.AwardToImg.
        int id = award.itemId;
        string keyId = ChapterHelper.AwardToImg(award);
        ItemBase item = Global.GetItemBaseById(id);
        // The suffix defaults to ",1"; award type 11 gives ",2", type 8 gives ",0", and any other
        // type keeps ",1".
        string type = ",1";
        switch (award.type)
        {
            case 11:
                type = ",2";
                break;
            case 8:
                type = ",0";
                break;
        }

        // Items of itemType 4 use their numeric id as the key instead of the image key, e.g.
        // itemId 1005 with award type 11 gives "1005,2"; when no ItemBase is found, the image key
        // stays.
        if (item != null && item.itemType == 4)
        {
            keyId = award.itemId.ToString();
        }

        // The delegate is assigned, not combined, so any earlier onPress handler on evObj is
        // replaced rather than added to.
        UIEventListener.Get(evObj).onPress = instance.commTipsController.Show;
        // The parameter is a string, so handlers that unbox parameter as an int, such as
        // GoodsDetailsController.ShowDetails, cannot read it.
        UIEventListener.Get(evObj).parameter = keyId + type;
    }
}
