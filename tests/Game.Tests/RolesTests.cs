/*
 * Tests that drive a game client against test servers and tests that call the server's role rules
 * directly. A UI test starts its own Servers and a GameSession and uses the RolesFlows helpers to
 * press buttons, send handler names and wait for text in the shown object tree. It then checks
 * both the screen text and the player state the server's store holds for RolesFlows.Account. The
 * rule tests build a Store with no client and call Roles and PlayerRoleHandle methods, sometimes
 * changing the loaded state in place and checking how the results move.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every fact builds its own servers or store, so nothing the tests change is shared between
    /// them.
    /// </summary>
    public class RolesTests
    {
        [Fact]
        public void TheBagListsTheItemsOwnedAndFollowsThePacksTheServerChanges()
        {
            // The nested using blocks dispose the GameSession first and the Servers second, so the
            // client closes while its host is still up.
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClick_Pack");
                // The grid shows each item of the bag by its icon, with its count.
                game.WaitForCount("13", "10");
                // A single snapshot: the three asserts below all read the same text and do not
                // wait.
                string bag = game.PartOf("Prefab_Props(Clone)");
                Assert.Equal("30", RolesFlows.ItemCount(bag, "12"));
                Assert.Equal("6", RolesFlows.ItemCount(bag, "14"));
                // ItemCount returns null when no item block of the grid has this icon, so this
                // shows the player owns no item 15 yet.
                Assert.Null(RolesFlows.ItemCount(bag, "15"));
                // The server gives bottles (as a mail or a battle would) and tells the client; the bag opened again shows them.
                PlayerState state = servers.RolesPlayer();
                // Give records the packs it changes in this list, and the same list is pushed to
                // the client so the client's bag can follow the server.
                var changed = new List<Pack>();
                // Worked numbers: the bag had 10 of item 13, so 5 more gives 15; item 15 was
                // absent, so it appears with 2.
                Roles.Give(servers.Store, state, new[] { new Award { type = Award.TYPE_ITEM, itemId = 13, num = 5 }, new Award { type = Award.TYPE_ITEM, itemId = 15, num = 2 } }, changed, null);
                servers.Game.SessionOf(state).Push("PushPackUpdate", changed);
                game.Run("wait 0.5");
                // Closing the bag and pressing its button again makes the client build the grid
                // anew from its updated packs.
                game.Run("send Prefab_Props(Clone) ClickBack");
                game.Run("wait 1");
                game.Press("OnClick_Pack");
                // The new item is waited for first; once its count shows, the count of item 13 in
                // the same grid can be asserted without waiting.
                game.WaitForCount("15", "2");
                Assert.Equal("15", RolesFlows.ItemCount(game.PartOf("Prefab_Props(Clone)"), "13"));
            }
        }

        [Fact]
        public void ItemsOfTheBagAreSoldForTheirPrice()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClick_Pack");
                game.WaitForCount("12", "30");
                // The small bottles, shown on the left with their price; their second action sells them.
                game.Run("tap 30");
                game.WaitFor("label_propName [label \"小经验瓶\"]", 30);
                Assert.Contains("label_sellGold [label \"10\"]", game.PartOf("Prefab_Props(Clone)"));
                game.Run("tap Prefab_Props(Clone)/buttonList1");
                game.WaitFor("label_title [label \"出售\"]", 30);
                // The gold is read only after the sell dialog is open, so the difference measured
                // below is the sale alone.
                int gold = servers.RolesPlayer().player.gold;
                // One and ten more: eleven at 10 gold each.
                game.Run("send Prefab_Props(Clone) OnClickPlusTenButton");
                // Eleven bottles at 10 gold each: 11 × 10 = 110, the total the label shows and the
                // gold the server must add.
                game.WaitFor("label_getGold [label \"Unit price:110\"]", 30);
                game.Run("send Prefab_Props(Clone) OnClickConfirm");
                // 30 owned minus 11 sold leaves 19; the label only changes after the server's
                // reply, so the store is read after this wait.
                game.WaitFor("label_propOwnCnt [label \"19\"]", 30);
                Assert.Equal(gold + 110, servers.RolesPlayer().player.gold);
                Assert.Equal(19, servers.CountOf(12));
            }
        }

        [Fact]
        public void ARoleExperienceCardIsUsedForTheDaysChosen()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClick_Pack");
                // The best item first, shown on the left: its first action uses it, offering the card's three terms.
                game.WaitFor("label_propName [label \"雷鸣法师体验卡\"]", 30);
                game.Run("tap Prefab_Props(Clone)/buttonList0");
                game.WaitFor("label_02 [label \"3 days 雷鸣法师体验卡\"]", 30);
                // The second term is chosen; the helper entry asserted below must carry three
                // days, 3 × 24 × 3600 = 259200 seconds.
                game.Run("tap Prefab_Props(Clone)/selectList1");
                game.Run("send Prefab_Props(Clone) OnClickConifrmButton");
                game.WaitFor("Successed, you can use this experience character in the HelpFight!", 30);
                // The card's role is expected as the first entry of the helper list.
                FriendHelpInfo help = servers.RolesPlayer().extra.helpList[0];
                Assert.Equal(new[] { 15, 2, 3 * 24 * 3600 }, new[] { help.role.roleId, help.role.rebirth, help.lastTime });
                // CountOf gives 0 both when the pack's count is 0 and when the pack is gone, so
                // either way the card is spent.
                Assert.Equal(0, servers.CountOf(30150));
            }
        }

        [Fact]
        public void PiecesCombineIntoANewRoleForGold()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClickCompound");
                game.WaitFor("Prefab_Compound(Clone)", 30);
                // The people's tab (its toggle's handler, which the prefab wires): ten of each piece; the player has 10 and 3.
                game.Run("send Prefab_Compound(Clone) OnClickMainKindButton");
                // Part cuts the tree to the compound screen, so the asserts cannot match labels of
                // other screens.
                string people = RolesFlows.Part(game.WaitFor("label_comName [label \"雷鸣法师名片\"]", 30), "Prefab_Compound(Clone)");
                Assert.Contains("label_gold [label \"5000\"]", people);
                Assert.Contains("num [label \"10/10\"]", people);
                Assert.Contains("num [label \"3/10\"]", people);
                // With one piece at 3 of its 10, the compound is refused and the server sends back
                // the message waited for.
                game.Run("send Prefab_Compound(Clone) OnClickCompoundButton");
                game.WaitFor("The needed fragments is not enough.", 30);

                // The faery's: three pieces of five, which the player has; one card made, and its role joins.
                game.Run("send Prefab_Compound(Clone) OnClickFaeryButton");
                game.WaitFor("label_comName [label \"艾莉娅名片\"]", 30);
                game.Run("tap 3140");
                // The pet tab's first piece shows 6 owned of the 5 needed; after one compound it
                // must show 1 of 5.
                Assert.Contains("num [label \"6/5\"]", game.WaitFor("label_comName [label \"灵狐名片\"]", 30));
                game.Run("send Prefab_Compound(Clone) OnClickCompoundButton");
                // A compound that can go through opens the purchase panel, where the count and
                // gold are chosen.
                game.WaitFor("Prefab_GoodsAttribute(Clone)", 30);
                game.Run("send Prefab_GoodsAttribute(Clone) OnClickPlusOne");
                // One card costs 2000 gold; the cost label is waited for so the count label is
                // read from the same screen.
                Assert.Contains("lbBuyCount [label \"1\"]", game.WaitFor("lbCost [label \"2000\"]", 30));
                // Read after the panel is set and before the buy, so the gold difference is
                // exactly the compound's cost.
                int gold = servers.RolesPlayer().player.gold;
                game.Run("send Prefab_GoodsAttribute(Clone) OnClickBuy");
                string got = RolesFlows.Part(game.WaitFor("roleName [label \"灵狐\"]", 30), "Prefab_GetSingleRole(Clone)");
                Assert.Contains("loliIco [sprite fairy_female]", got);
                Assert.Equal(1, servers.RolesPlayer().extra.fighters.First(r => r.roleId == 14).level);
                // Five of each piece are taken for the one card: 6 − 5 leaves 1 of item 3141 and
                // none of 3142 and 3143.
                Assert.Equal(new[] { 1, 0, 0 }, new[] { servers.CountOf(3141), servers.CountOf(3142), servers.CountOf(3143) });
                Assert.Equal(gold - 2000, servers.RolesPlayer().player.gold);
                // The compound screen updates its counts from the reply: the 6/5 shown before
                // becomes 1/5.
                Assert.Contains("num [label \"1/5\"]", game.PartOf("Prefab_Compound(Clone)"));
            }
        }

        [Fact]
        public void TheProtectionLockTurnsOnAndOff()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClickCompound");
                // The lock sprite is waited for so the screen is known to show the lock's current
                // state before the button is sent.
                game.WaitFor("sprite_lock [sprite 保护锁开]", 30);
                // The player has two locks: turning it on is asked first.
                game.Run("send Prefab_Compound(Clone) OnClickOpenProtectedButton");
                game.WaitFor("Turn on the protection lock", 30);
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("Congratulations on your opening the protective lock!!", 30);
                game.WaitFor("sprite_lock [sprite 保护锁关]", 30);
                // itemLockState is 1 after turning the lock on and back to 0 after turning it off.
                Assert.Equal(1, servers.RolesPlayer().player.itemLockState);
                game.Run("send Prefab_Compound(Clone) OnClickOpenProtectedButton");
                game.WaitFor("Turn off the protection lock", 30);
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("Close the protection lock successfully!!", 30);
                Assert.Equal(0, servers.RolesPlayer().player.itemLockState);
            }
        }

        [Fact]
        public void AnItemsDetailsTellWhereToGetIt()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClickCompound");
                game.WaitFor("Prefab_Compound(Clone)", 30);
                game.Run("send Prefab_Compound(Clone) OnClickMainKindButton");
                game.WaitFor("label_comName [label \"雷鸣法师名片\"]", 30);
                // A piece of the recipe: robbed from other players, as often as the VIP level allows (10 + 2).
                game.Run("tap com_item(Clone)");
                // Part keeps the details panel only, with its indentation, which the multi-line
                // asserts below rely on.
                string piece = RolesFlows.Part(game.WaitFor("Prefab_GoodsDetailsGot(Clone)", 30), "Prefab_GoodsDetailsGot(Clone)");
                // The text includes line breaks and leading spaces, so these asserts hold only
                // while the labels stay siblings at this depth of the tree.
                Assert.Contains("lbTitle [label \"雷鸣法师碎片·二\"]\n        lbExplain [label \"集齐后可合成雷鸣法师名片\"]\n        haveNum [label \"3\"]", piece);
                Assert.Contains("title [label \"抢夺\"]\n            subTitle [label \"Snach Limit:[ff3000]12[-]\"]", piece);
            }
        }

        [Fact]
        public void TheHandbookCountsTheRolesAndPetsOwnedAndShowsWhereAPetIsFound()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClick_Role");
                game.WaitFor("Prefab_Role(Clone)", 30);
                game.Run("tap Prefab_Role(Clone)/btnHandBook");
                PlayerState state = servers.RolesPlayer();
                // The handbook lists only the roles whose config has display set; owned counts
                // those of them that the player has among the fighters.
                List<RoleConfig> shown = servers.Store.Table<RoleConfig>().Where(r => r.display).ToList();
                int owned = shown.Count(r => state.extra.fighters.Any(f => f.roleId == r.id));
                // The label shows owned/total; for example 3 shown roles owned out of 20 displayed
                // gives "3/20". The wait is 60 here, longer than the others.
                string roles = RolesFlows.Part(game.WaitFor("descriptionLabel [label \"" + owned + "/" + shown.Count + "\"]", 60), "Prefab_HandBook(Clone)");
                // One handBookRoleItem per displayed role, owned or not.
                Assert.Equal(shown.Count, roles.Split('\n').Count(l => l.Trim().StartsWith("handBookRoleItem(Clone)")));
                // The third tab: the pets of PetConfig, the one the player has among them.
                game.Run("tap topButtonList2");
                // The pet tab's total is the row count of PetConfig, and the player owns one of
                // them.
                string pets = game.WaitFor("descriptionLabel [label \"1/" + servers.Store.Table<PetConfig>().Count + "\"]", 30);
                Assert.Contains("name [label \"岩石龟\"]", pets);
                // A pet's details: where it is found (the gate whose canDropPet has it).
                game.Run("tap 岩石龟");
                string pet = RolesFlows.Part(game.WaitFor("Prefab_SinglePetInfo(Clone)", 30), "Prefab_SinglePetInfo(Clone)");
                // The tree nests these labels under the info panel, so each pair is matched with
                // its line break and indentation.
                Assert.Contains("nameLabel [label \"岩石龟\"]\n        introduceLabel [label \"守护古树根的巨龟，背甲坚如磐石。\"]", pet);
                Assert.Contains("chapterLabel [label \"Season 1 - Chapter 2 - Gate 6\"]\n        chapterNameLabel [label \"冰湖\"]", pet);
            }
        }

        [Fact]
        public void ThePetRadarSearchesFreeAsOftenAsTheVipLevelGivesThenForDiamonds()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClick_PetRadar");
                // VIP 2 gives one free search a day.
                string radar = game.WaitFor("freeTimesLabel [label \"1/1\"]", 30);
                Assert.Contains("searChBtnText [sprite free search]", radar);
                // The button takes no press while the pets found before are still being shown.
                for (int i = 0; i < 30 && !game.Run("show").Contains("costLabel [label \"20\"]"); i++)
                {
                    game.Run("tap searchBtn");
                    game.Run("wait 1");
                }
                // The pets are put on gates that drop them; the next search costs REFRESH_PET's 20 diamonds.
                game.WaitFor("costLabel [label \"20\"]", 30);
                // Once the free search is used, the button's sprite changes along with the cost.
                Assert.Contains("searChBtnText [sprite explore immediately]", game.Run("show"));
                PlayerState state = servers.RolesPlayer();
                // The free search is counted in the player's daily info and fills the pet place
                // list, while the diamonds stay at 1000.
                Assert.Equal(1, state.extra.dailyInfo.searchPetCount);
                Assert.NotEmpty(state.extra.petPlace.petInfoList);
                Assert.Equal(1000, state.player.diamond);
                // The next is paid, once a boss left on the radar is given up (the code asks then) and the
                // first paid search is confirmed; the search is waited for, so the button is not pressed again.
                for (int i = 0; i < 30 && state.player.diamond == 1000; i++)
                {
                    game.Run("tap searchBtn");
                    game.Run("wait 1");
                    // Without the boss prompt this try is skipped and the button is tapped again
                    // on the next pass.
                    if (!game.Run("show").Contains("还有Boss灵宠未捕捉，是否继续进行探索？")) continue;
                    game.Run("send Prefab_Messager(Clone) ClickOK");
                    // WaitUntil returns the screen it matched; if it holds the paid-search prompt,
                    // that prompt is confirmed too, otherwise the diamonds had already changed.
                    if (game.WaitUntil(s => s.Contains("花费20钻石搜索？") || state.player.diamond != 1000).Contains("花费20钻石搜索？")) game.Run("send Prefab_Messager(Clone) ClickOK");
                    game.WaitUntil(() => state.player.diamond != 1000);
                }
                // 1000 − 20 = 980: one paid search only.
                Assert.Equal(980, state.player.diamond);
                // The daily count stays at 1, so a paid search is not counted as a free one.
                Assert.Equal(1, state.extra.dailyInfo.searchPetCount);
            }
        }

        [Fact]
        public void TheGetStrongerGuideListsTheWaysToRaiseARole()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterGame();
                game.Press("OnClick_Strong");
                // The role tab's rows of WantStrong, in their order.
                string guide = RolesFlows.Part(game.WaitFor("itemDesc [label \"使用经验瓶提升角色等级，属性全面提升\"]", 30), "Prefab_Strong(Clone)");
                // Each row of the guide is one item(Clone) line; the role tab has five of them.
                Assert.Equal(5, guide.Split('\n').Count(l => l.Trim() == "item(Clone)"));
                // Icon and description must be adjacent lines at these depths, so the row's layout
                // is checked as well as its text.
                Assert.Contains("itemIcon [texture icon_skill_01]\n            itemDesc [label \"升级技能，提高技能伤害\"]", guide);
                Assert.Contains("itemDesc [label \"开光戒指，获得被动属性\"]", guide);
                // The second tab: the ways to raise the face value.
                game.Run("tap Prefab_Strong(Clone)/toggleList1");
                string face = RolesFlows.Part(game.WaitFor("itemDesc [label \"颜值越高，获得的战斗加成越多\"]", 30), "Prefab_Strong(Clone)");
                // The second tab rebuilds the list, and the same count now gives two rows.
                Assert.Equal(2, face.Split('\n').Count(l => l.Trim() == "item(Clone)"));
            }
        }

        /// <summary>
        /// A new Store over the data path of a new Servers, for rule tests that need no client;
        /// each call builds its own Store, so one test's edits to its state stay in that test.
        /// </summary>
        private static Store RulesStore()
        {
            return new Store(new Servers().DataPath, "http://127.0.0.1:1/", "127.0.0.1:2");
        }

        [Fact]
        public void FightingPowerCountsTheAttributesAsTheClientDoes()
        {
            // PlayerRoleInfo.CheckFighting: attack and defence / 8, hp / 38, speed / 4, the rates as they are; at least 1.
            var a = new PlayerRoleAttr { attack = 800, defence = 400, maxhp = 3800, speed = 10, hit = 5, hitRes = 1, crit = 2, critRes = 3 };
            // Worked numbers: 800/8 = 100, 400/8 = 50, 3800/38 = 100, 10/4 = 2 (the 0.5 is
            // dropped), and the rates 5 + 1 + 2 + 3 = 11, for 263 in all.
            Roles.Fighting(a);
            Assert.Equal(100 + 50 + 100 + 2 + 11, a.fighting);
            var none = new PlayerRoleAttr();
            // Every attribute 0 gives 0 power, which the minimum raises to 1.
            Roles.Fighting(none);
            Assert.Equal(1, none.fighting);
        }

        [Fact]
        public void ARolesAttributesAreItsBaseItsEquipmentAndItsRingAndItsTeamsRelations()
        {
            Store store = RulesStore();
            PlayerState state = store.FindPlayer(store.FindAccount(RolesFlows.Account).id);
            PlayerRole role = state.extra.fighters.First(r => r.roleId == 11);
            RoleConfig conf = Roles.Config(store, 11);
            // BasicAttr adds equipment and ring to the bare base that Base gives for the role's
            // rank and level; the asserts below compare the two.
            PlayerRoleAttr basic = Roles.BasicAttr(store, state, role);
            PlayerRoleAttr bare = Roles.Base(store, conf, role.rebirth, role.level);

            // The base is RoleBase's row for the rank and level, by the role's rates in 1/10000s.
            RoleBase row = store.Table<RoleBase>().First(b => b.rebirth == 2 && b.level == 20);
            // The float division comes before the rate, and the result is cut to an int; for
            // example 5000 / 10000 × 12000 gives 6000.
            Assert.Equal((int)((float)row.attack / 10000 * conf.attackRate), bare.attack);
            // Each piece adds its level's row: the weapon at 12 adds 96 attack and 36 hit, the necklace at 8 64 attack.
            Assert.Equal(bare.attack + 96 + 64, basic.attack);
            Assert.Equal(bare.hit + 36, basic.hit);
            RoleEquip weapon = state.extra.roleEquipList.First(e => e.roleId == 11 && e.type == 1);
            // One level more on the weapon adds 8 attack; the level is set back at once because
            // the ring asserts below compare with basic, taken at the old level.
            weapon.level++;
            Assert.Equal(basic.attack + 8, Roles.BasicAttr(store, state, role).attack);
            weapon.level--;

            // A ring slot's share adds to the base; a value of 1 or more adds as it is.
            RoleRingState ring = Roles.Ring(state, 11);
            ring.slots[0] = new RingPassiveSkill { effectId = RingPassiveSkill.SKILL_ATTACK, val = 0.1 };
            ring.slots[1] = new RingPassiveSkill { effectId = RingPassiveSkill.SKILL_CRIT, val = 25 };
            PlayerRoleAttr ringed = Roles.BasicAttr(store, state, role);
            // A share below 1 is taken from the bare base, not from basic: with a bare attack of
            // 500, 0.1 adds 50.
            Assert.Equal(basic.attack + (int)(bare.attack * 0.1), ringed.attack);
            Assert.Equal(basic.crit + 25, ringed.crit);

            // With 11 and 12 in the team, "剑影相随" gives both 10% attack; 13 is in no complete relation.
            state.extra.playerDefaultRole.rIds = new List<int> { 11, 12, 13 };
            // FullAttr starts from the attributes given, here the ringed ones, and adds the team's
            // complete relations.
            PlayerRoleAttr full = Roles.FullAttr(store, state, role, ringed);
            // Integer arithmetic: 10% more as × 11000 / 10000, so a ringed attack of 1234 gives
            // 1357.
            Assert.Equal(ringed.attack * 11000 / 10000, full.attack);
            Assert.Equal(ringed.defence, full.defence);
            // Fighting power is counted again from the raised attributes, so it must grow too.
            Assert.True(full.fighting > ringed.fighting);
            PlayerRole tank = state.extra.fighters.First(r => r.roleId == 13);
            PlayerRoleAttr tankBasic = Roles.BasicAttr(store, state, tank);
            // Role 13 is in the team but in no complete relation, so FullAttr leaves its maxhp as
            // it was.
            Assert.Equal(tankBasic.maxhp, Roles.FullAttr(store, state, tank, tankBasic).maxhp);
        }

        [Fact]
        public void ReincarnationReturnsEachCostOfTheRole()
        {
            Store store = RulesStore();
            PlayerState state = store.FindPlayer(store.FindAccount(RolesFlows.Account).id);
            PlayerRole role = state.extra.fighters.First(r => r.roleId == 11);
            // The role is given shape shifting so the return also holds its cost, asserted below
            // as 20000 gold.
            role.shapeShifting = true;
            ResetReturn back = PlayerRoleHandle.Returns(store, state, role);
            // Rank 2 took JINJIE-0 and JINJIE-1: 25 cards, 2 stones, 15000 gold.
            Assert.Equal(new[] { 25, 2, 15000 }, new[] { Num(back.rebirthReturn, 0, 3110), Num(back.rebirthReturn, 0, 7000), Num(back.rebirthReturn, 3, 0) });
            // Skills at 12 and 5: SKILL_UP-1 to 11 and 1 to 4.
            Assert.Equal(Enumerable.Range(1, 11).Sum(l => 500 + 250 * l) + Enumerable.Range(1, 4).Sum(l => 500 + 250 * l), Num(back.skillReturn, 3, 0));
            Assert.Equal(20000, Num(back.shapeShiftingReturn, 3, 0));
            // Experience to level 20 and 300 more: 10750, as the largest bottles first.
            Assert.Equal(new[] { 1, 0, 1, 2 }, new[] { Num(back.expReturn, 0, 15), Num(back.expReturn, 0, 14), Num(back.expReturn, 0, 13), Num(back.expReturn, 0, 12) });
            // The equipment's rows below its levels: the weapon's 1 to 11 alone cost 200 to 2200 gold.
            List<RoleEquip> equips = state.extra.roleEquipList.Where(e => e.roleId == 11).ToList();
            // A piece at level n cost 200 × l gold for each l from 1 to n − 1: a weapon at 12
            // gives 200 × 66 = 13200. A piece at level 1 adds nothing; at level 0 Range would
            // throw.
            int gold = equips.Sum(e => Enumerable.Range(1, e.level - 1).Sum(l => 200 * l));
            Assert.Equal(gold, Num(back.equipReturn, 3, 0));
        }

        [Fact]
        public void ARolesScreenShowsItsPropertiesAndRelationsAndPagesToTheNextAndPreviousRole()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // OpenRole takes the name of the role list's item, not the role's id.
                game.OpenRole("Role11");
                string screen = game.WaitFor("roleName [label \"青锋剑客\"]");
                Assert.Contains("LvLabel [label \"20\"]", screen);
                Assert.Contains("attributeDataList0 [label \"712\"]", screen);
                // Experience shows as current/needed for the next level: 300 of 1050 at level 20.
                Assert.Contains("expLabel [label \"300/1050\"]", screen);
                game.RoleTab("RelationShip");
                screen = game.WaitFor("relationName [label \"剑影相随\"]");
                Assert.Contains("relationName [label \"三人同行\"]", screen);
                // Next moves to role 12; its level label is waited for before reading its
                // relations, so the screen has been refilled.
                game.Run("send Prefab_RoleShow(Clone) Next");
                game.WaitFor("roleName [label \"月影仙子\"]");
                Assert.Contains("relationName [label \"山月之约\"]", game.WaitFor("roleLevel [label \"10\"]"));
                game.Run("send Prefab_RoleShow(Clone) Previous");
                game.WaitFor("roleName [label \"青锋剑客\"]");
            }
        }

        [Fact]
        public void ExperienceBottlesRaiseARoleOneLevelOrFive()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenRole("Role11");
                // The level-up panel lists the bottles owned: 30 of the first kind, 10 of the
                // second.
                game.Run("send Prefab_PlayerProperty(Clone) OnClickLevelUp");
                string bottles = game.WaitFor("bottleNum0 [label \"30\"]");
                Assert.Contains("bottleNum1 [label \"10\"]", bottles);
                // The small bottles first: 8 of them for the 750 experience to level 21.
                game.Run("tap btnLevelUp");
                game.WaitFor("LvLabel [label \"21级\"]");
                // Worked numbers: 300 + 8 × 100 = 1100, which is 1050 for level 21 and 50 carried
                // over, with 30 − 8 = 22 bottles left.
                Assert.Contains("bottleNum0 [label \"22\"]", game.WaitFor("expLabel [label \"50/1100\"]"));
                game.Run("tap btnLevelUpFive");
                // Five levels, 21 to 26, take 8 of the second bottles, leaving 2.
                Assert.Contains("bottleNum1 [label \"2\"]", game.WaitFor("LvLabel [label \"26级\"]"));
                Assert.Equal(26, servers.RolesPlayer().extra.fighters.First(r => r.roleId == 11).level);
            }
        }

        [Fact]
        public void ASkillIsUpgradedForGoldUpToItsRolesLevel()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // Role 13 is at level 5, which caps its skills.
                game.OpenRole("Role13");
                game.RoleTab("Skill");
                int gold = servers.RolesPlayer().player.gold;
                // The role is at level 5: its first skill goes from 1 to 5, then no further.
                for (int level = 2; level <= 5; level++)
                {
                    game.Run("tap SkillList0/btnUpGrade");
                    game.WaitFor("lbLevel [label \"Lv " + level + "\"]");
                }
                // A press shows its level at once; the reply shows the next level's cost.
                game.WaitUntil(screen => RolesFlows.Part(screen, "SkillList0").Contains("lbCost [label \"1750\"]"));
                // Levels 1 to 4 cost 750 + 1000 + 1250 + 1500 = 4500 gold.
                Assert.Equal(gold - (750 + 1000 + 1250 + 1500), servers.RolesPlayer().player.gold);
                game.Run("tap SkillList0/btnUpGrade");
                // The sixth tap is refused by the server, and the skill stays at 5.
                game.WaitFor("Skill level should not exceed the current person level.");
                Assert.Equal(5, servers.RolesPlayer().extra.fighters.First(r => r.roleId == 13).skill1Level);
            }
        }

        [Fact]
        public void EquipmentIsUpgradedOnePieceOrAllAtOnce()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenRole("Role11");
                game.Run("tap equpment0");
                string panel = game.WaitFor("equipName [label \"青锋剑\"]");
                Assert.Contains("equipLevel [label \"LV12\"]", panel);
                // One piece upgraded: the panel's level and the slot's label both change, from 12
                // to 13.
                game.Run("send equipmentObj OnClickUpLevel");
                game.WaitFor("equipLevel [label \"LV13\"]");
                game.WaitFor("Label [label \"Lv.13\"]");
                // All at once, confirmed the first time: each piece as far as the materials and gold go.
                game.Run("send equipmentObj OnClickUpLevelAll");
                game.WaitFor("Will all the materials and gold coins needed");
                game.Run("send Prefab_Messager(Clone) ClickOK");
                // The lambda ignores its screen and runs show again through PartOf, waiting for
                // the sixth slot to reach 10.
                game.WaitUntil(screen => game.PartOf("equpment5").Contains("Label [label \"Lv.10\"]"));
                // Ordered by type: the weapon at 13 from the single upgrade, the other five pieces
                // raised to 10.
                Assert.Equal(new[] { 13, 10, 10, 10, 10, 10 }, servers.RolesPlayer().extra.roleEquipList.Where(e => e.roleId == 11).OrderBy(e => e.type).Select(e => e.level));
                // The equipment tab lists the pieces as the server tells them.
                game.RoleTab("Equipment");
                // The tab lists each piece's level; it is waited for by the weapon's 13 and then
                // checked for a piece at 10.
                Assert.Contains("levelLabel [label \"LV：10\"]", game.WaitFor("levelLabel [label \"LV：13\"]"));
            }
        }

        [Fact]
        public void AGarmentIsBoughtForDiamondsAndWorn()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenRole("Role11");
                game.RoleTab("Fashion");
                // Slot 0 is the first garment, not owned; slot 1 is owned.
                string tab = game.WaitFor("fishionName0 [label \"侠客锦袍\"]");
                Assert.Contains("fishionIsOwn0 [sprite Did not have]", tab);
                Assert.Contains("fishionIsOwn1 [sprite have]", tab);
                game.Run("tap buyButton0");
                game.WaitFor("花费200钻石购买时装");
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("fishionIsOwn0 [sprite have]");
                // The garment costs 200 diamonds, so the player's 1000 drop to 800.
                Assert.Equal(800, servers.RolesPlayer().player.diamond);
                // Worn: the role wears it, and the tab offers the plain garment in its place.
                game.Run("tap changeButton0");
                // Once worn, slot 0 of the tab shows the plain garment, and the role's model below
                // is rebuilt with the suit.
                game.WaitFor("fishionName0 [label \"青衫\"]");
                Assert.Contains("M11S1(Clone)", game.PartOf("modelPos"));
                // The role's suit is 1 on the server after the garment is worn.
                Assert.Equal(1, servers.RolesPlayer().extra.fighters.First(r => r.roleId == 11).suit);
            }
        }

        [Fact]
        public void ARoleWithoutAGarmentWornShowsItsModelInItsFirstGarment()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // Role 1, of the new players' template, wears nothing: the role screen takes its suit-0 garment.
                game.OpenRole("Role1");
                // The model object is named M plus the role id, with no suit in the name when suit
                // 0 is used.
                game.WaitUntil(screen => RolesFlows.Part(screen, "modelPos").Contains("M1(Clone)"), 30);
                // The client log is searched as text, so any NullReferenceException logged while
                // the screen built fails the test.
                Assert.DoesNotContain("NullReferenceException", game.Log);
            }
        }

        [Fact]
        public void RebirthRaisesARolesRankForItsMaterials()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenRole("Role11");
                game.RoleTab("ChangeLife");
                // The tab shows the current and the next rank's attributes: 552 now and 648 after
                // the rebirth.
                string tab = game.WaitFor("lbNextLevel [label \"[ca6b98]Purple\"]");
                Assert.Contains("curArr0 [label \"552\"]", tab);
                Assert.Contains("nextArr0 [label \"648\"]", tab);
                game.Run("send Prefab_ChangeLife(Clone) OnTouchChangeLife");
                game.WaitFor("Confirm upgrade?");
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("lbCurLevel [label \"[ca6b98]Purple\"]");
                // After the rebirth, the old next value is the current one and the next rank is
                // waited for.
                Assert.Contains("curArr0 [label \"648\"]", game.WaitFor("lbNextLevel [label \"[ca6b98]Purple+1\"]"));
                // The server raises role 11's rebirth from 2 to 3.
                Assert.Equal(3, servers.RolesPlayer().extra.fighters.First(r => r.roleId == 11).rebirth);
                // The next role has too few cards for its rank.
                game.Run("send Prefab_RoleShow(Clone) Next");
                game.WaitFor("roleName [label \"月影仙子\"]");
                game.Run("send Prefab_ChangeLife(Clone) OnTouchChangeLife");
                game.WaitFor("Upgrade orders are insufficient!");
                // The refused rebirth leaves role 12 at rank 0.
                Assert.Equal(0, servers.RolesPlayer().extra.fighters.First(r => r.roleId == 12).rebirth);
            }
        }

        [Fact]
        public void ReincarnationPreviewsWhatItReturnsAndTakesTheRoleBackToLevelOne()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenRole("Role11");
                game.RoleTab("Reborn");
                // The preview fills the grids after the screen opens; bottle icon 15 is waited
                // for, then icon 12 and the skill returns are checked in the same screen.
                string levels = game.WaitUntil(screen => RolesFlows.Part(screen, "levelGrid").Contains("icon [sprite 15]"));
                Assert.Contains("icon [sprite 12]", RolesFlows.Part(levels, "levelGrid"));
                Assert.Contains("propGo(Clone)", RolesFlows.Part(levels, "skillGrid"));
                // Counted before the reborn so the gain can be measured; the rule test expects one
                // bottle 15 in the return.
                int bottles = servers.CountOf(15);
                game.Run("send Prefab_Reborn(Clone) OnClickReborn");
                // The grids empty once the reborn is done, because nothing is left to return.
                game.WaitUntil(screen => !RolesFlows.Part(screen, "levelGrid").Contains("propGo(Clone)"));
                game.WaitFor("roleLevel [label \"1\"]");
                Assert.Equal(1, servers.RolesPlayer().extra.fighters.First(r => r.roleId == 11).level);
                Assert.Equal(bottles + 1, servers.CountOf(15));
            }
        }

        [Fact]
        public void ShapeShiftingIsBoughtForGold()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenRole("Role11");
                game.RoleTab("HenshinShow");
                string tab = game.WaitFor("henshinNeedGoldenNum [label \"20000\"]");
                // The button is shown only while shape shifting is not bought.
                Assert.Contains("ActiveButton", tab);
                int gold = servers.RolesPlayer().player.gold;
                game.Run("send Prefab_HenshinShow(Clone) OnTouchHenshinClick");
                // The button's disappearance marks the reply; the lambda runs show again through
                // PartOf rather than using its screen.
                game.WaitUntil(screen => !game.PartOf("Prefab_HenshinShow(Clone)").Contains("ActiveButton"));
                Assert.True(servers.RolesPlayer().extra.fighters.First(r => r.roleId == 11).shapeShifting);
                // The price shown, 20000 gold, is what the server takes.
                Assert.Equal(gold - 20000, servers.RolesPlayer().player.gold);
            }
        }

        [Fact]
        public void ARingSlotIsUnlockedAndTakesAnAttributeDrawnFromTheCandidates()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenRole("Role11");
                game.RoleTab("Sophistication");
                game.WaitFor("label_enable [label \"Unopened\"]");
                game.Run("tap AttrItem 1");
                // Unlocking asks for 50 gold; after the OK, the item's sprite changes.
                game.WaitFor("This time we need to consume 50 gold.");
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("AttrItem 1 [sprite attribute_bg_01]");
                // A draw for the slot just opened needs candidates first.
                game.Run("press Prefab_Sophistication(Clone) OnClickOK btnConfirm");
                game.WaitFor("You haven't refreshed it yet.");
                game.Run("send Prefab_Sophistication(Clone) Refresh");
                // newAttr3 gets a non-empty type label once the refresh reply has filled the
                // candidates.
                game.WaitUntil(screen => RolesFlows.Part(screen, "newAttr3").Contains("refreshAttType [label \"") && !RolesFlows.Part(screen, "newAttr3").Contains("refreshAttType [label \"\"]"));
                // The slot is selected again before confirming the draw.
                game.Run("tap AttrItem 1");
                game.Run("press Prefab_Sophistication(Clone) OnClickOK btnConfirm");
                game.WaitFor("Are you satisfied with the selected results?");
                game.Run("tap okBtn");
                var ring = game.WaitUntil(screen => !RolesFlows.Part(screen, "AttrItem 1").Contains("refreshAttType [label \"\"]"));
                // The shown AttrItem 1 is slot 0 on the server, and its effect id must no longer
                // be 0.
                List<RingPassiveSkill> rings = Roles.Ring(servers.RolesPlayer(), 11).slots;
                Assert.NotEqual(0, rings[0].effectId);
                // The slot's logo sprite is named by the effect id, so screen and server are
                // checked to agree.
                Assert.Contains("refreshLogo [sprite " + rings[0].effectId + "]", RolesFlows.Part(ring, "AttrItem 1"));
            }
        }

        private static int Num(List<Award> awards, int type, int itemId)
        {
            // Only the first award with this type and item is read; a later duplicate is ignored,
            // and none gives 0.
            Award a = awards.FirstOrDefault(x => x.type == type && x.itemId == itemId);
            return a == null ? 0 : a.num;
        }
    }
}
