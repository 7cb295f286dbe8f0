/*
 * Pet radar screen. It reads the player's saved PetPlace and shows each place entry as a marker
 * after a scanning animation. Clicking a marker opens a pet-mode gate selection. The search button
 * spends a daily free search or diamonds to get a new batch. A countdown based on the refresh time
 * asks the server for the current state when it ends, then runs InitView again. During the newbie
 * guide, InitView stops early, and OnClickSearch and OnClickPetItem drive the screen with fixed
 * data and no server calls.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class PetRadarView : EasyBaseView<PetRadarController>
{
    public UILabel timeLabel;
    public UILabel costLabel;
    public UILabel freeTimesLabel;
    public GameObject searchBtn;
    public UISprite searChBtnText;
    public GameObject itemPrefab;
    public GameObject centerPoint;
    public GameObject scanningEffect;
    public List<GameObject> appearPoint;
    public GameObject noPetTips;

    private PetPlace _petPlace;

    /// <summary>
    /// Entries that ShowPetItem draws, in order. Each entry uses the appearPoint marker at the same
    /// index.
    /// </summary>
    private List<PlaceInfo> _curRefreshPoint;

    private int _searchPetCount; //已搜索个数
    /// <summary>
    /// Stays 0 when no VipConst row matches the player's VIP level, in which case every search is
    /// paid.
    /// </summary>
    private int _totalTimes; //得到免费搜索总次数
    /// <summary>
    /// Set by ShowPetItem when any shown pet is a boss. Search then asks for confirmation before
    /// replacing the batch.
    /// </summary>
    private bool _hasBoss;

    public PetRadarView()
    {
        _totalTimes = 0;
    }


    public override void InitView()
    {
        UserInstance.CheckSubGuide(16);
        // While the guide step is below 10 and the guide view opens, the screen is handed to the
        // guide and returns early. In that case no saved data is loaded and the search button gets
        // no handler. At later steps the guide is reset and the normal screen loads.
        if (UserInstance.Guider.SmallStep < 10)
        {
            if (UserInstance.instance.LocalPlayerGuideMirror.radar != 0)//如果灵宠探测操作过就重置
            {
                UserInstance.Guider.ResetSmallStep();
            }
            if (NewbieGuideView.Open())
            {
                NewbieGuideView.Instance.petRadar = this;
                timeLabel.text = "00:00:00";
                costLabel.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            UserInstance.Guider.Reset();
        }

        _petPlace = UserInstance.instance.playerExtra.petPlace;
        _curRefreshPoint = _petPlace.petInfoList;
        UpdatePanel(_petPlace.refreshTime);
        UIEventListener.Get(searchBtn).onClick = Search;
    }

    /// <summary>
    /// 新刷新一批灵宠
    /// </summary>
    private void UpdatePanel(long time)
    {
        noPetTips.SetActive(false);
        ShowCountdown(time); //显示倒计时
        // Runs as a coroutine so the scan animation plays over several frames. ShowSearchState
        // runs straight away and does not wait for it.
        StartCoroutine(ShowPetItem());//刷新灵宠
        ShowSearchState(); //显示搜索次数或需钻石数
    }

    private IEnumerator ShowPetItem()
    {
        yield return new WaitForEndOfFrame();
        // The search button is disabled and greyed for the whole animation, and is turned back on
        // at the end of this coroutine.
        searchBtn.GetComponent<BoxCollider>().enabled = false;
        searchBtn.GetComponent<UISprite>().spriteName = "nocolor-button";
        searchBtn.GetComponent<UIButton>().normalSprite = "nocolor-button";
        GameTool.DeletChild(centerPoint.transform);
        for (int i = 0; i < appearPoint.Count; i++)
            appearPoint[i].SetActive(false);
        scanningEffect.SetActive(true);
        GameTool.PlaySoundEffect("uiCommon/Reader");
        // Assumes appearPoint has at least as many markers as there are refresh entries.
        for (int i = 0; i < _curRefreshPoint.Count; i++)
        {
            appearPoint[i].transform.localPosition = new Vector3(_curRefreshPoint[i].x, _curRefreshPoint[i].y);
            appearPoint[i].SetActive(true);
        }
        // The items below are created only after the 2.3 second scan. The "no pet" tip appears
        // only when the batch is empty.
        yield return new WaitForSeconds(2.3f);
        noPetTips.SetActive(_curRefreshPoint.Count <= 0);
        scanningEffect.SetActive(false);
        for (int i = 0; i < _curRefreshPoint.Count; i++)
        {
            PetConfig petConf = XmlSysConfig.PetConfig.Find(a => a.id == _curRefreshPoint[i].petId);
            GameObject go = NGUITools.AddChild(centerPoint, itemPrefab);
            go.transform.localPosition = new Vector3(_curRefreshPoint[i].x, _curRefreshPoint[i].y);
            PropItem propItem = go.GetComponent<PropItem>();
            if (propItem != null)
                propItem.InitHeadIconTexture(petConf.modelId.ToString());
            int quality = _curRefreshPoint[i].quality;
            UILabel tmpLabel = go.transform.FindChild("Name_Label").GetComponent<UILabel>();
            tmpLabel.text = petConf.name;
            // The entry's quality indexes PetHeadIcon.levelBgColor to pick the colour of the name
            // label.
            tmpLabel.color = PetHeadIcon.GetColorByValue(PetHeadIcon.levelBgColor[quality]);
            if (petConf.isBoss > 0)
            {
                _hasBoss = true;
            }
            GameObject tempGameObject = go.transform.FindChild("Icon_Texture").gameObject;
            tempGameObject.transform.FindChild("IsBoss").gameObject.SetActive(petConf.isBoss > 0 ? true : false);
            UIEventListener.Get(tempGameObject).onClick = OnClickItem;
            // Stores the gate id on the icon so OnClickItem can read it back as an int.
            UIEventListener.Get(tempGameObject).parameter = _curRefreshPoint[i].gateId;

            TweenScale tweenScale = tempGameObject.GetComponent<TweenScale>();
            // Each icon grows from 0.7 to full size over 1.47 seconds.
            tweenScale.duration = 1.47f;
            tweenScale.from = new Vector3(0.7f, 0.7f, 0.7f);
            tweenScale.to = Vector3.one;
            tweenScale.PlayForward();
            go.SetActive(true);
        }
        searchBtn.GetComponent<BoxCollider>().enabled = true;
        searchBtn.GetComponent<UISprite>().spriteName = "purple-pink-button-";
        searchBtn.GetComponent<UIButton>().normalSprite = "purple-pink-button-";
    }

    void ShowSearchState()
    {
        // Free searches left = VIP allowance - searches already used today. For example, 3 allowed
        // and 1 used shows "2/3". When none are left, the diamond price is shown instead.
        _searchPetCount = UserInstance.instance.DailyInfo.searchPetCount;
        VipConst vipConst = XmlSysConfig.VipConst.Find(a => a.vipLevel == UserInstance.UserData.vipLevel);
        if (vipConst != null)
        {
            _totalTimes = vipConst.freeRefreshPet;
        }
        if (_searchPetCount < _totalTimes)
        {
            freeTimesLabel.text = (_totalTimes - _searchPetCount) + "/" + _totalTimes;
            freeTimesLabel.gameObject.SetActive(true);
            costLabel.gameObject.SetActive(false);
            searChBtnText.spriteName = "free search";
        }
        else
        {
            costLabel.text = GetSearchCost() + string.Empty;
            costLabel.gameObject.SetActive(true);
            freeTimesLabel.gameObject.SetActive(false);
            searChBtnText.spriteName = "explore immediately";
        }
    }

    private static int GetSearchCost()
    {
        FuncMall mallConf;
        XmlSysConfig.FuncMall.TryGetValue("REFRESH_PET", out mallConf);
        // Uses the price of the "REFRESH_PET" mall entry, or 0 when that entry is missing.
        return mallConf != null ? mallConf.price : 0;
    }

    void ShowCountdown(long time)
    {
        if (time < 0)
        {
            return;
        }
        if (timeLabel == null)
        {
            return;
        }
        // Reuses the timer component already on the label, or adds one the first time, so repeated
        // calls do not stack timers.
        var timer = timeLabel.gameObject.GetComponent<TimerCountDown>() ??
                    timeLabel.gameObject.AddComponent<TimerCountDown>();
        // refreshTime is in milliseconds. Dividing by 1000 gives the whole seconds that
        // ConvertLongDateTime expects.
        var endTime = ConvertLongDateTime(time / 1000);
        // The batch ends 3 hours after the refresh time. For example, a refresh one hour ago gives
        // about 7200 seconds left.
        timer.totalSeconds = (int)(endTime.AddHours(3) - DateTime.Now).TotalSeconds;
        timer.OnChange = (ts, t) => { timeLabel.text = ts.ToString(); };
        timer.OnOver = () =>
        {
            new ReqPet().Show(CallBackReqPetCurState);
        };
    }

    private void CallBackReqPetCurState(PetPlace place)
    {
        UserInstance.instance.playerExtra.petPlace = place;
        // Stores the state returned by the server and rebuilds the whole view, which also restarts
        // the countdown.
        InitView();
    }

    public static DateTime ConvertLongDateTime(long d)
    {
        DateTime dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10^7, which turns them into
        // 100-nanosecond ticks. For example, d = 60 gives 600000000 ticks, which is 60 seconds.
        long lTime = long.Parse(d + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        // The ticks are added to 1970-01-01 after ToLocalTime converts it, so the result is a
        // local time.
        DateTime canConvertTime = dt1970.Add(toNow);
        return canConvertTime;
    }

    /// <summary>
    /// 搜索、探索
    /// </summary>
    void Search(GameObject go)
    {
        // The free-or-paid choice uses the counts from the last ShowSearchState call. When a boss
        // is shown, the same choice runs only after the player confirms.
        if (_hasBoss)
        {
            GlobalManager.instance.messageController.Show(string.Empty, "还有Boss灵宠未捕捉，是否继续进行探索？", () =>
            {
                if (_searchPetCount < _totalTimes) //免费搜索机会
                {
                    FreeSearch();
                }
                else
                {
                    SpendSearch();
                }
            }, null);
            return;
        }
        if (_searchPetCount < _totalTimes) //免费搜索机会
        {
            FreeSearch();
        }
        else
        {
            SpendSearch();
        }
    }

    void FreeSearch()
    {
        if (costLabel == null)
        {
            return;
        }
        // Hides the price straight away. The label setup from ShowSearchState is applied again
        // only when the reply arrives and UpdatePanel runs.
        costLabel.gameObject.SetActive(false);
        new ReqPet().Search(CallBackFreeSearch);
    }

    private void CallBackFreeSearch(PetPlace place)
    {
        if (place == null)
        {
            return;
        }
        // Saves the new batch in player data so a later InitView shows it, then redraws with the
        // new refresh time.
        UserInstance.instance.playerExtra.petPlace = place;
        _curRefreshPoint = place.petInfoList;
        UpdatePanel(place.refreshTime);
    }

    void SpendSearch()
    {
        // The diamond price is confirmed only on the first paid search. The flag is set before the
        // dialog, so cancelling still skips the dialog next time.
        if (!UserInstance.instance.userConfig.hasFirstSpendSearchPetRadar)
        {
            UserInstance.instance.userConfig.hasFirstSpendSearchPetRadar = true;
            GlobalManager.instance.messageController.Show(string.Empty, "花费" + GetSearchCost() + "钻石搜索？", () =>
            {
                new ReqPet().DiamondSearch(CallBackSpandSearch);
            }, null);
        }
        else
            new ReqPet().DiamondSearch(CallBackSpandSearch);
    }

    private void CallBackSpandSearch(PetPlace place)
    {
        if (place == null)
        {
            return;
        }
        UserInstance.instance.playerExtra.petPlace = place;
        _curRefreshPoint = place.petInfoList;
        UpdatePanel(place.refreshTime);
        // Reports the current mall price as the diamonds spent.
        GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.RadarSearch, GetSearchCost());
    }

    private static void OnClickItem(GameObject go)
    {
        int gateId = (int)UIEventListener.Get(go).parameter;
        new ReqPet().QueryGateInfo(CallBackQueryGateInfo, gateId);
    }

    private static void CallBackQueryGateInfo(PlaceInfo info)
    {
        // A null reply means the gate no longer has a pet, so a toast is shown instead of opening
        // the gate.
        if (info == null)
        {
            GlobalManager.instance.msgToastController.Show("该关卡没有灵宠出现！");
            return;
        }
        int chapterId = info.gateId;
        GateDefine gateConf = ChapterHelper.GetSingleGateDefine(chapterId);
        if (gateConf == null)
        {
            return;
        }
        // Opens the gate selection in pet mode. The gate's sectionId becomes ChapterId, its
        // chapterId becomes curSeason, and only this gate is listed.
        GateSlectController gateController = new GateSlectController()
        {
            ChapterId = gateConf.sectionId,
            isElite = false,
            isGetPetMode = true,
            curSeason = gateConf.chapterId,
            petId = info.petId
        };
        gateController.gateDefineData.Add(gateConf);
        gateController.gatteId = chapterId;
        gateController.petGateId = chapterId;
        UIManager.instance.NextMoudle(gateController);

    }

    /// <summary>
    /// 引导点击搜索
    /// </summary>
    public void OnClickSearch()
    {
        // Guide batch: one fixed entry for gate 3 and pet 5 at (-50, 50), built locally without a
        // server request.
        PlaceInfo info = new PlaceInfo()
        {
            gateId = 3,
            petId = 5,
            x = -50,
            y = 50
        };

        _petPlace = new PetPlace()
        {
            refreshTime = 0,
            petInfoList = new List<PlaceInfo>() { info }
        };

        _curRefreshPoint = _petPlace.petInfoList;
        timeLabel.text = "00:00:00";
        costLabel.gameObject.SetActive(false);
        freeTimesLabel.gameObject.SetActive(false);
        searChBtnText.spriteName = "explore immediately";
        StartCoroutine(ShowPetItem());
    }

    /// <summary>
    /// 引导点击灵宠
    /// </summary>
    public void OnClickPetItem()
    {
        GateDefine gateConf = ChapterHelper.GetSingleGateDefine(3);

        if (gateConf == null)
            return;

        GateSlectController gateController = new GateSlectController()
        {
            ChapterId = gateConf.sectionId,
            isElite = false,
            isGetPetMode = true,
            curSeason = gateConf.chapterId,
            petId = 5,
        };

        gateController.gateDefineData.Add(gateConf);
        gateController.gatteId = 3;
        gateController.petGateId = 3;
        // Uses the first entry of the guide batch, so OnClickSearch must run before this method.
        gateController.placeInfo = _curRefreshPoint[0];
        UIManager.instance.NextMoudle(gateController);
    }
}
