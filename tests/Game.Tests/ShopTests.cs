/*
 * Covers purchases, restores, ads, metrics and leaderboards on the booted game. BootOnline sets
 * network reachability and the GoogleIAB inventory before Boot, and the results are read from
 * popups and from the recorded call lists. ShownOneButton takes the latest OneButtonPopup and
 * WaitingShown reports a LoadingPopup, which is how purchase outcomes are checked. Program.Tap
 * lets a test press handlers by name, with one second run after each.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Buying, restoring, ads, metrics and leaderboards, through the managers the game creates.</summary>
public class ShopTests
{
	/// <summary>
	/// The product id prefix; each product name is appended to it, for both the inventory and the
	/// consumed ids.
	/// </summary>
	const string Sku = "com.adrenaline.bob.";

	static OneButtonPopup ShownOneButton()
	{
		// The most recently added OneButtonPopup wherever it sits in the stack, or null when none
		// is shown.
		return PopupManager.Instance.m_ListPopup.OfType<OneButtonPopup>().LastOrDefault();
	}

	static bool WaitingShown()
	{
		return PopupManager.Instance.m_ListPopup.Any(p => p is LoadingPopup);
	}

	static void BootOnline(List<GooglePurchase> i_Owned, params string[] i_Products)
	{
		TestWorld.Fresh();
		// Reachability and inventory must be set before Boot so that startup sees an online store.
		// Every product is priced "1", which the shop screen test reads back.
		Engine.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		GoogleIAB.TestSetInventory(i_Owned, i_Products.Select(p => new GoogleSkuInfo { productId = Sku + p, price = "1" }).ToList());
		TestWorld.Boot();
	}

	static GooglePurchase Owned(string i_Product)
	{
		return new GooglePurchase { productId = Sku + i_Product, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
	}

	[Fact]
	public void Buy_WithTheBillingStandIn_FailsAndGrantsNothing()
	{
		TestWorld.Fresh();
		TestWorld.Boot();

		// Without BootOnline the purchase fails: the fail popup shows, no loading popup remains,
		// and neither magnets nor Bought change.
		ShopManager.Instance.PurchaseMagnets();
		Engine.Run(1f);

		OneButtonPopup popup = ShownOneButton();
		Assert.Equal(LocalizationManager.Instance.GetString("ID_ShopsPopup_FailTitle"), popup.m_Title.Text);
		Assert.Equal(LocalizationManager.Instance.GetString("ID_ShopsPopup_FailText"), popup.m_Message.Text);
		Assert.False(WaitingShown());
		Assert.Equal(0, ProgressionManager.Instance.m_Magnets);
		Assert.False(ProgressionManager.Instance.Bought);
	}

	[Fact]
	public void Buy_WhenThePurchaseSucceeds_GrantsThePackAndSavesIt()
	{
		BootOnline(new List<GooglePurchase>(), "magnet");
		// The data path is taken before Reset so that the reboot reads the saved magnets.
		string dir = Application.persistentDataPath;
		GoogleIAB.TestSucceedNextPurchase();

		ShopManager.Instance.PurchaseMagnets();
		// The loading popup is up while the purchase is pending. Once it ends, the pack is
		// granted, Bought is set and the magnet product is consumed.
		Assert.True(WaitingShown());
		Engine.Run(1f);

		Assert.False(WaitingShown());
		Assert.Equal(LocalizationManager.Instance.GetString("ID_ShopsPopup_SuccessText"), ShownOneButton().m_Message.Text);
		Assert.Equal(ApplicationManager.Instance.QtyMagnetInPack, ProgressionManager.Instance.m_Magnets);
		Assert.True(ProgressionManager.Instance.Bought);
		Assert.Contains(Sku + "magnet", GoogleIAB.Consumed);

		Engine.Reset();
		Engine.SetDataPath(dir);
		TestWorld.Boot();
		Assert.Equal(ApplicationManager.Instance.QtyMagnetInPack, ProgressionManager.Instance.m_Magnets);
	}

	[Fact]
	public void Restore_GrantsOwnedUnlimitedPurchasesOnly()
	{
		// The restore grants the owned unlimited magnets. The owned key is consumed but adds no
		// master keys. A later boot with nothing owned restores nothing.
		BootOnline(new List<GooglePurchase> { Owned("magnetunltd"), Owned("key") }, "magnet");
		Object.FindObjectOfType<MainMenuScreen>().Button_Options_OnClick();
		Engine.Run(1f);

		Object.FindObjectOfType<OptionScreen>().Button_Restore_OnClick();
		Engine.Run(1f);
		Assert.True(ProgressionManager.Instance.m_MagnetsUnlimited);
		Assert.Equal(0, ProgressionManager.Instance.m_MasterKeys);
		Assert.Contains(Sku + "key", GoogleIAB.Consumed);
		Assert.Equal(LocalizationManager.Instance.GetString("id_ShopPopup_Restore_Success"), ShownOneButton().m_Message.Text);

		BootOnline(new List<GooglePurchase>(), "magnet");
		PurchaseManager.Instance.RestoreCompletedPurchase();
		Engine.Run(1f);
		Assert.False(ProgressionManager.Instance.m_MagnetsUnlimited);
	}

	[Fact]
	public void Ads_MainMenuInterstitialOnItsVisit_NoneForUnder13OrOffline_AndOnceOnlineAfterAnOfflineStart()
	{
		BootOnline(new List<GooglePurchase>(), "magnet");
		ProgressionManager.Instance.AgeAsked = true;
		// The single ad has m_Val 2. The first menu visit shows nothing and the second shows the
		// interstitial named MenuAd.
		ApplicationManager.Instance.m_Ads = new[] { new ApplicationManager.Ad { m_Val = 2, m_Ad = "MenuAd" } };

		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MainMenuScreen);
		Engine.Run(2f);
		Assert.Empty(AndroidJavaObject.AdCalls);
		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MainMenuScreen);
		Engine.Run(2f);
		Assert.Equal(new[] { "ShowFlurryInterstitial(MenuAd)" }, AndroidJavaObject.AdCalls);

		AndroidJavaObject.AdCalls.Clear();
		// Under 13 nothing shows, and offline nothing shows, but hiding the banner is still sent
		// while offline.
		ProgressionManager.Instance.Over13 = false;
		FlurryAdsManager.Instance.ShowInterstitial(false);
		FlurryAdsManager.Instance.ShowAds();
		ProgressionManager.Instance.Over13 = true;
		Engine.SetInternetReachability(NetworkReachability.NotReachable);
		FlurryAdsManager.Instance.ShowAds();
		Assert.Empty(AndroidJavaObject.AdCalls);
		FlurryAdsManager.Instance.HideAds();   // a banner is hidden offline too
		Assert.Equal(new[] { "HideFlurryAds()" }, AndroidJavaObject.AdCalls);

		// After an offline boot, the first interstitial once online uses the start interstitial
		// name.
		TestWorld.Fresh();   // started offline, the connection comes back
		TestWorld.Boot();
		ProgressionManager.Instance.Over13 = true;
		Engine.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		FlurryAdsManager.Instance.ShowInterstitial(false);
		Assert.Equal(new[] { "ShowFlurryInterstitial(AndroMitadexStartInterstitial)" }, AndroidJavaObject.AdCalls);
	}

	[Fact]
	public void Metrics_FirstStartSendsTheDeviceMetric_AndAddMetricRefusesBadOrRepeatedIds()
	{
		TestWorld.Fresh();
		TestWorld.Boot();

		// The first start sends exactly one request: a gamemetrics request with the device-info
		// metric id and the device model.
		string request = Assert.Single(ServerRequestManager.Sent);
		Assert.Contains("\"gamemetrics\"", request);
		Assert.Contains("\"mid\":" + (int)ApplicationConfig.METRICNAMES.METRIC_DEVICEINFO, request);
		Assert.Contains(SystemInfo.deviceModel, request);

		// AddMetric refuses the cast id 7, accepts PROVIDERINFO once and refuses it when repeated.
		Assert.False(MetricManager.Instance.AddMetric((ApplicationConfig.METRICNAMES)7, false));
		Assert.True(MetricManager.Instance.AddMetric(ApplicationConfig.METRICNAMES.METRIC_PROVIDERINFO, true));
		Assert.False(MetricManager.Instance.AddMetric(ApplicationConfig.METRICNAMES.METRIC_PROVIDERINFO, true));
	}

	[Fact]
	public void Leaderboard_SubmitsNothingSignedOut_ShowsTheServiceError_AndTakesTheFifthMissionSignedIn()
	{
		TestWorld.Fresh();
		TestWorld.Boot();

		LeaderboardManager leaderboard = Object.FindObjectOfType<LeaderboardManager>();
		// Signed out, no score reaches the service and the leaderboard button shows the service
		// error popup.
		leaderboard.SubmitScore(100, 1, 1);
		leaderboard.SubmitScore(100, 5, 1);
		Assert.Empty(GooglePlayGameServicesManager.Calls);
		Object.FindObjectOfType<MainMenuScreen>().Button_LeaderBoard_OnClick();
		Assert.Equal(LocalizationManager.Instance.GetString("id_GoogleError_Title"), ShownOneButton().m_Title.Text);

		// Signed in, a mission 5 submission records the 100 for its level board and 0 for the
		// mission board.
		GooglePlayGameServicesManager.TestSignIn();
		leaderboard.SubmitScore(100, 5, 1);
		Assert.Contains("SubmitLeaderboardScore(YOUR_LEADERBOARD_ID_M5_1,100)", GooglePlayGameServicesManager.Calls);
		Assert.Contains("SubmitLeaderboardScore(YOUR_LEADERBOARD_ID_M5,0)", GooglePlayGameServicesManager.Calls);
	}

	[Fact]
	public void AchievementsButton_SignedOut_ShowsTheServiceError()
	{
		TestWorld.Fresh();
		TestWorld.Boot();

		// Signed out, the achievements button shows the service error and makes no service call.
		Object.FindObjectOfType<MainMenuScreen>().Button_GPGSAchievement_OnClick();
		Assert.Equal(LocalizationManager.Instance.GetString("id_GoogleError_Title"), ShownOneButton().m_Title.Text);
		Assert.Empty(GooglePlayGameServicesManager.Calls);
	}

	static void Tap(string i_Handler)
	{
		Program.Tap(i_Handler);
		Engine.Run(1f);
	}

	[Fact]
	public void ShopScreenAndBundlePopup_ShowPrices_BuyUnpaidFailsGrantingNothing_AndGoBack()
	{
		BootOnline(new List<GooglePurchase>(), "magnet");
		// With the intro marked seen, only the age question is up, and it is answered by handler
		// name.
		ProgressionManager.Instance.GeneralIntro = false;   // the intro seen: only the age question is up
		Tap("ButtonOver13OnTap");
		Tap("Button_Shop_OnClick");
		Assert.Equal("1", Object.FindObjectOfType<ShopScreen>().m_PriceMagnets.Text);
		// No purchase is set to succeed, so unlimited magnets fails with the fail popup.
		// Button1OnTap closes it before Back.
		Tap("Button_UnlimitedMagnets_OnClick");
		Assert.Equal(LocalizationManager.Instance.GetString("ID_ShopsPopup_FailTitle"), ShownOneButton().m_Title.Text);
		Tap("Button1OnTap");
		Tap("Button_Back_OnClick");
		Assert.Equal("MainMenuScreen", Application.loadedLevelName);

		Tap("Button_Bundle_OnClick");
		// The bundle's buy fails the same way, granting no magnets and no unlimited flag.
		Tap("ButtonBuyOnTap");
		Assert.Equal(LocalizationManager.Instance.GetString("ID_ShopsPopup_FailTitle"), ShownOneButton().m_Title.Text);
		Assert.Equal(0, ProgressionManager.Instance.m_Magnets);
		Assert.False(ProgressionManager.Instance.m_MagnetsUnlimited);
	}

	[Fact]
	public void Metrics_ThreeQueuedAreSentInOneRequest()
	{
		TestWorld.Fresh();
		TestWorld.Boot();
		// The startup device metric is cleared so that only the three queued ones are counted.
		// Splitting on "\"mid\"" gives one more piece than there are ids: 4 - 1 = 3.
		ServerRequestManager.Sent.Clear();
		for (int i = 0; i < 3; i++) MetricManager.Instance.AddMetric(ApplicationConfig.METRICNAMES.METRIC_DEVICEINFO, false);
		Engine.Run(1f);
		Assert.Equal(3, Assert.Single(ServerRequestManager.Sent).Split("\"mid\"").Length - 1);
	}
}
