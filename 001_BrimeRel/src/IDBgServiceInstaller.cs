/*
 * Registers a Windows service: the constructor loads the resource set, reads the service name and
 * display name from it, and replaces the installer list with a LocalSystem process installer and
 * an automatic-start service installer. When the install commits, the Committed handler starts
 * that same service by the name read in the constructor.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

using IDComponent;

namespace BrimeRel
{
    [System.ComponentModel.RunInstaller(true)]
    public class IDBgServiceInstaller : System.Configuration.Install.Installer
    {
        private System.ComponentModel.IContainer components;
        
        private string SERVICE_NAME = string.Empty;
        private string SERVICE_DISPLAYNAME = string.Empty;

        public IDBgServiceInstaller()
            : base()
        {
            // Loading comes first because the two GetResource lookups below read from the loaded
            // set.
            IDComponent.AppResource.ResourceDictionary.Resources.LoadResources(1);
            SERVICE_NAME = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServiceName");
            SERVICE_DISPLAYNAME = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName");
            InitializeComponent();

            ServiceProcessInstaller process = new ServiceProcessInstaller();
            ServiceInstaller serviceAdmin = new ServiceInstaller();

            //# Service Account Information
            process.Account = ServiceAccount.LocalSystem;

            //# Service Information
            serviceAdmin.DisplayName = SERVICE_DISPLAYNAME;
            serviceAdmin.StartType = ServiceStartMode.Automatic;

            serviceAdmin.ServiceName = SERVICE_NAME;

            // Clearing first leaves exactly these two installers in the list.
            this.Installers.Clear();
            this.Installers.Add(process);
            this.Installers.Add(serviceAdmin);

            this.Committed += new System.Configuration.Install.InstallEventHandler(ServiceInstaller_Committed);
        }

        /// <summary>
        /// Runs only after the whole install commits, so the service is already registered when
        /// ServiceController starts it by the constructor's name.
        /// </summary>
        private void ServiceInstaller_Committed(object sender, InstallEventArgs e)
        {
            ServiceController controller = new ServiceController(SERVICE_NAME);
            controller.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
