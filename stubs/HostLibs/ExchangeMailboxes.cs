// Stand-in for the Exchange mailbox store (Exchange, MAPI/CDO and its cmdlets are hosts that can't
// be had here): the mailboxes are the lines "server\database\mailbox" of the file named by
// EXCHANGE_MAILBOXES; none when it is unset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ExchMailbox
{
    public static class MailboxStore
    {
        /// <summary>Every mailbox as {server, database, mailbox}.</summary>
        public static List<string[]> Mailboxes()
        {
            string file = Environment.GetEnvironmentVariable("EXCHANGE_MAILBOXES");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return new List<string[]>();
            return File.ReadAllLines(file).Select(line => line.Trim().Split('\\')).Where(parts => parts.Length == 3).ToList();
        }
    }
}
