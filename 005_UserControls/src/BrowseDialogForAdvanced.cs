namespace UserControls
{
    /// <summary>The folder browser of the advanced-backup screens: the local folder browser.</summary>
    public class LocalFolderBrowseDialogForAdvanced : LocalFolderBrowseDialog
    {
    }
}
