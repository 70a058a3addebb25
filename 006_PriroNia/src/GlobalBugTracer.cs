namespace PriroNia
{
    /// <summary>
    /// The trace of the points the code passes, written to Logs\BugTrace.log while the hidden
    /// switch (lblSecretClick_BigTrace) has turned Globals.bugTraceActive on.
    /// </summary>
    public static class GlobalBugTracer
    {
        private static readonly object traceLock = new object();

        public static void LogPoint(string point, bool isError = false)
        {
            if (!Globals.bugTraceActive)
            {
                return;
            }
            try
            {
                lock (traceLock)
                {
                    Directory.CreateDirectory(Globals.commandCentralDir + @"\Logs");
                    File.AppendAllText(Globals.commandCentralDir + @"\Logs\BugTrace.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + (isError ? " ERROR " : " ") + point + Environment.NewLine);
                }
            }
            catch { }
        }
    }
}
