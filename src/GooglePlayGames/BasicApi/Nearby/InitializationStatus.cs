namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Enumeration used to characterize the Nearby connection's state.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// A bit of an uninformative value, but will be passed in on successful initialization.
        /// </summary>
        Success,

        /// <summary>
        /// Signifies that the Play Services library is out of date, and will need updating.
        /// </summary>
        VersionUpdateRequired,

        /// <summary>
        /// If this is encountered, it means that the native library failed to initialize its
        /// internal state. Often times this means that the Google Play store has cleared 
        /// data and cache, and it may be necessary to remove and attempt to re-install the game
        /// </summary>
        InternalError,
    }
}
