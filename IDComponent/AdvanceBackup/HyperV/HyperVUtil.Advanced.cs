using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace IDComponent.AdvanceBackup.HyperV
{
    /// <summary>The members the Hyper-V page (007) calls.</summary>
    public static partial class HyperVUtil
    {
        public static string strAppDataPath;
        public static string strExePath;

        /// <summary>Whether the host runs Hyper-V (its WMI namespace is there).</summary>
        public static bool CheckIsHyperVInstalled(string wmiNamespace)
        {
            return Hyperv.vmbackup.IsHyperVInstalled();
        }

        /// <summary>The VMs of a Hyper-V backup folder: its HyperVMetadata.xml, one &lt;VM Name VMID VHDFile MetaDataFile/&gt; each.</summary>
        public static List<VMBackupInfo> ParseHyperVData(string folder)
        {
            string file = Path.Combine(folder, "HyperVMetadata.xml");
            if (!File.Exists(file))
                return new List<VMBackupInfo>();
            return XDocument.Load(file).Descendants("VM").Select(vm => new VMBackupInfo
            {
                Name = (string)vm.Attribute("Name"), VMID = (string)vm.Attribute("VMID"),
                VHDFile = (string)vm.Attribute("VHDFile"), MetaDataFile = (string)vm.Attribute("MetaDataFile")
            }).ToList();
        }
    }
}
