// Stand-in for the Windows Volume Shadow Copy service (a host that can't be had here): a snapshot
// of a folder is a copy of the folder, taken now, in a new folder under the snapshot root.
using System;
using System.IO;

namespace VSS
{
    public static class ShadowCopy
    {
        /// <summary>Copies the folder into a new snapshot folder under snapshotRoot; returns that folder.</summary>
        public static string CreateSnapshot(string folder, string snapshotRoot)
        {
            string source = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
            string snapshot = Path.Combine(snapshotRoot, "Snapshot" + DateTime.Now.Ticks);
            string[] directories = Directory.GetDirectories(source, "*", SearchOption.AllDirectories);
            Directory.CreateDirectory(snapshot);
            foreach (string directory in directories)
                Directory.CreateDirectory(snapshot + directory.Substring(source.Length));
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                File.Copy(file, snapshot + file.Substring(source.Length), true);
            return snapshot;
        }

        public static void DeleteSnapshot(string snapshot)
        {
            if (Directory.Exists(snapshot))
                Directory.Delete(snapshot, true);
        }
    }
}
