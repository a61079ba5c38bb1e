namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where to get data from when loading achievements or leader boards.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Loaded from the local cache, or from the network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Load from the server.  Will fail if the network is not available.
        /// </summary>
        ReadNetworkOnly
    }
}
