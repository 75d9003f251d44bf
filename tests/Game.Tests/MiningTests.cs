/*
 * Drives a booted game world through mining and checks the results. Floors are built by sending
 * floorMaker, a mine is given certain finds by setting each of its find chances to 10000, and the
 * stock is read from GM's own mineral array. Because that array is shared, a test's writes to it
 * change what the game sees, and the game's digging shows up in the test's reads. The tests cover
 * miners filling the stock up to the storage cap, selling minerals, goblin pay, storage and
 * pickaxe upgrades, upper mines that show finds only in view, and magic-mine multipliers with the
 * helper that points at goblins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MiningTests
    {
        /// <summary>
        /// Takes the last space-separated word of board number board's _conText label as the owned
        /// count; if that word is not an integer, int.Parse throws and the test fails.
        /// </summary>
        static int Owned(World w, int board) { return int.Parse(w.Label("MnrBoard" + board + "/_conText").Split(' ').Last()); }

        /// <summary>Floors 2..n built through the game's floorMaker; floor k+3 turns floor k into a mine.</summary>
        static World Floors(int n)
        {
            // Calls floorMaker for k = 1 to n-1, so Floors(4) makes three calls and leaves one
            // mine, Mine1. The one-second wait runs the game on past the last build before the
            // caller reads the world.
            var w = new World().Boot();
            for (int k = 1; k < n; k++) w.GM.SendMessage("floorMaker", k);
            w.Wait(1);
            return w;
        }

        /// <summary>
        /// Returns the array object GM holds, not a copy, so assigning m[i] changes the game's
        /// stock and the game's later changes show through m.
        /// </summary>
        static int[] Stock(World w) { return w.GM._Minerals.userMineral; }

        /// <summary>
        /// Raises every find chance of the named mine to 10000. The tests count on this as a find
        /// on each dig: with it, mine 1 yields about one mineral a second.
        /// </summary>
        static void Sure(World w, int mine)
        {
            var fi = w.Find<FloorInfo>("Mine" + mine);
            for (int i = 0; i < fi._mnrPcnt.Length; i++) fi._mnrPcnt[i] = 10000;
        }

        [Fact]
        public void MinersDigIntoTheListMineralsSellAndAGoblinPays()
        {
            var w = new World().Boot();
            // Each floor is tapped until floorCnt moves past it, at most 300 taps with 0.3 s
            // between taps. A floor that never clears ends its loop, and the count check below
            // then fails.
            for (int f = 1; f <= 3; f++)
                for (int i = 0; i < 300 && GameData.floorCnt == f; i++) { w.Tap("Floor" + f); w.Wait(0.3f); }
            Assert.Equal(4, GameData.floorCnt);
            Assert.Equal("B1", w.Label("Mine1/_floorText"));
            // Forty-one seconds give the miners time to bring in the bronze that board 2 counts.
            w.Wait(41);

            w.Tap("CraftBtn");
            int bronze = Owned(w, 2);
            Assert.True(bronze > 0);
            Assert.Equal(bronze.ToString(), w.Label("CraftWindow/_mnrLabel0").Split('\n')[1]);
            // Bronze is worth three gold a unit, so 7 bronze shows 21 and selling pays 21.
            // Afterwards the count is only required to be lower, because miners go on digging.
            Assert.Equal((bronze * 3).ToString(), w.Label("MnrBoard2/_worth"));
            var gold = GameData.goldCurrent;
            Assert.True(w.Tap("MnrBoard2"));
            Assert.Equal(gold + bronze * 3, GameData.goldCurrent);
            Assert.True(Owned(w, 2) < bronze);

            // A goblin has come out on the only mine; without Sisco nobody points at it.
            Assert.False(w.GM._CharsManager.charsEff[3].activeInHierarchy);
            // Closing the windows lets the goblin on Mine1 take the taps that follow.
            w.GM.CloseUIWindows();
            // Goblin pay is thirty times the enemy gold, raised to at least 50. An enemy gold of 1
            // gives 30, which is lifted to 50; an enemy gold of 3 gives 90.
            BigNumber pay = w.GM._enemyGold * 30 < 50 ? (BigNumber)50 : w.GM._enemyGold * 30;
            gold = GameData.goldCurrent;
            Assert.True(w.Tap("Mine1/Goblin"));
            Assert.Equal(gold + pay, GameData.goldCurrent);
            // A second tap on the same goblin pays nothing, and two seconds later the goblin
            // cannot be tapped at all.
            w.Tap("Mine1/Goblin");
            Assert.Equal(gold + pay, GameData.goldCurrent);
            w.Wait(2);
            Assert.False(w.Tap("Mine1/Goblin"));
            Assert.Empty(w.Errors);
        }

        [Fact]
        public void StorageCapsMiningAndUpgradesWithMineralsAndCash()
        {
            var w = Floors(4);
            var m = Stock(w);
            // Stone 990 plus bronze 9 is 999, one under the cap of 1000 that the sum check below
            // expects.
            m[0] = 990; m[1] = 9;
            w.GM.UIRefresh();
            // Two finds on mine 1 add only one bronze. The first brings the total to 1000 and the
            // second is held back. The sum then stays 1000 through five seconds of certain finds.
            w.GM.SendMessage("MnrConCenter", 1);
            w.GM.SendMessage("MnrConCenter", 1);
            Assert.Equal(10, m[1]);
            Sure(w, 1);
            w.Wait(5);
            Assert.Equal(1000, m.Sum());

            // Level 2 costs 50 stone and 20 bronze (iron keeps the storage full meanwhile).
            w.Tap("CraftBtn");
            Assert.False(w.Tap("StorageBoard"));
            // Besides covering the 20 bronze cost, the 3000 iron holds the total over the cap, so
            // no miner changes the stone or bronze counts before the purchase.
            m[1] = 20; m[2] = 3000;
            w.Wait(0.1f);
            Assert.True(w.Tap("StorageBoard"));
            // Paying leaves 990-50 = 940 stone and 20-20 = 0 bronze. Entry 3 of the menu levels
            // becomes 2, and the storage becomes 3000.
            Assert.Equal(new[] { 940, 0 }, m.Take(2));
            Assert.Equal(2, w.GM._Menu_Char.menuLevList[3]);
            Assert.Equal(3000, w.GM.userStorage);
            Assert.Equal("Capacity\n: 3,000", w.Label("StorageBoard/_conText"));
            // Clearing the iron puts the total under the new cap, so digging resumes and the sum
            // passes 940 within three seconds.
            m[2] = 0;
            w.Wait(3);
            Assert.True(m.Sum() > 940);

            // Sub-storage: 100 cash through the confirm window.
            w.Tap("HeroBtn");
            // CharBoard9 refuses while there is no cash. After 100 cash, a UI refresh and a short
            // wait, it opens a confirm window, and YesBtn spends all 100 and adds 5000 to the
            // storage.
            Assert.False(w.Tap("CharBoard9"));
            GameData.AddCash(100);
            w.GM.UIRefresh();
            w.Wait(0.1f);
            Assert.True(w.Tap("CharBoard9"));
            Assert.True(w.Tap("YesBtn"));
            Assert.Equal(0f, GameData.cashCurrent);
            Assert.Equal(3000 + 5000, w.GM.userStorage);
        }

        [Fact]
        public void PickaxeIsBoughtWithGoldCraftedWithMineralsAndSpeedsTheMiners()
        {
            var w = Floors(4);
            Sure(w, 1);
            var m = Stock(w);
            var miner = w.Find<MineralCon>("Mine1/Miner1");
            int before = m.Sum();
            w.Wait(10);
            int slow = m.Sum() - before;
            // Certain finds at the starting speed give about one mineral a second, so ten seconds
            // yield 9 to 11.
            Assert.InRange(slow, 9, 11);

            // A third mineral in the stone pickaxe's row is neither asked for nor charged.
            var im = GameObject.Find("IM").GetComponent<IM>();
            var row = im.Item_CraftList[401];
            row.IRON = 50;
            im.Item_CraftList[401] = row;
            w.Tap("PickaxBtn");
            // Board 2 is first bought with gold. It refuses while gold is short; once 500 gold is
            // added it buys, leaving gold at zero and relabelling its button Make.
            Assert.False(w.Tap("PickaxBoard2"));
            GameData.AddGold(500);
            w.GM.UIRefresh();
            w.Wait(0.1f);
            Assert.True(w.Tap("PickaxBoard2"));
            Assert.Equal(1, w.GM.userPickAx[1]);
            Assert.Equal("0", GameData.goldCurrent.ToString());
            Assert.Equal("Make", w.Label("PickaxBoard2/_btnText"));

            // Crafting needs 200 stone and 100 bronze: 99 bronze is refused and 100 is accepted.
            // The 1000 iron stays untouched even though the row now lists 50 iron.
            m[0] = 200; m[1] = 99; m[2] = 1000;
            w.Wait(0.1f);
            Assert.False(w.Tap("PickaxBoard2"));
            m[0] = 200; m[1] = 100;
            w.Wait(0.1f);
            Assert.True(w.Tap("PickaxBoard2"));
            // After crafting, the first two userPickAx entries read 2 and 3 and pickaxe 1 is
            // equipped. That sets the miner animation speed to 1.5 and the sprite to the item id
            // 401.
            Assert.Equal(new[] { 2, 3 }, w.GM.userPickAx.Take(2));
            Assert.Equal(new[] { 0, 0, 1000 }, m.Take(3));
            Assert.Equal(1, w.GM.pickAxEquipNum);
            Assert.Equal("1.5/sec", w.Label("ItemPopUp/_levLable"));
            Assert.Equal(1.5f, miner._minerAnim.speed);
            Assert.Equal("401", miner._pickAxSpr.spriteName);

            // With the iron cleared and a two-second settle, ten seconds now yield 14 to 16, which
            // is 1.5 times the earlier 10.
            m[2] = 0;
            w.Wait(2);
            before = m.Sum();
            w.Wait(10);
            Assert.InRange(m.Sum() - before, 14, 16);

            // A recipe of stone alone (the bronze pickaxe's row made so) takes its stone once.
            row = im.Item_CraftList[402];
            row.STONE = 300; row.BRONZE = 0; row.IRON = 0;
            im.Item_CraftList[402] = row;
            GameData.AddGold(5000);
            w.GM.UIRefresh();
            w.Tap("PickaxBtn");
            // The first tap buys board 3 with the added gold. The second crafts it from 300 stone,
            // and stone ends at 0; taking the stone twice would leave -300.
            Assert.True(w.Tap("PickaxBoard3"));
            m[0] = 300; m[1] = 0; m[2] = 1000;
            w.Wait(0.1f);
            Assert.True(w.Tap("PickaxBoard3"));
            Assert.Equal(new[] { 0, 0, 1000 }, m.Take(3));
        }

        [Fact]
        public void AnUpperMineShowsItsMinersAndTheirFindsOnlyOnceScrolledIntoView()
        {
            // Floors(8) leaves five mines. Quitting and booting a new World from the same prefs
            // loads them from the save.
            var w = Floors(8);
            w.Quit();
            w = new World(w.Prefs).Boot();
            // Only mine 1 finds anything; a load hides the miners of the upper mines.
            var mines = w.GM.mFloorM.Select(m => m.GetComponent<FloorInfo>()).ToArray();
            foreach (var fi in mines) for (int i = 0; i < fi._mnrPcnt.Length; i++) fi._mnrPcnt[i] = fi == mines[0] ? 10000 : 0;
            // The pooled objects show finds. None becomes active while mine 1's miners are hidden,
            // even though each dig there is certain.
            var effects = w.GM._mnrEffPooler.pooledObjects;
            Assert.False(mines[0]._minerSpawn.activeSelf);
            w.Wait(3);
            Assert.DoesNotContain(effects, o => o.activeSelf);

            // Scrolling to the bottom and back to the top brings mine 1 into view. That shows its
            // miners, and their finds start showing effects.
            w.Tap("BottomBtn");
            w.Tap("TopBtn");
            Assert.True(mines[0]._minerSpawn.activeSelf);
            w.Wait(3);
            Assert.Contains(effects, o => o.activeSelf);
        }

        [Fact]
        public void MagicMinesMultiplyAndSiscoFindsTheGoblins()
        {
            var w = Floors(13);
            // Mine 10 is labelled with a x100 multiplier, and mine 9 is not a magic mine.
            Assert.Equal("x100", w.Label("Mine10/_mnrText"));
            Assert.False(w.Find<FloorInfo>("Mine9").mgChk);
            Sure(w, 9); Sure(w, 10);
            var m = Stock(w);
            int before = m.Sum();
            // One dig on mine 9 adds 1 to the sum and one dig on mine 10 adds 100, so the sum
            // moves to before+1 and then to before+101.
            w.Find<FloorInfo>("Mine9").SendMessage("MineralGet");
            Assert.Equal(before + 1, m.Sum());
            w.Find<FloorInfo>("Mine10").SendMessage("MineralGet");
            Assert.Equal(before + 101, m.Sum());
            // Setting sCraftLev[9] to 2 and reapplying the characters doubles mine 10 to x200. The
            // next dig adds 200, which brings the sum to before+301.
            w.GM.sCraftLev[9] = 2;
            w.GM._CharsManager.CharsActive();
            w.Find<FloorInfo>("Mine10").SendMessage("MineralGet");
            Assert.Equal(before + 301, m.Sum());
            Assert.Equal("x200", w.Label("Mine10/_mnrText"));

            // Setting sCraftLev[7] to 1 brings in the goblin-finding helper. After 121 s, three
            // mines have goblins, at least two _goblinSpawn slots are positive, and effect 3 is
            // showing.
            w.GM.sCraftLev[7] = 1;
            w.GM._CharsManager.CharsActive();
            w.Wait(121);
            var goblins = w.GM.mFloorM.Select(f => f.GetComponent<FloorInfo>()).Where(f => f._goblin.activeSelf).ToArray();
            Assert.Equal(3, goblins.Length);
            Assert.True(w.GM._CharsManager._goblinSpawn.Count(s => s > 0) >= 2);
            Assert.True(w.GM._CharsManager.charsEff[3].activeInHierarchy);
            // Sisco scrolls the view to a goblin's mine.
            var found = w.GM.mFloorM[w.GM._CharsManager._goblinSpawn.First(s => s > 0)];
            // If the goblin's mine is already in view, the test scrolls away first, so that only
            // the Helper8 tap can bring it back into view.
            if (UIPanel.InView(found)) { w.Tap("BottomBtn"); w.Wait(0.2f); }
            Assert.False(UIPanel.InView(found));
            w.Tap("Helper8");
            Assert.True(UIPanel.InView(found));
            // Tapping all three goblins sets record 15 to 3. Two seconds later every spawn slot is
            // 0 and effect 3 is off.
            foreach (var g in goblins) Assert.True(w.Tap(g.name + "/Goblin"));
            Assert.Equal(3, w.GM.archiveData[15]);
            w.Wait(2);
            Assert.All(w.GM._CharsManager._goblinSpawn, s => Assert.Equal(0, s));
            Assert.False(w.GM._CharsManager.charsEff[3].activeInHierarchy);
        }
    }
}
