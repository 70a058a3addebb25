/*
 * Reads and writes named channels on a remote management server over HTTP through one process-wide
 * instance. ReadChannel and Write build one of two request formats, chosen by
 * RemoteUtil.RunOldAPI, send it through a fresh HttpConnect, and try up to three times, two
 * seconds apart, while the reply text stays empty. WriteRemoteManageStatus reads the channel first
 * and writes back a single item element that merges attributes from the stored and the new text,
 * and WriteLog trims and optionally compresses multi-line content before writing. Write holds a
 * static lock, so writes from different threads go out one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IDComponent.Utility;
using IDComponent.Connect;
using System.Threading;
using IDComponent.AppResource;
using System.Web;
using WebManageConstants = RemoteManagement.RemoteManageUtil.WebManageConstants;

namespace RemoteManagement
{
    class PersistentStorageReadWrite
    {
        private static PersistentStorageReadWrite instance = null;
        private Queue<KeyValuePair<RemoteManageUtil.ChannelType, string>> ReadWriteRequest;

        private string APPPATH = string.Empty;
        private string EXEPATH = string.Empty;
        private static object lockobj = new object();
        private static object lockinstance = new object();
        private Util objUtil;
        private string APPID = string.Empty;

        /// <summary>
        /// EXEPATH is given a trailing backslash before it is handed to Util and to every
        /// HttpConnect; APPID is read once here and later decides whether WriteLog compresses.
        /// </summary>
        private PersistentStorageReadWrite()
        {
            APPPATH = Util.GetLocalPath();
            EXEPATH = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);

            if (!EXEPATH.EndsWith("\\"))
                EXEPATH += "\\";

            ReadWriteRequest = new Queue<KeyValuePair<RemoteManageUtil.ChannelType, string>>();
            objUtil = new Util(APPPATH, EXEPATH);
            APPID = ResourceDictionary.Resources.GetResource("Id");
        }

        public static PersistentStorageReadWrite Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockinstance)
                    {
                        // Checked again inside the lock so that two threads that both saw null
                        // still create only one instance.
                        if (instance == null)
                        {
                            instance = new PersistentStorageReadWrite();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns the decrypted channel content, or an empty string when no content came back;
        /// whether the server replied at all is dropped.
        /// </summary>
        public string Read(string ipaddress, string portno, string channelname, string token)
        {
            bool replied;
            return ReadChannel(ipaddress, portno, channelname, token, out replied);
        }

        /// <summary>
        /// The loop repeats only while the whole reply is empty, not while the content is empty.
        /// Example: first reply empty, retryAttempts goes 3 to 2, sleep; second reply holds JSON,
        /// the loop ends and replied is true. If an exception escapes, replied stays false.
        /// </summary>
        private string ReadChannel(string ipaddress, string portno, string channelname, string token, out bool replied)
        {
            replied = false;
            string strRead = string.Empty;
            string getHTMLmessage = string.Empty;
            int retryAttempts = 3;
            try
            {
                do
                {
                    HttpConnect HttpConn = new HttpConnect(APPPATH, EXEPATH);

                    if (RemoteManageUtil.RemoteUtil.RunOldAPI)
                    {
                        // The old format URL-encodes the channel name and uses POST only when
                        // UseHttps is set; the newer format encrypts the name and packs every
                        // parameter into the path argument, leaving the third argument empty.
                        HttpConn.HttpWebManagePost(ipaddress + ":" + portno, "/" + WebManageConstants.OLDSUB, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(channelname) + "&" + WebManageConstants.SEQ + "=1&ps=1" + "&st=" + token, objUtil.GetProxyStatus(), RemoteManageUtil.RemoteUtil.UseHttps ? "POST" : "GET", ref getHTMLmessage);
                    }
                    else
                    {
                        HttpConn.HttpWebManagePost(ipaddress + ":" + portno, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteManageUtil.RemoteUtil.GetAPICommand(WebManageConstants.SUB) + "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(channelname) + "&" + WebManageConstants.SEQ + "=1&" + WebManageConstants.CON + "=1&" + WebManageConstants.PS + "=1" + "&" + WebManageConstants.ST + "=" + token, string.Empty, objUtil.GetProxyStatus(), "GET", ref getHTMLmessage);
                    }

                    strRead = Util.GetJsonAttribValue(WebManageConstants.CONTENT, getHTMLmessage);

                    retryAttempts--;
                    if (!string.IsNullOrEmpty(strRead))
                    {
                        strRead = Util.DecryptContent(strRead);
                    }
                    else
                    {
                        // A reply that arrives without content still costs this two-second pause
                        // before the loop ends.
                        Thread.Sleep(2000);
                    }
                }
                while ((string.IsNullOrEmpty(getHTMLmessage)) && (retryAttempts > 0));
                replied = !string.IsNullOrEmpty(getHTMLmessage);

            }
            catch (Exception)
            {

            }
            return strRead;
        }

        /// <summary>
        /// Returns whatever HttpWebManagePost returned on the last attempt, or 0 if an exception
        /// occurred before the first call.
        /// </summary>
        public int Write(string ipaddress, string portno, string channelname, string content, string token)
        {
            int retValue = 0;
            string getHTMLmessage = string.Empty;
            int retryAttempts = 3;
            lock (lockobj)
            {
                try
                {
                    do
                    {
                        HttpConnect HttpConn = new HttpConnect(APPPATH, EXEPATH);

                        if (RemoteManageUtil.RemoteUtil.RunOldAPI)
                        {
                            retValue = HttpConn.HttpWebManagePost(ipaddress + ":" + portno, "/" + WebManageConstants.OLDPUSH, "?" + WebManageConstants.CNAME + "=" + HttpUtility.UrlEncode(channelname) + "&" + WebManageConstants.CONTENT + "=" + Util.EncryptContent(content) + "&ps=1" + "&st=" + token, objUtil.GetProxyStatus(), RemoteManageUtil.RemoteUtil.UseHttps ? "POST" : "GET", ref getHTMLmessage);
                        }
                        else
                        {
                            // Unlike ReadChannel, the newer format here puts only the API id in
                            // the path and passes the remaining parameters, starting with an
                            // ampersand, as the third argument.
                            retValue = HttpConn.HttpWebManagePost(ipaddress + ":" + portno, "/" + WebManageConstants.ENTRYPOINT + "?" + WebManageConstants.API_ID + "=" + RemoteManageUtil.RemoteUtil.GetAPICommand(WebManageConstants.PUSH), "&" + WebManageConstants.CNAME + "=" + Util.EncryptContent(channelname) + "&" + WebManageConstants.CONTENT + "=" + Util.EncryptContent(content) + "&" + WebManageConstants.CON + "=1&" + WebManageConstants.PS + "=1" + "&" + WebManageConstants.ST + "=" + token, objUtil.GetProxyStatus(), "GET", ref getHTMLmessage);
                        }
                        
                        // For channels whose name contains _bkpstatus, the sent content and the
                        // raw reply are traced on every attempt.
                        if (channelname.Contains("_bkpstatus"))
                        {
                            RemoteManageUtil.RemoteLog.Write_Trace("[BKPSTATUS-CON]" + content);
                            RemoteManageUtil.RemoteLog.Write_Trace("[BKPSTATUS-OUT]" + getHTMLmessage);
                        }

                        retryAttempts--;
                        if (string.IsNullOrEmpty(getHTMLmessage))
                        {
                            Thread.Sleep(2000);

                        }
                    }
                    while ((string.IsNullOrEmpty(getHTMLmessage)) && (retryAttempts > 0));
                    // Reached only after all three attempts got an empty reply; the trace records
                    // the encrypted channel name.
                    if ((string.IsNullOrEmpty(getHTMLmessage)) && (retryAttempts == 0))
                    {
                        objUtil.Write_Trace("Failed to update remote: " + Util.EncryptContent(channelname));
                    }
                }
                catch (Exception)
                {
                }
            }
            return retValue;
        }

        /// <summary>
        /// Returns 0 without writing when the read got no reply. The written element always carries
        /// disable from content; block comes from content, or from the stored text when content has
        /// none; hiddenFlag comes only from the stored text. Example: content with disable="1" and
        /// no block, stored text with block="0" hiddenFlag="1", gives &lt;item disable="1"
        /// block="0" hiddenFlag="1"/&gt;.
        /// </summary>
        public int WriteRemoteManageStatus(string ipaddress, string portno, string channelname, string content, string token)
        {
            int ret = 0;
            string block = string.Empty;
            string disable = string.Empty;
            string hidFlag = string.Empty;
            try
            {
                bool replied;
                string readBackupGpoData = ReadChannel(ipaddress, portno, channelname, token, out replied);
                if (!replied)
                    return ret;
                hidFlag = Util.GetAttributeValue("hiddenFlag=\"", readBackupGpoData);
                disable = Util.GetAttributeValue("disable=\"", content);
                block = Util.GetAttributeValue("block=\"", content);
                if (string.IsNullOrEmpty(block))
                {
                    block = Util.GetAttributeValue("block=\"", readBackupGpoData);
                }

                string disableKey = "<item disable=\"" + disable + "\"";

                if (!string.IsNullOrEmpty(block))
                {
                    disableKey = disableKey + " block=\"" + block + "\"";
                }
                if (!string.IsNullOrEmpty(hidFlag))
                {
                    disableKey = disableKey + " hiddenFlag=\"" + hidFlag + "\"";
                }

                disableKey = disableKey + "/>";
                ret = Write(ipaddress, portno, channelname, disableKey, token);
            }
            catch (Exception)
            {

            }
            return ret;
        }

        public int WriteLog(string ipaddress, string portno, string channelname, string content, string token)
        {
            int retValue = 0;
            List<string> responseThreadList = new List<string>();
            List<string> responseList = new List<string>();
            const int assertThreatLimit = 500;
            int indx = 0;
            int len = 0;
            try
            {
                if (string.IsNullOrEmpty(content))
                    return retValue;

                // Splitting on both CR and LF with empty entries removed drops blank lines, so
                // CRLF endings yield no empty items.
                responseThreadList = content.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                // Content of 500 or more lines skips deduplication and is written unchanged apart
                // from optional compression.
                if (responseThreadList.Count < assertThreatLimit)
                {
                    // responseList is empty here, so Except only removes repeated lines, keeping
                    // first occurrences in order. Example: lines a, b, a become a, b and are
                    // joined as "a" newline "b".
                    List<string> lstDiff = responseThreadList.Except(responseList).ToList();
                    if (lstDiff.Count == 0)
                        return retValue;

                    responseList.AddRange(lstDiff);

                    // Keeps at most the last assertThreatLimit entries by starting the range that
                    // many items from the end.
                    if (responseList.Count > assertThreatLimit)
                    {
                        indx = responseList.Count - assertThreatLimit;
                        len = assertThreatLimit;
                    }
                    else
                    {
                        indx = 0;
                        len = responseList.Count;
                    }

                    content = string.Join(Environment.NewLine, responseList.GetRange(indx, len).ToArray());
                }

                // Compression applies only when the resource Id read in the constructor is exactly
                // "1".
                content = APPID == "1" ? Util.CompressString(content) : content;

                retValue = Write(ipaddress, portno, channelname, content, token);
            }
            catch (Exception e)
            {
                // Exceptions are traced with their message, and the method returns 0 or whatever
                // Write had returned.
                RemoteManageUtil.RemoteLog.Write_Trace("WriteLog: " + e.Message);
            }

            return retValue;
        }
    }
}
