using UnityEngine;


public class Yodo1U3diCloud
{
    /// <summary>
    /// Save data to a given name in the cloud.
    /// </summary>
    /// <param name="SaveName">the name to save in the cloud</param>
    /// <param name="SaveValue">the data to save</param>
    public static void saveToCloud(string SaveName, string SaveValue)
    {
#if UNITY_ANDROID
        Yodo1U3dAccountForAndroid.saveToCloud(SaveName, SaveValue);
#endif

    }

    /// <summary>
    /// Loads data from the cloud for a given name.  Sends results to the SDK game object's callback method.
    /// </summary>
    /// <param name="name"></param>
    public static void loadToCloud(string name)
    {
#if UNITY_ANDROID
        Yodo1U3dAccountForAndroid.loadToCloud(name, Yodo1U3dSDK.SharedInstance.sdkGameObjectName, "Yodo1U3dSDKCallBackResult");
#endif
    }

    /// <summary>
    /// Deletes a file from the cloud by saving an empty value.
    /// </summary>
    /// <param name="fileName"></param>
    public static void DeleteFromCloud(string fileName)
    {
#if UNITY_ANDROID
        Yodo1U3dAccountForAndroid.saveToCloud(fileName, string.Empty);
#endif
    }

}
