namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Represents the state of the milestone.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>
        /// The not started.
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// The not completed.
        /// </summary>
        NotCompleted = 2,

        /// <summary>
        /// The completed not claimed.
        /// </summary>
        CompletedNotClaimed = 3,

        /// <summary>
        /// The claimed.
        /// </summary>
        Claimed = 4,
    }

    /// <summary>
    /// Represents the status of the quest acceptance.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// Success.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Something was wrong with the request.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// Internal error on the server.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// Requestor is not authorized.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// Server timed out.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// Quest no longer available.
        /// </summary>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// Quest not started (can't claim it).
        /// </summary>
        QuestNotStarted = 6
    }

    /// <summary>
    /// Represents the result of a claim milestone request.
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>
        /// Success.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Something was wrong with the request.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// Internal error on the server.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// Requestor is not authorized.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// Timeout.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// Reward already claimed.
        /// </summary>
        MilestoneAlreadyClaimed = 5,

        /// <summary>
        /// General failure to claim the milestone (maybe can be retried).
        /// </summary>
        MilestoneClaimFailed = 6
    }
}
