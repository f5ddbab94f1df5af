namespace GooglePlayGames.BasicApi {

/// <summary>
/// <para>Where to read from when loading data.</para>
/// </summary>
    public enum DataSource
    {
/// <summary>
/// <para>Data should be read and cached from a combination of local and remote data, giving priority to local data when available</para>
/// </summary>
        ReadCacheOrNetwork,
/// <summary>
/// <para>Data should be read only from remote data</para>
/// </summary>
        ReadNetworkOnly
    }

}
