// Stand-in for the Play Games sign-in service behind Unity's Social API: sign-in succeeds once
// Play Games is activated; scores and achievements are kept here and logged.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Social {
		public static LocalUser localUser = new LocalUser ();
		public static List<string> scores = new List<string> (), achievements = new List<string> ();

		public static void ReportScore(long score, string board, Action<bool> callback){
			report (scores, board + " " + score, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback){
			report (achievements, achievementID + " " + progress, callback);
		}

		private static void report(List<string> kept, string what, Action<bool> callback){
			kept.Add (what);
			Debug.Log ("Social: reported " + what);
			callback (localUser.authenticated);
		}

		public static void ShowAchievementsUI(){
			Debug.Log ("Social: achievements " + string.Join (", ", achievements));
		}

		public static void ShowLeaderboardUI(){
			Debug.Log ("Social: scores " + string.Join (", ", scores));
		}

		internal static void Reset(){
			localUser = new LocalUser ();
			scores.Clear ();
			achievements.Clear ();
			GooglePlayGames.PlayGamesPlatform.activated = false;
		}
	}

	public class LocalUser {
		public bool authenticated;

		public void Authenticate(Action<bool> callback){
			authenticated = GooglePlayGames.PlayGamesPlatform.activated;
			callback (authenticated);
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static bool DebugLogEnabled;
		internal static bool activated;

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration){
		}

		public static void Activate(){
			activated = true;
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build(){
				return new PlayGamesClientConfiguration ();
			}
		}
	}
}
