/*
 * Declares the player-stats API shape: loadPlayerStats takes a GoogleApiClient and a flag and
 * returns a PendingResult typed by Stats_LoadPlayerStatsResultObject. Stats_LoadPlayerStatsResult
 * extends Result, so a loaded outcome exposes both its Status and its PlayerStats.
 */
using Com.Google.Android.Gms.Games.Stats;
using PendingResult=Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject>;
using GoogleApiClient=Com.Google.Android.Gms.Common.Api.GoogleApiClient;

namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

	public interface Stats
		{
			global::Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
		}
		public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result
        {
			PlayerStats getPlayerStats();
        }
}
