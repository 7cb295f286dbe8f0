/*
 * Drives a running game client against test servers through the charge, VIP, gold and energy,
 * lucky-draw, first-charge and goods shops. Each test starts fresh servers and a session,
 * optionally edits the hero's stored state first, then sends taps or handler calls and waits for
 * labels on the dumped screen. It then checks the labels and the server-side state reached through
 * servers.Hero(). Edits to that state made before the shop opens are what the client loads, so the
 * order of setup and entry matters.
 */
using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        [Fact]
        public void AChargeOrderIsCreatedAndTheScreenSaysItIsNotPaid()
        {
            // The using blocks dispose the session before the servers, so the client never
            // outlives the host it talks to.
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // OpenCharge returns the screen text, so the first charge item's title and price
                // can be read without waiting again.
                string screen = game.OpenCharge();
                Assert.Contains("lbTitla [label \"月卡\"]", screen);
                Assert.Contains("lbCost [label \"$49.99\"]", screen);
                // Taking the order leaves the payment pending, so this only checks that an unpaid
                // order for mall item 3 exists.
                game.Run("send ChargeItemPrefab(Clone) OnClickBuyBtn");
                game.WaitFor("Waiting for the other server to return results, please wait.");
                // Single also fails the test if the tap made zero or several orders.
                ShopOrder order = servers.Hero().orders.Single();
                Assert.Equal(3, order.mallId);
                Assert.False(order.paid);
                Assert.Contains("AliPay", game.Log);
                // The hero still holds 100 diamonds, which shows that nothing is credited before
                // payment.
                Assert.Equal(100, servers.Hero().player.diamond);
            }
        }

        [Fact]
        public void APaidOrderGivesDiamondsAndRaisesTheVipLevel()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCharge();
                game.Run("send ChargeItemPrefab(Clone) OnClickBuyBtn");
                // The order must exist on the server before PayOrder can look it up, so the wait
                // comes first.
                game.WaitFor("Processing orders, please wait.");
                // The server marks the order paid, and the client learns of it while polling.
                servers.Store.PayOrder(servers.Hero().orders.Single().id);
                game.WaitFor("You have successfully purchased 60钻石");
                string screen = game.WaitFor("VIP 1 Privilege Upgrade");
                Assert.Contains("每日可购买金币5次", screen);
                // 220 is the 100 starting diamonds plus 60 bought, doubled because this is the
                // first purchase of that item, giving 100 + 120.
                game.WaitFor("diamondLabel [label \"220\"]");
                // Bought once, the 60-diamond item is no longer doubled; the 300-diamond one still is.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.WaitFor("vipExpLabel [label \"60/300\"]"), "首次购买双倍钻石"));
                // 60 charged reaches VIP 1, as the upgrade notice showed, and firstCharge becomes
                // 1, which is the state the first-charge award test presets.
                Assert.Equal(1, servers.Hero().player.vipLevel);
                Assert.Equal(1, servers.Hero().extra.vip.firstCharge);
            }
        }

        [Fact]
        public void TheVipPagesShowEachLevelsPrivilegesAndGift()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.OpenCharge();
                // The VIP pages open from the charge screen, starting at the lowest level.
                game.Run("tap btnCharge");
                string screen = game.WaitFor("VIP 1 特权");
                Assert.Contains("每日可购买体力4次", screen);
                // lbCurCost is the VIP 1 gift's price, which the gift test below pays.
                Assert.Contains("lbCurCost [label \"50\"]", screen);
                // btnNext moves one level up, so the second page is VIP 2.
                game.Run("tap btnNext");
                screen = game.WaitFor("VIP 2 礼包");
                Assert.Contains("开启多次扫荡", screen);
            }
        }

        [Fact]
        public void TheVipGiftOfAReachedLevelIsBoughtOnce()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // Level and charge total are set directly, so the level-1 gift can be bought
                // without running a payment.
                servers.Hero().player.vipLevel = 1;
                servers.Hero().player.sumCharge = 60;
                game.OpenCharge();
                game.Run("tap btnCharge");
                game.WaitFor("VIP 1 特权");
                game.Run("tap VipItemPrefab(Clone)/btnBuy");
                // The diamonds fall from 100 to 50, the 50 cost shown on the VIP 1 page.
                game.WaitFor("diamondLabel [label \"50\"]");
                Assert.Equal(15000, servers.Hero().player.gold);
                Assert.Equal(3, servers.Hero().extra.packList.Single(p => p.goodsId == 602).goodsCount);
                // vipBonus records level 1 as bought, so the same gift cannot be bought twice.
                Assert.Equal(new[] { 1 }, servers.Hero().extra.vip.vipBonus);
            }
        }

        [Fact]
        public void GoldAndEnergyAreBoughtWithDiamondsUpToTheDaysCount()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // Two purchases are preset as used today, so only one of the three remains when
                // the gold window opens.
                servers.Hero().extra.dailyInfo.buyGoldTimes = 2;
                game.EnterMain("hero01", "123456");
                // The door-lock handler opens the shared gold/energy window on its energy panel.
                game.Run("send Prefab_MainPage(Clone) OnClick_DoorLock");
                game.WaitFor("Prefab_BuyGoldEnergy(Clone)");
                // press calls OnClickBuyButton with the panel's buy button as its argument, the
                // same call a tap on that button makes.
                game.Run("press Prefab_BuyGoldEnergy(Clone) OnClickBuyButton panelEnergy/btnBuy");
                game.WaitFor("energyLabel [label \"160 / 200\"]");
                // The window closes; the gold one shows the day's purchases left and the next price.
                game.Run("tap goEnergyBtnClose");
                // The window must be gone before OnClick_Gold reopens it, or the wait below could
                // read the old instance.
                game.WaitUntil(s => !s.Contains("Prefab_BuyGoldEnergy(Clone)"));
                game.Run("send Prefab_MainPage(Clone) OnClick_Gold");
                // 1/3 means one purchase is left out of three, and the next one costs 40 diamonds.
                string screen = game.WaitFor("lbBuyGlodTimes [label \"今日摇钱次数：（1/3）\"]");
                Assert.Contains("lbBuyGlodCost [label \"40\"]", screen);
                Assert.Contains("lbHaveGlod [label \"15000\"]", screen);
                game.Run("press Prefab_BuyGoldEnergy(Clone) OnClickBuyButton panelGlod/btnShake");
                // After the third purchase the counter reads used up, gold rises from 15000 to
                // 20000, and the button turns into a VIP link.
                screen = game.WaitFor("lbBuyGlodTimes [label \"今日摇钱次数已用完\"]");
                Assert.Contains("goldLabel [label \"20000\"]", screen);
                Assert.Contains("diamondLabel [label \"10\"]", screen);
                Assert.Contains("Label [label \"查看VIP\"]", screen);
                // With no purchases left, the same button opens the VIP pages instead of buying,
                // and buyGoldTimes stays at 3.
                game.Run("press Prefab_BuyGoldEnergy(Clone) OnClickBuyButton panelGlod/btnShake");
                game.WaitFor("VIP 1 特权");
                Assert.Equal(3, servers.Hero().extra.dailyInfo.buyGoldTimes);
            }
        }

        [Fact]
        public void TooFewDiamondsForGoldLeadToCharging()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // Five diamonds cannot cover the 40 the first gold purchase costs.
                servers.Hero().player.diamond = 5;
                game.EnterMain("hero01", "123456");
                game.Run("send Prefab_MainPage(Clone) OnClick_Gold");
                game.WaitFor("Prefab_BuyGoldEnergy(Clone)");
                game.Run("press Prefab_BuyGoldEnergy(Clone) OnClickBuyButton panelGlod/btnShake");
                // The dialog's text speaks of gold coins even though diamonds are what is short.
                game.WaitFor("Your gold coins are not enough. Go and charge？");
                // Confirming goes to the charge screen, whose first item is the 60-diamond one.
                game.Run("send Prefab_Messager(Clone) ClickOK");
                game.WaitFor("lbTitla [label \"60钻石\"]");
                Assert.Equal(5000, servers.Hero().player.gold);
                // The refused purchase changes neither the gold nor the day's count.
                Assert.Equal(0, servers.Hero().extra.dailyInfo.buyGoldTimes);
            }
        }

        [Fact]
        public void TheMagicShopDrawsOnceFreeAndTenTimesForDiamonds()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // 1000 diamonds are enough for a ten-draw.
                servers.Hero().player.diamond = 1000;
                game.EnterMain("hero01", "123456");
                game.Run("send Prefab_MainPage(Clone) OnClick_Magic");
                // The normal draw allows five free draws a day.
                game.WaitFor("今日免费 5/5");
                game.Run("tap greenOneBtn");
                // The draw's result view shows a leave control once it has finished.
                game.WaitFor("leave");
                game.Run("send Prefab_TenLuckyDraw(Clone) OnClick_Leave");
                // The free draw used one of the day's five, leaving 4/5, and costs no diamonds.
                game.WaitFor("免费[4/5]");
                game.Run("tap greenGemTenBtn");
                game.WaitFor("gemLabel [label \"800\"]");
                // The ten-draw took 800 of the 1000 diamonds, leaving 200; normalOneNum counts
                // only the free single draw.
                Assert.Equal(200, servers.Hero().player.diamond);
                Assert.Equal(1, servers.Hero().extra.dailyInfo.normalOneNum);
            }
        }

        [Fact]
        public void ThePremiumDrawIsFreeOnceItsWaitEndsWhileTheShopIsOpen()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                servers.Hero().player.diamond = 1000;
                game.EnterMain("hero01", "123456");
                // The free time is set after login, so the hero enters with the premium free draw
                // still waiting and the countdown runs while the shop is open.
                servers.Hero().extra.lastingInfo.premiumOneFreeTime = Store.Now + 3000;
                game.Run("send Prefab_MainPage(Clone) OnClick_Magic");
                // First the countdown is shown, then the label turns to free once Store.Now passes
                // the set time.
                game.WaitFor("blueTime [label \"0:");
                game.WaitFor("blueTime [label \"免费\"]");
                game.Run("tap blueOneBtn");
                game.WaitFor("leave");
                // The free premium draw leaves the 1000 diamonds untouched and sets the next free
                // time into the future.
                Assert.Equal(1000, servers.Hero().player.diamond);
                Assert.True(servers.Hero().extra.lastingInfo.premiumOneFreeTime > Store.Now);
            }
        }

        [Fact]
        public void TheFirstChargeAwardIsClaimedAfterCharging()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                // firstCharge 1 marks a hero who has charged but not yet claimed the award.
                servers.Hero().extra.vip.firstCharge = 1;
                game.EnterMain("hero01", "123456");
                game.Run("send Prefab_MainPage(Clone) ClickFirstCharge");
                // The get2 sprite is the button state that lets the award be claimed.
                game.WaitFor("btnText [sprite get2]");
                game.Run("tap btnCharge");
                string screen = game.WaitFor("Prefab_Messager_Item(Clone)");
                Assert.Contains("itemName [label \"英雄招募卡\"]", screen);
                // Claiming moves firstCharge to 2, so the award cannot be claimed again, and
                // delivers the gold and five of item 603.
                Assert.Equal(2, servers.Hero().extra.vip.firstCharge);
                Assert.Equal(55000, servers.Hero().player.gold);
                Assert.Equal(5, servers.Hero().extra.packList.Single(p => p.goodsId == 603).goodsCount);
                Assert.DoesNotContain("Exception", game.Log);
            }
        }

        [Fact]
        public void TheGoodsShopSellsItemsWithinTheirLimits()
        {
            using (Servers servers = TestServers.Start())
            using (var game = new GameSession("wds", servers.HostUrl))
            {
                game.EnterMain("hero01", "123456");
                game.Run("send Prefab_MainPage(Clone) OnClick_Shop");
                // The shop's first tab shows a remaining-time label on timed goods.
                string screen = game.WaitFor("label_time [label \"剩余:");
                Assert.Contains("goodsName [label \"限时经验药水\"]", screen);
                game.Run("tap Prefab_ShopMall(Clone)/TabGameObjects1");
                // The second tab lists the starter pack with a personal limit of 1/1.
                game.WaitFor("buyNum [label \"个人限购：1/1\"]");
                game.Run("tap 新手礼包");
                game.WaitFor("Prefab_GoodsAttribute(Clone)");
                // OnClickBuy on the goods detail buys one of the tapped item.
                game.Run("send Prefab_GoodsAttribute(Clone) OnClickBuy");
                game.WaitFor("Prefab_Messager_Item(Clone)");
                game.Run("send Prefab_ShopMall(Clone) ClickBack");
                game.WaitFor("Prefab_MainPage(Clone)");
                // The shop is closed and reopened so the tab lists goods fetched again from the
                // server.
                game.Run("send Prefab_MainPage(Clone) OnClick_Shop");
                game.WaitFor("goodsName [label \"限时经验药水\"]");
                game.Run("tap Prefab_ShopMall(Clone)/TabGameObjects1");
                screen = game.WaitFor("goodsName [label \"强化礼包\"]");
                // With its single purchase used, the starter pack is no longer listed.
                Assert.DoesNotContain("goodsName [label \"新手礼包\"]", screen);
                PlayerState hero = servers.Hero();
                // The hero ends with 40 diamonds, 15000 gold and five of item 602.
                Assert.Equal(40, hero.player.diamond);
                Assert.Equal(15000, hero.player.gold);
                Assert.Equal(5, hero.extra.packList.Single(p => p.goodsId == 602).goodsCount);
                game.Run("tap Prefab_ShopMall(Clone)/TabGameObjects2");
                game.WaitFor("label_vip [label \"VIP3\"]");
                game.Run("tap Prefab_ShopMall(Clone)/grid/shopItem(Clone)");
                // The VIP 3 item is refused to a hero below that level.
                game.WaitFor("Vip等级不足");
            }
        }
    }
}
