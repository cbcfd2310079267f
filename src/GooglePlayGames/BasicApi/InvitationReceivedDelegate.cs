using System;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate to be called when an invitation is received (see documentation on
    /// <see cref="GooglePlayGames.ConfigurationBuilder.WithInvitationDelegate" />)).
    /// </summary>
    /// <param name="invitation">Invitation.</param>
    /// <param name="shouldAutoAccept">If set to <c>true</c> should auto-accept.</param>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
            bool shouldAutoAccept);
}
