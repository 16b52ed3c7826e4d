// Stand-in for R2API.Networking: registered message types sent through a writer and read back in one process.
using System;
using System.Collections.Generic;
using R2API.Networking.Interfaces;
using UnityEngine.Networking;

namespace R2API.Networking
{
    public enum NetworkDestination : byte
    {
        Server = 2
    }

    public static class NetworkingAPI
    {
        internal static readonly Dictionary<Type, Func<INetMessage>> messageTypes = new Dictionary<Type, Func<INetMessage>>();

        public static void RegisterMessageType<TMessage>() where TMessage : INetMessage, new()
        {
            messageTypes[typeof(TMessage)] = () => new TMessage();
        }
    }
}

namespace R2API.Networking.Interfaces
{
    public interface ISerializableObject
    {
        void Serialize(NetworkWriter writer);
        void Deserialize(NetworkReader reader);
    }

    public interface INetMessage : ISerializableObject
    {
        void OnReceived();
    }

    public static class NetMessageExtensions
    {
        // The server and the clients are this one process: the message is written, read back into a
        // new instance of its registered type, and received there once.
        public static void Send(this INetMessage message, NetworkDestination destination)
        {
            if (!NetworkingAPI.messageTypes.TryGetValue(message.GetType(), out Func<INetMessage> create))
            {
                throw new InvalidOperationException("Message type " + message.GetType().FullName + " is not registered.");
            }
            var writer = new NetworkWriter();
            message.Serialize(writer);
            INetMessage received = create();
            received.Deserialize(new NetworkReader(writer.ToArray()));
            received.OnReceived();
        }
    }
}
