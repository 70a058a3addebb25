/*
 * Enumerates Oracle releases with implicit values from 0, so Oracle9i is 0 and Oracle0 is 4.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net.Security;
using System.Resources;
using System.Xml.XPath;
namespace AdvanceBackup.Oracle
{
    public enum OracleVersion
    {
        Oracle9i,
        Oracle10g,
        Oracle11g,
        Oracle12c,
        Oracle0
    }
}
