using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KTPlaySDKJson;
using Unity.LiveTune;

public class Yodo1SDKManager : MonoBehaviour
{

    /// <summary>
    /// Awake sets this to the latest instance, and Instance returns it, so Instance is null until
    /// an Awake has run.
    /// </summary>
    private static Yodo1SDKManager s_Instance = null;
    private string Yodo1_APP_KEY = "YOUR_YODO1_APP_KEY";
    private string GameRegionCode = "YOUR_REGION_CODE";
    /// <summary>
    /// Exposed through LoadSaveOver and LoginOver. InitSDK resets both before login starts, and the
    /// login and cloud-save callbacks set them to true.
    /// </summary>
    private bool m_loadSaveOver = false;
    private bool m_loginOver = false;

    private bool m_ktCommunity;                     //是否展示开天BBS的按钮
    private bool m_changerole;                      //是否展示切换账户的按钮

    private bool m_bannerPlay;                      //开天banner的开关
    private bool m_videoPlay;                       //开天视频的开关
    private bool m_interstitialAd;                  //开天插屏开关
    private bool m_ktNotice;                        //开天专区开关
    /// <summary>
    /// InitSDK fills these from remote parameters. The fallbacks are 180 seconds, 3 games and 180
    /// seconds.
    /// </summary>
    private int m_adTimeSpan;                       //距离下次加载插屏的时间
    private int m_adGameCount;                      //距离下次加载插屏的次数
    private int m_interstitialAdTimeSpan;           //插屏广告显示间隔时间 
    

    /// <summary>
    /// Unlike the other flags, this one can also be set from outside.
    /// </summary>
    public bool LoadSaveOver
    {
        get { return m_loadSaveOver; }
        set { m_loadSaveOver = value; }
    }
    public bool LoginOver
    {
        get { return m_loginOver; }
    }
    public bool m_KtCommunity
    {
        get { return m_ktCommunity; }
    }
    public bool m_Changerole
    {
        get { return m_changerole; }
    }
    public bool m_BannerPlay
    {
        get { return m_bannerPlay; }
    }
    public bool m_VideoPlay
    {
        get { return m_videoPlay; }
    }
    public bool m_InterstitialAd
    {
        get { return m_interstitialAd; }
    }
    public bool m_KtNotice
    {
        get { return m_ktNotice; }
    }
    public int m_AdTimeSpan
    {
        get { return m_adTimeSpan; }
    }
    public int m_AdGameCount
    {
        get { return m_adGameCount; }
    }
    public int m_InterstitialAdTimeSpan
    {
        get { return m_interstitialAdTimeSpan; }
    }


    /// <summary>
    /// isTimes is the interstitial cooldown flag: it is false from an interstitial display until
    /// StartShowAD runs. m_time mirrors the ShowADTime counter in prefsData, which CountDown
    /// advances.
    /// </summary>
    private bool isTimes = false;
    private int m_time;
    private bool playingBanner;

    public bool IsTimes
    {
        get { return isTimes; }
    }

    /// <summary>
    /// Set true on a banner display event and false in InitialSaveGameManager, and it is also
    /// writable from outside.
    /// </summary>
    public bool PlayingBanner
    {
        get { return playingBanner; }
        set { playingBanner = value; }
    }

    private bool isDebugModel = false;//是否开启广告debug调试模式
    public bool IsDebugModel
    {
        get { return isDebugModel; }
        set { isDebugModel = value; }
    }

    private bool isPlayVideoInReview = false;//是否在审核模式下播放视频
    public bool IsPlayVideoInReview
    {
        get { return isPlayVideoInReview; }
        set { isPlayVideoInReview = value; }
    }
    public static Yodo1SDKManager Instance
    {
        get { return s_Instance; }
    }

    /// <summary>
    /// The singleton must be assigned before InitSDK and before the Instance.AnalyticsData call,
    /// which would otherwise dereference null. DontDestroyOnLoad keeps this object, whose methods
    /// are registered as SDK callbacks, alive across scene loads.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this);
        s_Instance = this;
        InitSDK();
        Instance.AnalyticsData(StaticString.EventAnalyticsKey.enter_game);
        InitLiveTune();

    }

    /// <summary>
    /// Inits the live tune.
    /// </summary>
    private void InitLiveTune()
    {
        //APP第一次启动之后，禁止修改AssemblyVersion，除非要重启基准测试
        LiveTune.Init(Application.version, false, null, (string settingsJson, bool isBaseline, string segmentName) =>
        {
            // The callback only logs the settings, the baseline flag and the segment name; none of
            // them is applied to the game.
            Debug.Log("settingsJson:" + settingsJson);
            Debug.Log("isBaseline:" + isBaseline);
            Debug.Log("segmentName:" + segmentName);
        }, LiveTune.Endpoint.Production);
    }

    /// <summary>
    /// Analyticses the data. 上传数据
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public void AnalyticsData(string key, string value = "1")
    {
        // Every event carries one parameter under the key default. When no value is given, a plain
        // call sends default=1.
        Dictionary<string, string> _ParamMap = new Dictionary<string, string>();
        _ParamMap.Add("default", value);
        Yodo1U3dAnalytics.customEvent(key, _ParamMap);
    }

    private void InitSDK()
    {
        // Steps run in this order: config and SDK init, device user submission, callback
        // registration, Game Center and KTPlay setup, remote parameters, and login last. This way
        // login is requested only after setLoginDelegate has given its result a handler.
        Yodo1U3dInitConfig initConfig = new Yodo1U3dInitConfig();

        initConfig.AppKey = this.Yodo1_APP_KEY;
        initConfig.RegionCode = GameRegionCode;
        initConfig.GameType = Yodo1U3dConstants.GameType.OFFLINE;

        //GA自定义维度
        ArrayList items1 = new ArrayList();
        // Three fixed two-entry lists become analytics custom dimension sets 01 to 03.
        items1.Add("ninja999");items1.Add("samurai");
        ArrayList items2 = new ArrayList();
        items2.Add("whale888");items2.Add("dolphin");
        ArrayList items3 = new ArrayList();
        items3.Add("horde777"); items3.Add("alliance");
        initConfig.GACustomDimensions01 = items1;
        initConfig.GACustomDimensions02 = items2;
        initConfig.GACustomDimensions03 = items3;

        Yodo1U3dSDK.InitYodo1U3dSDK(initConfig);

        //submitUser
        Yodo1U3dUser user = new Yodo1U3dUser();
        // Before login, the user is identified only by the device id.
        user.PlayedId = Yodo1U3dUtils.getDeviceId();

        Yodo1U3dAccount.submitUser(user);

        Debug.Log("yodo1sdk-->yodo1 sdk is init....");


        // Each handler is registered once here. ShowRewardVideo and Share instead install their
        // own delegates on every call.
        Yodo1U3dSDK.setInterstitialAdDelegate(InterstitialAdDelegate);
        Yodo1U3dSDK.setIapInterstitialAdDelegate(IapInterstitialAdDelegate);
        Yodo1U3dSDK.setBannerdDelegate(BannerdDelegate);
        Yodo1U3dSDK.setSplashAdvertDelegate(SplashAdvertDelegate);
        Yodo1U3dSDK.setNativeAdDelegate(NativeAdDelegate);

        Yodo1U3dSDK.setRequestProductsInfoDelegate(RequestProductsInfoDelegate);
        Yodo1U3dSDK.setPurchaseDelegate(PurchaseDelegate);

        Yodo1U3dSDK.setLoginDelegate(LoginDelegate);
        Yodo1U3dSDK.setLogoutDelegate(LogoutDelegate);
        Yodo1U3dSDK.setRestorePurchasesDelegate(RestorePurchasesDelegate);
        Yodo1U3dSDK.setVerifyProductsInfoDelegate(VerifyProductsInfoDelegate);
        Yodo1U3dSDK.setLossOrderIdPurchasesDelegate(LossOrderIdPurchasesDelegate);
        Debug.Log("talkingDataDeviceId:" + Yodo1U3dUtils.getTalkingDataDeviceId());
        Yodo1U3dSDK.setGameCenterLoginStatusDelegate(GameCenterLoginStatusDelegate);
        Yodo1U3dSDK.setiCloudGetValueDelegate(iCloudGetValueDelegate);
        Yodo1U3dSDK.setQuerySubscriptionsDelegate(QuerySubscriptionsDelegate);
        Yodo1U3dAccount.gameCenterInit();
        GetPayTypeList();

        KTPlay.SetDidDispatchRewardsDelegate(KTRewardDelegate);
        // The horizontal and vertical centre flags are combined with bitwise OR, so the banner is
        // centred on both axes.
        Yodo1U3dAdvert.SetBannerAlign(Yodo1U3dConstants.BannerAdAlign.BannerAdAlignHorizontalCenter | Yodo1U3dConstants.BannerAdAlign.BannerAdAlignVerticalCenter);

        // Remote switches, each read with the second argument passed as its default.
        m_ktCommunity = Yodo1U3dUtils.BoolParams("m_ktCommunity", true);
        m_changerole = Yodo1U3dUtils.BoolParams("m_changerole", false);
        m_bannerPlay = Yodo1U3dUtils.BoolParams("m_bannerPlay", false);
        m_videoPlay = Yodo1U3dUtils.BoolParams("m_videoPlay", false);
        m_interstitialAd = Yodo1U3dUtils.BoolParams("m_interstitialAd", false);
        m_ktNotice = Yodo1U3dUtils.BoolParams("m_ktNotice", true);
        try
        {
            // The parameter is read twice. An empty result gives 180; otherwise it is parsed. A
            // non-numeric value such as abc, or one beyond the int range, makes Convert.ToInt32
            // throw, and the catch also falls back to 180.
            m_adTimeSpan = string.IsNullOrEmpty(Yodo1U3dUtils.StringParams("m_adTimeSpan", "180"))?180:Convert.ToInt32(Yodo1U3dUtils.StringParams("m_adTimeSpan", "180"));
        }
        catch
        {
            m_adTimeSpan = 180;
        }


        try
        {
            // Same pattern, with a fallback of 3 games.
            m_adGameCount = string.IsNullOrEmpty(Yodo1U3dUtils.StringParams("m_adGameCount", "3"))?3:Convert.ToInt32(Yodo1U3dUtils.StringParams("m_adGameCount", "3"));
        }
        catch
        {
            m_adGameCount = 3;
        }

        try
        {
            // Same pattern. This value is the cooldown in seconds that InterstitialAdDelegate
            // passes to Invoke after each display.
            m_interstitialAdTimeSpan = string.IsNullOrEmpty(Yodo1U3dUtils.StringParams("m_interstitialAdTimeSpan", "180"))?180: Convert.ToInt32(Yodo1U3dUtils.StringParams("m_interstitialAdTimeSpan", "180"));
        }
        catch
        {
            m_interstitialAdTimeSpan = 180;
        }

        m_loginOver = false;
        m_loadSaveOver = false;
        // With no network, login is skipped and counted as done at once. Otherwise LoginDelegate
        // sets m_loginOver when the result arrives.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_loginOver = true;
        }
        else
        {
            Yodo1U3dAccount.login(0);
        }
    }

    /// <summary>
    /// Initials the save game manager.
    /// </summary>
    public void InitialSaveGameManager()
    {
        // The registration time is written once, as UtcNow ticks in decimal text, and Is7Days
        // parses it back. An existing value is left unchanged.
        string storeDate = SaveGameManager.prefsData.yodo1RegistrationTime;
        if (storeDate == string.Empty || storeDate == null)
        {
            SaveGameManager.prefsData.yodo1RegistrationTime = System.DateTime.UtcNow.Ticks.ToString();
        }
        // Resets session ad state: no banner is showing and the interstitial cooldown is open.
        playingBanner = false;
        isTimes = true;
        // Resumes the stored seconds counter. The countdown starts only while the counter is below
        // the threshold; for example, 170 against 180 leaves 10 more seconds to count.
        m_time = SaveGameManager.prefsData.ShowADTime;
        if (m_time < m_AdTimeSpan)
        {
            StartCoroutine("CountDown");
        }

        isPlayVideoInReview = false;

        // For players without the remove-ads flag, the number of interstitials counted since the
        // last reset is sent as an analytics event, and the counter restarts at zero.
        if (!isBoughtRemoveAD())
        {
            Instance.AnalyticsData(StaticString.GetNumAdsPerSession(SaveGameManager.prefsData.showAdCounts));
            SaveGameManager.prefsData.showAdCounts = 0;
        }
    }

    /// <summary>
    /// Adds one per second and writes the value back to prefsData at every step, so a later session
    /// resumes from it. It stops once the counter reaches m_AdTimeSpan. WaitForSeconds uses scaled
    /// time, so counting pauses while Time.timeScale is 0.
    /// </summary>
    IEnumerator CountDown()
    {
        while (m_time < m_AdTimeSpan)
        {
            m_time++;
            SaveGameManager.prefsData.ShowADTime = m_time;
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// 距离注册时间是否已满7天。
    /// </summary>
    /// <returns><c>true</c> if at least seven days have passed since registration; otherwise, <c>false</c>.</returns>
    private bool Is7Days()
    {
        // The stored text is a tick count. Seven days is 7 × 864,000,000,000 = 6,048,000,000,000
        // ticks, so the check passes once UtcNow is that far past the stored instant. An empty
        // string gives false.
        string storeDate = SaveGameManager.prefsData.yodo1RegistrationTime;
        if (storeDate != string.Empty)
        {
            long oldTimeStamp = Convert.ToInt64(storeDate);
            var oldTime = new System.DateTime(oldTimeStamp);

            if ((System.DateTime.UtcNow - oldTime).TotalDays >= 7)
            {
                return true;
            }
        }
        return false;
    }

    public bool isBoughtRemoveAD()
    {
        // This is the same flag that KTRewardDelegate sets for the product_removeAD reward.
        bool isBoughtromveAd = SaveGameManager.prefsData.BoughtRemoveAdIAP;
 
        return isBoughtromveAd;
    }

    /// <summary>
    /// 是否显示game里的插屏
    /// </summary>
    /// <returns></returns>
    public bool isShowMainAD()
    {
        // All three must hold: registration at least seven days ago, enough seconds and games
        // counted, and no interstitial displayed within the cooldown. With the defaults, day 8
        // with ShowADTime 180, playedCount 3 and no recent display gives true; playedCount 2 gives
        // false.
        if (Is7Days() && IsShowAD() && IsTimes)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether this instance is show main kt ad.
    /// </summary>
    /// <returns><c>true</c> if this instance is show main kt ad; otherwise, <c>false</c>.</returns>
    public bool isShowMainKtAd()
    {
        // This also requires KTPlay to have an interstitial notification ready for the mainad
        // placement.
        if (Instance.isShowKTInterstitial() && isShowMainAD())
        {
            return true;
        }
        return false;
    }

    public bool IsShowAD()
    {
        // Both stored counters must reach their remote thresholds. With the defaults of 180 and 3,
        // ShowADTime 200 with playedCount 2 still gives false.
        if (SaveGameManager.prefsData.ShowADTime >= m_AdTimeSpan && SaveGameManager.prefsData.playedCount >= m_AdGameCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether this instance is show kt interstitial.
    /// </summary>
    /// <returns><c>true</c> if this instance is show kt interstitial; otherwise, <c>false</c>.</returns>
    public bool isShowKTInterstitial()
    {
        return KTPlay.HasInterstitialNotification("mainad");
    }

    /// <summary>
    /// Shows the kt ad.
    /// </summary>
    /// <param name="adID">Ad I.</param>
    /// <param name="ktcallback">Kt play callback.</param>
    public void ShowKTAd(string adID, KTPlay.KTPlayInterstitialNotificationDelegate ktcallback)
    {
        // In debug mode nothing is shown and ktcallback is not invoked; otherwise the mainad
        // placement is shown.
        if (isDebugModel) return;
        KTPlay.ShowInterstitialNotification("mainad", ktcallback);
    }

    /// <summary>
    /// InterstitialAdDelegate invokes this by name when the cooldown ends, which lets isShowMainAD
    /// return true again.
    /// </summary>
    void StartShowAD()
    {
        isTimes = true;
    }

    private void KTRewardDelegate(KTPlayReward _reward)
    {
        // Each reward item is matched on typeId. Only product_removeAD has an effect, and SaveData
        // is called at once after setting the flag. Every item is logged.
        for (int i = 0; i < _reward.items.Count; i++)
        {
            KTPlayRewardsItem _item = (KTPlayRewardsItem)_reward.items[i];

            switch (_item.typeId)
            {
                //根据不动金额道具发放给予道具奖励
                case "product_removeAD":
                    SaveGameManager.prefsData.BoughtRemoveAdIAP = true;
                    SaveGameManager.Instance.SaveData();
                    break;
            }

            Debug.Log("--------------KTRewardDelegate  " + " name: " + _item.name + "  typeID: " + _item.typeId + "  value: " + _item.value);
        }

    }

    public void ShowRewardVideo(Action<bool, string> callback)
    {
        // Debug mode reports success without showing anything.
        if (isDebugModel)
        {
            if (callback != null) callback(true, null); 
            return;
        }
        // The delegate captures finished, so a close event after AdEventFinish is not reported. A
        // normal play therefore yields one result: true on finish, or false on an early close.
        bool finished = false;
        // Setting the delegate here replaces the one from any earlier call, so only the latest
        // callback receives video events.
        Yodo1U3dSDK.setRewardVideoDelegate(adEvent =>
        {
            Debug.Log("yodo1sdk------RewardVideoDelegate--adEvent:-----" + adEvent);
            if (adEvent == Yodo1U3dConstants.AdEvent.AdEventClose && !finished)
            {
                Debug.Log("视频广告播没有看完，关闭了，或是没有播放成功");
                if (callback != null) callback(false, "Viedeo was closed without finish.");
            }
            else if (adEvent == Yodo1U3dConstants.AdEvent.AdEventFinish)
            {
                Debug.Log("视频广告播放完，给奖励！");
                finished = true;
                if (callback != null) callback(true, null); 
            }

        });

        // When no video is ready, the callback gets false immediately and no ad_play event is
        // sent.
        if (Yodo1U3dAdvert.VideoIsReady())
        {
            Yodo1U3dAdvert.showRewardVideo();
            Instance.AnalyticsData(StaticString.EventAnalyticsKey.ad_play);
        }
        else
        {
            if (callback != null) callback(false, "Video is not ready.");
        }
    }

    public void ShowAD()
    {
        if (isDebugModel) return;
        // Each shown interstitial increments two stored counters: showAdCounts, which
        // InitialSaveGameManager reports and resets, and AdsBeforePurchaseCounts.
        if (Yodo1U3dAdvert.InterstitialIsReady())
        {
            Yodo1U3dAdvert.ShowInterstitialAd();
            SaveGameManager.prefsData.showAdCounts++;//计数++
            SaveGameManager.prefsData.AdsBeforePurchaseCounts++;
        }
        else
        {
            Debug.LogError("InterstitialAd is not ready.");
        }
    }

    public void ShowBanner()
    {
        // HideBanner has no debug check, so hiding works in either mode.
        if (isDebugModel) return;
        Yodo1U3dAdvert.ShowBanner();
    }

    public void HideBanner()
    {
        Yodo1U3dAdvert.HideBanner();
    }

    public void ShowKTPlay()
    {
        KTPlay.Show();
    }

    public void OpenLeaderboards()
    {
        Yodo1U3dLeaderboard.leaderboardsOpen();
    }

    public void UpdateScore(string scoreID, long score)
    {
        Yodo1U3dLeaderboard.updateScore(scoreID, score);
    }

    /// <summary>
    /// Holds the callback for the pending purchase. Each purchase call overwrites it, so
    /// PurchaseDelegate answers only the most recent request.
    /// </summary>
    private Action<bool> payDelegate;

    public void purchase(string productId, Action<bool> _Delegate)
    {
        payDelegate = null;
        payDelegate = _Delegate;
        Debug.Log("purchase ");
        // The result arrives later through PurchaseDelegate, not from this call.
        Yodo1U3dPayment.purchase(productId, Yodo1U3dConstants.PayType.PayTypeChannel);
    }

    public void Share(Yodo1U3dConstants.Yodo1SNSType SNSType, string des, string imageURL, Action<bool> callback)
    {
        // Replaces any earlier share delegate. The callback receives true or false from the share
        // result, and a null callback is allowed.
        Yodo1U3dSDK.setShareDelegate((bool result, Yodo1U3dConstants.Yodo1SNSType shareType) => {
            if (result)
            {
                Debug.Log("share success");
                if (callback != null)
                {
                    callback(true);
                }
            }
            else
            {
                Debug.Log("share fail");
                if (callback != null)
                {
                    callback(false);
                }
            }
            Debug.Log("shareType:" + shareType);
        });
        Yodo1U3dShareInfo shareInfo = new Yodo1U3dShareInfo();
        shareInfo.SNSType = SNSType;
        shareInfo.Title = "jumpy";
        shareInfo.Desc = des;
        shareInfo.Image = imageURL;
        shareInfo.QrLogo = "AppIcon.png";
        // The English locale gets the English QR caption; every other locale gets the Chinese one.
        if (LocalisationProvider.Locale == LOCALE_ISO.en)
        {
            shareInfo.QrText = "Press and Hold! \n Peck It Up With Your Friends!";
        }
        else
        {
            shareInfo.QrText = "长按识别二维码 \n 求挑战！求带走！";
        }
        // The store page address is built from Application.identifier, so it follows the build's
        // package name.
        shareInfo.Url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        shareInfo.GameLogo = "sharelogo.png";
        shareInfo.GameLogoX = 0.0f;
        shareInfo.QrTextX = 0.0f;
        shareInfo.QrImageX = 0.0f;
        shareInfo.Composite = false;
        Yodo1U3dUtils.Share(shareInfo);   
    }

    private void QuerySubscriptionsDelegate(int resultCode, double serverTime, List<Yodo1U3dSubscriptionInfo> subscriptions)
    {
        // Subscription details are only logged; nothing is stored.
        if (resultCode == Yodo1U3dConstants.RESULT_CODE_SUCCESS)
        {
            Debug.Log("ServerTime: " + serverTime);
            Debug.Log("=====subscriptions info====begin");
            foreach (Yodo1U3dSubscriptionInfo info in subscriptions)
            {
                Debug.Log("ChannelProductId: " + info.ChannelProductId + " UniformProductId: " + info.UniformProductId + " expiresTime: " + info.ExpiresTime + " purchase_date_ms: " + info.PurchaseDateMs);
            }
            Debug.Log("=====subscriptions info====end");
        }
        else
        {
            Debug.Log("=====subscriptions fail====");
        }
    }

    private void LogoutDelegate(int resultCode)
    {
        Debug.Log("----LogoutDelegate---resultCode : " + resultCode);
    }

    private void LoginDelegate(int resultCode, Yodo1U3dUser user)
    {
        Debug.Log("----loginDelegate---resultCode : " + resultCode);

        // A non-null user is resubmitted with the device id, type enterServer and its nickname as
        // party name. It is then logged into KTPlay with its user id.
        if (user != null)
        {
            user.PlayedId = Yodo1U3dUtils.getDeviceId();
            user.Type = Yodo1U3dUser.SubmitType.enterServer;
            user.Partyname = user.NickName;
            Yodo1U3dAccount.submitUser(user);

            LoginWithGameUser(user.UserId);
        }
        // The cloud save is requested even when login returned no user. m_loginOver is set once
        // the request is made, not when the data arrives; iCloudGetValueDelegate signals the data
        // through m_loadSaveOver.
        Yodo1U3diCloud.loadToCloud(SaveGameManager.saveNameKey);
        m_loginOver = true;
    }

    private void InterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("dev------InterstitialAdDelegate--adEvent:-----" + adEvent);
        // On display the cooldown starts: isTimes goes false, and StartShowAD restores it after
        // m_InterstitialAdTimeSpan seconds, 180 with the default. Invoke counts scaled time.
        if (adEvent == Yodo1U3dConstants.AdEvent.AdEventDisplay)
        {
            isTimes = false;
            Invoke("StartShowAD", m_InterstitialAdTimeSpan);
        }
    }

    private void NativeAdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("dev------NativeAdDelegate--adEvent:-----" + adEvent);
    }

    private void IapInterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------IapInterstitialAdDelegate--adEvent:-----" + adEvent);
    }

    private void BannerdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------BannerdDelegate--adEvent:-----" + adEvent);
        // Only the display event is acted on; no banner event clears playingBanner.
        if (adEvent == Yodo1U3dConstants.AdEvent.AdEventDisplay)
        {
            playingBanner = true;
        }
    }

    private void SplashAdvertDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        Debug.Log("yodo1sdk------SplashAdvertDelegate--adEvent:-----" + adEvent);
    }

    private void PurchaseDelegate(Yodo1U3dConstants.PayStatus status, string orderId, string productId, Yodo1U3dConstants.PayType payType)
    {
        Debug.Log("status : " + status + ",productId : " + productId + ", orderId : " + orderId);
        // On success the caller is told first, and the goods are then confirmed by order id. If no
        // callback is registered, the confirmation is skipped and an error is logged. Any other
        // status reports false.
        if (status == Yodo1U3dConstants.PayStatus.PaySuccess)
        {
            if (payDelegate != null)
            {
                payDelegate(true);
                Yodo1U3dPayment.sendGoods(orderId);
            }
            else
            {
                Debug.LogError("payDelegate is null ");
            }
        }
        else
        {
            if (payDelegate != null)
            {
                payDelegate(false);
            }
            else
            {
                Debug.LogError("payDelegate is null ");
            }
        }
    }

    private void RequestProductsInfoDelegate(int resultCode, List<Yodo1U3dProductData> products)
    {
        // Product lists from this and the next three callbacks are only logged.
        if (null != products)
        {
            foreach (Yodo1U3dProductData product in products)
            {
                Debug.Log("productId:" + product.ProductId + ",PriceDisplay:" + product.PriceDisplay + ",PriceDisplay:" + product.PriceDisplay + "");
                Debug.Log("MarketId:" + product.MarketId + ",Currency:" + product.Currency + "\nDescription" + product.Description + "\n");
            }
        }
    }

    private void RestorePurchasesDelegate(int resultCode, List<Yodo1U3dProductData> products)
    {
        if (null != products)
        {
            foreach (Yodo1U3dProductData product in products)
            {
                Debug.Log("productId:" + product.ProductId + ",PriceDisplay:" + product.PriceDisplay + ",PriceDisplay:" + product.PriceDisplay + "");
                Debug.Log("MarketId:" + product.MarketId + ",Currency:" + product.Currency + "\nDescription" + product.Description + "\n");
            }
        }

    }

    private void VerifyProductsInfoDelegate(int resultCode, List<Yodo1U3dProductData> products)
    {
        if (null != products)
        {
            foreach (Yodo1U3dProductData product in products)
            {
                Debug.Log("productId:" + product.ProductId + ",PriceDisplay:" + product.PriceDisplay + ",PriceDisplay:" + product.PriceDisplay + "");
                Debug.Log("MarketId:" + product.MarketId + ",Currency:" + product.Currency + "\nDescription" + product.Description + "\n");
            }
        }
    }

    private void LossOrderIdPurchasesDelegate(int resultCode, List<Yodo1U3dProductData> products)
    {
        if (null != products)
        {
            foreach (Yodo1U3dProductData product in products)
            {
                Debug.Log("productId:" + product.ProductId + ",PriceDisplay:" + product.PriceDisplay + ",PriceDisplay:" + product.PriceDisplay + "");
                Debug.Log("MarketId:" + product.MarketId + ",Currency:" + product.Currency + "\nDescription" + product.Description + "\n");
            }
        }
    }

    private void GameCenterLoginStatusDelegate(bool available)
    {
        if (available)
        {
            Debug.Log("GameCenter is login success!");
        }
        else
        {
            Debug.Log("GameCenter is login fail!");
        }
    }
    private void iCloudGetValueDelegate(int resultCode, string saveName, string saveValue)
    {
        // Only a successful read of the slot named saveNameKey is decoded: Base64 text, then AES
        // decryption, then JSON parsing into a Hashtable. Any exception along the way is logged
        // and treated as no data.
        if (resultCode == Yodo1U3dConstants.RESULT_CODE_SUCCESS && String.Equals(saveName, SaveGameManager.saveNameKey))
        {
            Hashtable _DataHashtable;
            try
            {
                _DataHashtable = KTJSON.jsonDecode(AES.AESDecrypt(Convert.FromBase64String(saveValue))) as Hashtable;
            }
            catch (Exception e)
            {
                Debug.Log("cloud data unreadable: " + e.Message);
                _DataHashtable = null;
            }
            if (_DataHashtable != null)
            {
                // If a local save file exists, the cloud data is merged into the in-memory save;
                // otherwise the cloud data replaces it.
                if (SaveGameManager.ExistsSaveData(SaveGameManager.persistentDataPath))
                {
                    SaveGameManager.saveData.Merge(_DataHashtable);
                }
                else
                {
                    SaveGameManager.saveData.FromHashtable(_DataHashtable);
                }
            }
            else
            {
                Debug.Log("do not have cloud date!!!");
            }
        }
        // Loading is marked finished whatever the result, including failed reads and other slot
        // names. The GameManager, when one exists, then refreshes from the updated data.
        m_loadSaveOver = true;
        if (GameManager.Instance)
        {
            GameManager.Instance.RefreshDate();
        }
    }
    private void GetPayTypeList()
    {
        // Available payment types are only logged.
        List<Yodo1U3dConstants.PayType> payTypeList = Yodo1U3dPayment.getPayTypeList();
        if (payTypeList != null && payTypeList.Count > 0)
        {
            foreach (Yodo1U3dConstants.PayType payType in payTypeList)
            {
                Debug.Log("GetPayTypeList PayType ---> " + payType);
            }
        }
    }

    private void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg)
    {
        Debug.Log("advertisingId ---> " + advertisingId + ",advertisingId:" + advertisingId + ",errorMsg:" + errorMsg);
    }

    private void exitCallback(string msg)
    {
        Debug.Log("exitCallback, msg = " + msg);
    }

    /// <summary>
    /// Links the SDK account to KTPlay by user id. LoginCallback only logs success or the error
    /// description.
    /// </summary>
    public void LoginWithGameUser(string userID)
    {
        Debug.Log("userID " + userID);
        KTAccountManager.LoginWithGameUser(userID, LoginCallback);
    }

    private void LoginCallback(KTUser user, KTError error)
    {
        if (error == null)
        {
            Debug.Log("KT LoginWithGameUser success");
        }
        else
        {
            Debug.Log("KT LoginWithGameUser failed:" + error.description);
        }
    }


}
