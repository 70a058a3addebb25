/*
 * Builds the children of one node in a remote file-tree browser while impersonating the given
 * profile. GetChildrens returns them as an XML fragment of item elements, and GetChildren returns
 * them as a JSON array of TreeViewStructure objects. The parent value picks the branch: "root"
 * lists fixed non-removable drives, "lroot" lists local drives and sends removable and network
 * drives through the network helpers, and any other value is enumerated as a folder with
 * FindFirstFile/FindNextFile. Each XML helper has a JSON twin with the same logic. Errors are
 * swallowed at every level, so callers get an empty, placeholder or null result instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RemoteManagement;
using IDComponent.Utility;
using System.Security;
using System.IO;
using Newtonsoft.Json.Linq;
using IDComponent.Impersonation;
using IDComponent.Wifi;
using NetworkResourceEnumerator;
using TreeViewStructure = RemoteManagement.RemoteManageUtil.TreeViewStructure;


namespace BrimeRel.RemoteManage
{
    class TreeviewProcess
    {
        /// <summary>
        /// Returns newline-separated item elements for the node; for example, parent "root" with
        /// drives C:\ and D:\ gives two type="drive" lines. An exception, including a failed
        /// impersonation, keeps whatever was appended before it. An empty result becomes a single
        /// item with empty type and name, so the caller always receives some XML.
        /// </summary>
        public static string GetChildrens(string parent, string profileName)
        {
            // Util is built with empty app and exe paths; here it is only used for
            // IsRemovableDrive.
            Util objUtil = new Util("","");
            string xmlChildrens = string.Empty;
            try
            {
                // Everything inside runs under the profile's identity, so drive and folder
                // visibility follow that user's rights; the returned object is disposed when the
                // block exits, even on an exception.
                using (ImpersonationUtil.ImpersonateAsUser(profileName))
                {
                    if (parent == "root")
                    {
                        DriveInfo[] allDrives = DriveInfo.GetDrives();
                        // DriveType.Fixed already excludes network, optical and removable drives,
                        // and IsRemovableDrive filters further, so "root" shows only local fixed
                        // disks.
                        List<string> drives = (from x in allDrives where (x.DriveType == DriveType.Fixed) && (objUtil.IsRemovableDrive(x.Name) == false) select x.Name).ToList();
                        foreach (string drive in drives)
                        {
                            string xml = string.Format("<item type=\"drive\" name=\"{0}\"/>", drive);
                            xmlChildrens = xmlChildrens + xml + Environment.NewLine;
                        }
                    }
                    else if (parent == "lroot")
                    {
                        List<string> network_Drives = new List<string>();
                        // Unlike "root", this walks every logical drive letter, so network and
                        // removable drives are seen here.
                        string[] lDrives = Environment.GetLogicalDrives();
                        foreach (string drive in lDrives)
                        {
                            DriveInfo drvInfo = new DriveInfo(drive);
                            // Removable and network drives are held back and rendered by
                            // FillNetworkDriveList, which may relabel, drop or disconnect them;
                            // they never appear as type "drive".
                            if (objUtil.IsRemovableDrive(drive) || drvInfo.DriveType == DriveType.Network)
                            {
                                network_Drives.Add(drive);
                                continue;
                            }
                            string xml = string.Format("<item type=\"drive\" name=\"{0}\"/>", drive);
                            xmlChildrens = xmlChildrens + xml + Environment.NewLine;

                        }
                        // Network entries follow all local drives; if that helper fails it returns
                        // an empty string and only the local drives remain.
                        xmlChildrens = xmlChildrens + FillNetworkDriveList(network_Drives);
                    }
                    else
                    {
                        // Any other parent is taken as a folder path, e.g. "C" or "C:\Data".
                        xmlChildrens = GetLocalFolderContents(parent);
                    }
                }
            }
            catch (Exception)
            {
            }
            // The placeholder keeps the reply non-empty when nothing was found or an exception was
            // swallowed.
            if (string.IsNullOrEmpty(xmlChildrens))
            {
                xmlChildrens = "<item type=\"\" name=\"\"/>";
            }
            return xmlChildrens.ToString();
        }
        /// <summary>
        /// Same branching as GetChildrens, but each entry is a TreeViewStructure with children,
        /// path, parent and type. There is no placeholder. The result is null if an exception
        /// occurs before an array is assigned or if folder enumeration fails, and an empty array
        /// when nothing matches.
        /// </summary>
        public static JArray GetChildren(string parent, string profileName)
        {
            Util objUtil = new Util("","");
            JArray xmlChildrens = null;
            List<TreeViewStructure> childrens = new List<TreeViewStructure>();
            try
            {
                using (ImpersonationUtil.ImpersonateAsUser(profileName))
                {
                    if (parent == "root")
                    {
                        DriveInfo[] allDrives = DriveInfo.GetDrives();
                        List<string> drives = (from x in allDrives where (x.DriveType == DriveType.Fixed) && (objUtil.IsRemovableDrive(x.Name) == false) select x.Name).ToList();
                        foreach (string drive in drives)
                        {
                            string pathString = drive;
                            // Drives are always marked as having children; parent records the
                            // literal "root".
                            childrens.Add(new TreeViewStructure() { children = true, path = pathString, parent = parent, type = "drive" });
                        }
                        xmlChildrens = JArray.FromObject(childrens);
                    }
                    else if (parent == "lroot")
                    {
                        List<string> network_Drives = new List<string>();
                        string[] lDrives = Environment.GetLogicalDrives();
                        foreach (string drive in lDrives)
                        {
                            DriveInfo drvInfo = new DriveInfo(drive);
                            if (objUtil.IsRemovableDrive(drive) || drvInfo.DriveType == DriveType.Network)
                            {
                                network_Drives.Add(drive);
                                continue;
                            }
                            string pathStr = drive;
                            childrens.Add(new TreeViewStructure() { children = true, path = pathStr, parent = parent,  type = "drive" });
                        }
                        // The local drives are serialized first so the network entries can be
                        // appended afterwards as JTokens.
                        xmlChildrens = JArray.FromObject(childrens);
                        JArray networkDrives = FillJsonNetworkDriveList(network_Drives, parent);
                        // Null means FillJsonNetworkDriveList hit an exception; the local drives
                        // are still returned.
                        if (networkDrives != null)
                        {
                            foreach (JToken item in networkDrives)
                            {
                                xmlChildrens.Add(item);
                            }
                        }
                    }
                    else
                    {
                        xmlChildrens = GetJsonLocalFolderContents(parent);
                    }
                }
            }
            catch (Exception)
            {
            }
            return xmlChildrens;
        }

        /// <summary>
        /// Turns held-back drives into XML items, checked against the connected Wi-Fi details. A
        /// drive whose share matches one of the Wi-Fi's shared folders gets the SSID and type "w"
        /// if WifiDetails.txt exists under the local IBCOMMON folder; otherwise it is unmapped and
        /// skipped. A drive on the gateway host that matches no shared folder is also unmapped and
        /// skipped. Every other drive becomes type "n" under its raw name.
        /// </summary>
        private static string FillNetworkDriveList(List<string> ntwklist)
        {
            string xmlNetworkDrives = string.Empty;
            WifiDetails currentWifiDet = null;
            try
            {
                currentWifiDet = WifiManager.Instance.GetConnectedWifiDetails();
                foreach (string str in ntwklist)
                {
                    string drive, type;
                    drive = "";
                    type = "";
                    // Drops the last two characters, e.g. "Z:\" (length 3) becomes "Z"; this short
                    // form feeds DriveInfo, the label and the disconnect in the matched branch.
                    string ntwkDiskDrive = str.Substring(0, str.Length - 2);
                    DriveInfo drvInfo = new DriveInfo(ntwkDiskDrive);
                    // Without a connected Wi-Fi that has a non-empty SSID, every drive falls
                    // through to type "n" and nothing is disconnected.
                    if (currentWifiDet != null && !String.IsNullOrEmpty(currentWifiDet.SSID))
                    {
                        string sharePath = NetResourceEnum.GetNetworkSharePathofDrive(str);
                        // Compares the drive's share path with each shared folder after trimming
                        // backslashes at both ends and ignoring case, so "\\host\share" equals
                        // "host\share\". The selected value is the drive string itself, so a
                        // non-empty result only signals a match.
                        string strSharedFolderMatch = ((System.Collections.IEnumerable)currentWifiDet.SharedFolders).Cast<string>().Where(strshare => sharePath.Trim(new char[] { '\\' }).Equals(strshare.Trim(new char[] { '\\' }), StringComparison.InvariantCultureIgnoreCase)).Select(strshare => str).FirstOrDefault();

                        if (!string.IsNullOrEmpty(strSharedFolderMatch))
                        {
                            // Only the file's presence is checked; its content is not read here.
                            if (File.Exists(Util.GetLocalPath() + "\\IBCOMMON\\WifiDetails.txt"))
                            {
                                drive = currentWifiDet.SSID;
                            }
                            else
                            {
                                NetResourceEnum objNetResEnum = new NetResourceEnum();
                                // Unmaps the drive and closes the share connection, then skips it
                                // so it never appears in the list.
                                objNetResEnum.DisconnectMappedDrive(ntwkDiskDrive);
                                objNetResEnum.CloseSharedPathConnection(sharePath);
                                continue;
                            }
                        }
                        else
                        {
                            // The first non-empty segment of a UNC path is the host, e.g.
                            // "\\host\share" gives "host".
                            string[] temp = sharePath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                            // A share on the gateway's host that is not one of the known shared
                            // folders is disconnected and left out.
                            if (temp.Length > 0 && temp[0] == currentWifiDet.GatewayIP)
                            {
                                NetResourceEnum objNetResEnum = new NetResourceEnum();
                                objNetResEnum.DisconnectMappedDrive(drvInfo.Name);
                                objNetResEnum.CloseSharedPathConnection(sharePath);
                                continue;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(drive))
                    {
                        // SSID-labelled form: SSID S on drive "Z:\" gives "S [Z]".
                        drive = string.Format("{0} [{1}]", drive, ntwkDiskDrive);
                        type = "w";
                    }
                    else
                    {
                        drive = str;
                        type = "n";
                    }
                    xmlNetworkDrives += string.Format("<item type=\"" + type + "\" name=\"{0}\"/>", drive);
                }
                return xmlNetworkDrives;

            }
            catch (Exception)
            {
                // One failure, such as in the Wi-Fi query, drops every network entry; the caller
                // still returns the local drives.
                return string.Empty;
            }
        }

        /// <summary>
        /// Applies the same match, disconnect and skip rules as FillNetworkDriveList, but returns
        /// TreeViewStructure entries. Each kept drive gets children true, type "w" or "n", and the
        /// given parent. Returns null on any exception so the caller can skip the network part.
        /// </summary>
        private static JArray FillJsonNetworkDriveList(List<string> ntwklist, string parent)
        {
             List<TreeViewStructure> networkDriveStructure = new List<TreeViewStructure>();
             WifiDetails currentWifiDet = null;
             try
             {
                 currentWifiDet = WifiManager.Instance.GetConnectedWifiDetails();
                 foreach (string str in ntwklist)
                 {
                     string drive, type;
                     drive = "";
                     type = "";
                     Dictionary<string, string> driveNode = new Dictionary<string, string>();
                     string ntwkDiskDrive = str.Substring(0, str.Length - 2);
                     DriveInfo drvInfo = new DriveInfo(ntwkDiskDrive);
                     if (currentWifiDet != null && !String.IsNullOrEmpty(currentWifiDet.SSID))
                     {
                         string sharePath = NetResourceEnum.GetNetworkSharePathofDrive(str);
                         string strSharedFolderMatch = ((System.Collections.IEnumerable)currentWifiDet.SharedFolders).Cast<string>().Where(strshare => sharePath.Trim(new char[] { '\\' }).Equals(strshare.Trim(new char[] { '\\' }), StringComparison.InvariantCultureIgnoreCase)).Select(strshare => str).FirstOrDefault();

                         if (!string.IsNullOrEmpty(strSharedFolderMatch))
                         {
                             if (File.Exists(Util.GetLocalPath() + "\\IBCOMMON\\WifiDetails.txt"))
                             {
                                 drive = currentWifiDet.SSID;
                             }
                             else
                             {
                                 NetResourceEnum objNetResEnum = new NetResourceEnum();
                                 objNetResEnum.DisconnectMappedDrive(ntwkDiskDrive);
                                 objNetResEnum.CloseSharedPathConnection(sharePath);
                                 continue;
                             }
                         }
                         else
                         {
                             string[] temp = sharePath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                             if (temp.Length > 0 && temp[0] == currentWifiDet.GatewayIP)
                             {
                                 NetResourceEnum objNetResEnum = new NetResourceEnum();
                                 objNetResEnum.DisconnectMappedDrive(drvInfo.Name);
                                 objNetResEnum.CloseSharedPathConnection(sharePath);
                                 continue;
                             }
                         }
                     }
                     if (!string.IsNullOrEmpty(drive))
                     {
                         drive = string.Format("{0} [{1}]", drive, ntwkDiskDrive);
                         type = "w";
                     }
                     else
                     {
                         drive = str;
                         type = "n";
                     }
                     
                     // Path stays the raw drive string such as "Z:\"; only type carries the w/n
                     // outcome of the checks above.
                     networkDriveStructure.Add(new TreeViewStructure() { children = true, path = str, parent = parent, type = type });
                 }
                 JArray childJSON = JArray.FromObject(networkDriveStructure);
                 return childJSON;
             }
            catch (Exception)
            {   
                return null;
            }
        }

        /// <summary>
        /// Lists the direct entries of one folder as XML items, "d" for directories and "f" for
        /// everything else, with names escaped by SecurityElement.Escape. It stops after 4000
        /// entries. It returns an empty string on an exception or when the folder cannot be opened.
        /// </summary>
        private static string GetLocalFolderContents(string parentpath)
        {
            int FolderCounter = 0;
            // Starts as -1, the Win32 invalid-handle value, which the checks below compare
            // against.
            IntPtr hFile = new IntPtr(-1);
            string info = "";
            IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA fd = new IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA();
            bool found = false;

            string fileName = "";
            string searchString = "";
            string extPrefix = @"\\?\";
            

            StringBuilder strLocalFolders = new StringBuilder();

            try
            {
                // A bare drive letter becomes a root, e.g. "C" turns into "C:\".
                if (parentpath.Length == 1)
                    parentpath += ":\\";

                if (!parentpath.EndsWith("\\"))
                    parentpath += "\\";

                // Pattern with an explicit NUL terminator, e.g. "C:\Data\*.*\0".
                searchString = parentpath + "*.*" + '\0';
                // Long search strings get the \\?\ prefix, which lets the Win32 call take paths
                // past the usual length limit; the 240 count includes the wildcard and the NUL.
                if (searchString.Length > 240)
                {
                    hFile = UtilDeclare.FindFirstFile(extPrefix + searchString, ref fd);
                }
                else
                {
                    hFile = UtilDeclare.FindFirstFile(searchString, ref fd);
                }
                if (hFile != UtilDeclare.INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        info = fd.cFileName.Trim();
                        // Skips the "." and ".." entries that non-root folders return.
                        if (info != "." && info != "..")
                        {
                            fd.cFileName = fd.cFileName.Trim();
                            if (String.IsNullOrEmpty(fd.cFileName))
                            {
                                // In a do-while, continue jumps straight to the loop test, so the
                                // next entry must be fetched here. Otherwise the loop would test
                                // the old found flag and repeat the same blank entry forever.
                                found = IDComponent.Utility.UtilDeclare.FindNextFile(hFile, ref fd);
                                
                                continue;
                            }
                            fileName = fd.cFileName;
                            // The full path is valid because parentpath already ends in a
                            // backslash; entries whose value is 22 are left out and do not count
                            // toward the cap.
                            if (UtilDeclare.GetFileAttributes(parentpath + fileName) != 22)
                            {
                                // The directory bit from the find data decides the type; an entry
                                // without it is emitted as "f".
                                if ((fd.dwFileAttributes & System.IO.FileAttributes.Directory) != 0)
                                {
                                    string xml = string.Format("<item type=\"d\" name=\"{0}\"/>", SecurityElement.Escape(fd.cFileName));
                                    strLocalFolders.AppendLine(xml);
                                    FolderCounter++;
                                }
                                else
                                {
                                    string xml = string.Format("<item type=\"f\" name=\"{0}\"/>", SecurityElement.Escape(fd.cFileName));
                                    strLocalFolders.AppendLine(xml);
                                    FolderCounter++;
                                }
                            }
                        }

                        // The loop ends when no entries remain or when 4000 files and folders
                        // together have been emitted, so larger folders are cut off without
                        // notice.
                        found = IDComponent.Utility.UtilDeclare.FindNextFile(hFile, ref fd);

                    } while (found && FolderCounter < 4000);
                }
                if (hFile != UtilDeclare.INVALID_HANDLE_VALUE)
                {
                    // Only a handle returned by FindFirstFile is closed.
                    UtilDeclare.FindClose(hFile);
                }

                return strLocalFolders.ToString();
            }
            catch (Exception)
            {   
                // An empty string here becomes the placeholder item in GetChildrens.
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same path normalisation, filtering and 4000-entry cap as
        /// GetLocalFolderContents. Folders become children true with type "folder", and files
        /// become children false with type "file". Path holds only the entry name, and parent holds
        /// the path as passed in. Returns null on an exception.
        /// </summary>
        private static JArray GetJsonLocalFolderContents(string parentpath)
        {
            int FolderCounter = 0;
            IntPtr hFile = new IntPtr(-1);
            string info = "";
            IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA fd = new IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA();
            bool found = false;

            string fileName = "";
            string searchString = "";
            string extPrefix = @"\\?\";
            // Captured before normalisation, so a request for "C" records parent "C" even though
            // the search runs on "C:\".
            string parentFolder = parentpath;

            List<TreeViewStructure> Folders = new List<TreeViewStructure>();

            try
            {
                if (parentpath.Length == 1)
                    parentpath += ":\\";

                if (!parentpath.EndsWith("\\"))
                    parentpath += "\\";

                searchString = parentpath + "*.*" + '\0';
                if (searchString.Length > 240)
                {
                    hFile = UtilDeclare.FindFirstFile(extPrefix + searchString, ref fd);
                }
                else
                {
                    hFile = UtilDeclare.FindFirstFile(searchString, ref fd);
                }
                if (hFile != UtilDeclare.INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        info = fd.cFileName.Trim();
                        if (info != "." && info != "..")
                        {
                            
                            fd.cFileName = fd.cFileName.Trim();
                            if (String.IsNullOrEmpty(fd.cFileName))
                            {
                                // Same manual advance as in the XML version, needed because
                                // continue skips the fetch at the bottom of the do-while.
                                found = IDComponent.Utility.UtilDeclare.FindNextFile(hFile, ref fd);
                                
                                continue;
                            }
                            fileName = fd.cFileName;
                            if (UtilDeclare.GetFileAttributes(parentpath + fileName) != 22)
                            {
                                if ((fd.dwFileAttributes & System.IO.FileAttributes.Directory) != 0)
                                {
                                    string  pathString = fd.cFileName;
                                    // Folders are flagged as expandable; files below are not.
                                    Folders.Add(new TreeViewStructure() { children = true, path = pathString, parent = parentFolder, type = "folder" });
                                    FolderCounter++;
                                }
                                else
                                {
                                    string pathString = fd.cFileName;

                                    Folders.Add(new TreeViewStructure() { children = false, path = pathString, parent = parentFolder, type = "file" });
                                    FolderCounter++;
                                }
                            }
                        }

                        found = IDComponent.Utility.UtilDeclare.FindNextFile(hFile, ref fd);

                    } while (found && FolderCounter < 4000);
                }
                if (hFile != UtilDeclare.INVALID_HANDLE_VALUE)
                {
                    UtilDeclare.FindClose(hFile);
                }

                return JArray.FromObject(Folders);
            }
            catch (Exception)
            {   
                // Null here passes straight out of GetChildren.
                return null;
            }
        }
    }
}
