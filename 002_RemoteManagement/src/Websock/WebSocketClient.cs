/*
 * Keeps one client machine connected to a remote-management server over a secure WebSocket and
 * turns the server's messages into events for the rest of the program. OpenWebSock builds the
 * connection from the channel parameters. Websocket_MessageReceived drops heartbeats and messages
 * meant for other groups or client types, answers request-style channel types through
 * JsonRequestReceived and SendMessage, and hands other data to ParseData or to the group-list
 * helpers. Websocket_Closed and RestartWebsock reconnect after a pause unless StopWebsock has set
 * the stop flag or the server closed with code 5000. GroupNames is shared state: GetGroupNames
 * fills it after a connection opens, update, rename and delete messages edit it on background
 * tasks, and the group filter reads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using WebSocket4Net;
using SuperSocket.ClientEngine;
using System.Net.Security;
using System.ComponentModel;
using Newtonsoft.Json.Linq;
using IDComponent.AppResource;
using IDComponent.Connect;
using IDComponent.Utility;
using System.IO;
using System.Net;
using RemoteManagement.RemoteManageUtil;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using RemoteManagement.Channels;
using System.Threading.Tasks;
using System.Web;
using System.Threading;
using System.Linq;

namespace RemoteManagement.Websock
{
    /// <summary>
    /// Works as a ChannelReadWrite channel; several members used below (APPPATH, EXEPATH, Username,
    /// UsernameforChannel, Profilename, serverToken, objUtil) come from that base class.
    /// </summary>
    internal class WebSocketClient : ChannelReadWrite
    {
        public string ServerIP { get; set; }
        public string PortNo { get; set; }
        public event WebManageWebsockHandler JsonRequestReceived;
        public event WebSockDataRecievedHandler DataReceived;
        public event ClientConnetionListChanged clientconnectionchanged;
        public event WebsockAdoptMachineDataReceived WebscokAdoptMachineReceived;
        public event websockpropagationDataReceived WebsockPropagationDataReceived;
        public event websockpolicypropagationDataReceived WebsockPolicyPropagationDataReceived;
        public event websockservertokenupdate UpdateWebsockServerToken;
        /// <summary>
        /// Holds the token object handed in through the channel parameters; it is exposed through
        /// SetServerToken, while the handshake reads serverToken from the base class.
        /// </summary>
        private ServerTime servertoken;
        /// <summary>
        /// The JsonRequestReceived handler returns a pair whose key is the channel type and whose
        /// value is the payload of the reply sent back to the server.
        /// </summary>
        public delegate KeyValuePair<ChannelType, object> WebManageWebsockHandler(object requestcontent, ChannelType channelType);
        public delegate void WebSockDataRecievedHandler(WebManageDataDetails webData);
        public delegate void ClientConnetionListChanged(string requestcontent, ChannelType channelType);
        public delegate void WebsockAdoptMachineDataReceived(string username, string profilename);
        public delegate void websockpolicypropagationDataReceived(string username, string profilename, object content);
        public delegate void websockpropagationDataReceived(string username, string profilename, ChannelType channelType);
        public delegate void websockservertokenupdate(string username, string profilename, UpdateServerTimeisCalledFrom updateServerTimeisCalledFrom);
        private string UserName;
        private WebSocket4Net.WebSocket websocket;
        private string computername = string.Empty;
        private string macid = string.Empty;
        private string profName;
        /// <summary>
        /// Declared here, but none of the methods shown reads or sets it.
        /// </summary>
        private System.Threading.Timer _timer;
        /// <summary>
        /// Set only by StopWebsock; once true, RestartWebsock stops reopening the connection.
        /// </summary>
        private bool stop;
        /// <summary>
        /// RestartWebsock takes this lock with TryEnter, so only one reconnect attempt runs at a
        /// time.
        /// </summary>
        private object RestartWebsockLock;
        /// <summary>
        /// Used only by CloseWebSock, so two concurrent closes cannot dispose the same socket
        /// twice.
        /// </summary>
        private object CloseWebsockLock;
        private string IBCOMMON = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;
        private string nickname = string.Empty;
        private string browserID = string.Empty;
        private string getGrpNameUrl = string.Empty;
        /// <summary>
        /// Time of the last group-name fetch; starting at default(DateTime) guarantees that the
        /// first successful open always triggers a fetch.
        /// </summary>
        private DateTime getGrpNameDt;
        /// <summary>
        /// Comma-split group names for this user, used by the incoming-message filter; the list
        /// starts empty, so until a fetch or an update message fills it, only messages with no
        /// group or with "all" get through.
        /// </summary>
        public List<string> GroupNames { get; set; }
        [System.ComponentModel.DefaultValueAttribute("false")]
        public bool IsConnected
        {
            // Reports true only while a socket exists and is in the Open state; Connecting,
            // Closing, Closed or a null socket all give false.
            get
            {
                if (websocket != null && websocket.State == WebSocketState.Open)
                {
                    return true;
                }
                return false;
            }
        }
        public RemoteManageUtil.ServerTime SetServerToken { get { return servertoken; } set { servertoken = value; } }

        /// <summary>
        /// Copies the channel parameters and resource strings into fields; it does not connect, so
        /// OpenWebSock must be called afterwards.
        /// </summary>
        public WebSocketClient(RemoteManageUtil.ChannelParams channelparams) : base(channelparams)
        {
            APPPATH = channelparams.AppPath;
            EXEPATH = channelparams.ExePath;
            RestartWebsockLock = new object();
            CloseWebsockLock = new object();
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            getGrpNameUrl = ResourceDictionary.Resources.GetResource("GetGrpName");
            UserName = channelparams.Username;
            UsernameforChannel = channelparams.UsernameforChannel;
            ServerIP = channelparams.ServerIP;
            PortNo = channelparams.PortNo;
            servertoken = channelparams.TokenServerTime;
            computername = channelparams.MachineName;
            macid = channelparams.SytemUUID;
            profName = channelparams.ProfileName;
            GroupNames = new List<string>();
            getGrpNameDt = default(DateTime);
        }

        /// <summary>
        /// IsOnlytoSend opens a connection that only transmits: it leaves out the "client" header
        /// and the MessageReceived and Opened handlers. Because Closed is still hooked, a send-only
        /// socket that closes is reopened by RestartWebsock as a full listening connection, since
        /// OpenWebSock is then called with its default.
        /// </summary>
        public void OpenWebSock(bool IsOnlytoSend = false)
        {
            try
            {
                // Path segments are base64 values: the channel user, then the login user only when
                // the two differ ignoring case, then machine id and profile joined by "_". For
                // example, UserName "Bob" and UsernameforChannel "bob" compare equal, so the
                // second segment is left out.
                String Url = "wss://" + ServerIP + ":" + PortNo + "/" + WebManageConstants.EVSNOTIFY_WS + WebManageConstants.EVSNOTIFY + Util.ConvertToBase64forWebsockURL(UsernameforChannel) + "/" + (UserName.ToLowerInvariant() != UsernameforChannel.ToLowerInvariant() ? Util.ConvertToBase64forWebsockURL(UserName) + "/" : string.Empty) + Util.ConvertToBase64forWebsockURL(macid + "_" + Profilename) + "/";
                // These pairs go into the WebSocket4Net constructor as custom handshake headers;
                // the server token is sent as "st".
                List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
                if (!IsOnlytoSend)
                {
                    pairs.Add(new KeyValuePair<string, string>("client", WebManageConstants.GID_WIN));
                }
                pairs.Add(new KeyValuePair<string, string>("cname", UserName));
                pairs.Add(new KeyValuePair<string, string>("aname", UsernameforChannel));
                pairs.Add(new KeyValuePair<string, string>("pname", Profilename));
                pairs.Add(new KeyValuePair<string, string>("mid", macid));
                pairs.Add(new KeyValuePair<string, string>("anameb64", Util.ConvertToBase64forWebsockURL(UsernameforChannel)));
                // Same case-insensitive comparison as in the URL, so the header and the path
                // segment always appear together.
                if (UserName.ToLowerInvariant() != UsernameforChannel.ToLowerInvariant())
                {
                    pairs.Add(new KeyValuePair<string, string>("cnameb64", Util.ConvertToBase64forWebsockURL(UserName)));
                }
                pairs.Add(new KeyValuePair<string, string>("st", serverToken.Token));
                // The added callback accepts a server certificate only when SslPolicyErrors is
                // None.
                System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
                // The handshake is limited to TLS 1.0, 1.1 and 1.2 through the SslProtocols flags.
                websocket = new WebSocket4Net.WebSocket(Url, string.Empty, null, pairs, null, "https://www.remote-origin.example", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                if (!IsOnlytoSend)
                {
                    websocket.MessageReceived += Websocket_MessageReceived;
                    websocket.Opened += Websocket_Opened;
                }
                websocket.Closed += Websocket_Closed;
                websocket.Error += Websocket_Error;
                // Automatic pings keep the connection alive; the interval starts at 3 and may be
                // widened later by a timeout message from the server.
                websocket.EnableAutoSendPing = true;
                websocket.AutoSendPingInterval = 3;
                websocket.Open();
                // The URL and token pass through Util.EncryptContent before they are written to
                // the trace log.
                RemoteLog.Write_Trace("websock url : " + Util.EncryptContent(Url + "  st=" + serverToken.Token) + ", version : " + websocket.Version);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in OpenWebSock " + ex.Message);
            }
        }
        private void Websocket_Opened(object sender, EventArgs e)
        {
            try
            {
                // Group names are fetched at most once per hour across reconnects. The timestamp
                // is set right after the task starts, not after it succeeds, so a failed fetch is
                // not retried until the hour has passed.
                if (((DateTime.Now) - getGrpNameDt).TotalHours > 1)
                {
                    Task.Factory.StartNew(GetGroupNames);
                    getGrpNameDt = DateTime.Now;
                }
                RemoteLog.Write_Trace("Connected to Websock");
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Websocket_Opened: " + ex.Message);
            }
        }
        /// <summary>
        /// To send Information to Server
        /// </summary>
        /// <param name="msg"></param>
        public void SendMessage(object msg, ChannelType ctype, string bid = null)
        {
            string output = string.Empty;
            try
            {
                output = RemoteUtil.ParseDataToWrite(msg, ctype, bid);
                websocket.Send(output);
                RemoteLog.Write_Trace("Websock Message sent, content : " + Util.EncryptContent(output));
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in SendMessage, " + ex.Message + ", content : " + output);
            }
        }

        /// <summary>
        /// Runs for each text frame. Empty or unparsable messages and heartbeats are ignored, then
        /// the group and client-type filters are applied, and only then is the channel type
        /// dispatched.
        /// </summary>
        private void Websocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                string message = e.Message;
                if (!string.IsNullOrEmpty(message))
                {
                    ReadChannelDetails channelObj = RemoteUtil.ParseReadData(message);
                    if (channelObj != null)
                    {
                        if (channelObj.channeltype == ChannelType.heartbeat)
                        {
                            return;
                        }
                        // A non-empty grp other than "all" (compared ignoring case) is a comma
                        // list. The message is kept when any entry exactly matches a name in
                        // GroupNames, case-sensitively and without trimming: grp "sales,hr" with
                        // GroupNames ["hr"] passes, but "sales, hr" does not.
                        if (!string.IsNullOrEmpty(channelObj.grp) && channelObj.grp.ToLowerInvariant() != "all")
                        {
                            //filter messages send to other user groups
                            string[] msggroups = channelObj.grp.Split(new char[] { ',' });
                            if (!msggroups.Any(item => GroupNames.Contains(item)))
                            {
                                return;
                            }
                        }
                        // Messages tagged for another client type are dropped; an empty type or
                        // "win" goes through.
                        if (!string.IsNullOrEmpty(channelObj.type) && channelObj.type != "win")
                        {
                            return;
                        }
                        // Any non-empty grp, "all" included, marks the data as propagated, which
                        // ParseData later reports through WebsockPropagationDataReceived.
                        bool isPropData = (!string.IsNullOrEmpty(channelObj.grp));
                        ChannelType channeltype = channelObj.channeltype;
                        object httpcallOutData = channelObj.content;
                        switch (channeltype)
                        {
                            // The server's timeout value sets the ping interval two below it, so
                            // that pings fall inside the timeout: 10 gives 8. Values below 3 leave
                            // the interval as it is. Convert.ToInt16 throws on values outside the
                            // short range, and the outer catch then logs it.
                            case ChannelType.timeout:
                                if (httpcallOutData != null)
                                {
                                    int val = Convert.ToInt16(httpcallOutData);
                                    if (val >= 3)
                                    {
                                        websocket.AutoSendPingInterval = val - 2;
                                    }
                                }
                                break;
                            // Connection-list changes are passed on as text with the channel type
                            // that caused them.
                            case ChannelType.list:
                            case ChannelType.connected:
                            case ChannelType.closed:
                                if (clientconnectionchanged != null)
                                {
                                    clientconnectionchanged(httpcallOutData.ToString(), channeltype);
                                }
                                break;
                            // Request-style types are answered synchronously. JsonRequestReceived
                            // has no null check here, so it needs a subscriber, and its result is
                            // sent back with the same bid so the server can match the reply.
                            case ChannelType.treeview:
                            case ChannelType.log:
                            case ChannelType.restore:
                            case ChannelType.getdefaultbkpset:
                            case ChannelType.getlocalbkpset:
                            case ChannelType.getarchivecleanup:
                            case ChannelType.getscheduler:
                            case ChannelType.getsettings:
                            case ChannelType.GET_CONFIG:
                            case ChannelType.getlog:
                            case ChannelType.info:
                            case ChannelType.logdetail:
                            case ChannelType.logdelete:
                            case ChannelType.errorreport:
                            case ChannelType.bkplocsize:
                            case ChannelType.setdrive:
                            case ChannelType.systime:
                            case ChannelType.getpath:
                            case ChannelType.setpath:
                            case ChannelType.restorestop:
                            case ChannelType.restoreset:
                                var result = JsonRequestReceived(httpcallOutData, channeltype);
                                SendMessage(result.Value, result.Key, channelObj.bid);
                                break;
                            // Adoption only raises the event with the login user and profile; the
                            // message content is not used.
                            case ChannelType.adoption:
                                RemoteLog.Write_Trace("Adoption request received.");
                                if (WebscokAdoptMachineReceived != null)
                                {
                                    WebscokAdoptMachineReceived(UserName, Profilename);
                                }
                                break;
                            // Group edits run on background tasks, each of which waits one second
                            // before changing GroupNames.
                            case ChannelType.update_groups:
                                RemoteLog.Write_Trace("Groupnames change request received.");
                                Task.Factory.StartNew(() => UpdateGroupNames(channelObj.content));
                                break;
                            case ChannelType.rename_group:
                                RemoteLog.Write_Trace("Groupnames rename request received.");
                                Task.Factory.StartNew(() => RenameGroupNames(channelObj.content));
                                break;
                            case ChannelType.delete_group:
                                RemoteLog.Write_Trace("Groupnames delete request received.");
                                Task.Factory.StartNew(() => DeleteGroupNames(channelObj.content));
                                break;
                            // A policy message raises two events in order: first with the policy
                            // content, then a propagation notice for ChannelType.all.
                            case ChannelType.policy:
                                if (WebsockPolicyPropagationDataReceived != null)
                                {
                                    WebsockPolicyPropagationDataReceived(UserName, Profilename, channelObj.content);
                                }
                                if (WebsockPropagationDataReceived != null)
                                {
                                    WebsockPropagationDataReceived(Username, Profilename, RemoteManageUtil.ChannelType.all);
                                }
                                break;
                            // All remaining types, including the backup-set types, go to ParseData
                            // along with the propagation flag.
                            default:
                                ParseData(httpcallOutData, channeltype, isPropData);
                                break;
                        }
                    }
                }
                // Logged after processing, and also for heartbeats? No: the early returns above
                // skip this line, so heartbeats and filtered messages are not logged.
                RemoteLog.Write_Trace("Websocket message received, content : " + e.Message);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Error in Websocket_MessageReceived : " + ex.Message + ", content : " + e.Message);
            }
        }

        /// <summary>
        /// Wraps the content in a WebManageDataDetails and raises DataReceived. When the content is
        /// null nothing happens. DataReceived is called without a null check, so it needs a
        /// subscriber; otherwise the exception is caught and logged.
        /// </summary>
        protected void ParseData(object httpcallOutData, ChannelType ctype, bool isPropData)
        {
            try
            {
                RemoteLog.Write_Trace("WebSockDataRecieved: " + Username + ":::" + Profilename + ":::" + httpcallOutData);
                string backupset = string.Empty;
                if (httpcallOutData != null)
                {
                    // Both backup-set variants are folded into ChannelType.backupset, and the set
                    // name goes into Data. For example, localbackupset with Profilename
                    // "Work%20PC" gives Data "LocalBackupSet_Work PC" after URL decoding.
                    if (ctype == ChannelType.defaultbackupset || ctype == ChannelType.localbackupset)
                    {
                        string bpkpsetParam = ctype == ChannelType.localbackupset ? "LocalBackupSet_" : "Default BackupSet_";
                        if (string.IsNullOrEmpty(bpkpsetParam))
                        {
                            return;
                        }
                        backupset = HttpUtility.UrlDecode(bpkpsetParam + Profilename);
                        ctype = ChannelType.backupset;
                    }
                    WebManageDataDetails webData = new WebManageDataDetails();
                    webData.Username = Username;
                    webData.ProfileName = Profilename;
                    webData.DataType = ctype;
                    webData.Data = backupset;
                    webData.content = httpcallOutData;
                    webData.IsPropData = isPropData;
                    DataReceived(webData);
                    // The propagation event carries the rewritten type, so backup-set variants are
                    // reported as backupset.
                    if (isPropData)
                    {
                        if (WebsockPropagationDataReceived != null)
                        {
                            WebsockPropagationDataReceived(Username, Profilename, ctype);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("WebSockClient Parsedata: " + ex.Message);
            }
        }

        /// <summary>
        /// Close, Dispose and clearing the field all happen under CloseWebsockLock. Closing raises
        /// the Closed handler, which goes on to RestartWebsock unless stop is already set.
        /// </summary>
        private void CloseWebSock()
        {
            try
            {
                lock (CloseWebsockLock)
                {
                    if (websocket != null)
                    {
                        websocket.Close();
                        websocket.Dispose();
                        websocket = null;
                        RemoteLog.Write_Trace("WebsockClosed for " + Username + "::" + Profilename);
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in CloseWebSock: " + ex.Message);
            }
        }

        private void IsMessageSent(bool obj)
        {
        }

        /// <summary>
        /// Only logs the error: it takes a Win32Exception from the exception itself or its inner
        /// exception and reports its ErrorCode, or 0 when there is none. Reconnecting is left to
        /// the Closed handler.
        /// </summary>
        private void Websocket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            try
            {
                Exception ex = e.Exception;
                int connectErrorCode = 0;
                System.ComponentModel.Win32Exception connectexp = null;
                connectexp = ex is System.ComponentModel.Win32Exception ? ex as System.ComponentModel.Win32Exception : ex.InnerException is System.ComponentModel.Win32Exception ? ex.InnerException as System.ComponentModel.Win32Exception : null;
                if ((ex is Win32Exception || ex.InnerException is Win32Exception) && connectexp != null)
                {
                    connectErrorCode = connectexp.ErrorCode;
                }
                RemoteLog.Write_Trace("Error occured in connection " + e.Exception.Message + "websocket error code : " + connectErrorCode);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Websocket_Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Decides whether to reconnect after a close. Close code 5000 turns the reconnect off. An
        /// authentication failure, matched by its reason text (trimmed and ignoring case) or by
        /// code 4009, waits two minutes on this thread and asks subscribers to refresh the server
        /// token before the reconnect.
        /// </summary>
        private void Websocket_Closed(object sender, EventArgs e)
        {
            bool restartWebsock = true;
            try
            {
                if (e is ClosedEventArgs)
                {
                    ClosedEventArgs closedEvent = e as ClosedEventArgs;
                    RemoteLog.Write_Trace("Websocket_Closed: " + closedEvent.Reason + " ::: " + closedEvent.Code);
                    if (closedEvent.Code == 5000)
                    {
                        restartWebsock = false;
                    }
                    // Closed events that are not ClosedEventArgs skip both checks and always lead
                    // to a reconnect.
                    if (closedEvent.Reason.ToLowerInvariant().Trim() == "user authentication failed" || closedEvent.Code == 4009)
                    {
                        RemoteLog.Write_Trace("Remote failed in websock. Waiting for 2 mins");
                        Thread.Sleep(120000);
                        if (UpdateWebsockServerToken != null)
                        {
                            UpdateWebsockServerToken(Username, Profilename, RemoteManageUtil.UpdateServerTimeisCalledFrom.DBWebsock);
                        }
                    }
                }
                else
                {
                    RemoteLog.Write_Trace("Websock Closed.");
                }
                if (restartWebsock)
                {
                    RestartWebsock();
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Error in closed: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses TryEnter so that overlapping close events do not queue up reconnects; a caller that
        /// finds the lock taken returns at once. Inside, it waits 10 seconds, gives up if another
        /// path already has a socket Connecting or Open, and otherwise unhooks every handler from
        /// the old socket before disposing it, so that its late events cannot start a second
        /// restart.
        /// </summary>
        private void RestartWebsock()
        {
            try
            {
                if (Monitor.TryEnter(RestartWebsockLock))
                {
                    if (!stop)
                    {
                        RemoteLog.Write_Trace("Retrying websock connection.");
                        Thread.Sleep(10000);
                        if (websocket != null)
                        {
                            if (websocket.State == WebSocketState.Connecting || websocket.State == WebSocketState.Open)
                            {
                                // The lock is released on this early return, because the Exit
                                // further down is not reached from here.
                                Monitor.Exit(RestartWebsockLock);
                                return;
                            }
                        }
                        try
                        {
                            if (websocket != null)
                            {
                                websocket.MessageReceived -= Websocket_MessageReceived;
                                websocket.Closed -= Websocket_Closed;
                                websocket.Error -= Websocket_Error;
                                websocket.Opened -= Websocket_Opened;
                                websocket.Dispose();
                                websocket = null;
                            }
                            // Reopens in full listening mode, since OpenWebSock is called without
                            // IsOnlytoSend.
                            OpenWebSock();
                        }
                        catch (Exception ex)
                        {
                            RemoteLog.Write_Trace("Error in Restarting websocket: " + ex.Message);
                        }
                    }
                    Monitor.Exit(RestartWebsockLock);
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("RestartWebsock: " + ex.Message);
            }
        }

        /// <summary>
        /// The stop flag is set before closing, so the Closed event raised by the close finds stop
        /// set in RestartWebsock and does not reconnect.
        /// </summary>
        public void StopWebsock()
        {
            try
            {
                stop = true;
                CloseWebSock();
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("StopWebsock: " + ex.Message);
            }
        }
        /// <summary>
        /// Runs on a background task after a connection opens. It reads the stored credential file
        /// for UserName, retrying once after 5 seconds, and decrypts it, giving up when the result
        /// is empty. The server is asked only when Username and UsernameforChannel differ ignoring
        /// case; otherwise GroupNames is left unchanged.
        /// </summary>
        private void GetGroupNames()
        {
            HttpConnect httpConnect = new HttpConnect(APPPATH, EXEPATH);
            string nickNameOutXml = string.Empty;
            string password = string.Empty;
            try
            {
                try
                {
                    // The file lives under APPPATH plus the IBCOMMON resource, in a folder named
                    // after the trimmed user name, and is read as UTF-16 (Encoding.Unicode).
                    password = File.ReadAllText(APPPATH + IBCOMMON + "\\" + UserName.Trim() + "\\" + UserName.Trim() + ".txt", Encoding.Unicode);
                }
                catch (Exception)
                {
                    Thread.Sleep(5000);
                    try
                    {
                        password = File.ReadAllText(APPPATH + IBCOMMON + "\\" + UserName.Trim() + "\\" + UserName.Trim() + ".txt", Encoding.Unicode);
                    }
                    catch (Exception exp)
                    {
                        RemoteLog.Write_Trace("GetServerToken read: " + exp.Message);
                    }
                }

                password = Util.DecryptPwd(password);
                if (string.IsNullOrEmpty(password))
                {
                    RemoteLog.Write_Trace("GetServerToken pwd is null");
                    return;
                }
                if (Username.ToLowerInvariant() != UsernameforChannel.ToLowerInvariant())
                {
                    string serverName = ResourceDictionary.Resources.GetResource("TomcatServerName");
                    byte[] vectorbytes = Encoding.UTF8.GetBytes(UserName);
                    byte[] b2 = Encoding.UTF8.GetBytes(password);
                    byte[] bytekey = Encoding.UTF8.GetBytes(WebManageConstants.AES_KEY);
                    byte[] aeskey = null;
                    // Posts uname, pwd and auth as form fields; pwd and auth are the password and
                    // user name, each AES-encrypted with the constant key and URL-encoded. The
                    // same aeskey reference is passed to both calls.
                    if (httpConnect.ExecutePost(serverName, getGrpNameUrl + "?", "uname=" + HttpUtility.UrlEncode(Username) + "&pwd=" + HttpUtility.UrlEncode(Util.AESEncrypt(b2, bytekey, ref aeskey)) + "&auth=" + HttpUtility.UrlEncode(Util.AESEncrypt(vectorbytes, bytekey, ref aeskey)), objUtil.GetProxyStatus(), "POST", ref nickNameOutXml, "application/x-www-form-urlencoded"))
                    {
                        if (!string.IsNullOrEmpty(nickNameOutXml))
                        {
                            JObject jsonResponse = JObject.Parse(nickNameOutXml);
                            // The response must be JSON with a "grps" string. A missing key makes
                            // this line throw, which the outer catch logs, and GroupNames is kept.
                            string grps = jsonResponse["grps"].ToObject<string>();
                            if (!string.IsNullOrEmpty(grps))
                            {
                                // A non-empty grps value replaces the whole list; for example
                                // "a,b" gives ["a","b"].
                                GroupNames = grps.Split(new char[] { ',' }).ToList();
                                RemoteLog.Write_Trace("Group Names: " + nickNameOutXml);
                            }
                            else
                            {
                                RemoteLog.Write_Trace("Grp output is empty.");
                            }
                        }
                    }
                    else
                    {
                        RemoteLog.Write_Trace("GetGroupNames failed for " + UserName);
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetGroupNames: " + ex.Message);
            }
        }

        /// <summary>
        /// Expects content to be a JObject whose values are strings; any other shape throws and is
        /// only logged. The one-second wait runs before the try block.
        /// </summary>
        private void UpdateGroupNames(object content)
        {
            Thread.Sleep(1000);
            try
            {
                Dictionary<string, string> grpContent = ((JObject)content).ToObject<Dictionary<string, string>>();
                if (grpContent != null && grpContent.Count > 0)
                {
                    if (grpContent.Keys.Contains("users"))
                    {
                        string[] users = grpContent["users"].Split(new char[] { ',' });
                        // The user match is exact and case-sensitive against the comma-split
                        // "users" list, and a missing "newGroups" key is treated the same as a
                        // user who is not listed.
                        if (users.Contains(UserName) && grpContent.Keys.Contains("newGroups"))
                        {
                            // Replaces the list with newGroups split on commas, without trimming,
                            // so the entries must match the group names in messages exactly.
                            GroupNames = grpContent["newGroups"].Split(new char[] { ',' }).ToList();
                            RemoteLog.Write_Trace("Group updated to " + string.Join(",", GroupNames));
                        }
                        else
                        {
                            RemoteLog.Write_Trace("Username not found for group updation.");
                        }
                    }
                }
                else
                {
                    RemoteLog.Write_Trace("UpdateGroupNames is empty.");
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("UpdateGroupNames: " + ex.Message);
            }
        }

        /// <summary>
        /// Renames one group in place: the old name is removed and the new one is added at the end
        /// of the list. Nothing changes unless the old name is present and "groupnewname" is given.
        /// </summary>
        private void RenameGroupNames(object content)
        {
            Thread.Sleep(1000);
            try
            {
                Dictionary<string, string> grpContent = ((JObject)content).ToObject<Dictionary<string, string>>();
                if (grpContent != null && grpContent.Count > 0)
                {
                    if (grpContent.Keys.Contains("groupname"))
                    {
                        if (GroupNames.Contains(grpContent["groupname"]) && grpContent.Keys.Contains("groupnewname"))
                        {
                            // List.Remove takes out only the first match, so if the old name
                            // appears more than once, a copy stays in the list.
                            GroupNames.Remove(grpContent["groupname"]);
                            GroupNames.Add(grpContent["groupnewname"]);
                            RemoteLog.Write_Trace("Group renamed from " + grpContent["groupname"] + " to " + grpContent["groupnewname"] + " :: " + string.Join(",", GroupNames));
                        }
                        else
                        {
                            RemoteLog.Write_Trace("Groupname not foud for rename :: " + grpContent["groupname"]);
                        }
                    }
                }
                else
                {
                    RemoteLog.Write_Trace("RenameGroupNames is empty.");
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("UpdateGroupNames: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the first entry equal to "deleted_group"; a name that is not present only
        /// produces a log line. Content that is missing the key or is empty leaves GroupNames as it
        /// was.
        /// </summary>
        private void DeleteGroupNames(object content)
        {
            Thread.Sleep(1000);
            try
            {
                Dictionary<string, string> grpContent = ((JObject)content).ToObject<Dictionary<string, string>>();
                if (grpContent != null && grpContent.Count > 0)
                {
                    if (grpContent.Keys.Contains("deleted_group"))
                    {
                        if (GroupNames.Contains(grpContent["deleted_group"]))
                        {
                            GroupNames.Remove(grpContent["deleted_group"]);
                            RemoteLog.Write_Trace(grpContent["deleted_group"] + " group is deleted. GroupNames: " + string.Join(",", GroupNames));
                        }
                        else
                        {
                            RemoteLog.Write_Trace("Groupname not foud for delete :: " + grpContent["deleted_group"]);
                        }
                    }
                }
                else
                {
                    RemoteLog.Write_Trace("DeleteGroupNames is empty.");
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("DeleteGroupNames: " + ex.Message);
            }
        }
    }
}
