using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IDComponent.Utility;

namespace IDComponent.TCP
{
    /// <summary>
    /// A program's side of the local connection to the service. Once taken, the instance keeps
    /// connecting to the service by itself (every two seconds while there is no connection) until
    /// StopListening; SendMessage connects at once when needed. A handler added to clientConnected
    /// while connected is called at once. The service's E_CONTROLCONNECTION "Stopped" is raised as
    /// ServerStopped and its E_DISCONNECT as CloseApp, besides MessageReceived.
    /// </summary>
    public class TCPClientWrapper
    {
        private const int RetryMilliseconds = 2000;

        private static readonly TCPClientWrapper instance = new TCPClientWrapper();
        private readonly object sync = new object();
        private MessageConnection connection;
        private EventHandler<EventArgs> connectedHandlers;
        private volatile int listenGeneration;
        private bool listening;

        public static TCPClientWrapper Instance
        {
            get
            {
                instance.Listen();
                return instance;
            }
        }

        public event EventHandler<EventArgs> clientConnected
        {
            add
            {
                bool connected;
                lock (sync)
                {
                    connectedHandlers += value;
                    connected = connection != null;
                }
                if (connected)
                    value(this, EventArgs.Empty);
            }
            remove
            {
                lock (sync)
                {
                    connectedHandlers -= value;
                }
            }
        }

        public event EventHandler<EventArgs> clientDisconnected;
        public event EventHandler<EventArgs> ServerStopped;
        public event EventHandler<EventArgs> CloseApp;
        public event MessageReceivedEventHandler MessageReceived;

        /// <summary>Sends a message to the service; a message that names no profile goes as the current profile's.</summary>
        public void SendMessage(TCPMessage message)
        {
            if (string.IsNullOrEmpty(message.ProfileName))
                message.ProfileName = Util.GetCurrentProfilename();
            if (!Connect().Send(message))
                throw new SocketException((int)SocketError.NotConnected);
        }

        /// <summary>Closes the connection and stops connecting until the instance is taken again.</summary>
        public void StopListening()
        {
            lock (sync)
            {
                listening = false;
                listenGeneration++;
                if (connection != null)
                    connection.Close();
                connection = null;
            }
        }

        private void Listen()
        {
            lock (sync)
            {
                if (listening)
                    return;
                listening = true;
                int generation = ++listenGeneration;
                new Thread(() => KeepConnected(generation)) { IsBackground = true }.Start();
            }
        }

        private void KeepConnected(int generation)
        {
            while (generation == listenGeneration)
            {
                try
                {
                    Connect();
                }
                catch (Exception)
                {
                }
                Thread.Sleep(RetryMilliseconds);
            }
        }

        /// <summary>The open connection, made now if there is none; throws when the service doesn't answer.</summary>
        private MessageConnection Connect()
        {
            MessageConnection opened;
            EventHandler<EventArgs> handlers;
            lock (sync)
            {
                if (connection != null)
                    return connection;
                TcpClient client = new TcpClient();
                client.Connect(IPAddress.Loopback, MessageConnection.Port);
                opened = connection = new MessageConnection(client);
                handlers = connectedHandlers;
            }
            new Thread(() => ReadMessages(opened)) { IsBackground = true }.Start();
            handlers?.Invoke(this, EventArgs.Empty);
            return opened;
        }

        private void ReadMessages(MessageConnection opened)
        {
            TCPMessage message;
            while ((message = opened.Receive()) != null)
            {
                try
                {
                    TCPCommand command = message as TCPCommand;
                    if (command != null && command.Command == Commands.E_CONTROLCONNECTION && command.Contents == "Stopped")
                        ServerStopped?.Invoke(this, EventArgs.Empty);
                    else if (command != null && command.Command == Commands.E_DISCONNECT)
                        CloseApp?.Invoke(this, EventArgs.Empty);
                    MessageReceived?.Invoke(this, message);
                }
                catch (Exception ex)
                {
                    TCPServer.WriteTrace("TCPClientWrapper: " + message.GetType().Name + " failed: " + ex.Message);
                }
            }
            lock (sync)
            {
                if (connection == opened)
                    connection = null;
            }
            opened.Close();
            clientDisconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
