using System;

namespace IDComponent.Utility.RSyncLDB
{
    /// <summary>Restores the local database from the server copy.</summary>
    public class UtilLDB
    {
        public UtilLDB(string appPath, string exePath) { }
        public void AutoRsyncLDBRestore(string guid) { throw new NotImplementedException(); }
        public void GetDBStatusAndDate(string line, Util util, ref string status, ref int volumeCount) { throw new NotImplementedException(); }
    }
}
