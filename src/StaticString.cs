/*
 * Builds the string keys used as analytics event names. Fixed keys sit as static string fields in
 * three nested classes. The methods build other keys at run time, either by adding a prefix to a
 * name or by sorting a number into a range label inside a "{0}" template. GetFirstTargetKey also
 * reads the played count from GameManager.Instance, and GetScoreArea reuses the score ranges of
 * AverageTravelledScore with a shorter template, so both produce the same range labels.
 */
using UnityEngine;
public class StaticString
{
    /// <summary>
    /// Indexes GameManager.Message, so the inspector array keeps this order.
    /// </summary>
    public enum Message
    {
        purchase_fail,
        share_fail
    }

    public static string GeneratePlanks(string planksName)
    {
        return "Generate_" + planksName;
    }
    public static string PlanksFail(string planksName)
    {
        // Unity's Instantiate adds "(Clone)" to copied object names. If that text appears anywhere
        // in the name, the last seven characters (the length of "(Clone)") are cut off, so
        // "Plank(Clone)" gives "PlanksFail_Plank". Only one suffix is removed, so
        // "A(Clone)(Clone)" gives "PlanksFail_A(Clone)".
        if (planksName.Contains("(Clone)"))
        {
            planksName = planksName.Remove(planksName.Length - 7);
        }
        return "PlanksFail_" + planksName;
    }
    public static string GetLandKey(string value)
    {
        int number;
        // Any text that parses as an int gives "land_" plus the original text, so "2" gives
        // "land_2", which matches EventAnalyticsKey.land_2. Text that does not parse, including
        // null or empty, falls back to land_magic.
        if (!int.TryParse(value, out number))
            return EventAnalyticsKey.land_magic;

        return "land_"+ value;
    }

	public static string GetFirstTargetKey(string tag)
	{
		string obj_type = string.Empty;
		// The template has two slots: {0} takes the object type from the switch and {1} takes the
		// session label.
		string temp = "First_{0}_session_{1}";

		// The count is read before the tag is checked, so GameManager.Instance must exist even
		// when the tag turns out to be unknown.
		int session = GameManager.Instance.playedCount;

		switch (tag)
		{
			case "TargetPower":
				obj_type = "magic";
				break;
			case "TargetGuide":
				obj_type = "aim";
				break;
			case "Wings":
				obj_type = "wings";
				break;
			default:
				// Tags other than these three give null instead of a key, so callers must check
				// the result before logging it.
				return null;
		}
			
		// Higher ranges are checked first. Up to 10 the label is the count plus one, so
		// playedCount 3 with "TargetPower" gives "First_magic_session_4", and 18 with
		// "TargetGuide" gives "First_aim_session_16_20".
		if (session > 20)
		{
			temp = string.Format(temp, obj_type, "21_up");
		}
		else if (session > 15)
		{
			temp = string.Format(temp, obj_type, "16_20");
		}
		else if (session > 10)
		{
			temp = string.Format(temp, obj_type, "11_15");
		}
		else
		{
			temp = string.Format(temp, obj_type, (session + 1));
		}

		return temp;
	}
    public static string GetNumAdsPerSession(int count)
    {
        string tempString = "Num_Ads_per_session_{0}";
        // Each branch keeps its lower bound out of the range above it, so 14 gives
        // "Num_Ads_per_session_12_14" and 15 gives "..._15_up". A count of zero or less gives
        // "..._0".
        if (count > 14)
        {
            tempString = string.Format(tempString, "15_up");
        }
        else if (count > 11)
        {
            tempString = string.Format(tempString, "12_14"); 
        }
        else if (count > 8)
        {
            tempString = string.Format(tempString, "9_11");
        }
        else if (count > 5)
        {
            tempString = string.Format(tempString, "6_8");
        }
        else if (count > 2)
        {
            tempString = string.Format(tempString, "3_5"); 
        }
        else if (count > 0)
        {
            tempString = string.Format(tempString, "1_2");
        }
        else
        {
            tempString = string.Format(tempString, "0");
        }

        return tempString;
    }

	public static string GetAdsbeforePurchase(int count)
	{
		string tempString = "Ads_before_Purchase_{0}";
		// Same top-down order as the ads-per-session ranges, but with wider bands: 25 gives
		// "Ads_before_Purchase_21_30", 31 gives "..._31_up", and zero or less gives "..._0".
		if (count > 30)
		{
			tempString = string.Format(tempString, "31_up");
		}
		else if (count > 20)
		{
			tempString = string.Format(tempString, "21_30");
		}
		else if (count > 15)
		{
			tempString = string.Format(tempString, "16_20");
		}
		else if (count > 10)
		{
			tempString = string.Format(tempString, "11_15");
		}
		else if (count > 5)
		{
			tempString = string.Format(tempString, "6_10");
		}
		else if (count > 0)
		{
			tempString = string.Format(tempString, "1_5");
		}
		else
		{
			tempString = string.Format(tempString, "0");
		}

		return tempString;
	}

    public static string GetTutorialRound(int index)
    {
        string tempString = "tutorial_round_{0}";
        // The index is inserted as it is, so only 1 to 5 match the tutorial_round_ fields in
        // TutorialAnalyticsKey. For example, 6 gives "tutorial_round_6", which has no field.
        return string.Format(tempString, index);
    }
    /// <summary>
    /// The key must contain one {0} slot for the range label. The default template gives the
    /// TutorialAnalyticsKey strings, for example 350 gives
    /// "score_tutorial_average_5_rounds_301_400".
    /// </summary>
    public static string AverageTravelledScore(int TravelledScore, string key = "score_tutorial_average_5_rounds_{0}")
    {
        // The first matching threshold wins, and each upper bound belongs to the lower range: 1000
        // gives "751_1000" and 1001 gives "1001_up". Zero or a negative score gives "0".
        if (TravelledScore > 1000)
        {
            key = string.Format(key, "1001_up");
        }
        else if (TravelledScore > 750)
        {
            key = string.Format(key, "751_1000"); 
        }
        else if (TravelledScore > 500)
        {
            key = string.Format(key, "501_750");
        }
        else if (TravelledScore > 400)
        {
            key = string.Format(key, "401_500");
        }
        else if (TravelledScore > 300)
        {
            key = string.Format(key, "301_400"); 
        }
        else if (TravelledScore > 200)
        {
            key = string.Format(key, "201_300");
        }
        else if (TravelledScore > 100)
        {
            key = string.Format(key, "101_200"); 
        }
        else if (TravelledScore > 40)
        {
            key = string.Format(key, "41_100");
        }
        else if (TravelledScore > 0)
        {
            key = string.Format(key, "1_40"); 
        }
        else
        {
            key = string.Format(key, "0");
        }
        return key;
    }

    /// <summary>
    /// Reuses the tutorial buckets with "score_{0}", so results match ScoreArea, e.g. 350 gives
    /// "score_301_400".
    /// </summary>
    public static string GetScoreArea(int score)
    {
        string key = "score_{0}";
        return AverageTravelledScore(score, key);
    }

    /// <summary>
    /// Each field holds a string that AverageTravelledScore (default template) or GetTutorialRound
    /// (rounds 1 to 5) can produce, plus fixed tutorial step names.
    /// </summary>
    public class TutorialAnalyticsKey
    {
        public static string score_tutorial_average_5_rounds_0 = "score_tutorial_average_5_rounds_0";
        public static string score_tutorial_average_5_rounds_1_40 = "score_tutorial_average_5_rounds_1_40";
        public static string score_tutorial_average_5_rounds_41_100 = "score_tutorial_average_5_rounds_41_100";
        public static string score_tutorial_average_5_rounds_101_200 = "score_tutorial_average_5_rounds_101_200";
        public static string score_tutorial_average_5_rounds_201_300 = "score_tutorial_average_5_rounds_201_300";
        public static string score_tutorial_average_5_rounds_301_400 = "score_tutorial_average_5_rounds_301_400";
        public static string score_tutorial_average_5_rounds_401_500 = "score_tutorial_average_5_rounds_401_500";
        public static string score_tutorial_average_5_rounds_501_750 = "score_tutorial_average_5_rounds_501_750";
        public static string score_tutorial_average_5_rounds_751_1000 = "score_tutorial_average_5_rounds_751_1000";
        public static string score_tutorial_average_5_rounds_1001_up = "score_tutorial_average_5_rounds_1001_up";
        public static string tutorial_round_1 = "tutorial_round_1";
        public static string tutorial_round_2 = "tutorial_round_2";
        public static string tutorial_round_3 = "tutorial_round_3";
        public static string tutorial_round_4 = "tutorial_round_4";
        public static string tutorial_round_5 = "tutorial_round_5";

        public static string tutorial_clicktoplay = "tutorial_clicktoplay";
        public static string tutorial_drag_character = "tutorial_drag_character";
        public static string tutorial_release_character = "tutorial_release_character";
        public static string tutorial_click_board_success = "tutorial_click_board_success";
    }

    /// <summary>
    /// The land_1 to land_3 fields match what GetLandKey returns for "1" to "3", and land_magic is
    /// the value GetLandKey returns when the input does not parse.
    /// </summary>
    public class EventAnalyticsKey
    {
        public static string enter_game = "enter_game";
        public static string session_length = "session_length";
        public static string click_play = "click_play";
        public static string death_screen = "death_screen";
        public static string click_revive = "click_revive";
        public static string ad_play = "ad_play";
        public static string ad_finish = "ad_finish";
        public static string revive = "revive";
        public static string drag_character = "drag_character";
        public static string release_character = "release_character";
        public static string click_board_success = "click_board_success";
        public static string click_board_fail = "click_board_fail";
        public static string drop_out = "drop_out";
        public static string land_1 = "land_1";
        public static string land_2 = "land_2";
        public static string land_3 = "land_3";
        public static string land_magic = "land_magic";
        public static string land_aim = "land_aim";
        public static string land_wings = "land_wings";
        public static string click_settings = "click_settings";
        public static string click_music = "click_music";
        public static string click_vibrate = "click_vibrate";
        public static string click_iap_removead = "click_iap_removead";
        public static string purchase_iap = "purchase_iap";
        public static string click_leaderboard = "click_leaderboard";
        public static string click_kt = "click_kt";
        public static string click_pause = "click_pause";
        public static string click_continue = "click_continue";
        public static string click_restart = "click_restart";
        public static string display_rate_banner = "display_rate_banner";
        public static string click_rate_banner_never = "click_rate_banner_never";
        public static string click_rate_banner_later = "click_rate_banner_later";
        public static string click_rate_banner_now = "click_rate_banner_now";
        public static string show_revive = "show_revive";
    }

    /// <summary>
    /// These ten fields are exactly the keys GetScoreArea can return, one for each range in
    /// AverageTravelledScore.
    /// </summary>
    public class ScoreArea
    {
        public static string score_0 = "score_0";
        public static string score_1_40 = "score_1_40";
        public static string score_41_100 = "score_41_100";
        public static string score_101_200 = "score_101_200";
        public static string score_201_300 =  "score_201_300";
        public static string score_301_400 = "score_301_400";
        public static string score_401_500 = "score_401_500";
        public static string score_501_750 = "score_501_750";
        public static string score_751_1000 = "score_751_1000";
        public static string score_1001_up = "score_1001_up";
    }
}
