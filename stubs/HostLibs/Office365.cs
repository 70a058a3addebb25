// Stand-in for the Office 365 mailbox backup library (an outside service): the mailboxes of an
// account are the lines of the file named by OFFICE365_MAILBOXES, and a mailbox backup writes a
// small offline file for it.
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
            Directory.CreateDirectory(Path.GetDirectoryName(offlineFile));
            File.WriteAllText(offlineFile, "mailbox=" + mailbox + Environment.NewLine);
            return true;
        }
    }
}
