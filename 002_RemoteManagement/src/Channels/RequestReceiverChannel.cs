/*
 * Receives requests addressed to one user, machine, profile and browser, and forwards each one to
 * the client with the channel type named inside the request. StartPollingThread starts
 * StartPolling on a new thread. That loop subscribes every five seconds until Stop is set,
 * decrypts data whose sequence number is new, and passes it to ParseData. ParseData reads the
 * request's channel attribute. For a backup-set request, it replaces the text with a header line
 * plus the set's stored data from persistent storage. It then sends the result through
 * SendDatatoClient.
 */
using System;
using System.Globalization;
using System.Web;
using RemoteManagement.RemoteManageUtil;
using System.Threading;
using IDComponent.Utility;
using IDComponent.Connect;

namespace RemoteManagement.Channels
{
    class RequestReceiverChannel : ChannelReadWrite
    {
        /// <summary>
        /// This is part of the channel name, giving each browser its own request channel.
        /// </summary>
        string BrowserID = string.Empty;

        public RequestReceiverChannel(ChannelParams channelParam, string browserid)
            : base(channelParam)
        {
            BrowserID = browserid;
        }

        /// <summary>
        /// Exceptions, including failures reading persistent storage, are traced and the request is
        /// dropped.
        /// </summary>
        protected override void ParseData(string httpcallOutData)
        {
            try
            {
                RemoteLog.Write_Trace("RequestReceived: " + Username + ":::" + Profilename + ":::" + httpcallOutData);
                if (!string.IsNullOrEmpty(httpcallOutData))
                {
                    // The type comes from a channel="..." attribute in the decrypted text, mapped
                    // by RemoteUtil.GetChannelType.
                    ChannelType channelType = RemoteUtil.GetChannelType(Util.GetAttributeValue(WebManageConstants.CHANNEL + "=\"", httpcallOutData));
                    if (channelType == ChannelType.backupset)
                    {
                        string backupset = Util.GetAttributeValue("name=\"", httpcallOutData);

                        // A backup-set request without a name is dropped, and nothing is sent.
                        if (String.IsNullOrEmpty(backupset))
                        {
                            return;
                        }
                        // The storage key is the channel identity plus the URL-decoded set name,
                        // read with the current server token.
                        string backupsetdata = PersistentStorageReadWrite.Instance.Read(ServerIPAddress, PortNo, UsernameforChannel + GetMachineID() + Profilename + HttpUtility.UrlDecode(backupset), serverToken.Token);
                        // Instead of the original request, the client gets a header naming the
                        // set, followed by the stored data on the next line.
                        httpcallOutData = "<" + "backupset" + "name=\"" + HttpUtility.UrlDecode(backupset) + "\"" + "/>" + Environment.NewLine + backupsetdata;
                    }

                    WebManageDataDetails dataDetails = new WebManageDataDetails();
                    dataDetails.Username = Username;
                    dataDetails.ProfileName = Profilename;
                    dataDetails.DataType = channelType;
                    dataDetails.Data = httpcallOutData;
                    SendDatatoClient(dataDetails);
                }
            }
            catch (Exception ex)
            { 
                RemoteLog.Write_Trace("RequestReceiverChannel Parsedata: " + ex.Message);
            }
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
            // The channel name is the user, machine ID, profile, browser ID and "_req". The old
            // API URL-encodes it and the new API encrypts it.
            string channel = RemoteUtil.RunOldAPI ? HttpUtility.UrlEncode(UsernameforChannel + GetMachineID() + Profilename + BrowserID + "_req") : (Util.EncryptContent(UsernameforChannel + GetMachineID() + Profilename + BrowserID + "_req"));
            // For the new API, "con=1&" goes before the CL flag; the old API leaves it out.
            string parameters = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1&" + ((RemoteUtil.RunOldAPI) ? string.Empty : "con=1&") + WebManageConstants.CL + "=1", channel);
            long readseqnum = 0;
            string pollType = string.Empty, bgOperationString = string.Empty;
            string command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : RemoteUtil.GetAPICommand(WebManageConstants.SUB);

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
                        // Either the DATA constant or the literal "data" is accepted.
                        if (pollType.ToLowerInvariant() == WebManageConstants.DATA
                            || pollType.ToLowerInvariant() == "data")
                        {
                            long pollseqnum = Convert.ToInt64(Util.ConvertToType("int64", Util.GetJsonAttribValue(WebManageConstants.SEQ, bgOperationString)), CultureInfo.CurrentCulture);
                            // Each sequence number is handled once: after seq 4, a repeated reply
                            // carrying 4 is skipped. The command stays subscribe.
                            if (pollseqnum != readseqnum)
                            {
                                string content = Util.GetJsonAttribValue(WebManageConstants.CONTENT, bgOperationString);

                                readseqnum = pollseqnum;

                                // ParseData runs on this thread and catches its own exceptions, so
                                // one bad request does not stop polling.
                                ParseData(Util.DecryptContent(content));                     
                            }
                        }
                        else if (pollType.ToLowerInvariant() == WebManageConstants.OK ||
                                pollType.ToLowerInvariant() == WebManageConstants.NOOP
                                || pollType.ToLowerInvariant() == WebManageConstants.CONTENT_IS_TOO_LONG)
                        {
                            // Content-too-long replies are treated like ok and noop: the sequence
                            // number is taken and subscribing continues.
                            string seqnum = Util.GetJsonAttribValue(WebManageConstants.SEQ, bgOperationString);
                            if (!string.IsNullOrEmpty(seqnum))
                            {
                                readseqnum = Convert.ToInt64(Util.ConvertToType("int64", seqnum), CultureInfo.CurrentCulture);
                            }

                            parameters = string.Format(WebManageConstants.CNAME + "={0}&" + WebManageConstants.SEQ + "=1&" + WebManageConstants.CL + "=1", channel);
                            command = RemoteUtil.RunOldAPI ? WebManageConstants.OLDSUB : RemoteUtil.GetAPICommand(WebManageConstants.SUB);

                        }
                    }
                    }
                    catch (Exception ex)
                    {
                        // A failed poll is traced and the next poll goes ahead.
                        RemoteLog.Write_Trace("RequestReceiverChannel StartPolling: " + ex.Message);
                    }
                    // Polls are five seconds apart, including after errors.
                    Thread.Sleep(5000);
                } while (!this.Stop);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // This is logged when Stop ends the loop or when an exception escapes to the outer
                // catch.
                RemoteLog.Write_Trace(Username + "  " + Profilename + " RequestReceiverChannel stopped");
            }

        }

    }
}
