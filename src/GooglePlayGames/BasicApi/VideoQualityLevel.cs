namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Describes the quality level of video capture for
    /// applications that support video capture.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown quality level
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Standard definition.
        /// </summary>
        SD,

        /// <summary>
        /// High definition.
        /// </summary>
        HD,

        /// <summary>
        /// Extra high definition.
        /// </summary>
        XHD,

        /// <summary>
        /// Full HD
        /// </summary>
        FullHD,
    }
}
