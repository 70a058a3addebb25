using System;
using System.Collections.Generic;

namespace IDComponent.Utility.CDP
{
    /// <summary>The backup sets CDP watches, per profile.</summary>
    public class CDPBkpsetUtil
    {
        private static readonly CDPBkpsetUtil instance = new CDPBkpsetUtil();
        public static CDPBkpsetUtil Instance { get { return instance; } }

        public Dictionary<string, List<BackupSetInformation>> dictProfileUserAccountBkupSet = new Dictionary<string, List<BackupSetInformation>>();

        public event Action RefreshCDPItems;

        public void RefreshCDPDictionary() { throw new NotImplementedException(); }
    }
}
