/*
 * Long-polls the server for one user's master propagation channel and reports the client's alive
 * and backup status to the admin server. The constructor copies ChannelParams, creates the HTTP
 * and utility objects and sends one alive report before returning. StartPollingThread runs
 * StartPolling on a new thread. Each pass of that loop sends a subscribe request, and when the
 * message's sequence number differs from the last one, it decrypts the content and raises
 * MasterPropagationDataReceived. It renews the token on authentication failure and sends a
 * periodic alive report. Every request picks its URL layout from RemoteUtil.RunOldAPI, and a RESET
 * reply to an alive report switches that flag to the old layout.
 */
using System;
using System.Collections.Generic;
using RemoteManagement.RemoteManageUtil;
using System.Threading;
using System.Windows.Forms;
using System.Web;
using Util = IDComponent.Utility;
namespace RemoteManagement.Channels
{
    public class MasterPropagationChannel
    {
        private string UsernameforChannel = string.Empty;
        private string APPPATH = string.Empty;
        private string EXEPATH = string.Empty;
        private string computername =string.Empty;
        private string macid = string.Empty;
        /// <summary>
        /// This string is removed from UsernameforChannel wherever the aname parameter is built.
        /// </summary>
        private string ELMERAID = "_295A88EC";        
        private string IBCOMMON = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;        
        private string nickname = string.Empty;
        /// <summary>
        /// Only the old-layout requests send this version; new-layout requests always send evs004.
        /// </summary>
        private string evsVers = string.Empty;
        IDComponent.Connect.HttpConnect httpcall = null;
        Util.Util objUtil = null;
        System.Windows.Forms.Timer clientdetailsUpdatetoAdmin = null;
        public string ServerIP { get; set; }
        public string PortNo { get; set; }

        public delegate void MasterPropagationDataReceivedHandler(string username, string data, bool IsMemoryCall);

        public event MasterPropagationDataReceivedHandler MasterPropagationDataReceived;

        public string UserName { get; set; }    
        RemoteManagement.RemoteManageUtil.ServerTime servertoken = null;
        /// <summary>
        /// Shared by every UpdateAliveTimetoAdmin call on this instance, so the response is logged
        /// once every 12 alive reports.
        /// </summary>
        private int CALL_COUNT;

        /// <summary>
        /// Makes a network call through UpdateAliveTimetoAdmin before it returns.
        /// </summary>
        public MasterPropagationChannel(ChannelParams channelParamsObj, bool IsItOldAPI=false)
        {
            APPPATH = channelParamsObj.AppPath;
            EXEPATH = channelParamsObj.ExePath;
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        
            this.UserName = channelParamsObj.Username;
            this.UsernameforChannel = channelParamsObj.UsernameforChannel;
            this.ServerIP = channelParamsObj.ServerIP;
            this.PortNo = channelParamsObj.PortNo;
            servertoken = channelParamsObj.TokenServerTime;
            this.computername = channelParamsObj.MachineName;
            this.macid = channelParamsObj.SytemUUID;
            httpcall = new IDComponent.Connect.HttpConnect(APPPATH,EXEPATH);
            objUtil = new Util.Util(APPPATH, EXEPATH);
            // Chosen once from RemoteUtil.UseHttps; a later change to UseHttps does not update it.
            evsVers = RemoteUtil.UseHttps ? "evs004" : "evs003";
            // Reports the client as alive when it registers, without a last-activity time.
            UpdateAliveTimetoAdmin(false);
            RemoteLog.Write_Trace("MP registered for " + this.UserName + ":::" + ServerIP);
        }

        public Boolean Stop { get; set; }
        /// <summary>
        /// Raises the event only for non-empty data, always with IsMemoryCall set to true.
        /// </summary>
        private  void ParseData(string httpcallOutData)
        {
            
            RemoteLog.Write_Trace("MasterPropagationChannel: " + UserName);
            if (!string.IsNullOrEmpty(httpcallOutData))            
                if (MasterPropagationDataReceived != null)   
                    MasterPropagationDataReceived(UserName, httpcallOutData, true);   
                
        }
        /// <summary>
        /// The new Thread is a foreground thread by default, so the process keeps running until
        /// Stop ends the loop or an exception ends it.
        /// </summary>
        public void StartPollingThread() // start the polling thread.
        {
            try
            {
                Thread polling = new Thread(() => StartPolling());
                polling.Start();
            }
            catch (Exception)
            {
            }
        }

        void StartPolling() // polling thread function, this will strat the polling.
        {            
            #region Declarations
            // The old layout URL-encodes the channel name "<UsernameforChannel>_master_prop_grp";
            // the new layout encrypts it.
            string cname = RemoteUtil.RunOldAPI ? HttpUtility.UrlEncode(UsernameforChannel + "_master_prop_grp") : Util.Util.EncryptContent(UsernameforChannel + "_master_prop_grp");
            // The prefix is "&" in the new layout because the request path there already holds
            // "?API_ID=". The request always sends SEQ=1; lastmessageseqno is only compared
            // locally and never sent.
            string cnameHttpparam = string.Format(((RemoteUtil.RunOldAPI ? "?" : "&")) + WebManageConstants.CNAME + "={0}" + "&"+ WebManageConstants.SEQ+"=1", cname);
            // Holds the last sequence number seen, so that a message repeated with the same number
            // is not parsed twice.
            long lastmessageseqno=0;
            string apicommand = string.Empty;
            string data = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : RemoteUtil.GetAPICommand(WebManageConstants.SUB);
            // Read once when the thread starts, so a later proxy change does not reach this loop.
            bool proxyStatus = objUtil.GetProxyStatus();
            // Counts authentication failures in a row and is reset when a poll succeeds; once past
            // 3, every further failure in the run adds the 15 minute wait.
            int count = 0;
            // Counts loop passes and decides when an alive report is sent.
            int loopcount=0;
            #endregion 
            RemoteLog.Write_Trace("Started MP Channel: " + UserName);
            try
            {
                RemoteLog.Write_Trace("msst: " + servertoken.GetServerTime());
                // A do-while, so at least one subscribe request goes out even if Stop is already
                // true.
                do
                {
                    #region Subscribe request
                    if (RemoteUtil.RunOldAPI)
                    {
                        // The old layout uses POST over HTTPS and GET otherwise, and appends the
                        // token as "&st=".
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo + "/", data, cnameHttpparam + "&st=" + servertoken.Token, proxyStatus, RemoteUtil.UseHttps ? "POST" : "GET", ref apicommand);
                    }
                    else
                    {
                        // The new layout always uses GET. The path ends in API_ID=, and the
                        // subscribe command is passed as the next argument.
                        httpcall.HttpWebManagePost(ServerIP + ":" + PortNo + "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=", data, cnameHttpparam + "&" + WebManageConstants.CON + "=1&" + WebManageConstants.ST + "=" + servertoken.Token, proxyStatus, "GET", ref apicommand);
                    }
                    
                    #endregion

                    // With an empty response nothing is parsed, and the loop goes straight to the
                    // 20 second wait.
                    if (!string.IsNullOrEmpty(apicommand))  
                    {
                        #region Parse the Callback data                        
                        string datatype = Util.Util.GetJsonAttribValue(WebManageConstants.TYPE, apicommand);
                        // Both the new and the old data type names are accepted whichever layout
                        // is active; the comparison ignores case.
                        if (datatype.ToLowerInvariant() == WebManageConstants.DATA || datatype.ToLowerInvariant() == WebManageConstants.OLDDATA)
                        {
                            count = 0;
                            // Any difference in the sequence number counts as new, not only a
                            // higher one. With lastmessageseqno 5, a reply with seq 5 is ignored;
                            // a reply with seq 6 is decrypted, passed to ParseData, and 6 is
                            // stored.
                            long receivedseq = Convert.ToInt64(Util.Util.ConvertToType("int64", Util.Util.GetJsonAttribValue(WebManageConstants.SEQ, apicommand)));
                            if (receivedseq != lastmessageseqno)
                            {
                                string contentvalue = Util.Util.GetJsonAttribValue(WebManageConstants.CONTENT, apicommand);
                                lastmessageseqno = receivedseq;
                                ParseData(Util.Util.DecryptContent(contentvalue));
                            }
                        }
                        else if (datatype.ToLowerInvariant() == WebManageConstants.OK || datatype.ToLowerInvariant() == WebManageConstants.NOOP)
                        {
                            #region Subscribe request ok
                            // A successful reply clears the failure count, and it takes the
                            // server's sequence number when one is present.
                            count = 0;
                            string currseq = Util.Util.GetJsonAttribValue(WebManageConstants.SEQ, apicommand);
                            if (!(string.IsNullOrEmpty(currseq)))
                                lastmessageseqno = Convert.ToInt64(Util.Util.ConvertToType("int64", currseq));
                            // The request parameters are rebuilt from the current RunOldAPI value,
                            // so a switch to the old layout made by UpdateAliveTimetoAdmin takes
                            // effect from here.
                            cnameHttpparam = string.Format(((RemoteUtil.RunOldAPI ? "?" : "&")) + WebManageConstants.CNAME + "={0}" + "&" + WebManageConstants.SEQ + "=1", cname);
                            data = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : RemoteUtil.GetAPICommand(WebManageConstants.SUB);
                            #endregion
                        }
                        else if (datatype.ToLowerInvariant() == WebManageConstants.USER_AUTHENTICATION_FAILED) // if the authentication is failed, get new token and update
                        {
                            RemoteLog.Write_Trace("Masterauth failed ::::" + count + "  serverip= " + ServerIP);
                            // The test is count > 3, so the first four failures in a row renew the
                            // token at once. From the fifth failure on, the loop waits 900000 ms
                            // (15 minutes), and Stop is not checked during that wait.
                            if (count>3) //if it is failed more than 3 times, wait for 15 mins and retry
                            {
                                RemoteLog.Write_Trace("MP 15 mins sleep");
                                Thread.Sleep(900000);
                            }
                            // Fetches a new token for this server; later requests read it from
                            // servertoken.Token.
                            servertoken.StartServerTime(ServerIP, PortNo, false);
                            count++;
                        }
                    #endregion
                    }
                    // Waits 20000 ms after every pass, whatever the reply was.
                    Thread.Sleep(20000);
                    loopcount++;
                    // The first alive report comes when loopcount reaches 45. Resetting it to 1
                    // means the next report comes after 44 more passes, about 44 × 20 s ≈ 14.7
                    // minutes plus the request time.
                    if(loopcount%45 == 0)
                    {
                        loopcount = 1;
                        UpdateAliveTimetoAdmin(false);
                    }
                }
                while (!Stop);
            }
            catch(Exception ex)
            {
                // Any exception ends the loop for good; nothing in this class restarts it.
                RemoteLog.Write_Trace(this.UserName +" Error MasterPropagationChannel: " + ex.ToString());
            }
            finally
            {
                RemoteLog.Write_Trace(this.UserName + "  MasterPropagationChannel stopped");
                
            }
        }

        /// <summary>
        /// Sends one alive report for each logged-in profile whose owner matches UserName, so
        /// several matching profiles produce several reports. The key of each pair is the profile
        /// name, and it is sent as the profile parameter.
        /// </summary>
        public void UpdateAliveTimetoAdmin(bool updatelastactivity)
        {
            try
            {

                foreach (KeyValuePair<string, string> kvp in objUtil.GetLoggedInProfileUsers())
                {
                    // The owner is compared with UserName ignoring case.
                    if (kvp.Value.ToLowerInvariant() == UserName.ToLowerInvariant())
                    {
                        nickname = objUtil.GetCompName(this.UserName);
                        var accStatus = RemoteUtil.GetAccStatus(APPPATH, EXEPATH, this.UserName, kvp.Key);
                        string cdpush_result = string.Empty;
                        string lastActivityParam = string.Empty;
                        if (updatelastactivity)
                        {
                            // The last-activity time is sent only when asked for; the calls shown
                            // here pass false.
                            lastActivityParam = "&" + WebManageConstants.LA + "=" + servertoken.GetServerTime();
                        }
                        // The alert is encrypted before it is tested for emptiness, so it is left
                        // out only when EncryptContent returns an empty string.
                        string alert = Util.Util.EncryptContent(RemoteUtil.GetAlerts(APPPATH, EXEPATH, this.UserName, kvp.Key));
                        // The old layout URL-encodes plain values, sends mid without encoding and
                        // uses evsVers. The new layout encrypts each value, sends CON=1, passes an
                        // empty data argument and always uses GET.
                        if (RemoteUtil.RunOldAPI)
                        {
                            httpcall.HttpWebManagePost(this.ServerIP + ":" + this.PortNo,
                                               "/" + WebManageConstants.OLDCDPUSH,
                                               "?cname=" + HttpUtility.UrlEncode(this.UserName)
                                               + "&aname=" + HttpUtility.UrlEncode(this.UsernameforChannel.Replace(ELMERAID, string.Empty))
                                               + "&pname=" + HttpUtility.UrlEncode(kvp.Key)
                                               + "&hname=" + HttpUtility.UrlEncode(computername)
                                               + "&mid=" + macid + "&type=win"
                                               + "&at=" + servertoken.GetServerTime() + "_" + accStatus
                                               + lastActivityParam
                                               + (!string.IsNullOrEmpty(alert) ? "&as=" + alert : string.Empty)
                                               + "&nname=" + HttpUtility.UrlEncode(nickname)
                                               + "&ver=" + evsVers + "&ct=0"
                                               + "&st=" + servertoken.Token,
                                               (objUtil.GetProxyStatus()),
                                               RemoteUtil.UseHttps ? "POST" : "GET",
                                               ref cdpush_result);
                        }
                        else
                        {
                            httpcall.HttpWebManagePost(this.ServerIP + ":" + this.PortNo,
                                               "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.CDPUSH) + "&"
                                               + WebManageConstants.CNAME + "=" + Util.Util.EncryptContent(this.UserName)
                                               + "&" + WebManageConstants.PNAME + "=" + Util.Util.EncryptContent(kvp.Key)
                                               + "&" + WebManageConstants.HNAME + "=" + Util.Util.EncryptContent(computername)
                                               + "&" + WebManageConstants.MID + "=" + Util.Util.EncryptContent(macid)
                                               + "&" + WebManageConstants.NNAME + "=" + Util.Util.EncryptContent(nickname)
                                               + "&" + WebManageConstants.ANAME + "=" + Util.Util.EncryptContent(this.UsernameforChannel.Replace(ELMERAID, string.Empty))
                                               + "&" + WebManageConstants.TYPE + "=win&"
                                               + WebManageConstants.AT + "=" + servertoken.GetServerTime() + "_" + accStatus
                                               + lastActivityParam
                                               + (!string.IsNullOrEmpty(alert) ? "&" + WebManageConstants.AS +"="+ alert : string.Empty)
                                               + "&" + WebManageConstants.VER + "=evs004&ct=0&"
                                               + WebManageConstants.CON + "=1&"
                                               + WebManageConstants.ST + "=" + servertoken.Token,
                                               string.Empty,
                                               (objUtil.GetProxyStatus()),
                                               "GET",
                                               ref cdpush_result);
                        }

                        // The test is case-sensitive, unlike the type tests in the polling loop.
                        // RESET changes the shared RunOldAPI flag and the constants, so every
                        // later request moves to the old layout.
                        if (Util.Util.GetJsonAttribValue(WebManageConstants.TYPE, cdpush_result) == WebManageConstants.RESET)
                        {
                            RemoteUtil.RunOldAPI = true;
                            WebManageConstants.ConvertToOldAPI();
                        }

                        // Calls 1, 13, 25 and so on are logged: the first call finds 0, and later
                        // calls log each time the counter has climbed back to 12.
                        if (CALL_COUNT % 12 == 0)
                        {
                            CALL_COUNT = 0;
                            RemoteLog.Write_Trace("[UpdateAliveTimetoAdmin] : " + cdpush_result);
                        }
                        CALL_COUNT++;
                    }

                }
            }
            catch (Exception e)
            {
                RemoteLog.Write_Trace("UpdateAliveTimetoAdmin: "+e.Message);
            }
        }

        #region BackupStatus
        /// <summary>
        /// Reports a backup status for one profile, and it always sends the alert and a
        /// last-activity time, which an alive report does not.
        /// </summary>
        public void UpdateBkpStatustoAdmin(string profilename, string status)
        {
            string backup_result = string.Empty;
            string bkpstatus = string.Empty;
            try
            {
                nickname = objUtil.GetCompName(this.UserName);
                // Reads LastBackupStatus from the INI file in the user's folder under APPPATH +
                // IBCOMMON.
                objUtil.ReadUserProfile(this.APPPATH + IBCOMMON + "\\" + this.UserName + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, "LastBackupStatus", ref bkpstatus);
                // Keeps only the third character as a suffix. A stored "abZ" gives "_Z", and with
                // status "S" the lbs value becomes "<time>_S_Z". A value shorter than 3 characters
                // gives no suffix.
                if ((!string.IsNullOrEmpty(bkpstatus)) && (bkpstatus).Length >= 3)
                    bkpstatus = "_" + (bkpstatus)[2].ToString();
                else
                    bkpstatus = string.Empty;

                var accStatus = RemoteUtil.GetAccStatus(APPPATH, EXEPATH, this.UserName, profilename);
                var alert = Util.Util.EncryptContent(RemoteUtil.GetAlerts(APPPATH, EXEPATH, this.UserName, profilename));
                // Logs cname and aname encrypted and pname URL-encoded, whichever layout is
                // active.
                RemoteLog.Write_Trace("[UpdateBkpStatustoAdmin-Content] :  + cname = " + Util.Util.EncryptContent(UserName) + " &aname=" + Util.Util.EncryptContent(UsernameforChannel.Replace(ELMERAID, string.Empty)) + "&pname=" + HttpUtility.UrlEncode(profilename) );

                if (RemoteUtil.RunOldAPI)
                {
                    httpcall.HttpWebManagePost(this.ServerIP + ":" + PortNo,
                                                    "/" + WebManageConstants.OLDCDPUSH,
                                                    "?cname=" + HttpUtility.UrlEncode(this.UserName)
                                                    + "&aname=" + HttpUtility.UrlEncode(this.UsernameforChannel.Replace(ELMERAID, string.Empty))
                                                    + "&pname=" + HttpUtility.UrlEncode(profilename)
                                                    + "&hname=" + HttpUtility.UrlEncode(computername)
                                                    + "&mid=" + macid + "&type=win"
                                                    + "&at=" + servertoken.GetServerTime() + "_" + accStatus
                                                    + "&as=" + alert
                                                    + "&lbs=" + servertoken.GetServerTime() + "_" + status + bkpstatus
                                                    + "&la=" + servertoken.GetServerTime()
                                                    + "&nname=" + HttpUtility.UrlEncode(nickname)
                                                    + "&ver=" + evsVers + "&ct=0"
                                                    + "&st=" + servertoken.Token,
                                                    (objUtil.GetProxyStatus()),
                                                    RemoteUtil.UseHttps ? "POST" : "GET",
                                                    ref backup_result);
                }
                else
                {
                    httpcall.HttpWebManagePost(this.ServerIP + ":" + PortNo,
                                                    "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteUtil.GetAPICommand(WebManageConstants.CDPUSH) + "&"																	            
                                                    + WebManageConstants.CNAME + "=" + Util.Util.EncryptContent(UserName)
                                                    + "&" + WebManageConstants.PNAME + "=" + Util.Util.EncryptContent(profilename)
                                                    + "&" + WebManageConstants.HNAME + "=" + Util.Util.EncryptContent(computername)
                                                    + "&" + WebManageConstants.MID + "=" + Util.Util.EncryptContent(macid)
                                                    + "&" + WebManageConstants.NNAME + "=" + Util.Util.EncryptContent(nickname)
                                                    + "&" + WebManageConstants.ANAME + "=" + Util.Util.EncryptContent(UsernameforChannel.Replace(ELMERAID, string.Empty))
                                                    + "&" + WebManageConstants.TYPE + "=win&"
                                                    + WebManageConstants.AT + "=" + servertoken.GetServerTime() + "_" + accStatus
                                                    + "&" + WebManageConstants.AS + "=" + alert
                                                    + "&" + WebManageConstants.LBS + "=" + servertoken.GetServerTime() + "_" + status + bkpstatus
                                                    + "&" + WebManageConstants.LA + "=" + servertoken.GetServerTime()
                                                    + "&" + WebManageConstants.VER + "=evs004&ct=0&" 
                                                    + WebManageConstants.CON + "=1&"
                                                    + WebManageConstants.ST + "=" + servertoken.Token,
                                                    string.Empty,
                                                    (objUtil.GetProxyStatus()),
                                                    "GET",
                                                    ref backup_result);
                }
                // Every backup reply is logged, unlike alive replies, which are logged only once
                // every 12 calls.
                RemoteLog.Write_Trace("[UpdateBkpStatustoAdmin] : " + backup_result);
            }
          catch(Exception ex)
            {
                RemoteLog.Write_Trace("UpdateBkpStatustoAdmin: " + ex.Message);
            }
        }

      

        #endregion

        #region memory functions
       
        /// <summary>
        /// Reads once and synchronously from the "_master_prop_serv_grp" channel, not the
        /// "_master_prop_grp" channel that the polling loop subscribes to. It returns an empty
        /// string if the read throws.
        /// </summary>
        public string ReadMasterPropagationChannel()
        {
            string message = string.Empty;
            try
            {
                message = PersistentStorageReadWrite.Instance.Read(ServerIP, PortNo, UsernameforChannel + "_master_prop_serv_grp", servertoken.Token);
            }
            catch (Exception e)
            {
                
            }

            return message;
        }

        
        #endregion
    }
}
