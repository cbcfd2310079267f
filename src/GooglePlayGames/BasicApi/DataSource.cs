namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// The data source for Google API method invocations that return data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// The source is a local copy of the data retrieved from the server. The contents
        /// of the cache may reflect data that is a recent as the last time the server was
        /// contacted. If a cached copy is not available, the source revert to ::NetworkOnly.
        /// </summary>
        ReadCacheOrNetwork,
        /// <summary>
        /// The source is the value on the server. Failure to contact the server will cause the API
        /// method invocation to also fail.
        /// </summary>
        ReadNetworkOnly
    }
}
