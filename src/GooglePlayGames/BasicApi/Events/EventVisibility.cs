namespace GooglePlayGames.BasicApi.Events {

/// <summary>
/// <para>The visibility of an event.</para>
/// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Values start at 1, so a default 0 matches neither member.
        /// </summary>
        Hidden = 1,
        Revealed = 2
    }

}
