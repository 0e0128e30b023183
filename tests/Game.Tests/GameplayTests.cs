/*
 * Runs the level's gameplay in a live frame loop and checks what the game's own handlers do. Build
 * boots the app into an empty scene and places the level managers, the pool, the exit, the camera
 * and Bob. Small helpers then add the boxes, doors, managers and interactive objects each test
 * needs. Engine.Step and Engine.Run advance frames, so overlapping colliders send their messages
 * and timers run. Each test then reads manager singletons, component fields, the sound names
 * Fabric.EventManager has recorded, and the active pool copies that Pooled finds.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using IOType = InteractiveObjectBase.IOType;
using Trigger = TutorialManager.TutorialElement.Trigger;

/// <summary>
/// A level plays: each test boots the app into an empty level scene, places the level's singletons,
/// the camera, Bob and the objects it needs, and steps the frame loop so that physics sends the messages.
/// </summary>
public class GameplayTests
{
	/// <summary>
	/// Handles to the objects Build creates, for tests that move Bob, read the camera or fill more
	/// RefManager fields.
	/// </summary>
	sealed class Level
	{
		public GameObject Root;
		public RefManager Refs;
		public CameraController Cam;
		public InteractiveObjectPlayer Bob;
		public EndLevel Exit;
	}

	/// <summary>
	/// Every test starts here, so each one gets the same level. The pooled effects, the ice cube
	/// and the exit's door begin as inactive prefabs. They only appear when the game copies or
	/// enables them.
	/// </summary>
	static Level Build()
	{
		TestWorld.Fresh();
		TestWorld.Boot();
		((AgeGatePopup)PopupManager.Instance.m_CurrentPopup).ButtonOver13OnTap();   // a player in a level has answered it
		Engine.Run(1f);
		// After this load, everything the level needs is added by hand below.
		Application.LoadLevel("TestLevel");   // no such scene: an empty level; the app's managers stay
		Level l = new Level();
		l.Root = new GameObject("LevelManagers");
		l.Root.AddComponent<LevelManager>();
		l.Root.AddComponent<TutorialManager>();
		l.Root.AddComponent<ObjectivesManager>();
		l.Refs = l.Root.AddComponent<RefManager>();
		l.Refs.m_JellyCollectFX = Prefab("JellyFX");
		l.Refs.m_TrashCollectFX = Prefab("TrashFX");
		l.Refs.m_FreezeGunHitFX = Prefab("FreezeHitFX");
		l.Refs.m_CrateBreakFX = Prefab("CrateFX");
		l.Refs.m_IceCubePrefab = Prefab("IceCube");
		// Only these four effects go to the pool. The ice cube is not among them, and the Turkey
		// test replaces the whole list with its feather effect.
		l.Root.AddComponent<PoolManager>().m_Prefabs = new[] { l.Refs.m_JellyCollectFX, l.Refs.m_TrashCollectFX, l.Refs.m_FreezeGunHitFX, l.Refs.m_CrateBreakFX };
		l.Exit = new GameObject("Exit").AddComponent<EndLevel>();
		// The exit's fix point is the exit's own transform.
		l.Exit.m_EndLevelFix = l.Exit.transform;
		l.Exit.m_Door = Prefab("ExitDoor");
		l.Cam = new GameObject("Camera").AddComponent<CameraController>();
		l.Cam.m_WorldCenter = new GameObject("Center").transform;

		// Bob is a solid box with a body rather than a trigger. The collectables, rays, plates and
		// portals are triggers, so they get trigger messages when Bob's box overlaps them.
		GameObject bob = Box("Bob", 0f, 0f, false, true);
		bob.AddComponent<BouncedObject>();
		l.Bob = bob.AddComponent<InteractiveObjectPlayer>();
		l.Bob.m_AnimController = bob.AddComponent<PlayerAnimController>();
		l.Bob.m_CutsceneController = bob.AddComponent<PlayerCutsceneAnimController>();
		l.Bob.m_Magnet = new GameObject("Magnet");
		l.Bob.m_Art = new InteractiveObjectPlayer.Art { m_ChaBob = new GameObject("Model"), m_ChaBobCutscene = new GameObject("Cutscene"), m_UnfreezeGunFX = new GameObject("GunFX") };
		// Force variation rises from 0.9 at time 0 to 1 at time 0.5.
		l.Bob.m_ForceVariation = new AnimationCurve(new Keyframe(0f, 0.9f), new Keyframe(0.5f, 1f));
		// The camera follows this transform, which the tests read back through WhoIsFollowed.
		l.Cam.m_Player = bob.transform;
		return l;
	}

	/// <summary>
	/// Makes an empty, inactive object that the game only copies or switches on.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);   // no messages: it is only copied
		return go;
	}

	/// <summary>
	/// Adds a default BoxCollider, a 1-unit cube centred at (x, y, 0), so two boxes touch when
	/// their centres are less than 1 apart on each axis. For example, Bob at 0 and a jelly at 0.5
	/// overlap, but a jelly at 9 does not. Gravity is off on any body, so only velocities set by a
	/// test or the game move it.
	/// </summary>
	static GameObject Box(string name, float x, float y, bool trigger, bool body = false)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		if (body)
			go.AddComponent<Rigidbody>().useGravity = false;
		return go;
	}

	// The objects that have no IOType of their own keep the default.
	static T Io<T>(GameObject go, IOType? type, params InteractiveObjectBase.BounceInfo[] bounces) where T : InteractiveObjectBase
	{
		T io = go.AddComponent<T>();
		io.m_TypeID = type ?? io.m_TypeID;
		// With no bounces passed, this is an empty array, so the object sends back no type.
		io.m_BounceInfo = bounces;
		return io;
	}

	/// <summary>
	/// An object of the given type that meets the owner is sent back at this speed. In the Laser
	/// test, Bob moving at +10 toward a laser whose Player entry is 5 leaves at (-5, 0, 0).
	/// </summary>
	static InteractiveObjectBase.BounceInfo Bounce(IOType type, float force)
	{
		return new InteractiveObjectBase.BounceInfo { m_ObjectType = type, m_BounceForceOther = force };
	}

	static Door AddDoor(GameObject parent, DoorManager.DoorType type)
	{
		// Every door sits at x = 20, which Bob does not reach in these tests, so only the door
		// manager opens them.
		GameObject go = Box(type + "Door", 20f, 0f, false);
		go.transform.parent = parent.transform;
		Door door = go.AddComponent<Door>();
		door.m_Type = type;
		return door;
	}

	// Its Awake gathers what is under its parent, so the parent is set before it wakes.
	static T Manager<T>(System.Action<T> setParent) where T : BaseManager
	{
		GameObject go = new GameObject(typeof(T).Name);
		// Unity defers Awake on an inactive object until it is activated. Awake therefore runs at
		// SetActive(true), after setParent has run.
		go.SetActive(false);
		T manager = go.AddComponent<T>();
		setParent(manager);
		go.SetActive(true);
		return manager;
	}

	// The HUD prefab: its placeholder fills the object fields; the arrays and animations are set here.
	static HUDManager Hud()
	{
		// The changes below are made to the loaded asset itself. The copy made by Instantiate at
		// the end carries them.
		GameObject asset = (GameObject)Resources.Load("HUDManager");
		HUDManager hud = asset.GetComponent<HUDManager>();
		// All three renderer fields share one empty array.
		hud.m_LinkRenderer = hud.m_CockroachRenderer = hud.m_GeneralRenderer = new Renderer[0];
		foreach (GameObject sprite in new[] { hud.m_LinkSprite, hud.m_CockroachSprite, hud.m_GeneralSprite })
			sprite.AddComponent<Animation>();
		hud.m_MasterKeyBar.AddClip(new AnimationClip { name = "animMasterKeyBar" }, "animMasterKeyBar");
		GameObject key = (GameObject)Resources.Load("CollectableKey");
		key.AddComponent<BoxCollider>();
		// Five master key slots, all using the same key prefab.
		hud.m_MasterKeyPrefabs = new[] { key, key, key, key, key };
		Transform slot = new GameObject("Slot").transform;
		slot.parent = new GameObject("Slots").transform;
		// Both position lists share one array that holds the same slot three times. The slot sits
		// under a parent object named Slots.
		hud.m_OddNumKeysPositions = hud.m_EvenNumKeysPositions = new[] { slot, slot, slot };
		return ((GameObject)Object.Instantiate(asset)).GetComponent<HUDManager>();
	}

	/// <summary>
	/// Compares the event's enum name with the names Fabric.EventManager has recorded.
	/// </summary>
	static bool Played(FabricManagerExt.SoundEvent e)
	{
		return Fabric.EventManager.Played.Contains(e.ToString());
	}

	/// <summary>
	/// Returns the first active object, other than the prefab, whose name starts with the prefab's
	/// name. That object is a copy the game has taken out of the pool. It returns null when none is
	/// active.
	/// </summary>
	static GameObject Pooled(GameObject prefab)
	{
		return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject)
			.FirstOrDefault(g => g != prefab && g.name.StartsWith(prefab.name) && g.activeInHierarchy);
	}

	[Fact]
	public void Collectables_FallingBobTakesJellyKeyAndLastPiece()
	{
		// Bob starts at the origin and falls from -10 m/s with gravity at -10, so y = -10t - 5t².
		// That gives about -2.2 after 0.2 s (on the jelly at -2), -4.8 after 0.4 s (past the key
		// at -4) and -7.8 after 0.6 s (past the piece at -6). Each run below therefore takes
		// exactly one more item.
		Level l = Build();
		GameObject doors = new GameObject("Doors");
		// Two red doors and one blue door let the test check that the key opens every door of its
		// own colour and no other.
		Door red1 = AddDoor(doors, DoorManager.DoorType.Red), red2 = AddDoor(doors, DoorManager.DoorType.Red);
		Door blue = AddDoor(doors, DoorManager.DoorType.Blue);
		Manager<DoorManager>(m => m.m_DoorParent = doors);
		GameObject jelly = Box("Jelly", 0f, -2f, true);
		jelly.AddComponent<CollectableGelatine>();
		Box("Key", 0f, -4f, true).AddComponent<CollectableKey>().m_TypeToOpen = DoorManager.DoorType.Red;
		Box("Piece", 0f, -6f, true).AddComponent<CollectableTarget>();
		Engine.Step();
		// Set after the first Step, because that Step sets gravity to (0, -25, 0), as the Level
		// test shows.
		Physics.gravity = new Vector3(0f, -10f, 0f);   // Bob falls through them
		l.Bob.rigidbody.useGravity = true;
		l.Bob.rigidbody.velocity = new Vector3(0f, -10f, 0f);

		Engine.Run(0.2f);
		Assert.Equal(1, LevelManager.Instance.GelatinesAbsorbed);
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_col_gelatines));
		// The pooled jelly effect is placed where the jelly was, at y = -2, to 3 decimals.
		Assert.Equal(-2f, Pooled(l.Refs.m_JellyCollectFX).transform.position.y, 3);
		Assert.True(jelly == null);
		Assert.False(red1.m_Opened);

		Engine.Run(0.2f);
		Assert.True(red1.m_Opened && red2.m_Opened && !blue.m_Opened);
		// The exit door stays hidden while a piece is still in the level.
		Assert.False(l.Exit.m_Door.activeSelf);

		Engine.Run(0.2f);
		Assert.Equal(1, LevelManager.Instance.PiecesAbsorbed);
		// This is the only piece in the level, so taking it leaves none and switches the exit door
		// on.
		Assert.False(LevelManager.Instance.PiecesLeft());
		Assert.True(l.Exit.m_Door.activeSelf);
	}

	[Fact]
	public void Doors_OpenOneColourThenMasterKeyOpensTheLastAndFiresAllDoorsOpen()
	{
		Build();
		// A single tutorial element, so m_Elements[0] is the one that reacts when all doors are
		// open.
		TutorialManager.Instance.m_Elements = new[] { new TutorialManager.TutorialElement { m_Trigger = Trigger.AllDoorsOpen, m_TextID = "ID_Tuto_AllDoorsOpen" } };
		GameObject doors = new GameObject("Doors");
		Door red = AddDoor(doors, DoorManager.DoorType.Red), blue = AddDoor(doors, DoorManager.DoorType.Blue);
		Manager<DoorManager>(m => m.m_DoorParent = doors);
		HUDManager hud = Hud();
		// One master key, which the click below spends.
		ProgressionManager.Instance.m_MasterKeys = 1;
		Engine.Step();

		// Opening by call rather than by key. The opened door loses its collider, and
		// DoorTypesInLevel then lists only the colour still shut.
		DoorManager.Instance.OpenDoors(DoorManager.DoorType.Red, true, Vector3.zero);
		Assert.True(red.m_Opened && !red.collider.enabled);
		Assert.Equal(new[] { DoorManager.DoorType.Blue }, DoorManager.Instance.DoorTypesInLevel());
		// One colour is still shut, so the AllDoorsOpen element is not done yet.
		Assert.False(TutorialManager.Instance.m_Elements[0].m_Done);

		hud.ShowMasterKeyBar();
		// Clicking slot 0 opens the last shut colour, but only after the following Step. The click
		// spends the key (1 to 0), and the tutorial's text appears in the on-screen message.
		hud.MasterKeyClicked(0);
		Engine.Step();
		Assert.True(blue.m_Opened);
		Assert.Equal(0, ProgressionManager.Instance.m_MasterKeys);
		Assert.False(hud.m_OnScreenMessage.IsHidden());   // AllDoorsOpen: the tutorial shows its message
		Assert.Equal("ID_Tuto_AllDoorsOpen", hud.m_OnScreenMessage.Text);
	}

	[Fact]
	public void FreezeRay_HitAddsFreezeAndTheMaximumTurnsBobIntoTheIceCube()
	{
		Level l = Build();
		// Each hit adds FreezeValue, and the ratio reads as freeze over 100. So one hit gives 0.5
		// and two hits give 1.
		ApplicationManager.Instance.FreezeValue = 50f;
		GameObject rayGo = Box("Ray", 0f, 0f, true);
		InteractiveObjectFreezeRay ray = Io<InteractiveObjectFreezeRay>(rayGo, null);
		// After a hit the ray closes, then reopens 0.5 s later.
		ray.m_TimeBeforeReFreeze = 0.5f;
		ray.m_Art = new InteractiveObjectFreezeRay.Art
		{
			m_AnimFreezeRay = rayGo.AddComponent<Animation>(), m_FreezeRayCollide = new GameObject("Collide").AddComponent<Animation>(), m_BeamTarget = rayGo.transform,
			m_AnimFreezeRayOpen = new AnimationClip { name = "open" }, m_AnimFreezeRayClose = new AnimationClip { name = "close" },
			m_FreezeRayCollideIn = new AnimationClip { name = "in" }, m_FreezeRayCollideOut = new AnimationClip { name = "out" }
		};
		// Bob at the origin is inside the ray's box from the first frame, so the first hit lands
		// within 0.1 s.
		Engine.Run(0.1f);
		Assert.Equal(0.5f, FreezeManager.Instance.FreezeRatio);
		Assert.True(Played(FabricManagerExt.SoundEvent.bob1_freez_ray));
		// The hit effect copy is parented to Bob.
		Assert.Equal(l.Bob.transform, Pooled(l.Refs.m_FreezeGunHitFX).transform.parent);
		Assert.False(ray.IsActive());

		// 0.1 + 0.6 s is past the 0.5 s wait, so the ray hits a second time. The ratio reaches 1,
		// Bob is hidden and replaced by an ice cube copy, the camera follows the cube, and a
		// tutorial popup opens.
		Engine.Run(0.6f);   // the ray reopens and hits again
		Assert.Equal(1f, FreezeManager.Instance.FreezeRatio);
		Assert.True(l.Bob.m_Frozen && !l.Bob.gameObject.activeSelf);
		Assert.True(Pooled(l.Refs.m_IceCubePrefab) != null);
		Assert.Equal(CameraController.ToFollow.IceCube, l.Cam.WhoIsFollowed());
		Assert.IsType<TutorialPopup>(PopupManager.Instance.m_CurrentPopup);

		GameObject jelly = Box("Jelly", 0f, 0f, true);   // a frozen Bob takes nothing
		jelly.AddComponent<CollectableGelatine>();
		Engine.Run(0.2f);
		Assert.True(jelly != null);
		Assert.Equal(0, LevelManager.Instance.GelatinesAbsorbed);
	}

	[Fact]
	public void FreezeCountdown_RemovesReloadEmptyThenReloadValueAndThawsBob()
	{
		Level l = Build();
		ApplicationManager app = ApplicationManager.Instance;
		// The countdown below is traced with these values. Every 0.2 s, the first step removes 30
		// (1 to 0.7) and the later steps remove 20 each (0.7 to 0.5).
		app.ReloadTime = 0.2f;
		app.ReloadEmpty = 30f;
		app.ReloadValue = 20f;
		ProgressionManager.Instance.SetTutoFrozenDone();
		Engine.Step();
		// 100 fills the ratio to 1, so Bob is frozen after the next Step.
		FreezeManager.Instance.AddFreeze(100f);
		Engine.Step();
		Assert.True(l.Bob.m_Frozen);
		System.DateTime frozenAt = System.DateTime.Now;
		// Losing focus schedules a local notification.
		Engine.SendApplicationFocus(false);
		Assert.Equal("You have been unfrozen!", LocalNotificationManager.Pending.text);
		Assert.InRange((LocalNotificationManager.Pending.time - frozenAt).TotalSeconds, 0.1, 0.3);   // one ReloadTime away

		// The countdown runs on the wall clock. Thread.Sleep advances no frames, so the 250 ms
		// sleep is what passes the 0.2 s ReloadTime, and the Step lets the game notice it.
		Thread.Sleep(250);
		Engine.Step();
		// 1 - 30/100 = 0.7, and dropping below full thaws Bob, shows him again and points the
		// camera back at him.
		Assert.Equal(0.7f, FreezeManager.Instance.FreezeRatio, 3);
		Assert.True(!l.Bob.m_Frozen && l.Bob.gameObject.activeSelf);
		Assert.Equal(CameraController.ToFollow.Bob, l.Cam.WhoIsFollowed());
		Assert.True(Played(FabricManagerExt.SoundEvent.bob1_unfreez));

		Thread.Sleep(250);
		Engine.Step();
		// 0.7 - 20/100 = 0.5.
		Assert.Equal(0.5f, FreezeManager.Instance.FreezeRatio, 3);
	}

	[Fact]
	public void FreezeRayBlink_OpensAndClosesOnItsCycle()
	{
		Build();
		// At x = 10 the ray never touches Bob, so only its own cycle changes it.
		GameObject rayGo = Box("Ray", 10f, 0f, true);
		InteractiveObjectFreezeRayBlink ray = Io<InteractiveObjectFreezeRayBlink>(rayGo, null);
		// 0.5 s on, then 0.5 s off. It is on at 0.3 s, off at 0.8 s and on again at 1.3 s, with
		// the laser off and on sounds at the switches.
		ray.m_BlinkTimeOn = ray.m_BlinkTimeOff = 0.5f;
		ray.m_Art = new InteractiveObjectFreezeRay.Art { m_AnimFreezeRay = rayGo.AddComponent<Animation>(), m_FreezeRayCollide = rayGo.GetComponent<Animation>(), m_BeamTarget = rayGo.transform };

		Engine.Run(0.3f);
		Assert.True(ray.IsActive());
		Engine.Run(0.5f);
		Assert.False(ray.IsActive());
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_ob_laser_off));
		Engine.Run(0.5f);
		Assert.True(ray.IsActive());
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_ob_laser_on));
	}

	[Fact]
	public void Laser_BeamStopsAtFirstBoxOnItsLayersAndSplitsBob()
	{
		Level l = Build();
		// Bob's split copies are made from this part. It is kept 1000 units away so it touches
		// nothing.
		GameObject part = Box("Part", 1000f, 0f, false, true);   // the part prefab, far away
		Io<InteractiveObjectPlayerPart>(part, IOType.PlayerPart);
		l.Refs.m_PlayerPartPrefab = part;
		GameObject laserGo = Box("Laser", 0f, 0f, true);
		// Bob is sent back at 5 and a player part at 8.
		InteractiveObjectLaser laser = Io<InteractiveObjectLaser>(laserGo, null, Bounce(IOType.Player, 5f), Bounce(IOType.PlayerPart, 8f));
		laser.m_Laser = new GameObject("Beam").transform;
		// The beam passes the Glass box on layer 0 and stops at Wall on layer 17. Wall's box spans
		// y 4.5 to 5.5, so the beam's scale is 4.5. FarWall on layer 21 is never reached.
		Box("Glass", 0f, 2f, false);   // layer 0: the beam goes through
		Box("Wall", 0f, 5f, false).layer = 17;
		Box("FarWall", 0f, 8f, false).layer = 21;
		l.Bob.transform.position = new Vector3(-3f, 0f, 0f);

		// Two Steps run before the beam's length is read.
		Engine.Step();
		Engine.Step();
		Assert.Equal(4.5f, laser.m_Laser.localScale.y, 3);

		// From x = -3 at +10, Bob's box reaches the laser's at about x = -1, within 0.3 s. The
		// laser is switched off, Bob is sent back at 5, and one part copy leaves in the other
		// direction.
		l.Bob.rigidbody.velocity = new Vector3(10f, 0f, 0f);
		Engine.Run(0.3f);
		Assert.False(laserGo.activeSelf);
		Assert.True(Played(FabricManagerExt.SoundEvent.bob1_split));
		Assert.Equal(new Vector3(-5f, 0f, 0f), l.Bob.rigidbody.velocity);
		// Single fails unless exactly one part exists besides the prefab.
		InteractiveObjectPlayerPart copy = Object.FindObjectsOfType(typeof(InteractiveObjectPlayerPart)).Cast<InteractiveObjectPlayerPart>().Single(p => p.gameObject != part);
		Assert.True(copy.rigidbody.velocity.x > 0f);
	}

	[Fact]
	public void Laser_BreaksASmallCrateAndBouncesOtherObjects()
	{
		Level l = Build();
		GameObject laserGo = Box("Laser", 0f, 0f, true);
		// Only GiantCrate is in the bounce list.
		Io<InteractiveObjectLaser>(laserGo, null, Bounce(IOType.GiantCrate, 6f)).m_Laser = new GameObject("Beam").transform;
		GameObject crate = Box("Crate", -2f, 0f, false, true);
		Io<InteractiveObjectSmallCrate>(crate, IOType.SmallCrate);
		// The small crate runs into the laser from the left and is destroyed, playing its sound
		// and pooled effect.
		crate.rigidbody.velocity = new Vector3(10f, 0f, 0f);
		GameObject ball = Box("Ball", 2f, 0f, false, true);
		// The ball counts as a GiantCrate, so it comes back from the laser at 6: (-10, 0, 0)
		// becomes (6, 0, 0).
		ball.AddComponent<BouncedObject>().m_ObjType = IOType.GiantCrate;
		ball.rigidbody.velocity = new Vector3(-10f, 0f, 0f);
		// Bob is moved far above so he touches neither object.
		l.Bob.transform.position = new Vector3(0f, 50f, 0f);

		Engine.Run(0.2f);
		Assert.True(crate == null);
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_ob_crate_destroy));
		Assert.NotNull(Pooled(l.Refs.m_CrateBreakFX));
		Assert.Equal(new Vector3(6f, 0f, 0f), ball.rigidbody.velocity);
	}

	/// <summary>
	/// A coverton at (x, 0). Its frost field starts as an inactive prefab and is switched on when
	/// Bob touches it.
	/// </summary>
	static InteractiveObjectCoverton Coverton(float x)
	{
		GameObject go = Box("Coverton", x, 0f, false, true);
		go.AddComponent<KeepBodyStraight>();
		go.AddComponent<BouncedObject>().m_ObjType = IOType.Coverton;
		InteractiveObjectCoverton cov = Io<InteractiveObjectCoverton>(go, IOType.Coverton);
		cov.m_AnimController = go.AddComponent<CovertonAnimController>();
		cov.m_Art = new InteractiveObjectCoverton.Art { m_FrostField = Prefab("Frost"), m_LaserRepulse = new GameObject("Repulse"), m_LaserStatic = go.AddComponent<Animation>() };
		return cov;
	}

	[Fact]
	public void Coverton_FreezesBobOncePerThreeSecondsAndAFastGiantCrateStunsIt()
	{
		Level l = Build();
		// Each touch adds 10, which is 0.1 of the ratio.
		ApplicationManager.Instance.CovertonValue = 10f;
		InteractiveObjectCoverton cov = Coverton(5f);
		Engine.Step();

		// At 4.5, Bob's box overlaps the coverton's box centred at 5.
		l.Bob.transform.position = new Vector3(4.5f, 0f, 0f);
		Engine.Step();
		Assert.Equal(0.1f, FreezeManager.Instance.FreezeRatio, 3);
		Assert.True(cov.m_Art.m_FrostField.activeSelf && ObjectivesManager.Instance.m_BobTouchedCov);
		l.Bob.transform.position = Vector3.zero;
		Engine.Step();
		// A second touch within three seconds of the first adds nothing, so the ratio stays at
		// 0.1.
		l.Bob.transform.position = new Vector3(4.5f, 0f, 0f);
		Engine.Step();
		Assert.Equal(0.1f, FreezeManager.Instance.FreezeRatio, 3);
		l.Bob.transform.position = Vector3.zero;
		// After three seconds a touch counts again: 0.1 + 0.1 = 0.2.
		Engine.Run(3f);
		l.Bob.transform.position = new Vector3(4.5f, 0f, 0f);
		Engine.Step();
		Assert.Equal(0.2f, FreezeManager.Instance.FreezeRatio, 3);
		l.Bob.transform.position = new Vector3(0f, -50f, 0f);

		// The crate's right face at 4.3 is 0.2 from the coverton's left face at 4.5. At 5 m/s,
		// locked to x, it hits within 0.1 s. That stuns the coverton, which goes inactive and
		// kinematic, and it is active again three seconds later.
		GameObject crate = Box("GiantCrate", 3.8f, 0f, false, true);
		crate.AddComponent<StunningObject>();
		Io<InteractiveObjectGiantCrate>(crate, IOType.GiantCrate);
		crate.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		crate.rigidbody.velocity = new Vector3(5f, 0f, 0f);
		Engine.Run(0.1f);
		Assert.False(cov.IsActive());
		Assert.True(cov.rigidbody.isKinematic);
		Engine.Run(3f);
		Assert.True(cov.IsActive());

		cov.m_AnimController.m_Animation = cov.m_Art.m_LaserStatic;
		cov.m_AnimController.m_TouchBob = new AnimationClip { name = "touch" };
		// A part placed on top of the coverton, overlapping it at y 0.5, makes it play its touch
		// clip.
		Io<InteractiveObjectPlayerPart>(Box("Part", cov.transform.position.x, 0.5f, false, true), IOType.PlayerPart);
		Engine.Step();
		Assert.True(cov.animation.IsPlaying("touch"));
	}

	[Fact]
	public void EjectorAndWormhole_ThrowOutAfterItsTimeAndSendToTheConnection()
	{
		Build();
		GameObject ejectorGo = Box("Ejector", 10f, 0f, true);
		InteractiveObjectEjector ejector = Io<InteractiveObjectEjector>(ejectorGo, IOType.Ejector);
		ejector.m_FixPoint = new GameObject("Fix").transform;
		ejector.m_FixPoint.position = new Vector3(10f, 5f, 0f);
		ejector.m_Art = new InteractiveObjectEjector.Art { m_Animation = ejectorGo.AddComponent<Animation>(), m_Open = new AnimationClip { name = "open" } };
		EjectableObject thing = Box("Thing", 10f, 0f, false, true).AddComponent<EjectableObject>();
		// The thing starts inside the ejector at x = 10 and is thrown out only after 0.5 s. The
		// ejection sound plays before that, while the thing has not moved yet.
		thing.m_TimeTillEjection = 0.5f;

		GameObject a = Box("PortalA", 20f, 0f, true), b = Box("PortalB", 30f, 0f, true);
		InteractiveObjectWormhole wa = Io<InteractiveObjectWormhole>(a, null), wb = Io<InteractiveObjectWormhole>(b, null);
		// Each portal sends to the other.
		wa.m_SpawnConnection = wb;
		wb.m_SpawnConnection = wa;
		wa.m_ObjectEnteredAnim = Prefab("FxA");
		wb.m_ObjectEnteredAnim = Prefab("FxB");
		wa.m_SpawnPoint = a.transform;
		wb.m_SpawnPoint = new GameObject("ExitB").transform;
		// B's exit point is (30, 3, 0).
		wb.m_SpawnPoint.position = new Vector3(30f, 3f, 0f);
		GameObject traveller = Box("Traveller", 20f, 0f, false, true);
		traveller.AddComponent<WormholeEnter>();
		// Entering A at x = 20, the traveller comes out at B's spawn point with its velocity kept.
		// Still moving up, its y passes 3.
		traveller.rigidbody.velocity = new Vector3(0f, 1f, 0f);

		Engine.Run(0.3f);
		Assert.Equal(new Vector3(10f, 0f, 0f), thing.transform.position);
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_ob_ejection));
		Assert.True(traveller.activeSelf && traveller.transform.position.x == 30f && traveller.transform.position.y > 3f);
		Assert.Equal(new Vector3(0f, 1f, 0f), traveller.rigidbody.velocity);
		Assert.True(wb.m_ObjectEnteredAnim.activeSelf && Played(FabricManagerExt.SoundEvent.bob_ob_portal));

		// 0.6 s in total is past the 0.5 s wait. The thing leaves at (0, 10, 0) and rises past the
		// fix point at y = 5.
		Engine.Run(0.3f);
		Assert.True(thing.transform.position.y > 5f);
		Assert.Equal(new Vector3(0f, 10f, 0f), thing.rigidbody.velocity);
	}

	[Fact]
	public void Turbines_SwitchAllTogglesEveryTurbineAndTheWindPushesBob()
	{
		Level l = Build();
		GameObject parent = new GameObject("Turbines");
		// Fan1 sits on Bob at the origin and pushes him up. Fan2 at x = 20 only takes part in the
		// switching.
		Turbine fan1 = Box("Fan1", 0f, 0f, true).AddComponent<Turbine>(), fan2 = Box("Fan2", 20f, 0f, true).AddComponent<Turbine>();
		fan1.transform.parent = fan2.transform.parent = parent.transform;
		TurbineManager manager = Manager<TurbineManager>(m => m.m_TurbineParent = parent);

		Engine.Run(0.1f);
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_ob_fan));
		Assert.True(l.Bob.rigidbody.velocity.y > 0f);

		// The switch acts at once, with no Step: both turbines are off. Bob's gravity is off, so
		// his speed then stays the same.
		manager.SwitchAllTurbines();
		Assert.False(fan1.b_SwitchedOn || fan2.b_SwitchedOn);
		Vector3 speed = l.Bob.rigidbody.velocity;
		Engine.Step();
		Assert.Equal(speed, l.Bob.rigidbody.velocity);
		manager.SwitchAllTurbines();
		Assert.True(fan1.b_SwitchedOn && fan2.b_SwitchedOn);
		// Each SwitchAllTurbines call counts once, giving 2.
		Assert.Equal(2, ObjectivesManager.Instance.m_NbTimesTurbinesClicked);
	}

	[Fact]
	public void Level_StartsByItselfBobFallsAndADragTurnsTheWorldWithGravity()
	{
		Level l = Build();
		// Bob falls once the level has started.
		l.Bob.rigidbody.useGravity = true;
		// One Step starts the level with no call: gravity becomes (0, -25, 0), the zoom sound
		// plays and Bob's arrival cutscene begins.
		Engine.Step();
		Assert.Equal(new Vector3(0f, -25f, 0f), Physics.gravity);
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_UI_zoom));
		Assert.Equal(AnimType.ARRIVAL, l.Bob.m_CutsceneController.CurrentAnim);
		Engine.Run(1.5f);
		Assert.True(l.Bob.transform.position.y < -1f);
		// By 1.5 s the camera is more than 50 units out on z.
		Assert.True(l.Cam.transform.position.z > 50f);

		for (int i = 0; i < 10; i++)
		{
			// One finger on the right at x = 900, moving up 20 pixels a frame from y = 384 over
			// ten frames, then lifted.
			Engine.SetTouches(new Touch(0, new Vector2(900f, 384f + 20f * i), new Vector2(0f, 20f), i == 0 ? TouchPhase.Began : TouchPhase.Moved));
			Engine.Step();
		}
		Engine.SetTouches();
		Engine.Step();
		Vector3 up = l.Cam.transform.up;
		Assert.True(up.x < -0.05f);   // a finger going up on the right turns the world counter-clockwise
		Assert.True(ObjectivesManager.Instance.m_TotalAngleCCW > 0f);
		// Gravity stays at 25 pointing down the camera's view: gravity = -25 × camera up on each
		// axis.
		Assert.Equal(-25f * up.x, Physics.gravity.x, 3);
		Assert.Equal(-25f * up.y, Physics.gravity.y, 3);
	}

	[Fact]
	public void Camera_DoubleTapFlipsTheWorldAndAPinchZooms()
	{
		Level l = Build();
		Engine.Run(1.5f);
		Vector3 centre = new Vector3(512f, 384f, 0f);
		// Taps at i = 0 and 1 are split between the centre and the corner, so they do not flip.
		// The three-second wait then separates them from the pair at i = 2 and 3, both at the
		// centre, which flip the world.
		for (int i = 0; i < 4; i++)
		{
			if (i == 2)
			{
				Assert.False(l.Cam.Flip180);   // a tap, then one on a button in the bottom-left corner
				Engine.Run(3f);
			}
			Engine.SetMouse(i == 1 ? new Vector3(50f, 50f, 0f) : centre, true);
			Engine.Step();
			Engine.SetMouse(i == 1 ? new Vector3(50f, 50f, 0f) : centre, false);
			Engine.Step();
		}
		// Flip180 is true while the world turns. After 2 s it is false again, the camera sits at
		// about 180°, and gravity points up at +25.
		Assert.True(l.Cam.Flip180);
		Engine.Run(2f);
		Assert.False(l.Cam.Flip180);
		Assert.InRange(l.Cam.transform.eulerAngles.z, 179f, 181f);
		Assert.Equal(25f, Physics.gravity.y, 1);
		Assert.True(ObjectivesManager.Instance.m_ScreenFlipped);

		float distance = l.Cam.transform.position.z;
		for (int i = 0; i < 10; i++)
		{
			// Two fingers 400 pixels apart move 10 pixels each toward the other every frame, so
			// they end 220 apart. The camera's z then grows by more than 1.
			Engine.SetTouches(new Touch(0, new Vector2(300f + 10f * i, 384f), new Vector2(10f, 0f), TouchPhase.Moved),
				new Touch(1, new Vector2(700f - 10f * i, 384f), new Vector2(-10f, 0f), TouchPhase.Moved));
			Engine.Step();
		}
		Assert.True(l.Cam.transform.position.z > distance + 1f);
	}

	[Fact]
	public void Hud_CountersShowTakenOverMaxAndStartTimerCountsThreeSeconds()
	{
		Build();
		GameObject doors = new GameObject("Doors");
		Manager<DoorManager>(m => m.m_DoorParent = doors);
		// The jelly at 0.5 overlaps Bob and is taken. The one at 9 and the piece at (9, 5) are
		// not, which gives 1/2 and 0/1.
		Box("Jelly", 0.5f, 0f, true).AddComponent<CollectableGelatine>();
		Box("Jelly", 9f, 0f, true).AddComponent<CollectableGelatine>();
		Box("Piece", 9f, 5f, true).AddComponent<CollectableTarget>();
		HUDManager hud = Hud();
		Engine.Run(0.1f);
		Assert.Equal("1/2", hud.m_GelatineCount.Text);
		Assert.Equal("0/1", hud.m_PiecesCount.Text);

		bool done = false;
		// The countdown shows 3 after one Step and 2 at 1.5 s, and calls back only after its three
		// seconds.
		hud.StartTimer(() => done = true);
		Engine.Step();
		Assert.Equal("3", hud.m_StartTimer.Text);
		Engine.Run(1.5f);
		Assert.Equal("2", hud.m_StartTimer.Text);
		Assert.False(done);
		Engine.Run(1.5f);
		Assert.True(done);
	}

	[Fact]
	public void Exit_ShutDoesNothingOpenEndsSavesSubmitsOnceAndShowsTheMissions()
	{
		Level l = Build();
		// The save folder is kept so the restart below reads the same saved data.
		string dir = Application.persistentDataPath;
		// The exit's trigger is on Bob at the origin, yet the level does not end while the door is
		// shut.
		l.Exit.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		GooglePlayGameServicesManager.TestSignIn();
		Engine.Run(0.5f);
		Assert.False(LevelManager.Instance.GameHasEnded);

		l.Exit.EnableDoor();
		// Once the door is enabled, Bob's touch ends the level: his body turns kinematic and the
		// celebration plays. Within a second, two scores are submitted and MissionsScreen loads.
		Engine.Step();
		Assert.True(l.Bob.rigidbody.isKinematic);
		Assert.Equal(AnimType.CELEBRATION, l.Bob.m_CutsceneController.CurrentAnim);
		Engine.Run(1f);
		Assert.Equal(2, GooglePlayGameServicesManager.Calls.Count(c => c.StartsWith("SubmitLeaderboardScore")));
		Assert.Equal("MissionsScreen", Application.loadedLevelName);

		Engine.Reset();   // a restart finds the level completed
		Engine.SetDataPath(dir);
		TestWorld.Boot();
		// Level 1 of world 1 is read back as completed, so ending the level saved it.
		Assert.True(ProgressionManager.Instance.GetLevelData(1, 1).m_LevelCompleted);
		Assert.True(ProgressionManager.Instance.WorldPlayed(1));
	}

	[Fact]
	public void Magnet_HeldAtTheStartIsSpentAndPullsAJellyToBob()
	{
		Level l = Build();
		l.Bob.m_Magnet.transform.parent = l.Bob.transform;
		// Scaled 10 × 10, the magnet's trigger spans x from -5 to 5 around Bob, so it reaches the
		// jelly at 4 and the piece at -4.
		l.Bob.m_Magnet.transform.localScale = new Vector3(10f, 10f, 1f);
		l.Bob.m_Magnet.AddComponent<BoxCollider>().isTrigger = true;
		Box("Jelly", 4f, 0f, true).AddComponent<CollectableGelatine>();
		CollectableTarget piece = Box("Piece", -4f, 0f, true).AddComponent<CollectableTarget>();
		// One held magnet is used up at the start (1 to 0) and turns the magnet on.
		ProgressionManager.Instance.m_Magnets = 1;
		Engine.Run(1f);
		Assert.True(l.Bob.MagnetEnabled);
		Assert.Equal(0, ProgressionManager.Instance.m_Magnets);
		Assert.Equal(1, LevelManager.Instance.GelatinesAbsorbed);
		Assert.True(piece.Collected);

		l.Bob.m_Magnet.SetActive(false);   // out of the magnet's reach, a respawned piece stays put
		// The piece is brought back into play at x = -4.
		piece.Respawn();
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(-4f, 0f, 0f), piece.transform.position);
	}

	[Fact]
	public void FreezePopupButton_SpendsAHeldUnfreezeAndThawsBobElseOnlyCloses()
	{
		Level l = Build();
		ProgressionManager.Instance.SetTutoFrozenDone();
		ProgressionManager.Instance.m_Unfreezes = 1;
		// The first pass holds one unfreeze and the second holds none.
		for (int held = 1; held >= 0; held--)
		{
			FreezeManager.Instance.AddFreeze(50f);   // two hits: the first starts the countdown
			Engine.Step();
			FreezeManager.Instance.AddFreeze(50f);
			Engine.Run(2.5f);
			((ConfirmUnfreezePopup)PopupManager.Instance.m_CurrentPopup).UnfreezeOnClick();
			Engine.Run(1f);
			Assert.Equal(0, ProgressionManager.Instance.m_Unfreezes);
			Assert.Equal(held == 1 ? 0f : 1f, FreezeManager.Instance.FreezeRatio);
			Assert.Equal(held == 0, l.Bob.m_Frozen);
			Assert.Empty(PopupManager.Instance.m_ListPopup);
		}
	}

	[Fact]
	public void FreezeEffect_LeavesBobTwoSecondsAfterAHit()
	{
		Level l = Build();
		Engine.Step();
		// The hit effect is parented to Bob.
		l.Bob.ShowFreezeEffect(Vector3.zero, false);
		GameObject fx = Pooled(l.Refs.m_FreezeGunHitFX);
		// At 1.9 s the effect is still on Bob. By 2.1 s it has been unparented and switched off.
		Engine.Run(1.9f);
		Assert.Equal(l.Bob.transform, fx.transform.parent);
		Engine.Run(0.2f);
		Assert.True(fx.transform.parent == null && !fx.activeSelf);
	}

	[Fact]
	public void PressurePlate_APartOnItOpensItsDoorsAndStaysInItsMiddle()
	{
		Build();
		GameObject doors = new GameObject("Doors");
		Door red = AddDoor(doors, DoorManager.DoorType.Red), blue = AddDoor(doors, DoorManager.DoorType.Blue);
		Manager<DoorManager>(m => m.m_DoorParent = doors);
		PressurePlate plate = Box("Plate", 10f, 0f, true).AddComponent<PressurePlate>();
		plate.m_TypeToOpen = DoorManager.DoorType.Red;
		// The part at (10.3, 0.5) overlaps the plate.
		GameObject part = Box("Part", 10.3f, 0.5f, false, true);
		Io<InteractiveObjectPlayerPart>(part, IOType.PlayerPart);

		// Only the red door opens. The part is placed at the plate's centre (10, 0, 0), kinematic
		// and a trigger.
		Engine.Run(0.1f);
		Assert.True(red.m_Opened && !blue.m_Opened);
		Assert.Equal(new Vector3(10f, 0f, 0f), part.transform.position);
		Assert.True(part.rigidbody.isKinematic && part.collider.isTrigger);

		// Called with false, the part is released: it is active again, with gravity on.
		part.GetComponent<InteractiveObjectPlayerPart>().SetStuckToPressurePlate(plate, plate.transform.position, false);
		Assert.True(part.GetComponent<InteractiveObjectPlayerPart>().IsActive() && part.rigidbody.useGravity);
	}

	[Fact]
	public void Turkey_BobsTouchPlaysItsTouchAndHitWithFeathersAndBouncesBob()
	{
		Level l = Build();
		// Only the feather effect is pooled in this test.
		PoolManager.Instance.m_Prefabs = new[] { l.Refs.m_FeatherDropFX = Prefab("Feathers") };
		GameObject go = Box("Turkey", 5f, 0f, true, true);
		go.AddComponent<KeepBodyStraight>();
		InteractiveObjectTurkey turkey = Io<InteractiveObjectTurkey>(go, IOType.Turkey, Bounce(IOType.Player, 5f));
		turkey.m_AnimController = go.AddComponent<CovertonAnimController>();
		turkey.m_AnimController.m_Animation = go.AddComponent<Animation>();
		turkey.m_AnimController.m_TouchBob = new AnimationClip { name = "touch" };
		// A box typed PlayerComparator, parented to Bob, moves with him.
		Io<InteractiveObjectBase>(Box("Comparator", 0f, 0f, true), IOType.PlayerComparator).transform.parent = l.Bob.transform;
		Engine.Step();

		// At 4.5, Bob overlaps the turkey at 5. The touch clip plays, feathers are taken from the
		// pool, and Bob is sent back at 5.
		l.Bob.transform.position = new Vector3(4.5f, 0f, 0f);
		Engine.Step();
		Assert.True(go.animation.IsPlaying("touch"));
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_turky_hit));
		Assert.NotNull(Pooled(l.Refs.m_FeatherDropFX));
		Assert.Equal(new Vector3(-5f, 0f, 0f), l.Bob.rigidbody.velocity);
	}

	[Fact]
	public void Rewards_BobGrabsABonusAndAClickedUFOGivesItsPowerUp()
	{
		Level l = Build();
		l.Bob.m_AnimController.m_Animation = l.Bob.gameObject.AddComponent<Animation>();
		l.Bob.m_AnimController.m_Grab = new AnimationClip { name = "grab" };
		GameObject bonus = Box("Bonus", 0f, 0f, true);
		bonus.AddComponent<CollectableBonus>();
		GameObject saucer = Box("UFO", 0f, 10f, false);
		ClickableUFO ufo = saucer.AddComponent<ClickableUFO>();
		ufo.m_QtyToGive = 2;
		ufo.m_Art = new ClickableUFO.Art { m_Animation = saucer.AddComponent<Animation>() };
		Camera eye = new GameObject("Eye").AddComponent<Camera>();
		eye.tag = "MainCamera";
		// From (0, 10, -10), looking along +z, this camera sees the UFO at (0, 10, 0) in the
		// middle of its view.
		eye.transform.position = new Vector3(0f, 10f, -10f);

		Engine.Run(0.1f);
		Assert.True(bonus == null && l.Bob.animation.IsPlaying("grab"));

		int magnets = ProgressionManager.Instance.m_Magnets;
		// A click at (512, 384), the point the camera test uses as the centre, hits the UFO. It
		// gives 2 magnets and plays the probe sound.
		Engine.SetMouse(new Vector3(512f, 384f, 0f), true);
		Engine.Step();
		Engine.SetMouse(new Vector3(512f, 384f, 0f), false);
		Engine.Step();
		Assert.Equal(magnets + 2, ProgressionManager.Instance.m_Magnets);
		Assert.False(ProgressionManager.Instance.UFOInLevel());
		Assert.True(Played(FabricManagerExt.SoundEvent.bob_UI_probe03));
		((UFOPopup)PopupManager.Instance.m_CurrentPopup).ButtonAcceptOnTap();
		Assert.Equal(1000, AchievementManager.Instance.GetCount(AchievementConfig.ITEM.FIND_UFO));
	}
}
