/*
 * Loads player stats for a client as a pending result, while the result interface exposes the
 * PlayerStats plus Result's status.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	using Com.Google.Android.Gms.Common.Api;
	using PlayerStats = Com.Google.Android.Gms.Games.Stats.PlayerStats;

	public interface Stats
	{
		PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}

	public interface Stats_LoadPlayerStatsResult : Result
	{
		PlayerStats getPlayerStats();
	}
}
