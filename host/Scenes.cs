// The engine's part of the three scenes: each object the scripts need, named as they look it up,
// with the ids, references, sizes, templates and positions a Unity scene would hold.
using System;
using System.Linq;
using EngineHost;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// These are set while scene 2 is built and read by later helpers. Game sets playObj before
        /// Hud reparents the centring points into it, and Hud sets hudObj, menuBar and skillManager
        /// before Windows reads them.
        /// </summary>
        static SkillManager skillManager;
        static GameObject hudObj, menuBar, playObj;
        /// <summary>
        /// Handed to PlayFabManager._versionCode in Services.
        /// </summary>
        public const string VersionCode = "100";

        /// <summary>The build's inspector values: the free build, the Japanese build, and the save-key
        /// export (SerialKey on scene 0).</summary>
        public static bool Free, Jpn, ExportKeys;

        /// <summary>
        /// Index 0 builds the logo and 1 the title. Any other index builds the game.
        /// </summary>
        public static void Build(int index)
        {
            if (index == 0) Logo();
            else if (index == 1) Title();
            else Game();
        }

        /// <summary>
        /// Each root starts switched off and is switched on only at the end of its builder, so its
        /// scripts are enabled with the whole scene already in place.
        /// </summary>
        static GameObject Root(string name, out Transform t)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            t = root.transform;
            return root;
        }

        static void Logo()
        {
            var root = Root("LogoScene", out var t);
            var logo = Make<LogoScript>("Logo", t);
            // Fill gave _alpha a fresh child TweenAlpha. It is switched off here, and its finish
            // is chained to LoadScene.
            logo._alpha.enabled = false;
            logo._alpha.onFinished = logo.LoadScene;
            // SerialKey writes C:/key.dat: the drive is a folder under the working folder here.
            if (ExportKeys)
            {
                // The folder is made before SerialKey exists, so its write finds the folder.
                System.IO.Directory.CreateDirectory("C:");
                Make<SerialKey>("SerialKey", t);
            }
            root.SetActive(true);
        }

        static void Title()
        {
            var root = Root("TitleScene", out var t);
            var title = Make<TitleScript>("Title", t);
            // The Animator's onStateFinished calls SceneActive.
            title._loadingCharName = new[] { "char_Walpredo", "char_Soldier", "char_Goblin" };
            title._animator.onStateFinished = p => title.SceneActive();
            root.SetActive(true);
        }

        /// <summary>Scene 2. World units: the UI root scales 640 local units to 1, as NGUI's root does
        /// for a 1280-high screen; floors are 300 high, floor 1's row at y 295 of the floors' parent.</summary>
        static void Game()
        {
            var root = Root("UI Root", out var ui);
            // Example: a floor 300 local units high is 300/640 = 0.46875 world units.
            ui.localScale = Vector3.one * (1f / 640f);
            // Templates stays inactive, so templates placed under it do not run. Copies such as
            // Floor1 are switched on explicitly.
            var hold = Obj("Templates", ui, active: false).transform;

            // Tables first: their Awake loads the XML that everything else reads.
            var im = Obj("IM", ui);
            // All fourteen tables share the one IM object. userMineral gets 13 slots, the same
            // count used by every needMnr array, the mineral boards and the offline reward slots.
            foreach (var type in new[] { typeof(Menu_Char), typeof(Char_data), typeof(IM), typeof(ItemStatData), typeof(Enemy_data),
                typeof(Soldiers), typeof(SoldierSkillData), typeof(SpecialCrafts), typeof(Vill), typeof(Quests), typeof(DailyQuests),
                typeof(Minerals), typeof(TextsData), typeof(WalpTexts) }) im.AddComponent(type);
            im.GetComponent<Menu_Char>().menuLevList = new int[9];
            im.GetComponent<Minerals>().userMineral = new int[13];

            var gmObj = Obj("GM", ui);
            var gm = gmObj.AddComponent<GM>();
            gm._freeChk = Free;
            gm._jpnChk = Jpn;
            gm.BgmManager = Obj("BGM", gmObj.transform).AddComponent<AudioSource>();
            gm.SfxManager = Obj("SFX", gmObj.transform).AddComponent<AudioSource>();
            // Ten effect clips, named sfx0 to sfx9.
            gm.sfxClips = Enumerable.Range(0, 10).Select(i => new AudioClip("sfx" + i)).ToArray();
            gm.bgmClip = new AudioClip("bgm");

            var lng = Make<LanguageScr>("LanguageScr", ui);
            var texts = Obj("Texts", lng.transform, active: false).transform;
            // The 64 labels sit under the inactive Texts object. The four fonts stay in this
            // order.
            lng.labels = Enumerable.Range(0, 64).Select(i => Make<UILabel>("text" + i, texts)).ToArray();
            lng._fonts = new[] { new Font("kor"), new Font("chn"), new Font("jpn"), new Font("eng") };
            lng._uiRootObj = root;

            // Play area: floors, mines, the hero, soldiers, pools, in a scroll view clipped to the screen.
            playObj = Obj("Play", ui);
            var play = playObj.transform;
            // 720 by 1280 local units, a whole screen at the root's scale.
            playObj.AddComponent<UIPanel>().clipSize = new Vector2(720, 1280);
            // The background: a cloud layer drifting left (32 units a second) and jumping back, and the
            // dungeon background behind floors 1-4, whose pieces go off out of view past floor 4.
            var bg = Obj("Background", play).transform;
            // The clouds start at x 0. Once they pass x -1280 they are put back at x 1280, y 445.
            var clouds = Make<BG_Move>("Clouds", bg, 0, 445);
            clouds._speed = -0.05f;
            clouds._endlocal = -1280;
            clouds._newlocal_x = 1280;
            clouds._newlocal_y = 445;
            Make<BGObjScript>("DungeonBG", bg, 0, -155);
            var floors = Obj("Floors", play).transform;
            // The player's local y of -270 under PlayerRoot (y 505) puts it at y 235 in Play, the
            // same row as the soldiers' root.
            var soldierRoot = Obj("Soldiers", play, 0, 235).transform;
            var playerRoot = Obj("PlayerRoot", play, 0, 505).transform;
            var pools = Obj("Pools", play).transform;

            var player = Make<PlayerController>("Player", playerRoot, -315, -270);
            // attackPosition is the child Transform that Fill made, moved 60 units ahead of the
            // player.
            player.attackPosition.localPosition = new Vector3(60, 0, 0);
            player.weaponSpawn = pools;
            Make<WeaponPoolerScript>("WeaponPool", pools).pooledObject = WeaponTemplate(hold);

            var floorT = FloorTemplate(hold);
            // The copy keeps the template's shape. enemyObj[0] exists because FloorTemplate gives
            // every floor exactly one enemy. Only the copy's enemy is told it is on floor 1.
            var floor1 = (GameObject)UnityEngine.Object.Instantiate(floorT);
            floor1.name = "Floor1";
            floor1.transform.SetParent(floors, false);
            floor1.transform.localPosition = new Vector3(0, 295, 0);
            floor1.SetActive(true);
            floor1.GetComponent<DungeonButton>().enemyObj[0].GetComponent<Enemy>()._floorNum = 1;
            // dFloorM starts with Floor1 alone. Both templates are handed to GM, and floors and
            // mines share the Floors parent.
            gm.dFloorM = new[] { floor1 };
            gm.dFloorTemplate = floorT;
            gm.mFloorTemplate = MineTemplate(hold);
            gm.floorParent = floors;
            gm.mineParent = floors;

            var spawn = Make<SoldierSpawn>("SoldierSpawn", soldierRoot);
            // Soldiers get ids 1 to 10. Each points back at the spawn's object.
            spawn._soldierSet = Enumerable.Range(1, 10).Select(i => Soldier(i, soldierRoot, spawn.gameObject)).ToArray();

            // Every pool holds 10 copies of its template. The gold pool is kept as an object, the
            // others as their ObjPoolerScript.
            gm.goldPool = Pool("GoldPool", pools, CoinTemplate(hold));
            gm._damTextPooler = Pool("DamTextPool", pools, TextTemplate("DamText", hold)).GetComponent<ObjPoolerScript>();
            gm._goldTextPooler = Pool("GoldTextPool", pools, TextTemplate("GoldText", hold)).GetComponent<ObjPoolerScript>();
            gm._damEffPooler = Pool("DamEffPool", pools, Effect("DamEff", hold)).GetComponent<ObjPoolerScript>();
            gm._mDieEffPooler = Pool("DieEffPool", pools, Effect("DieEff", hold)).GetComponent<ObjPoolerScript>();
            gm._mStonePooler = Pool("StonePool", pools, Effect("StoneEff", hold)).GetComponent<ObjPoolerScript>();
            var mnrEff = Make<MnrEffScript>("MnrEff", hold);
            // The mineral effect template disables itself after 1 second.
            mnrEff.gameObject.AddComponent<DisableScript>()._destroyTime = 1f;
            gm._mnrEffPooler = Pool("MnrEffPool", pools, mnrEff.gameObject).GetComponent<ObjPoolerScript>();

            // Order matters. Windows reads what Hud kept. Popups looks up CharBoard1, TopBtn and
            // others by name, which Hud and Windows must already have made.
            Hud(ui, gm);
            Windows(ui, gm);
            Popups(ui, gm);
            Services(ui, gm);

            // Wire runs last so every script exists. It fills only fields still null, so every
            // reference set above is kept.
            Wire();
            // The settings window starts shown and hides at once, so its OnEnable restores the kept sound toggles.
            gm.windows[11].gameObject.SetActive(true);
            root.SetActive(true);
            // gm.windows[11] is MenuWindow, id 12, the one holding SettingScript. It is not the
            // offline reward window, which is index 10.
            gm.windows[11].HideAlternative();
        }

        static GameObject Pool(string name, Transform parent, GameObject template)
        {
            // Every pool built here gets 10 objects.
            var pool = Make<ObjPoolerScript>(name, parent);
            pool.pooledObject = template;
            pool.pooledAmount = 10;
            return pool.gameObject;
        }

        static GameObject WeaponTemplate(Transform hold)
        {
            var w = Make<WeaponAttack>("Weapon", hold);
            // The weapon gets a 40 by 40 box tagged Weapon, with a kinematic body.
            Box(w.gameObject, 40, 40, "Weapon", body: true);
            return w.gameObject;
        }

        static GameObject FloorTemplate(Transform hold)
        {
            var floor = Make<DungeonButton>("Floor", hold);
            // The 1100 by 300 box is the floor's whole area. The four Fill-made children start
            // hidden.
            Box(floor.gameObject, 1100, 300, "Dungeon");
            foreach (var off in new[] { floor._demon, floor._finger, floor._centerObj, floor._eff }) off.SetActive(false);
            // The centre lock shows one floor's _centerObj at a time, and the view centres on it.
            Obj("Centre", Add<UICenterOnChild>(floor._centerObj).transform);
            // The true boss's demon ends the way on floorLimit, short of the soldiers' step to the next floor (x 400).
            floor._demon.transform.localPosition = new Vector3(340, -60, 0);
            Box(floor._demon, 40, 200, "Obj");
            // The enemy sits at x 200, y -60, the row shared by the chests, the doors and the
            // demon.
            var enemy = Make<Enemy>("Enemy", floor.transform, 200, -60);
            Box(enemy.gameObject, 80, 120, "Enemy", body: true);
            enemy._enemyObj.AddComponent<UISprite>();
            enemy._enemyObj.AddComponent<UISpriteAnimation>();
            enemy._bossUI.SetActive(false);
            floor.enemyObj = new[] { enemy.gameObject };
            // Both chests start hidden, at x 0 and x 40.
            floor.chest01 = Chest("Chest1", floor.transform, 0);
            floor.chest02 = Chest("Chest2", floor.transform, 40);
            foreach (var door in new[] { floor._doorLeftObj, floor._doorRightObj })
            {
                // Each door's 40-wide box spans 500 to 540 from the centre. That stays inside the
                // floor box's half-width of 550.
                door.transform.localPosition = new Vector3(door == floor._doorLeftObj ? -520 : 520, -60, 0);
                Box(door, 40, 200, "Door");
                door.AddComponent<Animator>();
                door.AddComponent<Door>();
            }
            return floor.gameObject;
        }

        static GameObject Chest(string name, Transform floor, float x)
        {
            var chest = Make<ChestScript>(name, floor, x, -60, active: false);
            Box(chest.gameObject, 40, 60, "Chest");
            // The end of the open animation takes the opened chest away.
            chest._chestAnim.onStateFinished = p => chest.StartCoroutine("DestroySelf");
            return chest.gameObject;
        }

        static GameObject MineTemplate(Transform hold)
        {
            // FloorInfo is added without Make, so it is not filled yet. The Fill at the end runs
            // only after _minerSpawn, _minerSet, _goblin and _gobScr are set, and makes children
            // only for fields still null.
            var mine = Obj("Mine", hold).AddComponent<FloorInfo>();
            Box(mine.gameObject, 1100, 300, "Mine");
            // Sisco switches it on to centre the view on the goblin's mine.
            mine.gameObject.AddComponent<UICenterOnChild>().enabled = false;
            mine._minerSpawn = Obj("_minerSpawn", mine.transform);
            // Seven hidden miners at x -300, -210 and so on up to 240 (-300 + 90 × 6).
            mine._minerSet = Enumerable.Range(0, 7).Select(i =>
            {
                var miner = Make<MineralCon>("Miner" + (i + 1), mine._minerSpawn.transform, -300 + 90 * i, -60, active: false);
                return miner.gameObject;
            }).ToArray();
            var goblin = Make<GoblinScript>("Goblin", mine.transform, active: false);
            goblin._tA.enabled = false;
            goblin._tA.onFinished = goblin.DisableAct;
            // += appends, so when the goblin's fade ends DisableAct runs first and SiscoSend
            // second.
            goblin._tA.onFinished += mine.SiscoSend;
            Tap(goblin.gameObject, mine.GoblinClick);
            mine._goblin = goblin.gameObject;
            mine._gobScr = goblin;
            Fill(mine);
            return mine.gameObject;
        }

        static GameObject Soldier(int id, Transform parent, GameObject spawn)
        {
            // Soldiers start hidden at x -500. Unlike Box's body option, this Rigidbody is left
            // non-kinematic.
            var s = Make<SoldierScript>("Soldier" + id, parent, -500, 0, active: false);
            s._sID = id;
            s._sSpawn = spawn;
            s._soldierObj.AddComponent<UISprite>();
            s._soldierObj.AddComponent<UISpriteAnimation>();
            s._barrierObj.SetActive(false);
            Box(s.gameObject, 50, 80, "Soldier");
            s.gameObject.AddComponent<Rigidbody>();
            return s.gameObject;
        }

        static GameObject CoinTemplate(Transform hold)
        {
            var coin = Make<GoldEffMove>("Coin", hold);
            // Make already filled these fields with Fill-made children. Here they are pointed at
            // components on the coin's own object.
            coin._rigidBody = coin.gameObject.AddComponent<Rigidbody>();
            coin._tweenTransform = coin.gameObject.AddComponent<TweenTransform>();
            coin._tweenTransform.duration = 0.5f;
            coin._tweenTransform.enabled = false;
            coin._moveTime = 0.2f;
            coin._upTime = 0.1f;
            coin._textSpeed = 0.3f;
            // The coin gets a 20 by 20 box tagged Gold.
            Box(coin.gameObject, 20, 20, "Gold");
            return coin.gameObject;
        }

        static GameObject TextTemplate(string name, Transform hold)
        {
            var text = Make<DamTextScript>(name, hold);
            // Each text tweens for 0.5 seconds and disables itself after 1 second.
            text._tPos = text.gameObject.AddComponent<TweenPosition>();
            text._tPos.duration = 0.5f;
            text.gameObject.AddComponent<DisableScript>()._destroyTime = 1f;
            return text.gameObject;
        }

        static GameObject Effect(string name, Transform hold)
        {
            var eff = Obj(name, hold);
            // Effects are bare objects that disable themselves after 0.5 seconds.
            eff.AddComponent<DisableScript>()._destroyTime = 0.5f;
            return eff;
        }

        static void Hud(Transform ui, GM gm)
        {
            // HUD sits at y 560, which is 0.875 world units at the root's scale. The three
            // counters are spaced 250 apart, with the floor label below them.
            hudObj = Obj("HUD", ui, 0, 560);
            var hud = hudObj.transform;
            gm._goldLabel = Make<UILabel>("Gold", hud, -250, 0);
            gm._cashLabel = Make<UILabel>("Cash", hud, 0, 0);
            gm._mStoneLabel = Make<UILabel>("ManaStone", hud, 250, 0);
            gm._floorLabel = Make<UILabel>("Floor", hud, 0, -40);
            var icon = Make<GoldIcon>("GoldIcon", hud, -300, 0);
            Box(icon.gameObject, 60, 60, "GoldIcon");
            gm._goldIcon = icon.transform;
            gm._stageMsgObj = Obj("StageMsg", hud, 0, -200, active: false);
            // Add puts the label on StageMsg itself rather than on a child.
            gm._stageMsgLabel = Add<UILabel>(gm._stageMsgObj);
            gm._floorEffObj = Make<FloorEffScript>("FloorEff", hud, active: false).gameObject;
            gm.compReGetTextObj = Make<UILabel>("CompReGetText", hud, active: false).gameObject;
            gm.reGetTextObj = Make<UILabel>("ReGetText", hud, active: false).gameObject;
            gm._scrollDrag = Make<UIDragScrollView>("ScrollDrag", ui);

            // At -1100 under HUD, the skill bar ends at y -540 in the UI root.
            var skills = skillManager = Make<SkillManager>("SkillManager", hud, 0, -1100);
            var buttons = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // Four hidden skill buttons at x -200, -70, 60 and 190. Each is gated by its own
                // _skillBtn.
                var b = Make<SkillBtnUI>("Skill" + (i + 1), skills.transform, -200 + 130 * i, 0, active: false);
                b._skillID = i;
                Tap(b.gameObject, b.SkillAct, b._skillBtn);
                buttons[i] = b.gameObject;
            }
            skills._skill01 = buttons[0]; skills._skill02 = buttons[1]; skills._skill03 = buttons[2]; skills._skill04 = buttons[3];

            var combo = Make<ComboScript>("Combo", hud, 0, -80);
            combo._icon.gameObject.AddComponent<UISpriteAnimation>();
            combo._comboEff.SetActive(false);
            var walp = Make<WalpredoScr>("Walpredo", hud, 250, -150);
            var top = Make<TopBotBtn>("TopBot", hud, 300, -300);
            // Its centring points sit in the scroll view: B1's row, and below the deepest floor there can be.
            top._topCenterScr.transform.SetParent(playObj.transform, false);
            Obj("Top", top._topCenterScr.transform, 0, 295);
            top._botCenterScr.transform.SetParent(playObj.transform, false);
            // If floorHeight were 300 and floorLimit 100, Bottom would sit at 295 - 30000 =
            // -29705. That is below the deepest floor row.
            Obj("Bottom", top._botCenterScr.transform, 0, 295 - gm.floorHeight * gm.floorLimit);
            // Only the top centring point starts enabled.
            top._botCenterScr.enabled = false;
            Tap(Obj("TopBtn", top.transform), top.MoveTop);
            Tap(Obj("BottomBtn", top.transform), top.MoveBottom);
            var lockScr = Make<CenterLockScript>("CenterLock", hud, 300, -400);
            Tap(lockScr.gameObject, lockScr.CenterLockAct);
            lockScr._lockObj.SetActive(false);
            lockScr._ui = new[] { top.gameObject };
            var chars = Make<CharsManager>("Chars", hud, 0, -300);
            // The helpers are named Helper5 to Helper10. charsObj[3] is Helper8: it carries
            // HelperEff3 and its tap runs SiscoAct.
            chars.charsObj = Enumerable.Range(0, 6).Select(i => Obj("Helper" + (i + 5), chars.transform, active: false)).ToArray();
            chars.charsEff = Enumerable.Range(0, 4).Select(i => Obj("HelperEff" + i, chars.transform, active: false)).ToArray();
            chars.charsEff[3].transform.SetParent(chars.charsObj[3].transform, false);
            // Three-slot arrays with empty entries.
            chars._goblinSpawn = new int[3];
            chars._centerScript = new UICenterOnChild[3];
            chars._gobObj = new GameObject[3];
            Tap(chars.charsObj[3], chars.SiscoAct);
            var aom = Make<AddObjManager>("Storage", hud, -250, -300);
            aom._storLev = new[] { 2, 3, 4, 5 };
            aom._storEffObj.SetActive(false);
            aom._SubStorEffObj.SetActive(false);
            Tap(aom._storDoor.gameObject, aom.StorDoor);
            Tap(aom._questDoor.gameObject, aom.QuestDoorToggle);

            // Menu buttons that open the windows.
            menuBar = Obj("MenuBar", ui, 0, -600);
            // Window 11 (the offline reward) opens from its own icon, AutoRewBtn.
            string[] menus = { "HeroBtn", "ItemBtn", "SoldierBtn", "CraftBtn", "ShopBtn", "PickaxBtn", "BossBtn", "QuestBtn", "RecordBtn", "RaidBtn", null, "MenuBtn" };
            // id is declared inside the loop, so each closure keeps its own value. Example:
            // ShopBtn is at i 4, x -90, and opens window 5. The null at index 10 leaves window 11
            // without a menu button.
            for (int i = 0; i < menus.Length; i++)
            {
                int id = i + 1;
                if (menus[i] == null) continue;
                Tap(Obj(menus[i], menuBar.transform, -330 + 60 * i, 0), () => { gm.CloseUIWindows(); UIWindow.GetWindow(id).ShowAlternative(); });
            }
        }

        static UIWindow Window(Transform ui, int id, string name)
        {
            // Windows start hidden and are found by windowId.
            var w = Make<UIWindow>(name, ui, active: false);
            w.windowId = id;
            return w;
        }

        static T Board<T>(string name, Transform parent) where T : Component { return Make<T>(name, parent); }

        static void Windows(Transform ui, GM gm)
        {
            var w = new UIWindow[14];
            string[] names = { "HeroWindow", "ItemWindow", "SoldierWindow", "CraftWindow", "ShopWindow", "PickaxWindow", "BossWindow",
                "QuestWindow", "RecordWindow", "RaidWindow", "AutoRewardWindow", "MenuWindow", "CashWindow", "UpdateWindow" };
            for (int i = 0; i < 14; i++) w[i] = Window(ui, i + 1, names[i]);
            // gm.windows holds ids 1 to 13 at indexes 0 to 12. UpdateWindow (id 14) is left out.
            gm.windows = w.Take(13).ToArray();

            // 1: hero upgrades.
            var wm1 = Add<WM>(w[0].gameObject); wm1._chk = 1;
            var chars = new Board_Char[9];
            // Boards are numbered 1 to 9. A plain tap runs Btn10100Chk and then BuyActive, gated
            // by _Btn. "Buy10" and "Buy100" are gated by the UIButtonExtended on the matching
            // hidden button.
            for (int i = 0; i < 9; i++)
            {
                var b = chars[i] = Board<Board_Char>("CharBoard" + (i + 1), w[0].transform);
                b._cID = i + 1;
                b._Btn10.SetActive(false); b._Btn100.SetActive(false);
                b._Btn10Ex = b._Btn10.AddComponent<UIButtonExtended>();
                b._Btn100Ex = b._Btn100.AddComponent<UIButtonExtended>();
                var tap = Tap(b.gameObject, () => { b.Btn10100Chk(); b.BuyActive(); }, b._Btn);
                tap.methods = new[] { "Buy10", "Buy100" };
                tap.gates = new UIButton[] { b._Btn10Ex, b._Btn100Ex };
            }
            Add<BoardManager>(w[0].gameObject).boardSet = chars.Select(c => c.gameObject).ToArray();
            var skills = skillManager;
            // The skill boards are CharBoard5 to CharBoard8.
            skills._board01 = chars[4]; skills._board02 = chars[5]; skills._board03 = chars[6]; skills._board04 = chars[7];

            // 2: equipment.
            var wm2 = Add<WM>(w[1].gameObject); wm2._chk = 2;
            // Five recipe boards and five item boards, with types 0 to 4. The manager's boardSet
            // lists the recipes first.
            wm2._boardSet = Enumerable.Range(0, 5).Select(t => ItemBoard("RecipeBoard" + (t + 1), w[1].transform, t, true)).ToArray();
            wm2._boardComp = Enumerable.Range(0, 5).Select(t => ItemBoard("ItemBoard" + (t + 1), w[1].transform, t, false)).ToArray();
            Add<BoardManager>(w[1].gameObject).boardSet = wm2._boardSet.Concat(wm2._boardComp).ToArray();
            var rnd = Board<GetRandom>("GetRandom", w[1].transform);
            Tap(rnd.RecipeBtn.gameObject, rnd.RandomRecipe, rnd.RecipeBtn);
            Tap(rnd.CompBtn.gameObject, rnd.RandomComp, rnd.CompBtn);

            // 3: soldiers.
            var wm3 = Add<WM>(w[2].gameObject); wm3._chk = 3;
            gm._WM3 = wm3;
            var info = Board<SSkillInfo>("SoldierInfo", w[2].transform);
            // The soldier info panel starts hidden and costs 100 cash. Every soldier board shares
            // it.
            info.gameObject.SetActive(false);
            info._needCash = 100;
            Tap(info._btn.gameObject, info.BuyByCash, info._btn);
            Tap(Obj("RetireBtn", info.transform), info.RetireToggle);
            wm3._boardSet = Enumerable.Range(1, 10).Select(i =>
            {
                var b = Board<Board_S>("SoldierBoard" + i, w[2].transform);
                b._sID = i; b._WM3 = wm3; b._SSInfo = info;
                b._Btn10.AddComponent<UIButtonExtended>(); b._Btn100.AddComponent<UIButtonExtended>();
                b._Btn10.SetActive(false); b._Btn100.SetActive(false);
                var tap = Tap(b.gameObject, () => { b.Btn10100Chk(); b.BuyActive(); }, b._Btn);
                tap.methods = new[] { "Buy10", "Buy100" };
                // These boards do not keep the extended buttons, so the gates are looked up with
                // GetComponent.
                tap.gates = new UIButton[] { b._Btn10.GetComponent<UIButtonExtended>(), b._Btn100.GetComponent<UIButtonExtended>() };
                b.gameObject.SetActive(false);
                return b.gameObject;
            }).ToArray();

            // 4: minerals, storage and special crafts.
            var mnr = Add<MnrList>(w[3].gameObject);
            mnr._boardSet = Enumerable.Range(1, 13).Select(i =>
            {
                var b = Board<Board_Mnr>("MnrBoard" + i, w[3].transform);
                b._4ID = i;
                Tap(b.gameObject, b.SellActive, b._Btn);
                return b.gameObject;
            }).ToArray();
            mnr._board_Scraft = Enumerable.Range(1, 10).Select(i =>
            {
                var b = Board<Board_SCraft>("SCraftBoard" + i, w[3].transform);
                b._id = i;
                // A plain tap crafts, gated by _btn01. "BuyActive" is gated by _btn02.
                var tap = Tap(b.gameObject, b.CraftActive, b._btn01);
                tap.methods = new[] { "BuyActive" };
                tap.gates = new UIButton[] { b._btn02 };
                return b;
            }).ToArray();
            var stor = Board<Board_Storage>("StorageBoard", w[3].transform);
            stor._needMnr = new float[13];
            Tap(stor.gameObject, stor.BuyActive, stor._Btn);
            // With the button under _btnObj, hiding _btnObj makes Program.Tap refuse the tap,
            // because the gate is no longer active in the hierarchy.
            stor._Btn.transform.SetParent(stor._btnObj.transform, false);

            // 5: shop.
            var wm5 = Add<WM>(w[4].gameObject); wm5._chk = 5;
            var shops = Enumerable.Range(1, 18).Select(i =>
            {
                var b = Board<Board_Shop>("Shop" + i, w[4].transform);
                b._ID = i;
                Tap(b.gameObject, b.BuyActive, b._Btn);
                return b.gameObject;
            }).ToArray();
            // Shop1 to Shop16 go to _boardSet, and Shop17 and Shop18 to _boardComp.
            wm5._boardSet = shops.Take(16).ToArray();
            wm5._boardComp = shops.Skip(16).ToArray();

            // 6: pickaxes.
            var wm6 = Add<WM>(w[5].gameObject); wm6._chk = 6;
            wm6._boardSet = Enumerable.Range(0, 8).Select(i =>
            {
                var b = Board<Board_PickAx>("PickaxBoard" + (i + 1), w[5].transform);
                // List ids 400 to 407 pair with user item slots 0 to 7.
                b._listID = 400 + i; b._userItemID = i; b._WM6 = wm6;
                b._needMnr = new float[13];
                Tap(b.gameObject, b.BuyActive, b._Btn);
                // The button parts move under _btnObj so they hide together. The used text starts
                // hidden under _usedTextObj.
                foreach (Component c in new Component[] { b._Btn, b._btnText, b._btnForeground }) c.transform.SetParent(b._btnObj.transform, false);
                b._usedText.transform.SetParent(b._usedTextObj.transform, false);
                b._usedTextObj.SetActive(false);
                b.gameObject.SetActive(false);
                return b.gameObject;
            }).ToArray();

            // 7: boss buff; 10: raid.
            var boss = Add<BossBuffManager>(w[6].gameObject);
            Tap(boss._bossBuffBtn.gameObject, boss.BossBuffBuy, boss._bossBuffBtn);
            var raid = Make<RaidManager>("Raid", w[9].transform);
            // The raid manager gets the HUD, the menu bar and the play area.
            raid.uiObj = hudObj;
            raid.uiBotObj = menuBar;
            raid.playObj = playObj;
            Tap(Obj("EnterBtn", raid.transform), raid.EnterBtnActive);
            Tap(Obj("BackBtn", raid.transform), raid.EnterPreBtnActive);

            // 8: quests and records.
            Add<WM_Quest>(w[7].gameObject);
            for (int i = 1; i <= 16; i++)
            {
                var b = Board<Board_Quest>("QuestBoard" + i, w[7].transform);
                b._id = i;
                b._iconName = new[] { "ManaStone", "Cash01" };
                b._used.gameObject.SetActive(false);
                // A claim may show an ad too (AdmobManager.RandomShowAd: "quest completion ad").
                Tap(b.gameObject, () => { b.BuyActive(); gm._AdmobManager.RandomShowAd(); }, b._btn);
            }
            var dq = Make<DQScript>("DailyQuests", w[7].transform);
            // Daily boards are numbered 0 to 2, and their button parts sit under _btnObj.
            dq._boardSet = Enumerable.Range(0, 3).Select(i =>
            {
                var b = Board<Board_DQ>("DailyBoard" + (i + 1), dq.transform);
                b._boardNum = i;
                b._btn.transform.SetParent(b._btnObj.transform, false);
                b._btnText.transform.SetParent(b._btnObj.transform, false);
                b._used.gameObject.SetActive(false);
                Tap(b.gameObject, () => { b.BuyActive(); gm._AdmobManager.RandomShowAd(); }, b._btn);
                return b.gameObject;
            }).ToArray();
            var archive = Make<ArchiveInfo>("Records", w[7].transform);
            archive._infoText = Enumerable.Range(0, 18).Select(i => Make<UILabel>("Record" + i, archive.transform)).ToArray();

            // 9: ranking board.
            var gp = Add<GPScript>(w[8].gameObject);
            // Five rank thresholds, with the _tp1 tween switched off.
            gp.rankStandard = new[] { 1, 3, 10, 50, 100 };
            gp._tp1.enabled = false;
            Tap(Obj("RankToggle", w[8].transform), gp.BoardToggle);

            // 11: offline reward.
            var auto = Add<AutoReward>(w[10].gameObject);
            // One label, background and icon for each of the 13 minerals.
            auto.mnrLabel = Enumerable.Range(0, 13).Select(i => Make<UILabel>("MnrReward" + i, auto.transform)).ToArray();
            auto.bgBoard = Enumerable.Range(0, 13).Select(i => Make<UISprite>("MnrBg" + i, auto.transform)).ToArray();
            auto.mnrIcon = Enumerable.Range(0, 13).Select(i => Make<UISprite>("MnrIcon" + i, auto.transform)).ToArray();
            // Taking the reward hides its icon and the manager, so it is paid once per return.
            Tap(Obj("OkBtn", w[10].transform), () => { gm._autoRewObj.GetComponent<AutoRewManager>().BtnDisable(); w[10].HideAlternative(); });

            // 12: menu and settings.
            var set = Add<SettingScript>(w[11].gameObject);
            set._credit = Make<CreditScript>("Credit", ui, active: false).gameObject;
            var credit = set._credit.GetComponent<CreditScript>();
            credit._speed = 0.5f;
            Tap(set._bgmBtn.gameObject, set.BGMToggle);
            Tap(set._sfxBtn.gameObject, set.SoundToggle);
            // settingActs, acts and own are matched by index. ShareBtn has no act here because
            // ShareScript makes it below. Each script-owned object is renamed to its command name
            // so "tap LanguageBtn" finds it. The others get a new child of the window.
            string[] settingActs = { "DripBtn", "LanguageBtn", "ReviewBtn", "CafeBtn", "PrivacyBtn", "PageBtn", "RankingBtn", "AchievementsBtn", "IntroBtn", "CreditBtn", "CouponBtn", "CloudSaveBtn", "CloudLoadBtn", "ShareBtn" };
            Action[] acts = { set.DripToggle, set.LngControl, set.ReviewOpen, set.CafeOpen, set.PrivateInfo, set.FaceBookOpen, set.RankingView,
                set.AchievementsView, set.IntroView, set.CreditView, set.CouponSend, set.CloudSaveAct, set.CloudLoadAct, null };
            // The buttons the script itself hides on some builds are its own objects.
            GameObject[] own = { null, set._lngBtnObj, null, set._cafeBtnObj, null, null, null, null, null, set._creditBtnObj, set._couponBtnObj, null, null, null };
            for (int i = 0; i < settingActs.Length; i++)
                if (acts[i] != null) { var b = own[i] ?? Obj(settingActs[i], w[11].transform); b.name = settingActs[i]; Tap(b, acts[i]); }
            var coupon = Make<CouponScript>("Coupons", w[11].transform);
            // Codes and rewards are matched by index within each list.
            coupon.publicCouponList = new[] { "HELLO2026" };
            coupon.publicCouponRew = new[] { 50 };
            coupon.jpnCouponList = new[] { "KONNICHIWA" };
            coupon.jpnCouponRew = new[] { 50 };
            var share = Make<ShareScript>("Share", w[11].transform);
            share._btn.name = "ShareBtn";
            Tap(share._btn.gameObject, share.ShareActive, share._btn);

            // 13: cash confirm; 14: forced update.
            var cash = Add<BuyCashTemScr>(w[12].gameObject);
            // The cash confirm uses CharBoard9, CharBoard2 and the mineral list. No only hides
            // window 13.
            cash._subStorBoard = chars[8];
            cash._mStoneBoard = chars[1];
            cash._mnrList = mnr;
            Tap(Obj("YesBtn", w[12].transform), cash.BuyActive);
            Tap(Obj("NoBtn", w[12].transform), w[12].HideAlternative);
            var quit = Add<UpdateQuit>(w[13].gameObject);
            Tap(Obj("UpdateBtn", w[13].transform), quit.UpdateQuitAct);
        }

        static GameObject ItemBoard(string name, Transform parent, int type, bool recipe)
        {
            // A plain tap runs BuyActive, gated by _Btn. "BuyByCash" is gated by _btn02.
            var b = Board<Board>(name, parent);
            b._type = type;
            b._recipeChk = recipe;
            b._needMnr = new float[13];
            var tap = Tap(b.gameObject, b.BuyActive, b._Btn);
            tap.methods = new[] { "BuyByCash" };
            tap.gates = new UIButton[] { b._btn02 };
            return b.gameObject;
        }

        static void Popups(Transform ui, GM gm)
        {
            var item = Make<ItemPopUp>("ItemPopUp", ui, active: false);
            // The Tap components go on the Fill-made button children.
            Tap(item._btn01, item.ShareActive);
            Tap(item._btn02, item.DisableSelf);
            gm._ItemPopUp = item;
            var sp = Make<SoldierPopUp>("SoldierPopUp", ui, active: false);
            Tap(sp.gameObject, sp.DisableSelf);
            gm._SoldierPopUp = sp;
            var notice = Make<Item_notice>("ItemNotice", ui, active: false);
            // Eight hidden notice slots, each with a sprite and an Amount label. _resName is
            // matched to them by slot, and _type starts as eight nulls.
            notice._noticeObj = Enumerable.Range(0, 8).Select(i => Obj("Notice" + i, notice.transform, active: false)).ToArray();
            notice._noticeSpr = notice._noticeObj.Select(o => o.AddComponent<UISprite>()).ToArray();
            notice._noticeTxt = notice._noticeObj.Select(o => Make<UILabel>("Amount", o.transform)).ToArray();
            notice._resName = new[] { "key_gold", "key_silver", "Cash01", "ManaStone", "GoldBoost", "AutoAttack", "RedMiner", "Gold" };
            notice._type = new string[8];
            Tap(notice.gameObject, notice.DisableSelf);
            gm._Item_notice = notice;

            var intro = Make<IntroScript>("Intro", ui, active: false);
            intro.introText = Enumerable.Range(0, 5).Select(i => Make<UILabel>("IntroText" + i, intro.transform)).ToArray();
            intro.introSprText = Enumerable.Range(0, 12).Select(i => Make<UILabel>("IntroCaption" + i, intro.transform)).ToArray();
            intro.introDelay = 0.5f;
            intro.tweenDelay = 0.5f;
            Tap(intro.nextBtn.gameObject, intro.NextIntro);
            gm.introObj = intro.gameObject;

            // Tuto is built active, unlike the other popups.
            var tuto = Make<TutoScript>("Tuto", ui);
            // What each step points at: floor, goblin and mine are set by the script when they exist.
            string[] targets = { null, "CharBoard1", "SoldierBoard1", "TopBtn", null, "CharBoard3", "MnrBoard1", null, "Skill1", "RecipeBoard1", "CharBoard9" };
            var all = Loop.FindAll<Transform>();
            // The transform list is taken once, here, so only objects built so far can match. A
            // null or unmatched name leaves that step's entry null. Example: step 3 points at
            // TopBtn from Hud.
            tuto.tutoTransform = targets.Select(n => all.FirstOrDefault(t => t.name == n)).ToArray();
            tuto.menuScroll = Enumerable.Range(0, 4).Select(i => Make<UIScrollBar>("MenuScroll" + i, tuto.transform)).ToArray();
            tuto.tutoFinger.SetActive(false);
            tuto.tutoBG.SetActive(false);
            // The background moves under the finger, so the two hide and show together.
            tuto.tutoBG.transform.SetParent(tuto.tutoFinger.transform, false);
            Tap(tuto.tutoFinger, tuto.FingerTouch);
        }

        static void Services(Transform ui, GM gm)
        {
            var svc = Obj("Services", ui).transform;
            var auto = Make<AutoRewManager>("AutoRew", svc, active: false);
            // The reward icon hangs from the UI root rather than from Services, and starts hidden.
            auto._Btn = Obj("AutoRewBtn", ui, active: false);
            Tap(auto._Btn, auto.AutoRewardPopUp);
            gm._autoRewObj = auto.gameObject;
            Make<AdMediation>("AdMediation", svc);
            var admob = Make<AdmobManager>("AdmobManager", svc);
            admob.rectId = "rect";
            admob.bannerId = "banner";
            admob.fullScrId = "interstitial";
            var video = Make<ChestVideoScript>("ChestVideo", svc);
            Tap(video._btn.gameObject, video.BtnActive);
            var pf = Make<PlayFabManager>("PlayFab", svc);
            pf._versionCode = VersionCode;
            pf.TitleId = "GAME1";
            pf.TitleId_02 = "GAME2";
            var push = Make<NotificationScr>("Notifications", svc);
            // All three reminder flags are switched on.
            push._nextDayPush = push._threeDaysPush = push._oneWeekPush = true;
            gm.googleAnalytics = Make<GoogleAnalyticsV4>("Analytics", svc);
            Make<GoogleAnalyticsTracker>("AnalyticsTracker", svc);
        }
    }
}
