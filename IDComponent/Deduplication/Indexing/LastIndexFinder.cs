using System;

namespace IDComponent.Deduplication.Indexing
{
    /// <summary>Finds the last file index a dedup account's local database holds.</summary>
    public class LastIndexFinder
    {
        public string FilePath { get; set; }
        public void ExecuteLastIndexCommand(string userName, string profileName) { throw new NotImplementedException(); }
        public void GetLastIndexNumber(string path, ref string index, ref string previousIndex) { throw new NotImplementedException(); }
    }
}
