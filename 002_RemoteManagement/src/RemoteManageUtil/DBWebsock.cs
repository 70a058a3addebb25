/*
 * Performs one database request over a WebSocket and blocks the caller until it ends. StartWebsock
 * opens the socket with "client" and "st" cookies and then waits on an AutoResetEvent. The
 * message, close and error handlers run on the socket's threads, write into the shared dbResult
 * and set that event to release the caller. A timeout notice from the server makes the client
 * shorten its ping interval and resend the stored payload instead of finishing. Because the event
 * and result belong to one instance, each request needs its own DBWebsock.
 */
using System;
using System.Collections.Generic;
using WebSocket4Net;

namespace RemoteManagement.RemoteManageUtil
{
    class DBWebsock
    {
        private readonly System.Threading.AutoResetEvent RequsetUpdateFinishedSignal;
        private WebSocket websocket;
        private DBResult dbResult;
        public DBWebsock()
        {
            RequsetUpdateFinishedSignal = new System.Threading.AutoResetEvent(false);
            dbResult = new DBResult();
        }
        /// <summary>
        /// Payload kept so the event handlers can send or resend it while StartWebsock is waiting.
        /// </summary>
        private String contenttosend = String.Empty;
        public DBResult StartWebsock(String endpoint, String content,String token)
        {
            try
            {
                contenttosend = content;

                List<KeyValuePair<string, string>> cookies = new List<KeyValuePair<string, string>>(); //cookies list
                cookies.Add(new KeyValuePair<string, string>("client", WebManageConstants.GID_WIN));

                cookies.Add(new KeyValuePair<string, string>("st", token));
                               
                websocket = new WebSocket(endpoint, string.Empty, null, cookies, null, "https://www.brivedor.com", WebSocketVersion.None, null, System.Security.Authentication.SslProtocols.Tls |System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls12);
                websocket.MessageReceived += Websocket_MessageReceived;
                websocket.Closed += Websocket_Closed;
                websocket.Error += Websocket_Error;
                websocket.EnableAutoSendPing = true;
                // Pings every 3 s until a timeout message changes the interval.
                websocket.AutoSendPingInterval = 3;
                websocket.Open();
                RemoteLog.Write_Trace("DB url : "+ IDComponent.Utility.Util.EncryptContent(endpoint + "st = " + token));
                // Returns once any handler sets the signal. Every handler sets it except message
                // handling that meets a timeout notice or throws.
                RequsetUpdateFinishedSignal.WaitOne();
                websocket.Dispose();
            }
            catch(Exception ex)
            {
                // On failure the socket is closed with the "?stop" reason, which the Closed
                // handler leaves out of the log. Errors raised while closing are ignored.
                RemoteLog.Write_Trace("Exception occured in StartWebsock " + ex.Message);
                dbResult.Status = false;
                if(websocket != null)
                {
                    try
                    {
                        websocket.Close("?stop");
                        websocket.Dispose();
                    }
                    catch { }
                }
            }
            finally
            {
                websocket = null;
            }
            return dbResult;
        }
        /// <summary>
        /// Sends the stored payload; a failure is only logged.
        /// </summary>
        private void Websocket_Opened(object sender, EventArgs e)
        {
            try
            {
                websocket.Send(contenttosend);
            }
            catch(Exception ex)
            {
                RemoteLog.Write_Trace("DB_Websocket_Opened: " + ex.Message);
                
            }
        }

        private void Websocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                ReadChannelDetails readinfo = RemoteUtil.ParseReadData(e.Message);
                // The timeout content is read as a number; for example, 10 sets pings every 8 s,
                // and values under 3 leave the interval unchanged. A non-numeric or out-of-Int16
                // value throws into the catch, so nothing is resent.
                if (readinfo.channeltype == ChannelType.timeout)
                {
                    int val = Convert.ToInt16(readinfo.content);
                    if(val >=3)
                    {
                        websocket.AutoSendPingInterval = (val-2);
                    }
                    websocket.Send(contenttosend);
                }
                else
                {
                    // Any other message counts as the answer: it is Base64-decoded whole into
                    // Data, and the waiting caller is released.
                    dbResult.Status = true;
                    dbResult.Data = IDComponent.Utility.Util.ConvertFromBase64(e.Message);
                    RequsetUpdateFinishedSignal.Set();
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("DB_Websocket_MessageReceived: " + ex.Message);
            }
        }
        //Webconnection will be closed once the command reach endpoint
        private void Websocket_Closed(object sender, EventArgs e)
        {
            try
            {
                if (e is WebSocket4Net.ClosedEventArgs)
                {
                    WebSocket4Net.ClosedEventArgs closed = (e as WebSocket4Net.ClosedEventArgs);
                    if(closed.Reason.ToLowerInvariant()!="?stop") //since this is internal 
                    RemoteLog.Write_Trace("DB_Closed with reason: " + closed.Reason);
                    // An authentication failure, by reason text or by code 4009, marks the result
                    // failed and puts the close code in Data. DBReadWrite checks that Data for
                    // "4009" to refresh the token.
                    if(closed.Reason.ToLowerInvariant().Trim()== "user authentication failed" || closed.Code == 4009)
                    {
                        dbResult.Status = false;
                        dbResult.Data = closed.Code.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("DB_Websocket_Closed: " + ex.Message);
               
            }
            finally
            {
                // Released on every close, so an ordinary close without an answer returns whatever
                // dbResult already holds.
                RequsetUpdateFinishedSignal.Set();
            }
        }

        //onclose event not occured when we receive error
        private void Websocket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            try
            {
                dbResult.Status = false;
                RemoteLog.Write_Trace("Received DB_Error: " + e.Exception.Message);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("DB_Websocket_Error: " + ex.Message);
                
            }
            finally
            {
                RequsetUpdateFinishedSignal.Set();
            }
        }
    }
}
