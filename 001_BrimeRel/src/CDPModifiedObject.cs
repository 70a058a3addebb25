/*
 * Pairs a list of file change records with a force-update flag; the constructor stores the list
 * reference it is given.
 */
using System.Collections.Generic;

namespace BrimeRel
{
    public class CDPModifiedObject
    {
        public List<CDPAccountInfo> cdpFileInfo { get; set; }
        public bool IsForceUpdate { get; set; }


        public CDPModifiedObject(List<CDPAccountInfo> cdpFileInfo, bool isForceUpdate)
        {
            this.cdpFileInfo = cdpFileInfo;
            this.IsForceUpdate = isForceUpdate;
        }
    }
}
