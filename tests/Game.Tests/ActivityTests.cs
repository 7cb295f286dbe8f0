/*
 * Drives the game client end to end through the welfare, activity centre, task, quiz and challenge
 * screens, and checks both what the screen shows and what the server recorded. Each test starts
 * its own set of test servers and a GameSession of the "wds" client against servers.HostUrl, and
 * both are disposed at the end of the using block. The session is steered by text commands (tap,
 * send, press, type, wait, show) and by WaitFor, which returns the screen text once the given text
 * appears, with a longer wait given where a whole panel loads. The server side of each account is
 * reached through servers.PlayerOf(account): the tests read it to check rewards, and some change
 * it first, such as the last sign-in time or the VIP level, to set up a case. TakeAwards is called
 * after each claim with the award labels expected.
 */
using System;
using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    public class ActivityTests
    {
        /// <summary>
        /// Account act01 has no sign-in yet this month and is VIP1, so the first tap on the first
        /// sign-in item gives 1,000 gold and the month's count goes from 0 to 1.
        /// </summary>
        [Fact]
        public void DailySignInGivesTheNextDaysAwardOnceADayAndDoublesItForVip()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string screen = game.OpenWelfare("act01");
                PlayerState state = servers.PlayerOf("act01");
                Assert.Contains("SingInTitle [label \"本月已签到0天\"]", screen);
                Assert.Contains("signInTitleDays [label \"第5天\"]", screen);
                Assert.Contains("signInlbVip [label \"VIP1双倍\"]", screen);
                // Gold is read after the panel is up and just before the tap, so the check counts
                // this sign-in's award alone.
                int gold = state.player.gold;
                game.Run("tap SingInItem(Clone)#1");
                game.TakeAwards("1K");
                Assert.Equal(gold + 1000, state.player.gold);
                game.WaitFor("SingInTitle [label \"本月已签到1天\"]");

                // The next day (the server's clock moved back a day for the last sign-in): day 2
                // gives its 20 diamonds twice over to a VIP1 player.
                state.extra.lastingInfo.lastSignIn -= 24L * 3600 * 1000;
                // lastSignIn was just moved back by 86,400,000 (24 × 3600 × 1000, a day in
                // milliseconds), so the panel is closed and opened again from the main screen to
                // be shown against that state.
                game.Run("send " + ActivityFlows.Welfare + " OnClickCloseActivityPanel");
                game.Press("ClickActivity");
                // The count still reads 1 here, since day 2 has not been taken yet; the longer
                // wait covers reopening the panel.
                game.WaitFor("SingInTitle [label \"本月已签到1天\"]", 30);
                int diamond = state.player.diamond;
                // The second item is day 2: its 20 diamonds doubled for VIP1 make the 40 that is
                // shown as the award and added to the diamonds.
                game.Run("tap SingInItem(Clone)#2");
                game.TakeAwards("40");
                Assert.Equal(diamond + 40, state.player.diamond);
                game.WaitFor("SingInTitle [label \"本月已签到2天\"]");
            }
        }

        /// <summary>
        /// All three tabs are visited in turn within one session of the level 5 account act01, each
        /// tab reached by tapping its caption.
        /// </summary>
        [Fact]
        public void TheWelfareTabsGiveLevelRewardsShowRankRewardsAndGiveTheFestivalsGift()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenWelfare("act01");
                PlayerState state = servers.PlayerOf("act01");
                game.Run("tap 等级奖励");
                string screen = game.WaitFor("title [label \"10级礼包\"]");
                // Level 5: the packs of levels 1 and 5 can be taken, level 10's not yet.
                Assert.Contains("title [label \"1级礼包\"]\n            desc [label \"\"]\n            btnText [label \"可领取\"]", screen);
                Assert.Contains("title [label \"10级礼包\"]\n            desc [label \"\"]\n            btnText [label \"达到10级可领取\"]", screen);
                int gold = state.player.gold;
                // LevelItem(Clone)#1 is the first level item, the level 1 pack; both its 500 gold
                // and the entry 1 in levelAwardsTaken are checked.
                game.Run("tap LevelItem(Clone)#1/objBtn");
                game.TakeAwards("500");
                Assert.Equal(gold + 500, state.player.gold);
                Assert.Contains(1, state.levelAwardsTaken);

                // The rank tab only lists its brackets; nothing is claimed there, so only the
                // screen text is checked.
                game.Run("tap 冲榜奖励");
                screen = game.WaitFor("title [label \"竞技榜1-1\"]");
                Assert.Contains("title [label \"战力榜2-10\"]", screen);

                game.Run("tap 节日礼包");
                screen = game.WaitFor("title [label \"除夕\"]");
                Assert.Contains("timeText [label \"12月31日可领取\"]", screen);
                int diamond = state.player.diamond;
                // The festival item is reached by its name HolidayList0 rather than by a clone
                // ordinal; its gift gives 88 diamonds.
                game.Run("tap HolidayList0/objBtn");
                game.TakeAwards("88");
                Assert.Equal(diamond + 88, state.player.diamond);
            }
        }

        /// <summary>
        /// The seven-day rewards open from a button of the main screen, reached by press with the
        /// main flow, the method and the object to press.
        /// </summary>
        [Fact]
        public void TheSevenDayRewardsOfTheDaysLoggedInAreTakenFromTheMainScreen()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("act01");
                PlayerState state = servers.PlayerOf("act01");
                game.Run("press " + MainFlows.Main + " OnClickTomorrowGet goTomorrowGet");
                string screen = game.WaitFor("title [label \"第7天\"]", 30);
                Assert.Contains("title [label \"第2天\"]\n            desc [label \"\"]\n            btnText [label \"可领取\"]", screen);
                Assert.Contains("title [label \"第3天\"]\n            desc [label \"\"]\n            btnText [label \"未达成\"]", screen);
                // Day 2's companion is the one shown.
                Assert.Contains("roleName [label \"艾莉娅\"]", screen);
                // Gold is read before the claim so the 800 of the day's reward is counted alone;
                // the server then keeps sevenDays.status at 1.
                int gold = state.player.gold;
                game.Run("tap sevenDaysItem(Clone)#1/objBtn");
                game.TakeAwards("800");
                Assert.Equal(gold + 800, state.player.gold);
                Assert.Equal(1, state.extra.sevenDays.status);
            }
        }

        /// <summary>
        /// The whole fund path runs in one session: buy it, take the player's own first step, then
        /// take the server fund's first step.
        /// </summary>
        [Fact]
        public void TheGrowthFundIsBoughtAndPaysItsLevelAndBuyerRewards()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string screen = game.OpenCentre("act01", "开服基金");
                PlayerState state = servers.PlayerOf("act01");
                // The buyer count is shown in five digits, 00000 before this purchase and 00001
                // after it.
                screen = game.WaitFor("lbBuyCount [label \"00000\"]");
                Assert.Contains("Sprite [sprite buy now]", screen);
                int diamond = state.player.diamond;
                game.Run("tap openFundsBuyBtn");
                screen = game.WaitFor("lbContent [label \"成功购买基金\"]");
                Assert.Contains("lbBuyCount [label \"00001\"]", screen);
                // The fund costs 1,000 diamonds, counted from the balance read before the
                // purchase.
                Assert.Equal(diamond - 1000, state.player.diamond);

                // Level 5 reaches the first step of the player's own fund.
                game.Run("tap openFundsItem(Clone)#1/objBtn");
                game.TakeAwards("1K");
                game.WaitFor("lbDescribe [label \"已领取1000钻石，剩余9000钻石\"]");
                // Taking the first step returns 1,000 diamonds, so the balance is back at the
                // value read before buying (−1,000 + 1,000 = 0); the description then reports
                // 1,000 taken out of 10,000.
                Assert.Equal(diamond, state.player.diamond);

                // One buyer on the server reaches the server fund's first step.
                game.Run("tap openFundsTabserverGet");
                game.WaitFor("title [label \"购买人数达到1人可领取\"]");
                // Gold is read only now, so the check covers the 5,000 gold of the server fund's
                // first step alone.
                int gold = state.player.gold;
                game.Run("tap openFundsItem(Clone)#1/objBtn");
                game.TakeAwards("5K");
                Assert.Equal(gold + 5000, state.player.gold);
            }
        }

        /// <summary>
        /// Account act02 has too few diamonds: the purchase ends in the message box and the
        /// server's baughtFund flag stays false.
        /// </summary>
        [Fact]
        public void BuyingTheFundWithTooFewDiamondsShowsTheMessage()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCentre("act02", "开服基金");
                game.WaitFor("lbBuyCount [label \"00000\"]");
                game.Run("tap openFundsBuyBtn");
                game.WaitFor("lbcontent [label \"Your gold coins are not enough. Go and charge？\"]");
                Assert.False(servers.PlayerOf("act02").extra.fullActivityInfo.baughtFund);
            }
        }

        /// <summary>
        /// Gold is read once at the start, so the spend reward is checked as gold + 4000: 3,000
        /// from the charge reward plus 1,000.
        /// </summary>
        [Fact]
        public void ChargeAndSpendRewardsAreTakenOnceTheirSumIsReached()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCentre("act01", "充值有礼");
                PlayerState state = servers.PlayerOf("act01");
                string screen = game.WaitFor("title [label \"累计充值500钻石\"]");
                Assert.Contains("progressText [label \"已充值300/500\"]", screen);
                int gold = state.player.gold;
                // With 300 charged against the 500 step, the first item can still be taken; its
                // level, 100, goes into receiveChargeLevels.
                game.Run("tap chargeAwardItem(Clone)#1/objBtn");
                game.TakeAwards("3K");
                Assert.Equal(gold + 3000, state.player.gold);
                Assert.Contains(100, state.extra.fullActivityInfo.receiveChargeLevels);

                game.Run("tap 消费返利");
                // Spent 100 against a 50 step, so the first spend item can be taken and 50 goes
                // into receiveCostLevels.
                screen = game.WaitFor("progressText [label \"进度:100/50\"]");
                game.Run("tap spendAwardItem(Clone)#1/objBtn");
                game.TakeAwards("1K");
                Assert.Equal(gold + 4000, state.player.gold);
                Assert.Contains(50, state.extra.fullActivityInfo.receiveCostLevels);
            }
        }

        /// <summary>
        /// A heat of 120 against the target of 100 makes the reward claimable; the server then
        /// stores receiveHeat as the string "1".
        /// </summary>
        [Fact]
        public void TheHeatRewardIsTakenAndTheForumLinkOpens()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCentre("act01", "欢乐热度");
                PlayerState state = servers.PlayerOf("act01");
                string screen = game.WaitFor("HTotalHotLabel [label \"120/100\"]");
                Assert.Contains("OfficialQGroud [label \"官方QQ群：123456   \"]", screen);
                int diamond = state.player.diamond;
                game.Run("tap HotAwardItem/objBtn");
                game.TakeAwards("6.6K");
                Assert.Equal(diamond + 66, state.player.diamond);
                Assert.Equal("1", state.extra.fullActivityInfo.receiveHeat);

                game.Run("tap OfficialTieba");
                game.Run("wait 0.5");
                Assert.Contains("Application.OpenURL http://tieba.baidu.com/", game.Log);
            }
        }

        /// <summary>
        /// The VIP1 and VIP2 items are both listed, and the first of them offers its button to this
        /// VIP1 account.
        /// </summary>
        [Fact]
        public void TheDailyVipGiftOfThePlayersVipLevelIsTakenOnceADay()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCentre("act01", "VIP专享");
                PlayerState state = servers.PlayerOf("act01");
                string screen = game.WaitFor("title [label \"VIP1 daily reward\"]");
                Assert.Contains("title [label \"VIP2 daily reward\"]", screen);
                // ActivityFlows.Section cuts out the part of the screen under vipItemTop#1, so the
                // button check applies to that item only.
                Assert.Contains("objBtn", ActivityFlows.Section(screen, "vipItemTop#1"));
                int gold = state.player.gold;
                game.Run("tap vipItemTop/objBtn");
                // No labels are passed here; the award is checked through the 5,000 gold and
                // receiveDailyVipLevel instead.
                game.TakeAwards();
                Assert.Equal(1, state.extra.vip.receiveDailyVipLevel);
                Assert.Equal(gold + 5000, state.player.gold);
                // A fresh show dump is taken: after the claim the first item no longer offers its
                // button, so the gift cannot be taken twice that day.
                Assert.DoesNotContain("objBtn", ActivityFlows.Section(game.Run("show"), "vipItemTop#1"));
            }
        }

        /// <summary>
        /// The convert panel opens from the profile screen by sending its method to the profile
        /// prefab rather than by a tap.
        /// </summary>
        [Fact]
        public void ACdKeyIsRedeemedFromTheProfileOnceItIsTyped()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("act01");
                game.Press("OnClickArmyInformation");
                game.WaitFor("Prefab_ArmyInformation(Clone)");
                game.Run("send Prefab_ArmyInformation(Clone) OnClickConvertCodeButton");
                game.WaitFor("label_code [input \"\"]");
                // Converting with the field still empty gets the client's message first; state is
                // read only after that, before the real code is typed.
                game.Run("send panel_convertCode OnClickConvertButton");
                game.WaitFor("The exchange code can not be empty!");
                PlayerState state = servers.PlayerOf("act01");
                int gold = state.player.gold, diamond = state.player.diamond;
                game.Run("type panel_convertCode/label_code NEWYEAR2026");
                game.Run("send panel_convertCode OnClickConvertButton");
                game.WaitFor("The exchange code is exchanged successfully!");
                // The input field is cleared after a successful exchange; gold and diamonds are
                // compared as one pair so a single assertion shows both.
                Assert.Contains("label_code [input \"\"]", game.Run("show"));
                Assert.Equal(new[] { gold + 10000, diamond + 100 }, new[] { state.player.gold, state.player.diamond });
            }
        }

        [Fact]
        public void ItemsAreExchangedAndTheLuckyDrawsCostMoreEachTime()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCentre("act01", "兑换特权");
                PlayerState state = servers.PlayerOf("act01");
                string screen = game.WaitFor("countLabel [label \"3/3\"]");
                // Two herbs buy a ruby three times; one wolf tooth (none in the pack) buys a sapphire.
                Assert.Contains("countLabel [label \"2/2\"]", screen);
                // One exchange of the first item takes its count from 3/3 to 2/3, and the pack
                // then holds 3 of goods 6001 and 1 of 6101.
                game.Run("tap exchangeitemPrefab(Clone)#1/objBtn");
                game.TakeAwards("1");
                game.WaitFor("countLabel [label \"2/3\"]");
                Assert.Equal(3, state.extra.packList.First(p => p.goodsId == 6001).goodsCount);
                Assert.Equal(1, state.extra.packList.First(p => p.goodsId == 6101).goodsCount);

                game.Run("tap 仙境礼包");
                game.WaitFor("label_afterPrice [label \"折扣价16\"]");
                int diamond = state.player.diamond;
                // The draw is sent straight to the centre panel's OnClickDiamondButton; its price
                // goes from 16 to 24 for the second buy and one entry lands in drawnFromPool1.
                game.Run("send " + ActivityFlows.Centre + " OnClickDiamondButton");
                game.TakeAwards();
                game.WaitFor("label_buyTimes [label \"第2次购买\"]");
                Assert.Contains("label_afterPrice [label \"折扣价24\"]", game.Run("show"));
                Assert.Single(state.drawnFromPool1);
                // The draw's return varies, so only a bound is checked: net of the 16 paid, at
                // most 30 diamonds came back, leaving the balance at most 14 above the start.
                Assert.True(state.player.diamond <= diamond - 16 + 30);
            }
        }

        [Fact]
        public void ChargeFeedbackAndChargeSignInRewardsAreTaken()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCentre("act01", "充值回馈");
                PlayerState state = servers.PlayerOf("act01");
                string screen = game.WaitFor("title [label \"累计充值600钻石\"]");
                // The 100-diamond step shows 300 charged with an empty button text, and its item
                // #1 is then claimed for 30 diamonds.
                Assert.Contains("title [label \"累计充值100钻石\"]\n            desc [label \"\"]\n            btnText [label \"\"]\n            timeText [label \"\"]\n            progressText [label \"已充值300\"]", screen);
                int diamond = state.player.diamond;
                game.Run("tap item_chargeGet(Clone)#1/objBtn");
                game.TakeAwards("30");
                Assert.Equal(diamond + 30, state.player.diamond);

                // A charge on one day (the payment service's count) reaches the first sign-in step.
                state.chargeDays = 1;
                // chargeDays was set to 1 on the server's state just before, so the sign-in tab
                // opens with its first step reached at 1/1.
                game.Run("tap 天天有礼");
                game.WaitFor("progressText [label \"已消费1/1\"]");
                int gold = state.player.gold;
                game.Run("tap item_chargeGet(Clone)#1/objBtn");
                game.TakeAwards("2K");
                Assert.Equal(gold + 2000, state.player.gold);
            }
        }

        [Fact]
        public void AnInvitationCodeIsBoundAndTheInvitationRewardsAreTaken()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCentre("act01", "邀请奖励");
                PlayerState state = servers.PlayerOf("act01"), inviter = servers.PlayerOf("act02");
                game.WaitFor("title [label \"Already invited 3people reached Lv40\"]");
                // An empty code is not sent; a wrong one gets the server's message.
                game.Run("tap BtnConfirm");
                // The first tap, with the field still empty, sends nothing, so the only reply
                // waited for is the one to the unknown code YQ999.
                game.Run("type InputInvitation/Input_Label YQ999");
                game.Run("tap BtnConfirm");
                game.WaitFor("lbContent [label \"邀请码不存在\"]");
                int gold = state.player.gold;
                // A valid code is "YQ" followed by the inviter's player id, here act02's; binding
                // it pays 8,000 gold at once and shows the inviter's name and code.
                game.Run("type InputInvitation/Input_Label YQ" + inviter.player.playerId);
                game.Run("tap BtnConfirm");
                string screen = game.WaitFor("Name_Label [label \"云端邀请人\"]");
                Assert.Contains("Id_Label [label \"YQ" + inviter.player.playerId + "\"]", screen);
                Assert.Equal(gold + 8000, state.player.gold);

                // One of the two players act01 invited has reached level 40.
                int diamond = state.player.diamond;
                // Diamonds were read after the binding, so the 100 of the first invitation reward
                // is counted alone.
                game.Run("tap InvitationAwardItem(Clone)#1/objBtn");
                game.TakeAwards("100");
                Assert.Equal(diamond + 100, state.player.diamond);
                game.Run("tap BtnInvitationed");
                screen = game.WaitFor("Name_Label [label \"晨曦\"]");
                Assert.Contains("Name_Label [label \"林间小鹿\"]\n            Level_Label [label \"45\"]", screen);
                game.Run("tap BtnInvitationRankList");
                // The ranking's count of 2 matches the two players act01 invited.
                screen = game.WaitFor("Count_Label [label \"2\"]");
                Assert.Contains("Rank_Label [label \"1\"]\n          Name_Label [label \"星月使者\"]", screen);
            }
        }
            [Fact]
        public void DailyTasksAndAchievementsAreClaimedAllAtOnceAndTheirPointsReachAMilestone()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("act01");
                PlayerState state = servers.PlayerOf("act01");
                game.Press("OnClick_Task");
                string screen = game.WaitFor("lbTitle [label \"每日签到\"]", 30);
                Assert.Contains("laProgress [label \"1/1\"]\n            goBtn [sprite button_3]", screen);
                int gold = state.player.gold, diamond = state.player.diamond;
                // goBtnGetAll takes every finished daily task at once, and their awards come
                // together as 2K gold and 10 diamonds in one TakeAwards.
                game.Run("tap Prefab_TaskAchievement(Clone)/goBtnGetAll");
                game.TakeAwards("2K", "10");
                Assert.Equal(gold + 2000, state.player.gold);
                Assert.Equal(diamond + 10, state.player.diamond);
                // Two tasks of 10 and 20 points reach the 20 points milestone, not the 50.
                screen = game.WaitFor("lbProgress [label \"30/50\"]");
                Assert.Contains("lbTitle [label \"[68433a]活跃度达到20\"]", screen);
                // activeItemList0 is the 20-point milestone; after taking it dailyMilestones holds
                // only 1.
                game.Run("tap activeItemList0/BtnGet");
                game.TakeAwards("1K");
                Assert.Equal(new[] { 1 }, state.dailyMilestones);

                // The achievement tab is switched by sending ToggleAchievement to the panel rather
                // than by a tap.
                game.Run("send Prefab_TaskAchievement(Clone) ToggleAchievement");
                game.WaitFor("lbDes [label \"角色达到5级\"]");
                game.Run("tap Prefab_TaskAchievement(Clone)/goBtnGetAll");
                game.TakeAwards("50");
                // After claim-all the first achievement moves on to phase 2 with status 0, and
                // questPoint is 1.
                QuestProgress first = state.quests.First(q => q.id == 1);
                Assert.Equal(2, first.phase);
                Assert.Equal(0, first.status);
                Assert.Equal(1, state.questPoint);
            }
        }

        [Fact]
        public void ADailyTaskAndAnAchievementPhaseAreClaimedOneByOneAndLeaveTheList()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("act01");
                PlayerState state = servers.PlayerOf("act01");
                game.Press("OnClick_Task");
                string screen = game.WaitFor("lbTitle [label \"关卡挑战\"]", 30);
                Assert.Contains("lbTitle [label \"竞技切磋\"]\n            lbDes [label \"参加竞技场挑战2次\"]\n            laProgress [label \"1/2\"]", screen);
                int diamond = state.player.diamond;
                // Item #2 is claimed for 10 diamonds; the claimed task then leaves the list while
                // the sign-in task stays.
                game.Run("tap prefabTaskItem(Clone)#2/goBtn");
                game.TakeAwards("10");
                Assert.Equal(diamond + 10, state.player.diamond);
                // The claimed task leaves the list; its 20 points show.
                screen = game.WaitFor("lbProgress [label \"20/50\"]");
                Assert.DoesNotContain("关卡挑战", screen);
                Assert.Contains("每日签到", screen);

                // An achievement's claimed phase gives way to its next one.
                game.Run("send Prefab_TaskAchievement(Clone) ToggleAchievement");
                game.WaitFor("lbDes [label \"角色达到5级\"]");
                // The level 5 achievement phase is claimed; its next phase asks for level 10 and,
                // with the account at level 5, shows 5/10.
                game.Run("tap prefabTaskItem(Clone)#1/goBtn");
                game.TakeAwards("50");
                screen = game.WaitFor("lbDes [label \"角色达到10级\"]");
                Assert.Contains("laProgress [label \"5/10\"]", screen);
                // Diamonds were read before both claims: 10 from the task plus 50 from the
                // achievement phase make 60.
                Assert.Equal(diamond + 60, state.player.diamond);
            }
        }

        [Fact]
        public void TheDailyQuizIsAnsweredQuestionByQuestionAndRanked()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("act01");
                PlayerState state = servers.PlayerOf("act01");
                game.Press("OnClick_AnswerQuestion");
                game.WaitFor("倒计时，可邀请爸爸妈妈一起完成哦", 30);
                game.Run("send Prefab_AnswerQuestion(Clone) OnClick_Start");
                string screen = game.WaitFor("questionNumLabel [label \"第1题：\"]");
                Assert.Contains("questionLabel [label \"冰雪之城在哪个区？\"]", screen);
                Assert.Contains("textLabel [label \"C.三区\"]", screen);
                // Asking for the next question before answering is refused with a message box.
                game.Run("send Prefab_AnswerQuestion(Clone) OnClick_NextQuestion");
                game.WaitFor("lbContent [label \"本题尚未作答哦！\"]");
                int gold = state.player.gold;
                // textSelectItem(Clone)#1 is answer A; on question 1 it is right and pays 100 gold
                // at once, before the next question is asked for.
                game.Run("tap textSelectItem(Clone)#1");
                screen = game.WaitFor("correctLabel [label \"今日答对：1题\"]");
                Assert.Contains("textLabel [label \"A.一区\"]\n            result [sprite correct]", screen);
                Assert.Equal(gold + 100, state.player.gold);
                game.Run("send Prefab_AnswerQuestion(Clone) OnClick_NextQuestion");
                game.WaitFor("questionNumLabel [label \"第2题：\"]");
                // On question 2 answer A is wrong: the error sprite shows and state.quiz.correct
                // stays at 1.
                game.Run("tap textSelectItem(Clone)#1");
                game.WaitFor("textLabel [label \"A.商城\"]\n            result [sprite error]");
                Assert.Equal(1, state.quiz.correct);

                // Back in the quiz, it goes on at question 2, and the ranking shows the player.
                game.Run("send Prefab_AnswerQuestion(Clone) OnClick_Close");
                game.WaitFor(MainFlows.Main);
                game.Press("OnClick_AnswerQuestion");
                // Reopened from the main screen, the quiz goes on at question 2 and the ranking
                // shows this player with one right answer.
                screen = game.WaitFor("nameLabel [label \"星月使者\"]", 30);
                Assert.Contains("questionNumLabel [label \"第2题：\"]", screen);
                Assert.Contains("correctSumLabel [label \"1\"]", screen);
                // The award box lists both the ranking prizes and the prizes for the number of
                // right answers.
                game.Run("send Prefab_AnswerQuestion(Clone) OnClick_AwardBox");
                screen = game.WaitFor("titleLabel [label \"每日排行第二\"]");
                Assert.Contains("titleLabel [label \"答对10题\"]", screen);
            }
        }
            /// <summary>
            /// Mode #1 of the gold challenge already has three stars, so its sweep is open: each
            /// sweep uses one of the day's two tries and pays 5,000 gold, and the third is refused
            /// and pays nothing, leaving gold at +10,000.
            /// </summary>
            [Fact]
        public void AChallengeModeIsChosenAndItsThreeStarModeSweptWithinTheDaysTries()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("act01");
                PlayerState state = servers.PlayerOf("act01");
                game.Press("ClickPVPSearch");
                string screen = game.WaitFor("title [label \"金币挑战\"]", 30);
                Assert.Contains("info [label \"[87523e]可翻牌 [-] [87523e]15[-][87523e]/15[-]\"]", screen);
                game.Run("send Prefab_Challenge(Clone)/grid/item(Clone)#1 EnterModule");
                screen = game.WaitFor("label_RemaiNum [label \"(每日零点重置)剩余次数 2/2\"]", 30);
                Assert.Contains("openLevel [label \"10级开启\"]", screen);
                Assert.Contains("advicInfo [label \"多带输出角色\"]", screen);

                int gold = state.player.gold;
                game.Run("send gateItem(Clone)#1 OnClickFastBattle");
                game.WaitFor("label_RemaiNum [label \"剩余次数 1/2\"]");
                Assert.Equal(gold + 5000, state.player.gold);
                game.Run("send gateItem(Clone)#1 OnClickFastBattle");
                game.WaitFor("label_RemaiNum [label \"剩余次数 0/2\"]");
                game.Run("send gateItem(Clone)#1 OnClickFastBattle");
                game.WaitFor("lbContent [label \"今日挑战次数已用完\"]");
                Assert.Equal(gold + 10000, state.player.gold);
            }
        }
            [Fact]
        public void StarPveCardsAreFlippedForTheirPiecesAndABattleCardFoughtWithAFriendsHelpWhileResetWantsVip10()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("act01");
                PlayerState state = servers.PlayerOf("act01");
                game.Press("ClickPVPSearch");
                game.WaitFor("title [label \"星级副本\"]", 30);
                game.Run("send Prefab_Challenge(Clone)/grid/item(Clone)#3 EnterModule");
                game.WaitFor("Prefab_Starpve(Clone)", 30);
                // The card panel and the server's star state arrive apart, so the test waits for
                // both before reading cardList.
                game.WaitUntil(() => state.star != null);
                game.WaitFor("cardGo(Clone)");
                // FindIndex counts from 0 and the #n selector from 1, hence lucky + 1: a lucky
                // card at index 2 is sent as cardGo(Clone)#3; with no card of type 0, FindIndex
                // gives -1 and the indexer throws.
                int lucky = state.star.cardList.FindIndex(c => c.type == 0);
                StarCard card = state.star.cardList[lucky];
                // The pack may not hold the card's goods before the flip, so a missing entry
                // counts as 0; after the flip the entry must exist, since First is used.
                Pack pack = state.extra.packList.FirstOrDefault(p => p.goodsId == card.goodsId);
                int before = pack == null ? 0 : pack.goodsCount;
                game.Run("send cardGo(Clone)#" + (lucky + 1) + " BtnOnClick");
                game.WaitFor("topIcon [sprite icon_lucy]");
                // A flipped lucky card adds its starNum in pieces and raises the day's
                // turnCardCount to 1.
                Assert.Equal(before + card.starNum, state.extra.packList.First(p => p.goodsId == card.goodsId).goodsCount);
                Assert.Equal(40, card.state);
                Assert.Equal(1, state.extra.dailyInfo.turnCardCount);

                // A one-star guard (gate 11101, as the card names it for level 5).
                int fight = state.star.cardList.FindIndex(c => c.type == 1 && c.starNum == 1);
                // The first send only turns the battle card over, shown by the battle icon; the
                // fight itself starts from the second send after OnClickHelp.
                game.Run("send cardGo(Clone)#" + (fight + 1) + " BtnOnClick");
                game.WaitFor("topIcon [sprite icon_battle]");
                Assert.Equal(20, state.star.cardList[fight].state);

                // With the help stunt chosen, the battle card asks which friend is to help; the
                // friend picked, the guard is fought to the end for the card's pieces.
                game.Run("send Prefab_Starpve(Clone) OnClickHelp");
                game.Run("send cardGo(Clone)#" + (fight + 1) + " BtnOnClick");
                // Both friends are listed, each with the heads of its team.
                string friends = game.WaitFor("Label_Name [label \"[5d411d]云端邀请人\"]");
                Assert.Contains("Label_Level [label \"[a36e1e]Lv45\"]", friends);
                // RolesFlows.Part cuts the friends list down to act02's entry by its player id, so
                // the texture checks apply to that friend's team only.
                string second = RolesFlows.Part(friends, servers.PlayerOf("act02").player.playerId.ToString());
                Assert.Contains("textureIcon [texture 1]", second);
                Assert.Contains("textureIcon [texture 3]", second);
                Assert.DoesNotContain("StarpveView.ChangeBtnEffect", game.Log);
                before = state.extra.packList.First(p => p.goodsId == 6001).goodsCount;
                // press with HelpMeFight on friendPanel/grid/ and act04's player id picks that
                // friend as the helper, and the battle then loads.
                game.Run("press Prefab_Starpve(Clone) HelpMeFight friendPanel/grid/" + servers.PlayerOf("act04").player.playerId);
                game.WaitFor(BattleFlows.Battle, 60);
                Assert.Equal(11101, state.starBattle.gateId);
                // PlayToEnd plays the battle until the victory screen; winning gives 2 pieces of
                // goods 6001 and leaves the card at state 40, as the flipped lucky card was.
                game.PlayToEnd(BattleFlows.Victory);
                Assert.Equal(40, state.star.cardList[fight].state);
                Assert.Equal(before + 2, state.extra.packList.First(p => p.goodsId == 6001).goodsCount);
                Assert.Equal(4, state.star.stuntState);
                game.Run("send " + BattleFlows.Victory + " CloseCurPanel");
                game.WaitFor("Prefab_Starpve(Clone)", 60);

                // Resetting the cards is for VIP 10; act01 is VIP 1.
                game.Run("send Prefab_Starpve(Clone) OnClickReset");
                game.WaitFor("lbcontent [label \"VIP10级开启\"]");
            }
        }
        [Fact]
        public void AVip10PlayerResetsTheStarCardsOnceConfirmed()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState state = servers.PlayerOf("act01");
                // The VIP level is raised on the server's state before logging in, so the session
                // starts as VIP 10.
                state.player.vipLevel = 10;
                game.EnterHome("act01");
                game.Press("ClickPVPSearch");
                game.WaitFor("title [label \"星级副本\"]", 30);
                game.Run("send Prefab_Challenge(Clone)/grid/item(Clone)#3 EnterModule");
                game.WaitUntil(() => state.star != null);
                game.WaitFor("cardGo(Clone)");
                int lucky = state.star.cardList.FindIndex(c => c.type == 0);
                game.Run("send cardGo(Clone)#" + (lucky + 1) + " BtnOnClick");
                game.WaitFor("topIcon [sprite icon_lucy]");
                // A lucky card is flipped first, so the reset has a turned card to undo.
                game.TakeAwards();

                game.Run("send Prefab_Starpve(Clone) OnClickReset");
                game.WaitFor("lbcontent [label \"确认重置星座副本？\"]");
                // The confirm box is answered with ClickOK on every screen that shows it, until
                // the server's stuntState reaches 8 or the 30 given pass with the failure text.
                game.WaitUntil(screen =>
                {
                    if (screen.Contains("Prefab_Messager(Clone)")) game.Run("send Prefab_Messager(Clone) ClickOK");
                    return state.star.stuntState == 8;
                }, 30, "the cards were not reset");
                // After the reset every card is at state 10, and the client must stop showing the
                // lucky icon.
                Assert.All(state.star.cardList, c => Assert.Equal(10, c.state));
                game.WaitUntil(screen => !screen.Contains("icon_lucy"), 30, "the flipped card still shows");
            }
        }

            [Fact]
        public void TheGoldChallengesBattleIsWonToItsEndForThreeStarsWhichOpenTheModesSweep()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("act01");
                PlayerState state = servers.PlayerOf("act01");
                game.Press("ClickPVPSearch");
                game.WaitFor("title [label \"金币挑战\"]", 30);
                game.Run("send Prefab_Challenge(Clone)/grid/item(Clone)#1 EnterModule");
                string screen = game.WaitFor("label_RemaiNum [label \"(每日零点重置)剩余次数 2/2\"]", 30);
                // The second mode has two stars: no sweep yet.
                Assert.DoesNotContain("fastBattleBtn", ActivityFlows.Section(screen, "gateItem(Clone)#2"));
                int gold = state.player.gold;
                // OnClickBattle first opens the helper choice, skipped here with ClickSkip, before
                // the battle loads.
                game.Run("send gateItem(Clone)#2 OnClickBattle");
                game.WaitFor("Prefab_HelpBattle(Clone)");
                game.Run("send Prefab_HelpBattle(Clone) ClickSkip");
                game.WaitFor(BattleFlows.Battle, 60);
                Assert.Equal("宝箱怪", state.challengeBattle.waves[0][0].name);
                game.PlayToEnd(BattleFlows.Victory);
                Assert.Equal(gold + 10000, state.player.gold);
                // challengeStars[10001] holds one entry per mode: after the win the first two
                // modes have 3 stars each and the other three none.
                Assert.Equal(new[] { 3, 3, 0, 0, 0 }, state.challengeStars[10001]);

                game.Run("send " + BattleFlows.Victory + " CloseCurPanel");
                // Back from the victory screen, one of the two tries is used and the second mode
                // now offers its sweep button.
                screen = game.WaitFor("label_RemaiNum [label \"(每日零点重置)剩余次数 1/2\"]", 60);
                Assert.Contains("fastBattleBtn", ActivityFlows.Section(screen, "gateItem(Clone)#2"));
                game.Run("send gateItem(Clone)#2 OnClickFastBattle");
                game.WaitFor("label_RemaiNum [label \"剩余次数 0/2\"]");
                // Gold was read before the battle: 10,000 from the win and 10,000 from the sweep
                // make +20,000.
                Assert.Equal(gold + 20000, state.player.gold);
            }
        }
    }
}
