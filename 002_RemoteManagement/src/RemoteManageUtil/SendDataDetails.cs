/*
 * Carriers for channel data: SendDataDetails holds the channel type, profile and user names, and
 * the payload as text, as an object to write and as a parsed object. WebsockRequest pairs the same
 * names and channel with a request string.
 */
using System;

namespace RemoteManagement.RemoteManageUtil
{
    public class SendDataDetails
    {
        public string profilename { get; set; }
        public string username { get; set; }
        public ChannelType channeltype { get; set; }
        public string datatosend { get; set; }
        public Object datatowrite { get; set; }
        public object  JObjectContent { get; set; }
    }
    public class WebsockRequest
    {
        public ChannelType channeltype { get; set; }
        public string profilename { get; set; }
        public string username { get; set; }
        public string request { get; set; }
        public object JObjectContent { get; set; }
    }
}
