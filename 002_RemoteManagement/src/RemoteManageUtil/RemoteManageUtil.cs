/*
 * Declares enumerations naming message channels, database request and operation kinds, table names
 * and the callers of a server-time update; the code here only defines constants and holds no
 * behavior.
 */
using System.Windows.Forms;
// ReSharper disable MemberCanBePrivate.Global

namespace RemoteManagement.RemoteManageUtil
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so all is 0, scheduler is 1 and
    /// schedulerdelete is 47; inserting or reordering a member shifts every later value.
    /// </summary>
    public enum ChannelType
    {
        all,
        scheduler,
        backupset,
        settings,
        treeview,
        log,
        backupstatus,
        restore,
        progress,
        startstop,
        bkpsetnames,
        register,
        archivecleanup,
        adoption,
        defaultbackupset,
        localbackupset,
        accstatus,
        backup,
        list,
        connected,
        closed,
        getdefaultbkpset,
        getlocalbkpset,
        getarchivecleanup,
        getscheduler,
        getsettings,
        getlog,
        info,
        logdetail,
        logdelete,
        errorreport,
        bkplocsize,
        setdrive,
        systime,
        getpath,
        setpath,
        localrestore,
        restorestop,
        restoreset, 
        update_groups,
        rename_group,
        delete_group,
        lockinfo,
        heartbeat,
        policy,
        timeout,
        read,
        schedulerdelete,
        // Request types of the service (001) that have no name above.
        CLDUSRCONFIG, EXECUTE_TASK, TROUBLESHOOT, VIEW_BY_LOAD, ABORT, GET_CONFIG, SEARCH, TYPE_JSON_PROGRESS,
        /// <summary>
        /// These members continue the same numbering, with CLDUSRCONFIG at 48 and TYPE_TO_BASE at
        /// 56.
        /// </summary>
        TYPE_TO_BASE, TYPE_TO_MAIN, TYPE_TO_MANAGER, TYPE_TO_TRAY, TYPE_TO_RUNNINGBACKUP, TYPE_TO_ALL,
        TYPE_USRPRF, TYPE_RESTORE_DATA, TYPE_SCHEDULER_DATA, TYPE_REPORT,
    }

    public enum DBChannelType
    {
        /// <summary>
        /// This read is a separate member from ChannelType.read, and neither enum converts
        /// implicitly to the other.
        /// </summary>
        read,
        insert,
        delete
    }

    public enum DBOperationType
    {
        exact,
        pkey,
        custom
    }

    public enum DBTableNames
    {
        all,
        userinformation,
        backupset,
        scheduler,
        settings,
        logs,
        config
    }
    public enum UpdateServerTimeisCalledFrom
    {
        DBWebsock,
        DBRestAPI,
        Websock,
    }

}
