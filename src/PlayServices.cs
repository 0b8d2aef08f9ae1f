/*
 * Wraps Google Play Games behind Unity's Social API. Start clears the debug text, activates the
 * platform and signs in. Score and achievement reports ignore their results. The UI methods sign
 * in first when needed and open the UI from the login callback.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class PlayServices : MonoBehaviour {

	public Text txtDebug;

	// Use this for initialization
	void Start () {
		txtDebug.text = string.Empty;
		InitializeServices();
		AuthenticateUser ();
	}
	
	public void InitializeServices() {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes Play Games the Social backend, so the Social calls below go to it.
		PlayGamesPlatform.Activate();
	}

	public void AuthenticateUser(System.Action onLogIn = null) {
		// The login result is appended to txtDebug; onLogIn follows a successful login.
		Social.localUser.Authenticate((bool success) => {
			if (success){
				txtDebug.text += "LogIn Sucessfull";
				if (onLogIn != null) {
					onLogIn();
				}
			} else {
				txtDebug.text += "LogIn Error";
			}
		});
	}
	
	public void PostScore(int score, string leaderboard) {
		Social.ReportScore(score, leaderboard, (bool success) => {
		});
	}
	
	public void unlockAchievement(string achievementId) {
		// Progress 100 unlocks the achievement completely.
		Social.ReportProgress(achievementId, 100.0f, (bool success) => {
		});
	}
	
	public void ShowAchievementsUI() {
		// Not signed in, the UI waits for the login.
		if (!Social.localUser.authenticated) {
			AuthenticateUser(Social.ShowAchievementsUI);
			return;
		}
		Social.ShowAchievementsUI();
	}
	
	public void ShowLeaderboardUI() {
		if (!Social.localUser.authenticated) {
			AuthenticateUser(Social.ShowLeaderboardUI);
			return;
		}
		Social.ShowLeaderboardUI();
	}
}
