/*
 * Declares a callback type on the form that carries nine data tables, two strings and a string
 * array, and a plain struct of three version numbers.
 */
using FluentFTP;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System.Windows.Forms;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Management;
using System.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.Devices;
using Microsoft.VisualBasic.Logging;
using IWshRuntimeLibrary;


namespace PriroNia
{
public partial class PriroNiaMain : Form
    {
        public delegate void SetDGV_DGVDelegate(DataTable dt1, DataTable dt2, DataTable dt3, DataTable dt4, DataTable dt5, DataTable dt6, DataTable dt7, DataTable dt8, DataTable dt9, string DGV, string DGV_Command, string[] arrayToAdd);
    }

    /// <summary>
    /// Sequential layout keeps Major, Minor and BuildNum in declared order, three 4-byte fields
    /// making 12 bytes when marshalled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VersionInfo
    {
        public uint Major;
        public uint Minor;
        public uint BuildNum;
    }
}
