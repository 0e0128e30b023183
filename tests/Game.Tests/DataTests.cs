/*
 * Tests that game data survives a trip to bytes and back: ProfileManager save files and profiles,
 * the generic binary serializer on LevelData and lists of it, colour conversions, extension
 * methods on engine types, and design, help and lightmap configs written into a Resources folder.
 * Most tests begin with TestWorld.Fresh, which returns the data directory they write into. Each
 * test registers its entries before the first Engine.Step, which runs Start. Restart resets the
 * engine and points it back at the same directory, so a second ProfileManager sees only what the
 * first left on disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BriteLix;
using RenvoTec;
using UnityEngine;
using Xunit;

/// <summary>Save files and profiles, the binary serializer, colour helpers and the other BriteLix extensions, design data.</summary>
public class DataTests
{
    /// <summary>
    /// Short names for the two file kinds used here: the global file is shared, and the progress
    /// file is kept inside the selected profile's folder under User.
    /// </summary>
    const ProfileManager.GlobalFiles Global = ProfileManager.GlobalFiles.GlobalFile;
    const ProfileManager.UserFiles Progress = ProfileManager.UserFiles.ProgressLevelUser;

    // A manager's saved state: one int, reset to -1.
    sealed class Slot
    {
        public int Value;
        /// <summary>
        /// All three delegates close over Value, so a test sets Value before saving and reads it
        /// after loading; the writer stores it as a 4-byte int that ReadInt32 reads back.
        /// </summary>
        public RegisteredGameData Data(ProfileManager.ManagerId id)
        {
            return new RegisteredGameData(id, r => Value = r.ReadInt32(), w => w.Write(Value), () => Value = -1);
        }
    }

    static ProfileManager NewProfileManager()
    {
        // Each call makes a new GameObject, so after Restart the new manager starts with no
        // registrations and no loaded data.
        return new GameObject("ProfileManager").AddComponent<ProfileManager>();
    }

    /// <summary>
    /// The engine state is cleared and then pointed back at dir, so the files written before the
    /// call are all that carries over.
    /// </summary>
    static void Restart(string dir)
    {
        Engine.Reset();
        Engine.SetDataPath(dir);
    }

    [Fact]
    public void SavedFilesAreNotPlainTextAndANewProfileManagerLoadsThem()
    {
        string dir = TestWorld.Fresh();
        ProfileManager pm = NewProfileManager();
        Slot options = new Slot(), progress = new Slot();
        pm.Register(options.Data(ProfileManager.ManagerId.Options), Global);
        pm.Register(progress.Data(ProfileManager.ManagerId.Progression), Progress);
        Engine.Step();   // Start: no file yet, so every step resets
        options.Value = 7;
        progress.Value = 42;
        pm.SaveAllFiles();

        // Latin1 maps every byte to one char, so the binary file can be searched as text; the
        // manager names must not appear in it.
        Assert.DoesNotContain("Options", File.ReadAllText(Path.Combine(dir, "GlobalFile.svg"), Encoding.Latin1));
        Assert.DoesNotContain("Progression", File.ReadAllText(Path.Combine(dir, "User", "Guess", "ProgressLevelUser.svg"), Encoding.Latin1));

        Restart(dir);
        pm = NewProfileManager();
        // freeze starts at 3, so seeing -1 afterwards proves the reset ran rather than the value
        // being left alone.
        Slot options2 = new Slot(), freeze = new Slot { Value = 3 }, progress2 = new Slot();
        pm.Register(options2.Data(ProfileManager.ManagerId.Options), Global);
        pm.Register(freeze.Data(ProfileManager.ManagerId.Freeze), Global);
        pm.Register(progress2.Data(ProfileManager.ManagerId.Progression), Progress);
        Engine.Step();   // Start loads the global file
        // Progression lives in a user file, which this test loads with its own call after Start.
        pm.LoadUserFiles();

        Assert.Equal(7, options2.Value);
        Assert.Equal(-1, freeze.Value);   // no entry in the file: reset
        Assert.Equal(42, progress2.Value);
    }

    [Fact]
    public void PartialSaveReplacesOnlyItsOwnEntry()
    {
        TestWorld.Fresh();
        ProfileManager pm = NewProfileManager();
        Slot options = new Slot(), freeze = new Slot();
        pm.Register(options.Data(ProfileManager.ManagerId.Options), Global);
        pm.Register(freeze.Data(ProfileManager.ManagerId.Freeze), Global);
        Engine.Step();
        options.Value = 1;
        freeze.Value = 2;
        pm.SaveAllFiles();

        options.Value = 10;
        freeze.Value = 20;
        // Only the Options entry is rewritten, so the file holds Options 10 and Freeze 2, and the
        // reload turns freeze from 20 back to 2.
        pm.SavePartialFile(Global, ProfileManager.ManagerId.Options);
        pm.LoadGlobalFiles();

        Assert.Equal(10, options.Value);
        Assert.Equal(2, freeze.Value);
    }

    [Fact]
    public void ProfilesAreCreatedLoadedAndDestroyedForGood()
    {
        string dir = TestWorld.Fresh();
        ProfileManager pm = NewProfileManager();
        Slot progress = new Slot();
        pm.Register(progress.Data(ProfileManager.ManagerId.Progression), Progress);
        Engine.Step();
        string alice = Path.Combine(dir, "User", "Alice");

        // A new profile gets its folder at once and, having no progress file yet, resets the entry
        // to -1.
        pm.SelectProfile("Alice");
        Assert.True(Directory.Exists(alice));
        Assert.Equal(-1, progress.Value);
        progress.Value = 5;
        pm.SaveUserFiles();
        // Bob is new, so his progress resets; going back to Alice reloads the 5 saved above.
        pm.SelectProfile("Bob");
        Assert.Equal(-1, progress.Value);
        pm.SelectProfile("Alice");
        Assert.Equal(5, progress.Value);

        // The removal is checked three ways: the return value, the in-memory list and the folder
        // on disk.
        Assert.True(pm.DestroyProfile("Alice"));
        Assert.Equal(new[] { "Bob" }, pm.GetProfileList());
        Assert.False(Directory.Exists(alice));

        // A fresh manager after Restart still lists only Bob, so the removal is not only held in
        // memory.
        Restart(dir);
        Assert.Equal(new[] { "Bob" }, NewProfileManager().GetProfileList());
    }

    static string Show(LevelData d)
    {
        // Flattening the fields into one string lets two LevelData values be compared by content.
        return string.Join(",", d.m_Objectives) + "|" + d.m_LevelUnlocked + "|" + d.m_LevelCompleted + "|" + d.m_TotalPoints;
    }

    [Fact]
    public void LevelDataAndListsOfItRoundTrip()
    {
        TestWorld.Fresh();
        LevelData a = new LevelData();
        // The expected string shows four objectives, with index 2 set.
        a.m_Objectives[2] = true;
        a.SetUnlocked();
        a.SetCompleted();
        a.SetPoints(1234);
        List<LevelData> list = new List<LevelData> { new LevelData(), a };

        // Both values go into one stream back to back and are read in the same order.
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        DravatroSerializerClass<LevelData>.Write(w, a);
        DravatroSerializerClass<List<LevelData>, LevelData>.Write(w, list);
        ms.Position = 0;
        BinaryReader r = new BinaryReader(ms);
        LevelData one;
        List<LevelData> back;
        DravatroSerializerClass<LevelData>.Read(r, out one);
        DravatroSerializerClass<List<LevelData>, LevelData>.Read(r, out back);

        // Position equal to Length shows the reads consumed exactly the bytes written.
        Assert.Equal(ms.Length, ms.Position);
        Assert.Equal("False,False,True,False|True|True|1234", Show(one));
        Assert.Equal(list.Select(Show), back.Select(Show));
    }

    [Fact]
    public void AStreamEndingEarlyRaisesRenvoTecExceptionWithTheCause()
    {
        TestWorld.Fresh();
        MemoryStream ms = new MemoryStream();
        DravatroSerializerClass<List<LevelData>, LevelData>.Write(new BinaryWriter(ms), new List<LevelData> { new LevelData() });
        // Dropping the last two bytes makes the read run out partway through the list's final
        // element.
        byte[] cut = ms.ToArray().Take((int)ms.Length - 2).ToArray();
        List<LevelData> back;

        RenvoTecException ex = Assert.Throws<RenvoTecException>(() =>
            DravatroSerializerClass<List<LevelData>, LevelData>.Read(new BinaryReader(new MemoryStream(cut)), out back));
        // The serializer wraps the EndOfStreamException rather than letting it escape.
        Assert.IsType<EndOfStreamException>(ex.InnerException);
    }

    [Fact]
    public void ColoursConvertAndRoundTrip()
    {
        TestWorld.Fresh();
        // Channels come out as RRGGBBAA after 0x: red 1, green 0, blue 0, alpha 1 give FF 00 00
        // FF.
        Assert.Equal("0xFF0000FF", new Color(1f, 0f, 0f, 1f).ToHex());
        // 0.2 × 255 = 51 gives 33; with alpha 1 the tag leaves the alpha byte out.
        Assert.Equal("[#FF3300]", new Color(1f, 0.2f, 0f, 1f).Tag());
        // Alpha 0.5 is 127.5 of 255, which comes out as 80 hex (128) and is appended to the tag.
        Assert.Equal("[#FF330080]", new Color(1f, 0.2f, 0f, 0.5f).Tag());

        foreach (Color c in new[] { new Color(0.8f, 0.3f, 0.1f, 1f), new Color(0.25f, 0.5f, 1f, 1f), new Color(0.2f, 0.9f, 0.6f, 1f) })
        {
            // Targets start black with alpha 1, and the setters write through ref; three different
            // hues test each conversion away from a single hue.
            Color hsl = new Color(0f, 0f, 0f, 1f), ydbdr = new Color(0f, 0f, 0f, 1f);
            ColorExtension.setHsl(ref hsl, c.getHsl());
            ColorExtension.setYDbDr(ref ydbdr, c.getYDbDr());
            Assert.True(hsl.EQ(c), c + " via HSL gave " + hsl);
            Assert.True(ydbdr.EQ(c), c + " via Y'DbDr gave " + ydbdr);
        }
    }

    [Fact]
    public void AGreyKeepsItsLightness()
    {
        TestWorld.Fresh();
        Color grey = new Color(0.5f, 0.5f, 0.5f, 1f);
        // A grey has no hue, so raising its saturation leaves all three channels at 0.5.
        ColorExtension.setS(ref grey, 1f);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), grey);
        // A NaN hue still gives a grey at the given lightness even with saturation 0.5: each
        // channel becomes 0.3.
        ColorExtension.setHsl(ref grey, float.NaN, 0.5f, 0.3f);
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f, 1f), grey);
    }

    [Fact]
    public void BriteLixExtensions_PlayReadTablesWrapGlyphsFindColourAndMeasure()
    {
        TestWorld.Fresh();
        Animation anim = new GameObject("Anim").AddComponent<Animation>();
        anim.AddClip(new AnimationClip { name = "Walk", length = 2f }, "Walk");
        // A time of 5 on a 2-second clip is held at 2, the clip's length.
        anim.PlayForcedTime("Walk", 5f);
        Assert.True(anim.IsPlaying("Walk") && anim["Walk"].time == 2f);

        Hashtable table = new Hashtable { { "list", new ArrayList { "a", "b" } }, { "n", 1 } };
        Assert.Equal(2, table.GetChildArray("list").Count);
        // An ArrayList child comes back as a table keyed by index strings, so "1" finds "b".
        Assert.Equal("b", table.GetChildTable("list")["1"]);
        // A child that is neither list nor table gives null.
        Assert.Null(table.GetChildTable("n"));
        Assert.Equal("3 [#FFFFFF]^[#]", "3 ^".FixCoinGlyphColor());

        Transform root = new GameObject("Root").transform, leaf = new GameObject("Leaf").transform;
        leaf.parent = new GameObject("Mid").transform;
        leaf.parent.parent = root;
        leaf.gameObject.AddComponent<MeshRenderer>();
        // The search goes through Mid to reach Leaf two levels below root.
        Assert.Same(leaf, root.FindChildRecursivly("Leaf"));
        root.SetMaterialColorRecursivly("_Color", Color.red);
        Assert.Equal(Color.red, leaf.renderer.material.color);
        // Horizontal angle is 2·atan(tan(30°)·4/3) = 2·atan(0.7698) ≈ 2·37.59 = 75.18 degrees.
        Assert.Equal(75.18f, new GameObject("Eye").AddComponent<Camera>().HorizontalFoV(), 2);   // 60 degrees high on a 4:3 screen
    }

    // Writes into the test output's Resources folder and puts back what was there afterwards.
    static void WithResourceFiles(Action<Func<string, string>> body, params string[] names)
    {
        string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        Func<string, string> path = n => Path.Combine(root, n);
        // A null entry marks a file that did not exist, so the finally block deletes it instead of
        // restoring it.
        byte[][] saved = names.Select(n => File.Exists(path(n)) ? File.ReadAllBytes(path(n)) : null).ToArray();
        try
        {
            foreach (string n in names)
                Directory.CreateDirectory(Path.GetDirectoryName(path(n)));
            body(path);
        }
        finally
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (saved[i] != null) File.WriteAllBytes(path(names[i]), saved[i]);
                else File.Delete(path(names[i]));
            }
        }
    }

    [Fact]
    public void DesignConfigsSavedByTheirOwnCodeLoadBack()
    {
        TestWorld.Fresh();
        LevelDesignManager.DesignData design = new LevelDesignManager.DesignData();
        // Stages are added as 2 then 1; after loading they read 1 then 2.
        design.m_RankStages.Add(2, "Silver");
        design.m_RankStages.Add(1, "Bronze");
        HelpManager.HelpGlobalData help = new HelpManager.HelpGlobalData();
        help.m_HelpCategory.Add("Menus", new List<string> { "MainMenu" });
        help.m_HelpType.Add("MainMenu", new List<HelpManager.HelpGlobalData.HelpData> {
            new HelpManager.HelpGlobalData.HelpData("tex", "tex2", "Title", "info", "info2", "OK", true) });

        WithResourceFiles(path =>
        {
            LevelDesignManager.DesignData.SaveDesignConfig(path("Design/config.bytes"), design);
            HelpManager.HelpGlobalData.SaveHelpConfig(path("Design/help.bytes"), help);
            // No Engine.Step runs before the checks, so these managers read their configs as the
            // components are added.
            LevelDesignManager ldm = new GameObject("LevelDesignManager").AddComponent<LevelDesignManager>();
            HelpManager hm = new GameObject("HelpManager").AddComponent<HelpManager>();

            Assert.Equal(new[] { "1=Bronze", "2=Silver" }, ldm.m_DesignData.m_RankStages.Select(p => p.Key + "=" + p.Value));
            Assert.Equal(new[] { "MainMenu" }, hm.m_HelpGlobalData.GetHelpDataListTypeByCategory("Menus"));
            HelpManager.HelpGlobalData.HelpData data = hm.m_HelpGlobalData.GetHelpDataSingle("MainMenu");
            Assert.Equal("Title|info2|OK|True", data.m_Title + "|" + data.m_Info2 + "|" + data.m_ButtonText + "|" + data.m_Localized);
            // An unknown type yields an entry with an empty title rather than null.
            Assert.Equal("", hm.m_HelpGlobalData.GetHelpDataSingle("Shop").m_Title);
        }, "Design/config.bytes", "Design/help.bytes");
    }

    [Fact]
    public void LightmapAmbiancesSavedForASceneAreListed()
    {
        TestWorld.Fresh();
        LightmapData map = new LightmapData();
        map.lightmapFar = (Texture2D)Resources.Load("LightmapFar-0", typeof(Texture2D));
        LightmapSettings.lightmaps = new[] { map };

        WithResourceFiles(path =>
        {
            // The current lightmap setup is saved for Level01 with NORMAL into LightmapSave.bytes.
            LightmapsManager.SaveCurrentConfig("Level01", ApplicationConfig.LIGHTMAP_AMBIANCE.NORMAL);
            Engine.Reset();   // loaded assets are kept until then
            LightmapsManager lm = new GameObject("LightmapsManager").AddComponent<LightmapsManager>();

            Assert.Equal(new[] { (int)ApplicationConfig.LIGHTMAP_AMBIANCE.NORMAL }, lm.GetSceneAmbiances("Level01"));
            // A scene with nothing saved gives null, not an empty array.
            Assert.Null(lm.GetSceneAmbiances("Level02"));
        }, "LightmapSave.bytes");
    }
}
