using IDComponent.Utility;

namespace IDComponent.TCP
{
    /// <summary>The trace of the local connection, written to the current profile's trace file.</summary>
    public static class TCPServer
    {
        public static void WriteTrace(string message)
        {
            new Util(Util.GetLocalPath(), string.Empty).Write_Trace(message);
        }

        /// <summary>A log line as the programs write it, ending with a line break.</summary>
        public static void WriteLog(string message)
        {
            WriteTrace(message.TrimEnd());
        }
    }
}
