using System.Collections.Generic;
using System.IO;

namespace BriveDor.BrabeRix.CommonCode
{
    /// <summary>
    /// One entry of a folder: its name, its full path (folder, "\", name; under the Unix root,
    /// "/" or "/.", "/" and the name) and attributes.
    /// </summary>
    public class FileData
    {
        public FileData(string folder, FileSystemInfo info)
        {
            Name = info.Name;
            Path = (folder == "/" || folder == "/." ? "/" : folder.TrimEnd('\\') + "\\") + info.Name;
            Attributes = info.Attributes;
        }

        protected FileData(FileData data)
        {
            Name = data.Name;
            Path = data.Path;
            Attributes = data.Attributes;
        }

        public string Name { get; private set; }
        public string Path { get; private set; }
        public FileAttributes Attributes { get; private set; }
    }

    /// <summary>Lists the entries of one folder, lazily; an unreadable folder lists nothing.</summary>
    public static class FastDirectoryEnumerator
    {
        public static IEnumerable<FileData> EnumerateFiles(string folder)
        {
            IEnumerable<FileSystemInfo> entries;
            try
            {
                entries = new DirectoryInfo(folder).EnumerateFileSystemInfos();
            }
            catch (System.Exception)
            {
                yield break;
            }
            using (IEnumerator<FileSystemInfo> entry = entries.GetEnumerator())
            {
                while (true)
                {
                    try
                    {
                        if (!entry.MoveNext())
                            yield break;
                    }
                    catch (System.Exception)
                    {
                        yield break;
                    }
                    yield return new FileData(folder, entry.Current);
                }
            }
        }
    }
}

namespace BriveDor.IBwin.CommonCode
{
    /// <summary>The same entry as BriveDor.BrabeRix.CommonCode.FileData, under this namespace.</summary>
    public class FileData : BrabeRix.CommonCode.FileData
    {
        internal FileData(BrabeRix.CommonCode.FileData data) : base(data)
        {
        }
    }

    public static class FastDirectoryEnumerator
    {
        public static IEnumerable<FileData> EnumerateFiles(string folder)
        {
            foreach (BrabeRix.CommonCode.FileData data in BrabeRix.CommonCode.FastDirectoryEnumerator.EnumerateFiles(folder))
                yield return new FileData(data);
        }
    }
}
