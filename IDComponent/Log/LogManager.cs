using System;
using System.Data;

namespace IDComponent.Log
{
    /// <summary>Reads the session logs of a profile into a table.</summary>
    public class LogManager
    {
        private static readonly LogManager instance = new LogManager();
        public static LogManager Instance { get { return instance; } }
        public DataTable GetLogDetails(string logDirectory, DateTime from, bool b) { throw new NotImplementedException(); }
    }
}
