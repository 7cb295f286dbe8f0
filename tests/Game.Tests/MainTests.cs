/*
 * Main-screen tests log seeded players in (main01, and main02 where a second player is needed) and
 * drive the client with "send", "tap" and "type" commands and the `Press` helper. They check two
 * things: the screen dump, an indented tree of object names with their [label], [sprite],
 * [texture], [input] or [audio] values, and the server's `PlayerState`. Server events are produced
 * by calling `Push` on the player's `Session`, so the client reacts as it would to real traffic.
 * Many expected strings include newlines and exact indentation, so they pin parent and child order
 * in the tree as well as the text. `Fighting` reads the fighting power from a dump and `Rename`
 * runs one pass of the nickname dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ConsolePlayer;
using GameServer;
using Xunit;

namespace Game.Tests
{
    public class MainTests
    {
        [Fact]
        public void TheMainScreenShowsTheTeamAndResourcesAndItsButtonsOpenTheirScreens()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // `EnterHome` logs main01 in and returns the dump of the main screen.
                string screen = game.EnterHome("main01");
                PlayerState state = servers.PlayerOf("main01");
                // The main scene holds what its code takes from it: its frames throw nothing.
                Assert.DoesNotContain("Exception", game.Log);
                // The newline and eight-space indent require playerName to be the sibling right
                // after playerLV.
                Assert.Contains("playerLV [label \"1\"]\n        playerName [label \"星光少女\"]", screen);
                // Gold is read from the server state; the other values are fixed seed data and
                // must keep this sibling order.
                Assert.Contains("goldLabel [label \"" + state.player.gold + "\"]\n        diamondLabel [label \"50\"]\n        energyLabel [label \"100 / 200\"]\n        vipLevel [sprite 2]\n        headIco [texture 1]", screen);
                // The team's roles stand on the main screen, each in its place.
                foreach (int roleId in state.extra.playerDefaultRole.rIds.Where(id => id != 0))
                {
                    // Zero marks an empty team slot and is skipped; each role shows as a node
                    // named by its id with a child "M" plus the id.
                    Assert.Contains("  " + roleId + "\n    M" + roleId + "\n", screen);
                }

                // Each pair is the main-screen method to press and the screen it must open.
                // `TurnBack` returns to the main screen before the next pair, so every press
                // starts from the same place.
                foreach (string[] button in new[]
                {
                    new[] { "OnClick_Magic", "Prefab_TenLuckyDraw(Clone)" },
                    new[] { "ClickRankList", "Prefab_RankList(Clone)" },
                    new[] { "OnClick_Friends", "Prefab_Friends(Clone)" },
                })
                {
                    game.Press(button[0]);
                    game.WaitFor(button[1]);
                    game.Run("send Prefab_StaticTop(Clone) TurnBack");
                    // `MainFlows.Main` is the name of the main screen's object in the dump.
                    game.WaitFor(MainFlows.Main);
                }
                // Compounding opens at level 5 (OpenLevelDefine).
                game.Press("OnClickCompound");
                // main01 is level 1, so pressing Compound only shows the not-open message and
                // never builds its screen.
                game.WaitFor("lbContent [label \"未达到开放等级\"]");
                Assert.DoesNotContain("Prefab_Compound", game.Run("show"));
            }
        }

        [Fact]
        public void PlayersChatInTheWorldAndInPrivate()
        {
            using (Servers servers = TestServers.Start())
            using (var star = new GameSession("wds", servers.HostUrl))
            using (var moon = new GameSession("wds", servers.HostUrl))
            {
                // `EnterBoth` brings both players to their main screens before either opens the
                // chat.
                MainFlows.EnterBoth(star, "main01", moon, "main02");
                star.Press("OnClick_Chat");
                moon.Press("OnClick_Chat");
                star.WaitFor("sendButton");
                moon.WaitFor("sendButton");
                star.Run("tap sendButton");
                // An empty world line is refused on the client.
                star.WaitFor("lbContent [label \"输入不能为空!\"]");

                // Typing into the input is enough to send the line; no tap on sendButton follows.
                star.Run("type Prefab_Chat(Clone)/input 大家好");
                star.WaitFor("Label_Content [label \"大家好\"]");
                // The sender sees their own name in colour FFA126, while the other player sees it
                // in E5E3BC.
                Assert.Contains("Label_Name [label \"[FFA126]星光少女\"]", star.Run("show"));
                string seen = moon.WaitFor("Label_Content [label \"大家好\"]");
                Assert.Contains("Label_Name [label \"[E5E3BC]星光少女\"]", seen);

                // 月光骑士 writes to 星光少女 from her profile (OtherPlayerInfoView, of the social
                // area): the server pushes the line to her as it does for talkForPrivate.
                PlayerState starState = servers.PlayerOf("main01"), moonState = servers.PlayerOf("main02");
                // Channel "2" marks the pushed line as private, and `TalkInfo` supplies the
                // sender's details so the line is filed under main02's name.
                servers.Game.SessionOf(starState).Push("PushTalkMessage", new TalkMessage { playerTalkInfo = moonState.TalkInfo(), msg = "晚上一起打副本吗", channel = "2" });
                // The unread private line puts a RedPoint child under privateButton.
                star.WaitFor("privateButton\n          RedPoint");
                star.Run("tap privateButton");
                star.Run("tap 月光骑士");
                star.WaitFor("Label_Content [label \"晚上一起打副本吗\"]");
                // Opening that conversation clears the red point.
                Assert.DoesNotContain("privateButton\n          RedPoint", star.Run("show"));
                star.Run("type Prefab_Chat(Clone)/input 好呀");
                star.WaitFor("Label_Content [label \"好呀\"]");

                moon.WaitFor("privateButton\n          RedPoint");
                moon.Run("tap privateButton");
                moon.Run("tap 星光少女");
                moon.WaitFor("Label_Content [label \"好呀\"]");
                // The reply reaches the server, which stores it in main02's `privateTalks`, and
                // main02 sees it too.
                Assert.Equal(new[] { "好呀" }, moonState.privateTalks.Select(t => t.content));
            }
        }

        [Fact]
        public void ALoudspeakerMessageReachesEveryPlayer()
        {
            using (Servers servers = TestServers.Start())
            using (var star = new GameSession("wds", servers.HostUrl))
            using (var moon = new GameSession("wds", servers.HostUrl))
            {
                MainFlows.EnterBoth(star, "main01", moon, "main02");
                star.Press("OnClick_Pack");
                // The bag lists the gift, then the loudspeakers: the last item shown.
                star.WaitFor("textureIco [texture 46]");
                star.Run("tap Prefab_Props(Clone)/grid/item(Clone)");
                // main01 starts with two loudspeakers.
                star.WaitFor("label_propName [label \"喇叭\"]\n        label_propOwnCnt [label \"2\"]");
                star.Run("tap Prefab_Props(Clone)/buttonList0");
                star.WaitFor("ContentInput");
                star.Run("tap SendBtn");
                // An empty loudspeaker message is refused before anything is used up.
                star.WaitFor("lbContent [label \"输入不能为空!\"]");
                // The second colour toggle gives the [5AFF5A] tag expected in the banner.
                star.Run("tap ToggleColorList2");
                star.Run("type ContentInput 周末一起组队刷副本！");
                star.Run("tap SendBtn");

                // Both players must see the same banner: the coloured text, then the sender's name
                // as its sibling.
                const string banner = "content [label \"[5AFF5A]周末一起组队刷副本！[-]\"]\n        label_name [label \"星光少女 :\"]";
                string screen = star.WaitFor(banner);
                // The send used up one loudspeaker (2 to 1) and closed the input panel.
                Assert.Contains("label_propOwnCnt [label \"1\"]", screen);
                Assert.DoesNotContain("ContentInput", screen);
                moon.WaitFor(banner);
                // The message is also a world line of the chat, marked as a loudspeaker's.
                moon.Press("OnClick_Chat");
                // In the world chat the line carries the sender's vip sprite and a userSpeak node.
                moon.WaitFor("Label_Name [label \"[E5E3BC]星光少女\"]\n                vip [sprite 2]\n                userSpeak");
                // The server's bag agrees: one item 46 left.
                Assert.Equal(1, servers.PlayerOf("main01").extra.packList.Single(p => p.goodsId == 46).goodsCount);
            }
        }

        [Fact]
        public void NoticesAndEventsScrollAcrossTheScreen()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("main01");
                // The notices the server gives at login (queryNotice): the one to show at once scrolls.
                game.WaitFor("Prefab_Broadcast(Clone)\n        content [label \"每周三上午进行例行维护。\"]");
                Session session = servers.Game.SessionOf(servers.PlayerOf("main01"));
                session.Push("PushUserEvent", "星光少女 召唤出了稀有角色！");
                // A player's event waits until no notice is due, then plays.
                string screen = game.WaitFor("content [label \"星光少女 召唤出了稀有角色！\"]", 25);
                // By the time the event shows, the notice text has left the banner.
                Assert.DoesNotContain("每周三上午进行例行维护。", screen);
            }
        }

        [Fact]
        public void RedPointsComeFromTheServerAndClearWhenSeen()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                PlayerState state = servers.PlayerOf("main01");
                // The flag is set before login so that the login's red-point query already returns
                // it.
                state.extra.lastingInfo.redPointInfo.hasNewMail = 1;
                game.EnterHome("main01");
                // The red points the server gives at login (queryRedPoint), then one it pushes.
                string screen = game.WaitFor("mailBtn\n          RedPoint");
                Assert.DoesNotContain("friendBtn\n          RedPoint", screen);
                Session session = servers.Game.SessionOf(state);
                // The push sets only the friend flag, and the mail point must survive it.
                session.Push("PushRedPoint", new RedPointInfo { hasNewFriendAccost = 1 });
                game.WaitFor("friendBtn\n          RedPoint");

                // A private line marks the chat button until the line is seen.
                session.Push("PushTalkMessage", new TalkMessage { playerTalkInfo = servers.PlayerOf("main02").TalkInfo(), msg = "在吗？", channel = "2" });
                game.WaitFor("chatBtn\n          RedPoint");
                game.Press("OnClick_Chat");
                game.WaitFor("privateButton\n          RedPoint");
                game.Run("tap privateButton");
                game.Run("tap 月光骑士");
                game.WaitFor("Label_Content [label \"在吗？\"]");
                game.Run("send Prefab_StaticTop(Clone) TurnBack");
                game.WaitFor(MainFlows.Main);
                // The pause gives the main screen time to refresh its red points after returning.
                game.Run("wait 2.5");
                screen = game.Run("show");
                Assert.DoesNotContain("chatBtn\n          RedPoint", screen);
                // Seeing the private line clears only the chat point; the mail point stays.
                Assert.Contains("mailBtn\n          RedPoint", screen);
            }
        }

        [Fact]
        public void ARewardListShowsWhatAGiftGaveAndATapShowsTheItemsTip()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("main01");
                game.Press("OnClick_Pack");
                game.WaitFor("label_propName [label \"角色礼包\"]");
                game.Run("tap Prefab_Props(Clone)/buttonList0");
                game.WaitFor("obj_usePanel");
                // Confirming uses the gift, and the client then shows what it gave.
                game.Run("send Prefab_Props(Clone) OnClickConfirm");
                // The gift's rewards (roles' openItems 631): 5000 gold, five small and two middle experience bottles.
                string rewards = game.WaitFor("Prefab_Messager_Item(Clone)");
                // The 5000 gold is shown shortened as "5K".
                Assert.Contains("goItem(Clone)\n            num [label \"5K\"]", rewards);
                Assert.Contains("goItem(Clone)\n            num [label \"5\"]", rewards);
                Assert.Contains("goItem(Clone)\n            num [label \"2\"]", rewards);
                // Tapping an item of the reward list opens that item's tip with its name and
                // description.
                game.Run("tap Prefab_Messager_Item(Clone)/grid/goItem(Clone)");
                game.WaitFor("label_Pname [label \"中经验瓶\"]\n        label_Pdesc [label \"角色升级使用，提供500点经验\"]");
            }
        }

        [Fact]
        public void TheTeamsFightingPowerChangeShowsInAPopUp()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                string screen = game.EnterHome("main01");
                // The total is read before the push so the pop-up's starting value can be checked
                // against it.
                int before = Fighting(screen);
                PlayerState state = servers.PlayerOf("main01");
                // The server tells of a stronger role of the team (as after a role's upgrade).
                PlayerRole role = state.extra.fighters.First(r => r.roleId == state.extra.playerDefaultRole.rIds[0]);
                // Both basic and current attack are raised so the pushed role is stronger either
                // way it is read.
                role.basicAttr.attack += 80;
                role.attr.attack += 80;
                servers.Game.SessionOf(state).Push("PushRoleUpdate", new List<PlayerRole> { role });
                string popup = game.WaitFor("Prefab_FightingPowerText(Clone)");
                // The pop-up opens showing the old total.
                Assert.Contains("lbTotalPower [label \"" + before + "\"]", popup);
                // The pop-up counts up to the new total.
                string shown = game.WaitUntil(s => Fighting(s) > before && s.Contains("lbTotalPower [label \"" + Fighting(s) + "\"]"));
                int after = Fighting(shown);
                Assert.True(after > before);
                // lbAddPower must show the exact gain: after minus before.
                Assert.Contains("lbAddPower [label \"" + (after - before) + "\"]", shown);
                Assert.Contains("lbTotalPower [label \"" + after + "\"]", shown);
            }
        }

        private static int Fighting(string screen)
        {
            // The pattern needs the fighting label right after a newline at eight spaces of
            // indent; with no match the group is empty and `int.Parse` throws.
            return int.Parse(Regex.Match(screen, "\n        fighting \\[label \"(\\d+)\"\\]").Groups[1].Value);
        }

        [Fact]
        public void ATeamLevelUpShowsWhatOpensAndTheNewFunctionArrives()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("main01");
                Player player = servers.PlayerOf("main01").player;
                // Level 1 to 2 is pushed as the server would after gaining experience.
                player.level = 2;
                player.exp = 20;
                servers.Game.SessionOf(servers.PlayerOf("main01")).Push("PushPlayerInfo", player);
                string popup = game.WaitFor("levelFrom [label \"1\"]\n        levelTo [label \"2\"]");
                // The functions of OpenLevelDefine opening from the new level on, nearest first.
                Assert.Contains("TitleLabel [label \"排行榜\"]\n            Icon [sprite ranking]\n            ContentLabel [label \"查看各类排行，与全服玩家一较高下\"]\n            Opened", popup);
                Assert.Contains("TitleLabel [label \"合成\"]\n            Icon [sprite compound]\n            ContentLabel [label \"用材料合成角色、道具与家具\"]\n            OpenLevelLabel [label \"Opened at Lv 5\"]", popup);
                // Functions up to level 8 are listed, but not the one at level 10.
                Assert.Contains("OpenLevelLabel [label \"Opened at Lv 8\"]", popup);
                Assert.DoesNotContain("Opened at Lv 10", popup);
                game.WaitFor("playerLV [label \"2\"]");
                // Closing the level-up panel lets the main screen run its queued announcements.
                game.Run("send Prefab_TeamLevelUp(Clone) Close");

                // Back on the main screen, the function opened at level 2 is announced.
                game.Press("OnClick_Friends");
                game.WaitFor("Prefab_Friends(Clone)");
                game.Run("send Prefab_StaticTop(Clone) TurnBack");
                game.WaitFor("ShowFunctionPanelPrefab(Clone)\n          Text [sprite ranking]");
            }
        }

        [Fact]
        public void AFunctionWithoutAButtonOnTheMainScreenIsAnnouncedAndLeavesTheScreenUsable()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("main01");
                Player player = servers.PlayerOf("main01").player;
                // Jumping from level 1 to 5 opens both ranking (level 2) and compound (level 5) at
                // once, so two announcements are queued.
                player.level = 5;
                servers.Game.SessionOf(servers.PlayerOf("main01")).Push("PushPlayerInfo", player);
                game.WaitFor("levelTo [label \"5\"]");
                game.WaitFor("playerLV [label \"5\"]");
                game.Run("send Prefab_TeamLevelUp(Clone) Close");

                // Compound (level 5) has no button of its own to fly to: its announcement ends
                // without the flight, and the input mask is off again once ranking's has landed.
                game.Press("OnClick_Friends");
                game.WaitFor("Prefab_Friends(Clone)");
                game.Run("send Prefab_StaticTop(Clone) TurnBack");
                game.WaitFor("ShowFunctionPanelPrefab(Clone)\n          Text [sprite compound]");
                // The third argument is the failure message; the wait succeeds once neither the
                // panel nor maskPanel is left in the dump.
                game.WaitUntil(screen => !screen.Contains("ShowFunctionPanelPrefab(Clone)") && !screen.Contains("maskPanel"), 30, "the input mask stayed on");
                Assert.DoesNotContain("NullReferenceException", game.Log);
            }
        }

        [Fact]
        public void TheProfileShowsTheAvatarIdVipFaceAndTitles()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("main01");
                game.Press("ClickFaceArea");
                // Waiting for the fifth title row makes sure the whole title list is built before
                // reading it.
                string profile = game.WaitFor("facelv5");
                Assert.Contains("sprite_head [texture 1]", profile);
                Assert.Contains("label_name [label \"星光少女\"]", profile);
                Assert.Contains("label_id [label \"" + servers.PlayerOf("main01").player.playerId + "\"]", profile);
                Assert.Contains("sprite_vipLv [sprite 2]", profile);
                Assert.Contains("label_sex [label \"女\"]", profile);
                // The titles by face level, the player's own (level 2, 260 face) marked.
                Assert.Contains("facelv2\n              label_avoid [label \"2%\"]", profile);
                Assert.Contains("label_faceV [label \"260\"]\n              label_addProperty [label \"2%\"]\n              selectItem", profile);
                // The 300 row sits just before facelv4, so it belongs to the level above the
                // player's and is not selected.
                Assert.Contains("label_faceV [label \"300\"]\n              label_addProperty [label \"5%\"]\n            facelv4", profile);

                game.Run("send Prefab_ArmyInformation(Clone) OnClickTeamFaceButton");
                string face = game.WaitFor("label_faceValue [label \"260\"]");
                Assert.Contains("label_addProperty [label \"2%\"]", face);
            }
        }

        [Fact]
        public void ThePlayerChangesAvatarAndSex()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("main01");
                game.Press("OnClickArmyInformation");
                game.WaitFor("Prefab_ArmyInformation(Clone)");
                game.Run("send Prefab_ArmyInformation(Clone) OnClickChangeImageButton");
                // The heads of the player's roles; the last one shown is role 4's.
                game.WaitFor("icon [texture 4]");
                // Choosing role 4's head changes the profile head and the main-screen head icon
                // alike.
                game.Run("tap grid_get/item(Clone)");
                game.WaitFor("Change Avatar Succeeded!!!!");
                game.WaitFor("sprite_head [texture 4]");
                game.WaitFor("headIco [texture 4]");
                // Choosing the same head again is refused with the already-used message.
                game.Run("tap grid_get/item(Clone)");
                game.WaitFor("ow you are already use this avatar, please choose another avatar");

                game.Run("send Prefab_ArmyInformation(Clone) OnClickModifySexButton");
                // main01 starts female, so the female option is preselected.
                game.WaitFor("sprite_female [sprite selected]");
                game.Run("send modifySex OnClickMaleButton");
                game.WaitFor("sprite_male [sprite selected]");
                game.Run("send modifySex OnClickConfirmButton");
                game.WaitFor("Modify Succeeded");
                string screen = game.WaitFor("label_sex [label \"男\"]");
                // After the sex change the title sprite is face_1_0.
                Assert.Contains("sprite_title [sprite face_1_0]", screen);
                Player player = servers.PlayerOf("main01").player;
                // The server stored head 4 and sex 1, matching the "男" label.
                Assert.Equal(4, player.head);
                Assert.Equal(1, player.sex);
            }
        }

        [Fact]
        public void TheFirstRenameIsFreeAndALaterOneWithoutDiamondsOffersTheChargeScreen()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("main01");
                game.Press("OnClickArmyInformation");
                game.WaitFor("Prefab_ArmyInformation(Clone)");
                game.Run("send Prefab_ArmyInformation(Clone) OnClickModifyNickNameButton");
                // A first rename costs nothing, so the dialog shows 0.
                game.WaitFor("label_diamond [label \"0\"]");
                game.Run("send modifyNickname OnClickStartModifyNickName");
                game.WaitFor("The nickname input can not be empty. Please enter a nickname to modify!!!");
                game.Run("send modifyNickname OnClickRandNameButton");
                game.Run("wait 0.2");
                // The random name fills the input with three or four word characters.
                Assert.Matches("label_inputNickName \\[input \"\\w{3,4}\"\\]", game.Run("show"));

                // This name is main02's, so the server answers that it is taken even after the
                // prompt is confirmed.
                Rename(game, "月光骑士", "First change the nickname for free for the first time, do you want to modify it?");
                game.WaitFor("该名字已被使用");
                game.Run("type modifyNickname/label_inputNickName 星河少女");
                game.Run("send modifyNickname OnClickStartModifyNickName");
                game.WaitFor("First change the nickname for free for the first time, do you want to modify it?");
                // Cancelling the prompt closes it and leaves the server-side name unchanged.
                game.Run("send Prefab_Messager(Clone) ClickCancel");
                game.Run("wait 0.5");
                Assert.DoesNotContain("Prefab_Messager(Clone)", game.Run("show"));
                Assert.Equal("星光少女", servers.PlayerOf("main01").player.name);
                Rename(game, "星河少女", "First change the nickname for free for the first time, do you want to modify it?");
                game.WaitFor("Nickname modification succeeded");
                game.WaitFor("label_name [label \"星河少女\"]");
                game.WaitFor("playerName [label \"星河少女\"]");

                game.Run("send Prefab_ArmyInformation(Clone) OnClickModifyNickNameButton");
                // After the free rename the dialog asks for 100.
                game.WaitFor("label_diamond [label \"100\"]");
                Rename(game, "银河少女", "Changing nicknames needs 100Gold Coin, do you want to modify it?");
                // main01 has 50 diamonds, below the 100 needed, so the client offers the charge
                // screen.
                game.WaitFor("Your gold coins are not enough. Go and charge？");
                Assert.Contains("label_left [label \"charge\"]", game.Run("show"));
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("Prefab_ChargeAndVIP(Clone)");
                Player player = servers.PlayerOf("main01").player;
                Assert.Equal("星河少女", player.name);
                // The refused rename kept both the name and all 50 diamonds.
                Assert.Equal(50, player.diamond);
            }
        }

        [Fact]
        public void MusicAndSoundSettingsAreKeptAcrossARestart()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterHome("main01");
                game.Press("OnClickArmyInformation");
                game.WaitFor("Prefab_ArmyInformation(Clone)");
                // The channel's SDK has no user centre on this terminal: its button is hidden.
                Assert.DoesNotContain("button_userCenter", game.Run("show"));
                game.Run("send Prefab_ArmyInformation(Clone) OnClickSystemConfigButton");
                // Music is on (the button offers "关"), sound effects are off until first set.
                game.WaitFor("sprite_music [sprite on]\n            Label [label \"关\"]\n          sprite_musicEff [sprite off]");
                game.Run("send systemConfig OnClickMusicButton");
                game.Run("send systemConfig OnClickMusicEffectButton");
                string screen = game.WaitFor("sprite_music [sprite off]\n            Label [label \"开\"]\n          sprite_musicEff [sprite on]");
                // With music turned off, the background audio source stays on the screen with its
                // clip.
                Assert.Contains("BGMScurce [audio Main_background]\n", screen);

                // `Relaunch` starts a second client whose settings must come back from what the
                // first one stored.
                using (PlayerHost again = game.Relaunch(servers.HostUrl))
                {
                    again.WaitFor("panelYoLogin");
                    again.Run("wait 1");
                    // No audio reports "playing", since music was turned off before the restart.
                    Assert.DoesNotContain("playing", again.Run("show"));
                    again.Run("send Prefab_Load(Clone) OnClickMelderiaLoginButton");
                    // The restart logs in by hand, as `EnterHome` would, with main01's seeded
                    // password.
                    again.Run("send Andorid_Manager YoLogin main01:123456");
                    again.WaitFor("label_noticeContent");
                    again.Run("tap mask");
                    // Until the server list has come, the start button only says so.
                    for (int i = 0; i < 30 && !again.Run("show").Contains(MainFlows.Main); i++)
                    {
                        // The start command is repeated once a second, up to 30 times, until the
                        // main screen shows.
                        again.Run("send Prefab_SelectServiece(Clone) OnClickStartGameButton");
                        again.Run("wait 1");
                    }
                    again.WaitFor(MainFlows.Main);
                    // The short pause lets the main screen settle before its button is sent.
                    again.Run("wait 1.2");
                    again.Run("send " + MainFlows.Main + " OnClickArmyInformation");
                    again.WaitFor("Prefab_ArmyInformation(Clone)");
                    again.Run("send Prefab_ArmyInformation(Clone) OnClickSystemConfigButton");
                    // Both settings were kept across the restart.
                    again.WaitFor("sprite_music [sprite off]\n            Label [label \"开\"]\n          sprite_musicEff [sprite on]");
                }
            }
        }

        private static void Rename(GameSession game, string name, string prompt)
        {
            // The dialog's prompt differs between the free first rename and a paid one, so the
            // caller passes the text to wait for. Pressing OK sends the request, and the caller
            // checks the outcome.
            game.Run("type modifyNickname/label_inputNickName " + name);
            game.Run("send modifyNickname OnClickStartModifyNickName");
            game.WaitFor(prompt);
            game.Run("send Prefab_Messager(Clone) ClickOK");
        }
    }
}
