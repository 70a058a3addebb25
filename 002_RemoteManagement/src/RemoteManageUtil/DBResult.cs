/*
 * Result of one database call: Status starts false, Data null.
 */
namespace RemoteManagement.RemoteManageUtil
{
    public class DBResult
    {
        [System.ComponentModel.DefaultValue(false)]
        public bool Status { get; set; } = false;
        public object Data { get; set; }
    }
}
