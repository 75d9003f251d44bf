/*
 * Buys hero upgrades through the hero boards the way a player would and checks levels, costs and
 * stats, then runs the skills through use, cooldown and the shop reset. Paid recomputes the
 * expected gold cost curve, Strong takes the attack board to level 116 with 10M gold, and Near,
 * imported from SoldierTests, compares values with a tolerance.
 */
using System;
using EngineHost;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.SoldierTests;

namespace Game.Tests
{
    public class HeroTests
    {
        /// <summary>
        /// Sums the cost of levels from through to - 1, each priced at cost * 1.07^l below level
        /// 100 and cost * 1.08^l from level 100 on; Paid(6, 116, 10) prices levels 6 to 115.
        /// </summary>
        static double Paid(int from, int to, double cost)
        {
            double sum = 0;
            for (int l = from; l < to; l++) sum += cost * Math.Pow(l < 100 ? 1.07 : 1.08, l);
            return sum;
        }

        /// <summary>Attack level 116 (580 damage) for 10M gold, bought like a player.</summary>
        static GM Strong(World w)
        {
            GameData.AddGold(1e7);
            w.GM.UIRefresh();
            w.Tap("HeroBtn");
            // Five single buys take the board from level 1 to 6, and Buy10 plus Buy100 add 110
            // more, for 116.
            for (int i = 0; i < 5; i++) w.Tap("CharBoard1");
            BigNumber gold = GameData.goldCurrent;
            Assert.True(w.Tap("CharBoard1", "Buy10"));
            Assert.True(w.Tap("CharBoard1", "Buy100"));
            Near(Paid(6, 116, 10), gold - GameData.goldCurrent);
            return w.GM;
        }

        [Fact]
        public void HeroBoardsRaiseAttackAndMinersForGoldAndResearchAndSubStorageForCash()
        {
            var w = new World().Boot();
            var gm = w.GM;
            w.Tap("HeroBtn");
            // Nothing can be bought at boot, before any gold is added.
            Assert.False(w.Tap("CharBoard1"));
            Assert.False(w.Tap("CharBoard2"));
            Assert.False(w.Tap("CharBoard5"));
            Assert.Equal("Unlocks at 3F", w.Label("CharBoard5/_conText"));
            Strong(w);
            Assert.Equal(116, gm._Menu_Char.menuLevList[0]);
            Assert.Equal("Damage per throw\n: 580", w.Label("CharBoard1/_conText"));
            // The next level's price follows the curve: 10 * 1.08^116.
            Near(10 * Math.Pow(1.08, 116), gm.charCost[0]);
            Assert.True(w.Tap("CharBoard3"));
            Assert.Equal(2, gm.userMiner);
            Near(200 * 1.07 * 1.07, gm.charCost[2]);

            GameData.AddCash(200);
            gm.UIRefresh();
            w.Wait(0.1f);
            Assert.True(w.Tap("CharBoard2"));
            Assert.Equal("Research", w.Label("CashWindow/_nameLabel"));
            w.Tap("YesBtn");
            // Research costs 10 cash (200 to 190) and lifts attack by 10% to 580 * 1.1; the next
            // level costs 20.
            Assert.Equal(190, GameData.cashCurrent);
            Near(580 * 1.1, gm.userAttack, 6);
            Assert.Equal("Bonus attack\n: 10%(+10%)", w.Label("CharBoard2/_conText"));
            Assert.Equal("20", w.Label("CharBoard2/_worth"));
            w.Tap("CharBoard9");
            w.Tap("YesBtn");
            // Board 9 takes 100 cash and raises storage to 6000, and it cannot be bought a second
            // time.
            Assert.Equal(90, GameData.cashCurrent);
            Assert.Equal(6000, gm.userStorage);
            Assert.Equal("Storage Capacity\n: 6,000", w.Label("CharBoard4/_conText"));
            Assert.False(w.Tap("CharBoard9"));
        }

        [Fact]
        public void SkillsUnlockByFloorRunWithTheirEffectsCoolDownAndTheShopResetEndsCooling()
        {
            var w = new World().Boot();
            var gm = Strong(w);
            for (int f = 1; f < 3; f++)
                for (int i = 0; i < 20 && GameData.floorCnt == f; i++) { w.Tap("Floor" + f); w.Wait(0.5f); }
            Assert.NotNull(Program.Find("Skill1"));
            Assert.Null(Program.Find("Skill2"));
            w.Tap("HeroBtn");
            Assert.True(w.Tap("CharBoard5"));
            Assert.Equal(2.1f, gm.userSkillA[0], 5);
            Near(100 * 1.07 * 1.07, gm.charCost[4]);
            // Setting the floor to 15 and refreshing the SkillManager unlocks all four skills for
            // the taps below.
            gm._tempFloor = 15;
            w.Find<SkillManager>("SkillManager").SkillManagerUpdate();

            // Throws hit 2.1x and kills pay 2x (a chest in the way opens first); hired soldier 1 walks at 1.5x.
            foreach (var s in new[] { "Skill1", "Skill2", "Skill3", "Skill4" }) Assert.True(w.Tap(s));
            var enemy = gm.dFloorM[2].GetComponent<DungeonButton>().enemyObj[0].GetComponent<Enemy>();
            BigNumber gold = GameData.goldCurrent;
            for (int i = 0; i < 3 && enemy._mHP == enemy._mHPMax; i++) { w.Tap("Floor3"); w.Wait(1.5f); }
            Near((double)gm.userAttack * 2.1 * (100f / 105f), enemy._mHPMax - enemy._mHP, 6);
            Near((double)enemy._mGold * 2, GameData.goldCurrent - gold);
            GameData.AddCash(1000);
            gm.UIRefresh();
            w.Tap("SoldierBtn");
            w.Tap("SoldierBoard1");
            w.Wait(0.1f);
            // 0.375 is 1.5 x 0.25, checked to 5 decimals.
            Assert.Equal(0.375f, w.Find<Rigidbody>("Soldier1").velocity.x, 5);

            w.Wait(30);
            Assert.Equal(new bool[4], gm.skillActiveChk);
            Assert.Equal(new bool[4], gm.coolChk);
            // 30 s after use, the cooldown timer shows 04:5x.
            Assert.StartsWith("04:5", w.Label("Skill1/_skillText"));
            Assert.False(w.Tap("Skill1"));
            w.Tap("ShopBtn");
            Assert.Equal("200", w.Label("Shop8/_worth"));
            w.Tap("Shop8");
            w.Tap("YesBtn");
            // The reset costs 200 cash and makes all four skills ready again.
            Assert.Equal(800, GameData.cashCurrent);
            Assert.Equal(new[] { true, true, true, true }, gm.coolChk);
            w.Wait(0.1f);
            Assert.False(w.Tap("Shop8"));

            Assert.True(w.Tap("Skill1"));
            // The cooldown ends between 329 and 331 s after the tap.
            w.Wait(329);
            Assert.False(gm.coolChk[0]);
            w.Wait(2);
            Assert.True(gm.coolChk[0]);
            Assert.True(w.Tap("Skill1"));
            Assert.Empty(w.Errors);
        }
    }
}
