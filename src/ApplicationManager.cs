using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first scene's object. It keeps itself and the app-wide managers across scene loads, loads
/// the screens (each screen is a scene named after its SCREEN value) and holds the game's settings.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
	public static class ApplicationData
	{
		public static bool m_FinalBuild = false;
		public static string m_BuildVersion = "1.0";
	}

	public enum AdLocation
	{
		MainMenu
	}

	[System.Serializable]
	public class Ad
	{
		// Above 0: shown on that visit only; below 0: every -m_Val visits.
		public int m_Val;
		public string m_Ad;
	}

	private static ApplicationManager m_Instance = null;
	public static ApplicationManager Instance
	{
		get { return m_Instance; }
	}

	// Forced-update popup
	public bool m_NeedToShowPopup = false;
	public string m_PopupTitle = string.Empty;
	public string m_PopupDesc = string.Empty;
	public bool m_PopupForceQuit = false;

	// Ads by AdLocation; a missing or null entry shows no ad.
	public Ad[] m_Ads = new Ad[0];

	// Shop packs
	public int BundleMagnet = 3;
	public int BundleKey = 3;
	public int BundleFreeze = 3;
	public int QtyMagnetInPack = 5;
	public int QtyKeyInPack = 5;
	public int QtyGunInPack = 5;

	// Freeze: one reload every ReloadTime seconds removes ReloadValue (ReloadEmpty the first time
	// after a full freeze); a hit adds CovertonValue or FreezeValue.
	public float ReloadTime = 3600f;
	public float ReloadValue = 10f;
	public float ReloadEmpty = 10f;
	public float CovertonValue = 10f;
	public float FreezeValue = 10f;

	// 1 or 2 once a "more games" button was tapped
	public int mMoreGamesTapped = 0;

	// Scenes loaded before the current one, for LoadPreviousScreen.
	private List<string> m_History = new List<string>();

	void Awake()
	{
		m_Instance = this;
		DontDestroyOnLoad(gameObject);

		// Nothing is registered yet at start: drop handlers left by a run that ended without its
		// screens' OnDestroy.
		UIScreen.m_AndroidCallback = null;

		Create<FabricManagerExt>();
		Create<LocalizationManager>();
		Create<TransitionManager>();
		Create<PersistenceManager>();
		Create<PlatformManager>();
		Create<OrientationManager>();
		Create<QualityManager>();
		Create<MultiResolutionManager>();
		Create<LevelDesignManager>();
		Create<PopupManager>();
		Create<LoaderManager>();

		// These register their save steps in Start, so they come before ProfileManager, whose
		// Start loads the saved files.
		Create<OptionsManager>();
		Create<FreezeManager>();
		Create<HelpManager>();
		Create<ProgressionManager>();
		Create<AchievementManager>();
		Create<ProfileManager>();

		Create<MetricManager>();
		Create<PurchaseManager>();
		Create<ShopManager>();
		Create<FlurryAdsManager>();
		Create<PushNotifManager>();
		Create<LeaderboardManager>();

		StartCoroutine(Load(ApplicationConfig.SCREEN.MainMenuScreen.ToString()));
	}

	/// <summary>
	/// A manager is a prefab of its name under Resources/Managers, kept across loads.
	/// </summary>
	private void Create<T>() where T : Component
	{
		GameObject manager = Instantiate(Resources.Load("Managers/" + typeof(T).Name)) as GameObject;
		manager.name = typeof(T).Name;
		DontDestroyOnLoad(manager);
	}

	public void LoadScreen(ApplicationConfig.SCREEN i_Screen)
	{
		m_History.Add(Application.loadedLevelName);
		StartCoroutine(Load(i_Screen.ToString()));
	}

	public void LoadPreviousScreen()
	{
		if (m_History.Count > 0)
		{
			string previous = m_History[m_History.Count - 1];
			m_History.RemoveAt(m_History.Count - 1);
			StartCoroutine(Load(previous));
		}
	}

	/// <summary>
	/// Loads the scene once the pending transition has run (at the earliest on the next frame).
	/// </summary>
	public static IEnumerator Load(string i_Scene)
	{
		yield return new WaitForSeconds(TransitionManager.Instance.TakeDuration());
		Application.LoadLevel(i_Scene);
	}

	public bool NeedToShowPopup()
	{
		return m_NeedToShowPopup;
	}

	public string PopupTitle()
	{
		return m_PopupTitle;
	}

	public string PopupDesc()
	{
		return m_PopupDesc;
	}

	public bool IsPopupForceQuit()
	{
		return m_PopupForceQuit;
	}

	public Ad FindAdForIndex(AdLocation i_Location)
	{
		int index = (int)i_Location;
		return index < m_Ads.Length ? m_Ads[index] : null;
	}

	public bool IsSmallDevice()
	{
		return Mathf.Max(Screen.width, Screen.height) <= 800;
	}
}
