/*
 * Checks the app-wide managers that TestWorld.Boot brings up, each test starting from
 * TestWorld.Fresh. Persistence holds an object across a scene load. Quality reads its low-mode
 * flag from the manager prefab at boot. Orientation, pointer and resolution answer from the
 * engine's simulated input.
 */
using UnityEngine;
using Xunit;

/// <summary>The app-wide parts the start creates for the others: persistence, quality, orientation, pointer, resolution.</summary>
public class PartsTests
{
    [Fact]
    public void Persistence_ParksAnObjectAcrossASceneLoad_AndGivesItBackOnce()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        GameObject thing = new GameObject("Thing");
        // The object is held under key 1.
        PersistenceManager.Instance.PersistObject(1, thing);

        ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.OptionScreen);
        Engine.Run(1f);
        Assert.Equal("OptionScreen", Application.loadedLevelName);
        Transform parent = new GameObject("Parent").transform;
        // Given back inactive under the parent passed in. A second request for key 1 returns null.
        Assert.True(PersistenceManager.Instance.RetreiveObject(1, parent) == thing && thing != null && !thing.activeSelf);
        Assert.Same(parent, thing.transform.parent);
        Assert.Null(PersistenceManager.Instance.RetreiveObject(1, parent));
    }

    [Fact]
    public void Quality_IsHigh_UnlessItsLowCheatIsSet()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        Assert.False(QualityManager.Instance.LowMode);

        TestWorld.Fresh();
        ((GameObject)Resources.Load("Managers/QualityManager")).GetComponent<QualityManager>().bCheatLowMode = true;
        TestWorld.Boot();
        Assert.True(QualityManager.Instance.LowMode);
        Renderer wall = new GameObject("Wall").AddComponent<Renderer>();
        GameObject shaders = new GameObject("Shaders");
        // Awake waits until the object is activated, so the empty modifier array is set first.
        shaders.SetActive(false);
        shaders.AddComponent<ShaderManager>().m_ShaderModifier = new ShaderManager.ShaderModifier[0];
        shaders.SetActive(true);   // the level wakes in low mode: no lightmap at all
        Assert.Equal(255, wall.lightmapIndex);
    }

    [Fact]
    public void Orientation_FlipsAfterFifteenFramesOfTilt()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        Engine.SetAcceleration(new Vector3(0.5f, 0f, 0f));
        // Fourteen frames of tilt leave the orientation unchanged, and the fifteenth flips it.
        for (int i = 0; i < 14; i++)
            Engine.Step();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Engine.Step();
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);

        Engine.SetAcceleration(new Vector3(-0.5f, 0f, 0f));
        // The opposite tilt flips it back within 0.3 s.
        Engine.Run(0.3f);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void Platform_PointerIsTheFirstTouch_ElseTheMouse()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        Engine.SetMouse(new Vector3(10f, 20f, 0f), false);
        Assert.Equal(new Vector3(10f, 20f, 0f), PlatformManager.Instance.GetMousePosition());
        // With two touches, the pointer is the first one.
        Engine.SetTouches(new Touch(0, new Vector2(30f, 40f), Vector2.zero, TouchPhase.Began), new Touch(1, Vector2.zero, Vector2.zero, TouchPhase.Began));
        Assert.Equal(new Vector3(30f, 40f, 0f), PlatformManager.Instance.GetMousePosition());
    }

    [Fact]
    public void MultiResolution_LookupsFindNothing()
    {
        TestWorld.Fresh();
        TestWorld.Boot();
        int atlas = 0;
        Vector2[] uvs = new Vector2[4];
        // A null path gives null and sets the atlas to -1. With that index, both UV lookups return
        // false.
        Assert.Null(MultiResolutionManager.Instance.GetSpecificResolutionTexturePath(null, ref atlas));
        Assert.Equal(-1, atlas);
        Assert.False(MultiResolutionManager.Instance.GetTextureUVs(atlas, "guid", ref uvs));
        Assert.False(MultiResolutionManager.Instance.ConvertTextureUVs(atlas, ref uvs));
    }
}
