/// <summary>
/// The names the game shares between its parts: popups (prefabs under Resources/Popups), screens
/// (scenes), transitions, layers, lightmap ambiances and metrics.
/// </summary>
public class ApplicationConfig
{
	public enum POPUP
	{
		None,
		OneButtonPopup,
		TwoButtonPopup,
		AgeGatePopup,
		GeneralMongerPopup,
		PresidentPopup,
		PresidentNoMedPopup,
		HelpPopup,
		BundlePopup,
		UFOPopup,
		TutorialPopup,
		FreezedPopup,
		LoadingPopup
	}

	public enum SCREEN
	{
		MainMenuScreen,
		MissionsScreen,
		OptionScreen,
		HelpScreen,
		ShopScreen,
		CreditScreen,
		LevelScreen
	}

	public enum TRANSITION
	{
		FadeTransition
	}

	// Names of the Unity layers (LayerMask.NameToLayer).
	public enum LAYER
	{
		NoCamera,
		Popup,
		PopupCollision,
		Hud
	}

	public enum LIGHTMAP_AMBIANCE
	{
		NORMAL
	}

	// Below 7: MetricManager keeps 7 flags per metric.
	public enum METRICNAMES
	{
		METRIC_PROVIDERINFO,
		METRIC_DEVICEINFO
	}
}
