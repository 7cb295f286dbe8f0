/*
 * Drives the team battle, arena, robbery and revenge screens through the client and checks what
 * they show against the server's state. Most tests start the servers and a game session, open a
 * screen through the PvpFlows and BattleFlows helpers, send taps and button handlers, then wait
 * for text in the screen dump. Server objects such as PlayerState are read and sometimes changed
 * directly to set up a case, for example an end time or used tries. Every team battle test calls
 * WaitPastMidnight before starting the servers, and the arena and robbery tests do not.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;
using static Game.Tests.BattleFlows;
using static Game.Tests.PvpFlows;

namespace Game.Tests
{
    public class PvpTests
    {
        [Fact]
        public void TeamBattleEntriesAreOpenAndThePlayerEntersOnce()
        {
            WaitPastMidnight();
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // With battleOn false the day is in its entry window, so the join button is
                // offered.
                servers.TeamBattleDay("pvp01", battleOn: false);
                PlayerExtra extra = servers.PlayerOf("pvp01").extra;
                game.OpenChallenges("pvp01");
                game.EnterChallenge("组队战");
                // The newline and indentation match joinBtn as its own line under the view, not
                // merely any text containing the name.
                string screen = game.WaitFor(TeamBattle + "\n        joinBtn", 30);
                // Both expected texts are built from the player's extra fields, so they follow
                // whatever times TeamBattleDay set.
                Assert.Equal("报名时间：每日" + extra.pvpMatchApplyEnd + "前", Label(screen, TeamBattle + "/labelJoinTime"));
                Assert.Equal("战斗时间：每日" + extra.pvpMatchStartTime + "-" + extra.pvpMatchEndTime, Label(screen, TeamBattle + "/labelMatchingTime"));
                // The pattern allows 4 or 5 minutes, so a minute boundary crossed during the test
                // does not fail it.
                Assert.Matches("^距离比赛开始还有 0小时(4|5)分", Label(screen, TeamBattle + "/timeLabel"));

                game.Run("send " + TeamBattle + " OnClick_Join");
                game.WaitFor("比赛开始后阵容不能再做调整，请在比赛开始前布置好你的参赛阵容哦！");
                // Joining sets isApply on the server's object, and the join button disappears from
                // a fresh show dump.
                Assert.True(extra.isApply);
                Assert.Null(Find(game.Run("show"), TeamBattle + "/joinBtn"));
                game.Run("send " + Messager + " ClickOK");
                // Entered already: the view says so itself and asks nothing.
                game.Run("send " + TeamBattle + " OnClick_Join");
                game.WaitFor("你已经报名成功！");
            }
        }

        [Fact]
        public void ARunningTeamBattleIsClosedToAPlayerWhoHasNotEntered()
        {
            WaitPastMidnight();
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                servers.TeamBattleDay("pvp01", battleOn: true);
                game.OpenChallenges("pvp01");
                // Waits until the challenges list shows the running match before entering it. The
                // refusal message must come instead of the matching view.
                game.WaitFor("[87523e]结束比赛", 30);
                game.EnterChallenge("组队战");
                game.WaitFor("比赛已经开始了哦，比赛结束后可进行下一场报名！");
                Assert.DoesNotContain(Matching, game.Run("show"));
            }
        }

        [Fact]
        public void TheMatchmakerFillsTheRoomByPushesAndThePlayerLeavesIt()
        {
            WaitPastMidnight();
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                servers.TeamBattleDay("pvp02", battleOn: true);
                game.OpenChallenges("pvp02");
                game.EnterChallenge("组队战");
                // The room's answer: the player's team of those who entered, the other team still sought.
                string screen = game.WaitFor(Matching, 30);
                // Members arrive by push, so this polls until the last of the player's own team is
                // shown. The other team's three slots are still empty strings.
                screen = game.WaitUntil(s => Members(s).Contains("赤焰"), 30);
                Assert.Equal(new[] { "疾风", "落雪", "赤焰", "", "", "" }, Members(screen));
                // The first member's score label shows pvp02's 260.
                Assert.Equal("积分：260", Members(screen, "textLabel2")[0]);
                // The push of the other team.
                screen = game.WaitUntil(s => Members(s).Contains("云雀"), 30);
                Assert.Equal(new[] { "疾风", "落雪", "赤焰", "苍狼", "青鸾", "云雀" }, Members(screen));
                // With both teams filled, the middle label still reads as matching, because the
                // fight has not started.
                Assert.Contains("middleLabel [label \"匹配\n对手中\"]", screen);

                PlayerState me = servers.PlayerOf("pvp02");
                Assert.NotNull(me.matchRoom);
                // Leaving is checked on both sides. The view closes on the client, and the server
                // clears matchRoom on the same PlayerState.
                game.Run("send " + Matching + " ClickBack");
                game.WaitUntil(s => !s.Contains(Matching));
                game.WaitUntil(s => me.matchRoom == null);
            }
        }

        [Fact]
        public void TheTeamBattleEndsAtItsTimeAndTheEntryCloses()
        {
            WaitPastMidnight();
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                servers.TeamBattleDay("pvp02", battleOn: true);
                game.OpenChallenges("pvp02");
                game.EnterChallenge("组队战");
                game.WaitFor(Matching, 30);
                PlayerState me = servers.PlayerOf("pvp02");
                // Waits for the server to assign a room before the end time is moved.
                game.WaitUntil(s => me.matchRoom != null, 30);
                // The day's battle ends on the servers' clock in a moment.
                me.extra.pvpMatchEndTime = System.DateTime.Now.AddSeconds(2).ToString("HH:mm:ss");
                game.WaitFor("本场组队战已结束，请等待奖励发放，也可报名参与明天的战斗哦！", 30);
                // Ending the battle resets the entry, so the player must join again for the next
                // day.
                Assert.False(me.extra.isApply);
                game.Run("send " + Messager + " ClickOK");
                // The trailing newline matches the team battle view's own line, so child paths
                // under it do not satisfy the wait.
                game.WaitFor(TeamBattle + "\n", 30);
            }
        }

        [Fact]
        public void TheRoomsBoutsAreFoughtOutScoredAndReplayed()
        {
            WaitPastMidnight();
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                servers.TeamBattleDay("pvp02", battleOn: true);
                game.OpenChallenges("pvp02");
                game.EnterChallenge("组队战");
                game.WaitFor(Matching, 30);
                // The room comes to its fight (the bouts are pushed) at the view's next look.
                game.WaitFor("middleLabel [label \"战斗中", 40);
                string[] teams = { "pvp02", "pvp03", "pvp04", "pvp05", "pvp06", "pvp07" };
                // These are the scores the six players hold before the fight, in the same order as
                // teams.
                int[] before = { 260, 180, 0, 90, 0, 0 };
                // Each bout win adds 10 points, so the gain divided by 10 counts wins. For
                // example, pvp02 ending at 280 gives (280 - 260) / 10 = 2.
                int[] wins = teams.Select((t, i) => (servers.Store.MatchScore(servers.PlayerOf(t)) - before[i]) / 10).ToArray();
                // Bouts go on until a team has no one left: three wins for one of the teams.
                Assert.True(wins.Take(3).Sum() == 3 || wins.Skip(3).Sum() == 3, string.Join(",", wins));
                // pvp02 earns 20 tokens per win, so 2 wins must leave pvpMatchToken at 40.
                Assert.Equal(wins[0] * 20, servers.PlayerOf("pvp02").player.pvpMatchToken);

                game.Run("send " + Matching + " OnClick_Watching");
                game.WaitFor(Battle, 60);
            }
        }

        [Fact]
        public void TheTeamBattleRankingRewardsAndRulesAreShown()
        {
            WaitPastMidnight();
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                servers.TeamBattleDay("pvp01", battleOn: false);
                game.OpenChallenges("pvp01");
                game.EnterChallenge("组队战");
                game.WaitFor(TeamBattle, 30);

                game.Run("send " + TeamBattle + " OnClick_Rank");
                string screen = game.WaitFor("rankItem(Clone)", 30);
                // Empty labels from unused rows are dropped. The remaining names and scores come
                // in descending score order: 260, 180, 90.
                Assert.Equal(new[] { "疾风", "落雪", "苍狼" }, Labels(screen, "teamNameLabel").Where(n => n != string.Empty).ToArray());
                Assert.Equal(new[] { "260", "180", "90" }, Labels(screen, "scoreLabel").Where(n => n != string.Empty).ToArray());
                // pvp01 has not entered, so its own rank shows as not taking part.
                Assert.Equal("未参加", Label(screen, "Prefab_TeamBattle_Rank(Clone)/myRankLabel"));
                game.Run("send Prefab_TeamBattle_Rank(Clone) CloseWindow");

                game.Run("send " + TeamBattle + " OnClick_Award");
                screen = game.WaitFor("Prefab_TeamBattle_Award(Clone)");
                Assert.Equal("每日22:30邮件发放奖励", Label(screen, "Prefab_TeamBattle_Award(Clone)/awardTimeLabel"));
                Assert.Contains("rankSprite [sprite rank3]", screen);
                // Only labels ending in 名 are kept, which leaves the two range rows.
                Assert.Equal(new[] { "4-10名", "11-50名" }, Labels(screen, "rankLabel").Where(n => n.EndsWith("名")).ToArray());
                game.Run("send Prefab_TeamBattle_Award(Clone) CloseWindow");

                game.Run("send " + TeamBattle + " OnClick_Rule");
                Assert.Contains("pic [texture explain]", game.WaitFor("Prefab_TeamBattle_Rule(Clone)"));
            }
        }

        [Fact]
        public void TeamBattleTokensBuyInTheExchangeShopWhichRefreshes()
        {
            WaitPastMidnight();
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                servers.TeamBattleDay("pvp01", battleOn: false);
                game.OpenChallenges("pvp01");
                game.EnterChallenge("组队战");
                game.WaitFor(TeamBattle, 30);
                game.Run("send " + TeamBattle + " OnClick_Exchange");
                // The money label carries a leading space, so the expected text includes it.
                string screen = game.WaitFor("label_money [label \" 150\"]", 30);
                Assert.Equal(new[] { "60", "100", "40" }, Labels(screen, "price"));

                // The index after # is 1-based. Item #1 costs 60, which takes the money from 150
                // to 90.
                game.Run("tap " + Exchange + "/goodsGrid/goodsItem(Clone)#1");
                game.WaitFor("Prefab_GoodsAttribute(Clone)");
                game.Run("send Prefab_GoodsAttribute(Clone) OnClickBuy");
                game.WaitFor("label_money [label \" 90\"]");
                // The bought goods are added to the server's packList, and the test reads the
                // count for goodsId 603 there.
                Assert.Equal(2, servers.PlayerOf("pvp01").extra.packList.First(p => p.goodsId == 603).goodsCount);

                // The refresh costs 50 tokens, taking 90 to 40, and it empties the bought list.
                game.Run("send " + Exchange + " OnClick_RefreshAreanGoods");
                game.WaitFor("花费50令牌刷新");
                game.Run("send " + Messager + " ClickOK");
                game.WaitFor("label_money [label \" 40\"]");
                Assert.Empty(servers.PlayerOf("pvp01").matchShop.bought);

                // 100 tokens for the fragment, with 40 left: the server's refusal, in the game's words.
                game.Run("tap " + Exchange + "/goodsGrid/goodsItem(Clone)#2");
                game.WaitFor("Prefab_GoodsAttribute(Clone)");
                game.Run("send Prefab_GoodsAttribute(Clone) OnClickBuy");
                game.WaitFor("令牌不足");
            }
        }
        [Fact]
        public void TheArenaShowsTheOwnPlaceOpponentsAboveItAndTheTopThree()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string screen = game.OpenArena("pvp01");
                int rank = servers.Store.ArenaRank(servers.PlayerOf("pvp01"));
                Assert.Equal(rank.ToString(), Label(screen, Arena + "/label_MyRankNum"));
                Assert.Contains("label_MyName [label \"竞技少女\"]", screen);
                // Five tries and the VIP level's three; as many buys as the VIP level and one.
                Assert.Contains("label_MyNum [label \"8/8\"]", screen);
                Assert.Contains("label_BuyTip [label \"VIP等级：3 (可购买次数：4/4)\"]", screen);
                Assert.Contains("candyIcon [label \" 300\"]", screen);
                Assert.Equal("第 " + rank + " 名", Label(screen, Arena + "/bestRank"));
                // Three of the players placed just above, the lowest placed first.
                int[] ranks = new[] { 0, 1, 2 }.Select(i => PlaceOf(screen, "rankTips" + i)).ToArray();
                // Sorting descending must leave the array unchanged, so the largest rank number,
                // the lowest placed, comes first.
                Assert.Equal(ranks.OrderByDescending(r => r), ranks);
                // Every opponent sits within five places above the player's own rank.
                Assert.All(ranks, r => Assert.InRange(r, rank - 5, rank - 1));
                // ArenaOrder is zero-based and ranks are 1-based, so rank r is entry r - 1.
                Assert.Equal(servers.Store.ArenaOrder()[ranks[0] - 1].player.name, Labels(screen, "label_name")[0]);

                game.Run("send " + Arena + " OnClickShowTopPanel");
                // The top panel's names are filled in after it opens, so this polls until any name
                // is non-empty.
                screen = game.WaitUntil(s => Labels(s, "topName").Any(n => n != string.Empty));
                Assert.Equal(servers.Store.ArenaOrder().Take(3).Select(p => p.player.name), Labels(screen, "topName").Where(n => n != string.Empty));

                // Ten seconds on, the change button searches anew: placed first now, the player is offered those just below.
                servers.Store.ArenaSwap(servers.PlayerOf("pvp01"), servers.Store.ArenaOrder()[0]);
                // The extra half second is a margin beyond the ten seconds.
                game.Run("wait 10.5");
                game.Run("send " + Arena + " OnClickBatch");
                game.WaitUntil(s => new[] { 0, 1, 2 }.All(i => PlaceOf(s, "rankTips" + i) >= 2 && PlaceOf(s, "rankTips" + i) <= 6), 30);
            }
        }

        [Fact]
        public void AnArenaFightCountsATryStartsTheCooldownAndWinsAPlaceOrPoints()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState me = servers.PlayerOf("pvp01");
                string screen = game.OpenArena("pvp01");
                int rank = servers.Store.ArenaRank(me);
                // theirs is the place of the first opponent, the one being challenged.
                int theirs = PlaceOf(screen, "rankTips0");
                game.Run("send " + Arena + "/rankTips0 OnClickChallenge");
                game.WaitFor("Prefab_Battle(Clone)", 60);
                // The fight is decided on the server. The test waits for arenaFight.last and reads
                // the result there, so it need not wait for the replay to finish playing.
                game.WaitUntil(s => me.arenaFight != null && me.arenaFight.last != null, 60);
                bool win = me.arenaFight.last.result.leftWin;
                Assert.Equal(1, me.extra.dailyInfo.dailyArenaInfo.count);
                // waitTime is in seconds, and Store.Now is divided to match. The 590 to 600 range
                // is a ten-minute cooldown less the seconds spent since the fight.
                Assert.InRange(me.extra.dailyInfo.dailyArenaInfo.waitTime - Store.Now / 1000, 590, 600);
                // From the 300 points shown at the start, a win adds 30 and a loss adds 10.
                Assert.Equal(win ? 330 : 310, me.player.score);
                // A win takes the opponent's place. A loss leaves the player's rank where it was,
                // and the record's old and new ranks must match either case.
                Assert.Equal(win ? theirs : rank, servers.Store.ArenaRank(me));
                PvpArenaRecord record = me.arenaRecords.Last();
                Assert.Equal(new[] { rank, win ? theirs : rank }, new[] { record.atc.oldRank, record.atc.nowRank });

                // Played to its end: a win shows the place left and the place won.
                screen = game.WaitUntil(s => s.Contains(Victory) || s.Contains(Fail), 240);
                Assert.Contains(win ? Victory : Fail, screen);
                if (win) Assert.Equal(new[] { rank.ToString(), theirs.ToString() }, new[] { Label(screen, Victory + "/highestRanking"), Label(screen, Victory + "/currRanking") });
            }
        }

        [Fact]
        public void TriesAreBoughtAndTheCooldownClearedForDiamonds()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState me = servers.PlayerOf("pvp01");
                // Eight used tries and a cooldown 300 s ahead are written straight into the
                // server's daily info before the arena opens.
                me.extra.dailyInfo.dailyArenaInfo.count = 8;
                me.extra.dailyInfo.dailyArenaInfo.waitTime = (int)(Store.Now / 1000) + 300;
                string screen = game.OpenArena("pvp01");
                Assert.Contains("label_MyNum [label \"0/8\"]", screen);
                Assert.Contains("batchText [sprite resetGroup]", screen);
                // With about five minutes left, the timer reads 04:xx or 05:xx.
                Assert.Matches("^0[45]:\\d\\d$", Labels(screen, "label_Time")[0]);

                // The change button clears the cooldown while it runs.
                game.Run("send " + Arena + " OnClickBatch");
                game.WaitFor("是否花50钻石清除冷却时间");
                game.Run("send " + Messager + " ClickOK");
                screen = game.WaitFor("batchText [sprite changeGroup]");
                Assert.Empty(Labels(screen, "label_Time"));
                // Clearing the cooldown cost 50 diamonds, leaving 450.
                Assert.Equal(450, me.player.diamond);

                // No tries left: the challenge asks for more.
                game.Run("send " + Arena + "/rankTips0 OnClickChallenge");
                game.WaitFor("Your challenge is not enough");
                game.Run("send " + Messager + " ClickCancel");
                // The handler name OnClikcBuy is used as it stands. Buying a try costs 20 diamonds
                // (450 to 430) and takes one of the four VIP buys.
                game.Run("send " + Arena + " OnClikcBuy");
                screen = game.WaitFor("label_MyNum [label \"1/8\"]");
                Assert.Contains("label_BuyTip [label \"VIP等级：3 (可购买次数：3/4)\"]", screen);
                Assert.Equal(430, me.player.diamond);
            }
        }

        [Fact]
        public void ArenaRecordsAreListedAndReplayed()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenArena("pvp01");
                game.Run("send " + Arena + " OnClickWarRecord");
                string screen = game.WaitFor("battleRecodeItem(Clone)", 30);
                // The labels keep their colour markup, and empty info labels from unused rows are
                // dropped.
                Assert.Equal(new[] { "[2F2117]您受到了[-][5026eb]落雪[-][2F2117]的挑战在最后输了", "[2F2117]您对[-][5026eb]苍狼[-][2F2117]使出致命一击但却失败了" },
                    Labels(screen, "info").Where(t => t.Length > 0));
                Assert.Contains("upDown [sprite rank_down]", screen);
                Assert.Contains("upDown [sprite rank_unchange]", screen);
                // Opening the record list clears the new-record flag on the server.
                Assert.Equal(0, servers.PlayerOf("pvp01").extra.lastingInfo.redPointInfo.hasNewArenaRecord);

                // Replays the second record in the list.
                game.Run("send " + Arena + "/battleRecodeGrid/battleRecodeItem(Clone)#1 OnClickReplay");
                game.WaitFor("Prefab_Battle(Clone)", 60);
            }
        }

        [Fact]
        public void ArenaPointsBuyInTheArenaShopWhichApplesRefresh()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState me = servers.PlayerOf("pvp01");
                game.OpenArena("pvp01");
                game.Run("send " + Arena + " OnClickExchange");
                string screen = game.WaitFor("goodsItem(Clone)", 30);
                Assert.Equal(new[] { "100", "80", "150", "60" }, Labels(screen, "price"));

                // Item #3 costs 150 points, which takes the 300 down to 150.
                game.Run("tap " + Arena + "/goodsGrid/goodsItem(Clone)#3");
                game.WaitFor("Prefab_GoodsAttribute(Clone)");
                game.Run("send Prefab_GoodsAttribute(Clone) OnClickBuy");
                game.WaitFor("candyIcon [label \" 150\"]");
                Assert.Equal(1, me.extra.packList.First(p => p.goodsId == 3141).goodsCount);

                // The arena shop's refresh handler name is used as it stands. It charges 50
                // apples, and the wait checks both the apple balance and the emptied bought list.
                game.Run("send " + Arena + " RefreshAreanGoods");
                game.WaitFor("花费50苹果币刷新");
                game.Run("send " + Messager + " ClickOK");
                game.WaitUntil(s => me.player.apple == 70 && me.arenaShop.bought.Count == 0);
                // The shop shows its goods again, the one bought no longer sold out.
                game.WaitUntil(s => !ActivityFlows.Section(s, "goodsItem(Clone)#3").Contains("soldout"));

                // 150 points again, with 150 left, then once more with none: the server refuses.
                game.Run("tap " + Arena + "/goodsGrid/goodsItem(Clone)#3");
                game.WaitFor("Prefab_GoodsAttribute(Clone)");
                game.Run("send Prefab_GoodsAttribute(Clone) OnClickBuy");
                game.WaitFor("candyIcon [label \" 0\"]");
                // Item #1 costs 100 with 0 points left, so the server refuses.
                game.Run("tap " + Arena + "/goodsGrid/goodsItem(Clone)#1");
                game.WaitFor("Prefab_GoodsAttribute(Clone)");
                game.Run("send Prefab_GoodsAttribute(Clone) OnClickBuy");
                game.WaitFor("竞技场积分不足");
            }
        }

        [Fact]
        public void PlayersHoldingTheFragmentAreFoundAndRobbed()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState me = servers.PlayerOf("pvp01"), holder = servers.PlayerOf("pvp02");
                string screen = game.OpenRob("pvp01");
                // The holders are filled in after the view opens, so this polls until a first grid
                // item exists.
                screen = game.WaitUntil(s => Find(s, Rob + "/grid/item(Clone)") != null, 30);
                // Up to three players holding the fragment (3152), those who hold the most first.
                string[] names = Enumerable.Range(1, 3).Select(n => SocialFlows.At(screen, Rob + "/grid/item(Clone)#" + n + "/label_tname"))
                    .Where(line => line != null).Select(line => Regex.Match(line, "label \"([^\"]*)\"").Groups[1].Value).ToArray();
                // Each holder's count of goods 3152 is read from the server, matched to the shown
                // names by player name.
                int[] held = names.Select(n => servers.Store.AllPlayers().First(p => p.player.name == n).extra.packList.First(p => p.goodsId == 3152).goodsCount).ToArray();
                Assert.Contains("疾风", names);
                Assert.Contains("赤焰", names);
                Assert.Equal(held.OrderByDescending(h => h), held);
                Assert.Contains("Snatch Limit[ff3000]13[-]", Labels(screen, "label_robTimes")[0]);

                // IndexOf is zero-based and grid items are 1-based, hence the + 1.
                int row = System.Array.IndexOf(names, "疾风") + 1;
                Assert.Equal("Lv22", SocialFlows.LabelAt(screen, Rob + "/grid/item(Clone)#" + row + "/label_tLv"));
                game.Run("send " + Rob + "/grid/item(Clone)#" + row + " OnClickRob");
                game.WaitFor("Prefab_Battle(Clone)", 60);
                game.WaitUntil(s => me.robFight != null && me.robFight.last != null, 60);
                bool win = me.robFight.last.result.leftWin;
                Assert.Equal(1, me.extra.dailyInfo.robCount);
                // The holder had 2 of the fragment, and a win for the robber takes one.
                Assert.Equal(win ? 1 : 2, holder.extra.packList.First(p => p.goodsId == 3152).goodsCount);
                PvpRecord theirs = holder.pvpRecords.Last();
                // The holder gets a defend record. The holder wins it if the robber lost, and
                // revenge is offered only when the robber won.
                Assert.Equal(new[] { PvpRecord.TYPE_DEFEND, win ? PvpRecord.RESULT_LOSE : PvpRecord.RESULT_WIN, win ? PvpRecord.CAN_REVENGE : PvpRecord.CANNOT_REVENGE },
                    new[] { theirs.type, theirs.result, theirs.revenge });
                // The robbed holder's id is kept in the search state's robbed list.
                Assert.Contains(holder.player.playerId, me.robSearch.robbed);

                // Played to its end: a win shows the fragment taken.
                screen = game.WaitUntil(s => s.Contains(Victory) || s.Contains(Fail), 240);
                Assert.Contains(win ? Victory : Fail, screen);
                // A win shows the taken fragment as a prop item named with its goods id.
                if (win) game.WaitFor("propItem(Clone)_3152", 30);
            }
        }

        [Fact]
        public void ARobbedPlayerReadsTheRobberyAndWatchesIt()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string screen = game.OpenRobbery("pvp01");
                Assert.Contains("plundered by the player  [bc5864]赤焰[-]", Label(screen, Mailbox + "/robView/lbContent"));
                Assert.Equal("20", Label(screen, Mailbox + "/robView/percent10Cost"));
                Assert.Equal("40", Label(screen, Mailbox + "/robView/percent20Cost"));
                // The robber's head opens the robber's profile.
                game.Run("send " + Mailbox + "/robView OnClickHeadIcon");
                // Find is checked first, so Label is only read once the profile's name node
                // exists.
                game.WaitUntil(s => Find(s, "Prefab_OtherPlayerInfo(Clone)/lbName") != null && Label(s, "Prefab_OtherPlayerInfo(Clone)/lbName") == "赤焰", 30);
                game.Run("send Prefab_OtherPlayerInfo(Clone) OnClickMaskCollider");

                game.Run("send " + Mailbox + "/robView OnClickReplay");
                game.WaitFor("Prefab_Battle(Clone)", 60);
            }
        }

        [Fact]
        public void RevengeIsPaidForTheStrongerTeamAndTakenOnce()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState me = servers.PlayerOf("pvp01");
                game.OpenRobbery("pvp01");
                // The record is fetched before the revenge, and the assertion below sees it marked
                // through the same object.
                PvpRecord record = me.pvpRecords.Single();
                game.Run("send " + Mailbox + "/robView P1Revenge");
                game.WaitFor("Prefab_Battle(Clone)", 60);
                game.WaitUntil(s => me.robFight != null && me.robFight.last != null, 60);
                // Revenge cost 20 diamonds, the amount the robbery view lists as percent10Cost.
                Assert.Equal(480, me.player.diamond);
                Assert.Equal(PvpRecord.ALEADY_REVENGE, record.revenge);
                // The revenge adds an attack record whose result is 1 for a win and 0 for a loss.
                Assert.Equal(new[] { PvpRecord.TYPE_ATTACK, me.robFight.last.result.leftWin ? 1 : 0 }, new[] { me.pvpRecords.Last().type, me.pvpRecords.Last().result });
            }
        }
    }
}
