/*
 * Data carriers for a database request: DBReadWriteRequest holds the typed request plus its
 * session token, and ContentDetails holds the four identifying names that ProcessRequest copies
 * into it.
 */
using System;

namespace RemoteManagement.RemoteManageUtil
{
    class DBReadWriteRequest
    {
        public String endpoint { get; set; }
        public DBChannelType channeltype { get; set; }
        public DBTableNames table { get; set; }
        public DBOperationType operation { get; set; }

        public String cname { get; set; }
        public String aname { get; set; }
        public String pname { get; set; }
        public String mid { get; set; }

        public Object content { get; set; }
        public String token { get; set; }
    }

    class ContentDetails
    {
        public String cname { get; set; }
        public String aname { get; set; }
        public String pname { get; set; }
        public String mid { get; set; }
    }
}
