// Stand-in for Unity's Social API as its local platform answers it, in place of Game Center and
// Google Play Games: the local user signs in, and each leaderboard keeps the scores reported to it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class LocalUser {
		public bool authenticated;

		public void Authenticate (Action<bool> callback) {
			authenticated = true;
			callback (true);
		}
	}

	public static class Social {
		public static readonly LocalUser localUser = new LocalUser ();
		static readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>> ();

		public static void ReportScore (long score, string board, Action<bool> callback) {
			if (localUser.authenticated) {
				if (!boards.ContainsKey (board))
					boards[board] = new List<long> ();
				boards[board].Add (score);
			}
			callback (localUser.authenticated);
		}

		public static void ShowLeaderboardUI () {
			Debug.Log ("Leaderboards: " + string.Join ("; ", boards.Select (b => b.Key + ": " + string.Join (", ", b.Value.OrderByDescending (s => s)))));
		}
	}
}
