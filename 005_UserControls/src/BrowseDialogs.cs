/*
 * Two thin wrappers over SystemBrowseDialog differ only in the flag passed to its constructor,
 * false for the folder dialog and true for the file dialog, and re-expose the base selection
 * state.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace UserControls
{
    #region browse local folder
    public class LocalFolderBrowseDialog : SystemBrowseDialog
    {
        public LocalFolderBrowseDialog() : base(false)
        {
        }
        public string SelectedFolder { get { return folder.FullName; } }
    }
    public class LocalFileBrowseDialog : SystemBrowseDialog
    {
        public LocalFileBrowseDialog() : base(true)
        {
        }
        public bool IsMultiSelect { get { return IsMultiSelectEnabled; } set { IsMultiSelectEnabled = value; } }
        /// <summary>
        /// Hides the base FileName with a getter-only property, so it cannot be set through this
        /// type.
        /// </summary>
        public new string FileName { get { return base.FileName; } }
        public List<string> FileNames { get { return fileNames; } }
    }
    #endregion
}
