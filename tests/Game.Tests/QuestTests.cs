/*
 * Checks quests, records, the ranking board, the boss buff and raid switching on booted worlds.
 * The tests set GM's record array and quest tables directly and read labels to see what the game
 * computes from them. Some tests quit and boot a new World from the same prefs to show which
 * values the save keeps. The lines captured in Out.Lines show what the achievement and leaderboard
 * calls did. Kill taps a floor until the kill record rises, and it requires a rise of exactly one.
 */
using System.Linq;
using EngineHost;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class QuestTests
    {
        [Fact]
        public void HouseQuestPaysWhenClaimedAndItsRaisedGoalSurvivesARestart()
        {
            var w = new World().Boot();
            // Record 3 at 20 meets house quest 3's first goal. Claiming pays 10 mana stones and
            // stores questCompChk3 as 1 in the prefs.
            w.GM.archiveData[3] = 20;
            Assert.True(w.Tap("QuestBtn"));
            Assert.Equal("20/20", w.Label("QuestBoard3/_questX"));
            Assert.True(w.Tap("QuestBoard3"));
            Assert.Equal(10, GameData.manaStoneCurrent);
            Assert.Equal(1, PlayerPrefs.GetInt("questCompChk3"));
            // unit 10, one claim: 10*1*2+20 = 40; not reached, so the button refuses.
            Assert.Equal("20/40", w.Label("QuestBoard3/_questX"));
            Assert.False(w.Tap("QuestBoard3"));
            Assert.Equal(10, GameData.manaStoneCurrent);
            w.Quit();

            var again = new World(w.Prefs).Boot();
            // The restart keeps the claim count at 1. With record 3 at 40 the quest can be claimed
            // again, and that raises the shown goal from 40 to 80.
            Assert.Equal(1, again.GM.questCompChk[3]);
            again.GM.archiveData[3] = 40;
            again.Tap("QuestBtn");
            Assert.True(again.Tap("QuestBoard3"));
            Assert.Equal("40/80", again.Label("QuestBoard3/_questX"));

            // A quest counts the record of its type, for its label and its button alike.
            var quests = GameObject.Find("IM").GetComponent<Quests>();
            // House quest 4 is changed to type 5, so it now counts record 5, which is 0, instead
            // of record 4 set to 1000. Its label reads 0/10 and its button refuses.
            var q = quests.QuestHouseList[4];
            q.type = 5;
            quests.QuestHouseList[4] = q;
            again.GM.archiveData[4] = 1000;
            again.Tap("QuestBtn");
            Assert.Equal("0/10", again.Label("QuestBoard4/_questX"));
            Assert.False(again.Tap("QuestBoard4"));
            Assert.Empty(again.Errors);
        }

        [Fact]
        public void DailyQuestPaysOnceIsKeptAcrossARestartAndResetsOnANewDay()
        {
            var w = new World().Boot();
            var gm = w.GM;
            // questID holds three different daily quests, and the test uses the first one.
            int id = gm.questID[0];
            var quest = gm._DailyQuests.DailyQuestList[id];
            Assert.Equal(3, gm.questID.Distinct().Count());
            w.Tap("QuestBtn");
            Assert.False(w.Tap("DailyBoard1"));
            // Progress set five past the target is cut back to questX within one short wait.
            gm.questPrs[id] = quest.questX + 5;
            w.Wait(0.1f);
            Assert.Equal(quest.questX, gm.questPrs[id]);
            // The board pays the quest reward in cash once, a second tap is refused, and record 14
            // counts one claim.
            Assert.True(w.Tap("DailyBoard1"));
            Assert.False(w.Tap("DailyBoard1"));
            Assert.Equal(quest.reward, GameData.cashCurrent);
            Assert.Equal(1, gm.archiveData[14]);
            w.Quit();

            var again = new World(w.Prefs).Boot();
            // The restart keeps the same quest in slot 0 along with its done flag, so the board
            // shows Done and refuses the tap.
            Assert.Equal(id, again.GM.questID[0]);
            Assert.Equal(1, again.GM.compChk[id]);
            again.Tap("QuestBtn");
            Assert.False(again.Tap("DailyBoard1"));
            Assert.Equal("Done", again.Label("DailyBoard1/_used"));
            // An earlier lastDay is saved on quit. The next boot treats the start as a new day: it
            // moves lastDay forward and clears every done flag and all progress, while the cash
            // already paid stays.
            again.GM.lastDay = 20000101;
            again.Quit();

            var nextDay = new World(w.Prefs).Boot();
            Assert.True(nextDay.GM.lastDay > 20000101);
            Assert.All(nextDay.GM.compChk, c => Assert.Equal(0, c));
            Assert.All(nextDay.GM.questPrs, p => Assert.Equal(0, p));
            Assert.Equal(quest.reward, GameData.cashCurrent);
        }

        [Fact]
        public void RecordsAchievementsAndTheRankingBoard()
        {
            var w = new World().Boot();
            // Nine floorMaker calls take the floors to 10, which Records then shows as the best
            // floor.
            for (int n = 1; n < 10; n++) w.GM.SendMessage("floorMaker", n);
            // One unlock per call, the lowest one not sent yet.
            Assert.Equal(new[] { "10f" }, UM_GameServiceManager.Instance.UnlockedAchievements);
            w.Tap("QuestBtn");
            Assert.Equal("Best Floor : 10", w.Label("Records/Record0"));

            w.Tap("MenuBtn");
            w.Tap("AchievementsBtn");
            // The achievements and ranking buttons write lines to Out.Lines. The ranking line
            // holds one entry, rank 1 with score 5.
            Assert.Contains("[achievements] 10f", Out.Lines);
            w.Tap("RankingBtn");
            Assert.Contains("[leaderboard] ranking: #1 Player 5", Out.Lines);
            w.Tap("RecordBtn");
            // Row 0 of RecordWindow is filled from that entry and gets medal sprite RankMedal_5;
            // row 1, which has no entry, shows a dash for its rank.
            Assert.Equal("1", w.Label("RecordWindow/_rankLabel0"));
            Assert.Equal("Player", w.Label("RecordWindow/_nameLabel0"));
            Assert.Equal("5", w.Label("RecordWindow/_scoreLabel0"));
            Assert.Equal("RankMedal_5", w.Find<UISprite>("RecordWindow/_medal0").spriteName);
            Assert.Equal("-", w.Label("RecordWindow/_rankLabel1"));
        }

        [Fact]
        public void BossBuffNeedsTrueBossKillsAndRaisesAttack()
        {
            var w = new World().Boot();
            w.Tap("BossBtn");
            // With no true boss kill the buff button refuses. One kill allows level 1, which makes
            // attack 5.5 and shows progress toward the next requirement of 3.
            Assert.False(w.Tap("BossWindow/_bossBuffBtn"));
            GameData.AddTrueBossKillCnt(1);
            w.Tap("BossBtn");
            Assert.True(w.Tap("BossWindow/_bossBuffBtn"));
            Assert.Equal(1, GameData.bossBuffLv);
            Assert.Equal(5.5, (double)w.GM.userAttack, 3);
            Assert.Equal("True boss kills 1/3", w.Label("BossWindow/_progressTxt"));
            Assert.False(w.Tap("BossWindow/_bossBuffBtn"));

            // Past the table's last requirement (55 kills, level 10) each level needs 10 kills more.
            GameData.AddTrueBossKillCnt(54);
            // Adding 54 kills makes 55, enough for nine more levels up to level 10. The next level
            // then needs 65, so a tenth tap refuses.
            w.Tap("BossBtn");
            for (int i = 0; i < 9; i++) Assert.True(w.Tap("BossWindow/_bossBuffBtn"));
            Assert.Equal("True boss kills 55/65", w.Label("BossWindow/_progressTxt"));
            Assert.False(w.Tap("BossWindow/_bossBuffBtn"));
            Assert.Equal(10, GameData.bossBuffLv);
        }

        [Fact]
        public void OnlyTheBossOnFloorLimitIsTheTrueBossAndItsKillsCount()
        {
            var w = new World().Boot();
            var gm = w.GM;
            // A very high attack level, applied through Player1stCalcul, lets each boss fall
            // within Kill's ten taps.
            gm._Menu_Char.menuLevList[0] = 10000;
            gm.Player1stCalcul();
            for (int n = 1; n < 5; n++) gm.SendMessage("floorMaker", n);
            // Floor 5 is not floorLimit, so its boss pays mana stones without counting as a true
            // boss kill.
            Kill(w, "Floor5");
            Assert.Equal(0, GameData.trueBossKillCnt);
            Assert.True(GameData.manaStoneCurrent > 0);

            // With floorLimit 10 and the floors built up to 10, the boss on floor 10 counts one
            // true boss kill and sets randomCompKey to 3.
            gm.floorLimit = 10;
            for (int n = 5; n <= 10; n++) gm.SendMessage("floorMaker", n);
            Assert.Equal(10, gm.dFloorM.Length);
            Kill(w, "Floor10");
            Assert.Equal(1, GameData.trueBossKillCnt);
            Assert.Equal(3, GameData.randomCompKey);

            // Its demon ends the way: a soldier walking there dies at it, short of the next floor, and comes back.
            GameData.AddGold(100);
            gm.UIRefresh();
            w.Tap("SoldierBtn");
            gm.sEvolutionList[0] = 20;
            Assert.True(w.Tap("SoldierBoard1"));
            var s = w.Find<SoldierScript>("Soldier1");
            // The soldier is followed to floor 10. It dies there with x between 200 and 400, then
            // revives, each within its step limit.
            SoldierTests.Until(w, () => s._floorNum == 10, 200);
            SoldierTests.Until(w, () => s._sdieChk, 60);
            Assert.InRange(s.transform.localPosition.x, 200, 400);
            SoldierTests.Until(w, () => !s._sdieChk, 30);
            // The errors are joined into the failure message, so any engine errors are printed
            // with the failed check.
            Assert.True(w.Errors.Length == 0, string.Join("\n", w.Errors));
        }

        static void Kill(World w, string floor)
        {
            // Waits half a second, then taps the floor at most ten times, one second apart, until
            // record 17 changes. A floor that needs more taps, or a tap that gives two kills,
            // fails the equality check.
            w.Wait(0.5f);
            int kills = w.GM.archiveData[17];
            for (int i = 0; i < 10 && w.GM.archiveData[17] == kills; i++) { w.Tap(floor); w.Wait(1f); }
            Assert.Equal(kills + 1, w.GM.archiveData[17]);
        }

        [Fact]
        public void RaidEnterAndBackSwitchThePlayArea()
        {
            var w = new World().Boot();
            // Entering the raid removes the HUD, menu bar and play area from the scene, and going
            // back restores all three.
            w.Tap("RaidBtn");
            w.Tap("Raid/EnterBtn");
            Assert.Null(Program.Find("HUD"));
            Assert.Null(Program.Find("MenuBar"));
            Assert.Null(Program.Find("Play"));
            w.Tap("Raid/BackBtn");
            Assert.NotNull(Program.Find("HUD"));
            Assert.NotNull(Program.Find("MenuBar"));
            Assert.NotNull(Program.Find("Play"));
        }
    }
}
