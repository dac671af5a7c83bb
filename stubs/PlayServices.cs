// Stand-ins for the Google Play sign-in and games services and the phone's message box, as
// GPGSManager calls them: no network. Connect signs in and Disconnect signs out; each score
// submit, achievement increment and load succeeds through the event that the scripts subscribe
// to. Each call is printed with its values.
using System;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayResult
{
	public bool isSuccess = true;
	public string message = "";
}

public class GP_LeaderboardResult : GooglePlayResult
{
}

public class GP_AchievementResult : GooglePlayResult
{
}

public class GooglePlayConnectionResult
{
	public bool IsSuccess = true;
	public int code;
}

public class GooglePlayConnection
{
	public static readonly GooglePlayConnection instance = new GooglePlayConnection();
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static GPConnectionState State { get; private set; }

	/// <summary>
	/// Signs in at once and raises the connection event before returning, whereas the real service
	/// signs in over the network and reports the result later.
	/// </summary>
	public void Connect()
	{
		Console.WriteLine("Play Games: signed in");
		State = GPConnectionState.STATE_CONNECTED;
		ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult());
	}

	public void Disconnect()
	{
		Console.WriteLine("Play Games: signed out");
		State = GPConnectionState.STATE_DISCONNECTED;
	}
}

public class GooglePlayManager
{
	public static readonly GooglePlayManager instance = new GooglePlayManager();
	public static GooglePlayManager Instance { get { return instance; } }
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
	public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;
	public static event Action<GP_AchievementResult> ActionAchievementUpdated;
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;

	public void SubmitScoreById(string leaderboardId, long score)
	{
		Console.WriteLine("Play Games: score " + score + " submitted to " + leaderboardId);
		ActionScoreSubmited?.Invoke(new GP_LeaderboardResult());
	}

	public void LoadLeaderBoards()
	{
		Console.WriteLine("Play Games: leaderboards loaded");
		ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult());
	}

	public void ShowLeaderBoardsUI()
	{
		Console.WriteLine("Play Games: leaderboards screen shown");
	}

	public void IncrementAchievementById(string achievementId, int numSteps)
	{
		Console.WriteLine("Play Games: achievement " + achievementId + " incremented by " + numSteps);
		ActionAchievementUpdated?.Invoke(new GP_AchievementResult());
	}

	public void LoadAchievements()
	{
		Console.WriteLine("Play Games: achievements loaded");
		ActionAchievementsLoaded?.Invoke(new GooglePlayResult());
	}

	public void ShowAchievementsUI()
	{
		Console.WriteLine("Play Games: achievements screen shown");
	}
}

public static class AndroidMessage
{
	public static void Create(string title, string message)
	{
		Console.WriteLine("phone message: " + title + message);
	}
}
