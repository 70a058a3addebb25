namespace PriroNia
{
    /// <summary>Writes the errors the code catches to Logs\ErrorLog.log, with the stack trace when asked.</summary>
    public static class GlobalLogError
    {
        private static readonly object errorLock = new object();

        public static void LogTheError(string message, Exception exception, bool withStackTrace = false)
        {
            try
            {
                lock (errorLock)
                {
                    Directory.CreateDirectory(Globals.commandCentralDir + @"\Logs");
                    File.AppendAllText(Globals.commandCentralDir + @"\Logs\ErrorLog.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + ": " + (withStackTrace ? exception.ToString() : exception.Message) + Environment.NewLine);
                }
            }
            catch { }
            GlobalBugTracer.LogPoint(message + ": " + exception.Message, true);
        }
    }
}
