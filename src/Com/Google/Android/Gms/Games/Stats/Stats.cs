/*
 * Declares the player-stats interfaces. Stats_LoadPlayerStatsResult extends Result with the loaded
 * PlayerStats. Stats.loadPlayerStats takes an API client and a bool and returns a pending result
 * typed on Stats_LoadPlayerStatsResultObject.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.Android;
using Com.Google.Android.Gms.Games.Stats;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();
    }

    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
