using System;
using System.Collections.Generic;

namespace IDComponent.TCP
{
    public enum MessageType { COMMAND, PROGRESS_RESPONSE, BACKUP_RESTORE_RESULT }

    public enum OpType { BACKUP, SCHEDULED_BACKUP, RESTORE, ABORT }

    public enum Commands
    {
        E_CONTROLCONNECTION, E_DISCONNECT, E_NETWORKCHANGE, EXECUTE_STATUS_AND_RESET, EXECUTE_BACKUPSET,
        EXECUTE_SCHBACKUP, IS_MASTER_ALIVE, INITIATED, VIEW_BY_LOAD,
    }

    public enum ApplicationCommands
    {
        ApplicationCommand_BeginBackupProcess = 0,
        STARTBACKUP = ApplicationCommand_BeginBackupProcess,
    }

    public delegate void MessageReceivedEventHandler(object sender, TCPMessage message);

    public class MessageEventArgs : EventArgs
    {
        public TCPMessage Message { get; set; }
    }

    /// <summary>The base of every message between the service and the programs.</summary>
    public class TCPMessage
    {
        public MessageType Type { get; set; }
        public string ProfileName { get; set; }
        public string UserName { get; set; }
        public string Contents { get; set; }
        public bool IsProfileSpecific { get; set; }
    }

    public class TCPCommand : TCPMessage
    {
        public TCPCommand() { Type = MessageType.COMMAND; }
        public TCPCommand(Commands command, string contents) : this() { Command = command; Contents = contents; }
        public Commands Command { get; set; }
    }

    public class ProgressResponse : TCPMessage
    {
        public ProgressResponse() { Type = MessageType.PROGRESS_RESPONSE; }
        public OpType OpType { get; set; }
        public IDictionary<string, string> JObjectContent { get; set; }
    }

    public class BackupRestoreResult : TCPMessage
    {
        public BackupRestoreResult() { Type = MessageType.BACKUP_RESTORE_RESULT; }
        public string OpType { get; set; }
        public string Errors { get; set; }
        public bool Result { get; set; }
        public bool IsLocalBackup { get; set; }
    }

    public class ApplicationCommand : TCPMessage
    {
        public ApplicationCommand() { Type = MessageType.COMMAND; }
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
            UserName = userName; ProfileName = profileName; Key = key; Value = value; Contents = command;
        }
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class RemoteManageAdoptionRequestCommand : TCPMessage
    {
        public RemoteManageAdoptionRequestCommand() { Type = MessageType.COMMAND; }
        public RemoteManageAdoptionRequestCommand(string userName, string currentProfName, string oldMachineProfile, string oldMacID, bool isOldDataRequired, string oldDeviceID, bool isResponse) : this()
        {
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
            UserName = userName; ProfileName = profileName; Contents = contents; JObjectContent = jObjectContent;
        }
        public IDictionary<string, string> JObjectContent { get; set; }
    }

    public class RemoteManagBkpsetNameCommand : TCPMessage
    {
        public RemoteManagBkpsetNameCommand() { Type = MessageType.COMMAND; }
        public RemoteManagBkpsetNameCommand(string userName, string profileName, bool added, string backupSetName) : this()
        {
            UserName = userName; ProfileName = profileName; Added = added; BackupSetName = backupSetName;
        }
        public bool Added { get; set; }
        public string BackupSetName { get; set; }
    }

    public class RemoteManageStatusCommand : TCPMessage
    {
        public RemoteManageStatusCommand() { Type = MessageType.COMMAND; }
        public RemoteManageStatusCommand(string userName, string optionalInfo) : this() { UserName = userName; Contents = optionalInfo; }
    }

    public class RemoteManageSchCommand : TCPMessage
    {
        public RemoteManageSchCommand() { Type = MessageType.COMMAND; }
        public RemoteManageSchCommand(string userName, string backupSetName, string schContent, string profileName, string command, string deleteSchBkpset) : this()
        {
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
            UserName = userName; BackupSetName = backupSetName; ProfileName = profileName; Contents = command;
        }
        public string BackupSetName { get; set; }
    }

    public class RemoteManageLockCommand : TCPMessage
    {
        public RemoteManageLockCommand() { Type = MessageType.COMMAND; }
        public RemoteManageLockCommand(string userName, string command) : this() { UserName = userName; Contents = command; }
    }

    public class RemoteManageRestoreCommand : TCPMessage
    {
        public RemoteManageRestoreCommand() { Type = MessageType.COMMAND; }
        public RemoteManageRestoreCommand(string userName, string profileName, bool start, string command) : this()
        {
            UserName = userName; ProfileName = profileName; Start = start; Contents = command;
        }
        public bool Start { get; set; }
    }

    public class RemoteManageLogCommand : TCPMessage { public RemoteManageLogCommand() { Type = MessageType.COMMAND; } }

    public class RemoteManageStopCommand : TCPMessage { public RemoteManageStopCommand() { Type = MessageType.COMMAND; } }

    public class UpdateNickName : TCPMessage { public UpdateNickName() { Type = MessageType.COMMAND; } }

    public class BackupSetChangedFromContextMenu : TCPMessage
    {
        public BackupSetChangedFromContextMenu() { Type = MessageType.COMMAND; }
        public string BackupSetName { get; set; }
    }

    public class LoginCommand : TCPMessage
    {
        public LoginCommand() { Type = MessageType.COMMAND; }
        public string PreviousUser { get; set; }
    }
}
