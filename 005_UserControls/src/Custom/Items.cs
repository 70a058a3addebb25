using IDComponent.AppResource;

namespace UserControls.Custom
{
    /// <summary>
    /// One node of the file-system tree models. Image indices of the tree's image list: 0 root,
    /// 1 drive, 2 special folder, 3 folder, 4 mapped or network drive, 5 CD drive, 6 file.
    /// </summary>
    public abstract class BaseItem
    {
        protected BaseItem(string path, BaseItem parent, int imageIndex)
        {
            ItemPath = path;
            Parent = parent;
            ImageIndex = imageIndex;
        }

        public string ItemPath { get; private set; }
        public BaseItem Parent { get; private set; }

        /// <summary>The last part of the path; a drive or root keeps its whole path.</summary>
        public virtual string Name
        {
            get
            {
                string trimmed = ItemPath.TrimEnd('\\', '/');
                int separator = trimmed.LastIndexOfAny(new[] { '\\', '/' });
                string name = separator >= 0 ? trimmed.Substring(separator + 1) : trimmed;
                return name.Length == 0 || name.EndsWith(":") ? ItemPath : name;
            }
        }

        public string Date { get; set; }
        public string Size { get; set; }
        public int ImageIndex { get; set; }
        public bool IsExcluded { get; set; }
        public bool IsDedup { get; set; }
        public bool IsMissing { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class RootItem : BaseItem
    {
        public RootItem(string rootText) : base(rootText, null, 0)
        {
        }

        public bool IsRoot { get; set; }

        public override string Name
        {
            get { return ItemPath; }
        }
    }

    /// <summary>
    /// A drive at the top of the tree. The Unix root "/" is kept as "/.", so that the "\" the
    /// models put after a drive does not form "//", which Mono reads as a network path.
    /// </summary>
    public class DirectoryItem : BaseItem
    {
        public DirectoryItem(string path, BaseItem parent) : base(path == "/" ? "/." : path, parent, 1)
        {
        }

        public DirectoryItem(string path, BaseItem parent, int imageIndex) : base(path == "/" ? "/." : path, parent, imageIndex)
        {
        }

        public DirectoryItem(string path, BaseItem parent, ResourceDictionary.ItemImage image) : base(path, parent, (int)image)
        {
        }

        public override string Name
        {
            get { return ItemPath == "/." ? "/" : base.Name; }
        }
    }

    /// <summary>A special folder (Documents, Desktop...) shown under the root by its display name.</summary>
    public class SpecialItem : BaseItem
    {
        private readonly string displayName;

        public SpecialItem(string path, BaseItem parent, string displayName) : base(path, parent, 2)
        {
            this.displayName = displayName;
        }

        public override string Name
        {
            get { return displayName; }
        }
    }

    public class FolderItem : BaseItem
    {
        public FolderItem(string path, BaseItem parent) : base(path, parent, 3)
        {
        }
    }

    public class FileItem : BaseItem
    {
        public FileItem(string path, BaseItem parent) : base(path, parent, 6)
        {
        }
    }
}
