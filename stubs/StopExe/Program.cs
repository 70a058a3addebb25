// Stand-in for the product's stop program (an outside helper that ends the product's running
// processes): it records that it ran, with its arguments, in StopExe_ran.txt beside itself.
using System;
using System.IO;

namespace StopExe
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The service starts it by a path joined with '\', which Mono keeps in the location.
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
            File.AppendAllText(Path.Combine(folder, "StopExe_ran.txt"),
                DateTime.Now.ToString("s") + " " + string.Join(" ", args) + Environment.NewLine);
        }
    }
}
