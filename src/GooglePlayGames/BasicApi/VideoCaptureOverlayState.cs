namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The state of the video capture overlay for application that
    /// support video capture.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Don't known the state of the UI
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The capture overlay UI is visible
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Video capture has started
        /// </summary>
        Started,

        /// <summary>
        /// Video capture has stopped
        /// </summary>
        Stopped,

        /// <summary>
        /// The capture overlay was dismissed
        /// </summary>
        Dismissed,
    }
}
