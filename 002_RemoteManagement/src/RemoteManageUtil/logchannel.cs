/*
 * Holds a single setting string for a log channel.
 */
using System;

namespace RemoteManagement.RemoteManageUtil
{
        public class logchannel
        {
            public String setting { get; set; }
        }
    
}
