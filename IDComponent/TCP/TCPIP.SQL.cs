using System;
using System.IO;
using IDComponent.AdvanceBackup;
using IDComponent.TCP;
using SQLWrapperdll;

namespace IDComponent
{
    /// <summary>The service's answers to the SQL Server restore page, through the SQL Server wrapper.</summary>
    public partial class TCPIP
    {
        /// <summary>Reads a dump's database and files; they are restored, by default, where they were.</summary>
        private AdvanceBackupResponse ParseSQLDump(SQLParseDMP request)
        {
            AdvanceBackupResponse response = new AdvanceBackupResponse { CommandType = AdvanceCommands.SQLParseDMP };
            try
            {
                string[] header = new SQLDetails().ReadDumpHeader(request.ServerName, request.UserName, request.Password, request.UncPath);
                response.Response = new SQLUserDefinedTypes.DMPDetails
                {
                    sDMPName = request.UncPath, sOriginalUncPath = request.LookupUncPath, sRstDataBaseName = "[" + header[0] + "]", sRstDataName = header[0],
                    sDMPDataPath = header[1], sDMPLogPath = header[2], sRstDataPath = header[1], sRstLogPath = header[2],
                };
                response.IsSuccess = true;
            }
            catch (Exception ex)
            {
                response.ErrorMessage = ex.Message;
            }
            return response;
        }

        /// <summary>
        /// Restores a dump; the command is the page's fields joined with char 8: server, user,
        /// password, dump name, dump folder, data folder, log folder, [database], local restore.
        /// A failure is added to IBCOMMON\SQLRestoreError.txt.
        /// </summary>
        private AdvanceBackupResponse RestoreSQLDump(SQLRestore request)
        {
            AdvanceBackupResponse response = new AdvanceBackupResponse { CommandType = AdvanceCommands.SQLRestore, Response = request.DMPName };
            string[] fields = request.Contents.Split('\b');
            try
            {
                new SQLDetails().RestoreDump(fields[0], fields[1], fields[2], request.DMPName, fields[7].Trim('[', ']'), fields[5], fields[6]);
                response.IsSuccess = true;
            }
            catch (Exception ex)
            {
                response.ErrorMessage = ex.Message;
                File.AppendAllText(Utility.Util.GetLocalPath() + AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\SQLRestoreError.txt",
                    request.DMPName + ": " + ex.Message + Environment.NewLine);
            }
            return response;
        }
    }
}
