/*
 * Tests the save model. SaveGame and PrefsData go to a Hashtable and back, merge rules are
 * checked, the Hashtable reader extensions are tried, and two scene runs cover bad cloud copies
 * and the encrypted file. ThroughJson passes tables through KTJSON so values come back typed as
 * the decoder makes them, not as they were put in. Filled gives every PrefsData field a
 * non-default value by reflection, so any field that the Hashtable conversion drops fails the
 * round trip.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using KTPlaySDKJson;
using UnityEngine;
using Xunit;

public class SaveRuleTests
{
    static Hashtable ThroughJson(Hashtable table)
    {
        // Encoding then decoding matches what a real load would see, so readers face JSON types
        // rather than the original C# ones.
        return (Hashtable)KTJSON.jsonDecode(KTJSON.jsonEncode(table));
    }

    /// <summary>Every PrefsData field gets a value unlike its default: ints 1, 2, ..., strings "s1", ..., bools flipped.</summary>
    static PrefsData Filled()
    {
        PrefsData prefs = new PrefsData();
        // n counts fields in GetFields order, giving each one a distinct value. For example, a
        // third field that is an int gets 3, and a fifth that is a string gets "s5".
        int n = 0;
        foreach (FieldInfo f in typeof(PrefsData).GetFields())
        {
            n++;
            if (f.FieldType == typeof(int)) f.SetValue(prefs, n);
            else if (f.FieldType == typeof(string)) f.SetValue(prefs, "s" + n);
            else f.SetValue(prefs, !(bool)f.GetValue(prefs));
        }
        return prefs;
    }

    [Fact]
    public void SaveGameAndPrefsData_RoundTripEveryFieldThroughAHashtable_KeepingUnknownKeys()
    {
        SaveGame save = new SaveGame { Score = 77, prefsData = Filled() };
        Hashtable table = ThroughJson(save.ToHashtable());
        // A key that SaveGame does not know; it must survive into the next ToHashtable.
        table["extra"] = "kept";

        SaveGame loaded = new SaveGame();
        loaded.FromHashtable(table);

        Assert.Equal(77, loaded.Score);
        foreach (FieldInfo f in typeof(PrefsData).GetFields())
        {
            Assert.Equal(f.GetValue(save.prefsData), f.GetValue(loaded.prefsData));
        }
        Assert.Equal("kept", loaded.ToHashtable()["extra"]);
    }

    [Fact]
    public void MergeHashtable_FirstLoadTakesTheCloudWhole_LaterMergeKeepsLargerCountersAndAnyPurchase()
    {
        Hashtable cloud = ThroughJson(new SaveGame { Score = 5, prefsData = new PrefsData { highScore = 10, gameCount = 3, audio = true, yodo1RegistrationTime = "", locale = 1, isComment = 1 } }.ToHashtable());

        PrefsData fresh = new PrefsData { highScore = 99 };
        // Merging into fresh prefs returns false and takes the cloud values whole: the local best
        // of 99 becomes the cloud's 10.
        Assert.False(fresh.MergeHashtable(cloud.GetHashtable("prefsData")));
        Assert.Equal(10, fresh.highScore);
        Assert.True(fresh.audio);

        SaveGame local = new SaveGame();
        // On an empty SaveGame, Merge also returns false, and Score stays 0 instead of the cloud's
        // 5.
        Assert.False(local.Merge(cloud));
        Assert.Equal(0, local.Score);

        local.FromHashtable(ThroughJson(new SaveGame { Score = 8, prefsData = new PrefsData { highScore = 50, gameCount = 1, playedCount = 9, BoughtRemoveAdIAP = true, yodo1RegistrationTime = "123" } }.ToHashtable()));
        // Once a local save is loaded, Merge returns true. The larger best (50 over 10) and
        // gameCount (3 over 1) win. The local playedCount, purchase, registration time and audio
        // stay. locale and isComment take the cloud's 1 over the local 0.
        Assert.True(local.Merge(cloud));

        PrefsData merged = local.prefsData;
        Assert.Equal(8, local.Score);
        Assert.Equal(50, merged.highScore);
        Assert.Equal(3, merged.gameCount);
        Assert.Equal(9, merged.playedCount);
        Assert.True(merged.BoughtRemoveAdIAP);
        Assert.Equal("123", merged.yodo1RegistrationTime);
        Assert.False(merged.audio);
        Assert.Equal(1, merged.locale);
        Assert.Equal(1, merged.isComment);
        Assert.False(merged.MergeHashtable(null));

        // Score 20 comes from this cloud copy, but its missing purchase does not clear the local
        // one.
        local.Merge(ThroughJson(new SaveGame { Score = 20, prefsData = new PrefsData { BoughtRemoveAdIAP = false } }.ToHashtable()));
        Assert.Equal(20, local.Score);
        Assert.True(merged.BoughtRemoveAdIAP);
    }

    [Fact]
    public void HashtableReaders_ConvertJsonNumbersAndStrings_AndFallBackToDefaults()
    {
        Hashtable t = new Hashtable { { "d", 2.9 }, { "neg", -2.9 }, { "s", "12" }, { "word", "x" }, { "b", true }, { "bs", "True" }, { "nul", null }, { "int", 4 }, { "table", new Hashtable { { "k", 1.0 } } } };

        // Numbers are cut toward zero (2.9 to 2, -2.9 to -2) and "12" is parsed. A value that does
        // not parse, or a missing key, gives the default.
        Assert.Equal(2, t.GetInt("d"));
        Assert.Equal(-2, t.GetInt("neg"));
        Assert.Equal(12, t.GetInt("s"));
        Assert.Equal(7, t.GetInt("word", 7));
        Assert.Equal(7, t.GetInt("missing", 7));

        Assert.Equal(2.9f, t.GetFloat("d"));
        Assert.Equal(12f, t.GetFloat("s"));
        Assert.Equal(1.5f, t.GetFloat("word", 1.5f));

        Assert.True(t.GetBool("b"));
        // The string "True" parses. "x" gives the given default. The number 2.9 with a default of
        // true also gives true.
        Assert.True(t.GetBool("bs"));
        Assert.True(t.GetBool("word", true));
        Assert.True(t.GetBool("d", true));
        Assert.False(t.GetBool("missing"));

        Assert.Equal("12", t.GetString("s"));
        // Non-strings are turned into text. null and missing keys give the default, or "" when
        // none is given.
        Assert.Equal("4", t.GetString("int"));
        Assert.Equal("none", t.GetString("nul", "none"));
        Assert.Equal("", t.GetString("missing"));

        // An existing table comes back by reference. For a non-table value, a new empty table is
        // returned and not stored, so writing into it leaves t["s"] at "12".
        Assert.Same(t["table"], t.GetHashtable("table"));
        Hashtable missing = t.GetHashtable("s");
        missing["k"] = 1;
        Assert.Single(missing);
        Assert.Equal("12", t["s"]);
    }

    [Fact]
    public void CloudCopy_ThatIsNoSave_IsSkipped_AndTheLoadStillEnds()
    {
        // Two bad copies: text that is not Base64, and a valid encrypted JSON array instead of an
        // object. Either way the load must still finish.
        foreach (string copy in new[] { "not base64", Convert.ToBase64String(AES.AESEncrypt("[1]")) })
        {
            Play.Start();
            // The cloud stub keeps its copy in this file, so the test writes the copy directly.
            File.WriteAllText(Path.Combine(Play.DataPath, "cloud_Jumpy.txt"), copy);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Play.Run("click Agree", "wait 5");
            Assert.True(Yodo1SDKManager.Instance.LoadSaveOver);
        }
    }

    [Fact]
    public void SaveFile_IsAesEncryptedJson_ThatLoadsBackAndMatchesTheCloudCopy()
    {
        Play.ToMenu();
        SaveGameManager.prefsData.highScore = 321;
        // A version the game never sets, to show the string comes back unchanged.
        SaveGameManager.prefsData.version = "zz";
        SaveGameManager.Instance.SaveData();

        byte[] file = File.ReadAllBytes(SaveGameManager.persistentDataPath);
        // The key is not readable in the raw bytes, so the file is not plain JSON.
        Assert.DoesNotContain("prefsData", System.Text.Encoding.UTF8.GetString(file));
        Hashtable json = (Hashtable)KTJSON.jsonDecode(AES.AESDecrypt(file));
        Assert.Equal(321, json.GetHashtable("prefsData").GetInt("highScore"));
        // The cloud copy is the Base64 of exactly the file's bytes.
        Assert.Equal(Convert.ToBase64String(file), File.ReadAllText(Path.Combine(Play.DataPath, "cloud_Jumpy.txt")));

        // Replacing the save object empties memory, so the values checked next can only come from
        // LoadData reading the file.
        SaveGameManager.saveData = new SaveGame();
        SaveGameManager.Instance.LoadData(SaveGameManager.persistentDataPath);
        Assert.Equal(321, SaveGameManager.prefsData.highScore);
        Assert.Equal("zz", SaveGameManager.prefsData.version);
    }
}
