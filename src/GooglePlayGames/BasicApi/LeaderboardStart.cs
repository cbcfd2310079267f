namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A UI tag indicating where to place the score table when the game displays
    /// scores to the player.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// The score table should be centered on the player score.
        /// </summary>
        TopScores = 1,
        /// <summary>
        /// The score table should be centered on the currently authenticated
        /// player's score.
        /// </summary>
        PlayerCentered = 2,
    }
}
