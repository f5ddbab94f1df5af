namespace GooglePlayGames.BasicApi {

/// <summary>
/// <para>Specifies the time span to load from a leaderboard.</para>
/// </summary>
    public enum LeaderboardTimeSpan
    {
/// <summary>
/// <para>Daily time span.</para>
/// </summary>
        Daily = 1,
/// <summary>
/// <para>Weekly time span.</para>
/// </summary>
        Weekly = 2,
/// <summary>
/// <para>All time time span.</para>
/// </summary>
        AllTime = 3
    }

}
