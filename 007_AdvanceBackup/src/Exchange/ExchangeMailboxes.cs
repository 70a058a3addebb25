/*
 * Builds lookup tables from the rows returned by MailboxStore.Mailboxes(), which the code reads as
 * server, storage group or database, and mailbox. Each method calls Mailboxes() once and fills
 * caller-owned collections passed by ref.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExchMailbox;

namespace AdvanceBackup.Exchange
{
    /// <summary>The mailboxes of an Exchange 2007 server: server -> its storage groups (#-joined), group -> its mailboxes (#-joined).</summary>
    public class ExchangeServer2007
    {
        public long IsExchange()
        {
            // Returns 2007 when any row exists and 0 otherwise; no other version is ever returned.
            return MailboxStore.Mailboxes().Count > 0 ? 2007 : 0;
        }

        public bool FillExchangeTreefor2007(ref string serverName, ref Hashtable tree)
        {
            List<string[]> mailboxes = MailboxStore.Mailboxes();
            if (mailboxes.Count == 0)
                return false;
            // Only the server of the first row is used; rows for any other server are ignored.
            serverName = mailboxes[0][0];
            string server = serverName;
            var groups = mailboxes.Where(m => m[0] == server).GroupBy(m => m[1]).ToList();
            // Groups keep their order of first appearance. For example, rows (S,G1,a), (S,G1,b),
            // (S,G2,c) give tree["S"]="G1#G2", tree["G1"]="a#b" and tree["G2"]="c".
            tree[serverName] = string.Join("#", groups.Select(g => g.Key));
            foreach (var group in groups)
                tree[group.Key] = string.Join("#", group.Select(m => m[2]));
            return true;
        }
    }

    /// <summary>The mailboxes of Exchange 2010/2013 servers: server -> its mailboxes, joined with char 8.</summary>
    public class ExchangeServer2010
    {
        public void FillMailboxfortree(ref List<string> servers, ref Hashtable mailboxes)
        {
            // Every distinct server gets one entry, in order of first appearance, and is appended
            // to the caller's list without clearing it.
            foreach (var server in MailboxStore.Mailboxes().GroupBy(m => m[0]))
            {
                servers.Add(server.Key);
                mailboxes[server.Key] = string.Join(((char)8).ToString(), server.Select(m => m[2]));
            }
        }
    }

    /// <summary>The mailboxes of one database (brick level).</summary>
    public class BrickLevel
    {
        public void DB_Mailboxes(string server, string storageGroup, string database, ref List<string> mailboxes)
        {
            // Column 1 is matched against either the database or the storage group, so rows keyed
            // by either are included. Results are appended to the existing list.
            mailboxes.AddRange(MailboxStore.Mailboxes().Where(m => m[0] == server && (m[1] == database || m[1] == storageGroup)).Select(m => m[2]));
        }
    }
}
