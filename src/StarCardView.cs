/*
 * Drives one card on the StarpveView board. It maps the server card's state and type to a display
 * status, flips the card with two rotation tweens, and sends open, fight or help requests through
 * ReqPlayerStar. Replies reach OpenBack, which replaces the card data, updates the parent view,
 * and either flips the card or greys a fight card that is now cleared. Fights go through
 * BattleBack, which stores the battle data in BattleInstance. It also leaves a callback on the
 * parent view, so the card face is redrawn when StarpveController is shown again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarCardView : MonoBehaviour
{

    public GameObject back;
    public GameObject front;
    public UIGrid grid;
    public UILabel cardName;
    public UISprite topIcon;

    /// <summary>
    /// A new CardStatus is the enum's zero, CLOSED, until CheckStatus sets it.
    /// </summary>
    private CardStatus status = new CardStatus();
    private int index;
    public StarCard sc;
    public PropItem pi;
    public UIAtlas atlasHeadIco;
    public UIAtlas atlasStarPvp;
    private StarpveView superView;
    private Vector3 zoom = new Vector3(1.8f, 1.8f, 1.8f);

    private bool frontHighlight;
    private bool backHighlight;
    public GameObject battleVictory;
    public GameObject FxBattle;
    public GameObject FxTurnBack;
    public GameObject FxBoom;
    public UIPanel basePanel;
    public GameObject goPiece;
    public TweenRotation trClean;

    /// <summary>
    /// 判断是否是新手引导
    /// </summary>
    public bool isNewBeiGuideShow = false;
    /// <summary>
    /// 0开宝箱，其他打战斗
    /// </summary>
    public int newBeiGuideStep = 0;

    private List<Award> gotAward = new List<Award>();  //开牌的得到物品 
    /// <summary>
    /// Static, so it is shared by every card; BattleBack sets it to the pets returned for the
    /// battle.
    /// </summary>
    public static List<PlayerPet> HelpPlayerPet = new List<PlayerPet>();

    public void Init(StarpveView view, StarCard sc, int index)
    {
        this.index = index;
        this.superView = view;
        this.sc = sc;
        // States 20, 30, 40 and 50 are face-up cards, drawn at once; state 40 gets no battle
        // effect. Any other state stays face down.
        if (sc.state == 20 || sc.state == 40 || sc.state == 30 || sc.state == 50)
        {
            front.SetActive(true);
            if (sc.state != 40) { FxBattle.SetActive(true); }
            StartCoroutine(ShowFront());
        }
        else
        {
            front.SetActive(false);
            CheckStatus();
        }
    }
    private Vector3 nowPos = new Vector3(0, 0, 0);

    /// <summary>
    /// 检查当前卡片状态
    /// </summary>
    private void CheckStatus()
    {
        // The checks run in order, and a later match overrides an earlier one. A state matched by
        // none of them, such as 60, leaves status unchanged.
        if (sc.state == 10) { status = CardStatus.CLOSED; }
        // 20，30表示现在可打,30还包括随机效果，20则没有，		
        if ((sc.state == 20 && sc.type == 1) || sc.state == 30) { frontHighlight = true; status = CardStatus.OPEN_FOR_FIGHT; }

        //有10，20，『30 多加 上限』，40状态表示已得到的，20和30之外的状态都表示正面朝上的卡，不是本场战斗中翻开的
        if ((sc.state == 20 && sc.type != 1) || sc.state == 40) { status = CardStatus.GOT; }

        // For example, state 40 with type 1 first becomes GOT above and then also shows the
        // victory mark.
        if (sc.type == 1 && sc.state == 40)
        {//如果是战斗卡，已经战斗完成
            status = CardStatus.GOT;
            battleVictory.gameObject.SetActive(true);
        }
        if (sc.state == 50)//清除干尽
        {
            Log.Error("CLEAN");
            trClean.gameObject.SetActive(true);
            status = CardStatus.CLEANED;
            FxBattle.SetActive(false);

        }
        if (sc.state == 0)//破碎
        {
            Log.Error("CLEAN");
            BlackWhite.ToGray(gameObject);

            status = CardStatus.CLOSED_BROKE;
        }
    }

    private void EnableHighlight()
    {
        ChangeBackGround(front, frontHighlight);
        ChangeBackGround(back, backHighlight);
    }

    private void ChangeBackGround(GameObject go, bool highlight)
    {
        // For example, the front with highlight on becomes "card_front_02", and the back without
        // it becomes "card_back_01".
        string backGround = "card_back_0";
        string isHiglight = highlight ? "2" : "1";
        if (go != back)
            backGround = "card_front_0";

        go.GetComponent<UISprite>().spriteName = backGround + isHiglight;

    }
    IEnumerator ShowFront()
    {
        // Status is refreshed before drawing. Type 1 shows an NPC head, type 2 shows the bomb icon
        // and has its battle effect turned off, and type 0 shows the goods icon.
        CheckStatus();
        if (sc.type == 1)
        {
            topIcon.spriteName = "icon_battle";
            pi.InitHeadIconTexture(GetModelId() + "");
            goPiece.SetActive(false);
        }
        if (sc.type == 2)
        {
            topIcon.spriteName = "icon_shit";
            pi.InitTexture("icon_bomb");
            FxBattle.SetActive(false);
            goPiece.SetActive(false);
        }
        if (sc.type == 0)
        {
            topIcon.spriteName = "icon_lucy";
            pi.InitTextureWithoutGD(sc.goodsId);
        }
        cardName.text = sc.name;
        GameTool.DeleteGridChild(grid.gameObject);
        // One star item is added per starNum, cloned from the parent view's star template.
        for (int i = 0; i < sc.starNum; i++)
        {
            GameObject star = NGUITools.AddChild(grid.gameObject, superView.starGo);
            star.SetActive(true);
        }
        // The grid is repositioned and the highlight applied only after a 0.5 s wait.
        yield return new WaitForSeconds(0.5f); grid.repositionNow = true; grid.Reposition(); EnableHighlight();
    }

    private int GetModelId()
    {
        // With integer division, player level 45 and starNum 3 give 11100 + 44/20*10 + 3 = 11123.
        // If no NPC has that gate id, Find returns null and reading modelId throws.
        int gateId = 11100 + (UserInstance.UserData.level - 1) / 20 * 10 + sc.starNum;
        NpcRole npc = XmlSysConfig.NcpRoleList.Find(a => a.gateId == gateId);
        return npc.modelId;
    }

    public void BtnOnClick()
    {
        // GOT and CLEANED cards ignore clicks.
        if (status == CardStatus.CLOSED_BROKE) { return; }
        if (status == CardStatus.CLOSED) { ClickTurn(); return; }
        if (status == CardStatus.OPEN_FOR_FIGHT) { DoFight(); return; }
    }


    /// <summary>
    /// 点击翻牌
    /// </summary>
    void ClickTurn()
    {
        ReqPlayerStar req = new ReqPlayerStar();
        if (isNewBeiGuideShow)
        {
            // In the guide, step 0 opens a lucky card and any other step opens a battle card,
            // whichever card was clicked.
            if (newBeiGuideStep == 0)
            {
                Debug.LogError("NewbieGuideOpenLucky");
                req.NewbieGuideOpenLucky(OpenBack);
            }
            else
            {
                Debug.LogError("NewbieGuideOpenBattle");
                req.NewbieGuideOpenBattle(OpenBack);
            }
        }
        else
        {
            req.Open(OpenBack, index, superView.selectedStunt);
        }
    }

    /// <summary>
    /// 挑战
    /// </summary>
    void DoFight()
    {
        ReqPlayerStar req = new ReqPlayerStar();
        // Stunt 2 opens the fight card with the same request as a flip. Stunt 4 asks for helpers
        // first, and any other stunt starts the fight directly with no helper.
        if (superView.selectedStunt == 2)
        {
            req.Open(OpenBack, index, superView.selectedStunt);
        }
        else if (superView.selectedStunt == 4)
        {
            // HelpMeFight is stored on the parent view; when a friend is picked, it starts the
            // fight with that player's id.
            superView.HelpFight = HelpMeFight;
            req.Help(superView.ShowSelectFriend);
        }
        else
        {
            req.StartFight(BattleBack, index, 0, superView.selectedStunt == 1);
        }
    }
    public void HelpMeFight(long playerId)
    {
        ReqPlayerStar req = new ReqPlayerStar();
        req.StartFight(BattleBack, index, playerId, superView.selectedStunt == 1);

    }
    void BattleBack(BattlePosInfo bpi, List<PlayerPet> listPet)
    {
        // The parent view keeps this action, so the card face is redrawn after the battle when the
        // controller's OnShow runs it.
        superView.battleBackAction = () =>
        {
            StartCoroutine(ShowFront());
        };
        BattleBeforeLoadingController sscc = new BattleBeforeLoadingController();
        sscc.battleType = RoleExecuteType.PVE_STARPVE;
        HelpPlayerPet = listPet;

        BattleInstance.PosInfo = bpi;
        // Uses the same gate formula as GetModelId, so the battle gate matches the NPC shown on
        // the card.
        BattleInstance.instance.CURR_BATTLE_GATEID = GetGateId();
        BattleInstance.instance.CURR_BATTLE_MODEL = index;
        sscc.TurnBattle();
    }
    public int GetGateId()
    {
        return 11100 + (UserInstance.UserData.level - 1) / 20 * 10 + sc.starNum;
    }
    void OpenBack(PlayerStar ps, List<Award> list)
    {
        gotAward = list;
        Log.Error("listsize:" + gotAward.Count);
        superView.BackShowInfo(ps, index);
        // The card data is replaced from the server's list at this card's index before anything is
        // redrawn.
        sc = ps.cardList[index];

        if (sc.state == 50)
        {
            // This still reads the status from before the reply, because ShowFront's CheckStatus
            // has not run yet. A fight card that became state 50 is greyed in place and is not
            // flipped.
            if (this.status == CardStatus.OPEN_FOR_FIGHT)
            {
                BlackWhite.ToGray(gameObject);
                FxBattle.SetActive(false);
                StartCoroutine(SetCleanTween());
            }
            else
            {

                StartCoroutine(ShowFront());
                TurnCard();
            }
        }
        else
        {
            StartCoroutine(ShowFront());
            TurnCard();
        }


    }
    IEnumerator SetCleanTween()
    {
        yield return new WaitForSeconds(0.5f);
        trClean.gameObject.SetActive(true);
    }
    IEnumerator ForceMoveBack(Vector3 originalPos)
    {
        Vector3 opos = originalPos;
        yield return new WaitForSeconds(2f);
        UITweener[] uis = gameObject.transform.GetComponents<UITweener>();
        foreach (UITweener u in uis)
        {
            if (u != null) { Destroy(u); }
        }
        gameObject.transform.localPosition = opos;
        basePanel.sortingOrder = 1;
        gameObject.GetComponent<UIPanel>().depth = 100;
        gameObject.transform.localScale = Vector3.one;
        superView.SetCollider(false);
    }
    public void TurnCard()
    {
        // The parent's collider is turned on for the flip and off again in PutCardBack.
        superView.SetCollider(true);
        nowPos = gameObject.transform.localPosition;
        TweenRotation tween = gameObject.AddComponent<TweenRotation>();
        tween.from = new Vector3(0, 0, 0);
        // The first tween turns the card to 88 degrees, nearly edge-on, where turn swaps the face
        // before turning it back in 0.35 s.
        tween.to = new Vector3(0, 88, 10);
        tween.duration = 0.5f;
        tween.AddOnFinished(new EventDelegate(turn));
        tween.PlayForward();
    }
    public void turn()
    {
        front.SetActive(!front.activeSelf);
        TweenRotation tween = gameObject.AddComponent<TweenRotation>();
        tween.from = new Vector3(0, 88, 10);
        tween.to = new Vector3(0, 0, 0);
        tween.duration = 0.35f;
        tween.AddOnFinished(() =>
        {
            // A bomb card shows the explosion, clears every frame and ends the game after 0.5 s;
            // any other card goes to PutCardBack.
            if (sc.type == 2) { FxBoom.SetActive(true); superView.SetAllFrame(false); StartCoroutine(GameOver()); }
            else { PutCardBack(); }
        });
        tween.PlayForward();
    }
    private void PutCardBack()
    {
        Log.Error("PutCardBack");
        superView.CheckCardList();
        StartCoroutine(ShowFx());
        superView.SetAllFrame(false);
        superView.SetCollider(false);

        // Stunts 1, 2, 4 and 8 make the parent re-check card states after a flip.
        if (superView.selectedStunt == 1 || superView.selectedStunt == 4 || superView.selectedStunt == 2 || superView.selectedStunt == 8)
        {
            superView.ChackCardState(true);
        }

        superView.CheckEffectUsed();
        // Awards are announced only when the reply had some and the card is not a bomb.
        if (gotAward.Count > 0 && sc.type != 2)
        {
            GlobalManager.instance.messageItemController.Show(gotAward);
        }
    }
    IEnumerator ShowFx()
    {
        FxTurnBack.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        // After 0.3 s, cards other than bombs and state 40 get either the clean tween (state 50)
        // or the battle effect.
        if (sc.state != 40 && sc.type != 2)
        {
            if (sc.state != 50)
            {
                FxBattle.SetActive(true);

            }
            else
            {
                StartCoroutine(SetCleanTween());
            }
        }
    }
    public void SetBackFrame(bool b)
    {
        // Uses the same sprite names as ChangeBackGround, where true selects the highlighted "02"
        // sprite.
        back.GetComponent<UISprite>().spriteName = b ? "card_back_02" : "card_back_01";
    }
    public void SetFrontFrame(bool b)
    {
        front.GetComponent<UISprite>().spriteName = b ? "card_front_02" : "card_front_01";
    }

    IEnumerator GameOver()
    {
        yield return new WaitForSeconds(0.5f);
        superView.ResetCardViewData();
        GlobalManager.instance.messageController.Show("游戏结束");
    }
    IEnumerator ShowFxBatter()
    {
        yield return new WaitForSeconds(0.2f);
        FxBattle.SetActive(true);
    }
    /// <summary>
    /// CheckStatus maps states to these values: 10 to CLOSED, 20 or 40 on non-fight cards and 40 on
    /// fight cards to GOT, 20 on fight cards and 30 to OPEN_FOR_FIGHT, 0 to CLOSED_BROKE, and 50 to
    /// CLEANED.
    /// </summary>
    public enum CardStatus
    {
        /// <summary>
        ///  关闭
        /// </summary>
        CLOSED = 0,
        /// <summary>
        /// 已经开过
        /// </summary>
        GOT = 1,
        /// <summary>
        /// 可战斗状态
        /// </summary>
        OPEN_FOR_FIGHT = 2,
        /// <summary>
        /// 破碎(暗黑破)
        /// </summary>
        CLOSED_BROKE = 3,

        CLEANED = 4,
    }


    public class BlackWhite
    {
        /// <summary>
        /// Includes inactive children. Sprites get a grey tint, but labels only get a grey effect
        /// colour, so their text colour stays the same.
        /// </summary>
        public static void ToGray(GameObject go)
        {
            Color c = Color.gray;
            UISprite[] us = go.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < us.Length; i++)
            {
                Log.Error("gray:" + us[i].name);
                us[i].color = c;
            }
            UILabel[] uls = go.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < uls.Length; i++)
            {
                Log.Error("gray:" + uls[i].name);
                uls[i].effectColor = c;
            }

        }
    }
}
