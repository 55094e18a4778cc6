namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Reporting visibility, i.e. whether the events will be visible to the user.
    /// </summary>
    /// <remarks>
    /// In UI, which display the events that the user has recorded so far in a game.
    /// </remarks>
    public enum EventVisibility
    {
        /// <summary>Revealed event will display in the UI</summary>
        Revealed = 2,

        /// <summary>Reported event won't display in the UI</summary>
        Hidden = 1,
    }

    /// <summary>
    /// Interface for the client-side Event class.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Increments the event identified by the ID provided.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment by.</param>
        /// <remarks>
        /// This will make an attempt to adjust the event in the cache and push the changes to the server immediately whenever possible. If the device is offline,
        /// the event will be pushed to the server on the next sync. 
        /// </remarks>
        void IncrementEvent(string eventId, uint stepsToIncrement);

        /// <summary>
        /// Fetches a list of events pertaining to the currently signed-in user.
        /// </summary>
        /// <param name="source">Data Source</param>
        /// <param name="callback">Callback</param>
        void FetchAllEvents(
            DataSource source,
            System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetchs the event.
        /// </summary>
        /// <param name="source">Data Source.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">Callback.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
    }
}
