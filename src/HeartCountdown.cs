/*
 * Subscribes to the player-info push event for its lifetime and, when the application regains
 * focus with a logged-in user, asks the server for energy recovery. Start subscribes and OnDestroy
 * unsubscribes, so the handler does not stay attached to the global event controller after this
 * object is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HeartCountdown : MonoBehaviour
{
    int tempEnergy;
    bool isStart = false;


    // Use this for initialization
    void Start()
    {
        GlobalManager.instance.eventController.PushPlayerInfoEvent += UserDataChange;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void EscapeOK()
    {
        Application.Quit();
    }

    void EscapeCancel()
    {

    }

    void UserDataChange(Player player)
    {


    }

    void CheckUserEnergy()
    {

        Debug.Log("CheckUserEnergy--- heart  was  full ");
        if (UserInstance.UserData == null)
        {
            return;
        }
        // Energy exactly 20 is treated as full.
        if (UserInstance.UserData.energy == 20)
        {
            Debug.Log(" UserInstance.UserData.energy  is  full   tell the player");

        }
    }


    #region 推送
    private List<string> getContent()
    {
        List<string> onename = new List<string>();
        onename.Add("春丽和龙渴望您回来带领他们走上胜利！");
        onename.Add("你有一封挑战书！快去迎战吧！");
        onename.Add("有人上门踢馆子！快回来把他们揍飞！");
        return onename;
    }


    /// <summary>
    /// Called by Unity on focus changes; only regaining focus sends a request, and only once user
    /// data exists.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            if (UserInstance.UserData != null)
            {
                new ReqLogin().EnegryRecover(EnegryRocoverBack);
            }
        }
        else
        {
      
        }
    }

    void EnegryRocoverBack(bool back)
    {

    }
    #endregion

    void OnDestroy()
    {
        GlobalManager.instance.eventController.PushPlayerInfoEvent -= UserDataChange;
    }

}
