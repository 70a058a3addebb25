/*
 * Runs a request-and-response exchange over a per-browser "_websock" channel. Each new message
 * from the server is decrypted and passed to the WebsockRequestReceived handler. The handler's
 * reply is encrypted and pushed back on the same channel. StartPollingThread starts StartPolling
 * on a new thread, which polls with a 1 ms pause until Stop is set. After each reply, the next
 * request is chosen: a push when there is an answer or a content-too-long notice to send,
 * otherwise the websockr command from sequence 1. Poll errors are traced and polling continues; an
 * error outside the poll ends the channel.
 */
using System;
using System.Globalization;
using RemoteManagement.RemoteManageUtil;
using System.Threading;
using IDComponent.Utility;
using IDComponent.Connect;
using System.Web;

namespace RemoteManagement.Channels
{
    class WebsockChannel : ChannelReadWrite
    {
        string BrowserID = string.Empty;

        /// <summary>
        /// Handlers receive the decrypted request and return the reply text. A null or empty return
        /// sends nothing back.
        /// </summary>
        public delegate string WebManageWebsockHandler(string requestcontent);
        public event WebManageWebsockHandler WebsockRequestReceived;

        public WebsockChannel(ChannelParams channelParam, string browserid)
            : base(channelParam)
        {
            BrowserID = browserid;
        }

        /// <summary>
        /// This adds nothing to the base class; this channel answers through the event instead.
        /// </summary>
        protected override void ParseData(string httpcallOutData)
        {
            base.ParseData(httpcallOutData);
        }



        public void StartPollingThread()
        {
            try
            {
                Thread RQthread = new Thread(StartPolling);
                RQthread.Start();
            }
            catch (Exception ex)
            {
                return;
            }
        }

        private void StartPolling()
        {
            // The channel name is the user, machine ID, profile, browser ID and this suffix. The
            // old API URL-encodes it and the new API encrypts it.
            const string channelpostfix = "_websock";
            string channel;
            if (RemoteUtil.RunOldAPI)
            {
                channel = HttpUtility.UrlEncode(UsernameforChannel + GetMachineID() + Profilename + BrowserID + channelpostfix);
            }
            else
            {
                channel = Util.EncryptContent(UsernameforChannel + GetMachineID() + Profilename + BrowserID + channelpostfix);
            }

            // The first request subscribes from sequence 1, with "&con=1" added for the new API
            // only.
            string parameters = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1" + ((RemoteUtil.RunOldAPI) ? string.Empty : "&con=1"), channel);
            long readseqnum = 0;
            string pollType = string.Empty, bgOperationString = string.Empty;
            string command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : RemoteUtil.GetAPICommand(WebManageConstants.SUB);

            RemoteLog.Write_Trace("Started Websock Channel");
            try
            {
                do
                {
                    try
                    {
                    bgOperationString = httpcall(command, parameters, RemoteUtil.UseHttps ? "POST" : "GET");

                    if (!string.IsNullOrEmpty(bgOperationString))
                    {
                        pollType = Util.GetJsonAttribValue(WebManageConstants.TYPE, bgOperationString);
                        if (pollType.ToLowerInvariant() == WebManageConstants.DATA
                            || pollType.ToLowerInvariant() == WebManageConstants.OLDDATA)
                        {
                            long pollseqnum = Convert.ToInt64(Util.ConvertToType("int64", Util.GetJsonAttribValue(WebManageConstants.SEQ, bgOperationString)), CultureInfo.CurrentCulture);
                            // readseqnum starts at 0 and moves to each new sequence number, so a
                            // repeated message is not answered twice.
                            if (pollseqnum != readseqnum)
                            {
                                string webcontent = string.Empty;

                                string content = Util.GetJsonAttribValue(WebManageConstants.CONTENT, bgOperationString);

                                readseqnum = pollseqnum;
                                // Empty content still advances readseqnum but leaves the next
                                // request unchanged.
                                if (!string.IsNullOrEmpty(content))
                                {
                                    if (WebsockRequestReceived != null)
                                    {

                                        // pass the content to webmanage
                                        RemoteLog.Write_Trace("websockreq: " + Username + ":::" + Profilename + ":::" + Util.DecryptContent(content));
                                        // Handlers run on this polling thread, so the next poll
                                        // waits for the answer. With several subscribers, only the
                                        // last handler's return value is kept, as with any
                                        // multicast delegate that returns a value.
                                        webcontent = this.WebsockRequestReceived(Util.DecryptContent(content));
                                    }
                                    // recieve the output from webmanage
                                    if (!string.IsNullOrEmpty(webcontent))
                                    {
                                        RemoteLog.Write_Trace("websockres: " + Username + ":::" + Profilename + ":::" + webcontent);
                                        // The encrypted answer is pushed on the next pass, and the
                                        // reply to that push decides the pass after it.
                                        parameters = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.CONTENT + "={1}", channel, Util.EncryptContent(webcontent));
                                        command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDPUSH : RemoteUtil.GetAPICommand(WebManageConstants.PUSH);
                                    }
                                    else
                                    {
                                        parameters = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1", channel);
                                        // With no answer, or no subscriber, the channel moves on
                                        // to websockr from sequence 1.
                                        command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDWEBSOCKR : RemoteUtil.GetAPICommand(WebManageConstants.WEBSOCKR);
                                    }
                                }

                            }
                        }

                        // This is a separate if rather than an else, so it is checked after the
                        // data branch on every non-empty reply.
                        if (pollType.ToLowerInvariant() == WebManageConstants.OK ||
                            pollType.ToLowerInvariant() == WebManageConstants.NOOP)
                        {
                            string seqnum = Util.GetJsonAttribValue(WebManageConstants.SEQ, bgOperationString);
                            if (!string.IsNullOrEmpty(seqnum))
                            {
                                // A reply without a sequence number leaves readseqnum unchanged.
                                readseqnum = Convert.ToInt64(Util.ConvertToType("int64", seqnum), CultureInfo.CurrentCulture);
                            }
                            parameters = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1", channel);
                            command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDWEBSOCKR : RemoteUtil.GetAPICommand(WebManageConstants.WEBSOCKR);
                        }
                        else if (pollType.ToLowerInvariant() == WebManageConstants.CONTENT_IS_TOO_LONG)
                        {
                            RemoteLog.Write_Trace("websockres: " + Username + ":::" + Profilename + ":::Content too long");
                            // A too-long reply is answered by pushing a fixed item with
                            // cmd="toolong" in place of any data.
                            parameters = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.CONTENT + "={1}", channel, Util.EncryptContent("<item cmd=\"toolong\"/>"));
                            command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDPUSH : RemoteUtil.GetAPICommand(WebManageConstants.PUSH);
                        }

                    }
                    }
                    catch (Exception ex)
                    {
                        RemoteLog.Write_Trace(Username + "  " + Profilename + " Websockchannel poll error: " + ex.Message);
                    }
                    // The 1 ms pause, against five seconds in the other channels, makes requests
                    // follow each other almost at once; errors do not lengthen it.
                    Thread.Sleep(1);
                } while (!this.Stop);
            }
            catch (Exception ex)
            {
                // Only exceptions outside the per-poll try reach here, and they end the loop.
                RemoteLog.Write_Trace(Username + "  " + Profilename + " Websockchannel error: " + ex.Message);
            }
            finally
            {
                RemoteLog.Write_Trace(Username + "  " + Profilename + " Websockchannel stopped");
            }
        }
    }
}
