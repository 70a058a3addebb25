/*
 * Sends progress updates for one user, machine, profile and browser over a server-side push
 * channel, and passes any progress the server returns to the client as progress-typed data.
 * StartPollingThread runs StartPolling on its own thread, which loops every five seconds until the
 * inherited Stop flag is set. Each pass sends one request, and the previous reply picks its
 * command: push, clear or subscribe. Outgoing text comes from the inherited currentProgressstring
 * field. It is pushed on the next pass and then emptied. Incoming content is buffered until the
 * server answers a clear, and only then is it decrypted and passed to ParseData.
 */
using System;
using System.Globalization;
using RemoteManagement;
using System.Threading;
using IDComponent.Utility;
using IDComponent.Connect;
using RemoteManagement.RemoteManageUtil;
using System.Web;
using Newtonsoft.Json.Linq;


namespace RemoteManagement.Channels
{
    class ProgressChannel : ChannelReadWrite
    {
        /// <summary>
        /// This is part of the channel name, so each browser gets its own progress channel.
        /// </summary>
        private string browserid = string.Empty;

        public ProgressChannel(ChannelParams channelParam , string browserid)
            : base(channelParam)
        {
            this.browserid = browserid;
        }

        /// <summary>
        /// Null or empty content is dropped. Anything else is wrapped with the user and profile
        /// names and forwarded through SendDatatoClient.
        /// </summary>
        protected override void ParseData(string httpcallOutData)
        {
            if (!string.IsNullOrEmpty(httpcallOutData))
            {
                WebManageDataDetails dataDetails = new WebManageDataDetails();
                dataDetails.DataType = ChannelType.progress;
                dataDetails.Username = Username;
                dataDetails.ProfileName = Profilename;
                dataDetails.Data = httpcallOutData;
                SendDatatoClient(dataDetails);     
             }
        }

        /// <summary>
        /// The method returns as soon as the thread starts. If the thread cannot be created, it
        /// returns quietly and no polling runs.
        /// </summary>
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
            // The channel name joins the user, machine ID, profile, browser ID and the "_progress"
            // suffix. The old API sends it URL-encoded and the new one sends it encrypted.
            string channel = RemoteUtil.RunOldAPI ? HttpUtility.UrlEncode(UsernameforChannel + GetMachineID() + Profilename + browserid + "_progress") : (Util.EncryptContent(UsernameforChannel + GetMachineID() + Profilename + browserid + "_progress"));
            // The first request pushes a fixed item. For the new API, "&con=1" is added through
            // the {1} slot.
            string parameters = WebManageConstants.CNAME + "={0}&" + WebManageConstants.CONTENT + "=" + HttpUtility.UrlEncode(@"<item desc=""?fullstop""/>") + "{1}";
            string parameters1 = string.Format(parameters, channel, RemoteUtil.RunOldAPI ? string.Empty : "&con=1");
            // This starts at 0, so a data reply whose sequence number is 0 counts as already read.
            long readseqnum = 0;
            string pollType = string.Empty, bgOperationString = string.Empty;
            string command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDPUSH : RemoteUtil.GetAPICommand(WebManageConstants.PUSH);
            string httpcallData1 = string.Empty;

            try
            {
                do
                {
                    try
                    {
                    bgOperationString = httpcall(command, parameters1, RemoteUtil.UseHttps ? "POST" : "GET");
                    if (!string.IsNullOrEmpty(bgOperationString))
                    {
                        pollType = Util.GetJsonAttribValue(WebManageConstants.TYPE, bgOperationString);
                        if (pollType.ToLowerInvariant() == WebManageConstants.DATA || pollType.ToLowerInvariant() == WebManageConstants.OLDDATA)
                        {
                            long pollseqnum = Convert.ToInt64(Util.ConvertToType("int64", Util.GetJsonAttribValue(WebManageConstants.SEQ, bgOperationString)), CultureInfo.CurrentCulture);
                            // Duplicates are skipped by sequence number. After a data reply with
                            // seq 7, readseqnum becomes 7, and a repeated reply with seq 7 changes
                            // nothing.
                            if (pollseqnum != readseqnum)
                            {
                                string content = Util.GetJsonAttribValue(WebManageConstants.CONTENT, bgOperationString);

                                readseqnum = pollseqnum;
                                // The content is held here rather than parsed. The next pass sends
                                // a clear, and the content is decrypted and delivered only when
                                // that clear gets an ok, noop or content-too-long reply.
                                httpcallData1 = content;
                                parameters1 = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1", channel);
                                command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDCLEAR : RemoteUtil.GetAPICommand(WebManageConstants.CLEAR);
                            }
                        }
                        else if (pollType.ToLowerInvariant() == WebManageConstants.OK ||
                                pollType.ToLowerInvariant() == WebManageConstants.NOOP
                                || pollType.ToLowerInvariant() == WebManageConstants.CONTENT_IS_TOO_LONG)
                        {
                            // A sequence number in the reply overwrites readseqnum; a reply
                            // without one leaves it unchanged.
                            string seqnum = Util.GetJsonAttribValue(WebManageConstants.SEQ, bgOperationString);
                            if (!string.IsNullOrEmpty(seqnum))
                            {
                                readseqnum = Convert.ToInt64(Util.ConvertToType("int64", seqnum), CultureInfo.CurrentCulture);
                            }

                            if (!string.IsNullOrEmpty(httpcallData1))
                            {
                                // After delivery the command stays clear, so the next pass clears
                                // again. With the buffer now empty, the reply after that switches
                                // back to subscribe.
                                ParseData(Util.DecryptContent(httpcallData1));
                                httpcallData1 = string.Empty;
                            }
                            else
                            {
                                // With nothing buffered, the channel goes back to subscribing from
                                // sequence 1.
                                parameters1 = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1", channel);
                                command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : RemoteUtil.GetAPICommand(WebManageConstants.SUB);
                            }

                        }
                        // Pending outgoing progress overrides whatever command the reply chose
                        // above, so a push takes this pass. The field is emptied so each value is
                        // pushed only once.
                        if (!string.IsNullOrEmpty(currentProgressstring))
                        {                            
                            parameters1 = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.CONTENT + "={1}", channel, Util.EncryptContent(currentProgressstring));
                            command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDPUSH : RemoteUtil.GetAPICommand(WebManageConstants.PUSH);
                            currentProgressstring = string.Empty;
                        }

                    }
                    }
                    catch (Exception ex)
                    {
                        // A failed poll is traced and the next poll goes ahead.
                        RemoteLog.Write_Trace("ProgressChannel StartPolling: " + ex.Message);
                    }
                    // The sleep also runs after failed polls, so errors do not make the loop spin.
                    Thread.Sleep(5000);
                } while (!this.Stop);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // This trace is the only sign the channel stopped.
                RemoteLog.Write_Trace(Username + "  " + Profilename + " prgschannel stopped");
            }
             
        }
    


    }
}
