/*
 * Covers the intro and tutorial steps, sound and language settings, menu links, coupons, cloud
 * save and the title version check. Most checks tap menu buttons through Menu and read labels,
 * prefs and the Out.Lines console log. Game starts the host for a chosen platform, runs a setup
 * action before loading scene 2, and then waits two seconds. Prefs and login-server settings
 * written in setup are therefore what the game reads at start. Finger gives the parent of the
 * tutorial finger, and the tests compare it with the object each step should point at.
 */
using System;
using System.IO;
using System.Linq;
using EngineHost;
using Host;
using PlayFab;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        static Transform Finger(World w) { return w.Find<TutoScript>("Tuto").tutoFinger.transform.parent; }

        /// <summary>
        /// Window 11 is the settings window, and its SettingScript holds the face label that the
        /// language test reads.
        /// </summary>
        static SettingScript Settings(World w) { return w.GM.windows[11].GetComponent<SettingScript>(); }

        /// <summary>
        /// The menu is reopened before each button, and a refused tap fails with that button's
        /// path.
        /// </summary>
        static void Menu(World w, params string[] buttons) { foreach (var b in buttons) { Assert.True(w.Tap("MenuBtn")); Assert.True(w.Tap(b), b); } }

        /// <summary>A fresh world whose prefs and login-server settings are set before the game scene loads.</summary>
        static World Game(RuntimePlatform platform, Action setup)
        {
            var w = new World();
            Program.Start(w.Prefs, platform);
            setup();
            Application.LoadLevel(2);
            return w.Wait(2);
        }

        [Fact]
        public void FirstLaunchPlaysTheIntroThenTheTutorialPointsAtTheFloorAndTheMenus()
        {
            var w = new World().Boot();
            var intro = w.GM.introObj;
            // The intro takes three next taps, each after two seconds, and is hidden after the
            // third.
            for (int i = 0; i < 3; i++) { Assert.True(intro.activeSelf); w.Wait(2); w.Tap("Intro/nextBtn"); }
            Assert.False(intro.activeSelf);
            w.Wait(3);
            // The first tutorial step points at floor 1 with text 63. After a finger tap, 14 gold
            // and a wait, it points at the first soldier board. After another tap and 7 more gold
            // it points at the first hero board, with text 65.
            Assert.Same(w.GM.dFloorM[0].transform, Finger(w));
            Assert.Equal(w.GM._LngScr.LocalWalpTextList(63), w.Label("Walpredo/_text"));
            w.Tap("tutoFinger");
            GameData.AddGold(14);
            w.Wait(1.5f);
            Assert.Equal("SoldierBoard1", Finger(w).name);
            w.Tap("tutoFinger");
            GameData.AddGold(7);
            w.Wait(1.5f);
            Assert.Equal("CharBoard1", Finger(w).name);
            Assert.Equal(w.GM._LngScr.LocalWalpTextList(65), w.Label("Walpredo/_text"));

            // IntroBtn reopens the intro and closes the settings window.
            Menu(w, "IntroBtn");
            Assert.True(intro.activeSelf);
            Assert.False(w.GM.windows[11].gameObject.activeSelf);
        }

        [Fact]
        public void LaterTutorialStepsPointAtTheTopButtonTheMineTheMenusAndTheGoblin()
        {
            var w = new World();
            Program.Start(w.Prefs);
            // These prefs mark the first launch as done, the tutorial at step 3, floor 20 and 200
            // gold. They are saved before boot, so the tutorial resumes from step 3.
            PlayerPrefs.SetInt("firstPlay_data", 1);
            PlayerPrefs.SetInt("tutoSort_data", 3);
            EncryptedPlayerPrefs.SetInt("floorNum_data", 20);
            GameData.AddGold(200);
            PlayerPrefs.Save();
            w.Boot();
            var gm = w.GM;
            Func<Transform>[] steps = { () => w.Find<Transform>("TopBtn"), () => gm.mFloorM[0].transform, () => w.Find<Transform>("CharBoard3"),
                () => w.Find<Transform>("Skill1"), () => gm.mFloorM[1].GetComponent<FloorInfo>()._goblin.transform };
            // Each of the five steps is checked three seconds in and then dismissed with a finger
            // tap. tutoSort_data ends at 8, which is 3 plus five steps.
            foreach (var target in steps)
            {
                w.Wait(3);
                Assert.Same(target(), Finger(w));
                w.Tap("tutoFinger");
            }
            Assert.Equal(8, PlayerPrefs.GetInt("tutoSort_data"));
        }

        [Fact]
        public void SoundTogglesMuteTheAudioAndAreKeptTheDripToggleSilencesTheMascot()
        {
            var w = new World().Boot();
            // The BGM, SFX and drip toggles are each tapped once, and the menu is reopened before
            // each tap.
            Menu(w, "MenuWindow/_bgmBtn", "MenuWindow/_sfxBtn", "DripBtn");
            Assert.True(w.GM.BgmManager.mute && w.GM.SfxManager.mute);
            var box = w.GM._WalpredoScr._textBox.gameObject;
            // With drip off, the mascot's text box stays hidden for twelve seconds. Once it is
            // turned back on, the box shows within 5.5 seconds.
            w.Wait(12);
            Assert.False(box.activeSelf);
            Menu(w, "DripBtn");
            w.Wait(5.5f);
            Assert.True(box.activeSelf);
            w.Quit();

            var again = new World(w.Prefs).Boot();
            // Mute survives the restart. Toggling BGM again unmutes it and stores BgmOnOff_data as
            // 1.
            Assert.True(again.GM.BgmManager.mute && again.GM.SfxManager.mute);
            Menu(again, "MenuWindow/_bgmBtn");
            Assert.False(again.GM.BgmManager.mute);
            Assert.Equal(1, PlayerPrefs.GetInt("BgmOnOff_data"));
        }

        [Fact]
        public void TheLanguageButtonRelabelsAndIsKept()
        {
            var w = new World().Boot();
            var texts = w.GM._LngScr._TextsData.TextDataList;
            w.Tap("MenuBtn");
            // The settings face shows row 830's ENG text at first. LanguageBtn sets lngNum to 0,
            // which relabels that face and the first label with their KOR texts. The choice
            // survives a restart.
            Assert.Equal(texts[830].ENG, Settings(w)._faceText.text);
            w.Tap("LanguageBtn");
            Assert.Equal(0, w.GM._LngScr.lngNum);
            Assert.Equal(texts[830].KOR, Settings(w)._faceText.text);
            Assert.Equal(texts[1].KOR, w.GM._LngScr.labels[0].text);
            w.Quit();
            Assert.Equal(0, new World(w.Prefs).Boot().GM._LngScr.lngNum);
        }

        [Fact]
        public void LinksShareCreditsAndNotifications()
        {
            var w = new World().Boot();
            // Booting schedules three reminder notifications.
            Assert.Equal(3, Out.Lines.Count(l => l.StartsWith("[notification] Reminder")));
            // Each link button logs an open-url line, and the share button logs a share line.
            Menu(w, "ReviewBtn", "CafeBtn", "PrivacyBtn", "ShareBtn", "PageBtn");
            foreach (var url in new[] { "play.google.com/store/apps/details?id=", "community.example", "help.example/privacy", "studio.example" })
                Assert.Contains(Out.Lines, l => l.StartsWith("[open url] https://" + url));
            Assert.Contains(Out.Lines, l => l.StartsWith("[share] "));
            // One share a day: the button stays off until a later day.
            Assert.True(w.Tap("MenuBtn"));
            // Share is refused on the same day; moving lastDayShare back one day allows it again.
            Assert.False(w.Tap("ShareBtn"));
            w.GM.lastDayShare--;
            Menu(w, "ShareBtn");
            // And only while the game services are connected.
            w.GM.lastDayShare--;
            // With the game services disconnected, the share button is refused. Cash stays 5
            // through that refusal and a second page tap, so neither of them pays again.
            GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
            Assert.True(w.Tap("MenuBtn"));
            Assert.False(w.Tap("ShareBtn"));
            Assert.Equal(5f, GameData.cashCurrent);
            Menu(w, "PageBtn");
            Assert.Equal(5f, GameData.cashCurrent);

            Menu(w, "CreditBtn");
            // The credits text includes the credited names. After six seconds the door is hidden
            // and the credits stay open; eight seconds later the credits window closes.
            var credit = w.Find<CreditScript>("Credit");
            Assert.Contains(" MineLover", credit._text.text);
            w.Wait(6);
            Assert.False(credit._door.activeSelf);
            Assert.True(credit.gameObject.activeSelf);
            w.Wait(8);
            Assert.False(credit.gameObject.activeSelf);
        }

        [Fact]
        public void CouponsPayOnceFromTheLocalListThenFromTheLoginServer()
        {
            // The prefs go to a new temporary file, so no coupon has been used yet, and the
            // directory is deleted at the end.
            var dir = Directory.CreateTempSubdirectory().FullName;
            var w = new World(Path.Combine(dir, "p.txt")).Boot();
            // send stores a code in CouponCode, taps CouponBtn from the menu, waits half a second
            // and returns the cash.
            Func<string, float> send = code => { PlayerPrefs.SetString("CouponCode", code); Menu(w, "CouponBtn"); w.Wait(0.5f); return GameData.cashCurrent; };
            // The first code pays 50 once and shows a notice when reused. The next two codes pay
            // 100 each, taking cash to 150 and then 250, and a reuse fails with a popup. An
            // unknown code pays nothing.
            Assert.Equal(50f, send("HELLO2026"));
            Assert.Equal(50f, send("HELLO2026"));
            Assert.Contains("[popup] Notice: This coupon was already used.", Out.Lines);
            Assert.Equal(150f, send("WELCOME100"));
            Assert.Equal(150f, send("WELCOME100"));
            Assert.Contains("[popup] Coupon Failed: Coupon already redeemed", Out.Lines);
            Assert.Equal(250f, send("PROMO1"));
            Assert.Equal(250f, send("NOPE"));
            Assert.Contains("[popup] Coupon Failed: Invalid coupon", Out.Lines);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CloudSaveThenCloudLoadBringsTheSavedStateBack()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var w = new World(Path.Combine(dir, "p.txt")).Boot();
            // Loading before any save reports that there is no save.
            Menu(w, "CloudLoadBtn");
            w.Wait(0.5f);
            Assert.Contains("[popup] CloudLoad: no save", Out.Lines);
            SaveTests.Play(w);
            // State is taken after Play and saved to the cloud. The later changes to gold, cash,
            // soldier level and minerals are all undone by the load, so State matches again.
            string saved = SaveTests.State(w);
            Menu(w, "CloudSaveBtn");
            w.Wait(0.5f);
            GameData.AddGold(5000);
            GameData.AddCash(10);
            w.GM.soldierLevList[0] = 9;
            w.GM._Minerals.userMineral[2] = 0;
            Menu(w, "CloudLoadBtn");
            w.Wait(1);
            Assert.Equal(saved, SaveTests.State(w));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ANewTitleVersionOpensTheUpdateWindowStopsTheSoldiersAndOffersTheStorePage()
        {
            // hired stores the soldier level list as 1, so soldier 1 exists when the game starts.
            Action hired = () => EncryptedPlayerPrefs.SetString("soldierLevList_data", "1");
            // On iPhone with the default settings the client logs in and window 14 stays closed.
            // The review button logs a rate line, and the coupon button refuses.
            var w = Game(RuntimePlatform.IPhonePlayer, hired);
            Assert.True(PlayFabClientAPI.IsClientLoggedIn());
            Assert.False(UIWindow.GetWindow(14).gameObject.activeSelf);
            Assert.True(w.Find<Transform>("Soldier1").gameObject.activeSelf);
            Menu(w, "ReviewBtn");
            Assert.Contains(Out.Lines, l => l.StartsWith("[rate] "));
            Assert.False(w.Tap("CouponBtn"));

            // newer also gives the login server title data with ver 101.
            Action newer = () => { hired(); PlayFabClientAPI.UseSettings("{\"titleData\":{\"ver\":\"101\"}}"); };
            // On the OS X editor the client is not logged in, and the update window stays closed.
            w = Game(RuntimePlatform.OSXEditor, newer);
            Assert.False(PlayFabClientAPI.IsClientLoggedIn());
            Assert.False(UIWindow.GetWindow(14).gameObject.activeSelf);

            // On Android the newer version sets updateQuitChk and opens window 14. Within ten
            // seconds soldier 1 is removed, and UpdateBtn opens the store page and requests a
            // quit.
            w = Game(RuntimePlatform.Android, newer);
            Assert.True(w.GM.updateQuitChk);
            Assert.True(UIWindow.GetWindow(14).gameObject.activeSelf);
            w.Wait(10);
            Assert.Null(Program.Find("Soldier1"));
            w.Tap("UpdateBtn");
            Assert.Contains(Out.Lines, l => l.StartsWith("[open url] https://play.google.com/store/apps/details?id="));
            Assert.True(Loop.QuitRequested);
        }
    }
}
