/*
 * Drives a game client through the friends, mail, rank list, profile, friend-battle and helper
 * screens of seeded social players. Flows from SocialFlows and BattleFlows open screens and read
 * node texts by path, Row(n) and MailRow(n) address list rows, and the waits poll the screen dump
 * until a condition holds. Asserts compare labels with the stored links, mails and player state
 * the servers hold. Most waits allow 30 seconds or more because lists fill in after server
 * replies.
 */
using System.Linq;
using GameServer;
using Xunit;
using static Game.Tests.BattleFlows;
using static Game.Tests.SocialFlows;

namespace Game.Tests
{
    public class SocialTests
    {
        [Fact]
        public void FriendsRecommendationsAndRequestsAreListedAndRequestsAnswered()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // social01 starts with three friends and two pending requests; OpenFriends returns
                // the first tab's screen.
                string screen = game.OpenFriends("social01");
                // Friends whose energy waits first, each part by level (FriendsView's order).
                Assert.Equal(new[] { "晨露", "白露", "夜莺" }, Names(screen));
                Assert.Equal("3/50", Label(screen, Friends + "/lbFriendCount"));
                Assert.Equal("Lv.18", LabelAt(screen, Row(1) + "/lbLevel"));

                game.FriendsTab(1);
                // The recommendation tab is ready once its search box shows and its list has
                // filled in, because both the box and the list arrive after replies.
                screen = game.WaitUntil(s => At(s, Friends + "/goSearchBox") != null && Names(s).Length > 0, 30);
                string[] recommended = Names(screen);
                Assert.Equal(5, recommended.Length);
                // Recommendations leave out the player and the player's friends.
                Assert.Empty(recommended.Intersect(new[] { "晨露", "白露", "夜莺", "花语" }));

                game.FriendsTab(2);
                game.WaitUntil(s => Names(s).SequenceEqual(new[] { "星辰", "风铃" }), 30);
                // Rejecting the second request removes the row; only the requester's link remains
                // in Applied, and no reverse link is made.
                game.Run("tap " + Row(2) + "/goBtnReject");
                // The wait ends once the second row's reject button is gone.
                game.WaitUntil(s => At(s, Row(2) + "/goBtnReject") == null, 30);
                Assert.Equal((int)Common.Relation.Applied, servers.Link("social01", "social04").state);
                Assert.Null(servers.Link("social04", "social01"));

                // Accepting the first request turns the requester's link to Accepted and raises
                // the friend count from 3/50 to 4/50.
                game.Run("tap " + Row(1) + "/goBtnPass");
                game.WaitUntil(s => Names(s).SequenceEqual(new[] { "风铃" }), 30);
                game.FriendsTab(0);
                screen = game.WaitFor("lbFriendCount [label \"4/50\"]", 30);
                Assert.Contains("星辰", Names(screen));
                Assert.Equal((int)Common.Relation.Accepted, servers.Link("social05", "social01").state);
            }
        }

        [Fact]
        public void APlayerIsSearchedAndAskedToBeAFriend()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenFriends("social01");
                game.FriendsTab(1);
                game.WaitFor("goSearchBox", 30);
                // type fills the input field, then press runs the search handler with the search
                // box as its argument.
                game.Run("type " + Friends + "/inputFeild 流萤");
                game.Run("press " + Friends + " OnClickSearch goSearchBox");
                string screen = game.WaitUntil(s => Names(s).SequenceEqual(new[] { "流萤" }), 30);
                Assert.Equal("Lv.25", LabelAt(screen, Row(1) + "/lbLevel"));

                game.Run("tap " + Row(1) + "/goBtnAddFriend");
                // The add button disappears once the request is stored, with the sender's link in
                // Applying and the receiver's in Accepting.
                game.WaitUntil(s => At(s, Row(1) + "/goBtnAddFriend") == null, 30);
                Assert.Equal((int)Common.Relation.Applying, servers.Link("social01", "social06").state);
                Assert.Equal((int)Common.Relation.Accepting, servers.Link("social06", "social01").state);

                // A name no one has finds no one. (Found again, the player's row would show the
                // request sent, but a row's marks start shown on a placeholder, so that can't be read.)
                game.Run("type " + Friends + "/inputFeild 无此人");
                game.Run("press " + Friends + " OnClickSearch goSearchBox");
                // An empty list is not enough on its own, so the no-result node is checked too.
                screen = game.WaitUntil(s => Names(s).Length == 0, 30);
                Assert.NotNull(At(screen, Friends + "/goNoSearchResult"));
            }
        }

        [Fact]
        public void FriendsGiveEachOtherEnergyOneAndAll()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string screen = game.OpenFriends("social01");
                // social01 starts at 100 energy and has received nothing today out of the 20
                // allowed.
                Assert.Equal("100 / 200", Label(screen, "Prefab_StaticTop(Clone)/label_energy"));
                Assert.Equal("0/20", Label(screen, Friends + "/lbGetEnergyCount"));

                // Taking one friend's energy counts 1/20 and removes that row's take button.
                game.Run("tap " + Row(1) + "/goBtnGetEnergy");
                screen = game.WaitFor("lbGetEnergyCount [label \"1/20\"]", 30);
                Assert.Null(At(screen, Row(1) + "/goBtnGetEnergy"));
                // Giving energy leaves the friend's link unclaimed and sets the friend's red-point
                // flag.
                game.Run("tap " + Row(1) + "/goBtnGiveEnergy");
                game.WaitUntil(s => At(s, Row(1) + "/goBtnGiveEnergy") == null, 30);
                Assert.Equal(PlayerFriendConst.EGS_UNCLAIMED, servers.Link("social02", "social01").receiveState);
                Assert.Equal(1, servers.PlayerOf("social02").extra.lastingInfo.redPointInfo.hasFriendEnergy);

                // Taking from all brings the count to 3/20 and energy from 100 to 115, which is 5
                // for each of the three collected.
                game.Run("tap " + Friends + "/goBtnGetEnergyAll");
                game.WaitFor("lbGetEnergyCount [label \"3/20\"]", 30);
                game.WaitFor("label_energy [label \"115 / 200\"]", 30);
                // The button's sprite turning to button_01 marks the bulk action as done.
                game.WaitFor("goBtnGetEnergyAll [sprite button_01]", 30);
                Assert.Equal(3, servers.PlayerOf("social01").extra.dailyInfo.friendEnergyCount);

                // Sending to all also reaches social03 and social07, leaving each of their links
                // to social01 unclaimed.
                game.Run("tap " + Friends + "/btnSendEnergyAll");
                game.WaitFor("btnSendEnergyAll [sprite button_01]", 30);
                Assert.All(new[] { "social03", "social07" }, friend =>
                    Assert.Equal(PlayerFriendConst.EGS_UNCLAIMED, servers.Link(friend, "social01").receiveState));
            }
        }

        [Fact]
        public void AnItemIsGivenToAFriendAndTheFriendLimitRaised()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenFriends("social01");
                game.Run("tap " + Row(2) + "/goBtnSendItem");
                // #1 selects the first gift item in the second friend's send panel.
                string gifts = Row(2) + "/sendItemPanel/PrefabGrid/PrefabItem(Clone)#1";
                // The item nodes exist before their labels are filled, so the wait also requires a
                // non-empty name.
                string screen = game.WaitUntil(s => At(s, gifts + "/ItemName") != null && LabelAt(s, gifts + "/ItemName") != "", 30);
                Assert.Equal("玫瑰花", LabelAt(screen, gifts + "/ItemName"));
                Assert.Equal("3", LabelAt(screen, gifts + "/ItemCount"));
                Assert.Equal("(3/3)", LabelAt(screen, gifts + "/SendedCount"));
                Assert.Equal("巧克力", LabelAt(screen, Row(2) + "/sendItemPanel/PrefabGrid/PrefabItem(Clone)#2/ItemName"));

                // Sending one item lowers both the held count and the day's remaining sends from 3
                // to 2, and mails the item to social07 under the sender's name.
                game.Run("tap " + gifts + "/SendBtn");
                screen = game.WaitUntil(s => LabelAt(s, gifts + "/SendedCount") == "(2/3)", 30);
                Assert.Equal("2", LabelAt(screen, gifts + "/ItemCount"));
                Mail gift = servers.PlayerOf("social07").mails.Single();
                Assert.Equal("0,8101,1", gift.awards);
                Assert.Contains("花语", gift.content);

                // Room for one more friend: 10 diamonds for the first (BuyFriendCeiling's price).
                game.Run("send " + Friends + " OnAddFriendCeiling");
                screen = game.WaitFor("costLabel [label \"10\"]", 30);
                Assert.Equal("(50/50)", Label(screen, Friends + "/buyFriendCeiling/curBuyCountLabel"));
                // Buying raises the friend limit from 50 to 51, lowers the purchases left from 50
                // to 49, and takes 10 diamonds, leaving 300 - 10 = 290.
                game.Run("send " + Friends + "/buyFriendCeiling OnClickBuy");
                screen = game.WaitFor("lbFriendCount [label \"3/51\"]", 30);
                Assert.Equal("(49/50)", Label(screen, Friends + "/buyFriendCeiling/curBuyCountLabel"));
                game.WaitFor("label_gem [label \"290\"]", 30);
            }
        }

        [Fact]
        public void WithoutVipOrDiamondsNoGiftIsSentNorRoomBought()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // social02 has neither the VIP level for gifts nor enough diamonds for more room.
                game.OpenFriends("social02");
                game.Run("tap " + Row(1) + "/goBtnSendItem");
                string send = Row(1) + "/sendItemPanel/PrefabGrid/PrefabItem(Clone)#1/SendBtn";
                game.WaitUntil(s => At(s, send) != null, 30);
                game.Run("tap " + send);
                // Sending a gift is refused with a VIP 6 notice, and cancelling closes it.
                game.WaitFor("Send Daily Gift Items Opened At VIP6", 30);
                game.Run("send Prefab_Messager(Clone) ClickCancel");
                game.WaitUntil(s => !s.Contains("Prefab_Messager(Clone)"), 30);

                game.Run("send " + Friends + " OnAddFriendCeiling");
                game.WaitFor("costLabel [label \"10\"]", 30);
                game.Run("send " + Friends + "/buyFriendCeiling OnClickBuy");
                // With 5 diamonds against a cost of 10 the purchase is refused, and the limit and
                // diamonds stay as they were.
                string screen = game.WaitFor("Your gold coins are not enough", 30);
                Assert.Equal("2/50", Label(screen, Friends + "/lbFriendCount"));
                Assert.Equal(50, servers.PlayerOf("social02").player.friendCountMax);
                Assert.Equal(5, servers.PlayerOf("social02").player.diamond);
            }
        }

        [Fact]
        public void MailIsReadItsAttachmentsCollectedAndRobberiesListed()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // The mail list comes in that order; the icon shows whether a mail carries awards.
                string screen = game.OpenMail("social01");
                Assert.Equal(new[] { "活动奖励", "维护补偿", "欢迎来到游戏" }, MailTitles(screen));
                Assert.Equal("icon_mail_reward", SpriteAt(screen, MailRow(2) + "/icon"));
                Assert.Equal("icon_mail", SpriteAt(screen, MailRow(3) + "/icon"));

                // Opening the mail sends it to the detail view and marks it read on the server.
                game.Run("send " + MailRow(2) + " EmailMessageOnClick");
                screen = game.WaitUntil(s => Label(s, Mailbox + "/edm/title") == "维护补偿", 30);
                Assert.Equal("　服务器维护补偿，请查收。", Label(screen, Mailbox + "/edm/content"));
                Assert.Equal("100", Label(screen, Mailbox + "/edm/awardlabelList0"));
                Assert.Equal("5000", Label(screen, Mailbox + "/edm/awardlabelList1"));
                Assert.Equal(1, servers.PlayerOf("social01").mails.Single(m => m.title == "维护补偿").isRead);

                // Collected, the mail's gold and diamonds are the player's and the mail is gone.
                game.Run("tap " + Mailbox + "/edm/btnGet");
                // Collecting adds 100 diamonds to 300 and 5000 gold to 5000, and deletes the mail,
                // leaving two.
                game.WaitFor("label_gem [label \"400\"]", 30);
                game.WaitFor("label_gold [label \"10000\"]", 30);
                game.WaitUntil(s => servers.PlayerOf("social01").mails.Count == 2, 30);

                // The robbery tab shows two entries, a taken one first and then a seized one.
                game.Run("send " + Mailbox + " OnClickRobBUtton");
                screen = game.WaitUntil(s => At(s, MailRow(1) + "/icon") != null && SpriteAt(s, MailRow(1) + "/icon") == "icon_taken", 30);
                Assert.Equal("icon_seize", SpriteAt(screen, MailRow(2) + "/icon"));
                Assert.Equal(2, MailTitles(screen).Length);

                // A robbery the player won, opened: whom it robbed and what it took (opened again
                // while the reloads the collection started still rebuild the list).
                screen = game.WaitUntil(s =>
                {
                    // The click is repeated on every poll until the detail view sticks, because
                    // list rebuilds can replace the row or close the view.
                    if (s.Contains("lbTitle [label \"Challenge victory\"]")) return true;
                    game.Run("send " + MailRow(2) + " EmailMessageOnClick");
                    return false;
                }, 30);
                Assert.Contains("robbed the player [bc5864]风铃[-] and obtained:[bc5864]巧克力[-]", Label(screen, Mailbox + "/robView/lbContent"));
            }
        }

        [Fact]
        public void AFriendsProfileAndHouseAreSeen()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenFriends("social01");
                // Tapping a friend's row opens that friend's profile.
                game.Run("tap " + Row(1));
                // The name label exists empty before the profile reply arrives, so an empty text
                // keeps waiting.
                string screen = game.WaitUntil(s => At(s, Profile + "/lbName") != null && Label(s, Profile + "/lbName") != "", 30);
                PlayerState friend = servers.PlayerOf("social02");
                Assert.Equal("晨露", Label(screen, Profile + "/lbName"));
                Assert.Equal("18", Label(screen, Profile + "/lbLevel"));
                // Second in the arena's order; the fighting power is the friend's lineup's.
                Assert.Equal("2", Label(screen, Profile + "/lbRank"));
                // The expected power comes from the friend's stored team, worked out the same way
                // on the server.
                Assert.Equal(Socials.TeamFighting(servers.Store, friend).ToString(), Label(screen, Profile + "/headFighting"));

                // A role of the friend's team, asked of the servers.
                PlayerRole role = Socials.Team(friend)[0];
                game.Run("tap " + Profile + "/goTeamHeadIcon0");
                screen = game.WaitFor("Prefab_SingleRoleInfo(Clone)", 30);
                // The role name is looked up in the RoleConfig table by the team member's roleId.
                Assert.Equal(servers.Store.Table<RoleConfig>().Single(c => c.id == role.roleId).name, Label(screen, "Prefab_SingleRoleInfo(Clone)/label_name"));
                Assert.Equal("Lv:" + role.level, Label(screen, "Prefab_SingleRoleInfo(Clone)/label_lv"));

                // The doll house loads a full scene, so it gets 60 seconds.
                game.Run("send " + Profile + " OnClickDollHouse");
                game.WaitFor("Prefab_MainDollHouse(Clone)", 60);
            }
        }

        [Fact]
        public void AFriendIsRemovedFromTheProfile()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenFriends("social01");
                game.Run("tap " + Row(1));
                // The button breaks off once the relation has come (queryOtherPlayerAndFriend).
                game.WaitUntil(s => (At(s, Profile + "/goFriendBtn/Sprite") ?? "").Contains("[sprite go-dead]"), 30);
                // OnClickBreakof is called directly once the button is ready, then the confirm
                // dialog is accepted.
                game.Run("send " + Profile + " OnClickBreakof");
                game.WaitFor("Do you really break up with this friend?", 30);
                game.Run("send Prefab_Messager(Clone) ClickOK");
                // The profile closes and the first friend leaves the list; both links are deleted.
                game.WaitUntil(s => !s.Contains(Profile) && Names(s).SequenceEqual(new[] { "白露", "夜莺" }), 30);
                Assert.Null(servers.Link("social01", "social02"));
                Assert.Null(servers.Link("social02", "social01"));
            }
        }

        [Fact]
        public void TheRankListsShowEachOrderAndThePlayersPlace()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState me = servers.PlayerOf("social01");
                // The home screen is kept so that its fighting label can be compared with the
                // arena tab later.
                string home = game.EnterHome("social01");
                game.Press("ClickRankList");
                string screen = game.WaitFor("goRankItem(Clone)", 30);
                Assert.Equal("Team Rank", Label(screen, Ranks + "/rankTitle"));
                // The level column must be in descending order; the player's own row shows the
                // player's name and level 12.
                int[] levels = Column(screen, "ViewItems1").Select(int.Parse).ToArray();
                Assert.Equal(levels.OrderByDescending(l => l), levels);
                Assert.Equal(new[] { "花语", "12" }, new[] { Label(screen, Ranks + "/MyRankList0"), Label(screen, Ranks + "/MyRankList1") });

                // The tabs answer once the first list has come (RegistOnClickEvent).
                game.Run("tap " + Ranks + "/TabButtonList2");
                screen = game.WaitFor("rankTitle [label \"Tournament Rank\"]", 30);
                // The arena tab lists the store's first ten by arena order, with the player's own
                // place and power.
                Assert.Equal(servers.Store.ArenaOrder().Take(10).Select(p => p.player.name), Column(screen, "ViewItems0"));
                Assert.Equal(servers.Store.ArenaRank(me).ToString(), Label(screen, Ranks + "/laMyRank"));
                // The team's fighting power as the main screen counts it (PlayerRoleInfo.FindAllFighting).
                Assert.Equal(LabelAt(home, MainFlows.Main + "/fighting"), Label(screen, Ranks + "/MyRankList2"));

                game.Run("tap " + Ranks + "/TabButtonList4");
                screen = game.WaitFor("rankTitle [label \"Face Rank\"]", 30);
                int[] faces = Column(screen, "ViewItems2").Select(int.Parse).ToArray();
                Assert.Equal(faces.OrderByDescending(f => f), faces);
                Assert.Equal("520", Label(screen, Ranks + "/MyRankList2"));
                // The player's place is one more than the number of faces above 520, so if two
                // exceed 520 the place is 3.
                Assert.Equal((faces.Count(f => f > 520) + 1).ToString(), Label(screen, Ranks + "/laMyRank"));

                game.Run("tap " + Ranks + "/TabButtonList3");
                screen = game.WaitFor("rankTitle [label \"Dungeon Rank\"]", 30);
                int[] stars = Column(screen, "ViewItems1").Select(int.Parse).ToArray();
                Assert.Equal(stars.OrderByDescending(n => n), stars);
                // On the dungeon tab the stars are in descending order and the player holds 8.
                Assert.Equal("8", Label(screen, Ranks + "/MyRankList1"));

                game.Run("tap " + Ranks + "/TabButtonList1");
                screen = game.WaitFor("rankTitle [label \"Char Rank\"]", 30);
                Assert.Equal("花语", Label(screen, Ranks + "/MyRankList1"));
                // The character tab shows ten rows.
                Assert.Equal(10, Column(screen, "ViewItems1").Length);
            }
        }

        [Fact]
        public void AFriendsTeamIsFought()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenFriends("social01");
                game.Run("tap " + Row(3) + "/goBtnPVP");
                // The battle scene can take a while to load, so the wait allows 60 seconds.
                game.WaitFor(Battle, 60);
                PlayerState me = servers.PlayerOf("social01");
                // The fight record is read straight from the server's player state and polled
                // until the last battle is stored.
                game.WaitUntil(s => me.friendFight != null && me.friendFight.last != null, 60);
                Assert.Equal(servers.PlayerOf("social03").player.playerId, me.friendFight.friendId);
                // The right side's attacker snapshot holds as many roles as social03's team.
                Assert.Equal(Socials.Team(servers.PlayerOf("social03")).Count, me.friendFight.last.right.attackerSnap.Count);
                // Played to its end, on the result screen of its side.
                string screen = game.WaitUntil(s => s.Contains(Victory) || s.Contains(Fail), 240);
                // The result screen must match the stored result's leftWin.
                Assert.Contains(me.friendFight.last.result.leftWin ? Victory : Fail, screen);
            }
        }

        [Fact]
        public void AHelperIsPickedBeforeAGateBattle()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterCampaign("social01");
                // MakeWar on the gate view asks for helpers before the battle starts.
                game.OpenGate("item_normal(Clone)#1");
                game.Run("send " + Gates + " MakeWar");
                string screen = game.WaitUntil(s => At(s, Helpers + "/grid/item(Clone)#1/name") != null, 30);
                string first = LabelAt(screen, Helpers + "/grid/item(Clone)#1/name");
                // The first listed helper is matched by name in the stored help list and must have
                // its highest fighting power.
                FriendHelpInfo helper = servers.PlayerOf("social01").extra.helpList.Single(h => h.name == first);
                Assert.Equal(servers.PlayerOf("social01").extra.helpList.Max(h => h.role.fighting), helper.role.fighting);
                // Positions 1 to 6 are probed, and exactly five rows must exist.
                Assert.Equal(5, Enumerable.Range(1, 6).Count(n => At(screen, Helpers + "/grid/item(Clone)#" + n) != null));
                // The row's sprite tells a friend from a stranger.
                Assert.Equal(helper.isFriend ? "friend" : "stranger", SpriteAt(screen, Helpers + "/grid/item(Clone)#1/firend"));

                game.Run("send " + Helpers + "/grid/item(Clone)#1 ClickFight");
                game.WaitFor(Battle, 60);
                // The client log names the picked helper's id when the battle starts.
                Assert.Contains("id is " + helper.playerId + "  gateId is", game.Log);
            }
        }

        /// <summary>The texts of the rank rows' labels of that name, in the rows' order.</summary>
        private static string[] Column(string screen, string name)
        {
            // Takes each text in "name [label \"text\"]" in screen order, e.g. ViewItems1 [label
            // "18"] gives "18"; \b stops a longer name ending in the same text from matching, and
            // name goes into the pattern as it is.
            return System.Text.RegularExpressions.Regex.Matches(screen, "\\b" + name + " \\[label \"([^\"]*)\"")
                .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        private static string SpriteAt(string screen, string path)
        {
            // A node that is missing or has no sprite fails the assertion, and the message
            // includes the whole screen.
            var m = System.Text.RegularExpressions.Regex.Match(At(screen, path) ?? string.Empty, "\\[sprite ([^\\]]*)\\]");
            Assert.True(m.Success, "no sprite " + path + " on the screen:\n" + screen);
            return m.Groups[1].Value;
        }

        [Fact]
        public void UnreadMailShowsTheMailButtonsRedPoint()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("social01");
                // The red point shows for social01's unread seeded mail; the third argument is the
                // failure message.
                game.WaitUntil(s => At(s, MainFlows.Main + "/mailBtn/RedPoint") != null, 30, "the mail button shows no red point");
            }
        }
    }
}
