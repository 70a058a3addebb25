/*
 * Runs a throwaway sshd on loopback for a test, then tears it down. The constructor works in a
 * fixed order: it creates the Head folders under Home, picks a free port and recreates the system
 * user with the given password. Next it gives the home to that user, generates a host key and
 * writes a config that forces internal-sftp. Finally it starts sshd in the foreground and polls
 * until the port accepts connections. Dispose kills sshd and only then removes the user and the
 * folder. Because the user name is fixed, only one server can exist at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.PriroNia
{
    /// <summary>
    /// Debian's openssh-server on 127.0.0.1 at a free port, with its own config and host key in a
    /// temp folder, serving SFTP only, with password logins, to a user it makes for the test (whose
    /// home holds the "Head/" folders). Dispose stops it and removes the user and the folder. Runs as root.
    /// </summary>
    public sealed class SftpServer : IDisposable
    {
        /// <summary>
        /// The name is fixed, so construction first deletes any leftover user of the same name.
        /// </summary>
        public const string User = "prironiasftp";
        public readonly string Home;
        public readonly int Port;
        /// <summary>
        /// A unique folder per server, holding the home, key, config, pid and log. Field
        /// initializers run before the constructor body, so Home can be built from it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Process sshd;

        public SftpServer(string password)
        {
            Home = folder + "/home";
            foreach (string remote in new[] { "Files", "LogUploads/Inventory", "LogUploads/Installs/Manual" })
            {
                Directory.CreateDirectory(Home + "/Head/" + remote);
            }
            // Binding port 0 lets the OS choose a free port, which is read back and released
            // before sshd binds it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Clears any user left over; Run ignores the exit code, so this also passes when there
            // is no such user.
            Run("userdel", User);
            // -M creates no home because the folder already exists; the nologin shell fits the
            // ForceCommand internal-sftp in the config.
            Run("useradd", "-M -d " + Home + " -s /usr/sbin/nologin " + User);
            // chpasswd reads "user:password" from standard input, so the password goes in as input
            // rather than as an argument.
            Run("chpasswd", "", User + ":" + password);
            // The folders were created by the test process, so chown lets the SFTP user write
            // uploads into them.
            Run("chown", "-R " + User + " " + Home);
            Run("ssh-keygen", "-q -t ed25519 -N \"\" -f " + folder + "/host_key");
            Directory.CreateDirectory("/run/sshd");
            File.WriteAllText(folder + "/sshd_config", "Port " + Port + "\nListenAddress 127.0.0.1\nHostKey " + folder + "/host_key\nPidFile " + folder + "/sshd.pid\n"
                + "UsePAM no\nPasswordAuthentication yes\nPubkeyAuthentication no\nStrictModes no\nAllowUsers " + User + "\nSubsystem sftp internal-sftp\nForceCommand internal-sftp\n");
            // -D keeps sshd in the foreground so this Process is sshd itself and Kill stops it; -E
            // sends its log into the folder.
            sshd = Process.Start("/usr/sbin/sshd", "-D -f " + folder + "/sshd_config -E " + folder + "/sshd.log");
            // Polls up to 50 times at 100 ms, about five seconds; the constructor returns even if
            // no connection ever succeeds.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", Port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Standard input gets the input, or nothing, and is then closed so tools that read it
        /// cannot block. Standard error is drained before waiting for exit, and the exit code is
        /// never checked.
        /// </summary>
        private static void Run(string program, string arguments, string input = null)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true }))
            {
                process.StandardInput.Write(input ?? "");
                process.StandardInput.Close();
                process.StandardError.ReadToEnd();
                process.WaitForExit();
            }
        }

        public void Dispose()
        {
            // Waits for sshd to exit before deleting the user and folder it uses.
            sshd.Kill();
            sshd.WaitForExit();
            Run("userdel", User);
            Run("rm", "-rf " + folder);
        }
    }
}
