using UnityEngine;

/// <summary>
/// Link with native code to use flurry's SDK and to authorise interstitial publicity for parents
/// </summary>
public class FlurryAdsManager : MonoBehaviour
{
    bool bLOG_FLURRY = false;
    private bool m_OverrideNoAds = false;

    private static FlurryAdsManager s_Instance = null;

    // Android variable
    private AndroidJavaObject TemplateConnect;

    // IOS String
    private string sINTERSTITIAL_ID_IOS = "iOSMitadexStartInterstitial";
    private string sADS_ID_IOS = "iOSMitadexStartBanner";
    private string sCAMPAIGN_ID_IOS = "MvA_BOB";

    // Android String
    private string sINTERSTITIAL_ID_ANDROID = "AndroMitadexStartInterstitial";
    private string sADS_ID_ANDROID = "AndroMitadexStartBanner";
    private string sCAMPAIGN_ID_ANDROID = "MvA_BOB_And";

    // Special ads
    private string m_SpecialInterstitial = string.Empty;
    private string m_SpecialBanner = string.Empty;

    public static FlurryAdsManager Instance
    {
        get
        {
            return s_Instance;
        }
    }
    public void OverrideNoAds(bool i_Override)
    {
        m_OverrideNoAds = i_Override;
    }

    public void SetSpecialAds(string i_Interstitial = "", string i_Banner = "")
    {
    }

    // Use this for initialization
    public void Awake()
    {
        s_Instance = this;

        // The activity is fetched even offline: each ad call checks the connection when it is made.
#if UNITY_ANDROID
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.adrenaline.bob.TemplateActivity"))
        {
            TemplateConnect = UnityPlayer.CallStatic<AndroidJavaObject>("GetInstance");
        }
#endif
    }

    // Interstitial management
    public void ShowInterstitial(bool bCampaign)
    {
        if (!m_OverrideNoAds && !ProgressionManager.Instance.Over13 || Application.internetReachability == NetworkReachability.NotReachable)
            return;

#if UNITY_ANDROID
        if (bCampaign)
        {
            TemplateConnect.Call<bool>("ShowFlurryInterstitial", sCAMPAIGN_ID_ANDROID);
        }
        else
        {
            TemplateConnect.Call<bool>("ShowFlurryInterstitial", sINTERSTITIAL_ID_ANDROID);
        }
#elif UNITY_IPHONE
        if (bCampaign)
        {
            HotIOSBridge.ShowFlurryInterstitial(sCAMPAIGN_ID_IOS);
        }
        else
        {
            HotIOSBridge.ShowFlurryInterstitial(sINTERSTITIAL_ID_IOS);
        }
#endif
    }

    public void ShowInterstitialWithName(string i_Name)
    {
#if UNITY_ANDROID
            TemplateConnect.Call<bool>("ShowFlurryInterstitial", i_Name);
#elif UNITY_IPHONE
            HotIOSBridge.ShowFlurryInterstitial(i_Name);
#endif
    }

    public void ShowAds()
    {
        if (!m_OverrideNoAds && !ProgressionManager.Instance.Over13 || Application.internetReachability == NetworkReachability.NotReachable)
            return;

#if UNITY_ANDROID
            TemplateConnect.Call<bool>("ShowFlurryAds", sADS_ID_ANDROID);
#elif UNITY_IPHONE
        HotIOSBridge.ShowFlurryAds(sADS_ID_IOS);
#endif
    }
    public void HideAds()
    {
#if UNITY_ANDROID
        TemplateConnect.Call<bool>("HideFlurryAds");
#elif UNITY_IPHONE
        HotIOSBridge.HideAds();
#endif
    }

}
