using System;
using System.IO;
using System.Linq;
using EngineHost;
using Host;
using UnityEngine;
using Xunit;

// The stand-ins keep static state, so tests run one at a time, each in a fresh world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A fresh world on a temporary prefs file, driven like a player through the host.</summary>
    public class World
    {
        public readonly string Prefs;
        public GM GM { get { return GameObject.Find("GM").GetComponent<GM>(); } }

        public World(string prefs = null)
        {
            Prefs = prefs ?? Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "world-" + Guid.NewGuid().ToString("N"))).FullName, "prefs.txt");
            Out.Echo = false;
            Out.ErrorEcho = false;
        }

        /// <summary>Starts at scene 0 and plays until the game scene runs.</summary>
        public World Boot(RuntimePlatform platform = RuntimePlatform.Android)
        {
            Program.Start(Prefs, platform);
            for (int i = 0; i < 30 * 50 && Loop.Scene != 2; i++) Loop.Step();
            Assert.Equal(2, Loop.Scene);
            Loop.Run(1f);
            return this;
        }

        public World Wait(float seconds) { Loop.Run(seconds); return this; }

        public bool Tap(string name, string method = null, int? arg = null) { return Program.Tap(name, method, arg); }

        public T Find<T>(string name) where T : Component { return Program.Find(name).GetComponent<T>(); }

        public string Label(string path) { return Program.Find(path).GetComponent<UILabel>().text; }

        /// <summary>The player leaves: the game saves, the prefs file is written.</summary>
        public void Quit() { Application.Quit(); }

        public string[] Errors { get { return Out.Errors.ToArray(); } }
    }
}
