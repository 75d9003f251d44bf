/*
 * Checks what the save keeps. State joins into one string every public int[] field of GM, read by
 * reflection, together with the menu levels, minerals, currencies, floor count, attack, equipped
 * pickaxe and last day. Play changes many of those values, so an equal string after a quit and
 * reboot shows that the save restored them. Another test copies one encrypted prefs entry onto a
 * different key and expects the next load to refuse it. The last test runs the key export and
 * reads back the keys file it writes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EngineHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        /// <summary>What the save holds: GM's int lists, levels, minerals, currencies and what follows from them.</summary>
        internal static string State(World w)
        {
            var gm = w.GM;
            // Any public int[] field of GM is picked up, so a new list of that kind is included in
            // the comparison without changes here.
            var lists = typeof(GM).GetFields().Where(f => f.FieldType == typeof(int[])).Select(f => f.Name + "=" + string.Join(",", (int[])f.GetValue(gm)));
            return string.Join("\n", lists.Concat(new object[] { string.Join(",", gm._Menu_Char.menuLevList), string.Join(",", gm._Minerals.userMineral),
                GameData.goldCurrent, GameData.cashCurrent, GameData.floorCnt, GameData.manaStoneCurrent, gm.userAttack, gm.pickAxEquipNum, gm.lastDay }));
        }

        /// <summary>Plays a little: buys attack, hires a soldier, claims a house quest, and puts items, minerals and records in.</summary>
        internal static void Play(World w)
        {
            var gm = w.GM;
            // The large gold covers the taps below, and record 5 at 100000 meets house quest 5's
            // goal. The direct writes fill lists that the taps do not reach.
            GameData.AddGold(100000);
            gm.UIRefresh();
            gm.archiveData[5] = 100000;
            gm._Minerals.userMineral[2] = 40;
            gm.itemTypeTier[1] = 3; gm.itemTypeLev[1] = 2; gm.recipeTypeTier[0] = 2; gm.userPickAx[1] = 1; gm.sCraftLev[4] = 1; gm.mStoneChk[5] = 1; gm.questPrs[2] = 4;
            // Each tap's path is the failure message, so a refused tap is named.
            foreach (var tap in new[] { "HeroBtn", "CharBoard1", "SoldierBtn", "SoldierBoard1", "QuestBtn", "QuestBoard5" }) Assert.True(w.Tap(tap), tap);
            w.Wait(1);
        }

        [Fact]
        public void QuitAndStartAgainBringsTheSameStateBack()
        {
            var w = new World().Boot();
            Play(w);
            Assert.Equal(2, w.GM._Menu_Char.menuLevList[0]);
            Assert.Equal(1, w.GM.soldierLevList[0]);
            Assert.Equal(1, w.GM.questCompChk[5]);
            string before = State(w);
            w.Quit();

            var again = new World(w.Prefs).Boot();
            Assert.Equal(before, State(again));
            // Soldier 1, hired in Play, is active again after the reboot.
            Assert.True(again.Find<Transform>("Soldier1").gameObject.activeSelf);
            Assert.Empty(again.Errors);
        }

        [Fact]
        public void AnEncryptedValueCopiedOntoAnotherKeyIsRefused()
        {
            var w = new World().Boot();
            GameData.AddManaStone(7);
            GameData.AddCash(9);
            w.Quit();
            // StoreName is private and static, so reflection calls it to get the name each plain
            // key is stored under.
            var name = typeof(EncryptedPlayerPrefs).GetMethod("StoreName", BindingFlags.NonPublic | BindingFlags.Static);
            Func<string, string> entry = key => (string)name.Invoke(null, new object[] { key });
            // From outside: the floor-count entry now holds the value signed for the mana stones (7).
            PlayerPrefs.SetString(entry("floorNum_data"), PlayerPrefs.GetString(entry("manaStone_data")));
            PlayerPrefs.Save();

            // Booting with the moved entry requests a quit and leaves floorCnt at 1. The entries
            // that were not moved still load as 7 mana stones and 9 cash.
            new World(w.Prefs).Boot();
            Assert.True(Loop.QuitRequested);
            Assert.Equal(1, GameData.floorCnt);
            Assert.Equal(7, GameData.manaStoneCurrent);
            Assert.Equal(9f, GameData.cashCurrent);
        }

        [Fact]
        public void SerialKeyWritesTheEncryptionKeysAsBase64()
        {
            // The key file is written under C:, so where that directory is missing it is created
            // here and removed in the finally block.
            bool made = !Directory.Exists("C:");
            try
            {
                // The host's --export-keys on: SerialKey on scene 0.
                Host.Program.Start(new World().Prefs, exportKeys: true);
                Assert.Empty(Out.Errors);
                var bytes = Convert.FromBase64String(File.ReadAllText("C:/key.dat"));
#pragma warning disable SYSLIB0011
                var keys = (string[])new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new MemoryStream(bytes));
#pragma warning restore SYSLIB0011
                Assert.Equal(EncryptedPlayerPrefs.keys, keys);
            }
            finally
            {
                File.Delete("C:/key.dat");
                if (made) Directory.Delete("C:");
            }
        }
    }
}
