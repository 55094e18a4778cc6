namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface for discovery status listener.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary> Called when nearby endpoints have been discovered.</summary>
        /// <param name="discoveredEndpoint">Contains all relevant endpoint information.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary> Called when nearby endpoints have been lost.</summary>
        /// <param name="lostEndpointId">ID of the lost endpoint.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
