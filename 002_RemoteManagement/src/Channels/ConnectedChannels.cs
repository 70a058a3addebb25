/*
 * Connects one user profile on this machine to a remote-management server, in one of two modes
 * picked by channelParam.IsWebSock. In websocket mode it keeps a WebSocketClient and writes and
 * reads records through DBReadWrite. In polling mode a monitor thread polls a browser channel over
 * HTTP; each browser ID it adds to or removes from connectedbrowserlist creates or stops a set of
 * three polling channels. Data from the socket, the channels and the status checks leaves through
 * this class's events, and SendData and UpdatePersistentStorage push data back out. The token in
 * channelParam.TokenServerTime, the process-wide RemoteUtil.RunOldAPI flag and four timers are
 * shared by all of these paths, and StopAllChannels(true) ends the threads and timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using IDComponent.Connect;
using IDComponent.Utility;
using RemoteManagement.RemoteManageUtil;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Timers;
using UserControls;
using RemoteManagement.Websock;
using IDComponent;

namespace RemoteManagement.Channels
{
    /// <summary>
    /// One instance serves one username/profile pair. The constructor starts background work at
    /// once, so handlers for the events below should be attached soon after construction. Handlers
    /// attached later can miss the first registration and the first polled data.
    /// </summary>
    public class ConnectedChannels
    {
        #region - Events
        // Event to send datas to the request channel
        public delegate void WebManageDataReceived(RemoteManagement.RemoteManageUtil.WebManageDataDetails datadetails);
        /// <summary>
        /// Receives every WebManageDataDetails this class passes on: websocket data, data from the
        /// per-browser channels, start/stop status from the account checks, and adoption notices.
        /// </summary>
        public event WebManageDataReceived DataReceived;

        // Event to send websock request to Websock channel
        public delegate string WebManageWebsockHandler(RemoteManagement.RemoteManageUtil.WebsockRequest requestcontent);
        /// <summary>
        /// The handler's string result is returned to the polling WebsockChannel that raised the
        /// request. In websocket mode this class never raises the event through
        /// Websock_RequestReceived.
        /// </summary>
        public event WebManageWebsockHandler WebsockRequestReceived;

        //Event to send line colletion details to the Websock channel
        public delegate void BrowserCollectionChangedHandler(string username, string usernameforchannel, string serveripport, ServerTime token, bool IsBrowserCleared);
        /// <summary>
        /// Raised with IsBrowserCleared false when machine channels start for a browser. It is
        /// raised with true when they stop, when the polling-mode channels are torn down, or when
        /// the browser list is cleared.
        /// </summary>
        public event BrowserCollectionChangedHandler BrowserCollectionChanged;

        /// <summary>
        /// The handler returns the payload to store for each ChannelType. UpdatePersistentStorage
        /// writes those payloads to the server, and if no handler is attached it writes nothing.
        /// </summary>
        public delegate Dictionary<RemoteManageUtil.ChannelType, ServerWriteResponse> ServerUpdateHandler(string username, string profilename, bool forceupdate, bool IsWebsock, RemoteManageUtil.ChannelType channelType = RemoteManageUtil.ChannelType.all);
        public event ServerUpdateHandler UpdateServerRequest;

        // Event to send adoption request to the ElmeRa app
        public delegate void AdoptMachineDataReceived(string username, string profilename);
        /// <summary>
        /// Raised after the adoption DataReceived notice, for both the websocket and the polled
        /// adoption paths.
        /// </summary>
        public event AdoptMachineDataReceived AdoptMachineReceived;

        // Event to send webmanage data like evsargs, evsbackupset & evslicense to processmachinefailover channel
        public delegate KeyValuePair<RemoteManageUtil.ChannelType, object> WebManageWebsocketHandler(RemoteManagement.RemoteManageUtil.WebsockRequest requestcontent);
        /// <summary>
        /// Carries JSON requests from the WebSocketClient. The KeyValuePair the handler returns
        /// goes back to the client as its reply.
        /// </summary>
        public event WebManageWebsocketHandler WebsocketJsonRequestReceived;

        // Event to send webmanage data like evsargs, evsbackupset & evslicense to machine propagation channel
        public delegate void websockpolicypropagationDataReceived(string username, string profilename, object content);
        /// <summary>
        /// Forwards policy propagation content from the socket unchanged, together with the
        /// username and profile that the socket reports.
        /// </summary>
        public event websockpolicypropagationDataReceived WebsockPolicyPropagationDataReceived;

        #endregion

        #region - Members
        /// <summary>
        /// Static, so UpdatePersistentStorage calls from every instance in the process run one at a
        /// time, not only calls from this profile.
        /// </summary>
        static object persistentlock = new object();
        /// <summary>
        /// Runs MonitorConnectedBrowsers; it is only created in polling mode.
        /// </summary>
        Thread browserWatch;
        string username = string.Empty;
        string machinename = string.Empty;
        string APPPATH = string.Empty, EXEPATH = string.Empty;
        string profilename = string.Empty, PortNo = string.Empty, UUID = string.Empty, ServerIP = string.Empty;
        string UsernameforChannel = string.Empty;
        /// <summary>
        /// Holds the browser IDs currently seen as alive. Its ItemAdded, ItemRemoved,
        /// ItemRangeRemoved and ItemsCleared events create or stop the per-browser channels, so the
        /// list must only change through its own methods.
        /// </summary>
        ExtendedList<string> connectedbrowserlist;
        /// <summary>
        /// Maps a browser ID to its ProgressChannel, RequestReceiverChannel and WebsockChannel.
        /// Only polling mode fills it.
        /// </summary>
        Dictionary<string, List<ChannelReadWrite>> browserchannellist;
        /// <summary>
        /// Delay in milliseconds between monitor polls. The set handlers lower it to 5000 while a
        /// fresh browser entry is seen and reset it to 10000 when no browser is active.
        /// </summary>
        int BrowserThreadSleep = 10000;
        /// <summary>
        /// When false, the monitor loop idles, Register returns true without sending anything, and
        /// the browser-list parsers return early.
        /// </summary>
        bool isRemoteManageEnabled = true;
        HttpConnect httpcall;
        Util objUtil;
        /// <summary>
        /// Set only by StopAllChannels(true). It ends the monitor loop and the registration retry
        /// loop, and neither can be restarted on this instance afterwards.
        /// </summary>
        bool stop;
        string APPID = string.Empty;
        string ELMERAIDRIVE = string.Empty, IBCOMMON = string.Empty, IBWINIDRIVEINI = string.Empty;
        string IBWINSERVERINI = string.Empty;
        private System.Timers.Timer timer_MachineActive;
        private System.Timers.Timer timer_BkpStatus;
        private System.Timers.Timer timer_serverupdate;
        private System.Timers.Timer timer_websock_alert_update;
        RemoteManageUtil.ServerTime servertime;
        string Backupstatus;
        RemoteManageUtil.ChannelParams channelParam;
        /// <summary>
        /// Taken with Monitor.TryEnter, so a second StartWebsockChannel call made while one is
        /// running logs and returns instead of waiting or opening a second socket.
        /// </summary>
        object lockwebsockcall = new object();
        /// <summary>
        /// Serialises token refreshes requested at once by the socket client and by DBReadWrite.
        /// </summary>
        object lockupdateservertoken = new object();
        /// <summary>
        /// Current socket client. It is null until StartWebsockChannel runs and null again after
        /// StopAllChannels.
        /// </summary>
        WebSocketClient wsClient;
        /// <summary>
        /// Number of browser connections with gid "gid_web" reported by the socket. It is never
        /// decremented below zero.
        /// </summary>
        int IsBrowserConnectedinWebsock = 0;
        /// <summary>
        /// Time of the last token refresh. Its default value lies far in the past, so the first
        /// refresh request always passes the 10-minute check.
        /// </summary>
        DateTime UpdateServerTokenTime;
        /// <summary>
        /// Identity (cname, aname, pname, mid) sent with every DBReadWrite request made for this
        /// machine and profile. It is built once in the constructor, so later changes to the
        /// profile fields do not reach it.
        /// </summary>
        ContentDetails contentDetails;
        /// <summary>
        /// Last alert payload pushed. An identical payload on a later tick is not sent again.
        /// </summary>
        string sPrevAlert = string.Empty;
        #endregion

        
        #region - Constructor
        /// <summary>
        /// Copies the connection parameters, reads resource strings, wires the browser-list events
        /// and creates the timers. The backup-status, machine-active and alert timers start
        /// disabled. The hourly server-update timer starts at once, and the alert timer is started
        /// only when the socket opens.
        /// </summary>
        public ConnectedChannels(RemoteManageUtil.ChannelParams channelparams, bool isRMEnabled = true)
        {
            APPPATH = channelparams.AppPath;
            EXEPATH = channelparams.ExePath;
            username = channelparams.Username;
            profilename = channelparams.ProfileName;

            // These resource values form the path of the user profile INI. GetAdoptedMachineList
            // reads DeviceId from that file and ReadPropagationChannel writes UpdatePersistant to
            // it.
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            // APPID picks the request variant in several places: the registration payload, the
            // browser channel suffix and target, and whether log keys include the profile name.
            APPID = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Id");

            channelParam = channelparams;
            ServerIP = channelParam.ServerIP;
            machinename = channelparams.MachineName;
            UsernameforChannel = channelParam.UsernameforChannel;
            isRemoteManageEnabled = isRMEnabled;

            // The handlers attached here keep browserchannellist in step with this list.
            connectedbrowserlist = new ExtendedList<string>();
            connectedbrowserlist.ItemAdded += connectedbrowserlist_ItemAdded;
            connectedbrowserlist.ItemRemoved += connectedbrowserlist_ItemRemoved;
            connectedbrowserlist.ItemsCleared += connectedbrowserlist_ItemsCleared;
            connectedbrowserlist.ItemRangeRemoved += connectedbrowserlist_ItemRangeRemoved;

            browserchannellist = new Dictionary<string, List<ChannelReadWrite>>();
            objUtil = new Util(APPPATH, string.Empty);
            httpcall = new HttpConnect(APPPATH, EXEPATH);
            UUID = channelparams.SytemUUID;
            PortNo = channelparams.PortNo;

            // The system UUID from the parameters goes in as mid, so DB records are keyed by this
            // machine and profile.
            contentDetails = new ContentDetails()
            {
                cname = username,
                aname = UsernameforChannel,
                pname = profilename,
                mid = UUID
            };

            // Registration runs on its own thread because RegisterMachineDetails can retry every
            // 10 minutes until it succeeds. With OnlyRegister false it also opens the websocket
            // once registration succeeds.
            new Thread(() => { RegisterMachineDetails(false); }).Start();
            // Starts the polling monitor; in websocket mode this call returns without starting
            // anything.
            startMonitorThread();

            //timer for machine active status
            timer_MachineActive = new System.Timers.Timer();
            // The machine-active timer fires every 26 seconds. It is switched on only by
            // startMachineChannels when a browser shows up, and off by stoptMachineChannels.
            timer_MachineActive.Interval = 26 * 1000;
            timer_MachineActive.Enabled = false;
            timer_MachineActive.Elapsed += new ElapsedEventHandler(timer_MachineActive_Elapsed);

            //timer for backup status
            timer_BkpStatus = new System.Timers.Timer();
            timer_BkpStatus.Interval = 30 * 1000;
            timer_BkpStatus.Elapsed += new System.Timers.ElapsedEventHandler(timer_BkpStatus_Elapsed);
            timer_BkpStatus.Enabled = false;

            // Websock - update test to elp syncronize
            timer_serverupdate = new System.Timers.Timer();
            // 1000 * 60 * 60 = 3,600,000 ms, so the server-update timer triggers a non-forced
            // UpdatePersistentStorage every hour. The timer keeps running until
            // StopAllChannels(true) disposes it.
            timer_serverupdate.Interval = 1000 * 60 * 60;
            timer_serverupdate.Start();
            timer_serverupdate.Elapsed += timer_serverupdate_Elapsed;

            // Websock - alert update
            timer_websock_alert_update = new System.Timers.Timer();
            // The alert timer fires every 60,000 ms, once StartWebsockChannel has started it.
            timer_websock_alert_update.Interval = 1000 * 60;
            timer_websock_alert_update.Elapsed += Timer_websock_alert_update_Elapsed;

            // Lets DBReadWrite ask this instance for a fresh token in websocket mode.
            // StartWebsockChannel removes and re-adds this handler, so it stays attached only
            // once.
            if (channelparams.IsWebSock)
            {
                DBReadWrite.Instance.UpdateWebsockServerToken += Instance_UpdateWebsockServerToken;
                UpdateServerTokenTime = new DateTime();
            }
        }

        /// <summary>
        /// Every minute the alerts JSON is Base64-encoded and compared with the last payload sent.
        /// Only a non-empty, changed payload is inserted, as a one-element array holding {"alert":
        /// payload} on the register channel. For example, two ticks with the same alerts send one
        /// insert. sPrevAlert is updated only after ProcessRequest returns, so a throwing request
        /// is retried on the next tick. Any exception is logged with a fixed message.
        /// </summary>
        private void Timer_websock_alert_update_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                string sAlert = Util.ConvertToBase64(RemoteUtil.GetAlertsInJson(APPPATH, EXEPATH, username, profilename));
                if (!string.IsNullOrEmpty(sAlert) && sPrevAlert != sAlert)
                {
                    DBReadWrite.Instance.ProcessRequest(ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(UsernameforChannel) + "/", contentDetails, JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "alert", sAlert } } }), ChannelType.register, channelParam.TokenServerTime.Token, DBChannelType.insert);
                    sPrevAlert = sAlert;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Timer_websock_alert_update_Elapsed locked");
            }
        }

        #endregion

        #region - Properties

        public string Username
        {
            get
            {
                return username;
            }
        }

        /// <summary>
        /// Reads channelParam on every access, so it follows any change made to the shared
        /// parameters.
        /// </summary>
        public bool IsWebsock
        {
            get
            {
                return channelParam.IsWebSock;
            }
        }

        public string UsernameforMasterChannel { get; set; }

        /// <summary>
        /// When true, a forced UpdatePersistentStorage skips the account status check that would
        /// otherwise follow the writes.
        /// </summary>
        public bool ForceEnable { get; set; }

        #endregion

        #region - Websock methods

        /// <summary>
        /// Opens the socket only when no connected client exists. Each early return releases the
        /// lock itself, and the catch releases it only if this thread still holds it. The client's
        /// handlers are attached after OpenWebSock, so anything the client raises before the
        /// subscriptions is not handled here. The alert timer is (re)started at the end.
        /// </summary>
        void StartWebsockChannel()
        {
            try
            {
                // TryEnter returns false at once if another thread is inside. That caller only
                // writes a trace line and leaves without opening a connection.
                if (Monitor.TryEnter(lockwebsockcall))
                {
                    if (!channelParam.IsWebSock)
                    {
                        Monitor.Exit(lockwebsockcall);
                        return;
                    }
                    // No need to open new connection if any
                    if (wsClient != null && wsClient.IsConnected)
                    {
                        Monitor.Exit(lockwebsockcall);
                        return;
                    }

                    // The new client is assigned before the enabled check. With remote manage
                    // disabled, wsClient therefore holds an unopened client with no handlers, and
                    // IsConnected on it decides the next call.
                    wsClient = new WebSocketClient(channelParam);
                    if (!isRemoteManageEnabled)
                    {
                        Monitor.Exit(lockwebsockcall);
                        return;
                    }
                    wsClient.OpenWebSock(false);
                    wsClient.JsonRequestReceived += Websocket_RequestReceived;
                    wsClient.DataReceived += Websock_DataReceived;
                    wsClient.WebscokAdoptMachineReceived += WsClient_WebscokAdoptMachineReceived;
                    wsClient.clientconnectionchanged += WsClient_clientconnectionchanged;
                    wsClient.WebsockPropagationDataReceived += WsClient_WebsockPropagationDataReceived;
                    wsClient.WebsockPolicyPropagationDataReceived += WsClient_WebsockPolicyPropagationDataReceived;
                    wsClient.UpdateWebsockServerToken += WsClient_UpdateWebsockServerToken;
                    // Removing the handler before adding it leaves exactly one subscription, even
                    // though the constructor already added it in websocket mode.
                    DBReadWrite.Instance.UpdateWebsockServerToken -= Instance_UpdateWebsockServerToken;
                    DBReadWrite.Instance.UpdateWebsockServerToken += Instance_UpdateWebsockServerToken;
                    // The same remove-then-add on the alert timer keeps repeated socket restarts
                    // from stacking handlers.
                    timer_websock_alert_update.Elapsed -= Timer_websock_alert_update_Elapsed;
                    timer_websock_alert_update.Elapsed += Timer_websock_alert_update_Elapsed;
                    timer_websock_alert_update.Start();
                    Monitor.Exit(lockwebsockcall);
                }
                else
                {
                    RemoteLog.Write_Trace("StartWebsockChannel locked");
                }
               
            }
            catch (Exception ex)
            {
                // Monitor.IsEntered is true only when the current thread owns the lock, so a
                // failure after an early Exit does not release the lock twice.
                if (Monitor.IsEntered(lockwebsockcall))
                {
                    Monitor.Exit(lockwebsockcall);
                }
                RemoteLog.Write_Trace("StartWebsockChannel: " + ex.Message);
            }
        }

        /// <summary>
        /// Path from the socket client into the shared refresh. It goes through the same lock and
        /// throttle as the DBReadWrite path below.
        /// </summary>
        private void WsClient_UpdateWebsockServerToken(string username, string profilename, UpdateServerTimeisCalledFrom updateServerTimeisCalledFrom)
        {
            UpdateServerTokenforWebsock(updateServerTimeisCalledFrom);
        }

        /// <summary>
        /// Path from DBReadWrite into the shared refresh. The returned string is the token it
        /// should use.
        /// </summary>
        private string Instance_UpdateWebsockServerToken(UpdateServerTimeisCalledFrom updateServerTimeisCalledFrom)
        {
            return UpdateServerTokenforWebsock(updateServerTimeisCalledFrom);
        }

        /// <summary>
        /// Fetches a new token at most once every 10 minutes and returns the current token in
        /// between. For example, a refresh at 10:00 followed by calls at 10:04 and 10:11 returns
        /// the existing token at 10:04 and fetches again at 10:11. Every call hands the current
        /// TokenServerTime to the socket client. Any exception returns an empty string.
        /// </summary>
        private string UpdateServerTokenforWebsock(UpdateServerTimeisCalledFrom updateServerTimeisCalledFrom)
        {
            try
            {
                lock (lockupdateservertoken)
                {
                    // The first call always refreshes, because UpdateServerTokenTime starts at its
                    // default value.
                    if ((DateTime.Now - UpdateServerTokenTime).TotalMinutes > 10)
                    {
                        RemoteLog.Write_Trace(string.Concat("Remote Auth failed.", username, ":::", profilename, ":::", updateServerTimeisCalledFrom));
                        channelParam.TokenServerTime.StartServerTime(ServerIP, PortNo, false);
                        UpdateServerTokenTime = DateTime.Now;
                    }
                    if (wsClient != null)
                    {
                        // Runs even when no refresh happened, so a client created after the last
                        // refresh still receives the current token.
                        wsClient.SetServerToken = channelParam.TokenServerTime;
                    }
                    return channelParam.TokenServerTime.Token;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("UpdateServerTokenforWebsock: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Passes the policy content through unchanged; an exception in a handler is logged and not
        /// rethrown to the socket client.
        /// </summary>
        private void WsClient_WebsockPolicyPropagationDataReceived(string username, string profilename, object content)
        {
            try
            {
                if (WebsockPolicyPropagationDataReceived != null)
                {
                    WebsockPolicyPropagationDataReceived(username, profilename, content);
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("WsClient_WebsockPolicyPropagationDataReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// A propagation notice triggers a forced write of just that channel type. It runs as a
        /// task so the socket callback does not wait on the static persistentlock.
        /// </summary>
        private void WsClient_WebsockPropagationDataReceived(string username, string profilename, ChannelType channelType)
        {
            try
            {
                Task.Factory.StartNew(() => { UpdatePersistentStorage(true, channelType); });
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("WsClient_WebsockPropagationDataReceived: " + ex.Message);
            }
        }


        /// <summary>
        /// An adoption notice from the socket becomes an adoption DataReceived with Data "1",
        /// followed by AdoptMachineReceived. Both use the username and profile the socket passed.
        /// </summary>
        private void WsClient_WebscokAdoptMachineReceived(string username, string profilename)
        {
            try
            {
                WebManageDataDetails webmanagedata = new WebManageDataDetails();
                webmanagedata.DataType = ChannelType.adoption;
                webmanagedata.Username = username;
                webmanagedata.ProfileName = profilename;
                webmanagedata.Data = "1";
                DataReceived(webmanagedata);

                if (AdoptMachineReceived != null)
                {
                    AdoptMachineReceived(username, profilename);
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("WsClient_WebscokAdoptMachineReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps the browser count for websocket mode. A list message adds one if any entry's gid
        /// lowercases to "gid_web"; two such entries in one list still add only one. A connected or
        /// closed message looks only at the first array element, and closed decrements only while
        /// the count is above zero. Malformed JSON is logged and leaves the count unchanged.
        /// </summary>
        private void WsClient_clientconnectionchanged(string requestcontent, ChannelType channelType)
        {
            try
            {
                switch (channelType)
                {
                    case ChannelType.list:
                        List<ConnectedChannelList> connectedchannels = JsonConvert.DeserializeObject<List<ConnectedChannelList>>(requestcontent);
                        if (connectedchannels.Any(item => item.gid.ToLowerInvariant() == ("gid_web")))
                        {
                            IsBrowserConnectedinWebsock++;
                            RemoteLog.Write_Trace("Websock Browser conneted. Total: " + IsBrowserConnectedinWebsock);
                        }
                        break;
                    case ChannelType.connected:
                        JArray connectedjsonarray = JArray.Parse(requestcontent);
                        ConnectedChannelList connectedchannel = connectedjsonarray[0].ToObject<ConnectedChannelList>();
                        if (connectedchannel.gid.ToLowerInvariant() == ("gid_web"))
                        {
                            IsBrowserConnectedinWebsock++;
                            RemoteLog.Write_Trace("Websock Browser conneted. Total: " + IsBrowserConnectedinWebsock);
                        }                        
                        break;
                    case ChannelType.closed:
                        JArray disconnectjsonarray = JArray.Parse(requestcontent);
                        ConnectedChannelList disconnectedchannel = disconnectjsonarray[0].ToObject<ConnectedChannelList>();
                        if (disconnectedchannel.gid.ToLowerInvariant() == ("gid_web") && IsBrowserConnectedinWebsock > 0)
                        {
                            IsBrowserConnectedinWebsock--;
                            RemoteLog.Write_Trace("Websock Browser closed. Total: " + IsBrowserConnectedinWebsock);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("WsClient_clientconnectionchanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards socket data as it is; with no handler the data is dropped.
        /// </summary>
        private void Websock_DataReceived(RemoteManageUtil.WebManageDataDetails webData)
        {
            if (DataReceived != null)
            {
                DataReceived(webData);
            }
        }

        #endregion


        #region - Longpolling methods

        /// <summary>
        /// Reads the account start/stop status once over HTTP. A RESET reply switches the whole
        /// process to the old API and repeats the check. Any content other than NOOP is decrypted
        /// and raised as a startstop DataReceived. All exceptions are swallowed.
        /// </summary>
        void CheckAccStatus()
        {
            string outdata = String.Empty;

            try
            {
                // The old API sends the channel name URL-encoded in its own query string. The new
                // API sends it encrypted after an API_ID command on the entry point.
                if (RemoteUtil.RunOldAPI)
                {
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.OLDSUB, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode((UsernameforChannel + channelParam.SytemUUID + profilename + "_" + "accstatus")) + "&" + WebManageConstants.SEQ + "=1" + "&" + WebManageConstants.PS + "=1&" + WebManageConstants.ST + "=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                }
                else
                {
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.SUB) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent((UsernameforChannel + channelParam.SytemUUID + profilename + "_" + "accstatus")) + "&" + WebManageConstants.SEQ + "=1" + "&" + WebManageConstants.CON + "=1&" + WebManageConstants.PS + "=1&" + WebManageConstants.ST + "=" + channelParam.TokenServerTime.Token, string.Empty, objUtil.GetProxyStatus(), "GET", ref outdata);
                }

                // RunOldAPI is process-wide, so after a RESET every later request from every
                // instance takes the old-API branches.
                if (Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata) == (WebManageConstants.RESET))
                {
                    RemoteUtil.RunOldAPI = true;
                    WebManageConstants.ConvertToOldAPI();
                    CheckAccStatus();
                }

                string decodedata = Util.GetJsonAttribValue(WebManageConstants.CONTENT, outdata);
                if (decodedata != WebManageConstants.NOOP)
                {
                    decodedata = Util.DecryptContent(decodedata);
                    WebManageDataDetails webmanagedata = new WebManageDataDetails();
                    webmanagedata.DataType = ChannelType.startstop;
                    webmanagedata.Username = username;
                    webmanagedata.ProfileName = profilename;
                    webmanagedata.Data = decodedata;
                    requestreceivechannel_DataReceived(webmanagedata);
                    RemoteLog.Write_Trace("CheckAccStatus: " + username + "::::" + profilename + ":::::" + decodedata);
                }

            }
            catch (Exception ex)
            {
         
            }

        }

        /// <summary>
        /// Reads the startstop record for this machine/profile from the DB. Only the first row is
        /// used, and only when its cname equals this username. Its dk and blc values are forwarded
        /// when either is non-empty; for example, dk "1" with blc "" is raised as content
        /// {"dk":"1","blc":""}. A failed status, non-array content or a different cname is logged.
        /// </summary>
        void CheckAccStatusInWebsock()
        {
            try
            {
                DBResult dbresult = DBReadWrite.Instance.ProcessRequest(channelParam.ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(channelParam.UsernameforChannel) + "/", contentDetails, string.Empty, ChannelType.startstop, channelParam.TokenServerTime.Token, DBChannelType.read);
                if (dbresult.Status)
                {
                    if (dbresult.Data != null)
                    {
                        DBJsonFormat dbjsonformat = JsonConvert.DeserializeObject<DBJsonFormat>(dbresult.Data.ToString());
                        if (dbjsonformat != null && dbjsonformat.content != null)
                        {
                            if (dbjsonformat.content is JArray)
                            {
                                List<Dictionary<string, string>> contentarray = (dbjsonformat.content as JArray).ToObject<List<Dictionary<string, string>>>();

                                if (contentarray.Count > 0)
                                {
                                    Dictionary<string, string> contentvalues = contentarray.First();
                                    // A row without cname, dk or blc throws from the dictionary
                                    // indexer, and the catch below logs it.
                                    if (contentvalues["cname"] == username)
                                    {
                                        string disable = contentvalues["dk"];
                                        string block = contentvalues["blc"];

                                        if (!string.IsNullOrEmpty(disable) || !string.IsNullOrEmpty(block))
                                        {
                                            WebManageDataDetails webmanagedata = new WebManageDataDetails();
                                            webmanagedata.DataType = ChannelType.startstop;
                                            webmanagedata.Username = username;
                                            webmanagedata.ProfileName = profilename;
                                            webmanagedata.content = JObject.FromObject(new Dictionary<string, string>() { { "dk", disable }, { "blc", block } });
                                            requestreceivechannel_DataReceived(webmanagedata);
                                            RemoteLog.Write_Trace("CheckAccStatus: " + username + "::" + profilename + "::" + disable + "::" + block);
                                        }
                                    }
                                    else
                                    {
                                        RemoteLog.Write_Trace("No records in registry found for " + username);
                                    }
                                }

                            }
                            else
                            {
                                RemoteLog.Write_Trace("CheckAccStatusinWebsock array failed for " + username + " :: " + dbjsonformat.content.ToString());
                            }
                        }
                    }
                }
                else
                {
                    RemoteLog.Write_Trace("CheckAccStatusinWebsock failed for " + username);
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("CheckAccStatusinWebsock: " + ex.Message);
            }

        }

        #endregion

        #region - TimerCompleted

        /// <summary>
        /// Every 26 seconds while a browser is active, sends the alive time. Failures are swallowed
        /// so the timer keeps running.
        /// </summary>
        void timer_MachineActive_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                WriteActiveTimeinServer();
            }
            catch (Exception ex)
            {

            }
        }        

        /// <summary>
        /// Hourly, non-forced write of all channel types.
        /// </summary>
        void timer_serverupdate_Elapsed(object sender, ElapsedEventArgs e)
        {
            UpdatePersistentStorage(false);
        }
        #endregion

       

        #region - Update and Register Machine Details

        /// <summary>
        /// Under the static lock, asks the UpdateServerRequest handler for payloads and writes each
        /// one: to DBReadWrite in websocket mode, or to persistent storage keyed per type
        /// otherwise. A forced call also refreshes the account status unless ForceEnable is set. An
        /// empty response writes nothing. An exception stops the remaining writes and is swallowed.
        /// </summary>
        public void UpdatePersistentStorage(bool forceupdate, ChannelType channelType = ChannelType.all)
        {
            lock (persistentlock)
            {
                Dictionary<ChannelType, ServerWriteResponse> response = new Dictionary<ChannelType, ServerWriteResponse>();
                try
                {
                    if (UpdateServerRequest != null)
                    {
                        // channelType narrows the request; a propagation notice passes one type,
                        // and the timer passes the default all.
                        response = UpdateServerRequest(username, profilename, forceupdate, IsWebsock, channelType);

                        foreach (KeyValuePair<ChannelType, ServerWriteResponse> resp in response)
                        {
                            if (resp.Key == ChannelType.backupset)
                            {
                                {
                                    if (channelParam.IsWebSock)
                                    {
                                        // In websocket mode all backup sets go as one JSON insert
                                        // built from BackupsetDetails.
                                        object jdata = RemoteUtil.GetBackupsetJsonFormat(resp.Value.BackupsetDetails);
                                        DBReadWrite.Instance.ProcessRequest(channelParam.ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(channelParam.UsernameforChannel) + "/", contentDetails, jdata, resp.Key, channelParam.TokenServerTime.Token, DBChannelType.insert);
                                    }
                                    else
                                    {
                                        // In polling mode each backup set is written separately,
                                        // and its dictionary key becomes the storage key suffix.
                                        // For example, the key "Set1" is stored under
                                        // UsernameforChannel + UUID + profilename + "Set1".
                                        foreach (KeyValuePair<string, string> jsondata in resp.Value.BackupsetDetails)
                                        {
                                            PersistantStorageWrite(resp.Key, jsondata.Value, jsondata.Key);
                                        }
                                    }

                                }
                            }
                            else
                            {
                                if (channelParam.IsWebSock)
                                {
                                    DBReadWrite.Instance.ProcessRequest(channelParam.ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(channelParam.UsernameforChannel) + "/", contentDetails, resp.Value.content, resp.Key, channelParam.TokenServerTime.Token, DBChannelType.insert);
                                }
                                else
                                {
                                    // Polling mode casts the content to string, so a non-string
                                    // payload throws here and ends the loop in the catch.
                                    PersistantStorageWrite(resp.Key, (string) resp.Value.content, string.Empty);
                                }
                            }
                        }

                        // Only forced updates check the account status, using the variant that
                        // matches the current mode.
                        if (forceupdate && !ForceEnable)
                        {
                            if (channelParam.IsWebSock)
                            {
                                CheckAccStatusInWebsock();
                            }
                            else
                            {
                                CheckAccStatus();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

		#endregion

		#region - Register & Get Server time

		/// <summary>
		/// Tries once, then loops with a retry followed by a 10-minute sleep. After a first failure
		/// the second attempt therefore comes at once, and the third about 10 minutes later. stop
		/// is checked only between attempts, so a stop during the sleep takes effect when the sleep
		/// ends. With OnlyRegister false in websocket mode, the socket is opened after the loop.
		/// </summary>
		void RegisterMachineDetails(bool OnlyRegister)
        {
            bool isRegistered = channelParam.IsWebSock ? RegisterforWebsock() : Register();
            while (!isRegistered && !stop)
            {
                isRegistered = channelParam.IsWebSock ? RegisterforWebsock() : Register();
                Thread.Sleep(10 * 60 * 1000);
            }

            if (!OnlyRegister && IsWebsock)
            {
                StartWebsockChannel();
            }
        }

        /// <summary>
        /// Registers this machine over HTTP and returns whether a reply came back. With remote
        /// manage disabled it returns true without sending. An APPID other than "1" or "4" sends
        /// nothing, leaves outdata empty and returns false. An exception anywhere falls through to
        /// return true.
        /// </summary>
        bool Register()
        {
            string outdata = string.Empty;
            try
            {
                // The nickname is computed before the enabled check, so it is looked up even when
                // nothing is sent.
                string nickName = objUtil.GetCompName(channelParam.Username);
                if (!isRemoteManageEnabled)
                {
                    return true;
                }

                if (APPID == "1")
                {
                    if (RemoteUtil.RunOldAPI)
                    {
                        string version = RemoteUtil.UseHttps ? "evs004" : "evs003";
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.OLDCDPUSH, "?aname=" + HttpUtility.UrlEncode(UsernameforChannel) + "&" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel) + "&mid=" + objUtil.GetUUID(true) + "&hname=" + HttpUtility.UrlEncode(machinename) + "&pname=" + HttpUtility.UrlEncode(profilename) + "&nname=" + HttpUtility.UrlEncode(nickName) + "&ver=" + version + "&ct=0&type=win" + "&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                    }
                    else
                    {
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.CDPUSH) + "&" + WebManageConstants.ANAME + "=" + Util.EncryptContent(UsernameforChannel) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(UsernameforChannel) + "&" + WebManageConstants.PNAME + "=" + Util.EncryptContent(profilename) + "&" + WebManageConstants.HNAME + "=" + Util.EncryptContent(machinename) + "&" + WebManageConstants.MID + "=" + Util.EncryptContent(objUtil.GetUUID(true)) + "&" + WebManageConstants.NNAME + "=" + Util.EncryptContent(nickName) + "&" + WebManageConstants.VER + "=evs004&ct=0&" + WebManageConstants.TYPE + "=win&" + WebManageConstants.CON + "=1&dk=1&" + WebManageConstants.ST + "=" + channelParam.TokenServerTime.Token, string.Empty, objUtil.GetProxyStatus(), "GET", ref outdata);
                    }
                }
                else if (APPID == "4")
                {
                    #region - PyGui related
                    // Machine and profile names pass through SecurityElement.Escape, so quotes,
                    // ampersands and angle brackets in them cannot break the XML attributes. The
                    // UUID goes in as it is.
                    string content = string.Format("<item macid=\"{0}\" macname=\"{1}\" profname=\"{2}\" type=\"{3}\"/>", objUtil.GetUUID(true), System.Security.SecurityElement.Escape(machinename), System.Security.SecurityElement.Escape(profilename), "win");
                    if (RemoteUtil.RunOldAPI)
                    {
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.OLDPUSH, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + "_computers") + "&" + WebManageConstants.CONTENT + "=" + Util.EncryptContent(content) + "&" + WebManageConstants.PTV + "=2" + "&ps=1" + "&dc=1" + "&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                    }
                    else
                    {
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.PUSH) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(UsernameforChannel + "_computers") + "&" + WebManageConstants.CONTENT + "=" + Util.EncryptContent(content) + "&" + WebManageConstants.PTV + "=2" + "&" + WebManageConstants.PS + "=1" + "&" + WebManageConstants.DC + "=1" + "&" + WebManageConstants.CON + "=1" + "&" + WebManageConstants.ST + "=" + channelParam.TokenServerTime.Token, string.Empty, objUtil.GetProxyStatus(), "GET", ref outdata);
                    }
                    #endregion
                }

                // A RESET switches to the old API but does not resend. The reply still has
                // content, so this call reports success, and the next requests use the old
                // endpoints.
                if (Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata) == (WebManageConstants.RESET))
                {
                    RemoteUtil.RunOldAPI = true;
                    WebManageConstants.ConvertToOldAPI();
                }
                RemoteLog.Write_Trace("cname: " + UsernameforChannel + objUtil.GetUUID(true) + profilename + "::::::" + ServerIP + ":::" + outdata + "::" + machinename + "nickname:: " + nickName + ":::OS:: " + Util.GetOperatingSystem() + ":::Appversion:: " + Util.GetAppVersion());

                // An empty reply reports failure, which makes RegisterMachineDetails retry.
                if (string.IsNullOrEmpty(outdata))
                {
                    return false;
                }
            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// Inserts a one-row register record into the DB and returns DBResult.Status. The trace
        /// line calls ToString on dbresult.Data, so a null Data throws, reaches the catch and
        /// counts as a failed registration.
        /// </summary>
        bool RegisterforWebsock()
        {
            try
            {
                Dictionary<string, string> regData = new Dictionary<string, string>();
                regData.Add("hname", machinename);
                regData.Add("nname", objUtil.GetCompName(channelParam.Username));
                regData.Add("os", "win");
                regData.Add("ver", "evs006");
                regData.Add("ct", "1");

                DBResult dbresult = DBReadWrite.Instance.ProcessRequest(ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(UsernameforChannel) + "/", contentDetails, JArray.FromObject(new List<Dictionary<string, string>>() { regData }), ChannelType.register, channelParam.TokenServerTime.Token, DBChannelType.insert);

                RemoteLog.Write_Trace("Registered: " + string.Join(" :: ", regData.Values.ToArray()) + " :: " + dbresult.Status + " :: " + ServerIP + " :: " + dbresult.Data.ToString());
                return dbresult.Status;
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("RegisterforWebsock: " + ex.Message);
                return false;
            }
        }

        #endregion


        /// <summary>
        /// In websocket mode this stops and drops the socket client, detaches the token handler and
        /// stops the alert timer. In polling mode it sets Stop on every browser channel, clears the
        /// map and raises BrowserCollectionChanged with true. With stopMonitor true it also sets
        /// stop and disposes all four timers, after which this instance cannot restart them.
        /// connectedbrowserlist itself is not cleared here.
        /// </summary>
        public void StopAllChannels(bool stopMonitor)
        {
            try
            {
                if (channelParam.IsWebSock)
                {
                    // With no client present, the token handler and the alert timer are left as
                    // they are.
                    if (wsClient != null)
                    {
                        wsClient.StopWebsock();
                        wsClient = null;
                        DBReadWrite.Instance.UpdateWebsockServerToken -= Instance_UpdateWebsockServerToken;

                        timer_websock_alert_update.Enabled = false;
                        timer_websock_alert_update.Elapsed -= Timer_websock_alert_update_Elapsed;
                    }
                }
                else
                {
                    foreach (List<ChannelReadWrite> channels in browserchannellist.Values)
                    {
                        foreach (ChannelReadWrite channel in channels)
                        {
                            // Only the Stop flag is set here. The map entries are removed further
                            // down in polling mode.
                            channel.Stop = true;
                        }
                    }
                }

                if (stopMonitor)
                {
                    stop = true;
                    timer_BkpStatus.Close();
                    timer_BkpStatus.Dispose();

                    timer_serverupdate.Close();
                    timer_serverupdate.Dispose();

                    timer_MachineActive.Close();
                    timer_MachineActive.Dispose();

                    timer_websock_alert_update.Close();
                    timer_websock_alert_update.Dispose();
                }

                if (!channelParam.IsWebSock)
                {
                    browserchannellist.Clear();
                    if (BrowserCollectionChanged != null)
                    {
                        BrowserCollectionChanged(username, channelParam.UsernameforChannel, ServerIP + ":" + PortNo, channelParam.TokenServerTime, true);
                    }
                }
            }
            catch
            {

            }
        }

        #region - Browser Channel

        /// <summary>
        /// Stops the three channels of the removed ID and drops its map entry. In websocket mode
        /// the map is never filled, so the indexer throws and the catch swallows it.
        /// </summary>
        private void connectedbrowserlist_ItemRemoved(object sender, ListChangedEventArgs<string> e)
        {
            try
            {
                List<ChannelReadWrite> channels = browserchannellist[e.item];
                foreach (ChannelReadWrite channel in channels)
                {
                    channel.Stop = true;
                }
                browserchannellist.Remove(e.item);
                RemoteLog.Write_Trace("Removed browser: " + username + "::::" + profilename + "::::" + e.item);
            }
            catch
            {

            }
        }

        /// <summary>
        /// In polling mode this creates and starts the three channels for a new ID. Dictionary.Add
        /// throws on a key that is already present, and the catch swallows that. The parsers check
        /// Contains before adding, which avoids it.
        /// </summary>
        private void connectedbrowserlist_ItemAdded(object sender, ListChangedEventArgs<string> e)
        {
            try
            {
                if (!channelParam.IsWebSock)
                {
                    List<ChannelReadWrite> channels = CreateChannelsForBrowser(e.item);
                    browserchannellist.Add(e.item, channels);
                    RemoteLog.Write_Trace("Connected browser: " + username + "::::" + profilename + "::::" + e.item);
                }
                else
                {
                    RemoteLog.Write_Trace("Iswebsock set it as true.");
                }
            }
            catch 
            {

            }
        }

        /// <summary>
        /// Stops and unmaps each removed ID in order. An ID missing from the map throws from the
        /// indexer and ends the loop at that ID.
        /// </summary>
        private void connectedbrowserlist_ItemRangeRemoved(object sender, ListChangedEventArgs<string> e)
        {
            try
            {
                List<ChannelReadWrite> channels;
                foreach (string item in e.collection)
                {
                    {                        
                        channels = browserchannellist[item];
                        foreach (ChannelReadWrite channel in channels)
                        {
                            channel.Stop = true;
                        }
                        browserchannellist.Remove(item);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// A full clear stops every channel without stopping the monitor and then raises the
        /// cleared notice. In websocket mode this is the only path that raises that notice for a
        /// list clear, because StopAllChannels raises it only in polling mode.
        /// </summary>
        private void connectedbrowserlist_ItemsCleared(object sender, EventArgs e)
        {
            try
            {
                StopAllChannels(false);
                browserchannellist.Clear();
                if (BrowserCollectionChanged != null)
                {
                    BrowserCollectionChanged(username, channelParam.UsernameforChannel, ServerIP + ":" + PortNo, channelParam.TokenServerTime, true);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Polling mode answers from the browser list and websocket mode from the gid_web counter.
        /// An exception returns false.
        /// </summary>
        public bool IsBrowserConnected()
        {
            try
            {
                if (!channelParam.IsWebSock)
                {
                    if (connectedbrowserlist.Count > 0)
                    {
                        return true;
                    }
                }
                else
                {
                    return IsBrowserConnectedinWebsock > 0;
                }
            }
            catch (Exception ex)
            {

            }
            return false;
        }

        /// <summary>
        /// Builds and starts the three channels for one browser. Progress data and received
        /// requests go to DataReceived, and websocket-style requests go to WebsockRequestReceived.
        /// The channels are added only after all three have started, so the returned list is either
        /// complete or empty.
        /// </summary>
        private List<ChannelReadWrite> CreateChannelsForBrowser(string browserID)
        {
            List<ChannelReadWrite> channels = new List<ChannelReadWrite>();
            try
            {
                ProgressChannel progresschannel = new ProgressChannel(channelParam, browserID);
                progresschannel.DataReceived += BackupsetChannel_DataReceived;
                progresschannel.StartPollingThread();

                RequestReceiverChannel requestreceiverchannel = new RequestReceiverChannel(channelParam, browserID);
                requestreceiverchannel.DataReceived += requestreceivechannel_DataReceived;
                requestreceiverchannel.StartPollingThread();

                WebsockChannel websockchannel = new WebsockChannel(channelParam, browserID);
                websockchannel.WebsockRequestReceived += longpollingchannel_WebsockRequestReceived;
                websockchannel.StartPollingThread();

                channels.Add(progresschannel);
                channels.Add(requestreceiverchannel);
                channels.Add(websockchannel);
            }
            catch
            {

            }
            return channels;
        }

        /// <summary>
        /// Wraps a socket JSON request with this instance's username and profile and returns the
        /// handler's reply. Without a handler, or on an exception, it returns a default pair with a
        /// null value.
        /// </summary>
        KeyValuePair<ChannelType, object> Websocket_RequestReceived(object requestcontent, ChannelType channel)
        {
            KeyValuePair<ChannelType, object> response = new KeyValuePair<ChannelType, object>();
            try
            {
                if (WebsocketJsonRequestReceived != null)
                {
                    response = WebsocketJsonRequestReceived(new WebsockRequest()
                    {
                        channeltype = channel,
                        JObjectContent = requestcontent,
                        profilename = profilename,
                        username = username
                    });
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Forwards only in polling mode. It returns an empty string when websocket mode is on, no
        /// handler is attached, or the handler throws.
        /// </summary>
        string Websock_RequestReceived(string requestcontent, ChannelType channel)
        {
            string response = string.Empty;
            try
            {
                if (!channelParam.IsWebSock && WebsockRequestReceived != null)
                {
                    response = WebsockRequestReceived(new RemoteManageUtil.WebsockRequest()
                    {
                        channeltype = channel,
                        request = requestcontent,
                        profilename = profilename,
                        username = username
                    });
                }
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Takes the channel name from the channel attribute in the request text, maps it to a
        /// ChannelType and forwards the request. Returns an empty string when there is no handler
        /// or on an exception.
        /// </summary>
        public string longpollingchannel_WebsockRequestReceived(string requestcontent)
        {
            string result = string.Empty;
            try
            {
                if (WebsockRequestReceived != null)
                {
                    ChannelType channel = RemoteUtil.GetChannelType(Util.GetAttributeValue(WebManageConstants.CHANNEL + "=\"", requestcontent));
                    result = WebsockRequestReceived(new RemoteManageUtil.WebsockRequest() { channeltype = channel, request = requestcontent, profilename = profilename, username = username });
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Public so that the account status checks and the request-receiver channels share one
        /// forwarding path to DataReceived.
        /// </summary>
        public void requestreceivechannel_DataReceived(WebManageDataDetails datadetails)
        {
            try
            {
                if (DataReceived != null)
                {
                    DataReceived(datadetails);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Progress-channel data is forwarded through the same DataReceived event as every other
        /// incoming data.
        /// </summary>
        void BackupsetChannel_DataReceived(WebManageDataDetails datadetails)
        {
            try
            {
                if (DataReceived != null)
                {
                    DataReceived(datadetails);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Does nothing in websocket mode. Otherwise it aborts any earlier monitor thread, ignoring
        /// errors from Thread.Abort, and starts a new one. Exceptions other than those from the
        /// abort are rethrown to the constructor.
        /// </summary>
        private void startMonitorThread()
        {
            try
            {
                if (channelParam.IsWebSock)
                {
                    return;
                }
                if (browserWatch != null)
                {
                    try
                    {
                        browserWatch.Abort();
                    }
                    catch { }
                }
                browserWatch = new Thread(MonitorConnectedBrowsers);
                browserWatch.Start();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        #endregion

		#region - Adoption

		/// <summary>
		/// Tells the server that this device adopts an old machine profile. In polling mode an HTTP
		/// cbpush is retried up to 5 times, sleeping 3 minutes after each empty reply, so a server
		/// that never answers blocks the caller about 15 minutes. In websocket mode a temporary
		/// client is opened under the old machine ID and profile, an adoption message is sent, and
		/// the client is closed.
		/// </summary>
		public void SendAdoptionDetails(string oldMachineProfile, string macID, string deviceID)
        {
            if (!IsWebsock)
            {
                string outdata = string.Empty;

                int nRetryCount = 5;
                try
                {
                    do
                    {
                        // The server time in dtime lets other machines age out this entry.
                        // GetAdoptedMachineList removes entries older than 2 days.
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/cbpush", "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + WebManageConstants.BROWSERCHANNEL) + "&did=" + HttpUtility.UrlEncode(deviceID) + "&pname=" + HttpUtility.UrlEncode(oldMachineProfile) + "&mid=" + HttpUtility.UrlEncode(macID) + "&dtime=" + channelParam.TokenServerTime.GetServerTime() + "&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                        RemoteLog.Write_Trace("In Adoption writing , outdata :  " + outdata);
                        if (string.IsNullOrEmpty(outdata))
                        {
                            Thread.Sleep(3 * 60 * 1000);
                        }
                        nRetryCount--;
                    }
                    while (string.IsNullOrEmpty(outdata) && nRetryCount > 0);

                }
                catch (Exception ex )
                {
                    RemoteLog.Write_Trace("Adoption writing failed.");
                }
            }
            else
            {
                Dictionary<string, string> adoptiondata = new Dictionary<string, string>();
                try
                {
                    adoptiondata.Add("did", deviceID);
                    adoptiondata.Add("pname", oldMachineProfile);

                    ChannelParams channelParam1 = channelParam;
                    channelParam1.SytemUUID = macID;
                    channelParam1.ProfileName = oldMachineProfile;
                    WebSocketClient wsclient = new WebSocketClient(channelParam1);
                    wsclient.OpenWebSock(true);
                    // count starts at 1 and the loop breaks once it passes 10 after a sleep, so
                    // the wait for the connection lasts up to 11 one-second sleeps.
                    int count = 1;
                    while (!wsclient.IsConnected)
                    {
                        Thread.Sleep(1000);
                        if (count > 10)
                        {
                            break;
                        }
                        count++;
                    }
                    if (wsclient.IsConnected)
                    {
                        wsclient.SendMessage(JObject.FromObject(adoptiondata), ChannelType.adoption, null);
                        // The 3-second pause comes after SendMessage and before StopWebsock,
                        // before the temporary client is closed.
                        Thread.Sleep(3 * 1000);
                        wsclient.StopWebsock();
                    }
                    else
                    {
                        RemoteLog.Write_Trace("Sending Adoption msg falied.");
                    }
                }
                catch (Exception ex )
                {
                    RemoteLog.Write_Trace("Adoption writing failed in websock.");
                }
            }
        }

		#endregion
		#region - gettime
        /// <summary>
        /// Returns an empty string if reading the parameters throws.
        /// </summary>
        public string GetServerIPAddress()
        {
            string ServerIPAddress = string.Empty;
            try
            {
                ServerIPAddress = channelParam.ServerIP;
            }
            catch (Exception ex )
            {

            }
            return ServerIPAddress;
        }
        /// <summary>
        /// Returns the server time as a string, or an empty string if TokenServerTime throws.
        /// </summary>
        public string GetServerTime()
        {
            string ServerTime = string.Empty;
            try
            {
                ServerTime = channelParam.TokenServerTime.GetServerTime();
            }
            catch (Exception ex)
            {

            }
            return ServerTime;
        }
		#endregion

        /// <summary>
        /// Polls the browser channel until stop is set, sleeping BrowserThreadSleep after each
        /// pass. A zero HTTP result is parsed: RESET switches the API, an auth failure refreshes
        /// the token, data goes to the parsers by APPID, and anything else clears the browsers. A
        /// non-zero result with an auth failure also refreshes the token. An exception ends the
        /// loop for good, because the catch is outside the while.
        /// </summary>
        private void MonitorConnectedBrowsers()
        {
            string outdata = String.Empty;
            // AutoTokenCounter starts at 3 and is reset to 3 when a poll succeeds, so the first auth
            // failure refreshes the token at once. Every further failure in a row (counter 4, 5, ...)
            // sleeps 15 minutes before refreshing.
            int AutoTokenCounter = 3;
            try
            {
                RemoteLog.Write_Trace("sst: " + channelParam.TokenServerTime.GetServerTime());
                while (!stop)
                {
                    if (!isRemoteManageEnabled)
                    {
                        Thread.Sleep(BrowserThreadSleep);
                        continue;
                    }
                    // The URL is rebuilt on every pass, so a switch of RunOldAPI made by any
                    // instance takes effect on the next poll.
                    string sSubUrl = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.SUB);
                    // For APPID "1" the request adds the PS=1 target and uses the BROWSERCHANNEL
                    // suffix. Other apps use the "_browsers" suffix with no target.
                    string sBrowserTarget = APPID == "1" ? WebManageConstants.PS + "=1&" : string.Empty;
                    string sCommonChannelType = APPID == "1" ? WebManageConstants.BROWSERCHANNEL : "_browsers";                    
                    // The old API string starts with "?" because its path has no query. The new
                    // one starts with "&" because sSubUrl already carries "?" + API_ID. Both end
                    // with the token key, and the token is appended in the call below. For
                    // example, old API with APPID "1" gives "?" + CNAME + "=" + UrlEncode(user +
                    // BROWSERCHANNEL) + "&" + PS + "=1&" + SEQ + "=1&st=".
                    string sCnameUrl = RemoteUtil.RunOldAPI ? "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + sCommonChannelType) + "&" + sBrowserTarget + WebManageConstants.SEQ + "=1&st=" : "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(UsernameforChannel + sCommonChannelType) + "&" + WebManageConstants.SEQ + "=1&" + WebManageConstants.CON + "=1&" + sBrowserTarget + WebManageConstants.ST + "=";
                    if (httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + sSubUrl, sCnameUrl + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata) == 0)
                    {
                        if (Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata) == (WebManageConstants.RESET))
                        {
                            RemoteLog.Write_Trace("Started fall-Back mechanism.");
                            RemoteUtil.RunOldAPI = true;
                            WebManageConstants.ConvertToOldAPI();
                        }
                        else if (Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata) == WebManageConstants.USER_AUTHENTICATION_FAILED)
                        {
                            RemoteLog.Write_Trace("Remote Auth failed." + username + ":::" + profilename + ":::" + AutoTokenCounter);
                            if (AutoTokenCounter > 3)
                            {
                                RemoteLog.Write_Trace("CC 15 mins sleep");
                                Thread.Sleep(15 * 60 * 1000);
                            }                           
                            // Restarts TokenServerTime, so the next pass sends whatever Token it
                            // then holds.
                            channelParam.TokenServerTime.StartServerTime(ServerIP, PortNo, false);
                            AutoTokenCounter++;
                        }
                        #region - Browser channel data received
                        else if (!string.IsNullOrEmpty(outdata) && Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata) != WebManageConstants.NOOP)
                        {
                            // Any real data resets the backoff counter, so a later auth failure
                            // refreshes the token without sleeping first.
                            AutoTokenCounter = 3;
                            if (APPID == "1")
                            {
                                GetAdoptedMachineList(outdata);
                                SetBrowserDetails(outdata);
                            }
                            else
                            {
                                SetMachineList(outdata);
                            }
                        }
                        #endregion
                        else
                        {
                            AutoTokenCounter = 3;
                            connectedbrowserlist.Clear();     // if browser got crashed while scannning!
                            stoptMachineChannels();
                            BrowserThreadSleep = 10000;
                        }                       
                    }
                    else
                    {
                        // On a non-zero result, an empty TYPE only logs and waits for the next
                        // pass. Only an explicit auth failure refreshes the token, with the same
                        // backoff as above.
                        if (Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata) == WebManageConstants.USER_AUTHENTICATION_FAILED || string.IsNullOrEmpty(Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata)))
                        {
                            if (string.IsNullOrEmpty(Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata)))
                            {
                                RemoteLog.Write_Trace("Monitor empty." + username + ":::" + profilename + ":::" + AutoTokenCounter);
                                
                            }
                            else
                            {
                                RemoteLog.Write_Trace("1Remote Auth fail." + username + ":::" + profilename + ":::" + AutoTokenCounter);
                                if (AutoTokenCounter > 3)
                                {
                                    RemoteLog.Write_Trace("CC 15 mins sleep1");
                                    Thread.Sleep(15 * 60 * 1000);                                    
                                }
                                channelParam.TokenServerTime.StartServerTime(ServerIP, PortNo, false);
                                AutoTokenCounter++;
                            }
                        }
                    }
                    Thread.Sleep(BrowserThreadSleep);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Handles adoption entries under content.device. An entry whose did matches this user's
        /// local DeviceId is applied: an adoption DataReceived is raised with the entry's pname,
        /// the entry is removed from the server, and AdoptMachineReceived is raised with this
        /// instance's profile. Other entries are removed once their dtime is more than 2 days older
        /// than the server time.
        /// </summary>
        private void GetAdoptedMachineList(string outdata)
        {
            try
            {
                if (!isRemoteManageEnabled)
                {
                    return;
                }
                #region Adoption monitor Machine process
                string sJsonOutData = outdata;
                JObject j = JObject.Parse(sJsonOutData);
                JToken content = j[WebManageConstants.CONTENT];
                if (content != null)
                {
                    // content is cast to JObject, so content that is not an object throws and ends
                    // in the outer catch.
                    if (!((JObject)content).ContainsKey("device"))
                    {
                        return;
                    }
                    else
                    {
                        JToken[] devices = content["device"].ToArray();

                        if (devices != null)
                        {
                            foreach (var device in devices)
                            {
                                string did = device["did"].ToString();
                                string mid = device["mid"].ToString();
                                string pname = device["pname"].ToString();
                                string Token = device["dtime"].ToString();

                                string mdeviceID = string.Empty;
                                // DeviceId is read from the user profile INI again for every
                                // device entry.
                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DeviceId", ref mdeviceID);

                                // An empty did never matches, even when the local DeviceId is also
                                // empty.
                                if (!string.IsNullOrEmpty(did) && did == mdeviceID)
                                {
                                    RemoteLog.Write_Trace("stage 2 details, did : " + did + ", mid : " + mid + ", pname : " + pname + ", token : " + Token);
                                    WebManageDataDetails resetWebdata = new WebManageDataDetails();
                                    resetWebdata.DataType = ChannelType.adoption;
                                    resetWebdata.Username = username;
                                    resetWebdata.ProfileName = pname;
                                    resetWebdata.Data = "1";
                                    DataReceived(resetWebdata);
                                    RemoveAdoptionDetails(did, mid, pname, Token);

                                    if (AdoptMachineReceived != null)
                                    {
                                        AdoptMachineReceived(username, profilename);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // Worked case: a dtime 3 days before the server time gives
                                        // a diff of 3 days, which is more than 2, so the entry is
                                        // removed. If either conversion gives null, diff.Value
                                        // throws, the inner catch logs it, and the entry is kept
                                        // for the next poll.
                                        DateTime? Time = Util.LongtoDatetime(Token);

                                        DateTime? now = Util.LongtoDatetime(channelParam.TokenServerTime.GetServerTime());
                                        TimeSpan? diff = now - Time;

                                        if (diff.Value.TotalDays > 2)
                                        {
                                            RemoteLog.Write_Trace("GetAdoptedMachineList Idle state, did : " + did + ", mid : " + mid + ", pname : " + pname + ", token : " + Token);
                                            RemoveAdoptionDetails(did, mid, pname, Token);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        RemoteLog.Write_Trace("Exception in old device removal, did : " + did + ", mid : " + mid + ", pname : " + pname + ", token : " + Token);
                                    }

                                }
                            }
                        }
                    }
                }
                #endregion Adoption monitor Machine process
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception in GetAdoptedMachineList : " + ex.Message);
            }
        }

        /// <summary>
        /// Asks the server to delete one adoption entry (rm=1) at /cbpush, sending the same did,
        /// pname, mid and dtime it was listed with. The old API uses the BROWSERCHANNEL suffix; the
        /// other branch uses the literal "_browser". Failures are only logged.
        /// </summary>
        private void RemoveAdoptionDetails(string deviceID, string macID, string profileName, string token)
        {
            string outdata = string.Empty;

            try
            {
                if (RemoteUtil.RunOldAPI)
                {
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/cbpush", "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + WebManageConstants.BROWSERCHANNEL) + "&did=" + HttpUtility.UrlEncode(deviceID) + "&pname=" + HttpUtility.UrlEncode(profileName) + "&mid=" + HttpUtility.UrlEncode(macID) + "&dtime=" + HttpUtility.UrlEncode(token) + "&rm=1&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                }
                else
                {
                    RemoteLog.Write_Trace("In adopt else condition");
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/cbpush", "?cname=" + HttpUtility.UrlEncode(UsernameforChannel + "_browser") + "&did=" + HttpUtility.UrlEncode(deviceID) + "&pname=" + HttpUtility.UrlEncode(profileName) + "&mid=" + HttpUtility.UrlEncode(macID) + "&dtime=" + HttpUtility.UrlEncode(token) + "&rm=1&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                }
                RemoteLog.Write_Trace("Adopted machine removal success, outdata : " + outdata);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Adopted machine removal failed");
            }
        }

        #region - start stop channels

        /// <summary>
        /// Acts only when the machine-active timer is off. It switches the timer on, sends one
        /// alive ping at once instead of waiting 26 seconds, and raises BrowserCollectionChanged
        /// with false. The parsers call it for every fresh entry, and calls made while the timer is
        /// already on do nothing.
        /// </summary>
        private void startMachineChannels()
        {
            try
            {
                if (!timer_MachineActive.Enabled)
                {
                    timer_MachineActive.Enabled = true;
                    WriteActiveTimeinServer();

                    if (BrowserCollectionChanged != null)
                    {
                        BrowserCollectionChanged(username, channelParam.UsernameforChannel, ServerIP + ":" + PortNo, channelParam.TokenServerTime, false);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The counterpart of startMachineChannels: it acts only when the timer is on, switches it
        /// off and raises BrowserCollectionChanged with true.
        /// </summary>
        private void stoptMachineChannels()
        {
            try
            {
                if (timer_MachineActive.Enabled)
                {
                    timer_MachineActive.Enabled = false;
                    if (BrowserCollectionChanged != null)
                    {
                        BrowserCollectionChanged(username, channelParam.UsernameforChannel, ServerIP + ":" + PortNo, channelParam.TokenServerTime, true);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        
        #endregion

        /// <summary>
        /// Parses the "###"-separated, encrypted browser entries used by apps other than APPID "1".
        /// A fresh entry whose stage matches this machine and profile is added to the browser list.
        /// A fresh entry for another stage still starts the machine channels. Every fresh entry
        /// also starts a thread for a non-forced server update. A stale entry is dropped from the
        /// list, and its raw text is pruned from the server channel.
        /// </summary>
        private void SetMachineList(string sJsonOutData)
        {
            #region MyRegion
            List<string> browserids = new List<string>();
            try
            {
                if (!isRemoteManageEnabled)
                {
                    return;
                }
                List<string> removebrowserlist = new List<string>();
                string contentvalues = Util.GetJsonAttribValue(WebManageConstants.CONTENT, sJsonOutData);
                if (!string.IsNullOrEmpty(contentvalues))
                {
                    string[] browserdetails = contentvalues.Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string browser in browserdetails)
                    {
                        string decodedata = Util.DecryptContent(browser);
                        //Browser details bid , time , stage
                        string browserID = Util.GetAttributeValue("browserid=\"", decodedata);
                        string time = Util.GetAttributeValue("time=\"", decodedata);
                        string stage = Util.GetAttributeValue("stage=\"", decodedata);

                        DateTime? Time = Util.LongtoDatetime(time);

                        // When the server time cannot be converted, the local clock is used
                        // instead.
                        DateTime now = Util.LongtoDatetime(channelParam.TokenServerTime.GetServerTime()) ?? DateTime.Now;

                        if (Time.HasValue)
                        {
                            // Only the difference decides freshness. An entry 3 minutes old counts
                            // as active and sets a 5-second poll; an entry 7 minutes old is stale.
                            // An entry time ahead of now gives a negative difference and also
                            // counts as fresh.
                            if ((now - Time.Value).TotalMinutes < 5)
                            {
                                // stage is URL-decoded before it is compared with UUID +
                                // profilename, so it matches only this machine's profile.
                                if (HttpUtility.UrlDecode(stage) == (UUID + profilename))
                                {
                                    if (!connectedbrowserlist.Contains(browserID))
                                    {
                                        connectedbrowserlist.Add(browserID);
                                        startMachineChannels();
                                    }

                                    // A pending propagation flag forces a full write once, and the
                                    // flag is then reset for the whole process.
                                    if (RemoteUtil.IsDataPropagated)
                                    {
                                        RemoteLog.Write_Trace("Backward propagation started, stage : " + stage);
                                        UpdatePersistentStorage(true);
                                        RemoteUtil.IsDataPropagated = false;
                                    }
                                }
                                else
                                {
                                    browserids.Add(browserID);
                                    startMachineChannels();
                                }

                                // One thread per fresh entry on each poll. The static
                                // persistentlock makes these threads run one after another.
                                new Thread(() => { UpdatePersistentStorage(false); }).Start();

                                BrowserThreadSleep = 5000;
                            }
                            else
                            {
                                if (connectedbrowserlist.Contains(browserID))
                                {
                                    connectedbrowserlist.Remove(browserID);
                                }
                                removebrowserlist.Add(browser);
                            }
                        }

                        // Both checks sit inside the loop, so they run after each entry.
                        // RemoveInActiveBrowsers can therefore be called several times in one poll
                        // with a growing stale list.
                        if (browserids.Count == 0 && connectedbrowserlist.Count == 0)
                        {
                            BrowserThreadSleep = 10000;
                        }

                        if (removebrowserlist.Count > 0)
                        {
                            RemoveInActiveBrowsers(contentvalues, removebrowserlist);
                        }
                    }
                }
                else
                {
                    // Empty content means no browsers. Clearing the list fires ItemsCleared, which
                    // stops all channels.
                    connectedbrowserlist.Clear();
                }
            }
            catch (Exception ex)
            {

            }
            #endregion MyRegion
        }

        /// <summary>
        /// JSON version of SetMachineList, used for APPID "1", reading bid, time and stage from
        /// content.browser. Freshness and stage matching follow the same 5-minute rule. This
        /// version starts no server-update thread per entry, and it deletes stale entries one by
        /// one through RemoveBrowserDetails instead of pushing back a pruned list.
        /// </summary>
        private void SetBrowserDetails(string sJsonOutData)
        {
            List<string> browserids = new List<string>();
            try
            {
                if (!isRemoteManageEnabled)
                {
                    return;
                }

                List<string> removebrowserlist = new List<string>();
                JObject j = JObject.Parse(sJsonOutData);
                JToken content = j[WebManageConstants.CONTENT];
                if (content != null)
                {
                    JToken[] browserdetails = content["browser"].ToArray();
                    string browserID = string.Empty;
                    string stage = string.Empty;
                    string time = string.Empty;

                    if (browserdetails != null)
                    {
                        foreach (var browser in browserdetails)
                        {
                            //Browser details bid , time , stage
                            browserID = browser["bid"].ToString();
                            time = browser["time"].ToString();
                            stage = browser["stage"].ToString();

                            DateTime? Time = Util.LongtoDatetime(time);
                            DateTime now = Util.LongtoDatetime(channelParam.TokenServerTime.GetServerTime()) ?? DateTime.Now;

                            if (Time.HasValue)
                            {
                                if ((now - Time.Value).TotalMinutes < 5)
                                {
                                    if (HttpUtility.UrlDecode(stage) == (UUID + profilename))
                                    {
                                        {
                                            if (!connectedbrowserlist.Contains(browserID))
                                            {
                                                connectedbrowserlist.Add(browserID);
                                                startMachineChannels();
                                            }
                                        }

                                        if (RemoteUtil.IsDataPropagated)
                                        {
                                            RemoteLog.Write_Trace("Backward propagation started, stage : " + stage);
                                            UpdatePersistentStorage(true);
                                            RemoteUtil.IsDataPropagated = false;
                                        }
                                    }
                                    else
                                    {
                                        browserids.Add(browserID);
                                        startMachineChannels();
                                    }

                                    BrowserThreadSleep = 5000;
                                }
                                else
                                {
                                    if (connectedbrowserlist.Contains(browserID))
                                    {
                                        connectedbrowserlist.Remove(browserID);
                                    }
                                    // The stale entry is stored as JSON text and parsed again
                                    // further down to get its fields for the delete request.
                                    removebrowserlist.Add(browser.ToString());
                                }
                            }
                        }
                    }

                    // The sleep resets to 10 seconds only when no fresh entry was seen in this
                    // poll and no browser remains in the list.
                    if (browserids.Count == 0 && connectedbrowserlist.Count == 0)
                    {
                        BrowserThreadSleep = 10000;
                    }

                    // The bid, stage and time of every stale entry in removebrowserlist are passed here.
                    if (removebrowserlist.Count > 0)
                    {
                        foreach (string staleBrowser in removebrowserlist)
                        {
                            JObject staleEntry = JObject.Parse(staleBrowser);
                            RemoveBrowserDetails(staleEntry["bid"].ToString(), staleEntry["stage"].ToString(), staleEntry["time"].ToString(), profilename);
                        }
                    }
                }
                else
                {
                    connectedbrowserlist.Clear();
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes each stale entry together with its "###" separator from the full content string.
        /// If anything is left, that remainder is pushed back with PS=2; if nothing is left, the
        /// channel is cleared. For example, "A###B###C###" with B stale pushes "A###C###", and
        /// "B###" with B stale sends a clear.
        /// </summary>
        private void RemoveInActiveBrowsers(string browsers, List<string> removebrowserlist)
        {
            string outdata = string.Empty;
            try
            {
                foreach (string browser in removebrowserlist)
                {
                    browsers = browsers.Replace(browser + "###", string.Empty);
                }

                if (!string.IsNullOrEmpty(browsers))
                {
                    if (RemoteUtil.RunOldAPI)
                    {
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.OLDPUSH, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + WebManageConstants.BROWSERCHANNEL) + "&" + WebManageConstants.CONTENT + "=" + HttpUtility.UrlEncode(browsers) + "&ps=2&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                    }
                    else
                    {
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.PUSH) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(UsernameforChannel + WebManageConstants.BROWSERCHANNEL) + "&" + WebManageConstants.CONTENT + "=" + Util.EncryptContent(browsers) + "&" + WebManageConstants.PS + "=2&" + WebManageConstants.CON + "=1&" + WebManageConstants.ST + "=" + channelParam.TokenServerTime.Token, string.Empty, objUtil.GetProxyStatus(), "GET", ref outdata);
                    }
                }
                else if (RemoteUtil.RunOldAPI)
                {
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.OLDCLEAR, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + WebManageConstants.BROWSERCHANNEL) + "&" + WebManageConstants.SEQ + "=1&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                }
                else
                {
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.CLEAR) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(UsernameforChannel + WebManageConstants.BROWSERCHANNEL) + "&" + WebManageConstants.SEQ + "=1&" + WebManageConstants.CON + "=1&" + WebManageConstants.ST + "=" + channelParam.TokenServerTime.Token, string.Empty, objUtil.GetProxyStatus(), "GET", ref outdata);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Asks the server to delete one browser entry (rm=1) by bid, stage and time for the given
        /// profile. The same literal "_browser" and BROWSERCHANNEL split as RemoveAdoptionDetails
        /// applies. Failures are only logged.
        /// </summary>
        private void RemoveBrowserDetails(string browserID, string stage, string time, string profName)
        {
            string outdata = string.Empty;
            try
            {
                if (RemoteUtil.RunOldAPI)
                {
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/cbpush", "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + WebManageConstants.BROWSERCHANNEL) + "&pname=" + HttpUtility.UrlEncode(profName) + "&bid=" + HttpUtility.UrlEncode(browserID) + "&stage=" + HttpUtility.UrlEncode(stage) + "&time=" + HttpUtility.UrlEncode(time) + "&rm=1&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                }
                else
                {
                    RemoteLog.Write_Trace("In Browser else condition");
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/cbpush", "?cname=" + HttpUtility.UrlEncode(UsernameforChannel + "_browser") + "&pname=" + HttpUtility.UrlEncode(profName) + "&bid=" + HttpUtility.UrlEncode(browserID) + "&stage=" + HttpUtility.UrlEncode(stage) + "&time=" + HttpUtility.UrlEncode(time) + "&rm=1&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                }
                RemoteLog.Write_Trace("Browser detail success. outdata : " + outdata);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Browser detail deletion failed.");
            }
        }

        /// <summary>
        /// Routes outgoing data by channel type and mode. Progress goes to every browser's
        /// ProgressChannel in polling mode, or over the socket when a browser is connected.
        /// register re-runs registration on the calling thread without opening the socket. Other
        /// websocket data goes over the socket and to the DB, and other polling data goes to
        /// persistent storage. Exceptions are swallowed.
        /// </summary>
        public void SendData(SendDataDetails datatosend)
        {
            try
            {
                if (datatosend.channeltype == ChannelType.progress )
                {
                    if (!channelParam.IsWebSock)
                    {
                        foreach (List<ChannelReadWrite> item in browserchannellist.Values)
                        {
                            // Each list built by CreateChannelsForBrowser holds one
                            // ProgressChannel, which keeps only the latest progress string until
                            // its own polling sends it.
                            ChannelReadWrite channel = item.First(channelitem => channelitem.GetType() == typeof(ProgressChannel));
                            if (channel != null)
                            {
                                channel.CurrentProgressStatus = datatosend.datatosend;
                            }
                        }
                    }
                    else
                    {
                        if (wsClient != null && IsBrowserConnected())
                        {
                            wsClient.SendMessage(datatosend.JObjectContent, ChannelType.progress, null);
                        }
                    }
                }
                else if (datatosend.channeltype == ChannelType.register)
                {
                    // Runs synchronously, so a failing registration blocks this caller through the
                    // 10-minute retry sleeps until it succeeds or stop is set.
                    RegisterMachineDetails(true);
                }
                else if (channelParam.IsWebSock)
                {
                    // The socket send needs JSON content and an open connection. backupstatus is
                    // never sent over the socket, though its datatowrite is still stored below.
                    if (datatosend.JObjectContent != null && wsClient.IsConnected && datatosend.channeltype != ChannelType.backupstatus) // Ignore websock send for backupstatus
                    {
                        wsClient.SendMessage(datatosend.JObjectContent, datatosend.channeltype, null);                        
                    }
                    if (datatosend.datatowrite != null)
                    {
                        // schedulerdelete is the only type that deletes a DB record; every other
                        // type inserts.
                        if (datatosend.channeltype == ChannelType.schedulerdelete)
                        {
                            DBReadWrite.Instance.ProcessRequest(channelParam.ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(channelParam.UsernameforChannel) + "/", contentDetails, datatosend.datatowrite, datatosend.channeltype, channelParam.TokenServerTime.Token, DBChannelType.delete);
                        }
                        else
                        {
                            DBReadWrite.Instance.ProcessRequest(channelParam.ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(channelParam.UsernameforChannel) + "/", contentDetails, datatosend.datatowrite, datatosend.channeltype, channelParam.TokenServerTime.Token, DBChannelType.insert);
                        }
                    }
                }
                else
                {
                    ServerStorageWrite(datatosend);                    
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The polling-mode write path. datatowrite must be a string, and datatosend is passed on
        /// as the backup set name that ends the storage key.
        /// </summary>
        void ServerStorageWrite(SendDataDetails datatosend)
        {
            try
            {
                PersistantStorageWrite(datatosend.channeltype, (string)datatosend.datatowrite, datatosend.datatosend);
            }
            catch (Exception ex)
            {

            }
        }
		#region - Persistent Storage
		/// <summary>
		/// Builds the storage key as UsernameforChannel + machine UUID + profilename + a per-type
		/// suffix and writes it. For example, a scheduler write for profile "P" uses
		/// UsernameforChannel + UUID + "P" + "_sch". Log keys leave out the profile for APPID "1".
		/// startstop and log use their own writer methods. Types not listed are ignored without any
		/// error.
		/// </summary>
		void PersistantStorageWrite(ChannelType channeltype, string datatowrite, string backupsetname)
        {
            if (channeltype == ChannelType.backupset)
            {
                PersistentStorageReadWrite.Instance.Write(ServerIP, PortNo, UsernameforChannel + objUtil.GetUUID(true) + profilename + backupsetname, datatowrite, channelParam.TokenServerTime.Token);
            }
            else if (channeltype == ChannelType.backupstatus)
            {
                PersistentStorageReadWrite.Instance.Write(ServerIP, PortNo, UsernameforChannel + objUtil.GetUUID(true) + profilename + "_bkpstatus", datatowrite, channelParam.TokenServerTime.Token);
            }
            else if (channeltype == ChannelType.scheduler)
            {
                PersistentStorageReadWrite.Instance.Write(ServerIP, PortNo, UsernameforChannel + objUtil.GetUUID(true) + profilename + "_sch", datatowrite, channelParam.TokenServerTime.Token);
            }
            else if (channeltype == ChannelType.settings)
            {
                PersistentStorageReadWrite.Instance.Write(ServerIP, PortNo, UsernameforChannel + objUtil.GetUUID(true) + profilename + "_setting", datatowrite, channelParam.TokenServerTime.Token);
            }
            else if (channeltype == ChannelType.log)
            {
                string sPData = APPID == "1" ? string.Empty : profilename;
                PersistentStorageReadWrite.Instance.WriteLog(ServerIP, PortNo, UsernameforChannel + objUtil.GetUUID(true) + sPData + "_log", datatowrite, channelParam.TokenServerTime.Token);
            }
            else if (channeltype == ChannelType.startstop)
            {
                PersistentStorageReadWrite.Instance.WriteRemoteManageStatus(ServerIP, PortNo, UsernameforChannel + objUtil.GetUUID(true) + profilename + "_accstatus", datatowrite, channelParam.TokenServerTime.Token);
            }
            else if (channeltype == ChannelType.bkpsetnames)
            {
                PersistentStorageReadWrite.Instance.Write(ServerIP, PortNo, UsernameforChannel + objUtil.GetUUID(true) + profilename + "_bkpnames", datatowrite, channelParam.TokenServerTime.Token);
            }
            else if (channeltype == ChannelType.archivecleanup)
            {
                PersistentStorageReadWrite.Instance.Write(ServerIP, PortNo, UsernameforChannel + objUtil.GetUUID(true) + profilename + "_archivecleanup", datatowrite, channelParam.TokenServerTime.Token);
            }
        }

        /// <summary>
        /// Reads an old machine's stored data during adoption. The key is built the same way as in
        /// PersistantStorageWrite, but with the given old machine ID and profile instead of this
        /// machine's. For example, defaultbackupset with profile "P" reads UsernameforChannel +
        /// oldMacID + "P" + "Default BackupSet_P". Unlisted types and exceptions return an empty
        /// string.
        /// </summary>
        public string PersistantStorageRead(string oldMacProfile, string oldMacID, ChannelType channelType)
        {
            string returndata = string.Empty;
            try
            {
                if (channelType == ChannelType.defaultbackupset)
                {
                    string csetName = "Default BackupSet_" + oldMacProfile;
                    returndata = PersistentStorageReadWrite.Instance.Read(ServerIP, PortNo, UsernameforChannel + oldMacID + oldMacProfile + csetName, channelParam.TokenServerTime.Token); 
                }
                else if (channelType == ChannelType.localbackupset)
                {
                    string cName = "LocalBackupSet_" + oldMacProfile;
                    returndata = PersistentStorageReadWrite.Instance.Read(ServerIP, PortNo, UsernameforChannel + oldMacID + oldMacProfile + cName, channelParam.TokenServerTime.Token);
                }
                else if (channelType == ChannelType.scheduler)
                {
                    returndata = PersistentStorageReadWrite.Instance.Read(ServerIP, PortNo, UsernameforChannel + oldMacID + oldMacProfile + "_sch", channelParam.TokenServerTime.Token);
                }
                else if (channelType == ChannelType.settings)
                {
                    returndata = PersistentStorageReadWrite.Instance.Read(ServerIP, PortNo, UsernameforChannel + oldMacID + oldMacProfile + "_setting", channelParam.TokenServerTime.Token);
                }
                return returndata;
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in PersistantStorageRead, " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads all DB tables in one request: those of an old machine/profile when IsPropdata is
        /// false, or the propagation store under "/prop/" when it is true. The propagation read
        /// puts UsernameforChannel in aname, pname and mid. It returns the content object, or null
        /// on failure.
        /// </summary>
        public object WebsockDBReadAllTables(string oldMacProfile, string oldMacID, bool IsPropdata)
        {
            object returndata = null;
            try
            {
                DBResult dbresult;

                if (!IsPropdata)
                {
                    dbresult = DBReadWrite.Instance.ProcessRequest(channelParam.ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(channelParam.UsernameforChannel) + "/", new ContentDetails()
                    {
                        cname = Username,
                        aname = UsernameforChannel,
                        pname = oldMacProfile,
                        mid = oldMacID
                    }, string.Empty, ChannelType.all, channelParam.TokenServerTime.Token, DBChannelType.read);
                }
                else
                {
                    dbresult = DBReadWrite.Instance.ProcessRequest(channelParam.ServerIP, PortNo, Util.ConvertToBase64forWebsockURL(channelParam.UsernameforChannel) + "/prop/", new ContentDetails()
                    {
                        cname = Username,
                        aname = UsernameforChannel,
                        pname = UsernameforChannel,
                        mid = UsernameforChannel
                    }, string.Empty, ChannelType.all, channelParam.TokenServerTime.Token, DBChannelType.read);
                }               

                if (dbresult.Status && dbresult.Data != null)
                {
                    DBJsonFormat dbjsonformat = JsonConvert.DeserializeObject<DBJsonFormat>(dbresult.Data.ToString());
                    if (dbjsonformat != null && dbjsonformat.content != null)
                    {
                        returndata = dbjsonformat.content;
                    }
                }
                return returndata;
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in PersistantStorageRead, " + ex.Message);
                return returndata;
            }
        }

        #endregion

        #region - Write methods
        /// <summary>
        /// Pushes "&lt;item alivetime=...&gt;" with the current server time, encrypted, to this
        /// machine/profile's "_sysalive" channel. When the server time equals NOOP after
        /// lowercasing, nothing is sent. Failures are swallowed so the timer keeps running.
        /// </summary>
        private void WriteActiveTimeinServer()
        {
            string outdata = string.Empty;
            try
            {
                string serverTime = channelParam.TokenServerTime.GetServerTime();
                if (serverTime.ToLowerInvariant() != WebManageConstants.NOOP)
                {
                    string sActiveMachineDetails = string.Format("<item alivetime=\"{0}\"/>", serverTime);

                    if (RemoteUtil.RunOldAPI)
                    {
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.OLDPUSH, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + objUtil.GetUUID(true) + profilename + "_sysalive") + "&" + WebManageConstants.CONTENT + "=" + Util.EncryptContent(sActiveMachineDetails) + "&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                    }
                    else
                    {
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.PUSH) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(UsernameforChannel + objUtil.GetUUID(true) + profilename + "_sysalive") + "&" + WebManageConstants.CONTENT + "=" + Util.EncryptContent(sActiveMachineDetails) + "&" + WebManageConstants.CON + "=1" + "&" + WebManageConstants.ST + "=" + channelParam.TokenServerTime.Token, string.Empty, objUtil.GetProxyStatus(), "GET", ref outdata);
                    }
                }
            }
            catch
            {

            }
        }

        void timer_BkpStatus_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

		#endregion

		#region - Propagation
		/// <summary>
		/// Reads the "_prop_serv" channel once and returns the decrypted content. When TYPE is
		/// empty or NOOP it instead writes UpdatePersistant=1 into the user profile INI and returns
		/// an empty string. Exceptions return whatever had been read so far.
		/// </summary>
		public string ReadPropagationChannel()
        {
            string outdata = String.Empty;
            string sJsonOutData = String.Empty;
            string returndata = string.Empty;
            try
            {
                if (RemoteUtil.RunOldAPI)
                {
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.OLDSUB, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(UsernameforChannel + "_" + "prop_serv") + "&seq=1&ps=1" + "&st=" + channelParam.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                }
                else
                {
                    httpcall.HttpWebManagePost(ServerIP + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.SUB) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(UsernameforChannel + "_" + "prop_serv") + "&" + WebManageConstants.SEQ + "=1&" + WebManageConstants.PS + "=1&" + WebManageConstants.CON + "=1&" + WebManageConstants.ST + "=" + channelParam.TokenServerTime.Token, string.Empty, objUtil.GetProxyStatus(), "GET", ref outdata);
                }
                
                string temp = Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata);
                if (!String.IsNullOrEmpty(temp) && temp != WebManageConstants.NOOP)
                {
                    sJsonOutData = Util.GetJsonAttribValue(WebManageConstants.CONTENT, outdata);
                    returndata = Util.DecryptContent(sJsonOutData);
                }
                else
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", "1");
                }
            }
            catch (Exception ex)
            {

            }
            return returndata;
        }
		#endregion

		#region - Re Register & Get new token
		/// <summary>
		/// Re-registers over HTTP whatever the mode is, ignoring the result, and then restarts
		/// TokenServerTime so later requests carry a new token.
		/// </summary>
		public void ReRegisterandGetNewToken()
        {
            try 
	        {
                Register();
                channelParam.TokenServerTime.StartServerTime(ServerIP, PortNo, false);

	        }
	        catch (Exception ex)
	        {
                RemoteLog.Write_Trace("ReRegisterandGetNewToken: " + ex.Message);
	        }
        }
        #endregion
        /// <summary>
        /// Static variant that needs no instance: it builds its own HttpConnect and Util from the
        /// given parameters and reads the "_master_prop_serv" channel once. Unlike
        /// ReadPropagationChannel, it writes nothing to the user profile on an empty reply.
        /// </summary>
        public static string ReadMasterPropagationChannel(RemoteManageUtil.ChannelParams channelParamObj)
        {
            string outdata = String.Empty;
            string sJsonOutData = String.Empty;
            string returndata = string.Empty;
            try
            {
                HttpConnect httpcall = new HttpConnect(channelParamObj.AppPath, channelParamObj.ExePath);
                Util objUtil = new Util(channelParamObj.AppPath, channelParamObj.ExePath);
                if (RemoteUtil.RunOldAPI)
                {
                    httpcall.HttpWebManagePost(channelParamObj.ServerIP + ":" + channelParamObj.PortNo, "/" + WebManageConstants.OLDSUB, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(channelParamObj.UsernameforChannel + "_" + "master_prop_serv") + "&seq=1&ps=1" + "&st=" + channelParamObj.TokenServerTime.Token, objUtil.GetProxyStatus(), RemoteUtil.UseHttps ? "POST" : "GET", ref outdata);
                }
                else
                {
                    httpcall.HttpWebManagePost(channelParamObj.ServerIP + ":" + channelParamObj.PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.SUB) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(channelParamObj.UsernameforChannel + "_" + "master_prop_serv") + "&" + WebManageConstants.SEQ + "=1&" + WebManageConstants.PS + "=1&" + WebManageConstants.CON + "=1&" + WebManageConstants.ST + "=" + channelParamObj.TokenServerTime.Token, string.Empty, objUtil.GetProxyStatus(), "GET", ref outdata);
                }

                string temp = Util.GetJsonAttribValue(WebManageConstants.TYPE, outdata);
                if (!String.IsNullOrEmpty(temp) && temp != WebManageConstants.NOOP)
                {
                    sJsonOutData = Util.GetJsonAttribValue(WebManageConstants.CONTENT, outdata);
                    returndata = Util.DecryptContent(sJsonOutData);
                }
            }
            catch (Exception ex)
            {

            }
            return returndata;
        }

		#region - Remote Manage
		/// <summary>
		/// Disabling stops the channels but leaves the monitor thread and timers alive, and it
		/// clears the browser list, which fires ItemsCleared. The monitor loop then idles until the
		/// flag is set again. Enabling reopens the socket in websocket mode; in polling mode the
		/// monitor simply resumes on its next pass.
		/// </summary>
		public void DisableEnableRemoteManage(bool enable)
        {
            try
            {
                isRemoteManageEnabled = enable;
                if (!enable)
                {
                    StopAllChannels(false);
                    connectedbrowserlist.Clear();
                }
                else if (IsWebsock)
                {
                    StartWebsockChannel();
                }
            }
            catch
            {

            }
        }
        #endregion
    }
}
