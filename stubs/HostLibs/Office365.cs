// Stand-in for the Office 365 mailbox backup library (an outside service): the mailboxes of an
// account are the lines of the file named by OFFICE365_MAILBOXES. A mailbox backup writes a small
// offline file for it, the first time "<mailbox>.ofl", then "<folder>.linc", and keeps the files
// and the number of backups in the folder's backup.ini.
using System;
using System.Collections.Generic;
using System.IO;

namespace office365lib
{
    public partial class office365bkp
    {
        public List<string> ListMailboxSMTP(string adminUser, string userName, string password, out string error)
        {
            error = string.Empty;
            string list = Environment.GetEnvironmentVariable("OFFICE365_MAILBOXES");
            if (string.IsNullOrEmpty(list) || !File.Exists(list))
            {
                error = "no mailbox list";
                return new List<string>();
            }
            return new List<string>(File.ReadAllLines(list));
        }

        public bool DobackupEWS(string userName, string password, string mailbox, string offlineFile)
        {
            if (string.IsNullOrEmpty(mailbox))
                return false;
            string folder = Path.GetDirectoryName(Path.GetFullPath(offlineFile)) + "/", ini = folder + "backup.ini";
            Directory.CreateDirectory(folder);
            int count;
            int.TryParse(HostLibs.StandInIni.Read(ini, "Backup", "Count"), out count);
            string file = File.Exists(offlineFile) ? folder + Path.GetFileName(folder.TrimEnd('/')) + ".linc" : offlineFile;
            File.AppendAllText(file, "mailbox=" + mailbox + " backup=" + (count + 1) + Environment.NewLine);
            HostLibs.StandInIni.Write(ini, "Backup", "Filepath", Path.GetFileName(offlineFile) + (count > 0 ? "#" + Path.GetFileName(file) : string.Empty));
            HostLibs.StandInIni.Write(ini, "Backup", "Count", (count + 1).ToString());
            return true;
        }
    }
}
