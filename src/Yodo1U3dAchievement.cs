using UnityEngine;

public class Yodo1U3dAchievement
{
#region Achievement Methods

    /// <summary>
    /// Displays the Achievements menu.
    /// </summary>
    public static void achievementsOpen()
    {
        Yodo1U3dAccountForAndroid.achievementsOpen();
    }

    /// <summary>
    /// Submits an achievement progress.
    /// Considered complete with this call and does not set the incremental completion steps.
    /// Results not checked.
    /// </summary>
    /// <param name="achievementStr">Which achievement to update.</param>
    public static void achievementsUnlock(string achievementStr)
    {
        Yodo1U3dAccountForAndroid.achievementsUnlock(achievementStr);
    }

    /// <summary>
    /// Submits an achievement progress.
    /// Results not checked.
    /// </summary>
    /// <param name="achievementStr">Which achievement to update.</param>
    /// <param name="step">The step number to report</param>
    public static void achievementsUnlock(string achievementStr, int step)
    {
        // step is passed through unchanged, with no range check done here.
        Yodo1U3dAccountForAndroid.achievementsUnlock(achievementStr, step);
    }

    /// <summary>
    /// Requests the incremental steps of the achievements progress.
    /// </summary>
    /// <param name="obj">the GameObject that will recieve the message</param>
    /// <param name="callbackMethod">the method of the game object that will be called on when the results are returned.</param>
    public static void getAchievementSteps( MonoBehaviour obj, Yodo1U3dCallback.onResult callbackMethod )
    {
        // Only the GameObject's name and the method's name reach the SDK. The callback must
        // therefore be a method on obj's own GameObject, found by name. A null obj or callback
        // sends nothing.
        if ( null != obj && null != callbackMethod )
        {
            GameObject gameObjRecv = obj.gameObject;

            if ( null != gameObjRecv )
            {
                string methodName = callbackMethod.Method.Name;

                if ( null != methodName )
                {
                    Yodo1U3dAccountForAndroid.getAchievementSteps( gameObjRecv.name, methodName );
                }
            }
        }
    }
#endregion



}
