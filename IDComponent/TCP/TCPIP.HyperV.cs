using System;
using System.Collections.Generic;
using System.Linq;
using IDComponent.AdvanceBackup.HyperV;
using IDComponent.TCP;

namespace IDComponent
{
    /// <summary>The service's answer to the Hyper-V page's list request, through the Hyper-V host library.</summary>
    public partial class TCPIP
    {
        /// <summary>The host's VMs: name, id, state, configuration version and virtual disks (comma-separated), as the backup reads them.</summary>
        private AdvanceBackupResponse ListHyperVMachines()
        {
            AdvanceBackupResponse response = new AdvanceBackupResponse { CommandType = AdvanceCommands.GetHyperVListCommand };
            try
            {
                List<VMDetails> machines = new List<VMDetails>();
                foreach (string[] vm in Hyperv.vmbackup.GetVirtualMachines())
                {
                    string error = string.Empty;
                    machines.Add(new VMDetails
                    {
                        VMID = vm[0], Name = vm[1], State = vm[2], Config = Hyperv.vmbackup.get_VmConfigurationVersion(vm[0], ref error),
                        VHDFilePath = string.Join(",", HyperVUtil.GetVMMachines_Path(@"\root\virtualization\v2", vm[0])
                            .Where(file => file.EndsWith(".vhd", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".vhdx", StringComparison.OrdinalIgnoreCase))),
                    });
                }
                response.Response = machines;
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
