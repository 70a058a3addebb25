/*
 * Runs a watcher thread that first clears recalculation markers for the entries listed in the user
 * profile. It then calls AutoRsyncLDBRestore for the given GUID every 10 seconds. The constructor
 * only stores paths and resolves the IBCOMMON folder name; StartRsyncLDB launches the thread and
 * returns at once.
 */
using System;
using System.Threading;
using IDComponent.Utility.RSyncLDB;
using IDComponent.Utility;
using IDComponent.AppResource;

namespace BrimeRel
{
    public class RsyncLDB
    {
        #region variables
        string IBCOMMON = string.Empty;
        string APPPATH = string.Empty;
        string EXEPATH = string.Empty;
        string GUID = string.Empty;
        Util objUtil;
        #endregion
    
        #region public method
        public RsyncLDB(string sGuid, string sAppPath, string sExePath)
        {
            APPPATH = sAppPath;
            EXEPATH = sExePath;
            GUID = sGuid;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            objUtil = new Util(APPPATH,EXEPATH);
        }

        /// <summary>
        /// Starts monitoring of the local database recreation on a new thread.
        /// </summary>
        public void StartRsyncLDB()
        {
            try
            {
                // The thread is not marked IsBackground, so its endless loop keeps the process
                // alive; only failures to create or start the thread are caught here.
                Thread newThread = new Thread(new ThreadStart(
                           delegate
                           {
                               MonitorLDBRecreation();
                           }));
                newThread.Start();
               
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR StartRsyncLDB:" + ex.ToString());
            }
        }
        #endregion
   
        private void MonitorLDBRecreation()
        {
            UtilLDB objUtilLDB = new UtilLDB(APPPATH,EXEPATH);
            ResetLDBCreation(objUtilLDB);
            // Never exits; the reset above runs once per start, before the first 10-second wait.
            while (true)
            {
                Thread.Sleep(10000);
                objUtilLDB.AutoRsyncLDBRestore(GUID);
            }
        }
    
    
        private void ResetLDBCreation(UtilLDB objUtilLDB)
        {
            try
            {
                string sMachine_Volume_Details = string.Empty;
                string[] arrMachine;
                string sIBDataPath = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                string sDataPath = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                // Reads RecalculateListing from the profile under APPPATH + IBCOMMON; the value is
                // "<<"-separated, so "A<<B" yields entries A and B, with empty pieces dropped.
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", sIBDataPath, sDataPath, "RecalculateListing", ref sMachine_Volume_Details);
                sMachine_Volume_Details = Util.StripNull(sMachine_Volume_Details, false).Trim();
                arrMachine = sMachine_Volume_Details.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                if (arrMachine.Length > 0)
                {
                    foreach (string sEachLine in arrMachine)
                    {
                        string sDBStatus = string.Empty;
                        int iVolCount = 0;
                        objUtilLDB.GetDBStatusAndDate(sEachLine, objUtil, ref sDBStatus, ref iVolCount);
                        // For an entry with status "2", its ReCalculate_ key is rewritten as "0<<"
                        // plus today's date, and ReCalculateCurrentUser is cleared.
                        if (sDBStatus.Equals("2"))
                        {
                            // Format MM/dd/yyyy; the "/" is replaced by the current culture's date
                            // separator.
                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", sIBDataPath, sDataPath, "ReCalculate_" + sEachLine, "0" + "<<" + DateTime.Now.ToString("MM/dd/yyyy"));
                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", sIBDataPath, sDataPath, "ReCalculateCurrentUser", "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR ResetLDBCreation:" + ex.ToString());
            }
        }
    }
}
