using UnityEngine;

public class Yodo1U3dLeaderboard
{
#region Leaderboard Methods
    /// <summary>
    /// Displays the leaderboards.
    /// </summary>
    public static void leaderboardsOpen()
    {
        Yodo1U3dAccountForAndroid.leaderboardsOpen();
    }

    /// <summary>
    /// Updates a leaderboard with a new high score.
    /// </summary>
    /// <param name="scoreId">leaderboard id.</param>
    /// <param name="score">score value.</param>
    public static void updateScore(string scoreId, long score)
    {
        // The score goes through unchanged as a long. Nothing here compares it with an earlier
        // best.
        Yodo1U3dAccountForAndroid.updateScore(scoreId, score);
    }

#endregion
}
