using IDComponent.Utility;

namespace IDComponent.BackupRestore
{
    public class BucketCreationError
    {
        public string Message { get; set; }
    }

    /// <summary>The account's storage bucket: its computer name is kept with the account's server settings.</summary>
    public class BucketManagement
    {
        private readonly string profileName;

        public BucketManagement(string profileName)
        {
            this.profileName = profileName;
        }

        /// <summary>Renames the account's bucket to the new computer name.</summary>
        public bool UpdateMPCName(string userName, string mpcName, ref BucketCreationError error)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(mpcName))
            {
                error = new BucketCreationError { Message = "The account and the computer name are needed." };
                return false;
            }
            new Util(Util.GetLocalPath(), string.Empty, profileName).WriteUserServerProfile("BucketName", mpcName, userName);
            return true;
        }
    }
}
