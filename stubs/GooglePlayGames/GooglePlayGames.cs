// Plain stand-in for Google Play Games: the leaderboard screen prints the best score reported to that
// board through Social. The Play services types that src/Com/ names are empty.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static void Activate() { }

		public void ShowLeaderboardUI(string leaderboardId) =>
			Console.WriteLine($"(leaderboard {leaderboardId}: best {(Social.scores.TryGetValue(leaderboardId, out long best) ? best.ToString() : "none")})");
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class PendingResult<R> { }
	public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }
	public class Stats_LoadPlayerStatsResultObject { }
}
