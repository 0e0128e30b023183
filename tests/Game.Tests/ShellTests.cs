/*
 * Drives the outer shell through the booted game: the main menu, options, help, the loader and the
 * Program.Tap entry point. Screen<T> finds the loaded screen of a type, and Tap calls a handler
 * and then runs one second so that any screen change has happened. Tests look a screen up again
 * after each load instead of keeping an earlier reference. Restarts use Engine.Reset, SetDataPath
 * and Boot on the same directory to check what the previous run saved.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The start, the main menu, the options screen and the loader, as a player meets them.</summary>
public class ShellTests
{
	static T Screen<T>() where T : UIScreen
	{
		// Unity's FindObjectOfType gives null when no such screen is loaded, and the as cast keeps
		// that null.
		return Object.FindObjectOfType(typeof(T)) as T;
	}

	static void Tap(System.Action handler)
	{
		handler();
		Engine.Run(1f);
	}

	[Fact]
	public void Start_ShowsTheMainMenu_AndARestartLoadsWhatWasSaved()
	{
		string dir = TestWorld.Fresh();
		TestWorld.Boot();

		MainMenuScreen menu = Screen<MainMenuScreen>();
		Assert.Equal("MainMenuScreen", Application.loadedLevelName);
		// The version label is "Version : " followed by the build version from the application
		// data.
		Assert.Equal("Version : " + ApplicationManager.ApplicationData.m_BuildVersion, menu.m_NumVersion.Text);
		// A new profile hides the bundle button. After the cheat unlock and a restart it shows,
		// with a deal text ending in "% off".
		Assert.False(menu.m_BundleButton.activeSelf);

		// The player unlocks every world, turns the sound effects off and quits: the files are saved.
		menu.Button_Cheat_OnClick();
		OptionsManager.Instance.m_SoundFX = 0f;
		// Quitting writes GlobalFile.svg, which the restart reads to bring back the muted sound
		// effects.
		Engine.SendApplicationQuit();
		Assert.True(File.Exists(Path.Combine(dir, "GlobalFile.svg")));

		Engine.Reset();
		Engine.SetDataPath(dir);
		TestWorld.Boot();

		menu = Screen<MainMenuScreen>();
		Assert.True(menu.m_BundleButton.activeSelf);
		Assert.EndsWith("% off", menu.m_BundleDeal.Text);
		Assert.Equal(0f, OptionsManager.Instance.m_SoundFX);
		Assert.Contains("sfx", Fabric.EventManager.Muted);
	}

	[Fact]
	public void MainMenuButtons_LoadTheirScreens_OpenTheBundle_AndRecordTheUrls()
	{
		TestWorld.Fresh();
		TestWorld.Boot();

		// Options, Help and Shop each load their scene, and LoadPreviousScreen returns to the main
		// menu each time.
		foreach (string screen in new[] { "OptionScreen", "HelpScreen", "ShopScreen" })
		{
			MainMenuScreen menu = Screen<MainMenuScreen>();
			Tap(screen == "OptionScreen" ? menu.Button_Options_OnClick : screen == "HelpScreen" ? menu.Button_Help_OnClick : menu.Button_Shop_OnClick);
			Assert.Equal(screen, Application.loadedLevelName);
			Tap(ApplicationManager.Instance.LoadPreviousScreen);
			Assert.Equal("MainMenuScreen", Application.loadedLevelName);
		}

		// First play: straight into level 1-1; once world 1 was played, the missions screen.
		Tap(Screen<MainMenuScreen>().Button_Play_OnClick);
		Assert.Equal(1, ProgressionManager.Instance.CurrentWorld);
		Assert.Equal(1, ProgressionManager.Instance.CurrentLevel);
		Assert.NotEqual("MainMenuScreen", Application.loadedLevelName);
		// Once world 1 counts as played, going back to the menu and pressing Play opens the
		// missions screen instead of a level.
		ProgressionManager.Instance.CurrentWorldPlayed();
		Tap(() => ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MainMenuScreen));
		Tap(Screen<MainMenuScreen>().Button_Play_OnClick);
		Assert.Equal("MissionsScreen", Application.loadedLevelName);
		Tap(Screen<MissionsScreen>().Button_Back_OnClick);

		MainMenuScreen main = Screen<MainMenuScreen>();
		// The bundle button adds a BundlePopup at the end of the popup list.
		Tap(main.Button_Bundle_OnClick);
		Assert.Equal("BundlePopup", PopupManager.Instance.m_ListPopup[PopupManager.Instance.m_ListPopup.Count - 1].name);

		// Each link button raises mMoreGamesTapped by one and opens its address, recorded in call
		// order.
		main.Button_URL();
		Assert.Equal(1, ApplicationManager.Instance.mMoreGamesTapped);
		main.Button_URL_Adr();
		Assert.Equal(2, ApplicationManager.Instance.mMoreGamesTapped);
		Assert.Equal(new[] { "http://www.partner-studio.example/mobile", "http://m.game-studio.example/more/cta/2" }, Engine.OpenedUrls);
	}

	[Fact]
	public void OptionsScreen_TogglesAndMutesEachSoundType_SavesOnBack_AndOpensCreditsAndHelp()
	{
		string dir = TestWorld.Fresh();
		TestWorld.Boot();
		Tap(Screen<MainMenuScreen>().Button_Options_OnClick);

		OptionScreen options = Screen<OptionScreen>();
		Assert.Equal("OPTIONS", options.m_Title.Text);
		Assert.Equal("On", options.m_TextBtnSound.Text);

		// SFX off sets m_SoundFX to 0, shows "Off" and mutes "sfx". Music toggled twice goes to 0
		// and then back to 1, unmuting "music".
		options.OnClick_SFX();
		Assert.Equal(0f, OptionsManager.Instance.m_SoundFX);
		Assert.Equal("Off", options.m_TextBtnSound.Text);
		Assert.Contains("sfx", Fabric.EventManager.Muted);

		options.OnClick_Music();
		Assert.Equal(0f, OptionsManager.Instance.m_Music);
		Assert.Equal("Off", options.m_TextBtnMusic.Text);
		Assert.Contains("music", Fabric.EventManager.Muted);

		options.OnClick_Music();
		Assert.Equal(1f, OptionsManager.Instance.m_Music);
		Assert.Equal("On", options.m_TextBtnMusic.Text);
		Assert.DoesNotContain("music", Fabric.EventManager.Muted);

		// Back from the options writes GlobalFile.svg before the menu loads.
		Tap(options.Button_Back_OnClick);
		Assert.Equal("MainMenuScreen", Application.loadedLevelName);
		Assert.True(File.Exists(Path.Combine(dir, "GlobalFile.svg")));

		Tap(Screen<MainMenuScreen>().Button_Options_OnClick);
		// Credits returns to the options with LoadPreviousScreen, so the next lookup finds
		// OptionScreen and its help button loads HelpScreen.
		Tap(Screen<OptionScreen>().OnClick_Credit);
		Assert.Equal("CreditScreen", Application.loadedLevelName);
		Tap(ApplicationManager.Instance.LoadPreviousScreen);
		Tap(Screen<OptionScreen>().OnClick_Help);
		Assert.Equal("HelpScreen", Application.loadedLevelName);
	}

	[Fact]
	public void Managers_ADuplicateDestroyedLeavesTheFirstAsInstance()
	{
		TestWorld.Fresh();
		TestWorld.Boot();
		OptionsManager options = OptionsManager.Instance;
		PopupManager popups = PopupManager.Instance;

		// The options copy is destroyed explicitly and the popup copy is left to its own Awake.
		// After a frame both originals are still Instance.
		Object.Destroy(Object.Instantiate(options.gameObject));
		Object.Instantiate(popups.gameObject);   // destroys itself in Awake
		Engine.Step();
		Assert.Same(options, OptionsManager.Instance);
		Assert.Same(popups, PopupManager.Instance);
	}

	[Fact]
	public void Loader_LoadsOneResourcePerFrame_AndGivesThePrefabsBack()
	{
		TestWorld.Fresh();
		TestWorld.Boot();

		LoaderManager loader = LoaderManager.Instance;
		// Five requests: two by name, one under the key "missions" for MissionsScreen, one that
		// doesn't exist and a Texture2D.
		loader.AddResources("Screens", "MainMenuScreen");
		loader.AddResources("Screens", "OptionScreen");
		loader.AddResources("missions", "Screens", "MissionsScreen");
		loader.AddResources("Screens", "NoSuchScreen");
		loader.AddResources("Textures", "Logo", typeof(Texture2D));
		bool ended = false;
		loader.Launch(() => ended = true);

		// Launch already reports 1/5 = 0.2, each Step adds 0.2, and the callback has run once the
		// fifth Step has passed. The missing resource still counts as a step, and its GetPrefab is
		// null.
		for (int i = 1; i <= 5; i++)
		{
			Assert.Equal(i / 5f, loader.GetProgression());
			Engine.Step();
		}
		Assert.True(ended);
		Assert.Equal("MainMenuScreen", loader.GetPrefab("MainMenuScreen").name);
		Assert.Equal("OptionScreen", loader.GetPrefab("OptionScreen").name);
		Assert.Equal("MissionsScreen", loader.GetPrefab("missions").name);
		Assert.Null(loader.GetPrefab("NoSuchScreen"));
		Assert.IsType<Texture2D>(loader.GetPrefab("Logo"));
	}

	[Fact]
	public void OptionsAgeButton_AsksTheAgeAgain_AndSavesTheAnswer()
	{
		string dir = TestWorld.Fresh();
		TestWorld.Boot();
		((AgeGatePopup)PopupManager.Instance.m_CurrentPopup).ButtonOver13OnTap();
		Tap(Screen<MainMenuScreen>().Button_Options_OnClick);

		// The options age button shows the gate again. The under-13 answer is saved, so after the
		// restart AgeAsked stays true and Over13 is false.
		Screen<OptionScreen>().OnClick_Age();
		((AgeGatePopup)PopupManager.Instance.m_CurrentPopup).ButtonUnder13OnTap();
		Engine.Reset();
		Engine.SetDataPath(dir);
		TestWorld.Boot();

		Assert.True(ProgressionManager.Instance.AgeAsked);
		Assert.False(ProgressionManager.Instance.Over13);
	}

	[Fact]
	public void HelpScreen_ShowsTheTopicsInTurn_AndBackTakesItsTopicAlong()
	{
		TestWorld.Fresh();
		TestWorld.Boot();
		// The help screen opens a HelpPopup titled HELP. Its button moves to the MAIN MENU topic,
		// and Escape goes back to the menu with no HelpPopup left in the stack.
		Tap(Screen<MainMenuScreen>().Button_Help_OnClick);
		HelpPopup popup = PopupManager.Instance.m_CurrentPopup as HelpPopup;
		Assert.Equal("HELP", popup.m_Title.Text);
		Tap(popup.Button1OnTap);
		Assert.Equal("MAIN MENU", (PopupManager.Instance.m_CurrentPopup as HelpPopup).m_Title.Text);

		Engine.PressKey(KeyCode.Escape);
		Engine.Run(1f);
		Assert.Equal("MainMenuScreen", Application.loadedLevelName);
		Assert.DoesNotContain(PopupManager.Instance.m_ListPopup, p => p is HelpPopup);
	}

	[Fact]
	public void HostTap_ReachesNoPrivateOrOffScreenMethod()
	{
		string dir = TestWorld.Fresh();
		TestWorld.Boot();
		// With the age gate up, Play by name leaves the menu loaded. AskAgeEnded, MagnetsUnlimited
		// and SaveLevel by name change nothing, and no .svg file is written.
		Program.Tap("Button_Play_OnClick");
		Engine.Run(1f);
		Assert.Equal("MainMenuScreen", Application.loadedLevelName);
		Assert.Equal("AgeGatePopup", PopupManager.Instance.m_ListPopup[0].name);
		Program.Tap("AskAgeEnded");
		Program.Tap("MagnetsUnlimited");
		Program.Tap("SaveLevel");
		Engine.Run(1f);
		Assert.False(ProgressionManager.Instance.m_MagnetsUnlimited);
		Assert.Empty(Directory.GetFiles(dir, "*.svg", SearchOption.AllDirectories));
	}
}
