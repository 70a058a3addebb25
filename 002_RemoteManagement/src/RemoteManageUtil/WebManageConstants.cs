/*
 * Holds process-wide names shared by the messaging code: paths read from resources, field keys,
 * channel codes and reply codes, plus small data holders for channels, devices and browsers. The
 * static fields load on the first use of WebManageConstants. C# runs static initializers in
 * textual order, so APPPATH and EXEPATH are set before objUtil is built from them. ConvertToOldAPI
 * rewrites many public fields in place to readable names, and every later reader sees the new
 * values. It therefore has to run before those names are used to build or parse messages.
 */
using IDComponent.AppResource;
using IDComponent.Connect;
using IDComponent.Utility;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RemoteManagement.RemoteManageUtil
{
    public class WebManageConstants
    {
        static string op;

        /// <summary>
        /// These resource lookups run once, inside the type initializer.
        /// </summary>
        private static string ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        private static string IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
        private static string SCHDATAFILE = ResourceDictionary.Resources.GetResource("schDataFile");
        private static string IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
        private static string IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");

        private static string APPPATH = Util.GetLocalPath();
        /// <summary>
        /// Assembly.GetEntryAssembly returns null when an unmanaged host loads the code; the type
        /// initializer then throws, and every later use of the class fails with
        /// TypeInitializationException.
        /// </summary>
        private static string EXEPATH = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        /// <summary>
        /// Depends on APPPATH and EXEPATH being declared above it.
        /// </summary>
        private static Util objUtil = new Util(APPPATH, EXEPATH);

        public static string GID_WIN = "YOUR_GID_WIN";
        public static string AES_KEY = "YOUR_AES_KEY";

        /// <summary>
        /// Each five-code array has a plain-word counterpart among the OLD fields. ConvertToOldAPI
        /// leaves the arrays alone, so callers choose between the two sets themselves.
        /// </summary>
        public static string[] SUB = { "0299c40a", "30f2e0dc", "0d0e9b99", "c25f681c", "1cb9507c" };
        public static string[] PUSH = { "a03262dd", "bb252e62", "d9097d87", "68c58ddf", "059d7271" };
        public static string[] CLEAR = { "9f98b117", "0c4ef7ed", "b68ef7cd", "c4df551b", "e784621b" };
        public static string[] WEBSOCK = { "37d20745", "e6557388", "607f840f", "6b94d97e", "ffab19c6" };
        public static string[] WEBSOCKR = { "868cf509", "8de216e2", "ece09029", "884d05b8", "40695fea" };
        public static string[] CDPUSH = { "b91a5fa7", "0fb5c12c", "65638d73", "ab51f0f7", "dade6bc8" };
        public static string[] CDSUB = { "241e51ad", "7e1bd751", "33107d7d", "89534c4d", "aacdfb59" };

        public static int[] WEBSOCKECODE = {8080, 1100, 1600, 1400 };

        /// <summary>
        /// Fixed plain names; no method here changes them.
        /// </summary>
        public static string OLDSUB = "sub";
        public static string OLDPUSH = "push";
        public static string OLDWEBSOCK = "websock";
        public static string OLDWEBSOCKR = "websockr";
        public static string OLDCDPUSH = "cdpush";
        public static string OLDCDSUB = "cdsub";
        public static string OLDCLEAR = "clear";

        /// <summary>
        /// Reply codes; ConvertToOldAPI replaces them with readable phrases.
        /// </summary>
        public static string USER_AUTHENTICATION_FAILED = "4001";
        public static string CONTENT_IS_TOO_LONG = "4006";
        public static string CONTENT_IS_EMPTY = "4007";
        public static string NOOP = "4008";

        /// <summary>
        /// ENTRYPOINT, API_ID, and the fields from RESET down keep their values after
        /// ConvertToOldAPI.
        /// </summary>
        public static string ENTRYPOINT = "jskjclya";
        public static string API_ID = "886d569a";
        public static string CNAME = "7c17b74a";
        public static string PNAME = "c2f96738";
        public static string HNAME = "39c08e3a";
        public static string ANAME = "17e52710";
        public static string NNAME = "575c23a5";
        public static string GID = "qwerty";
        public static string ST = "uiop";
        public static string SEQ = "7a36226d";
        public static string TOKEN = "e1bd86d3";
        public static string VER = "16e1d5f3";
        public static string MID = "8758c69c";
        public static string TYPE = "870a8a4e";
        public static string PS = "0e76bef0";
        public static string CL = "a914d97f";
        public static string CON = "bea1ed03";
        public static string AT = "3e1aa2a3";
        public static string DC = "1a29f78d";
        public static string LBS = "b81466f2";
        public static string AS = "c8bc110a";
        public static string LA = "f29f461e";
        public static string PTV = "cc9fe8ff";
        public static string CONTENT = "730c560e";
        public static string OK = "cff2ca4a";
        public static string CONTENT_STORED = "f7f3b865";
        public static string DATA = "35fabc48";
        /// <summary>
        /// Equals the value DATA takes after ConvertToOldAPI.
        /// </summary>
        public static string OLDDATA = "data";

        public static string RESET = "00000000";
        public static string BROWSERCHANNEL = "_browser";
        public static string CHANNEL = "channel";
        public static string EVSNOTIFY = "/evsnotify/";
        public static string EVSNOTIFYDB = "/evsnotifydb/";
        public static string EVSNOTIFY_WS = "ws";
        public static string EVSNOTIFY_REST = "rest";

        /// <summary>
        /// One-way: no method restores the codes. Because the fields are static, the change reaches
        /// every thread in the process. A repeat call does no harm, since it only assigns
        /// constants.
        /// </summary>
        public static void ConvertToOldAPI()
        {
            USER_AUTHENTICATION_FAILED = "user authentication failed";
            CONTENT_IS_TOO_LONG = "content is too long";
            CONTENT_IS_EMPTY = "content is empty";
            NOOP = "noop";

            CNAME = "cname";
            PNAME = "pname";
            HNAME = "hname";
            ANAME = "aname";
            NNAME = "nname";
            GID = "gid";
            ST = "st";
            SEQ = "seq";
            TOKEN = "token";
            VER = "ver";
            MID = "mid";
            TYPE = "type";
            PS = "ps";
            CL = "cl";
            CON = "con";
            AT = "at";
            DC = "dc";
            LBS = "lbs";
            AS = "as";
            LA = "la";
            PTV = "ptv";
            CONTENT = "content";
            OK = "ok";
            CONTENT_STORED = "content stored";
            DATA = "data";
        }
    }

    /// <summary>
    /// One item of profile data for a user; content can carry any object beside the string Data.
    /// </summary>
    public class WebManageDataDetails
    {
        public string Username { get; set; }
        public string ProfileName { get; set; }
        public ChannelType DataType { get; set; }
        public string Data { get; set; }
        public Object content { get; set; }
        public bool IsPropData { get; set; }
    }

    /// <summary>
    /// Connection settings for one channel. TokenServerTime lets channels share one ServerTime,
    /// whose StartServerTime must succeed before Token gives a synced value.
    /// </summary>
    public class ChannelParams
    {
        public string AppPath { get; set; }
        public string ExePath { get; set; }
        public string Username { get; set; }
        public string UsernameforChannel { get; set; }
        public string ProfileName { get; set; }
        public string ServerIP { get; set; }
        public string PortNo { get; set; }
        public string SytemUUID { get; set; }
        public string MachineName { get; set; }
        public ServerTime TokenServerTime { get; set; }
        public bool IsWebSock { get; set; }
    }

    /// <summary>
    /// A browser's ID and stage, with the time kept as a string.
    /// </summary>
    public class AdoptedBrowserInfo
    {
        public string BrowserID { get; set; }
        public string Stage { get; set; }
        public string Time { get; set; }
    }

    /// <summary>
    /// A device's ID, MAC ID, profile and selected option, all as strings.
    /// </summary>
    public class AdoptedDeviceInfo
    {
        public string DeviceID { get; set; }
        public string MacID { get; set; }
        public string Profile { get; set; }
        public string SelectedOption { get; set; }
    }
}
