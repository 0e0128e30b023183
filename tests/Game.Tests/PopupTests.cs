/*
 * Exercises the popup stack as the running game drives it. Each test resets the world with
 * TestWorld.Fresh. It then either instantiates the PopupManager prefab on its own or starts the
 * ApplicationManager scene. After that it drives popups through their tap handlers and advances
 * frames with Engine.Step or Engine.Run before asserting. Every check reads PopupManager.Instance,
 * its m_ListPopup stack and its m_CurrentPopup, so Fresh has to come before any manager is
 * created. The tests cover one-button info and callbacks, priority order, a show queued from
 * inside a callback, the startup order of update, age gate and intro, the Escape quit prompt, help
 * tutorials and the freeze countdown text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupTests
{
    // The game's own PopupManager prefab, alone (no screen showing popups of its own).
    static PopupManager NewPopupManager()
    {
        // PopupManager.Instance is read only after one Engine.Step, so the new object's startup
        // callbacks have run by then.
        Object.Instantiate(Resources.Load("Managers/PopupManager"));
        Engine.Step();
        return PopupManager.Instance;
    }

    static string[] Names(PopupManager i_Manager)
    {
        // Names follow m_ListPopup order, which runs from lowest priority to highest. A priority-1
        // popup therefore comes before a priority-5 one, so a stack can be compared as a plain
        // string array.
        return i_Manager.m_ListPopup.Select(p => p.m_RefGameObject.name).ToArray();
    }

    // Starts the game as a returning player (age answered, intro seen), or as a new one.
    static void Start(bool i_Returning)
    {
        // One frame after loading the scene, ProgressionManager.Instance exists and its flags can
        // be set. AgeAsked true and GeneralIntro false keep the age gate and the intro from
        // appearing, so tests can start from an empty popup list. The one-second run lets the main
        // menu come up.
        Application.LoadLevel("ApplicationManager");
        Engine.Step();
        if (i_Returning)
        {
            ProgressionManager.Instance.AgeAsked = true;
            ProgressionManager.Instance.GeneralIntro = false;
        }
        Engine.Run(1f);
    }

    [Fact]
    public void OneButtonPopup_ShowsItsInfo_AndItsButtonCallsBackAndCloses()
    {
        TestWorld.Fresh();
        PopupManager manager = NewPopupManager();
        // The test's own camera goes into UI camera slot 0 with mask 5. Showing the popup puts a
        // different camera in that slot, and closing it must restore this same camera with its
        // mask and leave exactly one UI camera.
        Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
        UIManager.instance.AddCamera(uiCamera, 5, 100f, 0);
        int calls = 0;

        manager.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, new PopupManager.SetInfoOneButton("Title", "Message", () => calls++, "OK"));
        OneButtonPopup popup = manager.m_CurrentPopup as OneButtonPopup;
        Assert.Equal(new[] { "Title", "Message", "OK" }, new[] { popup.m_Title.Text, popup.m_Message.Text, popup.m_TextButton1.Text });
        Assert.NotSame(uiCamera, UIManager.instance.uiCameras[0].camera);

        Engine.Step();
        // One frame passes before the taps. The second tap in the same frame must not run the
        // callback again, so calls ends at 1. After the next step the popup's GameObject is
        // destroyed, which is why Unity's overloaded popup == null is true although the C#
        // reference is still held.
        popup.Button1OnTap();
        popup.Button1OnTap();
        Engine.Step();

        Assert.Equal(1, calls);
        Assert.Empty(manager.m_ListPopup);
        Assert.Null(manager.m_CurrentPopup);
        Assert.True(popup == null);
        Assert.Same(uiCamera, UIManager.instance.uiCameras.Single().camera);
        Assert.Equal(5, UIManager.instance.uiCameras[0].mask);
    }

    [Fact]
    public void Popups_StackByPriority_AndAShowFromACallbackIsQueued()
    {
        TestWorld.Fresh();
        PopupManager manager = NewPopupManager();
        // Captures m_CurrentPopup inside the callback, right after it asks for a BundlePopup, to
        // show whether that request took effect at once.
        BasePopup topDuringCallback = null;
        PopupManager.SetInfoOneButton info = new PopupManager.SetInfoOneButton("Low", "", () =>
        {
            manager.ShowPopup(ApplicationConfig.POPUP.BundlePopup, 5);
            topDuringCallback = manager.m_CurrentPopup;
        }, "");

        // UFOPopup is shown at priority 5 and the OneButtonPopup later at priority 1, yet UFOPopup
        // stays current and the later, lower one sits first in the list. FindPopup returns the
        // list entry of the asked type, or null when that type isn't shown.
        manager.ShowPopup(ApplicationConfig.POPUP.UFOPopup, 5);
        manager.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, 1, info);
        Assert.Equal(new[] { "OneButtonPopup", "UFOPopup" }, Names(manager));
        Assert.IsType<UFOPopup>(manager.m_CurrentPopup);
        Assert.Same(manager.m_ListPopup[0], manager.FindPopup(ApplicationConfig.POPUP.OneButtonPopup));
        Assert.Null(manager.FindPopup(ApplicationConfig.POPUP.HelpPopup));

        (manager.m_ListPopup[0] as OneButtonPopup).Button1OnTap();

        // During the callback UFOPopup is still current, so the BundlePopup request waits until
        // the tapped popup has closed. It then lands after UFOPopup. Both have priority 5, and the
        // later one becomes current.
        Assert.IsType<UFOPopup>(topDuringCallback);
        Assert.Equal(new[] { "UFOPopup", "BundlePopup" }, Names(manager));
        Assert.IsType<BundlePopup>(manager.m_CurrentPopup);
    }

    [Fact]
    public void MainMenu_ShowsUpdateThenAgeGateThenIntro()
    {
        // Fresh returns the data directory. The test empties it further down to prove that
        // answering the age gate writes save files itself.
        string dir = TestWorld.Fresh();
        Application.LoadLevel("ApplicationManager");
        // Setting m_NeedToShowPopup right after the load makes the menu open the update prompt.
        // The loop allows up to 100 frames for it, so the test doesn't depend on an exact frame
        // count.
        ApplicationManager.Instance.m_NeedToShowPopup = true;
        for (int i = 0; i < 100 && PopupManager.Instance.m_CurrentPopup == null; i++)
        {
            Engine.Step();
        }

        OneButtonPopup update = PopupManager.Instance.m_CurrentPopup as OneButtonPopup;
        Assert.Equal("UPDATE", update.m_Title.Text);
        update.Button1OnTap();
        // The age gate becomes current 1.1 seconds after the update popup is closed.
        Engine.Run(1.1f);

        AgeGatePopup gate = PopupManager.Instance.m_CurrentPopup as AgeGatePopup;
        // While the age gate is up, every UIButton under MainMenuScreen is disabled. They are
        // enabled again only at the end, once the intro's last line is gone and the popup list is
        // empty.
        UIButton[] buttons = Object.FindObjectOfType<MainMenuScreen>().GetComponentsInChildren<UIButton>();
        Assert.NotEmpty(buttons);
        Assert.All(buttons, b => Assert.False(b.controlIsEnabled));
        // Every file is deleted so that the non-empty check after ButtonOver13OnTap can only pass
        // if that answer saved again.
        foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
        {
            File.Delete(file);
        }
        gate.ButtonOver13OnTap();
        Assert.True(ProgressionManager.Instance.AgeAsked && ProgressionManager.Instance.Over13);
        Assert.NotEmpty(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));

        // The intro popup is current 1.7 seconds after the age answer.
        Engine.Run(1.7f);
        OneTapPopup intro = PopupManager.Instance.m_CurrentPopup as OneTapPopup;
        Assert.Equal("GeneralMongerPopup", intro.name);
        // For each line, a tap right away leaves the text unchanged. After 0.6 seconds a tap moves
        // on. The second tap on the third line closes the intro.
        foreach (string key in new[] { "ID_Intro01", "ID_Intro02", "ID_Intro03" })
        {
            Assert.Equal(LocalizationManager.Instance.GetString(key), intro.m_Text.Text);
            intro.ScreenOnTap();
            Assert.Equal(LocalizationManager.Instance.GetString(key), intro.m_Text.Text);
            Engine.Run(0.6f);
            intro.ScreenOnTap();
        }
        Assert.Empty(PopupManager.Instance.m_ListPopup);
        Assert.All(buttons, b => Assert.True(b.controlIsEnabled));
    }

    [Fact]
    public void BackOnMainMenu_AsksToQuit_NoCloses_YesQuits()
    {
        TestWorld.Fresh();
        Start(true);
        Assert.Empty(PopupManager.Instance.m_ListPopup);

        // Escape on the main menu opens the quit TwoButtonPopup. A second Escape while it is up
        // neither stacks another one nor replays the popup-in sound. Button1 closes it without
        // quitting.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        TwoButtonPopup quit = PopupManager.Instance.m_CurrentPopup as TwoButtonPopup;
        Assert.Equal(LocalizationManager.Instance.GetString("ID_QuitPopup_Title"), quit.m_Title.Text);
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Single(PopupManager.Instance.m_ListPopup);
        Assert.Single(Fabric.EventManager.Played, "bob_UI_popup_in");
        quit.Button1OnTap();
        Assert.Empty(PopupManager.Instance.m_ListPopup);
        Assert.False(Engine.QuitRequested);

        // Once the prompt has closed, a new Escape opens a fresh one, and its Button2 sets
        // Engine.QuitRequested.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        (PopupManager.Instance.m_CurrentPopup as TwoButtonPopup).Button2OnTap();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Help_ShowsEachTutorialOnce_FilledFromTheHelpData()
    {
        TestWorld.Fresh();
        Start(true);
        int calls = 0;

        // ShowTuto returns true when it shows the Portals popup, whose title and message come from
        // the "Portals" help data. Tapping it runs the callback once. A second ShowTuto for the
        // same type returns false and shows nothing.
        Assert.True(HelpManager.Instance.ShowTuto(HelpManager.HelpType.Portals, () => calls++));
        HelpPopup popup = PopupManager.Instance.m_CurrentPopup as HelpPopup;
        HelpManager.HelpGlobalData.HelpData data = HelpManager.Instance.m_HelpGlobalData.GetHelpDataSingle("Portals");
        Assert.NotEqual("", data.m_Title);
        Assert.Equal(new[] { data.m_Title, data.m_Info }, new[] { popup.m_Title.Text, popup.m_Message.Text });
        popup.Button1OnTap();

        Assert.Equal(1, calls);
        Assert.False(HelpManager.Instance.ShowTuto(HelpManager.HelpType.Portals, () => calls++));
        Assert.Empty(PopupManager.Instance.m_ListPopup);
    }

    [Fact]
    public void Help_ATopicShownOnceStaysShownAfterARestart_AndOneTheSaveLacksIsShown()
    {
        // Zoom is shown, and MasterKey is removed from the reached set before SendApplicationQuit
        // saves. The restart reads the same directory, so Zoom stays reached while MasterKey
        // counts as never shown.
        string dir = TestWorld.Fresh();
        TestWorld.Boot();
        Assert.True(HelpManager.Instance.ShowTuto(HelpManager.HelpType.Zoom, null));
        HelpManager.Instance.m_TutorialReached.Remove((int)HelpManager.HelpType.MasterKey);   // as saved before that type came
        Engine.SendApplicationQuit();

        Engine.Reset();
        Engine.SetDataPath(dir);
        TestWorld.Boot();
        Assert.False(HelpManager.Instance.ShowTuto(HelpManager.HelpType.Zoom, null));
        Assert.True(HelpManager.Instance.ShowTuto(HelpManager.HelpType.MasterKey, null));
    }

    [Fact]
    public void FreezeTimer_CountsDownOnTheMainMenuAndInTheFreezePopup()
    {
        TestWorld.Fresh();
        Start(true);
        Object.Instantiate(Resources.Load("Managers/FreezeManager"));   // a second one drops itself
        new GameObject("Refs").AddComponent<RefManager>();   // a scene with references and no player
        Engine.Step();
        // With ReloadTime at 90.5, the menu reads 01:30, whole minutes and seconds with the
        // fraction dropped. The FreezedPopup shows the same time with an hours field, as 00:01:30.
        ApplicationManager.Instance.ReloadTime = 90.5f;
        FreezeManager.Instance.AddFreeze(10f);
        Engine.Run(0.04f);   // the countdown starts in LateUpdate, the menu shows it on the next frame
        Assert.Equal("01:30", Object.FindObjectOfType<MainMenuScreen>().m_FrozenTimer.Text);

        PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.FreezedPopup);
        Engine.Run(0.04f);
        Assert.Equal("00:01:30", (PopupManager.Instance.m_CurrentPopup as FreezedPopup).m_Timer.Text);
    }
}
