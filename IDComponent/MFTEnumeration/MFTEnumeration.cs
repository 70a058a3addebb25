/*
 * Keeps a queue of backup-set enumeration requests that one background thread works through in
 * arrival order. For each set it totals the size and file count of every path, writes a text and
 * an XML file, and hands the XML path to ServerOperationsManager. Util supplies the set's path
 * list, the data folder and the trace log, and is built afresh for each request with that
 * request's profile. BackupSetVerifier works on the same path lists but separately: it drops paths
 * that no longer exist and rewrites the set only when one was dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using IDComponent.AppResource;
using IDComponent.LDB;
using IDComponent.TCP;
using IDComponent.Utility;

namespace IDComponent.MFTEnumeration
{
    public enum BackupSetChangeType { NONE, NewPath, Added, Removed, Multiple, NewAddedWebConsoleOrCXTMenu }

    public enum EnumRequestSource { ACCOUNTPROFILE, CDP, CONTEXT_MENU }

    /// <summary>One request to enumerate the paths of a backup set.</summary>
    public class FileEnumRequest
    {
        /// <summary>
        /// Properties are set only here, and the private setters keep a queued request unchanged,
        /// but Paths is the caller's own list, assigned and not copied.
        /// </summary>
        public FileEnumRequest(string backupSetName, string userName, string profileName, bool isFullEnumeration, BackupSetChangeType changeType, List<string> paths, bool isDedupServer, EnumRequestSource source)
        {
            BackupSetName = backupSetName; UserName = userName; ProfileName = profileName; IsFullEnumeration = isFullEnumeration;
            ChangeType = changeType; Paths = paths; IsDedupServer = isDedupServer; Source = source;
        }
        public string BackupSetName { get; private set; }
        public string UserName { get; private set; }
        public string ProfileName { get; private set; }
        public bool IsFullEnumeration { get; private set; }
        public BackupSetChangeType ChangeType { get; private set; }
        public List<string> Paths { get; private set; }
        public bool IsDedupServer { get; private set; }
        public EnumRequestSource Source { get; private set; }
    }

    public class EnumReqeuestData
    {
        public string UserName { get; set; }
        public string ProfileName { get; set; }
        public string BackupSetName { get; set; }
    }

    /// <summary>Size and count of one backup-set path, as the statistics files hold them.</summary>
    public class BackupsetStats
    {
        /// <summary>
        /// All four values are strings, so a reader converts size and count itself.
        /// </summary>
        public string path { get; set; }
        public string size { get; set; }
        public string count { get; set; }
        public string chk { get; set; }
    }

    public class FileFoundEventArgs : EventArgs
    {
        public List<RecordDetails> ListFiles { get; set; }
        public string BackupSetId { get; set; }
        public string UserName { get; set; }
        public string ProfileName { get; set; }
        public string BackupSetName { get; set; }
        public string MPCName { get; set; }
        public bool IsCDPRequest { get; set; }
    }

    /// <summary>
    /// Enumerates backup sets on one worker thread, in the order asked. For each set it writes the
    /// set's statistics beside the set's file in IBCOMMON\&lt;account&gt;\: &lt;set file&gt;_stats.xml,
    /// one item a path with its size and file count, and &lt;set file&gt;_stats.txt, the paths; then
    /// tells ServerOperationsManager, which hands them on to the web console.
    /// </summary>
    public class FileEnumHandler
    {
        /// <summary>
        /// Created at latest on the first access to Instance, and its constructor starts the worker
        /// thread, so queuing works from the first call on.
        /// </summary>
        private static readonly FileEnumHandler instance = new FileEnumHandler();
        public static FileEnumHandler Instance { get { return instance; } }
        /// <summary>
        /// Add may be called from any thread while the worker takes items; the collection is never
        /// marked complete, so the worker waits for new requests for the life of the process.
        /// </summary>
        private readonly BlockingCollection<FileEnumRequest> requests = new BlockingCollection<FileEnumRequest>();

        private FileEnumHandler()
        {
            // A background thread does not keep the process alive, so a set still being enumerated
            // at exit is cut off.
            new Thread(() =>
            {
                // GetConsumingEnumerable blocks while the queue is empty and hands out each
                // request once, so sets are done strictly one after another and a slow set delays
                // every set queued behind it.
                foreach (FileEnumRequest request in requests.GetConsumingEnumerable())
                    Enumerate(request);
            }) { IsBackground = true }.Start();
        }

        public void EnqueueRequest(FileEnumRequest request) { requests.Add(request); }

        /// <summary>
        /// Catches every exception itself, which keeps the worker loop running; a failure on any
        /// one path abandons the whole set before its files are written.
        /// </summary>
        private static void Enumerate(FileEnumRequest request)
        {
            Util util = new Util(Util.GetLocalPath(), AppDomain.CurrentDomain.BaseDirectory, request.ProfileName);
            try
            {
                List<string> items = new List<string>();
                // Util fills the list through ref, and its order is the order of the paths in both
                // output files.
                util.ReadBackupSetContent(request.BackupSetName, request.UserName, ref items);
                XElement stats = new XElement("backupset", new XAttribute("name", request.BackupSetName));
                foreach (string item in items)
                {
                    long size = 0, count = 0;
                    // A folder counts every file beneath it at any depth: a folder holding a.txt
                    // of 100 bytes and sub\b.txt of 50 bytes gives size 150 and filecount 2;
                    // subfolders themselves are not counted.
                    if (Directory.Exists(item))
                    {
                        foreach (string file in Directory.GetFiles(item, "*", SearchOption.AllDirectories))
                        {
                            size += new FileInfo(file).Length;
                            count++;
                        }
                    }
                    else if (File.Exists(item))
                    {
                        // A single file gives its own length and a count of 1; a path that is
                        // neither a folder nor a file is still listed, with size 0 and filecount
                        // 0.
                        size = new FileInfo(item).Length;
                        count = 1;
                    }
                    stats.Add(new XElement("item", new XAttribute("path", item), new XAttribute("size", size), new XAttribute("filecount", count)));
                }
                string statsFile = util.APPDATA_PATH + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + request.UserName + "\\" + util.GetBackupsetFilename(request.BackupSetName, request.UserName, false) + "_stats";
                // Both files are overwritten on each run; the text file is written first, so a
                // failure while saving the XML leaves a new text file beside an older or missing
                // XML and sends no notification.
                File.WriteAllLines(statsFile + ".txt", items, Encoding.UTF8);
                stats.Save(statsFile + ".xml");
                util.Write_Trace("Enumerated " + request.BackupSetName + ": " + items.Count + " paths.");
                // Reached only after both files are saved, so the receiver is given the path of a
                // complete XML file.
                ServerOperationsManager.Instance.OnBackupSetTotalStats(statsFile + ".xml", request.UserName, request.BackupSetName, request.ProfileName);
            }
            catch (Exception ex)
            {
                // Only the message is traced; the request is not queued again.
                util.Write_Trace("Enumeration of " + request.BackupSetName + " failed: " + ex.Message);
            }
        }
    }

    /// <summary>Checks that a backup set's paths still exist, and rewrites the set without those that don't.</summary>
    public class BackupSetVerifier
    {
        /// <summary>
        /// The singleton holds no fields; each call builds its own Util.
        /// </summary>
        private static readonly BackupSetVerifier instance = new BackupSetVerifier();
        public static BackupSetVerifier Instance { get { return instance; } }

        /// <summary>
        /// A path is kept only if it exists as a folder or a file at the moment of the call; a
        /// network path that cannot be reached then counts as missing.
        /// </summary>
        public void VerifySelection(EnumReqeuestData data)
        {
            Util util = new Util(Util.GetLocalPath(), AppDomain.CurrentDomain.BaseDirectory, data.ProfileName);
            List<string> items = new List<string>();
            util.ReadBackupSetContent(data.BackupSetName, data.UserName, ref items);
            List<string> kept = items.Where(item => Directory.Exists(item) || File.Exists(item)).ToList();
            // Equal counts mean nothing was dropped, so the set file is left as it is and nothing
            // is traced.
            if (kept.Count == items.Count)
                return;
            // For items A, B and C with B gone, this writes "A\r\nC" and traces "removed B";
            // Except lists each missing path once even if the set held it twice.
            util.WriteBackupSetContent(data.BackupSetName, data.UserName, string.Join("\r\n", kept));
            util.Write_Trace("Verified " + data.BackupSetName + ": removed " + string.Join(", ", items.Except(kept)));
        }
    }
}
