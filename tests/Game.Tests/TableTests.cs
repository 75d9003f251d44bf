using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TableTests
    {
        /// <summary>
        /// Each type must sit on IM exactly once and have exactly one public field whose type name
        /// starts with SortedDictionary, or Single throws.
        /// </summary>
        static readonly Type[] Loaders = { typeof(Menu_Char), typeof(Char_data), typeof(IM), typeof(ItemStatData), typeof(Enemy_data),
            typeof(Soldiers), typeof(SoldierSkillData), typeof(SpecialCrafts), typeof(Vill), typeof(Quests), typeof(DailyQuests),
            typeof(Minerals), typeof(TextsData), typeof(WalpTexts) };

        [Fact]
        public void EveryLoaderOnImHoldsTheRowsOfItsTable()
        {
            new World().Boot();
            var im = GameObject.Find("IM");
            foreach (var t in Loaders)
            {
                var loader = im.GetComponents<Component>().Single(c => c.GetType() == t);
                var table = t.GetFields().Single(f => f.FieldType.Name.StartsWith("SortedDictionary"));
                Assert.True(((ICollection)table.GetValue(loader)).Count > 0, t.Name + " is empty");
            }
        }

        [Fact]
        public void EveryTextIdTheCodeAsksForExists()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "GM.cs"))) dir = dir.Parent;
            // Walks up from the test binary until a folder holds src/GM.cs; only ids written as
            // literal digits match the regex.
            var ids = Directory.GetFiles(Path.Combine(dir.FullName, "src"), "*.cs")
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"LocalTextDataList\((\d+)\)").Select(m => int.Parse(m.Groups[1].Value)))
                .ToList();
            // More than 100 matches shows that the path and the regex actually found the calls.
            Assert.True(ids.Count > 100);
            // GM's computed ids: tier names, item names (type 0..4, tier 1..5), soldier skills, records,
            // daily quests, stat names.
            ids.AddRange(Enumerable.Range(240, 6));
            // Item names use 250 + type * 10 + tier, from 251 (type 0, tier 1) to 295 (type 4,
            // tier 5).
            ids.AddRange(from type in Enumerable.Range(0, 5) from tier in Enumerable.Range(1, 5) select 250 + type * 10 + tier);
            ids.AddRange(Enumerable.Range(360, 9));
            ids.AddRange(Enumerable.Range(370, 18));
            ids.AddRange(Enumerable.Range(60, 9));
            ids.AddRange(Enumerable.Range(232, 6));

            new World().Boot();
            var texts = GameObject.Find("IM").GetComponent<TextsData>().TextDataList;
            // Distinct keeps a repeated id from being reported more than once.
            Assert.All(ids.Distinct(), id => Assert.True(texts.ContainsKey(id), "no text " + id));
        }
    }
}
