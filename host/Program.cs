// The start: plays the game like a phone would (logo, title, game) and reads the player's commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using EngineHost;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Options are read as flag and value pairs. A flag with no value after it, or an unknown
        /// flag, is skipped. Any switch value other than "on" turns that switch off. The exit code
        /// is always 0.
        /// </summary>
        public static int Main(string[] args)
        {
            string prefs = "prefs.txt";
            var platform = RuntimePlatform.Android;
            var language = SystemLanguage.English;
            bool free = false, jpn = false, exportKeys = false;
            // Example: "--lang Korean --free on" sets the language and the free build. Enum.Parse
            // throws on a name that RuntimePlatform or SystemLanguage does not define.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--prefs") prefs = args[i + 1];
                else if (args[i] == "--platform") platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
                else if (args[i] == "--lang") language = Enum.Parse<SystemLanguage>(args[i + 1]);
                else if (args[i] == "--log") Out.LogEcho = args[i + 1] == "on";
                else if (args[i] == "--free") free = args[i + 1] == "on";
                else if (args[i] == "--jpn") jpn = args[i + 1] == "on";
                else if (args[i] == "--export-keys") exportKeys = args[i + 1] == "on";
            }
            Start(prefs, platform, language, free, jpn, exportKeys);
            string line;
            while (!Loop.QuitRequested && (line = Console.ReadLine()) != null) Command(line);
            // When input ends without a quit command, the game still ends through
            // Application.Quit, the same call the quit command makes.
            if (!Loop.QuitRequested) Application.Quit();
            return 0;
        }

        /// <summary>A fresh world on that prefs file, at scene 0, of the free or Japanese build, with or
        /// without the save-key export.</summary>
        public static void Start(string prefs, RuntimePlatform platform = RuntimePlatform.Android, SystemLanguage language = SystemLanguage.English,
            bool free = false, bool jpn = false, bool exportKeys = false)
        {
            // The Scenes switches are static and are read while a scene is built (ExportKeys in
            // Logo, Free and Jpn in Game), so they are set before Loop.Start(0).
            Loop.Reset(Path.GetFullPath(prefs), platform, language);
            Scenes.Free = free;
            Scenes.Jpn = jpn;
            Scenes.ExportKeys = exportKeys;
            Loop.SceneBuilder = Scenes.Build;
            Loop.Start(0);
        }

        public static void Command(string line)
        {
            // Runs of spaces collapse, and blank lines and lines starting with # do nothing.
            // Example: "tap CharBoard1 Buy100" calls Tap("CharBoard1", "Buy100", null), and "wait
            // 0.5" parses with the invariant culture whatever the machine's locale.
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            switch (w[0])
            {
                case "wait": Loop.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "tap": Tap(w[1], w.Length > 2 ? w[2] : null, w.Length > 3 ? int.Parse(w[3]) : (int?)null); break;
                case "show": Show(w.Length > 1 ? w[1] : null); break;
                case "list": List(w.Length > 1 ? w[1] : null); break;
                case "quit": Application.Quit(); break;
                default: Out.Say("? unknown command: " + w[0]); break;
            }
        }

        /// <summary>An active object by name, or by a path of names such as Mine4/Goblin.</summary>
        public static GameObject Find(string path)
        {
            // Only the first name goes through GameObject.Find. Each later name matches the first
            // descendant at any depth, not only a direct child, and never the object itself.
            var parts = path.Split('/');
            var go = GameObject.Find(parts[0]);
            foreach (var part in parts.Skip(1))
            {
                if (go == null) return null;
                go = go.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == part && g != go);
            }
            return go;
        }

        /// <summary>A finger on a button: refused while the button is disabled or hidden, or behind the offline reward popup.</summary>
        public static bool Tap(string name, string method = null, int? arg = null)
        {
            var go = Find(name);
            if (go == null) { Out.Say("tap " + name + ": no such object on screen"); return false; }
            var popup = GameObject.Find("AutoRewardWindow"); // the reward popup lies over the screen and takes every tap outside it
            // A tap counts only if the target lies inside the popup. For example,
            // AutoRewardWindow/OkBtn passes while the popup is open.
            if (popup != null && !popup.GetComponentsInChildren<Transform>().Contains(go.transform)) { Out.Say("tap " + name + ": behind AutoRewardWindow"); return false; }
            var tap = go.GetComponent<Tap>();
            // With a Tap and no method, the gate is tap.gate. With a method, the gate is the entry
            // of gates at that method's index in methods. A method not in the list gives index -1,
            // so ElementAtOrDefault returns null and no gate is checked. Without a Tap, the
            // object's own UIButton is the gate. Example: "tap CharBoard1 Buy100" checks gates[1].
            UIButton gate = tap != null ? (method == null ? tap.gate : tap.gates.ElementAtOrDefault(Array.IndexOf(tap.methods, method))) : go.GetComponent<UIButton>();
            if (gate != null && (!gate.isEnabled || !gate.gameObject.activeInHierarchy))
            {
                Out.Say("tap " + name + (method == null ? "" : " " + method) + ": button disabled");
                return false;
            }
            // OnClick reaches Tap.OnClick, which runs act. A named method gets the optional int
            // argument.
            if (method == null) go.SendMessage("OnClick");
            else if (arg.HasValue) go.SendMessage(method, arg.Value);
            else go.SendMessage(method);
            Loop.Step();
            return true;
        }

        public static void Show(string name)
        {
            var root = name == null ? null : Find(name);
            if (name != null && root == null) { Out.Say("show " + name + ": no such object on screen"); return; }
            // Scene 2 is the game. Floors are listed as B1, B2 and so on, from their index in the
            // first GM's dFloorM plus one, and only floors that UIPanel.InView reports are listed.
            if (Loop.Scene == 2)
            {
                Out.Say("gold " + GameData.goldCurrent + " | cash " + GameData.cashCurrent + " | mana stones " + GameData.manaStoneCurrent + " | floor B" + GameData.floorCnt);
                var floors = Loop.FindAll<GM>()[0].dFloorM;
                Out.Say("in view:" + string.Concat(Enumerable.Range(0, floors.Length).Where(i => UIPanel.InView(floors[i])).Select(i => " B" + (i + 1))));
            }
            // Without a name, every root is searched. Empty or disabled labels are skipped, and
            // line breaks print as " / ".
            var labels = root != null ? root.GetComponentsInChildren<UILabel>() : Loop.Roots.SelectMany(r => r.GetComponentsInChildren<UILabel>());
            foreach (var l in labels)
                if (!string.IsNullOrEmpty(l.text) && l.enabled) Out.Say("  " + PathOf(l.transform) + ": " + l.text.Replace("\n", " / "));
        }

        static string PathOf(Transform t)
        {
            // Example: label Gold under HUD under UI Root prints as "HUD/Gold". An object directly
            // under a root prints as its bare name.
            var p = t.parent;
            return p == null || p.parent == null ? t.name : p.name + "/" + t.name;
        }

        public static void List(string name)
        {
            // A name that Find cannot resolve gives a null root, which is then skipped without a
            // message.
            var roots = name == null ? Loop.Roots.Where(r => r.activeInHierarchy).ToArray() : new[] { Find(name) };
            foreach (var r in roots.Where(r => r != null)) List(r.transform, 0);
        }

        static void List(Transform t, int depth)
        {
            // Inactive objects and their subtrees are left out. Each level is indented two more
            // spaces and lists its components other than Transform.
            if (!t.gameObject.activeInHierarchy) return;
            var comps = t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
            Out.Say(new string(' ', depth * 2) + t.name + " [" + string.Join(", ", comps) + "]");
            for (int i = 0; i < t.childCount; i++) List(t.GetChild(i), depth + 1);
        }
    }
}
