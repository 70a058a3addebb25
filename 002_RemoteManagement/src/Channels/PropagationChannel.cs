/*
 * Listens on a per-user propagation channel and raises PropagationDataReceived for each new
 * message the server holds. Unlike the browser channels, it owns its own HttpConnect and Util,
 * built from the app and executable paths, and it sends its requests itself. Each request carries
 * a server time token, which the channel can renew once after an authentication failure.
 * StartPollingThread runs StartPolling on a new thread. That loop subscribes, decrypts data with a
 * new sequence number, and sleeps five seconds between requests. It ends when Stop is set, when a
 * repeated auth failure breaks out, or when an exception occurs.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using IDComponent.Connect;
using IDComponent.Utility;
using RemoteManagement;
using RemoteManagement.RemoteManageUtil;

namespace RemoteManagement.Channels
{
    public class PropagationChannel
    {
        HttpConnect httpcall;
        Util objUtil;

        /// <summary>
        /// This is passed to event handlers and written to traces; the channel name uses
        /// UsernameforChannel instead.
        /// </summary>
        string username = string.Empty;
        string UsernameforChannel = string.Empty;

        /// <summary>
        /// This class only ever passes false for forceupdate.
        /// </summary>
        public delegate void PropagationDataReceivedHandler(string username, string data, bool forceupdate);
        public event PropagationDataReceivedHandler PropagationDataReceived;

        public PropagationChannel(string username, string channelusername, string apppath, string exepath)
        {
            this.username = username;
            this.UsernameforChannel = channelusername;
            httpcall = new HttpConnect(apppath, exepath);
            objUtil = new Util(apppath, exepath);
        }

        /// <summary>
        /// Stop is checked after each sleep, so setting it ends polling within about five seconds,
        /// once the current request finishes.
        /// </summary>
        public bool Stop { get; set; }

        /// <summary>
        /// Every call is traced, even empty ones. Only non-empty content reaches subscribers, and
        /// with no subscriber it is dropped.
        /// </summary>
        private void ParseData(string httpcallOutData)
        {
            RemoteLog.Write_Trace("PropagationChannel: " + username + ":::" + httpcallOutData);
            if (!string.IsNullOrEmpty(httpcallOutData))
            {
                if (PropagationDataReceived != null)
                {
                    PropagationDataReceived(username, httpcallOutData, false);
                }
            }
        }

        /// <summary>
        /// The lambda captures serverIP and the same ServerTime object, so later requests read a
        /// token that was renewed during polling.
        /// </summary>
        public void StartPollingThread(string serverIP, ServerTime servertoken)
        {
            try
            {
                Thread RQthread = new Thread((ThreadStart)(() => StartPolling(serverIP, servertoken)));
                RQthread.Start();
            }
            catch (Exception ex)
            {
                return;
            }
            
        }

        private void StartPolling(string serverIP, ServerTime servertoken)
        {
            // The name holds only the channel user name and "_prop", with no machine, profile or
            // browser part.
            string channel = RemoteUtil.RunOldAPI ? HttpUtility.UrlEncode(UsernameforChannel + "_prop") : (Util.EncryptContent(UsernameforChannel + "_prop"));
            // The new API's base URL already contains "?", so its parameters go on with "&". The
            // old form starts its query with "?".
            string seperator = RemoteUtil.RunOldAPI ? "?" : "&";

            string parameters = string.Format(seperator + WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1", channel);
            long readseqnum = 0;
            string type = string.Empty;
            string bgOperationString = string.Empty;
            string command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : RemoteUtil.GetAPICommand(WebManageConstants.SUB);
            // The proxy setting is read once, when polling starts.
            bool useproxy = objUtil.GetProxyStatus();
            int retryauth = 1;


            try
            {
                do
                {
                   
                    // The old API may use POST over HTTPS, but the new entry point is always
                    // called with GET.
                    if (RemoteUtil.RunOldAPI)
                    {
                        // servertoken.Token is read on every pass, so a token refreshed by
                        // StartServerTime is used on the next request.
                        httpcall.HttpWebManagePost(serverIP + "/", command, parameters + "&st=" + servertoken.Token,
                                                                                useproxy, RemoteUtil.UseHttps ? "POST" : "GET", ref bgOperationString);
                    }
                    else
                    {
                        httpcall.HttpWebManagePost(serverIP + "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=",
                            command, 
                            parameters + "&" + WebManageConstants.CON + "=1" + "&" + WebManageConstants.ST + "=" + servertoken.Token, useproxy, "GET", ref bgOperationString);
                    }
                    if (!string.IsNullOrEmpty(bgOperationString))
                    {
                        type = Util.GetJsonAttribValue(WebManageConstants.TYPE, bgOperationString);
                        if (type.ToLowerInvariant() == WebManageConstants.DATA
                            || type.ToLowerInvariant() == WebManageConstants.OLDDATA)
                        {
                            retryauth = 1;
                            // New data is parsed at once. The command does not change, so the next
                            // pass subscribes again with the same parameters.
                            long seqnum = Convert.ToInt64(Util.ConvertToType("int64", Util.GetJsonAttribValue(WebManageConstants.SEQ, bgOperationString)), CultureInfo.CurrentCulture);

                            if (seqnum != readseqnum)
                            {
                                string content = Util.GetJsonAttribValue(WebManageConstants.CONTENT, bgOperationString);
                                readseqnum = seqnum;
                                // Handlers run on this polling thread, so a slow handler delays
                                // the next poll.
                                ParseData(Util.DecryptContent(content));
                            }
                        }
                        else if (type.ToLowerInvariant() == WebManageConstants.OK ||
                                type.ToLowerInvariant() == WebManageConstants.NOOP)
                        {
                            retryauth = 1;
                            string seqnum = Util.GetJsonAttribValue(WebManageConstants.SEQ, bgOperationString);
                            if (!string.IsNullOrEmpty(seqnum))
                            {
                                readseqnum = Convert.ToInt64(Util.ConvertToType("int64", seqnum), CultureInfo.CurrentCulture);
                            }
                            // This rebuilds the same subscribe request used at the start.
                            parameters = string.Format(seperator + WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1", channel);
                            command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : RemoteUtil.GetAPICommand(WebManageConstants.SUB);
                        }
                        else if (type.ToLowerInvariant() == WebManageConstants.USER_AUTHENTICATION_FAILED)
                        {
                            objUtil.Write_Trace("Propagation channel: auth failed serverip= " + serverIP);
                            string[] serverip = serverIP.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            // retryauth starts at 1 and is restored by a successful reply, so only one
                            // re-login is tried per expiry; a second consecutive auth failure breaks out of the loop.
                            if (serverip.Length == 2 && retryauth > 0)
                            {
                                servertoken.StartServerTime(serverip[0], serverip[1], false);
                                retryauth--;
                            }
                            else
                            {
                                break;
                            }
                        }

                    }
                    // There is no per-poll try here. Any exception from the request or from
                    // parsing a sequence number reaches the empty outer catch, which ends the loop
                    // and leaves only the stop trace.
                    Thread.Sleep(5000);
                } while (!this.Stop);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // This runs however the loop ended: Stop, the break after an auth failure, or an
                // exception.
                RemoteLog.Write_Trace(username + "   propagation stopped");
            }

        }
    


    }
}
