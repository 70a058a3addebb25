/*
 * Runs two endless polling loops, one for automatic log upload and one for thumbnail upload, each
 * calling UtilityBackup every 10 seconds. Neither method returns unless an exception leaves the
 * loop, so a caller that must continue needs a separate thread for each. The upload only runs when
 * the GUID passed is "brimerel" in any letter case; otherwise the loop only sleeps.
 */
using System;
using System.Threading;
using IDComponent.AppResource;
using IDComponent.Utility;
using IDComponent.Utility.UtilityBackup;


namespace BrimeRel
{
    public class UtilityLogThumbBackup
    {
        #region variables
        string strLocalPath;
        Util objUtil;
        string IBCOMMON = string.Empty;
        string APPPATH = string.Empty;
        string EXEPATH = string.Empty;
        string APPLICATIONID = string.Empty;

        
        #endregion

        public UtilityLogThumbBackup(string sAppPath, string sExePath)
        {
            APPPATH = sAppPath;
            EXEPATH = sExePath;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            // Application id from the "Id" resource, passed to both uploads.
            APPLICATIONID = ResourceDictionary.Resources.GetResource("Id");
            objUtil = new Util(APPPATH, EXEPATH);
        }
            
        #region public method
        /// <summary>
        /// This function is invoked to start the auto log upload
        /// </summary>
        public void StartUtilityBackup(string sGuid)
        {
            try
            {
                UtilityBackup objUtilityBackup = new UtilityBackup(APPPATH, EXEPATH);
                while (true)
                {
                    if (sGuid.ToLowerInvariant() == "brimerel")
                    {
                        objUtilityBackup.AutoLogUpload(APPPATH, EXEPATH, "Service", APPLICATIONID);
                    }
                    Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop for good after being traced; nothing here restarts
                // it.
                objUtil.Write_Trace("Error in StartUtilityBackup. Reason: " + ex.ToString());
            }
        }

        /// <summary>
        /// This function is invoked to start the auto thumb nail upload
        /// </summary>
        public void StartThumbBackup(string sGuid)
        {
            // This local Util hides the field of the same name; both are built from the same
            // paths.
            Util objUtil = new Util(APPPATH, EXEPATH);
            
            try
            {
                UtilityBackup objUtilityBackup = new UtilityBackup(APPPATH, EXEPATH);
                while (true)
                {
                    if (sGuid.ToLowerInvariant() == "brimerel")
                    {
                        // Here the application id comes before "Service", the reverse of the order
                        // in the AutoLogUpload call.
                        objUtilityBackup.AutoThumbNailUpload(APPPATH, EXEPATH, APPLICATIONID, "Service");
                    }
                    Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in StartThumbBackup. Reason: " + ex.ToString());
            }
        }
        #endregion
        
    }

}
