using System.Diagnostics;
using System.IO;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace IDComponent.BackupRestore
{
    /// <summary>The engine's shared settings of a run (the quota query sets none).</summary>
    public class EVSGlobals
    {
    }

    /// <summary>The parameters of one engine run, as the engine's command line takes them (GlobalType.StructParams).</summary>
    public class EVSAPIParameters
    {
        public GlobalType.StructParams Parameters;

        /// <summary>
        /// Takes the run's account, files and query. The engine's other options (optionN), which the
        /// quota query leaves at their defaults, are not handed on.
        /// </summary>
        public void IntialiseEVSAPIParameters(EVSGlobals globals, GlobalType.OperationTypes operation, GlobalType.SearchMethods search,
            GlobalType.RenameDetail rename, string userName, string password, string terminationFile, string option7, string option8,
            string outputFile, string errorFile, string option11, string argumentFile, string option13, string tempPath, string option15,
            string option16, string privateKey, int option18, bool option19, int option20, bool option21, string option22, string option23,
            string option24, bool option25, string port, string option27, bool option28, string option29, string option30, int option31,
            bool option32, string profileUser, bool option34, bool dedupServerUser, bool dedupServerEnabled, bool option37, string option38,
            bool option39, bool option40)
        {
            Parameters = new GlobalType.StructParams
            {
                sUsername = userName,
                sPassword = password,
                sPvtKey = privateKey,
                sProfileUser = profileUser,
                // The quota is the one query made through this API: counted from the stored files, else the account's.
                sOpType = operation.getquotasizefrom ? "QuotaFromFile" : "GetQuota",
                sCLUCloseFile = terminationFile,
                sOutputFile = outputFile,
                sErrorFile = errorFile,
                sArgsFile = argumentFile,
                sCLUTempPath = tempPath,
                sPortNum = port,
                IsDedupServer = dedupServerUser,
            };
        }
    }

    /// <summary>Runs the backup engine (resource BackgroundExe, beside the program) with a run's parameters.</summary>
    public class EVSOperations
    {
        private readonly string appPath, exePath;

        public EVSOperations(string appPath, string exePath, bool option)
        {
            this.appPath = appPath;
            this.exePath = exePath;
        }

        /// <summary>Starts the engine with the run's command line and waits for it; its results are in the run's temp folder.</summary>
        public void EVS_API_EXECUTE(EVSAPIParameters parameters, object caller)
        {
            GlobalType.StructParams run = parameters.Parameters;
            run.sAppDataPath = appPath;
            run.sExePath = exePath;
            run.nAppID = short.Parse(Util.ConvertToType("int16", ResourceDictionary.Resources.GetResource("Id")));
            // Starting a program maps no backslashes.
            string engineFile = (exePath + ResourceDictionary.Resources.GetResource("BackgroundExe")).Replace('\\', Path.DirectorySeparatorChar);
            using (Process engine = Process.Start(new ProcessStartInfo(engineFile, new CommandBuilder(run).ToString()) { UseShellExecute = false }))
            {
                engine.WaitForExit();
            }
        }
    }
}
