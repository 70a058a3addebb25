/*
 * Collects a user name and password, and on OK asks office365bkp for the account's mailbox SMTP
 * addresses, passing the trimmed user name as both its first and second arguments.
 */
using System.Collections.Generic;
using office365lib;

namespace AdvanceBackup.Office365
{
    /// <summary>Signs in to Office 365 and lists the account's mailboxes, sorted.</summary>
    public class Office365Login : LoginDialog
    {
        public Office365Login() : base("Office 365 login", "User name", "Password")
        {
        }

        public string UserName => Fields[0].Text.Trim();
        public string Password => Fields[1].Text;
        public List<string> Office365MailBoxes { get; private set; }

        protected override string Login()
        {
            string error;
            Office365MailBoxes = new office365bkp().ListMailboxSMTP(UserName, UserName, Password, out error);
            Office365MailBoxes.Sort();
            // An empty list counts as failure and returns the library's error text; any mailbox at
            // all means success, whatever error holds.
            return Office365MailBoxes.Count == 0 ? error : string.Empty;
        }
    }
}
