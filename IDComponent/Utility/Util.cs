using System;
using System.IO;
using System.Text;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>
    /// The product's common helpers. An instance works on one local data folder (APPDATA_PATH,
    /// ending with a backslash) for one profile: the profile given, else the current one.
    /// </summary>
    public partial class Util
    {
        private readonly string appDataPath;

        public Util(string appPath, string exePath) : this(appPath, exePath, GetCurrentProfilename())
        {
        }

        public Util(string appPath, string exePath, string profileName)
        {
            appDataPath = appPath ?? string.Empty;
            EXEPATH = exePath;
            ProfileUser = profileName ?? string.Empty;
        }

        public string APPDATA_PATH
        {
            get { return appDataPath; }
        }

        /// <summary>The profile whose sections this instance reads and writes in the INI files.</summary>
        public string ProfileUser { get; set; }

        private static string IBCOMMON
        {
            get { return ResourceDictionary.Resources.GetResource("IBCOMMON"); }
        }

        /// <summary>
        /// The local data folder of the product: the common application data folder, then the
        /// product's folder, ending with a backslash.
        /// </summary>
        public static string GetLocalPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" +
                ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE") + "\\";
        }

        /// <summary>The name of the operating-system profile this program runs under.</summary>
        public static string GetCurrentProfilename()
        {
            return Environment.UserName;
        }

        /// <summary>Appends a time-stamped line to the profile's Tracefile.txt.</summary>
        public void Write_Trace(string message)
        {
            try
            {
                string folder = appDataPath + IBCOMMON + "\\" + (string.IsNullOrEmpty(ProfileUser) ? string.Empty : ProfileUser + "\\");
                Directory.CreateDirectory(folder);
                lock (traceLock)
                {
                    File.AppendAllText(folder + "Tracefile.txt",
                        string.Format("[{0}] - {1}", DateTime.Now.ToString("MM/dd/yyyy H:mm:ss"), message) + Environment.NewLine, Encoding.Unicode);
                }
            }
            catch (Exception)
            {
            }
        }

        private static readonly object traceLock = new object();

        /// <summary>Reads a whole text file; the content stays empty when the file can't be read.</summary>
        public void Read_File(string folder, string fileName, ref string content)
        {
            try
            {
                content = File.ReadAllText(folder + fileName);
            }
            catch (Exception)
            {
                content = string.Empty;
            }
        }
    }
}
