using System;

namespace IDComponent.BackupRestore
{
    public class BucketCreationError
    {
        public string Message { get; set; }
    }

    /// <summary>The account's storage bucket on the server.</summary>
    public class BucketManagement
    {
        public BucketManagement(string profileName) { }
        public bool UpdateMPCName(string userName, string mpcName, ref BucketCreationError error) { throw new NotImplementedException(); }
    }
}
