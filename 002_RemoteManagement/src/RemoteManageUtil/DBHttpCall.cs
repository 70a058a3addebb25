/*
 * Sends one database read or write as an HTTPS POST and turns the reply into a DBResult. A read
 * goes to the "sub" path and anything else to "push", with the endpoint and request placed in the
 * body. The reply is Base64-decoded, and an authentication-failure reply is reported as the code
 * "4009" instead of its text. The same DBResult object is kept in a field and returned on every
 * call, so a later call on one instance overwrites what an earlier caller got back.
 */
using IDComponent.Utility;
using System;
using System.Linq;

namespace RemoteManagement.RemoteManageUtil
{
    class DBHttpCall
    {
        private DBResult dbResult;
        public DBHttpCall()
        {
            dbResult = new DBResult();
        }
        /// <summary>
        /// Status is true only when HttpWebManagePost returns 0. Any exception is logged and leaves
        /// Status false and Data null instead of propagating.
        /// </summary>
        public DBResult PostHttpCall(string serverip,string portno,string dbpath,bool read, string request)
        {
            String responsecontent = String.Empty;
            try
            {
                IDComponent.Utility.Util objCommonUtil = new IDComponent.Utility.Util(Util.GetLocalPath(), System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location));

                IDComponent.Connect.HttpConnect objHttpConnect = new IDComponent.Connect.HttpConnect(IDComponent.Utility.Util.GetLocalPath(), System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location));
                //ret = true if success

                dbResult.Status = (objHttpConnect.HttpWebManagePost(serverip + ":443", "/" + WebManageConstants.EVSNOTIFY_REST + "/" + (read == true ? "sub" : "push") + "?",
                    "endpoint=" + dbpath + "&data=" + request, objCommonUtil.GetProxyStatus(), "POST", ref responsecontent) == 0);
                if (!String.IsNullOrEmpty(responsecontent))
                {


                    responsecontent = IDComponent.Utility.Util.ConvertFromBase64(responsecontent);
                    if (responsecontent.ToLowerInvariant().Contains("user authentication failed"))
                    {
                        dbResult.Data = "4009"; //client token not found
                    }
                    else
                    {
                        dbResult.Data = responsecontent;
                    }
                }
                else
                {
                    dbResult.Data = String.Empty;
                }
            }
            catch(Exception ex)
            {
                RemoteLog.Write_Trace("PostHttpCall: " + ex.Message);
                dbResult.Status = false;
                dbResult.Data = null;
            }
            return dbResult;
        }
    }
}
