/*
 * Wraps the Google Play connection in a lazily created plain-class singleton for sign-in,
 * leaderboard and achievement screens. Each asynchronous step subscribes a handler to a static
 * event just before its call, and the handler unsubscribes as its first action, so it reacts to
 * one result only. When the player is not connected, asking for either screen only starts a
 * sign-in, and the player must ask again afterwards. It reads GameManager.levelNumber and writes
 * GameManager.achievementsLevel.
 */
using UnityEngine;

public class GPGSManager  {

    private static GPGSManager _instance = null;

    public static GPGSManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new GPGSManager();
            }

            return _instance;
        }
    }

    public void TrySilentSignIn()
    {
        // The handler is subscribed before Connect so the result is caught.
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayConnection.instance.Connect();
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        if (result.IsSuccess)
        {
            Debug.Log("You're signed in. Welcome");
        }
        else
        {
            Debug.Log("Sign in failed with code: " + result.code);
        }
    }

    public void SignOut()
    {
        // Disconnects and changes no stored level data.
        GooglePlayConnection.instance.Disconnect();
    }

    public void ShowLeaderboard()
    {
        if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            // Only signs in here; the leaderboard is not opened.
            TrySilentSignIn();
        }
        else
        {
            // The chain submits the level number as a score, then loads the leaderboards, then
            // shows the UI. Each step subscribes before its call.
            GooglePlayManager.ActionScoreSubmited += OnScoreSubmitted;
            GooglePlayManager.instance.SubmitScoreById("YOUR_LEADERBOARD_ID", GameManager.levelNumber);
        }
    }

    public void OnScoreSubmitted(GP_LeaderboardResult result)
    {
        GooglePlayManager.ActionScoreSubmited -= OnScoreSubmitted;
        if(result.isSuccess)
        {
            GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
            GooglePlayManager.instance.LoadLeaderBoards();
            Debug.Log("Score submitted");
        }
        else
        {
            // A failed submit ends the chain, so the leaderboards are neither loaded nor shown.
            Debug.Log("Leaderboard Score submit failed");
        }
    }

    void OnLeaderBoardsLoaded(GooglePlayResult result)
    {
        GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;

        if (result.isSuccess)
        {
            Debug.Log("leaderboard loaded ");
            GooglePlayManager.instance.ShowLeaderBoardsUI();
        }
        else
        {
            // A failed load shows an Android dialog with the error message instead of the UI.
            AndroidMessage.Create("Leader-Boards Loaded error: ", result.message);
        }
    }

    public void ShowAchievements()
    {
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            TrySilentSignIn();
        }
        else
        {
            // Each opening adds to all five achievements only the levels reached since the last
            // successful increment; with none new they are just shown.
            int steps = GameManager.levelNumber - GameManager.achievementsLevel;
            // For example, levelNumber 7 with achievementsLevel 4 gives 3 steps for each
            // achievement. A value of zero or less skips straight to loading.
            if (steps <= 0)
            {
                GooglePlayManager.ActionAchievementsLoaded += OnAchievementLoaded;
                GooglePlayManager.Instance.LoadAchievements();
                return;
            }
            // One handler serves all five increments, but it unsubscribes on the first result, so
            // only that result is acted on.
            GooglePlayManager.ActionAchievementUpdated += OnAchievementsUpdated;
            GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_1", steps);
            GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_2", steps);
            GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_3", steps);
            GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_4", steps);
            GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_5", steps);
        }
    }

    private void OnAchievementsUpdated(GP_AchievementResult result)
    {
        GooglePlayManager.ActionAchievementUpdated -= OnAchievementsUpdated;

        if (result.isSuccess)
        {
            // Recording the level here means the next opening adds only newer levels. After a
            // failure, the same steps are sent again next time.
            GameManager.achievementsLevel = GameManager.levelNumber;
            GooglePlayManager.ActionAchievementsLoaded += OnAchievementLoaded;
            GooglePlayManager.Instance.LoadAchievements();
            Debug.Log("Achievemetn updated");
        }
        else
        {
            AndroidMessage.Create("Achievement updated error: ", result.message);
        }
    }

    private void OnAchievementLoaded(GooglePlayResult result)
    {
        GooglePlayManager.ActionAchievementsLoaded -= OnAchievementLoaded;
        if(result.isSuccess)
        {
            // The achievements UI opens only after a successful load.
            GooglePlayManager.Instance.ShowAchievementsUI();
            Debug.Log("acheievemtn loaded");
        }
        else
        {
            AndroidMessage.Create("Achievement loaded error: ", result.message);
        }
    }
}
