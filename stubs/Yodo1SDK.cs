// Stand-in for the vendor's ad/billing/analytics/account SDK: not rebuilt; answers offline as described in README.
// Every call is printed and recorded in Yodo1U3dSDK.Calls; answers come through the stored delegates on the next frame.

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Yodo1U3dConstants
{
    public const int RESULT_CODE_SUCCESS = 1;
    internal const int RESULT_CODE_FAILED = 0;

    public enum GameType
    {
        OFFLINE
    }

    [Flags]
    public enum BannerAdAlign
    {
        BannerAdAlignHorizontalCenter = 1,
        BannerAdAlignVerticalCenter = 2
    }

    public enum AdEvent
    {
        AdEventClose,
        AdEventFinish,
        AdEventDisplay
    }

    public enum PayType
    {
        PayTypeChannel
    }

    public enum PayStatus
    {
        PaySuccess,
        PayFail
    }

    public enum Yodo1SNSType
    {
        GOOGLE
    }

    public enum Yodo1AccountType
    {
        OUT_GoogleService
    }
}

public class Yodo1U3dInitConfig
{
    public string AppKey;
    public string RegionCode;
    public Yodo1U3dConstants.GameType GameType;
    public ArrayList GACustomDimensions01;
    public ArrayList GACustomDimensions02;
    public ArrayList GACustomDimensions03;
}

public class Yodo1U3dUser
{
    public enum SubmitType
    {
        enterServer
    }

    public string PlayedId;
    public SubmitType Type;
    public string Partyname;
    public string NickName;
    public string UserId;
}

public class Yodo1U3dShareInfo
{
    public Yodo1U3dConstants.Yodo1SNSType SNSType;
    public string Title;
    public string Desc;
    public string Image;
    public string QrLogo;
    public string QrText;
    public string Url;
    public string GameLogo;
    public float GameLogoX;
    public float QrTextX;
    public float QrImageX;
    public bool Composite;
}

public class Yodo1U3dProductData
{
    public string ProductId;
    public string PriceDisplay;
    public string MarketId;
    public string Currency;
    public string Description;
}

public class Yodo1U3dSubscriptionInfo
{
    public string ChannelProductId;
    public string UniformProductId;
    public double ExpiresTime;
    public double PurchaseDateMs;
}

public class Yodo1U3dCallback
{
    public delegate void onResult(string result);
}

/// <summary>
/// The SDK's GameObject: holds the game's delegates and delivers queued answers one frame later.
/// </summary>
public class Yodo1U3dSDK : MonoBehaviour
{
    // Test hooks.
    public static List<string> Analytics = new List<string>();
    public static List<string> Calls = new List<string>();
    public static Dictionary<string, string> RemoteParams = new Dictionary<string, string>();
    public static bool VideoReady;
    public static bool InterstitialReady;
    public static bool PurchasePaid;

    internal static Action<Yodo1U3dConstants.AdEvent> rewardVideoDelegate;
    internal static Action<Yodo1U3dConstants.AdEvent> interstitialAdDelegate;
    internal static Action<Yodo1U3dConstants.AdEvent> bannerDelegate;
    internal static Action<Yodo1U3dConstants.PayStatus, string, string, Yodo1U3dConstants.PayType> purchaseDelegate;
    internal static Action<int, Yodo1U3dUser> loginDelegate;
    internal static Action<int, string, string> iCloudGetValueDelegate;
    internal static Action<bool, Yodo1U3dConstants.Yodo1SNSType> shareDelegate;

    internal static int orderCount;

    private static Yodo1U3dSDK s_instance;
    private readonly List<Action> m_queue = new List<Action>();

    public static Yodo1U3dSDK SharedInstance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject sdkObject = new GameObject("Yodo1U3dSDK");
                s_instance = sdkObject.AddComponent<Yodo1U3dSDK>();
                DontDestroyOnLoad(sdkObject);
            }
            return s_instance;
        }
    }

    public string sdkGameObjectName
    {
        get { return gameObject.name; }
    }

    public static void Reset()
    {
        Analytics.Clear();
        Calls.Clear();
        RemoteParams.Clear();
        if (s_instance != null)
        {
            s_instance.m_queue.Clear();
        }
        VideoReady = false;
        InterstitialReady = false;
        PurchasePaid = false;
        rewardVideoDelegate = null;
        interstitialAdDelegate = null;
        bannerDelegate = null;
        purchaseDelegate = null;
        loginDelegate = null;
        iCloudGetValueDelegate = null;
        shareDelegate = null;
        orderCount = 0;
    }

    public static void InitYodo1U3dSDK(Yodo1U3dInitConfig initConfig)
    {
        Record("InitYodo1U3dSDK " + initConfig.AppKey);
    }

    public static void setRewardVideoDelegate(Action<Yodo1U3dConstants.AdEvent> action)
    {
        rewardVideoDelegate = action;
    }

    public static void setInterstitialAdDelegate(Action<Yodo1U3dConstants.AdEvent> action)
    {
        interstitialAdDelegate = action;
    }

    public static void setBannerdDelegate(Action<Yodo1U3dConstants.AdEvent> action)
    {
        bannerDelegate = action;
    }

    public static void setPurchaseDelegate(Action<Yodo1U3dConstants.PayStatus, string, string, Yodo1U3dConstants.PayType> action)
    {
        purchaseDelegate = action;
    }

    public static void setLoginDelegate(Action<int, Yodo1U3dUser> action)
    {
        loginDelegate = action;
    }

    public static void setiCloudGetValueDelegate(Action<int, string, string> action)
    {
        iCloudGetValueDelegate = action;
    }

    public static void setShareDelegate(Action<bool, Yodo1U3dConstants.Yodo1SNSType> action)
    {
        shareDelegate = action;
    }

    // The services behind the following delegates never answer here, so they are not kept.

    public static void setIapInterstitialAdDelegate(Action<Yodo1U3dConstants.AdEvent> action)
    {
    }

    public static void setSplashAdvertDelegate(Action<Yodo1U3dConstants.AdEvent> action)
    {
    }

    public static void setNativeAdDelegate(Action<Yodo1U3dConstants.AdEvent> action)
    {
    }

    public static void setRequestProductsInfoDelegate(Action<int, List<Yodo1U3dProductData>> action)
    {
    }

    public static void setRestorePurchasesDelegate(Action<int, List<Yodo1U3dProductData>> action)
    {
    }

    public static void setVerifyProductsInfoDelegate(Action<int, List<Yodo1U3dProductData>> action)
    {
    }

    public static void setLossOrderIdPurchasesDelegate(Action<int, List<Yodo1U3dProductData>> action)
    {
    }

    public static void setLogoutDelegate(Action<int> action)
    {
    }

    public static void setGameCenterLoginStatusDelegate(Action<bool> action)
    {
    }

    public static void setQuerySubscriptionsDelegate(Action<int, double, List<Yodo1U3dSubscriptionInfo>> action)
    {
    }

    /// <summary>
    /// Prints "[sdk] call" and records call in Calls.
    /// </summary>
    internal static void Record(string call)
    {
        Debug.Log("[sdk] " + call);
        Calls.Add(call);
    }

    /// <summary>
    /// Queues an answer for the next frame, as the native side answers through UnitySendMessage.
    /// </summary>
    internal static void Answer(Action answer)
    {
        SharedInstance.m_queue.Add(answer);
    }

    private void Update()
    {
        if (m_queue.Count == 0)
        {
            return;
        }
        List<Action> due = new List<Action>(m_queue);
        m_queue.Clear();
        foreach (Action answer in due)
        {
            try
            {
                answer();
            }
            catch (Exception e)
            {
                // As with a failing UnitySendMessage receiver: logged, later answers still delivered.
                Debug.LogError(e.GetType().Name + " in a Yodo1U3dSDK answer: " + e.Message);
            }
        }
    }
}

public class Yodo1U3dAnalytics
{
    public static void customEvent(string eventId, Dictionary<string, string> eventParams)
    {
        Debug.Log("[analytics] " + eventId);
        Yodo1U3dSDK.Analytics.Add(eventId);
    }
}

public class Yodo1U3dUtils
{
    public static bool BoolParams(string key, bool defaultValue)
    {
        string value;
        if (Yodo1U3dSDK.RemoteParams.TryGetValue(key, out value))
        {
            return bool.Parse(value);
        }
        return defaultValue;
    }

    public static string StringParams(string key, string defaultValue)
    {
        string value;
        if (Yodo1U3dSDK.RemoteParams.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    /// <summary>
    /// Both device identifiers are one fixed text for every device here, where the SDK reports the
    /// identifier of the device it runs on.
    /// </summary>
    public static string getDeviceId()
    {
        return "offline-device";
    }

    public static string getTalkingDataDeviceId()
    {
        return "offline-device";
    }

    public static void openReviewPage(string url)
    {
        Yodo1U3dSDK.Record("openReviewPage " + url);
    }

    public static void Share(Yodo1U3dShareInfo shareInfo)
    {
        Yodo1U3dSDK.Record("Share " + shareInfo.SNSType + " " + shareInfo.Image);
        bool result = File.Exists(shareInfo.Image);
        Yodo1U3dConstants.Yodo1SNSType snsType = shareInfo.SNSType;
        Yodo1U3dSDK.Answer(() =>
        {
            if (Yodo1U3dSDK.shareDelegate != null)
            {
                Yodo1U3dSDK.shareDelegate(result, snsType);
            }
        });
    }
}

public class Yodo1U3dAccount
{
    public static void submitUser(Yodo1U3dUser user)
    {
        Yodo1U3dSDK.Record("submitUser " + user.PlayedId);
    }

    public static void gameCenterInit()
    {
        Yodo1U3dSDK.Record("gameCenterInit");
    }

    public static void login(int loginType)
    {
        Login("login " + loginType);
    }

    public static void login(Yodo1U3dConstants.Yodo1AccountType accountType, string extra)
    {
        Login("login " + accountType);
    }

    public static bool isLogin()
    {
        return false;
    }

    private static void Login(string call)
    {
        // There is no sign-in service here: the answer is always a failure without a user.
        Yodo1U3dSDK.Record(call);
        Yodo1U3dSDK.Answer(() =>
        {
            if (Yodo1U3dSDK.loginDelegate != null)
            {
                Yodo1U3dSDK.loginDelegate(Yodo1U3dConstants.RESULT_CODE_FAILED, null);
            }
        });
    }
}

public class Yodo1U3dPayment
{
    public static void purchase(string productId, Yodo1U3dConstants.PayType payType)
    {
        Yodo1U3dSDK.Record("purchase " + productId + " " + payType);
        Yodo1U3dSDK.orderCount++;
        string orderId = "offline-order-" + Yodo1U3dSDK.orderCount;
        Yodo1U3dConstants.PayStatus status = Yodo1U3dSDK.PurchasePaid
            ? Yodo1U3dConstants.PayStatus.PaySuccess
            : Yodo1U3dConstants.PayStatus.PayFail;
        Yodo1U3dSDK.Answer(() =>
        {
            if (Yodo1U3dSDK.purchaseDelegate != null)
            {
                Yodo1U3dSDK.purchaseDelegate(status, orderId, productId, payType);
            }
        });
    }

    public static void sendGoods(string orderId)
    {
        Yodo1U3dSDK.Record("sendGoods " + orderId);
    }

    public static List<Yodo1U3dConstants.PayType> getPayTypeList()
    {
        List<Yodo1U3dConstants.PayType> payTypes = new List<Yodo1U3dConstants.PayType>();
        payTypes.Add(Yodo1U3dConstants.PayType.PayTypeChannel);
        return payTypes;
    }
}

public class Yodo1U3dAdvertForAndroid
{
    public static bool videoAdIsLoaded()
    {
        return Yodo1U3dSDK.VideoReady;
    }

    public static bool interstitialIsReady()
    {
        return Yodo1U3dSDK.InterstitialReady;
    }

    public static void showVideoAd(string gameObjectName, string callbackName)
    {
        Yodo1U3dSDK.Record("showVideoAd");
        // On the next frame a ready video is watched to the end (Finish, then Close); else only Close.
        bool ready = Yodo1U3dSDK.VideoReady;
        Yodo1U3dSDK.Answer(() =>
        {
            if (ready && Yodo1U3dSDK.rewardVideoDelegate != null)
            {
                Yodo1U3dSDK.rewardVideoDelegate(Yodo1U3dConstants.AdEvent.AdEventFinish);
            }
            if (Yodo1U3dSDK.rewardVideoDelegate != null)
            {
                Yodo1U3dSDK.rewardVideoDelegate(Yodo1U3dConstants.AdEvent.AdEventClose);
            }
        });
    }

    public static void showInterstitialAd(string gameObjectName, string callbackName)
    {
        Yodo1U3dSDK.Record("showInterstitialAd");
        if (!Yodo1U3dSDK.InterstitialReady)
        {
            return;
        }
        // Display on the next frame, Close on the frame after.
        Yodo1U3dSDK.Answer(() =>
        {
            if (Yodo1U3dSDK.interstitialAdDelegate != null)
            {
                Yodo1U3dSDK.interstitialAdDelegate(Yodo1U3dConstants.AdEvent.AdEventDisplay);
            }
            Yodo1U3dSDK.Answer(() =>
            {
                if (Yodo1U3dSDK.interstitialAdDelegate != null)
                {
                    Yodo1U3dSDK.interstitialAdDelegate(Yodo1U3dConstants.AdEvent.AdEventClose);
                }
            });
        });
    }

    public static void showIapInterstitialAd(string gameObjectName, string callbackName)
    {
        Yodo1U3dSDK.Record("showIapInterstitialAd");
    }

    public static void showNativeAd(string gameObjectName, float px, float py, float pw, float ph, string callbackName)
    {
        Yodo1U3dSDK.Record("showNativeAd " + px + " " + py + " " + pw + " " + ph);
    }

    public static void removeNativeAd()
    {
        Yodo1U3dSDK.Record("removeNativeAd");
    }

    public static void showBannerAd(string gameObjectName, string callbackName)
    {
        Yodo1U3dSDK.Record("showBannerAd");
        Yodo1U3dSDK.Answer(() =>
        {
            if (Yodo1U3dSDK.bannerDelegate != null)
            {
                Yodo1U3dSDK.bannerDelegate(Yodo1U3dConstants.AdEvent.AdEventDisplay);
            }
        });
    }

    public static void hideBanner()
    {
        Yodo1U3dSDK.Record("hideBanner");
    }

    public static void SetBannerAlign(Yodo1U3dConstants.BannerAdAlign align)
    {
        Yodo1U3dSDK.Record("SetBannerAlign " + align);
    }
}

public class Yodo1U3dAccountForAndroid
{
    public static void leaderboardsOpen()
    {
        Yodo1U3dSDK.Record("leaderboardsOpen");
    }

    public static void updateScore(string scoreId, long score)
    {
        Yodo1U3dSDK.Record("updateScore " + scoreId + " " + score);
    }

    public static void achievementsOpen()
    {
        Yodo1U3dSDK.Record("achievementsOpen");
    }

    public static void achievementsUnlock(string achievementStr)
    {
        Yodo1U3dSDK.Record("achievementsUnlock " + achievementStr);
    }

    public static void achievementsUnlock(string achievementStr, int step)
    {
        Yodo1U3dSDK.Record("achievementsUnlock " + achievementStr + " " + step);
    }

    public static void getAchievementSteps(string gameObjectName, string callbackName)
    {
        Yodo1U3dSDK.Record("getAchievementSteps " + gameObjectName + " " + callbackName);
    }

    public static void BeginRecordVideo()
    {
        Yodo1U3dSDK.Record("BeginRecordVideo");
    }

    public static bool IsCaptureSupported()
    {
        return false;
    }

    /// <summary>
    /// Keeps the value in a file under persistentDataPath; an empty value deletes it.
    /// </summary>
    public static void saveToCloud(string saveName, string saveValue)
    {
        Yodo1U3dSDK.Record("saveToCloud " + saveName);
        string path = CloudPath(saveName);
        if (string.IsNullOrEmpty(saveValue))
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            return;
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(path, saveValue);
    }

    public static void loadToCloud(string saveName, string gameObjectName, string callbackName)
    {
        Yodo1U3dSDK.Record("loadToCloud " + saveName);
        Yodo1U3dSDK.Answer(() =>
        {
            string path = CloudPath(saveName);
            int resultCode = Yodo1U3dConstants.RESULT_CODE_FAILED;
            string saveValue = string.Empty;
            if (Application.internetReachability != NetworkReachability.NotReachable && File.Exists(path))
            {
                resultCode = Yodo1U3dConstants.RESULT_CODE_SUCCESS;
                saveValue = File.ReadAllText(path);
            }
            if (Yodo1U3dSDK.iCloudGetValueDelegate != null)
            {
                Yodo1U3dSDK.iCloudGetValueDelegate(resultCode, saveName, saveValue);
            }
        });
    }

    private static string CloudPath(string saveName)
    {
        return Path.Combine(Application.persistentDataPath, "cloud_" + saveName + ".txt");
    }
}

public class Yodo1LocalPushNotificationAndroid
{
    public static void PushNotification(string notificationKey, string notificationId, string alertTime, string title, string msg)
    {
        Yodo1U3dSDK.Record("PushNotification " + notificationKey + " " + notificationId + " " + alertTime + " " + title + " " + msg);
    }

    public static void CancelNotification(string notificationKey, string notificationId)
    {
        Yodo1U3dSDK.Record("CancelNotification " + notificationKey + " " + notificationId);
    }
}
