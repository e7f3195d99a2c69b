using UnityEngine;


public class Yodo1U3dAdvert
{

    public static void showIapInterstitialAd()
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.showIapInterstitialAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, "Yodo1U3dSDKCallBackResult");
#endif
    }


    /// <summary>
    /// Shows Video Reward ad.  Will return results if a reward was earned or not.  
    /// </summary>
    public static void showRewardVideo()
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.showVideoAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, "Yodo1U3dSDKCallBackResult");
# endif
    }

    /// <summary>
    /// Returns the state, if a video (Reward) is ready to be shown.
    /// </summary>
    /// <returns></returns>
    public static bool VideoIsReady()
    {
#if UNITY_ANDROID
        return Yodo1U3dAdvertForAndroid.videoAdIsLoaded();
#else
        return false;

#endif
    }

    public static bool SwitchAdVideo()
    {
        return false;
    }


    /// <summary>
    /// Shows an interstitial ad.
    /// </summary>
    public static void ShowInterstitialAd()
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.showInterstitialAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, "Yodo1U3dSDKCallBackResult");
#endif
    }


    /// <summary>
    /// Shows a native ad.
    /// </summary>
    public static void ShowNativeAd( float px, float py, float pw, float ph )
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.showNativeAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, px, py, pw, ph, "Yodo1U3dSDKCallBackResult");
#endif
    }


    /// <summary>
    /// Returns the state if an interstitial is ready to be shown.
    /// </summary>
    /// <returns></returns>
    public static bool InterstitialIsReady()
    {
#if UNITY_ANDROID
        return Yodo1U3dAdvertForAndroid.interstitialIsReady();
#else

        return false;
#endif
    }


    /// <summary>
    /// Shows a hidden banner.
    /// </summary>
    public static void ShowBanner()
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.showBannerAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, "Yodo1U3dSDKCallBackResult");
#endif
    }

    /// <summary>
    /// Sets the banner alignment.
    /// </summary>
    public static void SetBannerAlign(Yodo1U3dConstants.BannerAdAlign align)
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.SetBannerAlign(align);
#endif
    }

    /// <summary>
    /// Hides a shown banner.
    /// </summary>
    public static void HideBanner()
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.hideBanner();
#endif
    }

    /// <summary>
    /// Hides a shown native banner.
    /// </summary>
    public static void HideNative()
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.removeNativeAd();
#endif
    }
}
