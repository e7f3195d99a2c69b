/*
 * Keeps one persistent save manager, storing game data as AES-encrypted JSON in savedata.json and
 * mirroring it to a cloud save slot. Load starts a cloud fetch when online and then reads the
 * local file if present; SaveData writes the file and uploads once loading has been marked done.
 * Other code reaches the data through the static saveData, Score and prefsData members.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Survives scene loads. A second instance removes itself, so data already loaded is kept.
/// </summary>
public class SaveGameManager : MonoBehaviour
{
    public const string saveNameKey = "Jumpy";

    public static SaveGameManager Instance;

    public static SaveGame saveData = null;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Removes only this component, not its game object.
            Destroy(this);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(this);

        if (saveData == null)
        {
            saveData = new SaveGame();
        }

        // Loads the file as soon as the first instance wakes.
        Load(SaveGameManager.persistentDataPath);
    }

    public static bool IsDirectoryWritable(string path)
    {
        if (!System.IO.Directory.Exists(path))
            return false;

        // Checks writability by creating and deleting a randomly named file; it returns true only
        // if both steps succeed.
        var filePath = System.IO.Path.Combine(path, System.IO.Path.GetRandomFileName());

        using (System.IO.FileStream stream = System.IO.File.Create(filePath)) { }
        File.Delete(filePath);

        return true;
    }

    static string GetPersistentDataPath(params string[] components)
    {
        // Builds an absolute path from the parts: ("a", "b") becomes "/a/b" on a system that uses
        // / as the separator.
        string path = System.IO.Path.DirectorySeparatorChar +  string.Join("" + System.IO.Path.DirectorySeparatorChar, components);
        if (!System.IO.Directory.Exists(path))
        {
            Debug.Log("creating directory: " + path);
            System.IO.Directory.CreateDirectory(path);
            if (!IsDirectoryWritable(path))
            {
                Debug.LogWarning("persistent data path not writable: " + path);
                return null;
            }
            return path;
        }
        if (!IsDirectoryWritable(path))
        {
            Debug.LogWarning("persistent data path not writable: " + path);
            return null;
        }
        return path;
    }

    public static string persistentDataPath
    {
        get
        {
            return System.IO.Path.Combine(Application.persistentDataPath, "savedata.json");
        }
    }

    public void SaveData()
    {
        // With no data, it creates an empty save but writes nothing this time.
        if (null == saveData)
        {
            print("save date fail");
            saveData = new SaveGame();
            return;
        }

        System.Collections.Hashtable ht = saveData.ToHashtable();
        //加密
        byte[] saveAESList = AES.AESEncrypt(KTPlaySDKJson.KTJSON.jsonEncode(ht));
        // FileMode.Create truncates any earlier file, so the whole encrypted save is replaced.
        using (System.IO.FileStream fs = new System.IO.FileStream(persistentDataPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
        {
            if (null != fs)
            {
                fs.Write(saveAESList, 0, saveAESList.Length);
                fs.Flush();
                fs.Dispose();
            }
        }

        //保存到云端
        if (Yodo1SDKManager.Instance.LoadSaveOver)
            Yodo1U3diCloud.saveToCloud(saveNameKey, System.Convert.ToBase64String(saveAESList));
    }

    public void Load(string path)
    {
        // Offline, the loading flag is set at once so later saves are not held back waiting for
        // the cloud.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Yodo1SDKManager.Instance.LoadSaveOver = true;
        }
        else
        {
            //添加获取云数据
            Yodo1U3diCloud.loadToCloud(saveNameKey);
        }

        if (!ExistsSaveData(path))
        {
            Debug.Log("Cannot load save game, file doesn't exist: " + path);
            return;
        }

        Debug.Log("Loading save game: " +path);

        LoadData(path);
    }

    public void LoadData(string path)
    {
        using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            if (null != fs)
            {
                // Reads the whole file, decrypts it, decodes it as a JSON hashtable and copies its
                // values into the existing saveData.
                byte[] readData = new byte[fs.Length];
                fs.Read(readData, 0, readData.Length);

                System.Collections.Hashtable ht = (System.Collections.Hashtable)KTPlaySDKJson.KTJSON.jsonDecode(AES.AESDecrypt(readData));
                saveData.FromHashtable(ht);
                fs.Flush();
                fs.Dispose();
                Debug.Log("Load Success");

                // Marks loading done, which lets SaveData upload to the cloud.
                Yodo1SDKManager.Instance.LoadSaveOver = true;
            }
        }

    }

    public static bool ExistsSaveData(string path)
    {
        return File.Exists(path);
    }

    public static int Score
    {
        get { return SaveGameManager.saveData.Score;}
        set { SaveGameManager.saveData.Score = value; }
    }

    public static PrefsData prefsData
    {
        // Returns null before any save data exists; the setter has no such check.
        get { return SaveGameManager.saveData == null ? null : SaveGameManager.saveData.prefsData; }
        set { SaveGameManager.saveData.prefsData = value; }
    }

    public void OnApplicationPause(bool pause)
    {
        // Saves on pause only when outside the Game state and a GameManager exists.
        if (pause && GameManager.Instance && GameManager.Instance.gameState != GameManager.GameState.Game) SaveData();
    }

    public void OnApplicationQuit()
    {
        SaveData();
    }

}
