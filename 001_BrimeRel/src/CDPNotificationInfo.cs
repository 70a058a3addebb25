using System;

namespace BrimeRel
{
    /// <summary>One change a CDP watcher saw.</summary>
    public class CDPNotificationInfo
    {
        public string FileName { get; set; }
        public CDPChangeType Action { get; set; }

        /// <summary>The form Global.listbackup keeps: "path>>change type number".</summary>
        public override string ToString()
        {
            return FileName + ">>" + (int)Action;
        }
    }

    public class CDPNotificationEvent : EventArgs
    {
        public CDPNotificationInfo CDPNotification { get; set; }
    }
}
