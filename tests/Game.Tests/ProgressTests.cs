/*
 * Checks progression, rewards and the missions flow against the booted game. TestWorld.Boot starts
 * the game on a fresh data directory, and Restart boots again on that directory so saved state can
 * be checked. PlayLevel goes through GotoLevel and, for every level but the intro cutscene, adds a
 * CollectableTarget and a LevelManager before EndLevel and SaveLevel. Progression therefore sees a
 * finished level with its piece collected or not. The missions helpers reach panels through
 * m_ScrollList items, and BuildCutscene assembles a CutsceneManager and its visual from plain
 * GameObjects.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// A property rather than a field, so every use reads the current ProgressionManager.Instance,
    /// including the new one after Restart.
    /// </summary>
    static ProgressionManager P { get { return ProgressionManager.Instance; } }

    static string Loc(string key) { return LocalizationManager.Instance.GetString(key); }

    static void RunUntil(string scene)
    {
        // Allows up to 300 frames for the scene, then asserts its name, so a scene that never
        // loads fails instead of hanging.
        for (int i = 0; i < 300 && Application.loadedLevelName != scene; i++) Engine.Step();
        Assert.Equal(scene, Application.loadedLevelName);
    }

    static void Restart(string dir)
    {
        // SetDataPath has to come after Reset and before Boot so that the new boot reads the files
        // the previous run saved in dir.
        Engine.Reset();
        Engine.SetDataPath(dir);
        TestWorld.Boot();
    }

    // Plays a level: its scene, and in a played level a LevelManager counting one piece.
    static void PlayLevel(int world, int level, bool collectPiece)
    {
        P.GotoLevel(world, level);
        Engine.Run(0.1f);
        Assert.Equal("Level_" + world + "_" + level, Application.loadedLevelName);
        // The intro cutscene level gets no piece or LevelManager. In other levels the piece exists
        // before the LevelManager and a frame passes before AddPiece. Without collectPiece the
        // level ends with its piece uncollected.
        if (level != P.IntroCutsceneLevel)
        {
            new GameObject("Piece").AddComponent<CollectableTarget>();
            LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
            Engine.Step();
            if (collectPiece) levelManager.AddPiece();
        }
        // EndLevel and SaveLevel run for every level, the cutscene one included. The restart
        // checks depend on both having run.
        P.EndLevel();
        P.SaveLevel();
    }

    static T Child<T>(GameObject parent) where T : Component
    {
        // Each child is named after its component type and parented under the given object, so
        // BuildCutscene gets one hierarchy.
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    // The missions screen, then one panel per world.
    static MissionsScreen OpenMissions()
    {
        ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MissionsScreen);
        RunUntil("MissionsScreen");
        // Waits 0.3 seconds after the scene loads before handing back MissionsScreen.Instance,
        // since callers read panels right away.
        Engine.Run(0.3f);
        return MissionsScreen.Instance;
    }

    static Panel_MissionSelect Panel(MissionsScreen screen, int index)
    {
        // Items are cast to Component to reach their Panel_MissionSelect. Index 0 is world 1,
        // matching the CurrentWorld - 1 lookup of the snapped item.
        return ((Component)screen.m_ScrollList.items[index]).GetComponent<Panel_MissionSelect>();
    }

    static OneTapPopup Popup(string name)
    {
        OneTapPopup popup = PopupManager.Instance.m_CurrentPopup as OneTapPopup;
        // Matched by prefix, since an instantiated popup's name can carry Unity's "(Clone)"
        // suffix.
        Assert.StartsWith(name, popup.name);
        return popup;
    }

    // A cutscene as its scene holds it: the visual with one sprite per character, and the lines.
    static CutSceneVisual BuildCutscene(params string[] lines)
    {
        GameObject go = new GameObject("Cutscene");
        CutSceneVisual visual = Child<CutSceneVisual>(go);
        // Three character sprites, the name text and the speech text all hang under the root. The
        // CutsceneManager is added last, with the visual and the line keys. One Step starts it, so
        // the first line and character name are already shown on return.
        visual.m_CharacterSprites = new PackedSprite[3];
        for (int i = 0; i < visual.m_CharacterSprites.Length; i++) visual.m_CharacterSprites[i] = Child<PackedSprite>(go);
        visual.m_TextName = Child<SpriteText>(go);
        visual.m_TextSpeak = Child<SpriteText>(go);
        CutsceneManager cutscene = go.AddComponent<CutsceneManager>();
        cutscene.m_CutSceneVisual = visual;
        cutscene.m_StringSequence = lines;
        Engine.Step();
        return visual;
    }

    static void Tap()
    {
        // The touch is set for a single frame and then cleared, so each Tap counts as one press
        // rather than a held finger.
        Engine.SetTouches(new Touch(0, Vector2.zero, Vector2.zero, TouchPhase.Began));
        Engine.Step();
        Engine.SetTouches();
    }

    [Fact]
    public void ShopCallbacksGrantOnlyOnSuccess()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        ShopManager shop = ShopManager.Instance;
        ApplicationManager app = ApplicationManager.Instance;

        // Failed and cancelled statuses leave all counts at zero and every unlimited flag false.
        shop.PurchaseMagnetCallback(PurchaseManager.PurchaseStatus.failed);
        shop.PurchaseBundleCallback(PurchaseManager.PurchaseStatus.cancelled);
        shop.PurchaseBundleUnlimitedCallback(PurchaseManager.PurchaseStatus.failed);
        Assert.Equal(0, P.m_Magnets + P.m_MasterKeys + P.m_Unfreezes);
        Assert.False(P.m_MagnetsUnlimited || P.m_MasterKeysUnlimited || P.m_UnfreezesUnlimited);

        // Each single callback adds one pack and the bundle adds Bundle packs of each item.
        // Magnets thus total QtyMagnetInPack * (1 + BundleMagnet); with a pack of 3 and a bundle
        // of 2, that is 3 * 3 = 9.
        shop.PurchaseMagnetCallback(PurchaseManager.PurchaseStatus.successful);
        shop.PurchaseMasterCallBack(PurchaseManager.PurchaseStatus.successful);
        shop.PurchaseUnfreezeCallback(PurchaseManager.PurchaseStatus.successful);
        shop.PurchaseBundleCallback(PurchaseManager.PurchaseStatus.successful);
        Assert.Equal(app.QtyMagnetInPack * (1 + app.BundleMagnet), P.m_Magnets);
        Assert.Equal(app.QtyKeyInPack * (1 + app.BundleKey), P.m_MasterKeys);
        Assert.Equal(app.QtyGunInPack * (1 + app.BundleFreeze), P.m_Unfreezes);

        // Unlimited master keys set only the keys' flag. The unlimited bundle then sets both the
        // magnet and unfreeze flags.
        shop.PurchaseMasterUnltdCallBack(PurchaseManager.PurchaseStatus.successful);
        Assert.True(P.m_MasterKeysUnlimited);
        Assert.False(P.m_MagnetsUnlimited);
        shop.PurchaseBundleUnlimitedCallback(PurchaseManager.PurchaseStatus.successful);
        Assert.True(P.m_MagnetsUnlimited && P.m_UnfreezesUnlimited);
    }

    [Fact]
    public void MasterKeysAreSpentOneAtATimeUnlessUnlimited()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        // One key and two uses: the second use finds none and the count stays at 0. With unlimited
        // keys a use leaves the count of 2 untouched.
        P.AddMasterKeys(1);
        P.UseMasterKey();
        P.UseMasterKey();
        Assert.Equal(0, P.m_MasterKeys);
        P.AddMasterKeys(2);
        P.MasterKeysUnlimited();
        P.UseMasterKey();
        Assert.Equal(2, P.m_MasterKeys);
    }

    [Fact]
    public void FinishedLevelsEarnMedalsUnlockTheNextWorldAndSurviveARestart()
    {
        string dir = TestWorld.Fresh();
        TestWorld.Boot();
        // Level 1-1 is the intro cutscene, so finishing it unlocks 1-2 but earns no medals.
        Assert.False(P.GetLevelData(1, 2).m_LevelUnlocked);

        PlayLevel(1, 1, false);
        Assert.True(P.GetLevelData(1, 1).m_LevelCompleted);
        Assert.True(P.GetLevelData(1, 2).m_LevelUnlocked);
        Assert.Equal(0, P.MedalsEarned());

        // Levels 2 to 4 with their pieces give 12 medals, 4 per level, and world 2 needs 3 more.
        // Level 5's 4 medals reach that, unlock world 2 and set m_WorldUnlockEarned to 2.
        for (int level = 2; level <= 4; level++) PlayLevel(1, level, true);
        Assert.Equal(12, P.MedalsEarned());
        Assert.False(P.IsWorldUnlocked(2));
        Assert.Equal(3, P.MedalsLeftToUnlock(2));

        PlayLevel(1, 5, true);
        Assert.True(P.IsWorldUnlocked(2));
        Assert.Equal(2, P.m_WorldUnlockEarned);

        // Finishing level 6 without its piece sets m_ShowPresidentMedals but leaves
        // m_WorldMedalEarned at -1. With every piece collected, the missions test gets 1.
        PlayLevel(1, 6, false);
        Assert.True(P.m_ShowPresidentMedals);
        Assert.Equal(-1, P.m_WorldMedalEarned);

        // After the restart, the world unlock, 1-6's completion and its missing AllPieces
        // objective all come back from the save. The 19 medals are 12 + 4 for level 5 + 3 for
        // level 6 without its piece.
        Restart(dir);
        Assert.True(P.IsWorldUnlocked(2));
        Assert.True(P.GetLevelData(1, 6).m_LevelCompleted);
        Assert.False(P.GetLevelData(1, 6).ObjectiveComplete(ProgressionManager.ObjectiveType.AllPieces));
        Assert.Equal(19, P.MedalsEarned());
        Assert.Equal(400, P.TotalPointsInMission(0));
    }

    [Fact]
    public void AReplayKeepsTheBestOfEachRunAndTheTimeMedalNeedsTheTime()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        // The first run collects the piece under a zero time objective and the second misses it
        // under 120 seconds. Afterwards both objectives read complete, so a replay without the
        // piece doesn't clear it, and the level holds 100 points and 4 medals.
        P.CheatUnlockMission(1);
        P.m_TimeObjective = 0.0f;
        PlayLevel(1, 2, true);
        P.m_TimeObjective = 120.0f;
        PlayLevel(1, 2, false);

        LevelData level = P.GetLevelData(1, 2);
        Assert.True(level.ObjectiveComplete(ProgressionManager.ObjectiveType.AllPieces));
        Assert.True(level.ObjectiveComplete(ProgressionManager.ObjectiveType.Time));
        Assert.Equal(100, level.m_TotalPoints);
        Assert.Equal(4, P.MedalsEarned());
    }

    [Fact]
    public void MissionsScreenPlaysTheRewardSequenceAndComingSoonAndBack()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        // All six levels with their pieces give m_WorldMedalEarned 1, which starts the reward
        // sequence when the missions screen opens.
        for (int level = 1; level <= 6; level++) PlayLevel(1, level, true);
        Assert.Equal(1, P.m_WorldMedalEarned);

        // The list holds one panel per world and snaps to the current world. During the sequence,
        // panel clicks and the back button are off and world 2's panel shows its lock.
        MissionsScreen screen = OpenMissions();
        Assert.Equal(P.WorldsCount, screen.m_ScrollList.items.Count);
        Assert.Same(screen.m_ScrollList.items[P.CurrentWorld - 1], screen.m_ScrollList.SnappedItem);
        Assert.False(Panel(screen, 0).m_AllowClicks);
        Assert.False(screen.m_BackButton.controlIsEnabled);
        Assert.True(Panel(screen, 1).m_Locked.activeSelf);

        // After 2.5 seconds world 1's medal animation plays and the presidential popup is up, with
        // panel clicks still off until it is tapped.
        Engine.Run(2.5f);
        Assert.Equal("MedalEarned", Panel(screen, 0).m_Medal.playingAnimName);
        Assert.Equal(Loc("ID_PresidentialMedal_Text"), Popup("PresidentPopup").m_Text.Text);
        Assert.False(Panel(screen, 0).m_AllowClicks);
        Popup("PresidentPopup").ScreenOnTap();

        // Another 2.5 seconds declassify world 2: the lock hides, the new-mission popup shows,
        // clicks come back and m_WorldUnlockEarned resets to -1.
        Engine.Run(2.5f);
        Assert.Equal("Declassified", Panel(screen, 1).m_Declassified.playingAnimName);
        Assert.False(Panel(screen, 1).m_Locked.activeSelf);
        Assert.Equal(Loc("ID_NewMission_Text"), Popup("GeneralMongerPopup").m_Text.Text);
        Assert.True(Panel(screen, 0).m_AllowClicks);
        Assert.Equal(-1, P.m_WorldUnlockEarned);
        Popup("GeneralMongerPopup").ScreenOnTap();
        Engine.Run(0.5f);

        // Scrolling to the last panel, the one that never unlocks, shows the "more to come" popup.
        screen.m_ScrollList.ScrollToItem(P.WorldsCount - 1, 0.5f);
        Assert.Equal(Loc("ID_More_Text"), Popup("GeneralMongerPopup").m_Text.Text);
        Popup("GeneralMongerPopup").ScreenOnTap();
        Engine.Run(0.5f);

        screen.Button_Back_OnClick();
        RunUntil("MainMenuScreen");
    }

    [Fact]
    public void FromAStartWithWorld1Played_TheMissionsListTheWorlds_AndATapOpensAnUnlockedOne()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        // CurrentWorldPlayed makes Play open the missions screen, and CheatUnlockMission(2) opens
        // world 2, so its panel loads Level_2_1.
        P.CurrentWorldPlayed();
        P.CheatUnlockMission(2);
        Object.FindObjectOfType<MainMenuScreen>().Button_Play_OnClick();
        RunUntil("MissionsScreen");
        Engine.Run(0.3f);

        MissionsScreen screen = MissionsScreen.Instance;
        Assert.Equal(P.WorldsCount, screen.m_ScrollList.items.Count);
        Assert.Equal(Loc("ID_MissionName_2"), Panel(screen, 1).m_TextName.Text);
        Panel(screen, 1).Button_Mission_OnClick();
        RunUntil("Level_2_1");
    }

    [Fact]
    public void APlayedWorldOpensItsLevels_WhereOnlyAnUnlockedOnePlays_AndBackReturns()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        P.CurrentWorldPlayed();
        Panel(OpenMissions(), 0).Button_Mission_OnClick();
        RunUntil("LevelScreen");
        Engine.Step();
        LevelScreen levels = Object.FindObjectOfType<LevelScreen>();
        Assert.Equal(Loc("ID_MissionName_1"), levels.m_Title.Text);
        // Level 2 is still locked, so its click leaves LevelScreen loaded after 0.5 seconds.
        // Escape returns to the missions, and level 1 then loads.
        levels.Button_Level2_OnClick();
        Engine.Run(0.5f);
        Assert.Equal("LevelScreen", Application.loadedLevelName);
        Engine.PressKey(KeyCode.Escape);
        RunUntil("MissionsScreen");
        Engine.Run(0.3f);
        Panel(MissionsScreen.Instance, 0).Button_Mission_OnClick();
        RunUntil("LevelScreen");
        Object.FindObjectOfType<LevelScreen>().Button_Level1_OnClick();
        RunUntil("Level_1_1");
    }

    [Fact]
    public void APanelTapOpensItsWorldOnlyWhenUnlockedAndAllowed()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        MissionsScreen screen = OpenMissions();
        // On a fresh profile, taps on world 2 and on the last world do nothing. After
        // EnableMissions(false) even world 1 does nothing. The scene check covers all three taps.
        Panel(screen, 1).Button_Mission_OnClick();
        Panel(screen, P.WorldsCount - 1).Button_Mission_OnClick();
        screen.EnableMissions(false);
        Panel(screen, 0).Button_Mission_OnClick();
        Engine.Run(0.5f);
        Assert.Equal("MissionsScreen", Application.loadedLevelName);

        screen.EnableMissions(true);
        Panel(screen, 0).Button_Mission_OnClick();
        RunUntil("Level_1_1");
    }

    [Fact]
    public void CutsceneTapsThroughItsLinesThenEndsTheLevelAndOpensTheMissions()
    {
        string dir = TestWorld.Fresh();
        TestWorld.Boot();
        P.CheatUnlockMission(1);
        P.GotoLevel(1, 6);
        RunUntil("Level_1_6");

        CutSceneVisual visual = BuildCutscene("ID_Intro01", "ID_Intro02");
        Assert.Equal(Loc("ID_CharacterName_0"), visual.m_TextName.Text);
        Assert.Equal(Loc("ID_Intro01"), visual.m_TextSpeak.Text);
        Tap();
        Assert.Equal(Loc("ID_Intro02"), visual.m_TextSpeak.Text);
        Assert.False(P.GetLevelData(1, 6).m_LevelCompleted);
        Tap();

        RunUntil("MissionsScreen");
        Assert.True(P.GetLevelData(1, 6).m_LevelCompleted);
        Assert.True(P.WorldPlayed(1));
        Assert.True(File.Exists(Path.Combine(dir, "User", "Guess", "ProgressLevelUser.svg")));
    }

    [Fact]
    public void EscapeSkipsTheIntroCutsceneToTheNextLevel()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        // Escape skips the intro to Level_1_2. The second press must not skip 1-2 as well, so only
        // 1-1 is completed and CurrentLevel is 2.
        P.GotoLevel(1, P.IntroCutsceneLevel);
        RunUntil("Level_1_1");
        BuildCutscene("ID_Intro01", "ID_Intro02", "ID_Intro03");

        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Engine.PressKey(KeyCode.Escape);   // pressed again before the next level loads
        RunUntil("Level_1_2");
        Assert.True(P.GetLevelData(1, 1).m_LevelCompleted);
        Assert.False(P.GetLevelData(1, 2).m_LevelCompleted);
        Assert.True(P.WorldPlayed(1));
        Assert.Equal(2, P.CurrentLevel);
    }

    [Fact]
    public void CheatUnlocksEverythingAndRemoveAchievementsResetsTheProfile()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        MainMenuScreen menu = Object.FindObjectOfType(typeof(MainMenuScreen)) as MainMenuScreen;

        // The cheat unlocks worlds 1 to WorldsCount - 1 with level 6 open and no medals needed,
        // but leaves the last world locked.
        menu.Button_Cheat_OnClick();
        for (int world = 1; world < P.WorldsCount; world++)
        {
            Assert.True(P.IsWorldUnlocked(world));
            Assert.True(P.GetLevelData(world, 6).m_LevelUnlocked);
            Assert.Equal(0, P.m_MedalsNeededToUnlock[world - 1]);
        }
        Assert.False(P.IsWorldUnlocked(P.WorldsCount));

        P.AddMagnets(3);
        AchievementManager.Instance.Notify(AchievementConfig.TYPE.QUANTITY_BASED, AchievementConfig.GROUP.NONE,
            new QuantityBasedStruct(AchievementConfig.ITEM.FLIP_WORLD, 1));
        // RemoveAchievements relocks world 2 and zeroes the magnets and the FLIP_WORLD achievement
        // count.
        menu.Button_RemoveAchievements_OnClick();
        Assert.False(P.IsWorldUnlocked(2));
        Assert.Equal(0, P.m_Magnets);
        Assert.Equal(0, AchievementManager.Instance.GetCount(AchievementConfig.ITEM.FLIP_WORLD));
    }

    [Fact]
    public void AnAchievementIsReportedOnceAtItsGoalAndItsCountSurvivesARestart()
    {
        string dir = TestWorld.Fresh();
        TestWorld.Boot();
        string report = "UnlockAchievement(" + AchievementConfig.Id(AchievementConfig.ITEM.FLIP_WORLD) + ")";
        // Quantities add up to 60, then 100, then 101. No report at 60, one at 100 and still one
        // at 101 means the goal lies between 61 and 100 and is reported once.
        foreach (int qty in new int[] { 60, 40, 1 })
        {
            AchievementManager.Instance.Notify(AchievementConfig.TYPE.QUANTITY_BASED, AchievementConfig.GROUP.NONE,
                new QuantityBasedStruct(AchievementConfig.ITEM.FLIP_WORLD, qty));
            Assert.Equal(qty == 60 ? 0 : 1, GooglePlayGameServicesManager.Calls.FindAll(c => c == report).Count);
        }

        // The count is saved explicitly, then read back as 101 after the restart.
        ProfileManager.Instance.SaveAllFiles();
        Restart(dir);
        Assert.Equal(101, AchievementManager.Instance.GetCount(AchievementConfig.ITEM.FLIP_WORLD));
    }
}
