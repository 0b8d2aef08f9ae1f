// Stand-in for the Play Games sign-in service behind Unity's Social API: sign-in answers on the
// next frame and succeeds once Play Games is activated; scores and achievements are kept here and
// logged, and their UI shows only for a signed-in user.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Social {
		public static LocalUser localUser = new LocalUser ();
		public static List<string> scores = new List<string> (), achievements = new List<string> (), shown = new List<string> ();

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
			show ("achievements", achievements);
		}

		public static void ShowLeaderboardUI(){
			show ("scores", scores);
		}

		private static void show(string what, List<string> kept){
			if (!localUser.authenticated) {
				Debug.Log ("Social: " + what + " not shown, not signed in");
				return;
			}
			shown.Add (what);
			Debug.Log ("Social: " + what + " " + string.Join (", ", kept));
		}

		internal static void Reset(){
			localUser = new LocalUser ();
			scores.Clear ();
			achievements.Clear ();
			shown.Clear ();
			GooglePlayGames.PlayGamesPlatform.activated = false;
		}
	}

	public class LocalUser {
		public bool authenticated;
		private Action answers;

		public void Authenticate(Action<bool> callback){
			bool success = GooglePlayGames.PlayGamesPlatform.activated;
			answers += () => {
				authenticated = success;
				callback (success);
			};
		}

		/// <summary>Called by Host at the start of each frame.</summary>
		internal void Answer(){
			Action now = answers;
			answers = null;
			if (now != null) {
				now ();
			}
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
