/*
 * Drives the game client through the campaign screens against locally started test servers and
 * checks both the screens and the player state stored on the server. It also calls the server's
 * battle rules directly with hand-built fighters. Most tests follow the same path: they start the
 * servers, open a client session, enter the campaign as a seeded account, open a gate, then fight
 * or sweep it. Each screen arrives as a text dump, and labels are read from it by path. The
 * player's stored state is looked up once and read again after later steps, so the assertions
 * expect that object to reflect what the server did in between.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;
using static Game.Tests.BattleFlows;

namespace Game.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Finds the account by name, then the player by that account's id. The tests keep the
        /// returned object and assert on it after further client actions.
        /// </summary>
        private static PlayerState State(Servers servers, string account)
        {
            // FindAccount's result is dereferenced at once, so the account must be seeded.
            return servers.Store.FindPlayer(servers.Store.FindAccount(account).id);
        }

        [Fact]
        public void ANewPlayerWinsTheFirstGateWithStarsExperienceAndDropsAndGoesOnToTheNext()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // The second argument is true here and for the other fresh accounts, and omitted
                // for the seeded veterans.
                string gates = game.EnterCampaign("hero01", true);
                Assert.Equal("Chapter 1", Label(gates, Gates + "/label_chapter"));
                string detail = game.OpenGate("item_normal(Clone)#1");
                Assert.Equal("林间小道", Label(detail, Gates + "/label_gateName"));
                Assert.Equal("1-1-1", Label(detail, Gates + "/label_gate_detail_seq"));
                // Entering this gate costs 6 energy, the value behind the energy of 94 asserted
                // after the victory.
                Assert.Equal("6", Label(detail, Gates + "/label_consumeEner"));
                var seen = new HashSet<string>();
                // The callback runs on every screen seen during the fight. Collecting the round
                // digit proves the battle reached a second round before it ended.
                string victory = game.FightToEnd(Victory, screen => seen.Add(Find(screen, Battle + "/round/digit(Clone)")));
                Assert.Contains("          digit(Clone) [sprite 2]", seen);
                PlayerState state = State(servers, "hero01");
                // maxGateId of 1 and three stars on the first careerInfo entry show that the first
                // clear was recorded with full stars.
                Assert.Equal(1, state.extra.career.maxGateId);
                Assert.Equal(3, state.extra.career.careerInfo[0].star);
                Assert.Equal(94, state.player.energy);
                // Gold of 5110 agrees with the 110 shown on the victory's gold drop, asserted a
                // few lines below.
                Assert.Equal(5110, state.player.gold);
                // Waits until the drops have appeared on the victory screen before reading them.
                victory = game.WaitFor("propGoldItem(Clone)");
                Assert.Equal("无英雄阵亡", Label(victory, Victory + "/battleInfo"));
                Assert.Equal("110", Label(victory, Victory + "/propGoldGrid/propGoldItem(Clone)/label_num"));
                Assert.Contains("textureIco [texture 6001]", victory);
                Assert.DoesNotContain("Exception", game.Log);

                game.Run("send " + Victory + " NextClick");
                // After NextClick, either the helper choice or the next battle comes up first. The
                // helper screen is skipped when shown, so both paths end in the battle.
                string next = game.WaitUntil(screen => screen.Contains("Prefab_HelpBattle(Clone)") || screen.Contains(Battle), 30);
                if (!next.Contains(Battle)) game.Run("send Prefab_HelpBattle(Clone) ClickSkip");
                game.WaitFor(Battle, 30);
                // The earlier state object now holds a battle on gate 2, which shows that
                // NextClick moved on to the following gate.
                Assert.Equal(2, state.battle.gateId);
            }
        }

        [Fact]
        public void AHelperPickedForAGateHelpsOnceADay()
        {
            // The root of the helper-choice screen, whose grid items hold each helper's name and
            // remaining uses.
            const string Helpers = "Prefab_HelpBattle(Clone)";
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("social01");
                game.OpenGate("item_normal(Clone)#1");
                game.Run("send " + Gates + " MakeWar");
                // Waits up to 30 for the first helper's name to render, because the grid fills
                // after the screen opens.
                string screen = game.WaitUntil(s => SocialFlows.At(s, Helpers + "/grid/item(Clone)#1/name") != null, 30);
                string name = SocialFlows.LabelAt(screen, Helpers + "/grid/item(Clone)#1/name");
                // A fresh helper shows one use left. After it is picked, its isHelp flag on the
                // server is set.
                Assert.Equal("1 times limit", SocialFlows.LabelAt(screen, Helpers + "/grid/item(Clone)#1/num"));
                game.Run("send " + Helpers + "/grid/item(Clone)#1 ClickFight");
                game.WaitFor(Battle, 60);
                Assert.True(State(servers, "social01").extra.helpList.Single(h => h.name == name).isHelp);

                // The next gate offers the helpers again: the one used today comes last and is refused.
                game.PlayToEnd(Victory);
                game.Run("send " + Victory + " NextClick");
                // On the next gate the helper used today moves to the fifth grid item.
                screen = game.WaitUntil(s => SocialFlows.At(s, Helpers + "/grid/item(Clone)#5/name") != null, 30);
                Assert.Equal(name, SocialFlows.LabelAt(screen, Helpers + "/grid/item(Clone)#5/name"));
                // Its remaining uses now read 0. The refusal message appears and the helper screen
                // stays open instead of a battle starting.
                Assert.Equal("0 times limit", SocialFlows.LabelAt(screen, Helpers + "/grid/item(Clone)#5/num"));
                game.Run("send " + Helpers + "/grid/item(Clone)#5 ClickFight");
                game.WaitFor("Today, I have looked for this little partner to help", 30);
                Assert.Contains(Helpers, game.Run("show"));
            }
        }

        [Fact]
        public void TheCampaignsSeasonChaptersAndMapAreBrowsed()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string gates = game.EnterCampaign("knight01");
                // This account enters at Chapter 2, so the test first turns back to see Chapter
                // 1's star count and its boss gate.
                Assert.Equal("Chapter 2", Label(gates, Gates + "/label_chapter"));
                Assert.Equal("冰封峡谷", Label(gates, Gates + "/label_GetTitle"));
                gates = game.TurnChapter("OnClickLeftArrow", "Chapter 1");
                // The label reads stars held over the stars the chapter's box needs: 30 against 9
                // in Chapter 1.
                Assert.Equal("30/9", Label(gates, Gates + "/label_GetGetStart"));
                Assert.Contains("item_boss(Clone)", gates);

                // The season list is opened and its item tapped. The wait then confirms that this
                // returns to the gates at Chapter 2.
                game.Run("send " + Gates + " OnClickSeaon");
                game.WaitFor("Prefab_TranscripSeason(Clone)");
                game.Run("tap item(Clone)");
                game.WaitUntil(s => s.Contains(Gates) && Label(s, Gates + "/label_chapter") == "Chapter 2");
                // The right arrow turns to the last chapter, whose number is its count of gates, hides there, and turns back.
                for (int chapter = 3; chapter <= 10; chapter++) gates = game.TurnChapter("OnClickRightArrow", "Chapter " + chapter);
                // Counting normal and boss gate items in the dump of Chapter 10 gives 10.
                Assert.Equal(10, gates.Split('\n').Count(l => l.Trim() == "item_normal(Clone)" || l.Trim() == "item_boss(Clone)"));
                Assert.Null(Find(gates, Gates + "/obj_rightArrow"));
                // One step left, at Chapter 9, the right arrow is found again.
                Assert.NotNull(Find(game.TurnChapter("OnClickLeftArrow", "Chapter 9"), Gates + "/obj_rightArrow"));

                game.Run("send Prefab_StaticTop(Clone) BackHome");
                game.WaitFor("Prefab_MainPage(Clone)", 30);
                game.Run("send Prefab_MainPage(Clone) OnGameModelClick");
                // The map page opens on the world map. Its chapter label reads 12 stars out of 30.
                string map = game.WaitFor("note [label \"普通1-2\"]");
                Assert.Equal("12/30", Label(map, "Prefab_Chapter(Clone)/label_hasGet_Start"));
                // The third gate item on the map opens a detail whose text names the chapter and
                // gate it belongs to.
                game.Run("send gateItem(Clone)#3 OnTranscriptButtonClick");
                string gate = game.WaitFor("雪狼岗");
                Assert.Contains("第2章第3关：雪狼岗。", gate);
            }
        }

        [Fact]
        public void AnEliteGateIsStartedAndItsDailyTriesAreReset()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("knight01");
                game.TurnChapter("OnClickLeftArrow", "Chapter 1");
                // Switches the gate list to elite mode before opening a gate. The detail then
                // shows the Elite type and a cost of 12.
                game.Run("send " + Gates + " OnClickEliteButton");
                string detail = game.OpenGate("item_normal(Clone)#2");
                Assert.Equal("Elite", Label(detail, Gates + "/label_type"));
                Assert.Equal("12", Label(detail, Gates + "/label_consumeEner"));
                game.StartGate();
                // This account has no elite tries left on gate 2, so starting shows the shortage
                // dialog offering a paid reset.
                string dialog = game.WaitFor("次数不足");
                Assert.Contains("costs 20 Dragon to Reset", dialog);
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("If the reset is successful");
                PlayerState state = State(servers, "knight01");
                // After OK, the account holds 180 diamonds, which is what remains once the 20
                // shown in the dialog is charged. The try count for gate 2 is back to 0.
                Assert.Equal(180, state.player.diamond);
                Assert.Equal(0, state.extra.dailyInfo.careerTry.First(t => t.gateId == 2).tryTime);

                // Gate 1 is then started in the same elite mode, and the battle is recorded with
                // mode 1 and gate 1.
                game.OpenGate("item_normal(Clone)#1");
                game.StartGate();
                game.WaitFor(Battle, 30);
                Assert.Equal(1, state.battle.mode);
                Assert.Equal(1, state.battle.gateId);
            }
        }

        [Fact]
        public void AChaptersStarBoxIsClaimedOnceItsGatesHoldTheStars()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string gates = game.EnterCampaign("knight01");
                // The account holds 12 stars against the box's threshold of 9, so the box sprite
                // shows full and can be claimed.
                Assert.Equal("12/9", Label(gates, Gates + "/label_GetGetStart"));
                Assert.Contains("sectionBoxSprite [sprite box_full]", gates);
                game.Run("send " + Gates + " OnClickChapterBox");
                string award = game.WaitFor("Prefab_Messager_Item(Clone)");
                // The award dialog abbreviates the amount as 1K. The stored gold reads 6000 after
                // the claim.
                Assert.Equal("1K", Label(award, "Prefab_Messager_Item(Clone)/grid/goItem(Clone)/num"));
                Assert.Equal(6000, State(servers, "knight01").player.gold);
                // Once claimed, the label's threshold moves to the next box at 21. With 12 stars
                // held, the box sprite turns closed.
                gates = game.WaitUntil(s => Label(s, Gates + "/label_GetGetStart") == "12/21");
                Assert.Contains("sectionBoxSprite [sprite box_closed]", gates);

                game.Run("send " + Gates + " OnClickChapterBox");
                // Opening the next box shows its own 12/21 progress. Asking to receive it is
                // refused for lack of stars.
                string box = game.WaitUntil(s => Label(s, Gates + "/panel_box/transformMan1/label") == "12/21");
                Assert.Contains("textureIco [texture -3]", box);
                game.Run("send " + Gates + "/panel_box OnClickUnGetButton");
                game.WaitFor("Insufficient stars, unable to receive");
            }
        }

        [Fact]
        public void AGatesDropsAndTheWorldsDropsAreShown()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("hero01", true);
                string detail = game.OpenGate("item_normal(Clone)#2");
                // The gate's own drop grid shows one kind of item, and the world drop grid opened
                // afterwards shows another. Each is found by its texture id in the dump.
                Assert.Contains("textureIco [texture 6001]", Find(detail, Gates + "/grid_drop/item_drop(Clone)/textureIco"));
                game.Run("send " + Gates + " OnClickWorldDropButton");
                // The world drop grid is filled only after its button is pressed, so the test
                // waits for its first item.
                string world = game.WaitUntil(s => Find(s, Gates + "/grid_worldDrop/item_drop(Clone)") != null);
                Assert.Contains("textureIco [texture 6003]", world);
            }
        }

        [Fact]
        public void TheBattlePlaysItsWavesSkillsStoryBossAndReviveToTheEnd()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("scout01");
                // Opens the first boss gate by message instead of by tap, then waits for its name
                // label to confirm that the detail has loaded.
                game.Run("send list/item_boss(Clone)#1 OnClickGateItem");
                game.WaitUntil(s => Label(s, Gates + "/label_gateName") == "森林守卫");
                PlayerState state = State(servers, "scout01");
                var seen = new HashSet<string>();
                // Each screen during the fight is scanned. The boss banner's name, typewriter
                // story lines and skill-name labels are all added to the same set.
                game.FightToEnd(Victory, screen =>
                {
                    if (screen.Contains("Prefab_BossAppera(Clone)")) seen.Add(Label(screen, "Prefab_BossAppera(Clone)/name"));
                    foreach (string label in new[] { "typeWriter", "labelSkillName" })
                    {
                        // The pattern captures the quoted text of a label node with the given
                        // name, one match per occurrence on the screen.
                        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(screen, "\\b" + label + " \\[label \"([^\"]+)\""))
                        {
                            seen.Add(m.Groups[1].Value);
                        }
                    }
                    // When the server's last battle step offers a revive, the test accepts it.
                    // This is what makes revived true and leaves 50 diamonds at the end.
                    if (state.battle != null && state.battle.last != null && state.battle.last.revive) game.Run("send " + Battle + " OnClick_ReviveGoOn");
                });
                Assert.Contains("森林守卫", seen);
                Assert.Contains("没有人能越过我守护的森林。", seen);
                Assert.Contains("守卫倒下了，前进！", seen);
                Assert.Contains("烈焰斩", seen);
                Assert.True(state.battle.revived);
                Assert.Equal(50, state.player.diamond);
                // maxGateId of 5 shows that the boss gate counted as cleared after the revive.
                Assert.Equal(5, state.extra.career.maxGateId);
            }
        }

        [Fact]
        public void ALostBattleShowsTheDefeatScreenWhoseTipsLeadToTheLineup()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("knight01");
                game.Run("send list/item_boss(Clone)#1 OnClickGateItem");
                game.WaitUntil(s => Label(s, Gates + "/label_gateName") == "冰霜巨人");
                PlayerState state = State(servers, "knight01");
                game.FightToEnd(Fail, screen =>
                {
                    // Here revive offers are declined, so the battle runs to the defeat screen.
                    if (state.battle != null && state.battle.last != null && state.battle.last.revive) game.Run("send " + Battle + " OnClick_CloseRevive");
                });
                // The account's progress stays at 14, and energy reads 150 after the loss.
                Assert.Equal(14, state.extra.career.maxGateId);
                Assert.Equal(150, state.player.energy);
                // Waits before pressing the defeat tip, which then leads to the lineup screen.
                game.Run("wait 3");
                game.Run("send " + Fail + " OnClickArray");
                game.WaitFor("Prefab_preFight(Clone)", 30);
            }
        }

        [Fact]
        public void AClearedGateIsSweptOnceAndTenTimes()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("knight01");
                // The first boss gate of this account's chapter lacks three stars, so sweeping it
                // shows the refusal message.
                game.OpenGate("item_boss(Clone)#1");
                game.Run("send " + Gates + " Wipe");
                game.WaitFor("三星通关后才能扫荡");
                game.Run("wait 2");

                game.TurnChapter("OnClickLeftArrow", "Chapter 1");
                string detail = game.OpenGate("item_normal(Clone)#2");
                // A cleared gate offers ten sweeps at once, as the wipeTen label shows.
                Assert.Equal("10", Label(detail, Gates + "/label_wipeTen"));
                game.Run("send " + Gates + " Wipe");
                string sweep = game.WaitFor("finish(Clone)");
                Assert.Equal("Round 1", Label(sweep, "Prefab_Sweep(Clone)/scroll/wipeItem(Clone)/itemTimes"));
                // One sweep gives a single round worth 120 gold and leaves energy at 144.
                Assert.Equal("120", Label(sweep, "Prefab_Sweep(Clone)/scroll/wipeItem(Clone)/lbGold"));
                PlayerState state = State(servers, "knight01");
                Assert.Equal(144, state.player.energy);
                game.Run("send Prefab_Sweep(Clone) DoHide");
                game.Run("wait 1");
                // WipeAll runs ten rounds. Energy falls from 144 to 84, which is 6 per round, and
                // gold rises by 11 sweeps of 120 over 5000.
                game.Run("send " + Gates + " WipeAll");
                sweep = game.WaitFor("finish(Clone)", 30);
                Assert.Contains("itemTimes [label \"Round 10\"]", sweep);
                Assert.Equal(84, state.player.energy);
                Assert.Equal(5000 + 11 * 120, state.player.gold);
            }
        }

        [Fact]
        public void AGateIsNotFoughtWithoutTheEnergyItCosts()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("tired01", true);
                game.OpenGate("item_normal(Clone)#1");
                game.StartGate();
                game.WaitFor("Your SP is not enough, Buy some.");
                // The energy refusal comes before any battle is recorded, so the account's battle
                // stays null.
                Assert.Null(State(servers, "tired01").battle);
            }
        }

        [Fact]
        public void RolesDraggedIntoTheLineupAreSavedOnceATeamWithoutADefenderIsConfirmed()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterMain("hero01", "123456");
                game.Run("wait 1.2");
                game.Run("send Prefab_MainPage(Clone) OnClick_PreFight");
                // The lineup is ready once the unplaced role in grid cell 4 has rendered.
                string lineup = game.WaitUntil(s => Find(s, Lineup + "/grid/4") != null);
                Assert.Equal("艾莉娅", Label(lineup, Lineup + "/prefightRoleItem0/label_name"));
                Assert.Equal("赛莉娅", Label(lineup, Lineup + "/prefightRoleItem2/label_name"));
                Assert.Equal("朵拉", Label(lineup, Lineup + "/grid/4/label_name"));
                // The relation list and the pet button are checked on the way. The pet button is
                // refused because its open condition is not met.
                game.Run("send Prefab_preFight(Clone) OnClickLuckyButton");
                string relations = game.WaitFor("Prefab_luckyChance(Clone)");
                Assert.Contains("relationName [label \"并肩作战\"]", relations);
                Assert.Contains("relationName [label \"林间姐妹\"]", relations);
                game.Run("send Prefab_luckyChance(Clone) ClickBack");
                game.Run("send Prefab_preFight(Clone) OnClickPet");
                game.WaitFor("Open condition not reached");
                // Dora (4) onto the third place, Celia's (3), then Celia onto the first, the Defender's (1).
                game.Run("drag grid/4 " + Place(2));
                // Each drag is followed by a wait for the displaced role to appear in the grid, so
                // the next drag acts on a settled lineup.
                game.WaitUntil(s => Find(s, Lineup + "/grid/3") != null);
                game.Run("drag grid/3 " + Place(0));
                string changed = game.WaitUntil(s => Find(s, Lineup + "/grid/1") != null);
                Assert.Equal("赛莉娅", Label(changed, Lineup + "/prefightRoleItem0/label_name"));
                Assert.Equal("朵拉", Label(changed, Lineup + "/prefightRoleItem2/label_name"));
                // A team without a Defender is saved only once the warning is confirmed.
                game.Run("send Prefab_preFight(Clone) OnClickSaveButton");
                game.WaitFor("There is no Defender hero in this team you configured, is it sure to save?");
                // While the no-Defender warning is open, the stored role ids are still the old
                // ones, 1, 2 and 3.
                Assert.Equal(new[] { 1, 2, 3, 0, 0, 0 }, State(servers, "hero01").extra.playerDefaultRole.rIds);
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("Save Success!!!");
                // After OK, place 0 holds role 3, place 1 still holds role 2 and place 2 holds
                // role 4. The unused places stay 0.
                Assert.Equal(new[] { 3, 2, 4, 0, 0, 0 }, State(servers, "hero01").extra.playerDefaultRole.rIds);
            }
        }

        [Fact]
        public void PetsDraggedIntoThePetLineupAreSavedWhenLeavingAsksForIt()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterMain("knight01", "123456");
                game.Run("wait 1.2");
                game.Run("send Prefab_MainPage(Clone) OnClick_PetPerFight");
                // The first place already shows a pet before any drag. The wait for headGrid cell
                // 14 makes sure the list has fully rendered.
                game.WaitFor("growthLabelList0 [label \"冰晶兔 60\"]");
                game.WaitUntil(s => Find(s, PetLineup + "/headGrid/14") != null);
                // Each pet leaves the list once its model stands on its place.
                game.Run("drag headGrid/13 " + Place(1));
                game.WaitUntil(s => s.Contains("growthLabelList1 [label \"雷鸣鹰 50\"]") && Find(s, PetLineup + "/headGrid/13") == null);
                game.Run("drag headGrid/14 " + Place(2));
                game.WaitUntil(s => s.Contains("growthLabelList2 [label \"岩石龟 40\"]") && Find(s, PetLineup + "/headGrid/14") == null);
                // Leaving with the lineup changed asks to save it.
                game.Run("send " + PetLineup + " ClickBack");
                game.WaitFor("Lineup deployment has changed, is it saved?");
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("Prefab_MainPage(Clone)");
                // The saved pet ids are 12 at place 0, unchanged, then 13 and 14 from the two
                // drags, with the fourth place empty.
                Assert.Equal(new[] { 12, 13, 14, 0 }, State(servers, "knight01").extra.playerDefaultRole.pIds);
                game.Run("wait 1.2");
                // Reopening the pet lineup shows the third place's pet again, which proves the
                // save held.
                game.Run("send Prefab_MainPage(Clone) OnClick_PetPerFight");
                game.WaitFor("growthLabelList2 [label \"岩石龟 40\"]");
            }
        }

        [Fact]
        public void AWildPetOnAGateIsCaughtByWinningItsBattle()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("knight01");
                game.TurnChapter("OnClickLeftArrow", "Chapter 1");
                // The wild pet's gate is opened by tapping its item. The detail's head icon
                // confirms the pet mode.
                game.Run("tap item_Pet(Clone)");
                string detail = game.WaitUntil(s => Label(s, Gates + "/label_gateName") == "古树根");
                Assert.Contains("headIcon [texture 5011]", Find(detail, Gates + "/goPetMode/headIcon"));
                game.FightToEnd(Victory);
                PlayerState state = State(servers, "knight01");
                // After the victory, the caught pet is in the pet list with id 11 and growth 70.
                // No pet has been placed in the pet lineup.
                Assert.Contains(state.extra.petList, p => p.petId == 11 && p.growth == 70);
                Assert.Empty(state.extra.petPlace.petInfoList);
                // The screen that follows names another pet.
                game.WaitFor("火焰狐");
            }
        }

        // ---- the rules of the battle the server fights out --------------------------------------

        private static Fighter Member(bool left, int roleId, int pos, int speed, int hp, int attack, int roleClass = 1, int skillId = 0)
        {
            // Builds a fighter at full life, because hpMax equals hp. Defence is fixed at 10, hit
            // at 1000 and crit at 0, and modelId and name come from roleId.
            return new Fighter
            {
                isLeft = left, roleId = roleId, pos = pos, speed = speed, hp = hp, hpMax = hp, attack = attack, defence = 10,
                hit = 1000, crit = 0, roleClass = roleClass, skillId = skillId, modelId = roleId, name = "r" + roleId
            };
        }

        [Fact]
        public void EachRoundTheFastestActFirstTheLeftOnATie()
        {
            using (Servers servers = TestServers.Start())
            {
                // Speeds are 90, 70, 80 and 70, so round 1 runs L1 (90), R11 (80), then the tie at
                // 70, which goes to the left's L2 before R12.
                var left = new List<Fighter> { Member(true, 1, 0, 90, 5000, 50), Member(true, 2, 1, 70, 5000, 50) };
                var right = new List<Fighter> { Member(false, 11, 0, 80, 5000, 50), Member(false, 12, 1, 70, 5000, 50) };
                BattleRecord record = Battles.Fight(servers.Store, left, right, new System.Random(1));
                var first = record.list.Where(l => l.round == 1).Select(l => (l.attacker.isLeft ? "L" : "R") + l.attacker.roleId);
                Assert.Equal(new[] { "L1", "R11", "L2", "R12" }, first);
                // With 5000 life each against 50 attack, no side falls. The record runs to
                // MaxRounds and leftWin is false, so a battle that ends undecided counts against
                // the left.
                Assert.Equal(Battles.MaxRounds, record.list.Last().round);
                Assert.False(record.leftWin);
            }
        }

        [Fact]
        public void DamageAndHealingChangeLifeAsTheLinesTellUpToTheMaximum()
        {
            using (Servers servers = TestServers.Start())
            {
                // The second left fighter has class 4 and skill 103. The test expects at least one
                // positive heal under HealMagic from this setup with seed 7.
                var left = new List<Fighter> { Member(true, 1, 0, 90, 600, 60, 2), Member(true, 3, 1, 80, 400, 80, 4, 103) };
                var right = new List<Fighter> { Member(false, 11, 0, 85, 900, 70), Member(false, 12, 1, 60, 900, 70) };
                // Keyed by side and role id, starting at each fighter's initial life, so the
                // running totals can be compared with each line's snapshots.
                var life = left.Concat(right).ToDictionary(f => (f.isLeft ? "L" : "R") + f.roleId, f => f.hp);
                BattleRecord record = Battles.Fight(servers.Store, left, right, new System.Random(7));
                bool healed = false;
                foreach (BattleLine line in record.list)
                {
                    foreach (AttackEffect e in line.list)
                    {
                        string key = (e.defencerLeft ? "L" : "R") + e.defenceRoleId;
                        // Each effect's hp entries are signed changes to the defender's life.
                        // Damage is negative and healing positive, so their sum is applied to the
                        // running total.
                        life[key] += e.hp.Sum();
                        healed |= e.magicId == Battles.HealMagic && e.hp[0] > 0;
                    }
                    foreach (AttackerSnap d in line.defencers)
                    {
                        // After every line, each defender snapshot must equal the running total
                        // and must never exceed the fighter's hpMax.
                        Assert.Equal(life[(d.isLeft ? "L" : "R") + d.roleId], d.hp);
                        Assert.True(d.hp <= (d.isLeft ? left : right).First(f => f.roleId == d.roleId).hpMax);
                    }
                }
                Assert.True(healed);
                // Fight writes the final life back into the fighters passed in. Their hp must
                // match the totals in the order the fighters were inserted.
                Assert.Equal(left.Concat(right).Select(f => f.hp), life.Values);
            }
        }

        [Fact]
        public void AWaveEndsWhenASideHasFallenAndAWinOfTheLastWaveClearsTheGate()
        {
            using (Servers servers = TestServers.Start())
            {
                // One fighter with 2000 life and 300 attack faces two fighters of 500 life each,
                // so the left is expected to win within the rounds.
                var left = new List<Fighter> { Member(true, 1, 0, 90, 2000, 300) };
                var right = new List<Fighter> { Member(false, 11, 0, 80, 500, 50), Member(false, 12, 1, 70, 500, 50) };
                BattleRecord record = Battles.Fight(servers.Store, left, right, new System.Random(3));
                Assert.True(record.leftWin);
                Assert.All(right, f => Assert.Equal(0, f.hp));
                // The last line's first defender is dead, which means the wave ended on the blow
                // that emptied the right side.
                Assert.False(record.list.Last().defencers[0].isAlive);

                PlayerState state = State(servers, "hero01");
                GateDefine gate = Battles.Gate(servers.Store, 1);
                // Win is given a set with one member and returns 2 stars with roleDead 1. Energy
                // and career progress are checked on the stored hero01 state.
                BattleResult result = Battles.Win(servers.Store, state, gate, 0, 2, new HashSet<int> { 2 }, new System.Random(3), new List<Pack>(), new List<PlayerRole>());
                Assert.Equal(2, result.star);
                Assert.Equal(1, result.roleDead);
                Assert.Equal(94, state.player.energy);
                Assert.Equal(1, state.extra.career.maxGateId);
                // A second win on the same gate, with two members in the set, reports the earlier
                // 2 as oldStar. The gate's stored stars still read 2 afterwards.
                result = Battles.Win(servers.Store, state, gate, 0, 1, new HashSet<int> { 2, 3 }, new System.Random(3), new List<Pack>(), new List<PlayerRole>());
                Assert.Equal(2, result.oldStar);
                Assert.Equal(2, Battles.Stars(state, 1, false));
            }
        }

        // ---- the guide of gates 1-1-4, 1-1-8 and 1-1-10 fought the first time (big steps 17, 18, 19) ----

        /// <summary>
        /// The account's next gate fought the first time: the guide shows over the battle, which asks for
        /// no wave until the guide's step begins it; it is played to its victory (a lost wave revived).
        /// </summary>
        private static string GuidedFirstFight(Servers servers, GameSession game, string account, string item, int gateId)
        {
            // The state is looked up before entering, and its battle is read after the gate
            // starts.
            PlayerState state = State(servers, account);
            game.EnterCampaign(account);
            game.OpenGate(item);
            game.StartGate();
            // The guide's start prompt appears over the battle. Waiting 2 before checking makes
            // sure no wave was asked for without the tap.
            game.WaitFor("点击开始战斗", 60);
            game.Run("wait 2");
            Assert.Null(state.battle.last);
            // Tapping the guide's finger target is what begins the first wave.
            game.Run("tap fingerBoxColl");
            string victory = game.PlayToEnd(Victory, screen =>
            {
                if (state.battle.last != null && state.battle.last.revive) game.Run("send " + Battle + " OnClick_ReviveGoOn");
            });
            Assert.Equal(gateId, state.extra.career.maxGateId);
            return victory;
        }

        /// <summary>The step saved, then the gate fought again from the gate screen: its battle begins (asks for its first wave) at once, without the guide.</summary>
        private static void SavedAndFoughtAgainWithoutTheGuide(Servers servers, GameSession game, string account, string item, int big, int small)
        {
            PlayerState state = State(servers, account);
            // Waits until the server holds the given guide step. If this fails, the message
            // explains the timeout.
            game.WaitUntil(_ => state.extra.playerGuide.bigStep == big && state.extra.playerGuide.smallStep == small, 30, "the step was not saved");
            // Goes back to the gates through the victory's data button only if the gate screen is
            // not already showing.
            if (!game.Run("show").Contains(Gates)) game.Run("send " + Victory + " OnClickDataButton");
            string gates = game.WaitFor("label_chapter [label \"Chapter ", 60);
            // Turns to Chapter 1 if needed, because the item names passed in refer to that
            // chapter's gates.
            if (Label(gates, Gates + "/label_chapter") != "Chapter 1") game.TurnChapter("OnClickLeftArrow", "Chapter 1");
            game.OpenGate(item);
            // Keeps the current battle object so the wait below can tell when a new battle has
            // replaced it and asked for its first wave.
            BattleProgress first = state.battle;
            game.StartGate();
            string battle = game.WaitUntil(_ => state.battle != first && state.battle.last != null, 60, "the battle did not begin");
            Assert.DoesNotContain("Prefab_NewbieGuide(Clone)", battle);
        }

        [Fact]
        public void Gate4FoughtTheFirstTimeIsBegunByTheGuideWhichAfterTheVictoryLeadsBackToTheGates()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                GuidedFirstFight(servers, game, "knight02", "item_normal(Clone)#4", 4);
                // Big step 17 goes on after the victory (BattleVictoryView.Guider at 17,0): its data button leaves for the gates.
                game.WaitFor("胜利了！点击任意处继续", 30);
                game.Run("tap bgBoxColl");
                game.WaitFor("点击返回关卡");
                game.Run("tap fingerBoxColl");
                game.WaitFor(Gates, 60);
                // The step saved after this guide is big step 17, small step 2.
                SavedAndFoughtAgainWithoutTheGuide(servers, game, "knight02", "item_normal(Clone)#4", 17, 2);
            }
        }

        [Fact]
        public void Gate8FoughtTheFirstTimeIsBegunByTheGuide()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string victory = GuidedFirstFight(servers, game, "knight03", "item_normal(Clone)#7", 8);
                // For gate 8, the victory screen no longer carries the guide, and step 18, 0 is
                // expected to be saved.
                Assert.DoesNotContain("Prefab_NewbieGuide(Clone)", victory);
                SavedAndFoughtAgainWithoutTheGuide(servers, game, "knight03", "item_normal(Clone)#7", 18, 0);
            }
        }

        [Fact]
        public void Gate10FoughtTheFirstTimeIsBegunByTheGuideWhoseLastStepFollowsTheVictory()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                GuidedFirstFight(servers, game, "knight04", "item_boss(Clone)#2", 10);
                game.WaitFor("胜利了！点击任意处继续", 30);
                game.Run("tap bgBoxColl");
                // For gate 10, one tap on the victory ends the guide, and step 19, 0 is expected
                // to be saved.
                game.WaitUntil(s => !s.Contains("Prefab_NewbieGuide(Clone)"));
                SavedAndFoughtAgainWithoutTheGuide(servers, game, "knight04", "item_boss(Clone)#2", 19, 0);
            }
        }
    }
}
