using System;
using System.Collections.Generic;

namespace IDComponent.MFTEnumeration
{
    /// <summary>The size and item count of one backup-set path, for the screens.</summary>
    public class PathStats
    {
        public string Path { get; set; }
        public string Size { get; set; }
        public long Count { get; set; }
    }

    /// <summary>Fresh statistics of backup-set paths, handed to the screens that show them.</summary>
    public class UpdateStatsToMainUIEventArgs : EventArgs
    {
        public UpdateStatsToMainUIEventArgs(List<PathStats> stats) { this.stats = stats; }
        public List<PathStats> stats { get; private set; }
    }
}
