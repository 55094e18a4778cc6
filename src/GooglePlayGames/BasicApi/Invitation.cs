namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate to be called when an invitation is received while the game is running or
    /// while the game is in the background.
    /// </summary>
    /// <param name="invitation"> Invitation. </param>
    /// <param name="shouldAutoAccept"> Flag indicating if this is the result of auto-accept.</param>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate to be called when a turn-based match is received.
    /// </summary>
    /// <param name="match"> The match. </param>
    /// <param name="shouldAutoLaunch"> Flag indicating if the match should be launched right away.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
