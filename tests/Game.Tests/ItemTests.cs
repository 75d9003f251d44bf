/*
 * Drives the item menus: random draws paid with keys, mana stones or cash, the result popup and
 * its share button, enhancing owned items, crafting recipes with minerals or cash, and the special
 * crafts that add helpers and bonuses. Minerals are set directly through Mnr, and many facts check
 * the exact stones, cash and minerals that a tap takes.
 */
using EngineHost;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ItemTests
    {
        /// <summary>
        /// Returns the userMineral array of the Minerals component on IM itself, so writing Mnr[0]
        /// or Mnr[1] changes the game's mineral counts.
        /// </summary>
        static int[] Mnr { get { return GameObject.Find("IM").GetComponent<Minerals>().userMineral; } }

        [Fact]
        public void AGoldKeyDrawShowsThePopupSharesAndTheBoardEnhances()
        {
            var w = new World().Boot();
            var gm = w.GM;
            GameData.AddRandomCompKey(1);
            GameData.AddManaStone(10);
            w.Tap("ItemBtn");
            Assert.Equal("x1", w.Label("GetRandom/_needLableRight"));
            Assert.True(w.Tap("GetRandom/CompBtn"));
            Assert.Equal(0, GameData.randomCompKey);
            // t is the first slot the draw filled; the board numbers below are t + 1.
            int t = System.Array.FindIndex(gm.itemTypeID, id => id != 0);
            Assert.True(t >= 0);
            Assert.Equal("New Item!", w.Label("ItemPopUp/_popTitle"));
            Assert.Equal(gm.TierName(gm.itemTypeTier[t]) + gm.ItemName(gm.itemTypeTier[t], t), w.Label("ItemPopUp/_itemName"));
            w.Wait(2.1f);
            Assert.True(w.Tap("ItemPopUp/_btn01"));
            w.Wait(0.1f);
            // The share text is captured in UM_ShareUtility.Shared.
            Assert.Contains(UM_ShareUtility.Shared, s => s.Contains("Look what I got!"));
            w.Tap("ItemPopUp/_btn02");
            Assert.False(gm._ItemPopUp.gameObject.activeSelf);

            w.Tap("ItemBtn");
            // Only the board of the drawn item exists, and there are no recipe boards.
            for (int i = 1; i <= 5; i++) Assert.Equal(i == t + 1, Program.Find("ItemBoard" + i) != null);
            Assert.Null(Program.Find("RecipeBoard1"));
            float stat = gm.wStat[t];
            Assert.True(w.Tap("ItemBoard" + (t + 1)));
            // Enhancing takes all 10 stones, raises the level to 1 and the stat by 10%. The next
            // level asks 15, so a second tap is refused.
            Assert.Equal(0, GameData.manaStoneCurrent);
            Assert.Equal(1, gm.itemTypeLev[t]);
            Assert.Equal(stat * 1.1f, gm.wStat[t], 4);
            Assert.Equal("15", w.Label("ItemBoard" + (t + 1) + "/_mnr02"));
            Assert.Equal("Lv. 1", w.Label("ItemBoard" + (t + 1) + "/_levText"));
            Assert.False(w.Tap("ItemBoard" + (t + 1)));
            Assert.Empty(w.Errors);
        }

        [Fact]
        public void RecipesAreDrawnWithAKeyOrRisingManaStonesAndCraftedWithMineralsOrCash()
        {
            var w = new World().Boot();
            var gm = w.GM;
            w.Tap("ItemBtn");
            // At boot, neither draw can be paid for.
            Assert.False(w.Tap("GetRandom/RecipeBtn"));
            Assert.False(w.Tap("GetRandom/CompBtn"));

            GameData.AddManaStone(30);
            w.Tap("ItemBtn");
            Assert.True(w.Tap("GetRandom/RecipeBtn"));
            // A stone draw takes 10 of the 30 stones and raises getRcpCostX to 1.
            Assert.Equal(20, GameData.manaStoneCurrent);
            Assert.Equal(1, gm.getRcpCostX);
            Assert.Equal(1, gm.questPrs[5]);
            GameData.AddRandomRecipeKey(1);
            w.Tap("ItemBtn");
            Assert.True(w.Tap("GetRandom/RecipeBtn"));
            // A key draw uses the key instead of stones, yet it still raises the cost multiplier,
            // here to 2.
            Assert.Equal(0, GameData.randomRecipeKey);
            Assert.True(GameData.manaStoneCurrent >= 20);
            Assert.Equal(2, gm.getRcpCostX);
            Assert.Equal(2, gm.archiveData[6]);

            // Tier-1 knife and ear recipes: crafted with stone and bronze, or with cash. A third mineral
            // in the knife's row is neither shown nor charged.
            var im = GameObject.Find("IM").GetComponent<IM>();
            // Item_CraftList[11] is read, given 300 IRON and stored back, so the test can show
            // that a third mineral is ignored.
            var knife = im.Item_CraftList[11];
            knife.IRON = 300;
            im.Item_CraftList[11] = knife;
            // Emptying the recipe slots lets the two AddItem calls fill slots 1 and 2.
            System.Array.Clear(gm.recipeTypeID); System.Array.Clear(gm.recipeTypeTier);
            gm.AddItem(0, 11);
            gm.AddItem(0, 12);
            Mnr[0] = 150; Mnr[1] = 200;
            w.Tap("ItemBtn");
            Assert.Equal("100", w.Label("RecipeBoard1/_mnr01"));
            Assert.Equal("200", w.Label("RecipeBoard1/_mnr02"));
            Assert.True(w.Tap("RecipeBoard1"));
            // The knife costs 100 stone and 200 bronze: 150 - 100 = 50 and 200 - 200 = 0, and no
            // iron is taken.
            Assert.Equal(new[] { 50, 0 }, new[] { Mnr[0], Mnr[1] });
            Assert.Equal(11, gm.itemTypeID[0]);
            Assert.Equal(0, gm.recipeTypeID[0]);
            Assert.Equal("Crafted!", w.Label("ItemPopUp/_popTitle"));
            Assert.Equal(0.2f, gm.wAtk[0], 4);

            GameData.AddCash(60);
            gm.UIRefresh();
            w.Tap("ItemBtn");
            Assert.False(w.Tap("RecipeBoard2"));
            // The minerals are gone, so board 2 can be bought only with cash, through the confirm
            // window.
            Assert.True(w.Tap("RecipeBoard2", "BuyByCash"));
            Assert.Equal("Ear Stud", w.Label("CashWindow/_nameLabel"));
            w.Tap("YesBtn");
            // The ear stud costs 50 of the 60 cash.
            Assert.Equal(10, GameData.cashCurrent);
            Assert.Equal(12, gm.itemTypeID[1]);
            Assert.Equal(gm.wStat[1], gm.wCriTotal);
            Assert.Equal(2, gm.archiveData[8]);
            Assert.Empty(w.Errors);
        }

        [Fact]
        public void ABetterFindReplacesTheSlotARepeatPaysItsRegetReward()
        {
            var w = new World().Boot();
            var gm = w.GM;
            var atk = gm.userAttack;
            gm.AddItem(1, 11);
            Assert.Equal(11, gm.itemTypeID[0]);
            Assert.True(gm.userAttack > atk);
            Assert.False(gm.compReGetTextObj.activeSelf);
            // A tier-2 find replaces the tier-1 item in the slot.
            gm.AddItem(1, 21);
            Assert.Equal(new[] { 21, 2 }, new[] { gm.itemTypeID[0], gm.itemTypeTier[0] });
            gm.AddItem(1, 11);
            Assert.Equal(21, gm.itemTypeID[0]);
            // Finding the tier-1 item again keeps the tier-2 one and pays 5 stones.
            Assert.Equal(5, GameData.manaStoneCurrent);
            Assert.True(gm.compReGetTextObj.activeSelf);
            // A recipe no better than the owned item is a repeat too.
            gm.AddItem(0, 21);
            Assert.Equal(0, gm.recipeTypeID[0]);
            // The repeated recipe pays 10 more stones, taking the count from 5 to 15.
            Assert.Equal(15, GameData.manaStoneCurrent);
            Assert.True(gm.reGetTextObj.activeSelf);
            gm._ItemPopUp.gameObject.SetActive(false);
            Assert.False(gm.reGetTextObj.activeSelf || gm.compReGetTextObj.activeSelf);

            // Totals: crit damage from the weapon, crit from the ear, defence to soldiers, life steal from the eye.
            gm.AddItem(1, 32); gm.AddItem(1, 33); gm.AddItem(1, 34);
            Assert.Equal((0.1f * 2 + 0.02f) * 1, gm.wCriDamTotal, 4);
            Assert.Equal(0.02f * 2 + 0.03f, gm.wCriTotal, 4);
            Assert.Equal((0.1f * 3 + 0.03f) * 100, gm.sDEF[0], 3);
            Assert.Equal(0.01f * 3 + 0.03f, gm.wLifeStealTotal, 4);

            // A random item for cash: refused short of the price, else through the confirm window.
            GameData.AddCash(99);
            w.Tap("ItemBtn");
            Assert.False(w.Tap("GetRandom/CompBtn"));
            GameData.AddCash(1);
            w.Tap("ItemBtn");
            Assert.True(w.Tap("GetRandom/CompBtn"));
            // Cash is taken only when YES is tapped, not when the draw is chosen.
            Assert.Equal(100, GameData.cashCurrent);
            w.Tap("YesBtn");
            Assert.Equal(0, GameData.cashCurrent);
            Assert.Equal(1, gm.archiveData[7]);
            Assert.True(gm._ItemPopUp.gameObject.activeSelf);
        }

        [Fact]
        public void SpecialCraftsBringHelpersThatTakeEffect()
        {
            var w = new World().Boot();
            var gm = w.GM;
            var chars = w.Find<CharsManager>("Chars");
            w.Tap("CraftBtn");
            Assert.False(w.Tap("SCraftBoard5"));
            Assert.False(w.Tap("SCraftBoard1", "BuyActive"));

            Mnr[1] = 500;
            GameData.AddManaStone(400);
            w.Tap("CraftBtn");
            Assert.True(w.Tap("SCraftBoard5"));
            // Craft five takes all 500 of mineral 1 and shows its helper, charsObj[0].
            Assert.Equal(0, Mnr[1]);
            Assert.Equal(1, gm.sCraftLev[4]);
            Assert.True(chars.charsObj[0].activeSelf);
            Assert.Equal("LV. 1/5", w.Label("SCraftBoard5/_levLabel"));
            Assert.False(w.Tap("SCraftBoard5"));
            Assert.True(w.Tap("SCraftBoard10"));
            // Craft ten takes 300 of the 400 stones.
            Assert.Equal(100, GameData.manaStoneCurrent);
            Assert.Equal(150f, gm.magicMineGetX);
            Assert.True(w.Tap("SCraftBoard8"));
            Assert.True(chars.charsObj[3].activeSelf);

            // Cash crafts 105..110 go through the confirm window.
            GameData.AddCash(550);
            w.Tap("CraftBtn");
            Assert.True(w.Tap("SCraftBoard6", "BuyActive"));
            w.Tap("YesBtn");
            Assert.Equal(1.1f, gm.comboX, 4);
            w.Tap("CraftBtn");
            w.Tap("SCraftBoard7", "BuyActive");
            w.Tap("YesBtn");
            Assert.Equal(6.6f, gm.comboTime, 4);
            w.Tap("CraftBtn");
            w.Tap("SCraftBoard9", "BuyActive");
            w.Tap("YesBtn");
            // Together, the three cash crafts spend all 550 cash.
            Assert.Equal(0, GameData.cashCurrent);
            Assert.Equal(0.0075f, w.GM._autoRewObj.GetComponent<AutoRewManager>().autoGoldX, 5);
            Assert.True(chars.charsObj[1].activeSelf && chars.charsObj[2].activeSelf && chars.charsObj[4].activeSelf);

            // A weapon skin changes the thrown sprite and adds its attack.
            var atk = (double)gm.userAttack;
            Mnr[0] = 300;
            w.Tap("CraftBtn");
            Assert.True(w.Tap("SCraftBoard1"));
            Assert.Equal("skin01", gm.attackSpr());
            // The skin adds 10% attack, checked to 3 decimals.
            Assert.Equal(atk * 1.1, (double)gm.userAttack, 3);

            // The fireball helper: about one throw in ten also throws a fireball.
            for (int i = 0; i < 100 && !chars.charsEff[0].activeSelf; i++) { w.Tap("Floor1"); w.Wait(0.1f); }
            Assert.True(chars.charsEff[0].activeSelf);
            Assert.Empty(w.Errors);
        }
    }
}
