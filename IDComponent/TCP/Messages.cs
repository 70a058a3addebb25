/*
 * Defines the messages passed between the service and its programs. Each class extends TCPMessage,
 * whose Type names one of three broad kinds, and the enums name the single commands, operations
 * and pause kinds. Every parameterless constructor sets Type, and every constructor with arguments
 * chains to it through this(), so a message built either way has the right Type. Many commands
 * carry their command text or status in the inherited Contents rather than in a field of their
 * own, and UserName and ProfileName are inherited too.
 */
using System;
using System.Collections.Generic;
using IDComponent.MFTEnumeration;

namespace IDComponent.TCP
{
    /// <summary>
    /// Nearly every class below uses COMMAND; only ProgressResponse and BackupRestoreResult use the
    /// other two, so Type alone does not tell the command classes apart.
    /// </summary>
    public enum MessageType { COMMAND, PROGRESS_RESPONSE, BACKUP_RESTORE_RESULT }

    public enum OpType { BACKUP, SCHEDULED_BACKUP, RESTORE, ABORT, Get, Set }

    public enum PauseType { Backup, CDP, LocalPauseLbl, PauseLbl }

    /// <summary>
    /// Members are numbered by position from 0, so inserting one anywhere but the end changes the
    /// number of every member after it, wherever those numbers are stored or sent.
    /// </summary>
    public enum Commands
    {
        E_CONTROLCONNECTION, E_DISCONNECT, E_NETWORKCHANGE, EXECUTE_STATUS_AND_RESET, EXECUTE_BACKUPSET,
        EXECUTE_SCHBACKUP, IS_MASTER_ALIVE, INITIATED, VIEW_BY_LOAD,
        CHANGEBKPSETNAME, NEW_REGISTERCLIENT, ClientInfo, CurrentLanguage, DisableAllJobs, EnableCdp, FlagScreen, FlipBriveDor,
        LAUNCHDIALOG, Query, Register, SERVER_COMMAND_GET_IS_SYNCED, SERVER_COMMAND_RELOAD_ACCOUNT_SIZE, SYNC, ServiceTester,
        WM_BKUP_POPUP_MSG, WM_CLOSEPROGRESS, WM_DISABLE_ALL_SCH, WM_INTERACTIVERUN, WM_LOGIN_CHANGE, WM_MIN_APP, WM_MNGALLSCH,
        WM_MOVEDESKTOPTRAY, WM_PAUSERESTART, WM_PREF, WM_PREF_EXCL, WM_PREF_PROXY, WM_REFRESHSYNC, WM_REMOVESERVERCALL,
        WM_RESTARTAPP, WM_RESTARTSYNC, WM_SCHEMPTY, WM_SCHJOBSTARTED, WM_SCH_PROG, WM_SEND_ERR_REP, WM_SHOWBKUP,
        WM_SHOWQUOTALIMIT, WM_SYNCFOLDERCHANGED, WM_SYNCPASSWORDRESET,
    }

    /// <summary>
    /// STARTBACKUP is a second name for 0, so it equals ApplicationCommand_BeginBackupProcess and
    /// BkpReStorePath takes 1; ToString on 0 may give either name.
    /// </summary>
    public enum ApplicationCommands
    {
        ApplicationCommand_BeginBackupProcess = 0,
        STARTBACKUP = ApplicationCommand_BeginBackupProcess,
        BkpReStorePath,
    }

    /// <summary>The advanced-backup requests the screens send to the service, named in its answers.</summary>
    public enum AdvanceCommands { GetHyperVListCommand, GetRestoreStatusCommand, SQLParseDMP, SQLRestore }

    public delegate void MessageReceivedEventHandler(object sender, TCPMessage message);

    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Wraps one message for event handlers.
        /// </summary>
        public TCPMessage Message { get; set; }
    }

    /// <summary>The base of every message between the service and the programs.</summary>
    public class TCPMessage
    {
        /// <summary>
        /// Set only by the subclass constructors; a bare TCPMessage keeps the default COMMAND,
        /// which is the member numbered 0.
        /// </summary>
        public MessageType Type { get; set; }
        public string ProfileName { get; set; }
        public string UserName { get; set; }
        public string Contents { get; set; }
        /// <summary>
        /// No constructor here sets this, so it stays false unless the sender sets it.
        /// </summary>
        public bool IsProfileSpecific { get; set; }
    }

    public class TCPCommand : TCPMessage
    {
        /// <summary>
        /// The parameterless form leaves Command at E_CONTROLCONNECTION, the value 0.
        /// </summary>
        public TCPCommand() { Type = MessageType.COMMAND; }
        public TCPCommand(Commands command, string contents) : this() { Command = command; Contents = contents; }
        public Commands Command { get; set; }
    }

    public class ProgressResponse : TCPMessage
    {
        public ProgressResponse() { Type = MessageType.PROGRESS_RESPONSE; }
        /// <summary>
        /// Here OpType is the OpType enum, whereas BackupRestoreResult keeps OpType as a plain
        /// string.
        /// </summary>
        public OpType OpType { get; set; }
        /// <summary>
        /// No constructor fills this map; a sender sets it directly.
        /// </summary>
        public IDictionary<string, string> JObjectContent { get; set; }
        public string ClientID { get; set; }
    }

    public class BackupRestoreResult : TCPMessage
    {
        public BackupRestoreResult() { Type = MessageType.BACKUP_RESTORE_RESULT; }
        /// <summary>
        /// A string, so any text can be sent; it is not checked against the OpType names.
        /// </summary>
        public string OpType { get; set; }
        public string Errors { get; set; }
        public bool Result { get; set; }
        public bool IsLocalBackup { get; set; }
    }

    public class ApplicationCommand : TCPMessage
    {
        public ApplicationCommand() { Type = MessageType.COMMAND; }
        /// <summary>
        /// This class derives from TCPMessage, not TCPCommand, and its Command is an
        /// ApplicationCommands value, so a receiver must know the class and not just the Type.
        /// </summary>
        public ApplicationCommand(string target, ApplicationCommands command, string commandLine, int processId, string backupSetName) : this()
        {
            Target = target; Command = command; CommandLine = commandLine; ProcessId = processId; BackupSetName = backupSetName;
        }
        public string Target { get; set; }
        public ApplicationCommands Command { get; set; }
        public string CommandLine { get; set; }
        public int ProcessId { get; set; }
        public string BackupSetName { get; set; }
    }

    public class RemoteManageSettingsCommand : TCPMessage
    {
        public RemoteManageSettingsCommand() { Type = MessageType.COMMAND; }
        public RemoteManageSettingsCommand(string userName, string profileName, string key, string value, string command) : this()
        {
            // The command text goes into Contents, while Key and Value carry the setting itself.
            UserName = userName; ProfileName = profileName; Key = key; Value = value; Contents = command;
        }
        public RemoteManageSettingsCommand(string userName, string profileName, string key, string value, string command, bool isResponse)
            : this(userName, profileName, key, value, command)
        {
            IsResponse = isResponse;
        }
        public string Key { get; set; }
        public string Value { get; set; }
        public bool IsResponse { get; set; }
    }

    public class RemoteManageAdoptionRequestCommand : TCPMessage
    {
        public RemoteManageAdoptionRequestCommand() { Type = MessageType.COMMAND; }
        public RemoteManageAdoptionRequestCommand(string userName, string currentProfName, string oldMachineProfile, string oldMacID, bool isOldDataRequired, string oldDeviceID, bool isResponse) : this()
        {
            // ProfileName is not set here; the current profile travels in CurrentProfName instead.
            UserName = userName; CurrentProfName = currentProfName; OldMachineProfile = oldMachineProfile; OldMacID = oldMacID;
            IsOldDataRequired = isOldDataRequired; OldDeviceID = oldDeviceID; IsResponse = isResponse;
        }
        public string CurrentProfName { get; set; }
        public string OldMachineProfile { get; set; }
        public string OldMacID { get; set; }
        public string OldDeviceID { get; set; }
        public bool IsOldDataRequired { get; set; }
        public bool IsResponse { get; set; }
    }

    public class RemoteManagArchiveCleanupCommand : TCPMessage
    {
        public RemoteManagArchiveCleanupCommand() { Type = MessageType.COMMAND; }
        public RemoteManagArchiveCleanupCommand(string userName, string profileName, string contents, IDictionary<string, string> jObjectContent) : this()
        {
            // This JObjectContent is the class's own property, separate from the one in
            // ProgressResponse.
            UserName = userName; ProfileName = profileName; Contents = contents; JObjectContent = jObjectContent;
        }
        public IDictionary<string, string> JObjectContent { get; set; }
    }

    public class RemoteManagBkpsetNameCommand : TCPMessage
    {
        public RemoteManagBkpsetNameCommand() { Type = MessageType.COMMAND; }
        public RemoteManagBkpsetNameCommand(string userName, string profileName, bool added, string backupSetName) : this()
        {
            // Added is a plain flag stored with the set name; nothing here checks it.
            UserName = userName; ProfileName = profileName; Added = added; BackupSetName = backupSetName;
        }
        public bool Added { get; set; }
        public string BackupSetName { get; set; }
    }

    public class RemoteManageStatusCommand : TCPMessage
    {
        public RemoteManageStatusCommand() { Type = MessageType.COMMAND; }
        /// <summary>
        /// The optional text is stored in Contents.
        /// </summary>
        public RemoteManageStatusCommand(string userName, string optionalInfo) : this() { UserName = userName; Contents = optionalInfo; }
    }

    public class RemoteManageSchCommand : TCPMessage
    {
        public RemoteManageSchCommand() { Type = MessageType.COMMAND; }
        public RemoteManageSchCommand(string userName, string backupSetName, string schContent, string profileName, string command, string deleteSchBkpset) : this()
        {
            // The command goes into Contents; DeleteSchBkpset is a string, not a flag.
            UserName = userName; BackupSetName = backupSetName; SchContent = schContent; ProfileName = profileName; Contents = command; DeleteSchBkpset = deleteSchBkpset;
        }
        public string BackupSetName { get; set; }
        public string SchContent { get; set; }
        public string DeleteSchBkpset { get; set; }
    }

    public class RemoteManageBkpSetCommand : TCPMessage
    {
        public RemoteManageBkpSetCommand() { Type = MessageType.COMMAND; }
        public RemoteManageBkpSetCommand(string userName, string backupSetName, string profileName, string command) : this()
        {
            // The command goes into Contents, beside the set and profile names.
            UserName = userName; BackupSetName = backupSetName; ProfileName = profileName; Contents = command;
        }
        public string BackupSetName { get; set; }
    }

    public class RemoteManageLockCommand : TCPMessage
    {
        public RemoteManageLockCommand() { Type = MessageType.COMMAND; }
        /// <summary>
        /// The command goes into Contents; no profile is set.
        /// </summary>
        public RemoteManageLockCommand(string userName, string command) : this() { UserName = userName; Contents = command; }
    }

    public class RemoteManageRestoreCommand : TCPMessage
    {
        public RemoteManageRestoreCommand() { Type = MessageType.COMMAND; }
        public RemoteManageRestoreCommand(string userName, string profileName, bool start, string command) : this()
        {
            // Start is stored as given, and the command goes into Contents.
            UserName = userName; ProfileName = profileName; Start = start; Contents = command;
        }
        public bool Start { get; set; }
    }

    public class RemoteManageLogCommand : TCPMessage
    {
        public RemoteManageLogCommand() { Type = MessageType.COMMAND; }
        public RemoteManageLogCommand(string userName, string profileName, string command) : this()
        {
            // The command goes into Contents.
            UserName = userName; ProfileName = profileName; Contents = command;
        }
    }

    /// <summary>
    /// Sets only Type; any data rides in the inherited properties.
    /// </summary>
    public class RemoteManageStopCommand : TCPMessage { public RemoteManageStopCommand() { Type = MessageType.COMMAND; } }

    /// <summary>
    /// Sets only Type, like RemoteManageStopCommand.
    /// </summary>
    public class UpdateNickName : TCPMessage { public UpdateNickName() { Type = MessageType.COMMAND; } }

    public class BackupSetChangedFromContextMenu : TCPMessage
    {
        public BackupSetChangedFromContextMenu() { Type = MessageType.COMMAND; }
        public BackupSetChangedFromContextMenu(string backupSetName, List<string> paths, string windowsUserName, string userName) : this()
        {
            // ProfileName is not set; WindowsUserName is kept apart from UserName, and Paths is
            // the caller's list, assigned and not copied.
            BackupSetName = backupSetName; Paths = paths; WindowsUserName = windowsUserName; UserName = userName;
        }
        public string BackupSetName { get; set; }
        public List<string> Paths { get; set; }
        public string WindowsUserName { get; set; }
    }

    public class LoginCommand : TCPCommand
    {
        /// <summary>
        /// Type comes from TCPCommand's constructor, which runs before any of this class's setters.
        /// </summary>
        public string PreviousUser { get; set; }
    }

    public class PauseCommand : TCPMessage
    {
        public PauseCommand() { Type = MessageType.COMMAND; }
        public PauseCommand(PauseType pauseType, string userName, string status) : this()
        {
            // The status text is stored in Contents.
            PauseType = pauseType; UserName = userName; Contents = status;
        }
        public PauseType PauseType { get; set; }
    }

    public class BkpRestStopCommand : TCPMessage
    {
        public BkpRestStopCommand() { Type = MessageType.COMMAND; }
        /// <summary>
        /// sToEndProcess is left null by this constructor.
        /// </summary>
        public BkpRestStopCommand(string userName) : this() { UserName = userName; }
        public string sToEndProcess { get; set; }
    }

    public class BackupSetContentChanged : TCPMessage
    {
        public BackupSetContentChanged() { Type = MessageType.COMMAND; }
        public BackupSetContentChanged(string sUsername, string sBkpSetName, bool isNetworkPathExists, BackupSetChangeType enumChangeType,
            List<string> outbkpSetData, string sProfileName, EnumRequestSource enumSource) : this()
        {
            // ChangeType and RequestSource use the same two enums that FileEnumRequest holds.
            UserName = sUsername; BackupSetName = sBkpSetName; IsNetworkPathExists = isNetworkPathExists; ChangeType = enumChangeType;
            BackupSetData = outbkpSetData; ProfileName = sProfileName; RequestSource = enumSource;
        }
        public string BackupSetName { get; set; }
        public bool IsNetworkPathExists { get; set; }
        public BackupSetChangeType ChangeType { get; set; }
        public List<string> BackupSetData { get; set; }
        public EnumRequestSource RequestSource { get; set; }
    }

    /// <summary>The service's answer to an advanced-backup request; Response holds the request's data.</summary>
    public class AdvanceBackupResponse : TCPMessage
    {
        public AdvanceBackupResponse() { Type = MessageType.COMMAND; }
        public AdvanceCommands CommandType { get; set; }
        public bool IsSuccess { get; set; }
        /// <summary>
        /// TypeNameHandling.Auto makes Json.NET write a $type entry when the value's runtime type
        /// differs from the declared object, and read it back to rebuild that type; both ends must
        /// know the named type.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto)]
        public object Response { get; set; }
        public string ErrorMessage { get; set; }
        public string VMVersion { get; set; }
    }

    /// <summary>
    /// Sets only Type; the request carries no data of its own.
    /// </summary>
    public class HyperVList : TCPMessage { public HyperVList() { Type = MessageType.COMMAND; } }

    /// <summary>Asks the service to run the Hyper-V restore helper; Contents is its quoted command line.</summary>
    public class HyperVRestoreCommand : TCPMessage
    {
        public HyperVRestoreCommand() { Type = MessageType.COMMAND; }
        /// <summary>
        /// The whole command line is stored in Contents.
        /// </summary>
        public HyperVRestoreCommand(string commandLine) : this() { Contents = commandLine; }
    }

    public class SQLParseDMP : TCPMessage
    {
        public SQLParseDMP() { Type = MessageType.COMMAND; }
        public SQLParseDMP(string userName, string password, string serverName, string uncPath, string lookupUncPath) : this()
        {
            // UserName is inherited; Password, ServerName and the two UNC paths belong to this
            // class.
            UserName = userName; Password = password; ServerName = serverName; UncPath = uncPath; LookupUncPath = lookupUncPath;
        }
        public string Password { get; set; }
        public string ServerName { get; set; }
        public string UncPath { get; set; }
        public string LookupUncPath { get; set; }
    }

    public class SQLRestore : TCPMessage
    {
        public SQLRestore() { Type = MessageType.COMMAND; }
        public SQLRestore(string dmpName, string restoreCommand, string originalUncPath) : this()
        {
            // The restore command is stored in Contents.
            DMPName = dmpName; Contents = restoreCommand; OriginalUncPath = originalUncPath;
        }
        public string DMPName { get; set; }
        public string OriginalUncPath { get; set; }
    }

    /// <summary>Asks the service to log in to a VMware host and list its VMs.</summary>
    public class VMwareLoginCommand : TCPMessage
    {
        public VMwareLoginCommand() { Type = MessageType.COMMAND; }
        public VMwareLoginCommand(string ip, string port, string userName, string password, Utility.Util.VMwareHostType hostType) : this()
        {
            // HostType uses the enum nested in Util.
            IP = ip; Port = port; UserName = userName; Password = password; HostType = hostType;
        }
        public string IP { get; set; }
        public string Port { get; set; }
        public string Password { get; set; }
        public Utility.Util.VMwareHostType HostType { get; set; }
    }
}
