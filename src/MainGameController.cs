/*
 * Controller of the main page. DoShow sets isBack and starts the main background sound before the
 * base show. OnShow greets, lays out the top activity buttons and, unless a new function is being
 * introduced, runs any queued action, the newbie guide, the pet radar check and the task tips. The
 * top bar layout depends on the states of activities 98 and 3 and on the seven-day status.
 */
using System;

[PrefabAttr("GameView/Prefab_MainPage")]
[NoStaticTop]
public class MainGameController : EasyBaseController<UIMainGameView>
{
    public DollHouseInfo dollHouseInfo;

    public bool isBack;

    public bool isShowPetRadarRedPoint;
    public Action action;

    public override void DoShow(BaseController subMoudle, object obj)
    {
        isBack = true;
        UIManager.instance.LoadAudioSoundEffect("Main_background", true);
        base.DoShow(subMoudle, obj);

    }

    public override void OnShow()
    {
        UIMainGameView mainGameView = view;
        if (mainGameView != null)
        {
            mainGameView.SayHello();
        }

        CheckAndSetFirstChargePosition();

        // 检查有无新功能开启
        if (UserInstance.Guider.IsNewFunctionAppend())
        {
            // Returning here skips everything below for this show; action stays queued for a later
            // OnShow.
            return;
        }

        // 如果还有有下个事件没有结束  则触发
        if (action != null)
        {
            action();
            // Cleared after running so the queued action fires only once.
            action = null;
        }

        // 如果新手有开启指导教学  则需要打开新手界面
        if (NewbieGuideView.Open())
        {
            UnityEngine.Debug.LogError("NewbieGuideView  OnShow");
        }

        CheckPetRadarInfo();
        UpdatePetRadarRedPoint();
        view.ShowTaskTips();

        if (PetPreFightView.Instance != null && PetPreFightView.Instance.goFight3D != null)
        {
            //出现没删除掉的3d场景的bug
            UnityEngine.Object.Destroy(PetPreFightView.Instance.goFight3D);
            // Clearing the reference keeps later shows from destroying it again.
            PetPreFightView.Instance.goFight3D = null;
        }
    }

    private void CheckPetRadarInfo()
    {
        //检查是否要更新宠物雷达信息
        long refreshTime = UserInstance.instance.playerExtra.petPlace.refreshTime;
        // refreshTime is divided by 1000 before conversion, and a new request is sent once more
        // than 3 hours have passed since it; 4 hours triggers it, 2 hours does not.
        DateTime cTime = PetRadarView.ConvertLongDateTime(refreshTime / 1000);
        if ((DateTime.Now - cTime.AddHours(3)).TotalSeconds > 0)
        {
            // The reply replaces the stored petPlace through CallBackReqPetCurState.
            new ReqPet().Show(CallBackReqPetCurState);
        }
    }

    private void CallBackReqPetCurState(PetPlace petPlace)
    {
        UserInstance.instance.playerExtra.petPlace = petPlace;
    }

    private void UpdatePetRadarRedPoint()
    {
        int count = UserInstance.instance.playerExtra.petPlace.petInfoList.Count;
        // The red point shows whenever the stored place lists any pet.
        isShowPetRadarRedPoint = count > 0;
    }

    private void CheckAndSetFirstChargePosition()
    {
        bool hide = false;
        //首冲是否隐藏
        ActivityControl chargeFirst = UserInstance.instance.playerExtra.activityList.Find(a => a.id == 98);
        if (chargeFirst != null && !chargeFirst.isActive)
        {
            foreach (var item in view.topActivityButtons)
            {
                //留下的按钮
                if (item.name != "ChargeAndVip" && item.name != "WantStrong")
                {
                    item.gameObject.SetActive(false);
                }
                else
                    item.gameObject.SetActive(true);
            }
            ResetTopActivityPosition();
            return;
        }
        ActivityControl sevenDayLogin = UserInstance.instance.playerExtra.activityList.Find(a => a.id == 3);
        if (sevenDayLogin != null && !sevenDayLogin.isActive)
        {
            hide = true;
        }
        // A status of 127 or more also sets hide.
        int bit = UserInstance.instance.playerExtra.sevenDays.status; ;
        if (bit >= 127)
        {
            hide = true;
        }
        if (!hide)
        {
            // SetTomorrowGet is called only when neither check set hide.
            view.SetTomorrowGet();
        }
        ResetTopActivityPosition();
    }
    /// <summary>
    /// 重置菜单栏活动图标位置
    /// </summary>
    public void ResetTopActivityPosition()
    {
        int count = 0;
        foreach (var item in view.topActivityButtons)
        {
            if (item.gameObject.activeSelf)
            {
                UnityEngine.Vector3 p = item.localPosition;
                // Visible buttons are packed at x = -200 + 100 * order with y and z kept, so the
                // third visible one goes to x = 0. Hidden buttons keep their old position.
                item.localPosition = new UnityEngine.Vector3(-200 + count * 100, p.y, p.z);
                count++;
            }
        }
    }

}
