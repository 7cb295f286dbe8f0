/*
 * Displays the star trial board of cards in a grid, along with four once-per-day stunt buttons.
 * InitView requests the board, and ShowInfo stores it and builds one StarCardView per card. After
 * battle, BackShowInfo and CheckCardList refresh the views against the previous board. Stunts are
 * bit flags in ps.stuntState: double 1, clear 2, help 4, reset 8. A set bit marks the stunt as
 * used, and button sprite suffixes 1, 2 and 3 show normal, selected and used. The help stunt opens
 * a friend list whose entries carry the friend id in their GameObject name for HelpMeFight.
 */
using System.Linq;

public class StarpveView : EasyBaseView<StarpveController>
{
    public UIButton doubleBtn;
    public UIButton resetBtn;
    public UIButton helpBtn;
    public UIButton clearBtn;
    public UIGrid grid;
    public UnityEngine.GameObject tipsArea;
    public UnityEngine.GameObject topTip;
    public UnityEngine.GameObject cardGo;
    public UnityEngine.GameObject starGo;
    public UnityEngine.GameObject friendGo;
    public UnityEngine.GameObject friendPanel;
    public UnityEngine.GameObject noFriends;
    /// <summary>
    /// Card data in board order. viewList holds the views at the same indices, so index i in one
    /// pairs with index i in the other.
    /// </summary>
    private System.Collections.Generic.List<StarCard> cardList;
    public System.Action battleBackAction;
    public long helperPlayerId;
    public int selectedStunt;
    public UILabel yellowLabel;
    public UILabel whiteLabel;
    private System.Collections.Generic.List<StarCardView> viewList = new System.Collections.Generic.List<StarCardView>();
    public PlayerStar ps;
    public bool isUseEffect;
    private bool isDoubleUsed;
    private bool isHelpUsed;
    private bool isClearUsed;
    private bool isResetUsed;
    private PlayerStar lastPlayerStar;
    /// <summary>
    /// Flag of the stunt whose tip is open, or 0 when none is open. A second click on the same
    /// button uses it to close the tip.
    /// </summary>
    private int lastClickedStunt;

    const string stunt = "锦囊每天只能使用一次";
    public System.Action<long> HelpFight;
    public UnityEngine.GameObject colliderObj;

    public StarpveView()
        : base()
    {
    }

    public override void InitView()
    {
        // The query is asynchronous, so nothing is drawn until ShowInfo receives the board.
        ReqPlayerStar _reqPlayerStar_1480_8 = new ReqPlayerStar();
        _reqPlayerStar_1480_8.Query(this.ShowInfo);
    }

    private void ShowInfo(PlayerStar ps)
    {
        this.cardList = ps.cardList;
        this.ps = ps;
        this.StartCoroutine(this.SettingPageInfo());
        // If sub-guide 25 leaves the guide view open, the guide gets this view so it can drive
        // TouchCard.
        UserInstance.CheckSubGuide(25);
        {
            if (NewbieGuideView.Open())
            {
                NewbieGuideView.Instance.starpveView = this;
            }
        }
    }

    public void BackShowInfo(PlayerStar ps, int index)
    {
        // Keeps the previous board so CheckCardList can compare it. No views are rebuilt here.
        this.lastPlayerStar = this.ps;
        this.ps = ps;
        this.cardList = ps.cardList;
        this.ResetStunt(null);
    }

    public bool CheckCardList()
    {
        // Returns false when BackShowInfo has not supplied a previous board.
        if (this.lastPlayerStar == null)
        {
            return false;
        }
        this.StartCoroutine(this.ResetCardInfo());
        return true;
    }

    private System.Collections.IEnumerator ResetCardInfo()
    {
        System.Collections.Generic.List<StarCard> newCardList = this.cardList;
        System.Collections.Generic.List<StarCard> oldCardList = this.lastPlayerStar.cardList;
        {
            // State 10 counts as unopened. If the new board has fewer opened cards than the old
            // one (for example old 4, new 2), every view is reinitialized at once.
            int oldOpenCount = oldCardList.Count((StarCard a) => a.state != 10);
            int newOpenCount = newCardList.Count((StarCard a) => a.state != 10);
            if (oldOpenCount > newOpenCount)
            {
                int i = 0;
                {
                    while (i < newCardList.Count)
                    {
                        StarCard sc = newCardList[i];
                        this.viewList[i].Init(this, sc, i);
                        i++;
                    }
                }
            }
        }
        // After one frame, cards in state 0 are reinitialized one per frame, in board order.
        yield return new UnityEngine.WaitForEndOfFrame();
        {
            int i = 0;
            {
                while (i < newCardList.Count)
                {
                    StarCard sc = newCardList[i];
                    if (sc.state == 0)
                    {
                        this.viewList[i].Init(this, sc, i);
                        yield return new UnityEngine.WaitForEndOfFrame();
                        {
                            i++;
                            continue;
                        }
                    }
                    i++;
                }
            }
        }
        yield return new UnityEngine.WaitForEndOfFrame();
    }

    public void ExecuteBattleBackAction()
    {
        {
            if (this.battleBackAction != null)
            {
                this.battleBackAction();
            }
        }
        this.battleBackAction = null;
    }

    private System.Collections.IEnumerator SettingPageInfo()
    {
        // Both the list and the grid children are emptied so view indices start again at 0.
        this.viewList.Clear();
        GameTool.DeleteGridChild(this.grid.gameObject);
        Log.b("cardListcount: " + this.cardList.Count);

        for(int i = 0; i <this.cardList.Count; i++)
        {
            StarCard sc = this.cardList[i];
            var cardGameObject = NGUITools.AddChild(this.grid.gameObject, this.cardGo);
            StarCardView scv = cardGameObject.GetComponent<StarCardView>();
            scv.gameObject.SetActive(true);
            scv.Init(this, sc, i);
            this.viewList.Add(scv);
        }

        // Five cards per row, laid out immediately. ResetStunt then sets the button sprites once
        // the views exist.
        this.grid.maxPerLine = 5;
        this.grid.repositionNow = true;
        this.grid.Reposition();
        this.ResetStunt(null);
        yield return null;
    }

    public void ResetCardViewData()
    {
        for (int a = 0; a < this.cardList.Count; a++)
        {
            StarCard b = this.cardList[a];
            {
                // Cards beyond the number of existing views are skipped.
                if (this.viewList.Count > a)
                {
                    this.viewList[a].Init(this, b, a);
                }
            }
        }
    }

    /// <summary>
    /// Showing restarts the scale tween if the panel is already visible and clears onFinished, so a
    /// pending hide callback does not fire. Hiding plays the tween backward, then deactivates the
    /// panel and resets lastClickedStunt.
    /// </summary>
    private void ShowTips(bool show)
    {
        {
            TweenScale ts = this.tipsArea.GetComponent<TweenScale>();
            if (show)
            {
                {
                    if (this.tipsArea.gameObject.activeSelf)
                    {
                        ts.ResetToBeginning();
                    }
                }
                this.tipsArea.gameObject.SetActive(true);
                ts.onFinished.Clear();
                ts.PlayForward();
                return;
            }
        }
        {
            TweenScale st = this.tipsArea.GetComponent<TweenScale>();
            st.PlayReverse();
            st.AddOnFinished(new EventDelegate(delegate() {
                this.tipsArea.gameObject.SetActive(false);
                this.lastClickedStunt = 0;
            }));
        }
    }

    public void afterTweenTips()
    {
    }

    private bool toggleDisplay(int buttonStunt, UIButton uib)
    {
        // Clicking the same stunt again hides the tip, and clicking a different stunt shows it.
        this.ShowTips(this.lastClickedStunt != buttonStunt);
        this.lastClickedStunt = buttonStunt;
        // A used stunt only toggles the tip and returns false, so the callers skip the button
        // refresh.
        if ((this.ps.stuntState & buttonStunt) != 0)
        {
            return false;
        }
        {
            // Clicking the selected stunt again deselects it, turning frames off and setting
            // sprite suffix 1. Otherwise the stunt is selected, with frames on and suffix 2.
            if (this.selectedStunt == buttonStunt)
            {
                this.ChackCardState(false);
                this.selectedStunt = 0;
                this.lastClickedStunt = 0;
                this.ChangeBtnEffect(uib, 1);
            }
            else
            {
                this.ChackCardState(true);
                this.selectedStunt = buttonStunt;
                this.ChangeBtnEffect(uib, 2);
            }
        }
        return true;
    }

    public void OnClickDouble()
    {
        this.yellowLabel.text = "双倍锦囊每天只能使用一次";
        this.whiteLabel.text = "使用后可获得双倍的星座碎片数量";
        {
            if (!this.toggleDisplay(1, this.doubleBtn))
            {
                return;
            }
        }
        // The other buttons are refreshed while this one is excepted, so the sprite just set on it
        // stays.
        this.ResetStunt(this.doubleBtn);
    }

    public void SetAllFrame(bool b)
    {
        for (int a = 0; a < this.viewList.Count; a++)
        {
            this.viewList[a].SetFrontFrame(b);
            this.viewList[a].SetBackFrame(b);
        }
    }

    public void ChackCardState(bool state)
    {
        // When a type-1 card in state 20 exists, only its front frame changes. Otherwise the back
        // frames of all cards in state 10 change.
        StarCard scc = this.cardList.Find((StarCard a) => a.type == 1 && a.state == 20 &&a.state != 40);
           
        {
            if (scc != null)
            {
                StarCardView b = this.viewList.Find((StarCardView a) => a.sc == scc);
               
                {
                    b.SetFrontFrame(state);
                    return;
                }
            }
        }
        for (int c = 0; c < this.viewList.Count; c++)
        {
                if (this.viewList[c].sc.state == 10 && this.viewList[c].sc.state != 0)
                {
                    this.viewList[c].SetBackFrame(state);
                }
          }
    }

    public void OnClickHelp()
    {
        this.yellowLabel.text = "求助锦囊每天只能使用一次";
        this.whiteLabel.text = "使用后可求助好友进行战斗";
        {
            if (!this.toggleDisplay(4, this.helpBtn))
            {
                return;
            }
        }
        this.ResetStunt(this.helpBtn);
    }

    public void OnClickClear()
    {
        this.yellowLabel.text = "消除锦囊每天只能使用一次";
        this.whiteLabel.text = "使用后可消除一张塔罗牌";
        {
            if (!this.toggleDisplay(2, this.clearBtn))
            {
                return;
            }
        }
        this.ResetStunt(this.clearBtn);
    }

    public void ClosePanel()
    {
        // Shrinks the friend panel away and brings the top tip back.
        AppearEffect ae = new AppearEffect(AppearType.SHRINK);
        ae.EasyTurnOut(this.friendPanel);
        this.topTip.SetActive(true);
    }

    public void ShowSelectFriend(System.Collections.Generic.List<OtherPlayer> list)
    {
        this.StartCoroutine(this.OtherPlayerChoose(list));
    }

    private System.Collections.IEnumerator OtherPlayerChoose(System.Collections.Generic.List<OtherPlayer> list)
    {
        AppearEffect ae = new AppearEffect(AppearType.SHRINK);
        ae.EasyTurnIn(this.friendPanel);
        this.topTip.SetActive(false);
        // Finds the grid inside the friend panel by child name and empties it before filling it.
        UIGrid grid = this.friendPanel.transform.FindChild("grid").GetComponent<UIGrid>();
        GameTool.DeleteGridChild(grid.gameObject);
        Log.b("ddddddd" + list.Count);
        if (list.Count > 0)
        {
            this.noFriends.SetActive(false);
            int i = 0;
            {
                while (i < list.Count)
                {
                    UnityEngine.GameObject go = NGUITools.AddChild(grid.gameObject, this.friendGo);
                    go.SetActive(true);
                    go.transform.FindChild("Label_Name").GetComponent<UILabel>().text = "[5d411d]" + list[i].name;
                    go.transform.FindChild("Label_Level").GetComponent<UILabel>().text = "[a36e1e]Lv" + list[i].level;
                    go.transform.FindChild("Label_fighting").GetComponent<UILabel>().text = "[2f2117]" + list[i].fighting;
                    // The player id is stored as the GameObject name, and HelpMeFight parses it
                    // back.
                    go.name = list[i].playerId.ToString();
                    System.Collections.Generic.List<TinyPlayerRole> prlist = list[i].list;
                    {
                        int k = 0;
                        int j = 0;
                        {
                            // At most six roles are shown per friend. k advances only for non-null
                            // roles, so the next role reuses the slot of a null one, though every
                            // visited slot is activated.
                            while (j < prlist.Count && j < 6)
                            {
                                TinyPlayerRole tpr = prlist[j];
                                UnityEngine.Transform t = go.transform.FindChild("TeamIcon");
                                UnityEngine.Transform item = t.GetChild(k);
                                {
                                    if (tpr != null)
                                    {
                                        k++;
                                        Log.b("roleId:" + tpr.roleId);
                                        var headInfo = item.GetComponent<HeadInfo>();
                                                headInfo.Init(tpr);
                                    }
                                }
                                item.gameObject.SetActive(true);
                                j++;
                            }
                        }
                    }
                    i++;
                }
            }
        }
        else
        {
            this.noFriends.SetActive(true);
        }
        yield return null;
    }

    public void HelpMeFight(UnityEngine.GameObject go)
    {
        {
            // long.Parse throws if the name is not a number.
            long otherPlayerId = long.Parse(go.name);
            Log.b("playerId:" + otherPlayerId);
            this.HelpFight(otherPlayerId);
            this.ClosePanel();
        }
    }

    public void OnClickReset()
    {
        // If the label still holds the reset tip, this click hides the tip and blanks the label.
        // The next click shows it again.
        bool donotShowTips = this.yellowLabel.text.Contains("重置");
        this.yellowLabel.text = "重置锦囊每天只能使用一次";
        this.whiteLabel.text = "使用后将重置所有已翻开的塔罗牌，VIP10 开启。";
        this.ShowTips(!donotShowTips);
        {
            if (donotShowTips)
            {
                this.yellowLabel.text = string.Empty;
            }
        }
        {
            // When reset is already used, the method returns here without refreshing the buttons.
            if ((this.ps.stuntState & 8) != 0)
            {
                return;
            }
        }
        {
            // Below VIP 10 the player is offered the VIP screen. Otherwise a confirmation sends
            // the reset request, and ShowInfo rebuilds the board from the reply.
            if (UserInstance.instance.USER_DATA.vipLevel < 10)
            {
                GlobalManager.instance.messageController.Show(string.Empty, "VIP10级开启", "查看VIP", "取消", delegate() {
                    UIManager.instance.NextMoudle(new ChargeAndVIPController());
                }, null);
            }
            else
            {
                GlobalManager.instance.messageController.Show(string.Empty, "确认重置星座副本？", delegate() {
                    ReqPlayerStar _reqPlayerStar_0_80 = new ReqPlayerStar();
                    _reqPlayerStar_0_80.Reset(this.ShowInfo);
                }, delegate() {
                });
            }
        }
        // Runs at once, before any reset reply arrives.
        this.ResetStunt(null);
    }

    private void ResetStunt(UIButton except)
    {
        this.StartCoroutine(this.ResetStuntCoroutine(except));
    }

    private System.Collections.IEnumerator ResetStuntCoroutine(UIButton except)
    {
        // Parallel arrays: index i pairs a button with its stunt bit.
        UIButton[] uis = new UIButton[]{this.doubleBtn, this.resetBtn, this.clearBtn, this.helpBtn};
        int[] flags = new int[]{1, 8, 2, 4};
        int i = 0;
        {
            while (i < uis.Length)
            {
                UIButton uib = uis[i];
                int flag = flags[i];
                {
                    // The excepted button keeps its current sprite.
                    if (except == null || uib != except)
                    {
                        // Used stunts get suffix 3 and lose their selection, and the rest get 2 if
                        // selected, else 1. For example, stuntState 5 marks double and help as
                        // used.
                        if ((this.ps.stuntState & flag) != 0)
                        {
                            this.ChangeBtnEffect(uib, 3);
                            if (this.selectedStunt == flag)
                            {
                                this.selectedStunt = 0;
                            }
                        }
                        else
                        {
                            this.ChangeBtnEffect(uib, (this.selectedStunt == flag) ? 2 : 1);
                        }
                    }
                }
                i++;
            }
        }
        yield break;
    }

    private void ChangeBtnEffect(UIButton u, int plus)
    {
        // The last character of the sprite name is replaced by the state digit, so a name ending
        // in 1 with plus 2 becomes the same name ending in 2.
        string curName = u.normalSprite;
        string prefix = curName.Substring(0, curName.Length - 1);
        string newName = prefix + plus;
        {
            // State 3 goes through ChapterHelper.ChangeButtonSprite, while states 1 and 2 only set
            // normalSprite.
            if (plus == 3)
            {
                ChapterHelper.ChangeButtonSprite(u, newName);
            }
            else
            {
                u.normalSprite = newName;
            }
        }
    }

    public void CurButtonState()
    {
        UIButton[] uis = new UIButton[]{this.doubleBtn, this.resetBtn, this.clearBtn, this.helpBtn};
    }

    /// <summary>
    /// Each used bit turns all card frames off once per view instance, tracked by the isXUsed
    /// flags, so later calls with the same bits set do nothing.
    /// </summary>
    public void CheckEffectUsed()
    {
        {
            if ((this.ps.stuntState & 1) != 0 && !this.isDoubleUsed)
            {
                this.SetAllFrame(false);
                this.isDoubleUsed = true;
            }
        }
        {
            if ((this.ps.stuntState & 4) != 0 && !this.isHelpUsed)
            {
                this.SetAllFrame(false);
                this.isHelpUsed = true;
            }
        }
        {
            if ((this.ps.stuntState & 2) != 0 && !this.isClearUsed)
            {
                this.SetAllFrame(false);
                this.isClearUsed = true;
            }
        }
        {
            if ((this.ps.stuntState & 8) != 0 && !this.isResetUsed)
            {
                this.SetAllFrame(false);
                this.isResetUsed = true;
            }
        }
    }

    public void SetCollider(bool status)
    {
        this.colliderObj.SetActive(status);
    }
    //新手引导
    public void TouchCard(int index)
    {
        // Guide entry point: marks the view at index as guide-driven, uses index as its step, then
        // clicks it. index must be a valid viewList index.
        this.viewList[index].isNewBeiGuideShow = true;
        this.viewList[index].newBeiGuideStep = index;
        this.viewList[index].BtnOnClick();
    }
}
