using System;
using System.Collections.Generic;
using System.Linq;
using IDComponent.TCP;
using IDComponent.Utility;
using VmwareBackup;

namespace IDComponent
{
    /// <summary>The service's answer to the VMware login of the advanced-backup screens, through the VMware library.</summary>
    public partial class TCPIP
    {
        /// <summary>
        /// Logs in to the host and lists its VMs as the VMware page reads them: on an ESXi host
        /// "vm char6 .vmx path", on a vCenter "datacentre char6 host char6 vm char6 .vmx path",
        /// then char8 and the disk sizes ("N MB") joined with char6.
        /// </summary>
        private AdvanceBackupResponse LoginVMware(VMwareLoginCommand request)
        {
            AdvanceBackupResponse response = new AdvanceBackupResponse();
            try
            {
                List<string[]> vms;
                response.VMVersion = new Vmware().GetVirtualMachines(request.IP, request.Port, request.UserName, request.Password, out vms);
                response.Response = vms.Select(vm => (request.HostType == Util.VMwareHostType.vCenter ? vm[0] + "\x06" + vm[1] + "\x06" : string.Empty) + vm[2] + "\x06" + vm[3]
                    + "\b" + string.Join("\x06", vm[4].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(size => size.Trim() + " MB"))).ToList();
                response.IsSuccess = true;
            }
            catch (Exception ex)
            {
                response.ErrorMessage = ex.Message;
            }
            return response;
        }
    }
}
