using UnityEngine;

/// <summary>
/// The leaderboard on Game Center and Google Play Games, both reached through Unity's Social API.
/// </summary>
public class Social_GameCenter_GPG
{
	private static Social_GameCenter_GPG INSTANCE;

	string _LeaderboardId = "YOUR_LEADERBOARD_ID";

	public static Social_GameCenter_GPG Instance {
		get {

			if (INSTANCE == null) {
				INSTANCE = new Social_GameCenter_GPG ();
			}
			return INSTANCE;
		}
	}

	Social_GameCenter_GPG()
	{
		Social.localUser.Authenticate (success => Debug.Log ("Leaderboard sign-in " + (success ? "succeeded" : "failed")));
	}

	public void ReportScore(int score)
	{
		Social.ReportScore (score, _LeaderboardId, success => Debug.Log ("Score " + score + (success ? " reported" : " not reported")));
	}

	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI ();
	}
}
