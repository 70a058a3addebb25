/*
 * Tests the local TCP link between the service and its programs through the real singletons. The
 * constructor starts the service's connection thread by reflection and hooks this class's handlers
 * to TCPClientWrapper, whose messages are queued in received and whose stop events are logged in
 * order. Each test first completes the ServiceTester exchange. It then drives the service side
 * through OnStop, TCPIP.Instance.SendMessage or a raw TcpClient, and takes what arrives with
 * NextCommand. Dispose unhooks the handlers because TCPClientWrapper.Instance outlives each test
 * object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.TCP;
using Xunit;

namespace Tests.TCP
{
    /// <summary>
    /// The local connection as the service joins it: the listener its start-up thread opens, the
    /// commands OnStop and the schedule loop send, and the messages a program hands to the
    /// service, read by a program through TCPClientWrapper.
    /// </summary>
    public class TCPTests : IDisposable
    {
        /// <summary>
        /// Found by assembly-qualified name, so the service assembly must load beside the tests.
        /// </summary>
        private static readonly Type launcher = Type.GetType("BrimeRel.IDBgLauncher, BrimeRel");
        /// <summary>
        /// Filled from the wrapper's receive event, which may fire on another thread; tests take
        /// from it with a timeout.
        /// </summary>
        private readonly BlockingCollection<TCPMessage> received = new BlockingCollection<TCPMessage>();
        /// <summary>
        /// Records ServerStopped and CloseApp in the order the wrapper raises them.
        /// </summary>
        private readonly List<string> events = new List<string>();

        public TCPTests()
        {
            ResourceDictionary.Resources.LoadResources(1);
            // The thread OnStart starts for the connection.
            launcher.GetMethod("CreateClient", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Service, null);
            TCPClientWrapper.Instance.MessageReceived += Received;
            TCPClientWrapper.Instance.ServerStopped += Stopped;
            TCPClientWrapper.Instance.CloseApp += Closed;
        }

        public void Dispose()
        {
            TCPClientWrapper.Instance.MessageReceived -= Received;
            TCPClientWrapper.Instance.ServerStopped -= Stopped;
            TCPClientWrapper.Instance.CloseApp -= Closed;
        }

        /// <summary>
        /// The launcher's singleton, read through its public static Instance property.
        /// </summary>
        private static object Service
        {
            get { return launcher.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null); }
        }

        private void Received(object sender, TCPMessage message) { received.Add(message); }
        private void Stopped(object sender, EventArgs e) { events.Add("ServerStopped"); }
        private void Closed(object sender, EventArgs e) { events.Add("CloseApp"); }

        /// <summary>
        /// Waits up to five seconds and fails with a message if nothing arrives; a message that is
        /// not a TCPCommand fails the type check.
        /// </summary>
        private TCPCommand NextCommand()
        {
            TCPMessage message;
            Assert.True(received.TryTake(out message, 5000), "no message arrived");
            return Assert.IsAssignableFrom<TCPCommand>(message);
        }

        /// <summary>The service answers the liveness check, so the program is known to it from here on.</summary>
        private void ServiceAnswers()
        {
            // The time text comes back unchanged as the contents of WM_REMOVESERVERCALL.
            TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.ServiceTester, "12:00:01"));
            TCPCommand answer = NextCommand();
            Assert.Equal(Commands.WM_REMOVESERVERCALL, answer.Command);
            Assert.Equal("12:00:01", answer.Contents);
        }

        [Fact]
        public void StartUpListensAndOnStopTellsTheProgramsTheServiceStopped()
        {
            ServiceAnswers();

            launcher.GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Service, null);

            // OnStop sends E_CONTROLCONNECTION "Stopped" and then E_DISCONNECT "MainAppMin", and
            // the wrapper raises ServerStopped before CloseApp.
            TCPCommand first = NextCommand(), second = NextCommand();
            Assert.Equal(new object[] { Commands.E_CONTROLCONNECTION, "Stopped" }, new object[] { first.Command, first.Contents });
            Assert.Equal(new object[] { Commands.E_DISCONNECT, "MainAppMin" }, new object[] { second.Command, second.Contents });
            Assert.Equal(new[] { "ServerStopped", "CloseApp" }, events);
        }

        [Fact]
        public void NetworkChangeReachesEveryProgramWhileProfileMessagesReachOnlyTheirProfile()
        {
            ServiceAnswers();

            // As RestoreProcess sends it, for another profile than this program's.
            TCPIP.Instance.SendMessage(new RemoteManageRestoreCommand("bob", "otherprofile", true, "restorecmd") { ProfileName = "otherprofile", IsProfileSpecific = true });
            // As the schedule loop sends it for EventID 3.
            TCPIP.Instance.SendMessage(new TCPCommand(Commands.E_NETWORKCHANGE, "1") { IsProfileSpecific = false });

            // The restore command for another profile must not arrive, so the first command taken
            // is the network change sent after it.
            TCPCommand change = NextCommand();
            Assert.Equal(Commands.E_NETWORKCHANGE, change.Command);
            Assert.Equal("1", change.Contents);
        }

        [Fact]
        public void AProgramsMessageReachesTheServiceAndTheOtherProgramsWhateverTheReadsCarry()
        {
            ServiceAnswers();
            var atService = new BlockingCollection<TCPMessage>();
            var sentOn = new BlockingCollection<TCPMessage>();
            // atService gets what the service parses and sentOn what it passes on to other
            // programs; both handlers are removed in finally because TCPIP.Instance is shared with
            // later tests.
            MessageReceivedEventHandler onReceived = (sender, message) => atService.Add(message);
            EventHandler<MessageEventArgs> onSent = (sender, e) => sentOn.Add(e.Message);
            TCPIP.Instance.MessageReceived += onReceived;
            TCPIP.Instance.ServerMessageSent += onSent;
            try
            {
                using (TcpClient mainWindow = new TcpClient())
                {
                    // Connects as another program would, on the port named by the TCPPort
                    // resource.
                    mainWindow.Connect(IPAddress.Loopback, int.Parse(ResourceDictionary.Resources.GetResource("TCPPort")));
                    // An unknown class, then a progress message whose text holds a line break,
                    // split across two writes.
                    byte[] bytes = Encoding.UTF8.GetBytes("{\"Class\":\"NoSuchMessage\"}\n" +
                        "{\"Class\":\"ProgressResponse\",\"ProfileName\":\"desk\",\"Contents\":\"1::<item\\nusername=\\\"alice\\\"/>\",\"OpType\":1,\"JObjectContent\":{\"desc\":\"MSG_PREP_FILE_LIST\"}}\n");
                    // The first 40 bytes hold the whole unknown message and the start of the
                    // progress message, so the reader must keep the partial text until the rest
                    // arrives after the pause.
                    mainWindow.GetStream().Write(bytes, 0, 40);
                    mainWindow.GetStream().Flush();
                    System.Threading.Thread.Sleep(200);
                    mainWindow.GetStream().Write(bytes, 40, bytes.Length - 40);

                    TCPMessage message;
                    // The unknown class is skipped and the progress message arrives whole; its
                    // JSON line-break escape is decoded to a real line break in Contents, and
                    // OpType 1 reads as SCHEDULED_BACKUP.
                    Assert.True(atService.TryTake(out message, 5000));
                    ProgressResponse progress = Assert.IsType<ProgressResponse>(message);
                    Assert.Equal(new object[] { MessageType.PROGRESS_RESPONSE, OpType.SCHEDULED_BACKUP, "desk", "1::<item\nusername=\"alice\"/>", "MSG_PREP_FILE_LIST" },
                        new object[] { progress.Type, progress.OpType, progress.ProfileName, progress.Contents, progress.JObjectContent["desc"] });
                    // The service passes on the very instance it parsed.
                    Assert.True(sentOn.TryTake(out message, 5000));
                    Assert.Same(progress, message);
                    // This test's own client, standing for another program, receives a copy with
                    // the same contents.
                    Assert.True(received.TryTake(out message, 5000));
                    Assert.Equal(progress.Contents, Assert.IsType<ProgressResponse>(message).Contents);
                }
            }
            finally
            {
                TCPIP.Instance.MessageReceived -= onReceived;
                TCPIP.Instance.ServerMessageSent -= onSent;
            }
        }
    }
}
