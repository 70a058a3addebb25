using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IDComponent.TCP;

namespace IDComponent
{
    /// <summary>
    /// The service's side of the local connection to the programs (tray, main window, context
    /// menu, advanced-backup screens). It listens on 127.0.0.1 at the TCPPort resource. A message
    /// a program sends is raised as MessageReceived and handed on to the other programs; every
    /// message the service sends or hands on goes to every program, or for a profile-specific
    /// message to the programs of that profile, and is raised as ServerMessageSent.
    /// </summary>
    public partial class TCPIP
    {
        private static readonly TCPIP instance = new TCPIP();
        public static TCPIP Instance { get { return instance; } }

        public event MessageReceivedEventHandler MessageReceived;
        public event EventHandler<MessageEventArgs> ServerMessageSent;

        private readonly List<MessageConnection> clients = new List<MessageConnection>();
        private TcpListener listener;

        /// <summary>Starts listening; a second call keeps the listener of the first.</summary>
        public void Start()
        {
            lock (clients)
            {
                if (listener != null)
                    return;
                listener = new TcpListener(IPAddress.Loopback, MessageConnection.Port);
                listener.Start();
            }
            new Thread(AcceptClients) { IsBackground = true }.Start();
        }

        public void SendMessage(TCPMessage message)
        {
            Send(message, null);
        }

        /// <summary>Hands an application command to the programs of the profile that runs it (the main window).</summary>
        public void ProcessApplicationCommands(string profileName, TCPMessage message)
        {
            message.ProfileName = profileName;
            message.IsProfileSpecific = true;
            SendMessage(message);
        }

        private void Send(TCPMessage message, MessageConnection sender)
        {
            List<MessageConnection> targets;
            lock (clients)
            {
                targets = clients.FindAll(client => client != sender &&
                    (!message.IsProfileSpecific || string.Equals(client.ProfileName, message.ProfileName, StringComparison.OrdinalIgnoreCase)));
            }
            foreach (MessageConnection client in targets)
            {
                if (!client.Send(message))
                    Drop(client);
            }
            ServerMessageSent?.Invoke(this, new MessageEventArgs { Message = message });
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    MessageConnection client = new MessageConnection(listener.AcceptTcpClient());
                    lock (clients)
                    {
                        clients.Add(client);
                    }
                    new Thread(() => ReadClient(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception ex)
            {
                TCPServer.WriteTrace("TCPIP stopped accepting: " + ex.Message);
            }
        }

        private void ReadClient(MessageConnection client)
        {
            TCPMessage message;
            while ((message = client.Receive()) != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(message.ProfileName))
                        client.ProfileName = message.ProfileName;
                    if (AnswerServiceRequest(client, message))
                        continue;
                    Send(message, client);
                    MessageReceived?.Invoke(this, message);
                }
                catch (Exception ex)
                {
                    TCPServer.WriteTrace("TCPIP: " + message.GetType().Name + " failed: " + ex.Message);
                }
            }
            Drop(client);
        }

        private void Drop(MessageConnection client)
        {
            lock (clients)
            {
                clients.Remove(client);
            }
            client.Close();
        }

        /// <summary>
        /// Answers the requests meant for the service itself: the tray's liveness check and the
        /// Hyper-V and SQL Server dump requests. False for every other message.
        /// </summary>
        private bool AnswerServiceRequest(MessageConnection client, TCPMessage message)
        {
            TCPCommand command = message as TCPCommand;
            if (command != null && command.Command == Commands.ServiceTester)
            {
                client.Send(new TCPCommand(Commands.WM_REMOVESERVERCALL, command.Contents));
                return true;
            }
            if (message is HyperVRestoreCommand)
            {
                client.Send(RunHyperVRestore(message.Contents));
                return true;
            }
            if (message is HyperVList)
            {
                client.Send(ListHyperVMachines());
                return true;
            }
            if (message is SQLParseDMP || message is SQLRestore)
            {
                client.Send(message is SQLRestore ? RestoreSQLDump((SQLRestore)message) : ParseSQLDump((SQLParseDMP)message));
                return true;
            }
            if (message is VMwareLoginCommand)
            {
                client.Send(LoginVMware((VMwareLoginCommand)message));
                return true;
            }
            return false;
        }

        /// <summary>Runs the restore helper the command line names and reports whether it ended with 0.</summary>
        private AdvanceBackupResponse RunHyperVRestore(string commandLine)
        {
            AdvanceBackupResponse response = new AdvanceBackupResponse { CommandType = AdvanceCommands.GetRestoreStatusCommand };
            try
            {
                using (Process helper = Process.Start(commandLine.Trim().Trim('"')))
                {
                    helper.WaitForExit();
                    response.IsSuccess = helper.ExitCode == 0;
                    if (!response.IsSuccess)
                        response.ErrorMessage = "The restore helper ended with code " + helper.ExitCode + ".";
                }
            }
            catch (Exception ex)
            {
                response.ErrorMessage = ex.Message;
            }
            return response;
        }
    }
}
