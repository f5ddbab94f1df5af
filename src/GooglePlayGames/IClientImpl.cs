/*
 * Platform client contract: builds the platform configuration and a token client, and fetches
 * player stats for a native API client handle, reporting a status code and stats to a callback.
 */
namespace GooglePlayGames {

/// <summary>
/// <para>Common interface for the platform clients.</para>
/// </summary>
    internal interface IClientImpl
    {

        global::GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
        global::GooglePlayGames.TokenClient CreateTokenClient();
        void GetPlayerStats(global::System.IntPtr apiClient, global::System.Action<global::GooglePlayGames.BasicApi.CommonStatusCodes, global::PlayGamesLocalUser.PlayerStats> callback);
    }

}
