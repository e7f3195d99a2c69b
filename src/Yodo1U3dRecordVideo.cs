using UnityEngine;

public class Yodo1U3dRecordVideo
{

    /// <summary>
    /// Begins recording what is displayed on the screen.
    /// </summary>
    public static void BeginRecordVideo()
    {
#if UNITY_ANDROID
        Yodo1U3dAccountForAndroid.BeginRecordVideo();
#endif
    }

    public static void StopRecordVideo()
    {
    }

    public static void ShowRecordVideo()
    {
    }

    public static bool IsCaptureSupported()
    {
#if UNITY_ANDROID
        return Yodo1U3dAccountForAndroid.IsCaptureSupported();
#else
        return false;
#endif
    }

}
