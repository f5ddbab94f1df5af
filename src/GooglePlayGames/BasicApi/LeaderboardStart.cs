namespace GooglePlayGames.BasicApi {

/// <summary>
/// <para>Specifies where in the leaderboard to start loading the scores.</para>
/// </summary>
    public enum LeaderboardStart
    {
/// <summary>
/// <para>Load the top scores.</para>
/// </summary>
        TopScores = 1,
/// <summary>
/// <para>Load the scores starting with the player's.</para>
/// </summary>
        PlayerCentered = 2
    }

}
