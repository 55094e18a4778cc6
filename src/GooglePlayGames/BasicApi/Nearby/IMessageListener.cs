namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface for message listener.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>Called when a message is received from a remote endpoint.</summary>
        void OnMessageReceived(
            string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint is disconnected.
        /// No additional messages will be received.
        /// </summary>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
