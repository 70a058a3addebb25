// Stand-in for the Windows Script Host Object Model COM interop (IWshRuntimeLibrary), which exists
// only on Windows. CreateShortcut hands back a shortcut whose Save writes a freedesktop .desktop
// entry beside the requested .lnk path.
namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut { FullName = pathLink };
        }

        private class Shortcut : IWshShortcut
        {
            public string FullName;
            public string TargetPath { get; set; } = "";
            public string Arguments { get; set; } = "";
            public string WorkingDirectory { get; set; } = "";
            public string Description { get; set; } = "";
            public string IconLocation { get; set; } = "";

            public void Save()
            {
                System.IO.File.WriteAllLines(System.IO.Path.ChangeExtension(FullName, ".desktop"), new[]
                {
                    "[Desktop Entry]", "Type=Application", "Name=" + System.IO.Path.GetFileNameWithoutExtension(FullName),
                    "Comment=" + Description, "Exec=\"" + TargetPath + "\" " + Arguments, "Path=" + WorkingDirectory, "Icon=" + IconLocation
                });
            }
        }
    }
}
