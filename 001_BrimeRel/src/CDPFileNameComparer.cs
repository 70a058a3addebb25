/*
 * Treats two change records as equal when file path and backup set match; the hash uses only the
 * file path, which equal records share, so a null path throws.
 */
using System.Collections.Generic;

namespace BrimeRel
{
    public class CDPFileNameComparer : IEqualityComparer<CDPAccountInfo>
    {
        public bool Equals(CDPAccountInfo cdpAct1, CDPAccountInfo cdpAct2)
        {
            if (cdpAct1.ModifiedFileName == cdpAct2.ModifiedFileName && cdpAct1.BackupSetName == cdpAct2.BackupSetName)
                return true;
            else
                return false;
        }

        public int GetHashCode(CDPAccountInfo obj)
        {
            return obj.ModifiedFileName.GetHashCode();
        }
    }
}
