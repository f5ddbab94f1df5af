namespace Com.Google.Android.Gms.Games.Stats {

/// <summary>
/// <para>Holds the result of a Stats.loadPlayerStats call.</para>
/// </summary>
public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result
{
    /// <summary>
    /// Player stats carried by this loaded result.
    /// </summary>
    global::Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
}
}
