/*
 * Converts the player's save to and from nested Hashtables and merges a cloud copy into it.
 * SaveGame holds Score and a PrefsData, and writes both into one table it keeps, with prefsData as
 * a nested table; it reads them back the same way. PrefsData supplies the Load, Save and Merge
 * overrides for its base class. A merge needs local data first: SaveGame.Merge does nothing until
 * its kept table has entries, from an earlier ToHashtable or a non-empty FromHashtable. The merge
 * keeps the larger count or score, takes the language and isComment from the cloud, and never
 * clears the bought flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PrefsData : ISaveGameInterface<PrefsData>
{
    public int highScore;
    public int isComment;
    public int gameCount;
    public int playedCount;
    public int locale; //language
    public int showAdCounts=0;
    public int AdsBeforePurchaseCounts=0;

    public int Background;
    public int Player;
    public int ShowADTime;
    public int TutorialScore_5_Rounds;

    public string version;
    public string yodo1RegistrationTime;

    public bool fps;
    public bool audio;
    public bool haptic = true;
    public bool ad;
    public bool jump = true;
    public bool BoughtRemoveAdIAP;
    public bool firstMagicSession;
    public bool firstAimSession;
    public bool firstWingsSession;
    protected override void Load(Hashtable hash)
    {
        highScore = hash.GetInt("highScore");
        isComment = hash.GetInt("isComment");
        gameCount = hash.GetInt("gameCount");
        playedCount = hash.GetInt("playedCount");
        locale = hash.GetInt("locale");
        showAdCounts = hash.GetInt("showAdCounts");
        AdsBeforePurchaseCounts = hash.GetInt("AdsBeforePurchaseCounts");
        Background = hash.GetInt("Background");
        Player = hash.GetInt("Player");
        ShowADTime = hash.GetInt("ShowADTime");
        TutorialScore_5_Rounds = hash.GetInt("TutorialScore_5_Rounds");
        version = hash.GetString("version");
        yodo1RegistrationTime = hash.GetString("yodo1RegistrationTime");
        fps = hash.GetBool("fps");
        audio = hash.GetBool("audio");
        haptic = hash.GetBool("haptic");
        ad = hash.GetBool("ad");
        jump = hash.GetBool("jump");
        BoughtRemoveAdIAP = hash.GetBool("BoughtRemoveAdIAP");
        firstMagicSession = hash.GetBool("firstMagicSession");
        firstAimSession = hash.GetBool("firstAimSession");
        firstWingsSession = hash.GetBool("firstWingsSession");
    }

    protected override void Save(Hashtable hash)
    {
        hash["highScore"] = highScore;
        hash["isComment"] = isComment;
        hash["gameCount"] = gameCount;
        hash["playedCount"] = playedCount;
        hash["locale"] = locale;
        hash["showAdCounts"] = showAdCounts;
        hash["AdsBeforePurchaseCounts"] = AdsBeforePurchaseCounts;
        hash["Background"] = Background;
        hash["Player"] = Player;
        hash["ShowADTime"] = ShowADTime;
        hash["TutorialScore_5_Rounds"] = TutorialScore_5_Rounds;
        hash["version"] = version;
        hash["yodo1RegistrationTime"] = yodo1RegistrationTime;
        hash["fps"] = fps;
        hash["audio"] = audio;
        hash["haptic"] = haptic;
        hash["ad"] = ad;
        hash["jump"] = jump;
        hash["BoughtRemoveAdIAP"] = BoughtRemoveAdIAP;
        hash["firstMagicSession"] = firstMagicSession;
        hash["firstAimSession"] = firstAimSession;
        hash["firstWingsSession"] = firstWingsSession;
    }

    /// <summary>
    /// Background, Player, version, fps, audio, haptic, ad, jump and the three first-session flags
    /// are not merged, so they keep their local values. This always returns true. For example, a
    /// local highScore of 12 against a cloud 30 becomes 30, while a local 40 stays 40.
    /// </summary>
    protected override bool Merge(Hashtable hash)
    {
        if (highScore < hash.GetInt("highScore"))
        {
            highScore = hash.GetInt("highScore");
        }
        isComment = hash.GetInt("isComment");
        if (gameCount < hash.GetInt("gameCount"))
        {
            gameCount = hash.GetInt("gameCount");
        }
        if (playedCount < hash.GetInt("playedCount"))
        {
            playedCount = hash.GetInt("playedCount");
        }
        if (showAdCounts < hash.GetInt("showAdCounts"))
        {
            showAdCounts = hash.GetInt("showAdCounts");
        }
        if (AdsBeforePurchaseCounts < hash.GetInt("AdsBeforePurchaseCounts"))
        {
            AdsBeforePurchaseCounts = hash.GetInt("AdsBeforePurchaseCounts");
        }
        if (ShowADTime <hash.GetInt("ShowADTime"))
        {
            ShowADTime = hash.GetInt("ShowADTime");
        }
        if (TutorialScore_5_Rounds < hash.GetInt("TutorialScore_5_Rounds"))
        {
            TutorialScore_5_Rounds = hash.GetInt("TutorialScore_5_Rounds");
        }
        // Only a non-empty cloud registration time replaces the local one, so an empty cloud value
        // cannot erase it.
        if (hash.GetString("yodo1RegistrationTime") != String.Empty)
        {
            yodo1RegistrationTime = hash.GetString("yodo1RegistrationTime");
        }
        // Once the purchase flag is true locally it stays true; otherwise the cloud's value is
        // taken, so a purchase made on either side survives.
        if (!BoughtRemoveAdIAP)
        {
            BoughtRemoveAdIAP = hash.GetBool("BoughtRemoveAdIAP");
        }
        locale = hash.GetInt("locale");
        return true;
    }
}

public class SaveGame
{
    /// <summary>
    /// Kept between calls. ToHashtable writes into it and returns it, and FromHashtable replaces it
    /// with the caller's table. So after a load, ToHashtable returns that same object, with any
    /// keys other than Score and prefsData still in it.
    /// </summary>
    private Hashtable hash = new Hashtable();
    // number to represent the highest score achieved by player
    public int Score;
    public PrefsData prefsData = new PrefsData();

    public Hashtable ToHashtable()
    {
        hash["Score"] = Score;
        hash["prefsData"] = prefsData.ToHashtable();
        return hash;
    }

    public void FromHashtable(Hashtable hash)
    {
        this.hash = hash;
        Score = hash.GetInt("Score");
        prefsData.FromHashtable(hash.GetHashtable("prefsData"));
    }

    public bool Merge(Hashtable cloudHash)
    {
        // An empty kept table means nothing was loaded or saved yet. In that case the cloud copy
        // is ignored and false is returned, so a fresh SaveGame stays at Score 0.
        if (hash.Count > 0)
        {
            if (Score < cloudHash.GetInt("Score"))
            {
                Score = cloudHash.GetInt("Score");
            }
            return prefsData.MergeHashtable(cloudHash.GetHashtable("prefsData"));
        }
        return false;
    }

    public static object[] HashtableToArray(Hashtable hash)
    {
        object[] objArr = new object[hash.Count];
        // Values come in the Hashtable's own enumeration order, which is not insertion order, and
        // the keys are dropped.
        hash.Values.CopyTo(objArr, 0);
        return objArr;
    }
}
