namespace GooglePlayGames.BasicApi {

/// <summary>
/// <para>Specifies which collection of a leaderboard should be loaded.</para>
/// </summary>
    public enum LeaderboardCollection
    {
/// <summary>
/// <para>A public leaderboard.</para>
/// </summary>
        Public = 1,
/// <summary>
/// <para>A social leaderboard</para>
/// </summary>
        Social = 2
    }

}
