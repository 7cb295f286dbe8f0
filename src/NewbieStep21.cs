/*
 * Saves and leaves the pre-fight view, opens the role list, touches its second role, and moves
 * through roleShowView's exp, equipment and skill tabs and their upgrades; two steps read role 4's
 * state to decide what ForceNext receives.
 */
using UnityEngine;

public class NewbieStep21 : NewbieBigStep
{
    public void Step_21_0_0()
    {
        NewbieGuideView.Instance.preFightView.OnClickSaveSiSi();
    }

    public void Step_21_0_1()
    {
        NewbieGuideView.Instance.preFightView.ClickBack();
    }

    public void Step_21_1_0()
    {
        NewbieGuideView.Instance.Close();
        NewbieGuideView.Instance.mainGameView.OnClick_Role();
    }

    public void Step_21_1_1()
    {
        UnityEngine.Debug.LogError("DDDDDDDDDDDDDDDDDDD");
        Transform transform = NewbieGuideView.Instance.roleView.grid.transform.GetChild(1);
        RoleItem component = transform.gameObject.GetComponent<RoleItem>();
        component.OnTouchRole(RoleController.GotoType.NON);

        // Both checks can pass: with role 4 at level 3 and one of its equipment entries above
        // level 1, ForceNext gets 21, 3, 0 and then 21, 4, 0, and the second call is the last one
        // made.
        if (UserInstance.MyRole(4).level > 1)
        {
            Log.b("ISSTEP 213");
            UserInstance.Guider.ForceNext(21, 3, 0);
        }

        if (UserInstance.instance.playerExtra.roleEquipList.Find(a => a.roleId == 4 && a.level > 1) != null)
        {
            Log.b("ISSTEP 214");
            UserInstance.Guider.ForceNext(21, 4, 0);
        }
        UnityEngine.Debug.LogError("FFFFFFFFFFFFFFFFFFFFF");
    }

    public void Step_21_1_2()
    {
        NewbieGuideView.Instance.roleShowView.TouchExp();
    }

    public void Step_21_2_0()
    {
        NewbieGuideView.Instance.roleShowView.UpgradeRoleFiveLevel(5f);
    }

    public void Step_21_2_1()
    {
    }

    public void Step_21_3_0()
    {
        NewbieGuideView.Instance.roleShowView.ToucEquipment();
    }

    public void Step_21_3_1()
    {
        NewbieGuideView.Instance.roleShowView.UpgradeAllEquipment(4f);
    }

    public void Step_21_4_0()
    {
        NewbieGuideView.Instance.roleShowView.ToucSkillTab();
    }

    public void Step_21_4_1()
    {
        NewbieGuideView.Instance.roleShowView.UpgradeSkill(2f);

        // This passes the method's own numbers to ForceNext, so with skill1Level at 2 it is called
        // again with 21, 4, 1; only at 4 or above does the guide view close.
        if (UserInstance.MyRole(4).skill1Level < 4)
        {
            UserInstance.Guider.ForceNext(21, 4, 1);
        }
        else
        {
            NewbieGuideView.Instance.Close();
        }
    }
}
