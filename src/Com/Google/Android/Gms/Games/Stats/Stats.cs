namespace Com.Google.Android.Gms.Games.Stats {

/// <summary>
/// <para>The entry point to the Stats API.</para>
/// </summary>
public interface Stats
{
    /// <summary>
    /// Returns a pending result; forceReload set to true asks for fresh rather than cached stats.
    /// </summary>
    global::Com.Google.Android.Gms.Common.Api.PendingResult<global::Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
}
}
