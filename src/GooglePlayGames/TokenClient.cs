/*
 * Defines how a signed-in player's identity and OAuth tokens are obtained, plus a
 * progress-reporting delegate. The email can be read directly or through a callback that also
 * receives a status code, and the access token is returned directly. The ID token arrives through
 * a callback for a given server client ID. SetRationale supplies the text shown when a scope is
 * requested again and returns nothing. The summaries below state which scope each call needs.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Signature for reporting a progress value against a string ID, with the outcome returned as a
    /// bool through the callback.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    /// <summary>
    /// TokenClient API is used by developers to get access tokens for a user.
    /// These access tokens can be used for Google Sign-In integrations and developers can
    /// make calls to Google APIs that require OAuth 2.0.
    /// </summary>
    /// <remarks>
    /// The player will not be asked for permission to access their immutable email address but it
    /// will be provided because it is expected that they will already have granted the email scope
    /// to the developer's app because Google Play Games account creation requires it.  If the user
    /// has multiple accounts log in one will be arbitrarily selected and one should persist the
    /// email address in order to not accidentally change accounts.  This is only an issue if the
    /// user has multiple accounts on the device and is becoming more uncommon as devices move to
    /// only allow one account.
    /// </remarks>
    internal interface TokenClient
    {
        /// <summary>
        ///  Gets the email address of the current user. This requires the Email scope.
        ///  If the email address is not available in the cache, the callback will be invoked
        ///  with CommonStatusCodes.DeveloperError.
        /// </summary>
        string GetEmail();

        /// <summary>
        /// Gets the email address of the current user. This requires the Email scope.
        /// If the email address is not available in the cache, the callback will be invoked
        /// with CommonStatusCodes.DeveloperError.
        /// </summary>
        /// <param name="callback">The function to be called when this call completes. First
        /// parameter is the status code and the second is the email address of the user.</param>
        void GetEmail(Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Gets the OAuth 2.0 access token for the account that is currently signed in.
        /// This will perform a network request if the token is close to expiration.
        /// This requires the Profile scope.
        /// </summary>
        /// <remarks>The second invocation will perform an expensive call therefore
        /// developers should cache these access tokens and only request them when
        /// it is required.</remarks>
        /// <returns>The OAuth 2.0 access token.</returns>
        string GetAccessToken();

        /// <summary>
        /// Gets the OAuth 2.0 ID token for the account that is currently signed in.  This requires
        /// the Profile scope.
        /// </summary>
        /// <param name="serverClientId">Server client identifier.</param>
        /// <param name="idTokenCallback">The callback to invoke when the token is available.</param>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        /// <summary>
        /// Sets a message to be displayed to the user if they ever get repeatedly asked for the 
        /// same scope and they hit the "Don't ask again" button.
        /// </summary>
        /// <param name="rationale">The user-facing rational for why the scope was needed.</param>
        void SetRationale(string rationale);

    }
}
