/*
 * Builds one row of the friend list, the invite list or the local player's own card, filling name,
 * face value, title sprite and head icon. The click handler acts on what the last Init call set
 * up. In invite mode (InitInvaiteInfo) it sends an invite using eventId and playerId. Otherwise it
 * opens that player's house, with GmId getting its own query. The overload without arguments shows
 * the local user and does not set playerId.
 */
using UnityEngine;

public class FriendHouseInfo : MonoBehaviour {
    /// <summary>
    /// Player id that Init(friend) always shows with the gold "go to his house" button and that
    /// OnClickGoFriendsHome sends to ReqGuide.QueryGmHouse instead of the normal house query.
    /// </summary>
    public const int GmId = 19;

    public UILabel label_name;
    public UILabel label_face;

    public UISprite sprite_title;
    public HeadIconItem headItem;


    public UISprite button_name;
    public UISprite button_fName;
    public GameObject obj_hasSend;

    public long playerId;

    /// <summary>
    /// Not set anywhere in this class; it must be assigned before an invite click, since Invite
    /// sends it with playerId.
    /// </summary>
    public long eventId;


    bool isInvatie = false;

    public void Init()
    {
        label_name.text = UserInstance.UserData.name;
        label_face.text = UserInstance.UserData.face.ToString();
        sprite_title.spriteName = (GameTool.GetFaceTitle(UserInstance.UserData.sex, UserInstance.UserData.faceLevel));
        
        headItem.SetHeadIcon(UserInstance.UserData.head);
        
    }
    public void Init(PlayerFriendInfo friend)
    {
        playerId = friend.playerId;
        label_name.text = friend.name;
        label_face.text = friend.faceTotal.ToString();
        sprite_title.spriteName = (GameTool.GetFaceTitle(friend.sex, friend.faceLevel));

        headItem.SetHeadIcon(friend.head);

        // Picks the button sprite from sosStatus: 0 gives "go to his house" on gold, 1 gives "sos"
        // on purple-pink, and any other value gives "call" on purple-pink.
        string name =friend.sosStatus == 0? "go to his house" : friend.sosStatus == 1 ? "sos" : "call";
        string fName = friend.sosStatus == 0 ? "gold-button-small" : "purple-pink-button-small";
		
		
		if(friend.playerId==GmId)
		{
			name = "go to his house";
            fName = "gold-button-small";
		}
        button_name.spriteName =name;
        // The sprite names differ in size, so the button is snapped to its native pixel size and
        // then halved, as SetButtonState also does.
        button_name.MakePixelPerfect();
        button_name.transform.localScale=Vector3.one*0.5f; 
        button_fName.spriteName=fName;
        if (friend.sosStatus == 2)
        {
            Debug.Log("coming");
            TweenScale ts = button_fName.GetComponent<TweenScale>();
            ts.gameObject.SetActive(true);
            ts.PlayForward();
        }
    }

    /// <summary>
    /// init the invate info 
    /// </summary>
    /// <param name="friend"></param>
    public void InitInvaiteInfo(PlayerFriendInfo friend)
    {
        isInvatie = true;
        playerId = friend.playerId;
        label_name.text = friend.name;
        label_face.text = friend.faceTotal.ToString();
        sprite_title.spriteName = (GameTool.GetFaceTitle(friend.sex, friend.faceLevel));
        headItem.SetHeadIcon(friend.head);
        // An inviteStatus of 0 calls SetButtonState(true), which at once shows the sent marker and
        // hides the button.
        SetButtonState(friend.inviteStatus==0);
    }



    public void OnClickGoFriendsHome()
    {
        if (isInvatie)
        {
            new ReqDollHouseEvent().Invite(InviateCallBack, eventId, playerId);

            return;
        }



        // The player id is stored on the controller before the query, so the shared callback knows
        // whose house the returned data belongs to.
        MainDollHouseView.Instance.GetController().playerId = this.playerId;

        if (playerId == GmId)
        {
            ReqGuide req = new ReqGuide();
            req.SetContext(StrictContext.GetDefault());
            req.QueryGmHouse(MainDollHouseView.Instance.GetOtherFriendHouseDataCallback);
            return;
        }

        new ReqDollHouse().QueryOthersHouses(MainDollHouseView.Instance.GetOtherFriendHouseDataCallback, playerId);
    }


    void InviateCallBack(bool isSuccess)
    {
        Debug.Log("邀请结果:  " + isSuccess);
        // A failed invite leaves the button as it was, so the player can try again.
        if (isSuccess)
        {
            SetButtonState(isSuccess);
           
           
        }
    }

    void SetButtonState(bool state)
    {
        button_name.spriteName = state ? "invitation" : "invite";
        string fName = "purple-pink-button-small";
        button_fName.spriteName = fName;
        button_name.MakePixelPerfect();
        button_name.transform.localScale = Vector3.one * 0.5f;
        // Only the true state changes visibility; false swaps the sprites but does not re-enable a
        // button that was already hidden.
        if (state)
        {
            button_fName.gameObject.SetActive(false);
            obj_hasSend.SetActive(true);
        }


    }
}
