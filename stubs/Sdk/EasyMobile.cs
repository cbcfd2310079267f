// Stand-in for the EasyMobile game services (achievements, leaderboards) and native rating
// request. Kept in memory while the program runs; the "UI" calls log what is kept.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EasyMobile
{
	public static class GameServiceManager
	{
		private static bool initialized;
		private static readonly HashSet<string> achievements = new HashSet<string>();
		private static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		public static void Init()
		{
			// Sign-in succeeds at once and can't fail here, whereas the real service signs in
			// asynchronously and may be refused.
			initialized = true;
			Debug.Log("[GameServices] signed in");
		}

		public static bool IsInitialized() => initialized;

		internal static void Reset()
		{
			initialized = false;
			achievements.Clear();
			bestScores.Clear();
		}

		public static void UnlockAchievement(string name)
		{
			if (achievements.Add(name))
				Debug.Log("[GameServices] achievement unlocked: " + name);
		}

		public static void ReportScore(long score, string leaderboardName)
		{
			long best;
			if (!bestScores.TryGetValue(leaderboardName, out best) || score > best)
				bestScores[leaderboardName] = score;
			Debug.Log("[GameServices] score " + score + " reported to " + leaderboardName);
		}

		public static void ShowLeaderboardUI()
		{
			if (bestScores.Count == 0)
				Debug.Log("[GameServices] leaderboards: no scores yet");
			foreach (var entry in bestScores)
				Debug.Log("[GameServices] leaderboard " + entry.Key + ": best " + entry.Value);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("[GameServices] achievements unlocked: "
				+ (achievements.Count == 0 ? "none" : string.Join(", ", achievements.OrderBy(a => a))));
		}

		public static bool IsUnlocked(string name) => achievements.Contains(name);

		public static long BestScore(string leaderboard)
		{
			long best;
			return bestScores.TryGetValue(leaderboard, out best) ? best : 0;
		}
	}

	public static class MobileNativeRatingRequest
	{
		/// <summary>
		/// Always true here; EasyMobile itself can refuse, going by its own limits on rating
		/// requests.
		/// </summary>
		public static bool CanRequestRating() => true;

		public static void RequestRating() => Debug.Log("[Rating] the player was asked to rate the game");
	}
}
