/*
 * Finds the running program's folder and a local data path, and writes information entries to the
 * Windows event log through P/Invoke. The constructor reads the name of a path file from the
 * resource dictionary. GetLocalandAppDataPath takes the module's folder from
 * GetWindowModuleFileName and reads that file there with FileReadLineAll. WriteEntryToEventLog
 * registers an event source, queries the current token's user data and reports one string,
 * releasing the source in every case.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Security.Principal;
using System.Runtime.InteropServices;
using IDComponent.AppResource;

namespace BrimeRel
{
    public class ServiceUtil
    {
        #region variables

        string IBLOCAL_PATH_FILE_NAME = string.Empty;
        string SERVICE_NAME = string.Empty;
        #endregion
        #region constants
        /// <summary>
        /// Character capacity of the buffer handed to GetModuleFileName.
        /// </summary>
        private const int MAX_PATH_LEN = 1024;
        #endregion constants

        /// <summary>
        /// This class is the Constructor for the handling all Utilities
        /// </summary>
        public ServiceUtil()
        {
            IBLOCAL_PATH_FILE_NAME = ResourceDictionary.Resources.GetResource("IBLocalAppPathFName");
        }

        #region PathUtils
        /// <summary>
        /// Reads folder + name, either the first line (bReadLine true) or the whole text, with the
        /// given encoding and shared read access. Returns true whenever the file was opened, even
        /// if it was empty; in that case sFileData keeps its prior value. Returns false when the
        /// path is empty, the file is absent or any step throws, closing whatever was opened.
        /// </summary>
        private bool FileReadLineAll(string sFolderPath, string sFilePath, bool bReadLine, Encoding EncMode, ref string sFileData)
        {
            StreamReader sr = null;
            FileStream sFilestream = null;
            try
            {
                // Folder and name are joined by plain concatenation, so the folder must already
                // end with a backslash.
                if (sFolderPath + sFilePath != "" && File.Exists(sFolderPath + sFilePath))
                {
                    sFilestream = File.Open(sFolderPath + sFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    if (sFilestream != null)
                    {
                        sr = new StreamReader(sFilestream, EncMode);
                        if (!sr.EndOfStream)
                        {
                            if (bReadLine)
                            {
                                sFileData = sr.ReadLine();
                            }
                            else
                            {
                                sFileData = sr.ReadToEnd();
                            }
                        }
                        sr.Close();
                        sr.Dispose();
                        sFilestream.Close();
                        sFilestream.Dispose();

                        return true;
                    }
                }
                if (sFilestream != null)
                {
                    sFilestream.Close();
                    sFilestream.Dispose();
                }
                return false;
            }
            catch
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (sFilestream != null)
                {
                    sFilestream.Close();
                    sFilestream.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// A null module handle asks GetModuleFileName for the executable that created the current
        /// process, so this returns that file's full path.
        /// </summary>
        public string GetWindowModuleFileName()
        {
            StringBuilder buffer = new StringBuilder(MAX_PATH_LEN);
            // Filled with 1024 NUL characters; Capacity is passed as the size limit.
            buffer.Append('\0', MAX_PATH_LEN);
            try
            {
                GetModuleFileName(IntPtr.Zero, buffer, buffer.Capacity);
                return buffer.ToString();
            }
            catch
            {
                // kernel32 is not there off Windows: the program's own folder and name instead.
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.FriendlyName).Replace('/', '\\');
            }
        }

        /// <summary>
        /// Sets strExePath to the executable's folder and strLocalPath to the text of the path file
        /// there, both ending in a backslash. Example: module C:\App\svc.exe gives C:\App\, and a
        /// file holding D:\Data gives D:\Data\. If the file is missing or empty, strLocalPath keeps
        /// the caller's value. On any exception, both are set to empty strings.
        /// </summary>
        public void GetLocalandAppDataPath(ref string strLocalPath, ref string strExePath)
        {
            string strFileData = string.Empty;
            try
            {
                string exePath = GetWindowModuleFileName();
                // With no backslash past position 0, strExePath keeps the caller's value.
                if (exePath.LastIndexOf(@"\") > 0)
                {
                    strExePath = exePath.Substring(0, exePath.LastIndexOf(@"\"));
                }
                if (!strExePath.EndsWith(@"\"))
                {
                    strExePath = strExePath + @"\";
                }
                // Read as UTF-16 (Encoding.Unicode); the return value is ignored, since an empty
                // strFileData already covers every failure.
                FileReadLineAll(strExePath, IBLOCAL_PATH_FILE_NAME, false, Encoding.Unicode, ref strFileData);

                if (!string.IsNullOrEmpty(strFileData))
                {
                    strLocalPath = strFileData;
                }
                if (!string.IsNullOrEmpty(strLocalPath) && !strLocalPath.EndsWith(@"\"))
                {
                    strLocalPath = strLocalPath + @"\";
                }
                if (!string.IsNullOrEmpty(strExePath) && !strExePath.EndsWith(@"\"))
                {
                    strExePath += @"\";
                }
            }
            catch
            {

                strLocalPath = "";
                strExePath = "";
            }
        }

        #endregion

        #region eventlog
        // Needed for Marshaling. Retrieves required account token information

        private enum TOKEN_INFORMATION_CLASS : int
        {
            /// <summary>
            /// Numbering must match Windows' TOKEN_INFORMATION_CLASS because values go unchanged to
            /// GetTokenInformation; only TokenUser is used.
            /// </summary>
            TokenUser = 1,
            TokenGroups = 2,
            TokenPrivileges = 3,
            TokenOwner = 4,
            TokenPrimaryGroup = 5,
            TokenDefaultDacl = 6,
            TokenSource = 7,
            TokenType = 8,
            TokenImpersonationLevel = 9,
            TokenStatistics = 10,
            TokenRestrictedSids = 11,
            TokenSessionId = 12,
            TokenGroupsAndPrivileges = 13,
            TokenSessionReference = 14,
            TokenSandBoxInert = 15,
            TokenAuditPolicy = 16,
            TokenOrigin = 17,
            TokenElevationType = 18,
            TokenLinkedToken = 19,
            TokenElevation = 20,
            TokenHasRestrictions = 21,
            TokenAccessInformation = 22,
            TokenVirtualizationAllowed = 23,
            TokenVirtualizationEnabled = 24,
            TokenIntegrityLevel = 25,
            TokenUIAccess = 26,
            TokenMandatoryPolicy = 27,
            TokenLogonSid = 28,
            MaxTokenInfoClass = 29
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why the call failed.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(
                IntPtr TokenHandle,
                TOKEN_INFORMATION_CLASS TokenInformationClass,
                IntPtr TokenInformation,
                uint TokenInformationLength,
                out uint ReturnLength);


        /// <summary>
        /// A null machine name targets the local computer; the handle is released with
        /// DeregisterEventSource.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern IntPtr RegisterEventSource(string machineName, string sourceName);

        /// <summary>
        /// Returns nonzero on success; lpStrings supplies the text inserted into the event.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern int ReportEvent(IntPtr hHandle, ushort wType, ushort wCategory, uint dwEventID, IntPtr sid, ushort wNumStrings, uint dwDataSize, string[] lpStrings, byte[] lpRawData);

        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern int DeregisterEventSource(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder lpFilename, [MarshalAs(UnmanagedType.U4), In] int nSize);

        /// <summary>
        /// Logs msg as an information event under SERVICE_NAME. Every failure, from the token query
        /// to ReportEvent, is swallowed, so the caller never learns whether the entry was written.
        /// The source is deregistered in all cases.
        /// </summary>
        public void WriteEntryToEventLog(string msg)
        {
            IntPtr evLogHandle = RegisterEventSource(null, SERVICE_NAME);
            try
            {
                if (evLogHandle != null)
                {
                    uint dwSize = 0;
                    // Token of the process's current Windows identity, used only for the user
                    // lookup below.
                    IntPtr AccountToken = WindowsIdentity.GetCurrent().Token;

                    // Size probe: with a zero-length buffer the call should fail and put the
                    // needed size into dwSize, so a success here is treated as an error.
                    bool ret = GetTokenInformation(AccountToken, TOKEN_INFORMATION_CLASS.TokenUser, IntPtr.Zero, dwSize, out dwSize);
                    if (ret)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                    // Allocates exactly the reported size; the finally below frees it even when
                    // later steps throw.
                    IntPtr UserToken = Marshal.AllocHGlobal((int)dwSize);

                    try
                    {
                        ret = GetTokenInformation(AccountToken, TOKEN_INFORMATION_CLASS.TokenUser, UserToken, dwSize, out dwSize);
                        if (ret == false)
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                        string[] strings = new string[1];
                        strings[0] = msg;
                        // Information type, category 0, event id 0, no user SID, one string and no
                        // raw data.
                        int reporting = ReportEvent(evLogHandle, 4 /*EVENTLOG_INFORMATION_TYPE = 0x0004*/, 0, 0, IntPtr.Zero, 1, 0, strings, null);
                        if (reporting == 0)
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(UserToken);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                DeregisterEventSource(evLogHandle);
            }
        }

        #endregion
    }
}
