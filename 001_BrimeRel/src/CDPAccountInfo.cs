/*
 * Holds one file change record: its profile, user, changed file path, backup set and the kind of
 * change.
 */
namespace BrimeRel
{
    /// <summary>
    /// DTO For Account related info
    /// </summary>
    public class CDPAccountInfo
    {
        public string ProfileName { get; set; }
        public string UserName { get; set; }
        public string ModifiedFileName { get; set; }
        public string BackupSetName { get; set; }
        public CDPChangeType ChangeType { get; set; }
    }
}
