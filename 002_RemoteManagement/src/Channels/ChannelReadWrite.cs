/*
 * Keeps one channel's connection settings, an outgoing item queue and a data-received event, and
 * sends requests to the remote management server. The constructor must run first: it copies every
 * setting out of ChannelParams and creates the queue and the utility object that the other members
 * use. httpcall builds the request in one of two URL layouts, chosen by RemoteUtil.RunOldAPI, and
 * adds the server token. Derived classes override httpcall and ParseData, and they hand results to
 * listeners through SendDatatoClient.
 */
using System;
using System.Collections.Generic;
using IDComponent.Connect;
using System.Web;
using RemoteManagement.RemoteManageUtil;
using Util = IDComponent.Utility;

namespace RemoteManagement.Channels
{
    internal class ChannelReadWrite
    {        
        protected string Username = string.Empty;
        protected string UsernameforChannel = string.Empty;
        protected string APPPATH = string.Empty;
        protected string EXEPATH = string.Empty;
        protected string Profilename = string.Empty;
        protected Util.Util objUtil = null;
        /// <summary>
        /// Created in the constructor and exposed to derived classes only through the read-only
        /// RequestQueue; AddtoQueue is the only public way to add items.
        /// </summary>
        private Queue<object> resqueue = null;
        protected RemoteManageUtil.ServerTime serverToken;

        protected string ServerIPAddress = string.Empty;    
        protected string PortNo = string.Empty;    
        protected string currentProgressstring = string.Empty;    
        private string ELMERAIDRIVE = string.Empty;
        private string IBCOMMON = string.Empty;
        private string IBWINIDRIVEINI = string.Empty; 

        public delegate void WebManageDataReceivedHandler(RemoteManageUtil.WebManageDataDetails datadetails);

        public event WebManageDataReceivedHandler DataReceived;

        /// <summary>
        /// Write-only; the value is stored in currentProgressstring for derived classes to read.
        /// </summary>
        public string CurrentProgressStatus { set { currentProgressstring = value;} }

        [System.ComponentModel.DefaultValue(false)] 
        public bool Stop { get; set; }

        protected Queue<object> RequestQueue {
            get { return resqueue; }
        }

        /// <summary>
        /// Any exception from Enqueue is caught and dropped, so the caller gets no sign that an
        /// item was not added.
        /// </summary>
        public void AddtoQueue(RemoteManageUtil.SendDataDetails data)
        {
            try
            {
                resqueue.Enqueue(data);
            }
            catch(Exception)
            {

            }

        }

        /// <summary>
        /// Reads three resource strings at construction, so a later change to those resources does
        /// not reach this instance.
        /// </summary>
        public ChannelReadWrite(RemoteManageUtil.ChannelParams channelParam) 
        {
            this.APPPATH = channelParam.AppPath;
            this.EXEPATH = channelParam.ExePath;
            this.Username = channelParam.Username;
            this.Profilename = channelParam.ProfileName;
            this.ServerIPAddress = channelParam.ServerIP;
            this.PortNo = channelParam.PortNo;
            this.serverToken = channelParam.TokenServerTime;
            this.UsernameforChannel = channelParam.UsernameforChannel;
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            resqueue = new Queue<object>();
            objUtil = new Util.Util(APPPATH, EXEPATH);

        }

        /// <summary>
        /// In the old layout the operation is the path and the query is "?data&amp;ST=token". For
        /// operation "op" and data "a=1" that gives "/op" and "?a=1&amp;ST=" plus the token, where
        /// ST is the constant's value. The new layout puts the operation after ENTRYPOINT?API_ID=
        /// and appends "&amp;data&amp;CON=1&amp;ST=token". The response text comes back through
        /// apicommand; if an exception occurs first, the result is the empty string.
        /// </summary>
        protected virtual string httpcall(string operation, string data, string Requestmethod)
        {
            string apicommand = string.Empty;

            try
            {
                HttpConnect httpcall = new HttpConnect(APPPATH,EXEPATH);
                int responsecode = -1;
                
                if (RemoteUtil.RunOldAPI)
                {
                    responsecode = httpcall.HttpWebManagePost(ServerIPAddress + ":" + PortNo, "/" + operation,
                                               "?" + data +"&"+WebManageConstants.ST+"="+serverToken.Token,
                                               false, Requestmethod, ref apicommand);
                
                    // On response code 2, a second request is sent without the token and always as
                    // POST. It overwrites apicommand, and its own response code is not checked.
                    if (responsecode == 2)
                    {
                        httpcall.HttpWebManagePost(ServerIPAddress + ":" + PortNo, "/" + operation,
                                               "?" + data,
                                               false, "POST", ref apicommand);
                    }
                }
                else
                {
                    responsecode = httpcall.HttpWebManagePost(ServerIPAddress + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + operation,
                                               "&" + data + "&" + WebManageConstants.CON + "=1&"+ WebManageConstants.ST + "=" + serverToken.Token,
                                               false, Requestmethod, ref apicommand);

                    if (responsecode == 2)
                    {
                        httpcall.HttpWebManagePost(ServerIPAddress + ":" + PortNo, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + operation,
                                               "&" + data,
                                               false, "POST", ref apicommand);
                    }
                }

            }            
            catch (Exception)
            {
            }
            return apicommand;
        }

        /// <summary>
        /// Delegates to the utility object's GetUUID with true.
        /// </summary>
        protected string GetMachineID()
        {
            return objUtil.GetUUID(true);
        }       
        
        /// <summary>
        /// The base version only writes the data to the trace log; derived classes override it to
        /// interpret the data.
        /// </summary>
        protected virtual void ParseData(string httpReceiveddata)
        {

            RemoteLog.Write_Trace(httpReceiveddata);

        }

        /// <summary>
        /// Handlers run synchronously on the calling thread; with no subscribers, the data is
        /// dropped.
        /// </summary>
        protected void SendDatatoClient(RemoteManageUtil.WebManageDataDetails receiveddata)
        {
            if (DataReceived != null)
                DataReceived(receiveddata);

        }

    }
}
