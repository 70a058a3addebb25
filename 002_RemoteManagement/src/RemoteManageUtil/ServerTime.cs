/*
 * Keeps a local copy of the server's clock and turns it into a scrambled numeric token.
 * StartServerTime reads the user's stored password from a per-user file and posts it to a token
 * endpoint. It takes the "token" value from the JSON reply and unscrambles it into epoch seconds,
 * which seed serverdatetime. A thread-pool timer then adds one minute every sixty seconds, so
 * Token and GetServerTime read that local copy without new requests. StartServerTime must succeed
 * before the readers return a synced value, and stop needs a timer already created by a start.
 */
using System;
using System.Threading;
using System.Security.Cryptography;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Web;
using System.Text;
using IDComponent.AppResource;
using IDComponent.Connect;
using IDComponent.Utility;

namespace RemoteManagement.RemoteManageUtil
{
    public class ServerTime
    {
        private string AppPath = string.Empty;
        private string ExePath = string.Empty;
        private string APPID = string.Empty;
        private string username = string.Empty;
        private string IBCOMMON = string.Empty;
        private string tokenjsp = string.Empty;
        private string admintokenjsp = string.Empty;
        private HttpConnect httpcall;
        private Util objUtil;
        private System.Threading.Timer timer_servertime;
        /// <summary>
        /// Shared between the timer callback and every reader of Token and GetServerTime; it holds
        /// DateTime's default until StartServerTime succeeds.
        /// </summary>
        private DateTime serverdatetime;

        public ServerTime(string apppath, string exepath, string username)
        {
            AppPath = apppath;
            ExePath = exepath;
            this.username = username;
            APPID = ResourceDictionary.Resources.GetResource("Id");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            tokenjsp = ResourceDictionary.Resources.GetResource("Gettoken");
            admintokenjsp = ResourceDictionary.Resources.GetResource("GetAdmintoken");
            httpcall = new HttpConnect(AppPath, ExePath);
            objUtil = new Util(AppPath, ExePath);
        }

        /// <summary>
        /// Runs on a thread-pool thread 60 seconds after the timer is created and every 60 seconds
        /// after that. The clock moves only in whole minutes, so a read between ticks can lag the
        /// server by up to a minute.
        /// </summary>
        private void timer_servertime_Elapsed(object state)
        {
            try
            {
                serverdatetime = serverdatetime.AddMinutes(1);
            }
            catch (Exception ex)
            {
                // AddMinutes throws only if the result would pass DateTime.MaxValue; the failure
                // is logged and the clock keeps its old value.
                RemoteLog.Write_Trace("Exception in Timer, " + ex.Message);
            }
        }

        /// <summary>
        /// Each read scrambles the stored time afresh, so two reads within one minute give the same
        /// token.
        /// </summary>
        public string Token
        {
            get
            {
                string token = EncryptTime(Convert.ToInt64(Util.DatetimeToLong(serverdatetime)));
                return token;
            }
        }

        /// <summary>
        /// Returns an empty string instead of throwing if the conversion fails.
        /// </summary>
        public string GetServerTime()
        {
            string servertime = null;
            try
            {
                servertime = Convert.ToInt64(Util.DatetimeToLong(serverdatetime)).ToString();
            }
            catch (Exception)
            {
                servertime = string.Empty;
            }
            return servertime;
        }

        /// <summary>
        /// Throws NullReferenceException if no StartServerTime call has created the timer yet;
        /// serverdatetime keeps its last value after the timer stops.
        /// </summary>
        public void stop()
        {
            timer_servertime.Dispose();
        }

        public bool StartServerTime(string serverIP,string portno, bool IsWebsock = false)
        {
            return StartServerTime(serverIP, portno, string.Empty, IsWebsock);
        }

        /// <summary>
        /// Returns false when no token comes back or it is not numeric. A second call re-syncs
        /// serverdatetime but reuses the existing timer, so ticks never stack.
        /// </summary>
        public bool StartServerTime(string serverIP, string portno, string parentname, bool IsWebsock = false)
        {
            try
            {
                    string @servertoken = GetServerToken(serverIP, portno, parentname, IsWebsock);
                    if (string.IsNullOrEmpty(servertoken))
                    {
                        return false;
                    }
                    Int64 timestamp = Convert.ToInt64(servertoken);
                    // The decrypted string holds ten digits, read as seconds after the Unix epoch
                    // in UTC.
                    serverdatetime = (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds(timestamp);
                    if (timer_servertime == null)
                    {
                        RemoteLog.Write_Trace("Timer is Initializing...");
                        AutoResetEvent autoEvent = new AutoResetEvent(false);
                        timer_servertime = new System.Threading.Timer(timer_servertime_Elapsed, autoEvent, 60000, 60000);
                    }
                    return true;
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("StartServerTime: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the ten-digit time string, or an empty string after any failed step: no
        /// password, an empty reply, "invalid login", or an exception. Each of these is logged.
        /// </summary>
        private string GetServerToken(string serverIP, string portno, string parentusername, bool IsWebsock)
        {
            string @password = string.Empty;
            string outparam = string.Empty;
            string @servertime = string.Empty;
            
            try
            {
                try
                {
                    // Path is AppPath + IBCOMMON + "\name\name.txt" with the trimmed username,
                    // read as UTF-16.
                    @password = File.ReadAllText(AppPath + IBCOMMON + "\\" + username.Trim() + "\\" + username.Trim() + ".txt", Encoding.Unicode);
                }
                catch (Exception)
                {
                    // One retry after five seconds covers a file that is locked or not yet
                    // written; if it fails again, the password stays empty.
                    System.Threading.Thread.Sleep(5000);
                    try
                    {
                        @password = File.ReadAllText(AppPath + IBCOMMON + "\\" + username.Trim() + "\\" + username.Trim() + ".txt", Encoding.Unicode);
                    }
                    catch (Exception exx)
                    {
                        RemoteLog.Write_Trace("GetServerToken read: " + exx.Message);
                    }
                }
                @password = Util.DecryptPwd(@password);
                if (string.IsNullOrEmpty(@password))
                {
                    RemoteLog.Write_Trace("GetServerToken pwd is null");
                    return string.Empty;
                }

                string serverName = ResourceDictionary.Resources.GetResource("TomcatServerName");

                // An empty parent name selects the plain token endpoint with uid and pwd;
                // otherwise the admin endpoint also gets parent. Every value is URL-encoded into
                // the form body.
                if (string.IsNullOrEmpty(parentusername))
                {
                    httpcall.ExecutePost(serverName, tokenjsp + "?", "uid=" + HttpUtility.UrlEncode(username) + "&pwd=" + HttpUtility.UrlEncode(@password), objUtil.GetProxyStatus(), "POST", ref outparam, "application/x-www-form-urlencoded");
                }
                else
                {
                    httpcall.ExecutePost(serverName, admintokenjsp + "?", "parent=" + HttpUtility.UrlEncode(parentusername) + "&uid=" + HttpUtility.UrlEncode(username) + "&pwd=" + HttpUtility.UrlEncode(@password), objUtil.GetProxyStatus(), "POST", ref outparam, "application/x-www-form-urlencoded");
                }

                // Trimming CR/LF at both ends lets a reply of bare newlines count as empty below.
                outparam = outparam.TrimStart(new char[] { '\n', '\r' });
                outparam = outparam.TrimEnd(new char[] { '\n', '\r' });

                if (string.IsNullOrEmpty(outparam))
                {
                    RemoteLog.Write_Trace("GetServerToken outparam is null");
                    return string.Empty;
                }

                // Case-insensitive match; servertime stays empty here, so StartServerTime returns
                // false.
                if (outparam.ToLowerInvariant().Contains("invalid login"))
                {
                    RemoteLog.Write_Trace("GetServerToken in invalid");
                }
                else
                {
                    @servertime = Util.GetJsonAttribValue("token", outparam);
                    RemoteLog.Write_Trace("Rm_string : " + @servertime);
                    @servertime = DecryptTime(Int64.Parse(@servertime));
                }

            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception in GetServerToken : " + ex.Message);
            }

            return @servertime;
        }

        /// <summary>
        /// Reverses EncryptTime. Example: 3412785600900000 formats as "3412-7856-0090-0000", and
        /// the group halves swap to "1234" "5678" "9000" "0000". These join to "1234567890000000",
        /// and Remove(10) keeps "1234567890". The fixed-width format restores leading zeros lost
        /// when the token was parsed as a number.
        /// </summary>
        private string DecryptTime(Int64 input)
        {
            string servertime = input.ToString("0000-0000-0000-0000");

            string[] dtemptyu = servertime.Split('-');

            string[] dtempt4 = new string[4];

            for (int i = 0; i < dtemptyu.Length; i++)
                dtempt4[i] = decrypt(dtemptyu[i]);

            string strdtdecy = String.Join("", dtempt4);
            string strgetdayout = strdtdecy.Remove(10);
            
            return @strgetdayout;
        }

        /// <summary>
        /// Pads with trailing zeros to 16 digits, then swaps the halves of each four-digit group.
        /// Example: 1234567890 becomes "1234-5678-9000-0000", then "3412785600900000".
        /// </summary>
        private string EncryptTime(Int64 input)
        {
            string servertime = input.ToString().PadRight(16, '0');
            Int64 n1 = Int64.Parse(servertime);
            string nn1 = n1.ToString("0000-0000-0000-0000");
            string[] arrtime = nn1.Split('-');
            string[] tempArr = new string[4];

            for (int i = 0; i < arrtime.Length; i++)
                tempArr[i] = encrypt(arrtime[i]);

            return String.Join("", tempArr);
        }

        /// <summary>
        /// Reversing each two-character half and then all four characters swaps the halves, so
        /// "1234" becomes "3412". Only the first four characters are used.
        /// </summary>
        private string encrypt(string strtime)
        {
            string temp = string.Empty;
            char[] chartemp = strtime.Substring(0, 2).ToCharArray();
            Array.Reverse(chartemp);
            char[] chartemp1 = strtime.Substring(2, 2).ToCharArray();
            Array.Reverse(chartemp1);
            temp = new string(chartemp) + new string(chartemp1);

            char[] x = temp.ToCharArray();
            Array.Reverse(x);

            return new string(x);
        }

        /// <summary>
        /// Reversing the whole group and then each half gives the same half-swap as encrypt, so
        /// "3412" returns to "1234".
        /// </summary>
        private string decrypt(string strtime)
        {
           string str = string.Empty;
            char[] stringChars = strtime.ToCharArray();

            Array.Reverse(stringChars);

            string finalString = new string(stringChars);

            char[] xg = finalString.Substring(0, 2).ToCharArray();
            Array.Reverse(xg);
            char[] xg1 = finalString.Substring(2, 2).ToCharArray();
            Array.Reverse(xg1);
            return new string(xg) + new string(xg1);
        }

    }
}
