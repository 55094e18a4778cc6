namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where data is read from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>Read from the cache if possible, otherwise from the network.</summary>
        ReadCacheOrNetwork = 0,

        /// <summary>Read from the network only.</summary>
        ReadNetworkOnly = 1,
    }

    /// <summary>
    /// Which players a leaderboard covers.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>All players.</summary>
        Public = 1,

        /// <summary>Players in the user's social circle.</summary>
        Social = 2,
    }

    /// <summary>
    /// Where a leaderboard listing starts.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>Start at the top scores.</summary>
        TopScores = 1,

        /// <summary>Start around the current player.</summary>
        PlayerCentered = 2,
    }

    /// <summary>
    /// Time span of a leaderboard.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>Daily scores.</summary>
        Daily = 1,

        /// <summary>Weekly scores.</summary>
        Weekly = 2,

        /// <summary>All-time scores.</summary>
        AllTime = 3,
    }
}
