using System;
using System.IO;

// Stand-in for the programs the tray starts (the main GUI, GUI_EXE_NAME, and the web-management
// helper, WEBEXE): outside programs. It records how it was started, one line "<name> <arguments>"
// in started.log beside it, and ends.
static class Program
{
    static void Main(string[] args)
    {
        string exe = AppDomain.CurrentDomain.FriendlyName;
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "started.log"),
            Path.GetFileNameWithoutExtension(exe) + " " + string.Join(" ", args) + Environment.NewLine);
    }
}
