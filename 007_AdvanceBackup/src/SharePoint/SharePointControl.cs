using IDComponent.AppResource;
using IDComponent.Utility;

namespace AdvanceBackup.SharePoint
{
    /// <summary>The SharePoint page: its restore runs the SharePoint helper (IB_ID_SHAREPOINTEXE).</summary>
    public class SharePointControl : WorkloadPage
    {
        public SharePointControl()
            : base(BackupSetType.SharePoint, "SharePoint", "MS SharePoint Server", ResourceDictionary.Resources.GetResource("IB_ID_SHAREPOINTEXE"))
        {
        }
    }
}
