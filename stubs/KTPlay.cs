// Stand-in for the vendor's community/rewards SDK: not rebuilt; answers offline as described in README.
// Calls are printed and recorded in Yodo1U3dSDK.Calls; answers come on the next frame through Yodo1U3dSDK.

using System;
using System.Collections;

public class KTPlay
{
    public delegate void KTPlayInterstitialNotificationDelegate(string identifier);

    /// <summary>
    /// No rewards are ever dispatched here, so the delegate is not kept.
    /// </summary>
    public static void SetDidDispatchRewardsDelegate(Action<KTPlayReward> rewardsDelegate)
    {
    }

    public static void Show()
    {
        Yodo1U3dSDK.Record("KTPlay.Show");
    }

    public static bool HasInterstitialNotification(string identifier)
    {
        return false;
    }

    public static void ShowInterstitialNotification(string identifier, KTPlayInterstitialNotificationDelegate notificationDelegate)
    {
        Yodo1U3dSDK.Record("KTPlay.ShowInterstitialNotification " + identifier);
    }
}

public class KTPlayReward
{
    public ArrayList items = new ArrayList();
}

public class KTPlayRewardsItem
{
    public string name;
    public string typeId;
    public long value;
}

public class KTUser
{
}

public class KTError
{
    public string description;
}

public class KTAccountManager
{
    public static void LoginWithGameUser(string gameUserId, Action<KTUser, KTError> callback)
    {
        Yodo1U3dSDK.Record("KTAccountManager.LoginWithGameUser " + gameUserId);
        Yodo1U3dSDK.Answer(() =>
        {
            if (callback != null)
            {
                KTError error = new KTError();
                error.description = "no KTPlay service here";
                callback(null, error);
            }
        });
    }
}
