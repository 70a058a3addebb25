/*
 * Records Exchange backup settings in an INI profile and runs an external helper program to
 * completion. WriteDestinationAndVersion gets the INI file name, a folder name and a section name
 * from resource keys. It writes the destination path under a key picked by the local flag, then
 * writes the version. ShellExecuteforSQlExchange starts a program beside the application with no
 * window, drains its standard output and waits for it to exit, discarding any exception.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace AdvanceBackup.Exchange
{
    public class ExchangeUtil
    {
        public static void WriteDestinationAndVersion(string Path, string version, int local)
        {
            string winIdeMiniIni = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            string ibComm = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            string ibHead = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");

            string localPath = IDComponent.Utility.Util.GetLocalPath();

            IDComponent.Utility.Util Util =
                    new IDComponent.Utility.Util(localPath, Application.StartupPath);

            // A local value of 1 stores the path under APIEXCHANGE_LOCAL and 2 under
            // APIEXCHANGE_ONLINE; any other value stores no path, and only the version below is
            // written.
            if (local == 1)
            {
                // The file argument is built relative to localPath as "\<common folder>\<ini
                // name>", the same string used by each write in this method.
                Util.WriteUserProfile(localPath,
                                      string.Format("\\{0}\\{1}", ibComm, winIdeMiniIni),
                                      ibHead,
                                      "APIEXCHANGE_LOCAL",
                                      Path);
            }
            else if (local == 2)
            {
                Util.WriteUserProfile(localPath,
                                      string.Format("\\{0}\\{1}", ibComm, winIdeMiniIni),
                                      ibHead,
                                      "APIEXCHANGE_ONLINE",
                                      Path);
            }

            // Runs whatever local is, so the version key is refreshed even when no path was
            // written.
            Util.WriteUserProfile(localPath,
                                 string.Format("\\{0}\\{1}", ibComm, winIdeMiniIni),
                                 ibHead,
                                 "ExchVersion",
                                 version);
        }

        public static void ShellExecuteforSQlExchange(string Executepath, string sCmdLine)
        {
            // Any failure, such as a missing executable, is swallowed, so the caller gets no sign
            // of whether the program ran.
            try
            {
                // Off Windows a program is started by a path with '/' separators and no quotes; a bare
                // name is found beside the program, as Windows finds it.
                ProcessStartInfo pStart = new ProcessStartInfo(Path.Combine(Application.StartupPath, Executepath.Trim('"').Replace('\\', Path.DirectorySeparatorChar)), sCmdLine);
                // UseShellExecute must be false for RedirectStandardOutput to be allowed.
                pStart.UseShellExecute = false;
                pStart.ErrorDialog = false;
                pStart.CreateNoWindow = true;
                pStart.RedirectStandardOutput = true;

                Process p = Process.Start(pStart);
                StreamReader sr = p.StandardOutput;
                // Output is redirected, so it is read to the end to keep the child from stalling
                // on a full pipe; this returns only when the child closes its output.
                sr.ReadToEnd();

                // Polls in 1 ms sleeps until the process reports that it has exited, so the call
                // blocks until the helper finishes.
                do
                    Thread.Sleep(1);
                while (p.HasExited != true);
            }
            catch (Exception)
            {
            }          
        }

    }


}
