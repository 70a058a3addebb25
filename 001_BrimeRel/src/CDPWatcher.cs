/*
 * Watches a directory tree with FileSystemWatcher and turns accepted changes into "path>>code"
 * strings appended to Global.listbackup. The constructor loads folder and resource values into
 * static fields, so every instance shares the values stored by the last constructor.
 * WatcherFileFolder builds and starts a watcher and wires the static OnChanged to the events
 * chosen by the option, and DeleteWatcher stops and releases it. OnChanged skips most directory
 * events, and skips files over the size limit unless the profile's user is a dedup server user.
 */
using System;
using System.IO;
using IDComponent.Utility;
using IDComponent.AppResource;
using Microsoft.Win32;

namespace BrimeRel
{
    /// <summary>
    /// This class is used to track changes in the directory 
    /// </summary>
    public class CDPWatcher
    {
        /// <summary>
        /// Static and set by every constructor; it is joined with _localPath to find the user
        /// profile that OnChanged reads.
        /// </summary>
        static string IBCOMMON = "";
        static string APPPATH = "";

        /// <summary>
        /// Picks which watcher events WatcherFileFolder wires to OnChanged; any other value wires
        /// none of them, leaving only the Error handler.
        /// </summary>
        public enum FileWatcherOptions : int
        {
            All = 0,
            ExceptRenameWatchAll = 1,
            OnlyRename = 2
        }

        /// <summary>
        /// 524,288,000 bytes is 500 MiB; larger files are skipped in OnChanged unless the user is a
        /// dedup server user.
        /// </summary>
        const long MAX_FILE_SIZE_WATCH = 524288000;
        /// <summary>
        /// Multiplied by 40 for the watcher buffer, which gives 2,621,440 bytes.
        /// </summary>
        const int MAX_BUFFER_SIZE = 65536;

        Util objUtil;
        static string _localPath;

        static string IBWINIDRIVEINI = string.Empty;
        static string ELMERAIDRIVE = string.Empty;
        string _exePath;
        FileSystemWatcher watcher;

        public CDPWatcher(string sIBCommon, string sAppPath)
        {
            _localPath = sIBCommon;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            APPPATH = sAppPath;
            objUtil = new Util(_localPath, APPPATH);

            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        }

        /// <summary>
        /// Raising is switched off before Dispose, and the field is nulled so a second call finds
        /// nothing to release; failures go only to the trace.
        /// </summary>
        public void DeleteWatcher()
        {
            try
            {
                if (watcher != null)
                {
                    watcher.EnableRaisingEvents = false;
                    watcher.Dispose();
                    watcher = null;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("DeleteWatcher: " + ex.Message);
            }
        }

        /// <summary>
        /// This the function to add all drives 
        /// </summary>
        public void WatcherFileFolder(string watch_dir, string filter, FileWatcherOptions watchtype)
        {
            try
            {
                watcher = new FileSystemWatcher();
                watcher.IncludeSubdirectories = true;
                watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.CreationTime | NotifyFilters.Security;
                
                // Mono's watcher hands the path to the system as it is, past MONO_IOMAP.
                watcher.Path = Util.ConvertToUnixPath(watch_dir);
                
                watcher.InternalBufferSize = MAX_BUFFER_SIZE * 40;//10 lacks = 2.5 MB buffer size
                watcher.Filter = filter;
                watcher.EnableRaisingEvents = true;

                // Option 0 wires Changed, Created, Deleted and Renamed. Option 2 wires only
                // Renamed, and option 1 wires everything except Renamed.
                if ((int)watchtype == (int)FileWatcherOptions.All)
                {
                    watcher.Changed += new FileSystemEventHandler(OnChanged);
                    watcher.Created += new FileSystemEventHandler(OnChanged);
                    watcher.Deleted += new FileSystemEventHandler(OnChanged);
                    watcher.Renamed += new RenamedEventHandler(OnChanged);
                }
                else if (watchtype == FileWatcherOptions.OnlyRename)
                {
                    watcher.Renamed += new RenamedEventHandler(OnChanged);
                }
                else if (watchtype == FileWatcherOptions.ExceptRenameWatchAll)
                {
                    watcher.Changed += new FileSystemEventHandler(OnChanged);
                    watcher.Created += new FileSystemEventHandler(OnChanged);
                    watcher.Deleted += new FileSystemEventHandler(OnChanged);
                }

                // Error is wired whatever the option, so OnError gets buffer overflows from every
                // watcher built here.
                watcher.Error += new ErrorEventHandler(OnError);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR WatcherFileFolder:" + ex.ToString());
            }
        }
        /// <summary>
        /// Static, so it depends only on the static fields and Global state, whichever instance's
        /// watcher raised the event.
        /// </summary>
        static void OnChanged(object source, FileSystemEventArgs e)
        {
            try
            {
                Util objUtil = new Util(_localPath, APPPATH);

                string cp = e.FullPath;
                // Serializes this handler's checks and list writes across the threads that raise
                // watcher events.
                lock (Global.syncLock)
                {
                    try
                    {
                        long filesize = 0;
                        if (string.IsNullOrEmpty(cp))
                            return;
                        // IsDirectory gets the long-path prefix and may set filesize by ref;
                        // otherwise filesize stays 0 and passes the size check. Directories go on
                        // only for renames and deletes, and returning here still releases the
                        // lock.
                        if (objUtil.IsDirectory(@"\\?\" + cp, true, ref filesize) == true)
                            if (e.ChangeType != WatcherChangeTypes.Renamed && e.ChangeType != WatcherChangeTypes.Deleted)
                                return;

                        string strBackupMethod = string.Empty;
                        // Fetches the profile's UserName value into strBackupMethod. For a dedup
                        // server user a 600 MiB file is kept; for any other user it is dropped.
                        objUtil.ReadUserProfile(_localPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strBackupMethod);
                        if (UtilDedup.Instance.IsDedupServerUser(strBackupMethod) || filesize <= MAX_FILE_SIZE_WATCH)
                        {
                            // Collapses doubled backslashes, so "C:\\dir\\a.txt" becomes
                            // "C:\dir\a.txt".
                            cp = cp.Replace(@"\\", @"\");
                            cp = cp.Replace(@"\\\", @"\");
                            cp = cp.Replace(@"\\\\", @"\");

                            // Unknown is kept for any change type the switch does not list.
                            CDPChangeType ct = CDPChangeType.Unknown;
                            switch (e.ChangeType)
                            {
                                case WatcherChangeTypes.Changed:
                                    ct = CDPChangeType.Modified;
                                    break;
                                case WatcherChangeTypes.Created:
                                    ct = CDPChangeType.Added;
                                    break;
                                case WatcherChangeTypes.Deleted:
                                    ct = CDPChangeType.Removed;
                                    break;
                                case WatcherChangeTypes.Renamed:
                                    // A rename writes two entries: first the old path tagged
                                    // OldName, then the new path tagged NewName through the shared
                                    // Add below.
                                    RenamedEventArgs renameidrive = e as RenamedEventArgs;
                                    string OldFilename = renameidrive.OldFullPath;
                                    ct  = CDPChangeType.OldName;
                                    Global.listbackup.Add(OldFilename + ">>" + (int)ct);
                                    cp = renameidrive.FullPath;
                                    ct  = CDPChangeType.NewName;
                                    break;
                            }
                            // The number after ">>" is the integer value of the CDPChangeType.
                            Global.listbackup.Add(cp + ">>" + (int)ct);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                ((FileSystemWatcher)source).EnableRaisingEvents = false;
                // Switches this watcher off and on again. It is reached only by failures outside
                // the inner try, since that try swallows everything inside the lock.
                try
                {
                    ((FileSystemWatcher)source).EnableRaisingEvents = true;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Only InternalBufferOverflowException triggers a restart; other errors, and failures
        /// while restarting, are ignored.
        /// </summary>
        private void OnError(object source, ErrorEventArgs e)
        {
            try
            {
                // On a buffer overflow the watcher is switched off and on again to restart event
                // delivery.
                if (e.GetException().GetType() == typeof(InternalBufferOverflowException))
                {
                    ((FileSystemWatcher)source).EnableRaisingEvents = false;
                    ((FileSystemWatcher)source).EnableRaisingEvents = true;
                }
            }
            catch { }
        }
    }
}
