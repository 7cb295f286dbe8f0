/*
 * Shows the charge popup at most once per player id: prefChargeLevel caches the PlayerPrefs flag,
 * where 0 means not loaded, 1 is the default and 2 means already shown.
 */
using UnityEngine;

public class PrefHelper
{   
    public static bool ShowPrefChargeLevel(){
        var pID = UserInstance.UserData.playerId;
        var key = "CHARGE-POPUP-" + pID;

        if (UserInstance.instance.prefChargeLevel == 0)
        {
            UserInstance.instance.prefChargeLevel = PlayerPrefs.GetInt(key, 1);
        }

        if (UserInstance.instance.prefChargeLevel == 2)
        {
            return false;
        }

        var _activity = UserInstance.instance.playerExtra.activityList.Find(a => a.id == 97);
        if (_activity == null)
        {
            return false;
        }

        // The popup appears once the player's level reaches the activity's vtype, for example
        // vtype 10 and level 12.
        if (_activity.vtype <= UserInstance.UserData.level)
        {
            GlobalManager.instance.ChargePopUpController.Show();
            UserInstance.instance.prefChargeLevel = 2;
            PlayerPrefs.SetInt(key, 2);
            return true;
        }

        return false; 
    }
}
