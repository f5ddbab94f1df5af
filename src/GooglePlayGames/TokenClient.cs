namespace GooglePlayGames {

/// <summary>
/// <para>Common interface for TokenClient</para>
/// </summary>
    internal interface TokenClient
    {

        string GetEmail();
        string GetAccessToken();
        /// <summary>
        /// serverClientId names the server the authorization code or ID token is issued for.
        /// </summary>
        string GetAuthorizationCode(string serverClientId);
        string GetIdToken(string serverClientId);
    }

}
