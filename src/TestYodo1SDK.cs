/*
 * Exposes public methods that call the SDK manager singleton: a reward video whose result is
 * logged, ShowKTPlay, and an interstitial ad.
 */
using UnityEngine;

public class TestYodo1SDK : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }


    public void ShowVideo()
    {
        Yodo1SDKManager.Instance.ShowRewardVideo((success, message) =>
        {
            Debug.Log(string.Format("ShowVideo {0}, Message:{1}", success, message));
        });

    }

    public void ShowKT()
    {
        Yodo1SDKManager.Instance.ShowKTPlay();
    }

    public void Share()
    {
    }

    public void ShowAD()
    {
        // The ad shows only when m_InterstitialAd is set and isBoughtRemoveAD returns false.
        if (Yodo1SDKManager.Instance.m_InterstitialAd && !Yodo1SDKManager.Instance.isBoughtRemoveAD())
        {
            Yodo1SDKManager.Instance.ShowAD();
        }
    }
}
