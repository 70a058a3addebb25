/*
 * Routes database reads and writes to a remote service over a secure WebSocket through one shared
 * instance. The public ProcessRequest copies the caller's identifiers, content and token into a
 * request and picks the table from the channel type. The private overload serialises the request
 * to JSON, Base64-encodes it and hands it to a fresh DBWebsock on each attempt. When a reply
 * carries the "4009" code, the UpdateWebsockServerToken event is asked for a new token before the
 * next try.
 */
using IDComponent.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace RemoteManagement.RemoteManageUtil
{
    class DBReadWrite
    {
        private Queue<DBReadWriteRequest> qReadWriteRequest;
        private readonly AutoResetEvent RequsetProcessStartSignal;
        private static DBReadWrite instance = null;
        private static object lockinstance = new object();
        private string APPPATH = String.Empty;
        private string EXEPATH = String.Empty;
        private string IBCOMMON = String.Empty;
        private string IBWINSERVERINI=String.Empty;
        private string IBWINIDRIVEINI=String.Empty;
        private string ELMERAIDRIVE=String.Empty;
        private IDComponent.Utility.Util objUtil;
        /// <summary>
        /// Handlers return the replacement token; with several subscribers, only the last one's
        /// return value is used.
        /// </summary>
        public delegate string websockservertokenupdate(UpdateServerTimeisCalledFrom updateServerTimeisCalledFrom);
        public event websockservertokenupdate UpdateWebsockServerToken;
        /// <summary>
        /// Private, so the Instance property is the only way to create the object. After this runs,
        /// the executable path always ends with a backslash.
        /// </summary>
        private DBReadWrite()
        {
            
            APPPATH = Util.GetLocalPath();
            EXEPATH = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            if(!EXEPATH.EndsWith("\\"))
            {
                EXEPATH += "\\";
            }
            qReadWriteRequest = new Queue<DBReadWriteRequest>();
            RequsetProcessStartSignal = new AutoResetEvent(true);
            objUtil = new Util(APPPATH, EXEPATH);
            
        }
        /// <summary>
        /// Creates the instance on first use and checks again inside the lock, so two threads
        /// arriving together build only one.
        /// </summary>
        public static DBReadWrite Instance
        {
            get
            {
                if(instance==null)
                {
                    lock(lockinstance)
                    {
                        if(instance==null)
                        {
                            instance = new DBReadWrite();
                        }
                    }
                }
                return instance;
            }

        }
        /// <summary>
        /// Reading or writing to db
        /// </summary>
        public DBResult ProcessRequest(string ip, string portno, string dbpath,ContentDetails contentdetails, 
            object content, ChannelType channelType,String token,DBChannelType dBChannelType = DBChannelType.insert)
        {
            // Writes by default, because dBChannelType defaults to insert. A null contentdetails
            // throws here and is caught, which returns a new DBResult whose Status is false.
            DBReadWriteRequest request = new DBReadWriteRequest();
            try
            {                
                request.channeltype = dBChannelType;
                request.cname = contentdetails.cname;
                request.aname = contentdetails.aname;
                request.pname = contentdetails.pname;
                request.mid = contentdetails.mid;
                request.content = content;
                request.token = token;
                // Several channel types share a table; for example, register, startstop,
                // backupstatus and adoption all map to userinformation. An unmatched type is only
                // logged, and the request is still sent with table left at the enum's default
                // value.
                switch (channelType)
                {
                    case ChannelType.backupstatus:
                    case ChannelType.startstop:
                    case ChannelType.register:
                        request.table = DBTableNames.userinformation;
                        break;
                    case ChannelType.backupset:
                    case ChannelType.defaultbackupset:
                    case ChannelType.localbackupset:
                        request.table = DBTableNames.backupset;
                        break;
                    case ChannelType.scheduler:
                    case ChannelType.schedulerdelete:
                        request.table = DBTableNames.scheduler;
                        break;
                    case ChannelType.settings:
                        request.table = DBTableNames.settings;
                        break;
                    case ChannelType.log:
                        request.table = DBTableNames.logs;
                        break;
                    case ChannelType.archivecleanup:
                        request.table = DBTableNames.config;
                        break;
                    case ChannelType.adoption:
                        request.table = DBTableNames.userinformation;
                        break;
                    case ChannelType.all:
                        request.table = DBTableNames.all;
                        break;
                    default:
                        RemoteLog.Write_Trace("ProcessRequest no type found :" + channelType.ToString());
                        break;
                }
                return ProcessRequest(ip, portno, dbpath, request);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ProcessRequestDB with content: " + ex.Message);
                return new DBResult();
            }
        }
        /// <summary>
        /// Makes up to three attempts, each on a new DBWebsock because one instance waits on its
        /// signal only once. Returns the last attempt's result, or a new DBResult with Status false
        /// if an exception occurs.
        /// </summary>
        private DBResult ProcessRequest(string ip, string portno, string dbpath, DBReadWriteRequest request)
        {
            int count = 3;
            DBResult dbResult;
            try
            {
                DBJsonFormat dBJson = new DBJsonFormat();
                dBJson.channeltype = request.channeltype.ToString();
                dBJson.table = request.table.ToString();
                dBJson.cname = request.cname;
                dBJson.aname = request.aname;
                dBJson.pname = request.pname;
                dBJson.mid = request.mid;
                dBJson.content = request.content;
                // Only reads get an operation: log reads ask for a custom query and every other
                // table a primary-key lookup. Inserts and other channel types leave it null.
                if (request.channeltype == DBChannelType.read)
                {
                    dBJson.operation = (request.table == DBTableNames.logs) ? DBOperationType.custom.ToString() : DBOperationType.pkey.ToString();
                }

                string json = Newtonsoft.Json.JsonConvert.SerializeObject(dBJson);
                // Random id that ties together the request, token-refresh and response log lines.
                string val = Guid.NewGuid().ToString();
                RemoteLog.Write_Trace("DB request: " + val + "   ::   " + Util.EncryptContent(json));
                UpdateServerTimeisCalledFrom updateServerTimeisCalledFrom = UpdateServerTimeisCalledFrom.DBWebsock;
                do
                {
                    DBWebsock websocket = new DBWebsock();
                    dbResult = websocket.StartWebsock("wss://" + ip + ":" + portno + "/" + WebManageConstants.EVSNOTIFY_WS + WebManageConstants.EVSNOTIFYDB + dbpath,
                        Util.ConvertToBase64(json), request.token);
                    updateServerTimeisCalledFrom = UpdateServerTimeisCalledFrom.DBWebsock;
                    // Data equals "4009" when DBWebsock saw a close with that code. The token is
                    // replaced only if someone subscribed, and the new token is used from the next
                    // attempt on.
                    if (dbResult.Data != null && dbResult.Data.ToString() == "4009" && UpdateWebsockServerToken != null)
                    {
                        RemoteLog.Write_Trace("Before : " + val + "   :::   " + Util.EncryptContent(request.token));
                        request.token = UpdateWebsockServerToken(updateServerTimeisCalledFrom);
                        RemoteLog.Write_Trace("After : " + val + "   :::   " + Util.EncryptContent(request.token));
                    }
                    count--;
                    // The pause also runs after the final failure. Three failures log "DBRetry 2",
                    // "DBRetry 1" and "DBRetry 0" with a 5 s sleep after each, about 15 s in all
                    // before the failed result returns.
                    if (!(dbResult.Status))
                    {
                        RemoteLog.Write_Trace("DBRetry " + count);
                        Thread.Sleep(5 * 1000);
                    }
                }
                while (!(dbResult.Status) && count > 0);
                RemoteLog.Write_Trace("DB response is " + dbResult.Status + " and value is " + dbResult.Data.ToString());
            }
            catch(Exception ex)
            {
                RemoteLog.Write_Trace("ProcessRequestDB: " + ex.Message);
                dbResult = new DBResult();
            }
            return dbResult;
        }
    }
}
