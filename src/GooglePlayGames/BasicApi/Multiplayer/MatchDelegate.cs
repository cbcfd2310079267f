using System;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate for a match. The delegate receives a turn-based match or null if the user canceled.
    /// </summary>
    /// <param name="match">Match, or null if the user canceled.</param>
    /// <param name="shouldAutoLaunch">If set to <c>true</c> should auto-launch.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
