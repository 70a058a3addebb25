/*
 * Lists the screens the application can show: a home screen, then a backup and a restore screen
 * for each supported data source, plus alternate spellings that reuse existing values.
 */
using System.Windows.Forms;
using System.Xml.XPath;
using System.Resources;
using System.Security.Cryptography;
using System.Net.Security;
using System.ServiceProcess;
using System.Drawing.Imaging;

namespace AdvanceBackup
{
    public enum AdvanceScreen
    {
        Home,
        SQLBackup,
        SQLRestore,
        ExchangeBackup,
        ExchangeRestore,
        ExchBrickBackup,
        ExchBrickRestore,
        SharePointBackup,
        SharePointRestore,
        OracleBackup,
        OracleRestore,
        SystemStateBackup,
        SystemStateRestore,
        HyperVBackup,
        HyperVRestore,
        VMWareBackup,
        VMWareRestore,
        Office365Backup,
        Office365Restore,
        /// <summary>
        /// Each alias takes the value of the member it names, so SqlBackup equals SQLBackup; only
        /// nineteen distinct values exist, and a switch cannot list both spellings.
        /// </summary>
        SqlBackup = SQLBackup,
        SqlRestore = SQLRestore,
        ExchangeBrickBackup = ExchBrickBackup,
        ExchangeBrickRestore = ExchBrickRestore,
        SysStateBackup = SystemStateBackup,
        SysStateRestore = SystemStateRestore,
        VMwareBackup = VMWareBackup,
        VMwareRestore = VMWareRestore,
    }
}
