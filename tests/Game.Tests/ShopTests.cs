/*
 * Drives the shop, boosts, ads, chests, away rewards and notices by taps and simulated time, then
 * checks labels, GameData balances and GM fields after each step. Most tests boot one fresh World.
 * Some quit and boot a second World on the same prefs file to check what survives a restart. The
 * local Boot starts the host directly, so a test can turn on the free build and hand in server
 * settings before the game scene is reached. Cash and Shown are shorthand over GameData and
 * Program.Find.
 */
using System.Linq;
using EngineHost;
using Host;
using PlayFab;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Server settings with a title data version and a server time offset of 172800 seconds,
        /// two days; TimeAwayPaysGoldAndMineralsUpToTheStorage boots with them to get an away
        /// reward.
        /// </summary>
        const string Away = "{\"titleData\":{\"ver\":\"100\"},\"serverTimeOffsetSeconds\":172800}";

        // World.Boot with the login server's settings, of the free build (the host's --free on) or not.
        static World Boot(string prefs = null, string server = null, bool free = false)
        {
            var w = new World(prefs);
            Program.Start(w.Prefs, free: free);
            // The settings are applied after Program.Start and before the loop, so every step
            // toward scene 2 runs with them in place.
            if (server != null) PlayFabClientAPI.UseSettings(server);
            while (Loop.Scene != 2) Loop.Step();
            // The loop above has no step cap, unlike World.Boot; one more second of play then runs
            // the game scene's first frames.
            Loop.Run(1f);
            return w;
        }

        /// <summary>
        /// Presence as Program.Find sees it; used to check that windows and buttons have closed or
        /// come back.
        /// </summary>
        static bool Shown(string name) { return Program.Find(name) != null; }

        /// <summary>
        /// UIRefresh follows AddCash so that controls depending on cash are up to date before the
        /// next tap.
        /// </summary>
        static void Cash(World w, int amount) { GameData.AddCash(amount); w.GM.UIRefresh(); }

        [Fact]
        public void AVideoPaysThenCoolsDownAndCashBuysTheAutoAttack()
        {
            var w = new World().Boot();
            var gm = w.GM;
            gm._jpnChk = true; // with _jpnChk ShowAd(1) goes to AppLovin, which answers the object "AdMediation"
            w.Tap("ShopBtn");
            w.Tap("Shop1");
            w.Wait(0.5f);
            Assert.Contains("[ads] rewarded video shown", Out.Lines);
            // A fresh world starts at zero cash, so the label shows the video's reward alone: 10.
            Assert.Equal("10", w.Label("HUD/Cash"));
            gm._jpnChk = false;
            w.Tap("ShopBtn");
            // Tap's result is asserted, so a refused tap fails here; with _jpnChk off, Shop2's
            // video takes the other path.
            Assert.True(w.Tap("Shop2"));
            w.Wait(0.5f);
            // Shop2 pays rewList[1] gold, shown both on the HUD and as the first ItemNotice entry.
            Assert.Equal(gm.rewList[1].ToString(), w.Label("HUD/Gold"));
            Assert.Equal("x" + gm.rewList[1], w.Label("ItemNotice/Notice0/Amount"));
            w.Tap("ItemNotice");
            w.Tap("ShopBtn");
            // After paying, Shop2 refuses taps and its _worth label counts down from 04:59.
            Assert.False(w.Tap("Shop2"));
            Assert.Equal("04:59", w.Label("Shop2/_worth"));

            // With no cash, tapping Shop6 opens no confirm window.
            w.Tap("Shop6");
            Assert.False(Shown("CashWindow"));
            Cash(w, 150);
            w.Tap("Shop6");
            w.Tap("YesBtn");
            // 150 cash minus the auto attack's price leaves 60, so the price is 90.
            Assert.Equal("60", w.Label("HUD/Cash"));
            Assert.Equal(1, gm.autoAtkChk);
            Assert.False(w.Tap("Shop6"));
            // 300 seconds clears Shop2's cooldown in adCoolChk[1] while the auto attack still
            // runs.
            w.Wait(300);
            Assert.Equal(0, gm.adCoolChk[1]);
            // 1500 more seconds ends the auto attack, and Shop6 accepts a tap again.
            w.Wait(1500);
            Assert.Equal(0, gm.autoAtkChk);
            Assert.True(w.Tap("Shop6"));
            // The host logged no error during the whole run.
            Assert.Empty(w.Errors);
        }

        [Fact]
        public void BoostsAndCoolDownsEndOnTime()
        {
            var w = new World().Boot();
            var gm = w.GM;
            float speed = gm.pickAxSpeed;
            // The arguments act as durations in seconds, as the checks below show: auto attack is
            // off by 2.1 s, pickAxSpeed is back by 3.1 s, and red miner and gold boost are off by
            // 4.1 s.
            gm.ADCoolStart(0); gm.AutoAttack(2); gm.RedMiner(3); gm.GoldBoost(4);
            // One of the boosts doubles pickAxSpeed while it lasts.
            Assert.Equal(2 * speed, gm.pickAxSpeed);
            var e = w.Find<Enemy>("Floor1/Enemy");
            w.Wait(1.9f);
            // The auto attack has damaged the first floor's enemy before it ends.
            Assert.True(e._mHP < e._mHPMax);
            w.Wait(0.2f);
            Assert.Equal(new[] { 0, 1, 1 }, new[] { gm.autoAtkChk, gm.redMinerChk, gm.goldBoostChk });
            w.Wait(1);
            Assert.Equal(speed, gm.pickAxSpeed);
            w.Wait(1);
            Assert.Equal(new[] { 0, 0, 1 }, new[] { gm.redMinerChk, gm.goldBoostChk, gm.adCoolChk[0] });
            // Once the boosts end, no WeaponAttack object is left active.
            Assert.DoesNotContain(Loop.FindAll<WeaponAttack>(), a => a.gameObject.activeInHierarchy);
            w.Wait(296);
            // The waits add up to 1.9 + 0.2 + 1 + 1 + 296 = 300.1 s after ADCoolStart(0), and
            // adCoolChk[0] is cleared by then.
            Assert.Equal(0, gm.adCoolChk[0]);
        }

        [Fact]
        public void CashCardsPayThroughTheConfirmWindow()
        {
            var w = new World().Boot();
            var gm = w.GM;
            w.Tap("ShopBtn");
            w.Tap("Shop15");
            // With no cash, Shop15 opens no confirm window.
            Assert.False(Shown("CashWindow"));
            Cash(w, 850);
            // Cards 3, 4 and 15 pay rewList[2], [3] and [4] gold. Together they cost 850 - 100 =
            // 750 cash.
            foreach (var (card, rew) in new[] { (3, 2), (4, 3), (15, 4) })
            {
                // goldCurrent is a BigNumber, so the expected and actual values are compared as
                // strings.
                var gold = GameData.goldCurrent + gm.rewList[rew];
                w.Tap("ShopBtn");
                w.Tap("Shop" + card);
                w.Tap("YesBtn");
                Assert.Equal(gold.ToString(), GameData.goldCurrent.ToString());
            }
            Assert.Equal(100, GameData.cashCurrent);

            w.Tap("ShopBtn");
            // Shop8 is refused before any skill is set cooling.
            Assert.False(w.Tap("Shop8"));
            // coolChk[2] false with 100 s left marks skill 2 as cooling; buying Shop8 sets it back
            // to true.
            gm.coolChk[2] = false; gm.leftCoolTime[2] = 100;
            gm.SkillCoolingCnt();
            w.Wait(0.1f);
            w.Tap("Shop8");
            w.Tap("YesBtn");
            Assert.True(gm.coolChk[2]);
            // Shop8 cost 50 cash (100 to 50), and shopPay[7] reads 0 afterwards.
            Assert.Equal(new[] { 50, 0 }, new[] { (int)GameData.cashCurrent, gm.shopPay[7] });
        }

        [Fact]
        public void TheStoreAnswersUnpaidUnlessATestPays()
        {
            var w = new World().Boot();
            var gm = w.GM;
            w.Tap("ShopBtn");
            // While no purchase is set to succeed, each of the eight store cards logs a line
            // ending in ": unpaid" and grants nothing.
            foreach (var card in new[] { 9, 10, 11, 12, 13, 14, 17, 18 }) w.Tap("Shop" + card);
            w.Wait(1);
            Assert.Equal(8, Out.Lines.Count(l => l.EndsWith(": unpaid")));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { (int)GameData.cashCurrent, GameData.manaStoneCurrent, EncryptedPlayerPrefs.GetInt("removeAdChk") });
            Assert.False(gm.tripleBoostChk || gm.goldBoostChk == 1);

            // This is set again before each paying tap below.
            UM_InAppPurchaseManager.SucceedNextPurchase();
            w.Tap("Shop9");
            w.Wait(0.5f);
            // Shop9 grants 100 cash.
            Assert.Equal("100", w.Label("HUD/Cash"));
            UM_InAppPurchaseManager.SucceedNextPurchase();
            w.Tap("ShopBtn");
            w.Tap("Shop17");
            w.Wait(0.5f);
            // Shop17 adds 1100 cash (100 to 1200) and 1100 mana stones, and sets all three boost
            // flags.
            Assert.Equal(new[] { 1200, 1100 }, new[] { (int)GameData.cashCurrent, GameData.manaStoneCurrent });
            Assert.Equal(new[] { 1, 1, 1 }, new[] { gm.goldBoostChk, gm.autoAtkChk, gm.redMinerChk });
            // The range allows for the half second already waited against 600 seconds.
            Assert.InRange(gm.goldBoostLeftTime, 599, 600);
            // Five notices: two x1100 amounts and three 600-second boosts.
            Assert.Equal(new[] { "x1100", "x1100", "x600sec", "x600sec", "x600sec" },
                Enumerable.Range(0, 5).Select(i => w.Label("ItemNotice/Notice" + i + "/Amount")));
            UM_InAppPurchaseManager.SucceedNextPurchase();
            w.Tap("ShopBtn");
            w.Tap("Shop14");
            w.Wait(0.5f);
            // Shop14 stores removeAdChk = 1 in the encrypted prefs.
            Assert.Equal(1, EncryptedPlayerPrefs.GetInt("removeAdChk"));
        }

        [Fact]
        public void AFreeBuildShowsAdsUntilTheyAreRemoved()
        {
            var w = Boot(free: true);
            // At boot the free build logs two banner lines ending in "hidden".
            Assert.Equal(2, Out.Lines.Count(l => l.StartsWith("[ads] banner") && l.EndsWith("hidden")));
            // Item 401 of type 4 brings up ItemPopUp within 2.5 s; its second button shows one
            // interstitial.
            w.GM.AddItem(4, 401);
            w.Wait(2.5f);
            w.Tap("ItemPopUp/_btn02");
            // Counts interstitial lines logged so far in this world.
            System.Func<int> shown = () => Out.Lines.Count(l => l.StartsWith("[ads] interstitial"));
            Assert.Equal(1, shown());
            // A quest claim shows one at times (8 %).
            w.GM.archiveData[3] = 100000;
            w.Tap("QuestBtn");
            // Up to 200 claims, each asserted as accepted, until a second interstitial appears. At
            // 8 % per claim, the chance of none in 200 is 0.92^200, about 6e-8.
            for (int i = 0; i < 200 && shown() == 1; i++) Assert.True(w.Tap("QuestBoard3"));
            Assert.Equal(2, shown());
            UM_InAppPurchaseManager.SucceedNextPurchase();
            w.Tap("ShopBtn");
            w.Tap("Shop14");
            w.Wait(0.5f);
            // Quit writes the prefs file, so the second boot reads removeAdChk from it.
            w.Quit();

            w = Boot(w.Prefs, free: true);
            w.GM.AddItem(4, 402);
            w.Wait(2.5f);
            w.Tap("ItemPopUp/_btn02");
            // This can hold only if Out.Lines starts afresh with the second world, since the
            // earlier banner and interstitial lines would match. After removal, only video lines
            // may start with "[ads]".
            Assert.DoesNotContain(Out.Lines, l => l.StartsWith("[ads]") && !l.Contains("video"));
        }

        [Fact]
        public void ChestsOpenWhenHitAndTheVideoChestPaysAfterAnAd()
        {
            var w = new World().Boot();
            var gm = w.GM;
            // A fixed seed makes the floors that floorMaker builds the same on every run.
            UnityEngine.Random.InitState(7);
            while (!gm.chest01Chk.Contains(1) || !gm.chest02Chk.Contains(1)) gm.SendMessage("floorMaker", gm.dFloorM.Length);
            w.Wait(1);
            // k1 and k2 are the first floors whose chest of each kind is in state 1.
            int k1 = System.Array.IndexOf(gm.chest01Chk, 1), k2 = System.Array.IndexOf(gm.chest02Chk, 1);
            var c1 = w.Find<ChestScript>("Floor" + k1 + "/Chest1");
            var c2 = w.Find<ChestScript>("Floor" + k2 + "/Chest2");
            // Tapping each floor hits its chest.
            w.Tap("Floor" + k1);
            w.Tap("Floor" + k2);
            w.Wait(1);
            Assert.True(c1.gameObject.activeSelf);
            // The open animation's end takes the opened chests away.
            w.Wait(2.5f);
            Assert.False(c1.gameObject.activeSelf || c2.gameObject.activeSelf);
            // Opened chests end in state 3, and each chest's id is found in recipeTypeID or
            // itemTypeID.
            Assert.Equal(new[] { 3, 3 }, new[] { gm.chest01Chk[k1], gm.chest02Chk[k2] });
            Assert.Contains(c1._chestID, gm.recipeTypeID);
            Assert.Contains(c2._chestID, gm.itemTypeID);
            w.Quit();

            w = new World(w.Prefs).Boot();
            gm = w.GM;
            // The opened chest does not come back after a reload.
            Assert.False(Shown("Floor" + k1 + "/Chest1"));
            w.Wait(5);
            // After 5 s the video chest is tapped, and its confirm window reads Free Gold.
            w.Tap("ChestVideo/_btn");
            Assert.Equal("Free Gold", w.Label("CashWindow/_nameLabel"));
            var gold = GameData.goldCurrent + gm.rewList[1];
            w.Tap("YesBtn");
            w.Wait(0.5f);
            Assert.Equal(gold.ToString(), GameData.goldCurrent.ToString());
            Assert.False(Shown("ChestVideo/_btn"));
            // The video chest button is back after 300 s.
            w.Wait(300);
            Assert.True(Shown("ChestVideo/_btn"));
        }

        [Fact]
        public void TimeAwayPaysGoldAndMineralsUpToTheStorage()
        {
            var w = new World().Boot();
            var gm = w.GM;
            Assert.False(Shown("AutoRewBtn"));
            // Soldier 1 at level 1 and five floors give the away reward its inputs: sATK[0],
            // _enemyGold and _enemyHp.
            gm.soldierLevList[0] = 1;
            gm.SoldierStat(1);
            for (int n = 1; n <= 5; n++) gm.SendMessage("floorMaker", n);
            w.Wait(1);
            w.Quit();

            for (int run = 0; run < 2; run++)
            {
                // Both runs boot with Away; the second run checks the payout again after the first
                // has filled the storage.
                w = Boot(w.Prefs, Away).Wait(1);
                gm = w.GM;
                var m = w.Find<AutoRewManager>("AutoRew");
                // Expected gold is enemy gold times sATK[0] / _enemyHp times 86400 seconds times
                // autoGoldX. 86400 seconds is one day, not the two days of Away.
                var gold = gm._enemyGold * (double)(gm.sATK[0] / gm._enemyHp) * 86400.0 * m.autoGoldX;
                Assert.Equal(gold.ToString(), m.autoGold.ToString());
                gold += GameData.goldCurrent;
                // Free storage before the payout; the first run needs more than 900 of it.
                int free = gm.userStorage - gm.sumStorage;
                w.Tap("AutoRewBtn");
                Assert.Equal(gold.ToString(), w.Label("HUD/Gold"));
                Assert.Equal(m.autoGold.ToString(), w.Label("AutoRewardWindow/goldLabel"));
                Assert.True(run == 1 || free > 900);
                // The free space is split evenly over the first _mnrCnt minerals, as a float.
                Assert.All(m.autoMnr.Take(m._mnrCnt), a => Assert.Equal(free / (float)m._mnrCnt, a));
                // The total may fall short of userStorage by up to _mnrCnt, one unit per mineral.
                Assert.InRange(gm._Minerals.userMineral.Sum(), gm.userStorage - m._mnrCnt, gm.userStorage);
                // The popup lies over the icon: a second tap does not reach it.
                Assert.False(w.Tap("AutoRewBtn"));
                Assert.Equal(gold.ToString(), w.Label("HUD/Gold"));
                // Taken: the icon is gone, so the reward is paid once per return.
                Assert.True(w.Tap("AutoRewardWindow/OkBtn"));
                Assert.False(Shown("AutoRewBtn") || Shown("AutoRewardWindow") || Shown("AutoRewardBtn"));
                w.Quit();
            }
        }

        [Fact]
        public void NoticesListTheRewardAndPopupsShowMessages()
        {
            var w = new World().Boot();
            w.Tap("MenuBtn");
            // The code is stored before the tap each time it is redeemed.
            PlayerPrefs.SetString("CouponCode", "HELLO2026");
            w.Tap("CouponBtn");
            // Redeeming closes the menu, sets popActiveChk and lists a single x50 notice.
            Assert.True(w.GM.popActiveChk);
            Assert.False(Shown("MenuWindow"));
            Assert.Equal("x50", w.Label("ItemNotice/Notice0/Amount"));
            Assert.False(Shown("ItemNotice/Notice1"));
            w.Tap("ItemNotice");
            Assert.False(w.GM.popActiveChk);
            w.Tap("MenuBtn");
            PlayerPrefs.SetString("CouponCode", "HELLO2026");
            w.Tap("CouponBtn");
            // A second use of the same code logs a "[popup] " line.
            Assert.Contains(Out.Lines, l => l.StartsWith("[popup] "));
        }
    }
}
