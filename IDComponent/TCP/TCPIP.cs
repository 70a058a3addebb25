using System;
using IDComponent.TCP;

namespace IDComponent
{
    /// <summary>The service's side of the local connection to the programs.</summary>
    public class TCPIP
    {
        private static readonly TCPIP instance = new TCPIP();
        public static TCPIP Instance { get { return instance; } }

        public event MessageReceivedEventHandler MessageReceived;
        public event EventHandler<MessageEventArgs> ServerMessageSent;

        public void Start() { throw new NotImplementedException(); }
        public void SendMessage(TCPMessage message) { throw new NotImplementedException(); }
        public void ProcessApplicationCommands(string profileName, TCPMessage message) { throw new NotImplementedException(); }
    }
}
