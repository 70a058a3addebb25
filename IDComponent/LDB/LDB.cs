/*
 * Keeps, for each account and backup set, an XML record of the files and folders known locally,
 * and applies add, delete and rename requests to it. Each request maps to a file through the
 * backup set's hashed id. Change then loads that file, or starts an empty one, applies an edit and
 * saves it back, all under one process-wide lock. Paths are compared as '/'-separated strings, and
 * a folder matches itself plus every path that begins with it and a slash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IDComponent.AppResource;
using IDComponent.MFTEnumeration;
using IDComponent.Utility;

namespace IDComponent.LDB
{
    /// <summary>One file or folder as the local database records it.</summary>
    public struct RecordDetails
    {
        /// <summary>
        /// Write compares this exactly with stored paths, so case and separators must match.
        /// </summary>
        public string FilePath;
        public long Size;
        public DateTime LastWriteTime;
        public bool IsDirectory;
    }

    public struct DeletionData
    {
        public string BackupSetName;
        public string UserName;
        public string ProfileName;
        /// <summary>
        /// When set, Delete removes the set's whole file and ignores FolderPathList.
        /// </summary>
        public bool IsFullDBDelete;
    }

    public class DeleteDatabaseRequestArgs : EventArgs
    {
        public DeletionData DeletionInfo { get; set; }
        public List<string> FolderPathList { get; set; }
        public bool IsCDPRequest { get; set; }
    }

    public class RenameDatabaseRequestArgs : EventArgs
    {
        public DBRename RenameInfoObject { get; set; }
        public bool IsCDP { get; set; }
    }

    public class DBRename
    {
        public DBRename(string userName, string profileName, DedupUtility.DBOpType opType, string backupSetId, bool isDirectory, string oldName, string newName, string backupSetName, bool isCDP)
        {
            UserName = userName; ProfileName = profileName; OpType = opType; BackupSetId = backupSetId; IsDirectory = isDirectory;
            OldName = oldName; NewName = newName; BackupSetName = backupSetName; IsCDP = isCDP;
        }
        public string UserName { get; private set; }
        public string ProfileName { get; private set; }
        public DedupUtility.DBOpType OpType { get; private set; }
        public string BackupSetId { get; private set; }
        public bool IsDirectory { get; private set; }
        public string OldName { get; private set; }
        public string NewName { get; private set; }
        public string BackupSetName { get; private set; }
        public bool IsCDP { get; private set; }
        /// <summary>
        /// The only settable member; when not empty, Rename writes it into the file's mpc
        /// attribute.
        /// </summary>
        public string MPCName { get; set; }
    }

    public static class DedupUtility
    {
        public enum DBOpType { Rename, Move }

        /// <summary>The id of a backup set in the local database: the MD5 of its name, ignoring case.</summary>
        public static string GetBkpSetID(string backupSetName)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // Lowercasing first makes names that differ only in case share one id and so one
                // file.
                byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes((backupSetName ?? string.Empty).ToLowerInvariant()));
                // MD5 gives 16 bytes, which BitConverter writes as 32 uppercase hex digits once
                // the dashes are removed.
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }
    }

    /// <summary>
    /// The local database of a dedup-server account: one XML file a backup set,
    /// IBCOMMON\&lt;account&gt;\LDB\&lt;set id&gt;.xml, &lt;ldb set mpc&gt; holding one
    /// &lt;record path size lastwrite dir/&gt; a file or folder (paths with '/', a folder's ending with '/').
    /// </summary>
    internal static class LocalDatabase
    {
        /// <summary>
        /// One lock covers all files, so no load, edit and save in this process interleaves with
        /// another.
        /// </summary>
        private static readonly object fileLock = new object();

        /// <summary>Adds the records, replacing those of the same path.</summary>
        internal static void Write(FileFoundEventArgs e)
        {
            Change(e.UserName, e.BackupSetName, e.MPCName, db =>
            {
                foreach (RecordDetails record in e.ListFiles)
                {
                    // Removing first keeps one record a path; if a batch repeats a path, its last
                    // entry wins.
                    db.Elements("record").Where(r => (string)r.Attribute("path") == record.FilePath).Remove();
                    // The "s" format writes a sortable local time without a zone; dir is stored as
                    // 1 or 0.
                    db.Add(new XElement("record", new XAttribute("path", record.FilePath), new XAttribute("size", record.Size),
                        new XAttribute("lastwrite", record.LastWriteTime.ToString("s")), new XAttribute("dir", record.IsDirectory ? 1 : 0)));
                }
            });
        }

        /// <summary>Removes the records of the paths and of everything under them, or the set's whole file.</summary>
        internal static void Delete(DeleteDatabaseRequestArgs e)
        {
            DeletionData data = e.DeletionInfo;
            if (data.IsFullDBDelete)
            {
                // Deleting the whole file takes the same lock, so it cannot interleave with a
                // Change saving that file.
                lock (fileLock)
                    Util.DeleteFileEx(FileOf(data.UserName, data.BackupSetName));
                return;
            }
            // A null mpc leaves the attribute as loaded; an empty FolderPathList removes nothing.
            Change(data.UserName, data.BackupSetName, null, db =>
                db.Elements("record").Where(r => e.FolderPathList.Any(path => IsUnder((string)r.Attribute("path"), path))).Remove());
        }

        /// <summary>Moves the records of the old path, and of everything under it, to the new path.</summary>
        internal static void Rename(DBRename rename)
        {
            // Trailing slashes are cut so the suffix starts at the separator: renaming "a/b/" to
            // "a/c" turns "a/b/x.txt" into "a/c/x.txt" and the folder record "a/b/" into "a/c/".
            string oldName = rename.OldName.TrimEnd('/'), newName = rename.NewName.TrimEnd('/');
            Change(rename.UserName, rename.BackupSetName, rename.MPCName, db =>
            {
                foreach (XElement record in db.Elements("record").Where(r => IsUnder((string)r.Attribute("path"), oldName)))
                    record.SetAttributeValue("path", newName + ((string)record.Attribute("path")).Substring(oldName.Length));
            });
        }

        private static bool IsUnder(string recordPath, string path)
        {
            // The slash added after the prefix keeps "a/bc" from counting as under "a/b".
            return recordPath.TrimEnd('/') == path.TrimEnd('/') || recordPath.StartsWith(path.TrimEnd('/') + "/");
        }

        private static string FileOf(string userName, string backupSetName)
        {
            // The user name is trimmed, so leading or trailing spaces do not make a separate
            // account folder.
            return Util.ConvertToUnixPath(Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + userName.Trim() + "\\LDB\\"
                + DedupUtility.GetBkpSetID(backupSetName) + ".xml");
        }

        private static void Change(string userName, string backupSetName, string mpcName, Action<XElement> change)
        {
            string file = FileOf(userName, backupSetName);
            lock (fileLock)
            {
                // A missing file starts a new root naming the set; in an existing file the set
                // attribute is kept as loaded.
                XElement db = File.Exists(file) ? XElement.Load(file) : new XElement("ldb", new XAttribute("set", backupSetName));
                if (!string.IsNullOrEmpty(mpcName))
                    db.SetAttributeValue("mpc", mpcName);
                change(db);
                // The LDB folder is created on the first save.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                db.Save(file);
            }
        }
    }
}
