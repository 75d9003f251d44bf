/*
 * Plays combat through taps and waits in a booted World: throws kill a floor's enemy, coins pay
 * its gold, the next throw builds a floor, and the enemy returns and heals. Further facts cover
 * boss mana stones, the fireball helper, the combo, scrolling the floor list, mines and the floor
 * limit. The helpers reach floors by 1-based number through gm.dFloorM, and Build adds floors one
 * floorMaker message at a time.
 */
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CombatTests
    {
        /// <summary>
        /// Floor numbers are 1-based, so floor n is dFloorM[n - 1], and only that floor's first
        /// enemy is taken.
        /// </summary>
        static Enemy EnemyOf(GM gm, int floor) { return gm.dFloorM[floor - 1].GetComponent<DungeonButton>().enemyObj[0].GetComponent<Enemy>(); }

        /// <summary>Floors up to n as the last gate would build them, without chests in the way.</summary>
        static GM Build(World w, int n)
        {
            var gm = w.GM;
            while (gm.dFloorM.Length < n) gm.SendMessage("floorMaker", gm.dFloorM.Length);
            foreach (var db in gm.dFloorM.Select(f => f.GetComponent<DungeonButton>())) { db.chest01.SetActive(false); db.chest02.SetActive(false); }
            w.Wait(0.2f);
            return gm;
        }

        /// <summary>
        /// Lists the 1-based numbers of the floors that UIPanel.InView reports, joined by spaces,
        /// for example "1 2 3 4 5" right after Build(w, 12).
        /// </summary>
        static string InView(GM gm) { return string.Join(" ", Enumerable.Range(1, gm.dFloorM.Length).Where(n => UIPanel.InView(gm.dFloorM[n - 1]))); }

        /// <summary>
        /// Reads the last active damage text in pool order, which the tests take as the latest hit.
        /// </summary>
        static string ShownDamage(GM gm) { return gm._damTextPooler.pooledObjects.Last(o => o.activeSelf).GetComponent<DamTextScript>()._text.text; }

        [Fact]
        public void ThrowsKillTheEnemyPayGoldBuildTheNextFloorAndTheEnemyComesBackAndHeals()
        {
            var w = new World().Boot();
            var gm = w.GM;
            var e = EnemyOf(gm, 1);
            for (int i = 0; i < 4; i++) { w.Tap("Floor1"); w.Wait(0.1f); }
            w.Wait(0.5f);
            Assert.Equal("-4", ShownDamage(gm));
            Assert.False(e._enemyObj.activeSelf);
            Assert.False(e.GetComponent<BoxCollider>().enabled);
            // Four taps use up the enemy's HP, and questPrs[6] counts the kill.
            Assert.Equal(1, gm.questPrs[6]);

            // Coins fly to the HUD gold icon, then the kill's gold is paid.
            var icon = gm._goldIcon.GetComponent<GoldIcon>();
            bool pulsed = false;
            // goldChk is read on each of 50 steps and the results are ORed, since the pulse may be
            // set only for a short while.
            for (int i = 0; i < 50; i++) { Loop.Step(); pulsed |= icon._goldAnim.GetBool("goldChk"); }
            Assert.True(pulsed);
            // Gold was 0 at boot, so after this one kill it equals the enemy's _mGold.
            Assert.Equal(e._mGold.ToString(), GameData.goldCurrent.ToString());
            Assert.Equal(e._mGold.ToString(), w.Label("HUD/Gold"));

            // The next throw passes the dead enemy and leaves the last floor's gate.
            w.Tap("Floor1");
            w.Wait(1f);
            Assert.Equal(2, gm.dFloorM.Length);
            Assert.Equal("B2", w.Label("HUD/Floor"));
            Assert.Equal("B2", w.Label("HUD/StageMsg"));
            // questPrs[3] counts the floors built.
            Assert.Equal(1, gm.questPrs[3]);

            w.Wait(gm.enemyRT);
            Assert.True(e._enemyObj.activeSelf);
            Assert.True(e._mHP == e._mHPMax);

            w.Tap("Floor1");
            w.Wait(0.4f);
            // Four throws killed the enemy from full HP, so one throw takes a quarter and leaves
            // the bar at 0.75, checked to 2 decimals.
            Assert.Equal(0.75f, e.m_hpGuageBar.fillAmount, 2);
            w.Wait(gm.mHealTime + 3f);
            Assert.True(e._mHP == e._mHPMax);
            Assert.Equal(1f, e.m_hpGuageBar.fillAmount);
            Assert.Empty(w.Errors);
        }

        [Fact]
        public void TheBossOfEveryFifthFloorPaysManaStonesOnlyOnItsFirstKill()
        {
            var w = new World().Boot();
            var gm = Build(w, 5);
            Assert.Equal("Floor_Dungeon", gm.dFloorM[3].GetComponent<DungeonButton>()._dgFloor.spriteName);
            Assert.Equal("Floor_Dungeon_Boss00", gm.dFloorM[4].GetComponent<DungeonButton>()._dgFloor.spriteName);
            var boss = EnemyOf(gm, 5);
            Assert.True(boss._bossChk && boss._bossUI.activeSelf);
            Assert.False(EnemyOf(gm, 4)._bossChk);

            // The attack is set so high that one throw kills the boss.
            gm.userAttack = 1000000;
            w.Tap("Floor5");
            w.Wait(1.2f);
            Assert.Equal(gm.EnemyId(5, 1), GameData.manaStoneCurrent);
            // mStoneChk[5] marks floor 5's boss as paid, so the second kill below adds gold but no
            // mana stones.
            Assert.Equal(1, gm.mStoneChk[5]);
            var gold = GameData.goldCurrent;

            w.Wait(gm.enemyRT);
            Assert.True(boss._bossUI.activeSelf);
            w.Tap("Floor5");
            w.Wait(1.2f);
            Assert.Equal(5, GameData.manaStoneCurrent);
            Assert.True(GameData.goldCurrent > gold);
        }

        [Fact]
        public void AFireballFollowsOnlyWithSpecialCraftFive()
        {
            var w = new World().Boot();
            var gm = w.GM;
            var fire = gm._CharsManager.charsEff[0];
            // Without special craft five, no number of taps shows the fireball.
            for (int i = 0; i < 100; i++) w.Tap("Floor1");
            Assert.False(fire.activeSelf);

            // sCraftLev[4] is the fifth craft. The fireball comes at random, so up to 200 taps are
            // allowed.
            gm.sCraftLev[4] = 1;
            for (int i = 0; i < 200 && !fire.activeSelf; i++) w.Tap("Floor1");
            Assert.True(fire.activeSelf);
            Assert.Contains(WeaponPoolerScript.currentW.pooledObjects, o => o.activeSelf && o.GetComponent<WeaponAttack>()._weaponSprite.spriteName == "fireBall_01");
        }

        [Fact]
        public void AFullComboGaugeStartsTheComboAndTheHeroSpeaks()
        {
            var w = new World().Boot();
            var gm = w.GM;
            var combo = w.Find<ComboScript>("Combo");
            // comboX is raised to comboMax for one tap and set back to 1 once the combo has
            // started.
            gm.comboX = gm.comboMax;
            w.Tap("Floor1");
            w.Wait(0.5f);
            gm.comboX = 1f;
            Assert.True(combo.comboChk && gm.barrierChk && combo._comboEff.activeSelf);
            Assert.Equal(gm._LngScr.LocalTextDataList(550), w.Label("Walpredo/_text"));
            // The hero throws by himself while the combo lasts.
            w.Wait(1f);
            Assert.Contains(WeaponPoolerScript.currentW.pooledObjects, o => o.activeSelf);

            w.Wait(gm.comboTime);
            Assert.False(combo.comboChk || gm.barrierChk);
            Assert.Equal(0f, gm.comboAmount);
        }

        [Fact]
        public void TopAndBottomButtonsAndTheCentreLockScrollTheFloorsIntoView()
        {
            var w = new World().Boot();
            var gm = Build(w, 12);
            Assert.Equal("1 2 3 4 5", InView(gm));
            w.Tap("BottomBtn");
            Assert.Equal("8 9 10 11 12", InView(gm));
            w.Tap("TopBtn");
            Assert.Equal("1 2 3 4 5", InView(gm));
            w.Wait(0.2f);

            // Locked, the buttons hide and the view follows the newest floors.
            w.Tap("CenterLock");
            Assert.Null(Host.Program.Find("TopBot"));
            Assert.Equal("8 9 10 11 12", InView(gm));
            // Sending 12 adds floor 13, and the locked view moves down one floor to keep the
            // newest five in sight.
            gm.SendMessage("floorMaker", 12);
            Assert.Equal("9 10 11 12 13", InView(gm));
            w.Tap("CenterLock");
            Assert.True(w.Tap("TopBtn"));
            Assert.Equal("1 2 3 4 5", InView(gm));
        }

        [Fact]
        public void OnlyTheLastFloorBuildsUpToTheLimitAndOldFloorsTurnIntoMines()
        {
            var w = new World().Boot();
            var gm = Build(w, 3);
            Assert.Empty(gm.mFloorM);
            // Floor 2 is not the last floor, so its gate builds nothing, and the count is still 3
            // below.
            gm.dFloorM[1].SendMessage("sendGM");
            // Weapons that hit and are thrown again at once on another floor never left the last gate.
            gm.userAttack = 0;
            gm.comboX = 0;
            for (int i = 0; i < 40; i++) w.Tap("Floor" + (1 + i % 3));
            w.Wait(1f);
            Assert.Equal(3, gm.dFloorM.Length);

            w.Tap("CenterLock");
            Assert.True(gm.followingChk && !gm._scrollDrag.enabled);
            Assert.True(gm.dFloorM[1].GetComponent<DungeonButton>()._centerObj.activeSelf);

            // Floor 3 is now the last floor, so its message builds floor 4.
            gm.dFloorM[2].SendMessage("sendGM");
            w.Wait(0.1f);
            Assert.Equal(4, gm.dFloorM.Length);
            Assert.Equal(1, gm.questPrs[3]);
            Assert.Equal("B4", w.Label("HUD/StageMsg"));
            Assert.True(gm._floorEffObj.activeSelf);
            // Floor 1 is now a mine at the same height, and its enemy is gone.
            Assert.Equal("Mine1", gm.mFloorM[0].name);
            Assert.Equal(gm.dFloorM[0].transform.localPosition, gm.mFloorM[0].transform.localPosition);
            Assert.False(EnemyOf(gm, 1).gameObject.activeSelf);
            // The view follows the newest floors.
            Assert.True(gm.dFloorM[2].GetComponent<DungeonButton>()._centerObj.activeSelf);
            Assert.False(gm.dFloorM[1].GetComponent<DungeonButton>()._centerObj.activeSelf);

            // With floorLimit set to 4, the last gate builds nothing; the limit is then raised
            // again for the soldier part.
            gm.floorLimit = 4;
            gm.dFloorM[3].SendMessage("sendGM");
            Assert.Equal(4, gm.dFloorM.Length);
            gm.floorLimit = 1000;

            // A strong soldier walks down the battle floors and builds the next one too.
            GameData.AddGold(100);
            gm.UIRefresh();
            w.Tap("SoldierBtn");
            // The first soldier's evolution is set to 20, and the loop waits up to 60 s for it to
            // build floor 5.
            gm.sEvolutionList[0] = 20;
            w.Tap("SoldierBoard1");
            for (int i = 0; i < 60 && gm.dFloorM.Length == 4; i++) w.Wait(1f);
            Assert.Equal(5, gm.dFloorM.Length);
            Assert.Equal(2, gm.questPrs[3]);
            Assert.Equal(2, gm.mFloorM.Length);
            Assert.True(w.Errors.Length == 0, string.Join("\n", w.Errors));
        }
    }
}
