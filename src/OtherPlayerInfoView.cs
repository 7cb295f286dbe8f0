/*
 * Shows another player's profile. Init queries the rank service; GetOtherPlayer stores the reply
 * in _other, and UpdateInfo fills the labels, team heads, privilege icons, pet slots and friend
 * panel. For anyone other than the current player, a second query sets the friend button from the
 * relationship state. Buttons then open chat, a doll house, or a role's or pet's details, or they
 * send a friend request or a break-up; callbacks then refresh or close the window. The chat, doll
 * house and team-role handlers read _other, so before the first reply arrives they see a default
 * OtherPlayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AppearEffect(AppearType.SHRINK, true)]
public class OtherPlayerInfoView : EasySmallView {

    /// <summary>
    /// Points at the view most recently initialised; each Init overwrites it.
    /// </summary>
    public static OtherPlayerInfoView Instance;

    public List<GameObject> goTeamHeadIcon = new List<GameObject>();
    /// <summary>
    /// Starts as an empty OtherPlayer so handlers have an object to read before the query reply
    /// replaces it.
    /// </summary>
    private OtherPlayer _other = new OtherPlayer();
    public UILabel lbName;
    public UILabel lbLevel;
    public UILabel lbLeague;
    public UILabel lbRank;
    public UILabel lbFighting;
    public UISprite spVIPLevel;
    public UISprite spFaceTitle;
    public UITexture teamHeadIco;
    public List<UISprite> Privilege;
    public UILabel headFighting;
    public UILabel faceNum;
    public GameObject goApplied;
    public GameObject goFriendBtn;
    public GameObject goFriendPanel;
    public List<PetHeadIcon> petList;
    public FriendsItem friendsItem;

    private long _playerId;
    private bool _isFriends;
    private bool _hasBlood;

    public void Init(long id)
    {
        Instance = this;
        _playerId = id;
        // The query reply calls GetOtherPlayer, which fills the view; the fields stay unset until
        // then.
        new ReqRank().QueryInfo(GetOtherPlayer, id);
    }
    /// <summary>
    /// Player info is loaded for _other first, then the team HP bars are updated.
    /// </summary>
    public void Init(long id, System.Collections.Generic.List<int> curHpList,System.Collections.Generic.List<int> maxHpList)
    {
        Instance = this;
        _playerId = id;
        // The HP bars are updated after GetOtherPlayer because UpdateTeamBlood decides which slots
        // have roles from _other.list.
        new ReqRank().QueryInfo(op => { GetOtherPlayer(op); UpdateTeamBlood(curHpList, maxHpList); }, id);
    }

    void GetOtherPlayer(OtherPlayer op)
    {
        _other = op;      
        UpdateInfo();
    }
    void UpdateInfo()
    {
        lbName.text = ""+_other.name;
        lbLevel.text = ""+_other.level;
        lbLeague.text = ""+_other.leagueName;
        lbRank.text = "" + _other.rank;
        teamHeadIco.mainTextureLater = "Icos/BigHeadIco/" + _other.head;
        spFaceTitle.spriteName = GameTool.GetFaceTitle(_other.sex, _other.faceLevel);
        spFaceTitle.gameObject.SetActive(true);
        spVIPLevel.spriteName = _other.vipLevel+"";
        lbFighting.text = "[5d411d]总战力：[-][a36e1e]" + _other.fighting+"[-]";
        headFighting.text = _other.fighting +"";
        SetTeamHeadInfo();
        SetPlayerPrivilege(_other.cardList);
        SetPetTeamInfo();
        // Viewing one's own profile hides the friend panel and skips the relationship query.
        if (_playerId == UserInstance.UserData.playerId)
        {
            goFriendPanel.SetActive(false);
        }
        else
        {
            goFriendPanel.SetActive(true);
            QueryFriend();
        }
        faceNum.text = _other.faceTotal + "";
    }
    void UpdateTeamBlood(System.Collections.Generic.List<int> curHpList,System.Collections.Generic.List<int> maxHpList)
    {
        for (int i = 0; i < goTeamHeadIcon.Count;i++)
        {
            TinyPlayerRole role = (_other.list == null||i >= _other.list.Count) ? null : _other.list[i];
            if (role != null)
            {
                // The HP lists are indexed by team slot, so they must hold an entry for every slot
                // that has a role; 300 of 1200 gives 0.25. A zero max HP gives infinity or NaN
                // from float division rather than an exception.
                float value = (float)curHpList[i] / maxHpList[i];
                goTeamHeadIcon[i].GetComponent<HeadInfo>().UpdateBlood(value);
            }
        }
    }
    void SetPlayerPrivilege(IList<bool> list)
    {
        // Loops over the shorter of the two lists; a false entry replaces the sprite with its own
        // name plus _gray, so a sprite named x becomes x_gray.
        for (int i = 0; i < Privilege.Count && i < list.Count; i++)
        {
            string  str = Privilege[i].spriteName;
            Privilege[i].spriteName = list[i] ? str : str + "_gray";
        }
    }
    void SetTeamHeadInfo()
    {
        for (int i = 0; i < goTeamHeadIcon.Count; i++)
        {
            TinyPlayerRole role = (_other.list==null||i >= _other.list.Count) ? null : _other.list[i];
            if (role != null)
            {
                goTeamHeadIcon[i].SetActive(true);
                goTeamHeadIcon[i].GetComponent<HeadInfo>().Init(role);
                UIEventListener.Get(goTeamHeadIcon[i]).onClick = OnClickTeamHeadIcon;
                // The role id is stored on the listener so OnClickTeamHeadIcon can read it back
                // from the clicked object.
                UIEventListener.Get(goTeamHeadIcon[i]).parameter = role.roleId;
            }
            else
            {
                goTeamHeadIcon[i].SetActive(false);
            }
        }
    }
    void SetPetTeamInfo()
    {
        List<PlayerPet> list = _other.petList;
        // Fills exactly four pet slots, so petList needs at least four entries; slots past the pet
        // list get an empty texture, placeholder frame sprites, and hidden type and level
        // children.
        for (int i = 0; i < 4; i++)
        {
            if (list.Count > i && list[i] != null)
            {
                PetRoleData temp = new PetRoleData(list[i]);
                petList[i].SetHeadItem(temp);
                UIEventListener.Get(petList[i].gameObject).onClick = OnClickPetHeadIcon;
                UIEventListener.Get(petList[i].gameObject).parameter = temp;
            }
            else
            {
                petList[i].GetComponent<UITexture>().mainTexture = null;
                petList[i].transform.FindChild("Frame").GetComponent<UISprite>().spriteName = "no-color-sheadframe";
                petList[i].transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "no-colorheadframe_bg";

                petList[i].transform.FindChild("Type").gameObject.SetActive(false);
                petList[i].transform.FindChild("Level_Label").gameObject.SetActive(false);
            }
        }
    }
    static void OnClickPetHeadIcon(GameObject go)
    {
        PetRoleData temp = UIEventListener.Get(go).parameter as PetRoleData;
        if (temp == null)
        {
            return;
        }
        // A pet the current player also owns opens on its details; any other pet opens on where to
        // get it.
        PetRoleData last = UserInstance.instance.petData.Find( a=>a.id == temp.id );

        SinglePetInfoController view = new SinglePetInfoController
        {
            gotoPanelType = last != null ?  SinglePetInfoView.PetInfoType.Details :SinglePetInfoView.PetInfoType.Source,

            petRoleData = temp
        };
        UIManager.instance.NextMoudleForNewWin(view);
    }
    void QueryFriend()
    {
        new ReqRank().QueryOtherPlayerAndFriend(QueryRelationship, _playerId);
    }
    void QueryRelationship(OtherPlayerAndFriend opf)
    {
        // State 43 shows the add button with _isFriends false, 40 marks an existing friend, and 44
        // swaps the button for the applied marker; any other state leaves the button unchanged.
        var tempSprite = goFriendBtn.transform.FindChild("Sprite").GetComponent<UISprite>();
        switch (opf.state)
        {
            case 43:
                 _isFriends = false;
                 tempSprite.spriteName = "add friend";
                break;
            case 40:
                 _isFriends = true;
                 tempSprite.spriteName = "go-dead";
                break;
            case 44:
                 goApplied.SetActive(true);
                 goFriendBtn.SetActive(false);
                break;
        }
    }
    public void OnClickMaskCollider()
    {
        CloseWindow();
    }
    public void OnClickSendMessage()
    {
        // The chat is opened with this player's id as both target and group, and the info window
        // plays its exit effect as the chat opens.
        var tempInfo = new TalkPlayerInfo
        {
            channelType = 2,
            playerId = _other.playerId,
            vipLevel = _other.vipLevel,
            userLevel = _other.level,
            name = _other.name,
            headIco = _other.head,
            faceLevel = _other.faceLevel,
            groupId = _other.playerId,
        };
        ChatController tempController = new ChatController { info = tempInfo };
        tempController.ShowView();
        AppearEffect.Find(this).EasyTurnOut(this.gameObject);
    }

    public void OnClickBreakof()
    {
        // A friend gets a confirmation prompt whose OK sends the delete request and whose cancel
        // does nothing; anyone else is sent a friend request straight away.
        if (_isFriends)
        {
            GlobalManager.instance.messageController.Show("", "Do you really break up with this friend?", () =>
            {
                new ReqPlayerFriend().Delete(CallBackBreakof, _playerId);
            }, () =>
            {

            });
        }
        else
        {
            new ReqPlayerFriend().Accost(CallBackAddFriend, _playerId);
        }
       
    }
    public void OnClickDollHouse()
    {
        new ReqDollHouse().QueryOthersHouses(GetFriendHouseDataCall, _playerId);
    }
    public void GetFriendHouseDataCall(List<DollHouse> dollHouseList, List<PlayerRoleGarment> playerRoleGarment)
    {
        // An empty list means the player has no doll house, so a one-button notice is shown
        // instead.
        if (dollHouseList.Count > 0)
        {
            var friendInfo = new PlayerFriendInfo
            {
                playerId = _other.playerId,
                faceTotal = _other.faceTotal,
                faceLevel = _other.faceLevel,
                name = _other.name,
            };
            GlobalManager._instance.GoToDollHouse(dollHouseList, playerRoleGarment, friendInfo, false);
        }
		else
        {
            GlobalManager.instance.messageController.Show("对方没有娃娃屋！");
        }
    }
    /// <summary>
    /// On success the view is refreshed, the matching friend-list entry is removed if one was
    /// given, and the window is closed.
    /// </summary>
    void CallBackBreakof(bool b)
    {
        if (!b)
        {
            return ;
        }
        UpdateInfo();
        if (friendsItem != null)
        {
            friendsItem.RemoveSelf();
        }
        CloseWindow();
    }
    void CallBackAddFriend(bool b)
    {
        if (b)
        {
            // After a request is sent, the applied marker replaces the button, so it cannot be
            // pressed again from this window.
            GlobalManager.instance.msgToastController.Show("Friend invitation has been sent, please wait for reply.");
            goApplied.SetActive(true);
            goFriendBtn.SetActive(false);
            if (friendsItem != null)
            {
                friendsItem.RemoveSelf();
            }
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("Request fail！");
        }
    }
    void OnClickTeamHeadIcon(GameObject go)
    {
        int roleId = (int)UIEventListener.Get(go).parameter;
        new ReqRole().QueryOneRole((PlayerRole role, List<RoleEquip> roleEquiplist, List<RingPassiveSkill> ringPassskillList) =>
        {
            if (role == null)
            {
                return;
            }
            // Only the clicked role carries the full data from the reply; the other team roles are
            // passed as bare entries with only roleId and rebirth copied.
            List<PlayerRole> list = new List<PlayerRole>();
            for (int i = 0; i < _other.list.Count; i++)
            {
                PlayerRole pr = new PlayerRole();
                if (_other.list[i].roleId == role.roleId)
                {
                    list.Add(role);
                }
                else
                {
                    pr.roleId = _other.list[i].roleId;
                    pr.rebirth = _other.list[i].rebirth;
                    list.Add(pr);
                }
            }
            SingleRoleInfoController controller = new SingleRoleInfoController
            {
                PlayerId = _playerId,
                RoleId = role.roleId,
                isOtherPlayer = true,
                palyerRoleList = list,
                roleEquipList = roleEquiplist,
                ringPassskillList = ringPassskillList,
            };
            UIManager.instance.NextMoudleForNewWin(controller);
        }, _playerId, roleId);
    }
}
