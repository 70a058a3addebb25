/*
 * Shape of the JSON sent for a database request; DBReadWrite fills it and turns enum values into
 * their names as strings.
 */
using System;

namespace RemoteManagement.RemoteManageUtil
{
    class DBJsonFormat
    {        
        public String channeltype { get; set; }
        public string table { get; set; }
        public String cname { get; set; }
        public String aname { get; set; }
        public String pname { get; set; }
        public String mid { get; set; }
        public Object content { get; set; }
        public String operation { get; set; }
    }
}
