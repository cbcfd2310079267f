namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The public data available about the leaderboard.
        /// </summary>
        Public = 1,
        /// <summary>
        /// The social data available about the leaderboard.
        /// </summary>
        Social = 2
    }
}
