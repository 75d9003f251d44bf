/*
 * Takes soldier 1 through hiring, combat, levelling, bulk buys, evolution, retirement and skill
 * rerolls, tapping its board with gold and cash added directly. Costs and stats are checked
 * against closed forms: level l costs 50 * 1.07^l gold, summed by Paid. Near compares a BigNumber
 * to a double by ratio. Until polls the world in 0.1 s steps, so the times it returns are accurate
 * to about one step.
 */
using System;
using System.Collections.Generic;
using EngineHost;
using Host;
using Xunit;

namespace Game.Tests
{
    public class SoldierTests
    {
        /// <summary>
        /// A relative check: actual/expected must round to 1 at the given decimal places, so it
        /// works the same for values near 50 and near 1e63.
        /// </summary>
        internal static void Near(double expected, BigNumber actual, int digits = 9) { Assert.Equal(1, (double)actual / expected, digits); }

        /// <summary>Gold for soldier 1's levels from..to-1 at 50 * 1.07^level each.</summary>
        static double Paid(int from, int to)
        {
            double paid = 0;
            // Example: Paid(5, 15) sums 50 * 1.07^5 through 50 * 1.07^14, the ten levels that a
            // Buy10 from level 5 pays for.
            for (int l = from; l < to; l++) paid += 50 * Math.Pow(1.07, l);
            return paid;
        }

        /// <summary>Game seconds until the condition holds (fails past max).</summary>
        internal static float Until(World w, Func<bool> done, float max)
        {
            float t = 0;
            // The loop stops at max even if done() is still false, and the assert then fails the
            // test.
            for (; !done() && t < max; t += 0.1f) w.Wait(0.1f);
            Assert.True(done());
            // t counts whole 0.1 s steps, so it can run up to one step past the real moment, plus
            // float drift.
            return t;
        }

        /// <summary>Hires soldier 1; its popup closes the windows, so the player closes it and opens window 3 again.</summary>
        static void Hire(World w)
        {
            w.Tap("SoldierBtn");
            // Hire asserts that the hire succeeds, so callers must add gold first.
            Assert.True(w.Tap("SoldierBoard1"));
            w.Wait(1);
            w.Tap("SoldierPopUp");
            w.Tap("SoldierBtn");
        }

        [Fact]
        public void AHiredSoldierWalksFightsTakesTheNextFloorDiesAndRespawns()
        {
            var w = new World().Boot();
            var gm = w.GM;
            w.Tap("SoldierBtn");
            // With no gold the hire is refused; 50 gold is exactly the first level's price, so the
            // HUD then reads 0.
            Assert.False(w.Tap("SoldierBoard1"));
            GameData.AddGold(50);
            gm.UIRefresh();
            w.Wait(0.1f);
            Assert.True(w.Tap("SoldierBoard1"));
            Assert.Equal(1, gm.soldierLevList[0]);
            Assert.Equal("0", w.Label("HUD/Gold"));
            Assert.Equal("Swordsman", w.Label("SoldierPopUp/NameLable"));
            // The hire popup has closed SoldierWindow.
            Assert.Null(Program.Find("SoldierWindow"));

            var s = w.Find<SoldierScript>("Soldier1");
            var enemy = gm.dFloorM[0].GetComponent<DungeonButton>().enemyObj[0].GetComponent<Enemy>();
            // Within 6 s the soldier meets the first floor's enemy, and both lose HP.
            Until(w, () => s._sHP < gm.sHPMax[0], 6);
            Assert.True(enemy._mHP < enemy._mHPMax);
            Assert.True(s._hpBar.activeSelf);
            float x = s.transform.localPosition.x;
            w.Wait(0.2f);
            // In 0.2 s the soldier moves more than 20 units toward negative x.
            Assert.True(s.transform.localPosition.x < x - 20);

            // Past x 400 of the last floor it builds the next one and walks there.
            Until(w, () => s._floorNum == 2, 15);
            Assert.Equal(2, GameData.floorCnt);
            Until(w, () => s._sdieChk, 20);
            // The soldier returns within one second after its respawn time sRT[0], at full HP and
            // left of x -400.
            Assert.InRange(Until(w, () => !s._sdieChk, 8), gm.sRT[0], gm.sRT[0] + 1);
            Assert.Equal(gm.sHPMax[0], s._sHP);
            Assert.True(s.transform.localPosition.x < -400);

            // A hit that leaves as much HP as it took is survived (one in twenty is a crit of double damage).
            bool hit = false;
            // With 20 HP, a hit of 10 leaves 10, but a crit of 20 kills. Three tries that all crit
            // happen about 1 time in 20^3 = 8000.
            for (int i = 0; i < 3 && !hit; i++)
            {
                // Each try first waits out any death from the previous try.
                Until(w, () => !s._sdieChk, 8);
                s._sHP = 20;
                s.SendMessage("Damaged", (BigNumber)10);
                hit = s._sHP > 0;
            }
            Assert.False(s._sdieChk);
            Assert.Empty(w.Errors);
        }

        [Fact]
        public void LevelsSetStatsAndPricesBulkBuysPayEachLevelLevel1000EvolvesAndRetiringLasts()
        {
            var w = new World().Boot();
            var gm = w.GM;
            GameData.AddGold(1e6);
            gm.UIRefresh();
            Hire(w);
            // Buy10 is refused before quick presses bring out the bulk buttons.
            Assert.False(w.Tap("SoldierBoard1", "Buy10"));
            for (int i = 0; i < 4; i++) w.Tap("SoldierBoard1");
            // Hire plus four taps is level 5. The checks here and below fit a factor of 1 + 0.1 *
            // (level - 1), which is 1.4 here, and the next level costs 50 * 1.07^5.
            Near(3 * 1.4, gm.sATK[0]);
            Near(30 * 1.4, gm.sHPMax[0]);
            Near(50 * Math.Pow(1.07, 5), gm.sCOST[0]);
            Assert.Equal("Lv. 5", w.Label("SoldierBoard1/_levText"));

            BigNumber gold = GameData.goldCurrent;
            Assert.True(w.Tap("SoldierBoard1", "Buy10"));
            Assert.Equal(15, gm.soldierLevList[0]);
            // Buy10 from level 5 reaches 15 and pays exactly Paid(5, 15).
            Near(Paid(5, 15), gold - GameData.goldCurrent);

            // Bulk buys stop at level 1000 and pay only the levels gained; the next single buy evolves
            // and clears the skill slots.
            GameData.AddGold(1e35);
            gm.UIRefresh();
            // From 15, nine Buy100 reach 915 and eight Buy10 reach 995. The last Buy10 stops at
            // 1000 and pays only for levels 995 to 999.
            for (int i = 0; i < 9; i++) w.Tap("SoldierBoard1", "Buy100");
            for (int i = 0; i < 8; i++) w.Tap("SoldierBoard1", "Buy10");
            gold = GameData.goldCurrent;
            w.Tap("SoldierBoard1", "Buy10");
            Assert.Equal(1000, gm.soldierLevList[0]);
            Near(Paid(995, 1000), gold - GameData.goldCurrent);
            Assert.Equal(5, gm.sSkillCnt[0]);
            Assert.Equal("Evolve", w.Label("SoldierBoard1/_btnText"));
            // Evolving resets the board to level 1 and clears the skills. Attack becomes 3 * 101 *
            // 2.
            w.Tap("SoldierBoard1");
            Assert.Equal(1, gm.sEvolutionList[0]);
            Assert.Equal("Lv. 1", w.Label("SoldierBoard1/_levText"));
            Assert.Equal(0, gm.sSkillCnt[0] + gm.sSkillTier01[0] + gm.sSkillTier05[0]);
            Near(3 * 101 * 2, gm.sATK[0]);

            w.Tap("SoldierInfo/RetireBtn");
            Assert.Equal("Return", w.Label("SoldierInfo/_retireText"));
            w.Quit();
            w = new World(w.Prefs).Boot();
            Assert.Null(Program.Find("Soldier1"));
            // After the reload, Soldier1 is absent and the stored level reads 1001.
            Assert.Equal(1001, w.GM.soldierLevList[0]);
            w.Tap("SoldierBtn");
            w.Tap("SoldierBoard1", "InfoAct");
            w.Tap("SoldierInfo/RetireBtn");
            Assert.NotNull(Program.Find("Soldier1"));

            // The x100 buy stops at level 2000 the same way; quick presses bring out the bulk buttons.
            GameData.AddGold(1e63);
            w.GM.UIRefresh();
            w.Wait(0.1f);
            // Four quick taps level up and bring out the bulk buttons again.
            for (int i = 0; i < 4; i++) w.Tap("SoldierBoard1");
            for (int i = 0; i < 9; i++) w.Tap("SoldierBoard1", "Buy100");
            // The start level is read back rather than computed, so the last Buy100 is priced from
            // wherever the earlier buys stopped.
            int from = w.GM.soldierLevList[0];
            gold = GameData.goldCurrent;
            Assert.True(w.Tap("SoldierBoard1", "Buy100"));
            Assert.Equal(2000, w.GM.soldierLevList[0]);
            Near(Paid(from, 2000), gold - GameData.goldCurrent);
        }

        [Fact]
        public void SlotsOpenAtTheirLevelAndRerollsForCashChangeSkillsAndStats()
        {
            var w = new World().Boot();
            var gm = w.GM;
            GameData.AddGold(1e4);
            gm.UIRefresh();
            Hire(w);
            // Hire plus eight taps is level 9, with no skill; the ninth tap reaches level 10 and
            // fills slot 1 with a tier-1 skill.
            for (int i = 0; i < 8; i++) w.Tap("SoldierBoard1");
            Assert.Equal(0, gm.sSkillCnt[0]);
            w.Tap("SoldierBoard1");
            Assert.Equal(1, gm.sSkillCnt[0]);
            Assert.NotEqual(0, gm.sSkillTier01[0]);
            Assert.Equal(0, gm.sSkillTier02[0]);
            Assert.Equal("LV.50", w.Label("SoldierInfo/_levText1"));
            // With no cash, the reroll is refused.
            Assert.False(w.Tap("SoldierInfo/_btn"));

            // 1050 cash pays for ten rerolls at 100 each and leaves 50; an eleventh is then
            // refused.
            GameData.AddCash(1050);
            gm.UIRefresh();
            var seen = new HashSet<int>();
            for (int i = 0; i < 10; i++)
            {
                w.Tap("SoldierBoard1", "InfoAct");
                Assert.True(w.Tap("SoldierInfo/_btn"));
                seen.Add(gm.sSkillTier01[0]);
            }
            Assert.Equal(50, GameData.cashCurrent);
            // Ten rerolls must produce more than one skill id.
            Assert.True(seen.Count > 1);
            Assert.False(w.Tap("SoldierInfo/_btn"));

            int id = gm.sSkillTier01[0];
            float v = gm._SoldierSkillData.SoldierSkillList[id].tier1;
            // At level 10 the factor is 1.9. The tier-1 bonus v applies only where the skill id
            // matches: 1 or 7 raise attack, 2 or 8 raise HP, and 5 cuts the 5 s respawn time.
            Near(3 * 1.9 * (id == 1 || id == 7 ? 1 + v : 1), gm.sATK[0], 6);
            Near(30 * 1.9 * (id == 2 || id == 8 ? 1 + v : 1), gm.sHPMax[0], 6);
            Assert.Equal(5 * (id == 5 ? 1 - v : 1), gm.sRT[0], 4);
            Assert.Equal(gm.SSkillName(id) + "\n+" + (v * 100).ToString("N0") + "%", w.Label("SoldierInfo/_contText0"));
        }
    }
}
