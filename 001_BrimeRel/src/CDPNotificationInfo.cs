using System;

namespace BrimeRel
{
    /// <summary>One change a CDP watcher saw.</summary>
    public class CDPNotificationInfo
    {
        private string fileName;

        /// <summary>The changed path with '\' separators, the form of the backup-set entries it is matched with.</summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = IDComponent.Utility.Util.ConvertToWinPath(value); }
        }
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
