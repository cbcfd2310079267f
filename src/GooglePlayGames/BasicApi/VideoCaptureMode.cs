namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Describes the video capture mode for applications that support
    /// video capture.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown video capture.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Video will be captured and saved to a file.
        /// </summary>
        File,

        /// <summary>
        /// Video will be streamed to YouTube.
        /// </summary>
        Stream,
    }
}
