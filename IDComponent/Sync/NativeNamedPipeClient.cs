/*
 * Sends one text line over an outbound named pipe on the local machine, to the sync engine's pipe
 * unless another name is given.
 */
namespace CSNamedPipeClient
{
    /// <summary>Sends one message a line to a pipe: the sync engine's, unless another is named.</summary>
    public class NativeNamedPipeClient
    {
        public const string EnginePipeName = "id_sync_engine", TrayPipeName = "id_sync_tray";
        private readonly string pipeName;

        public NativeNamedPipeClient(string pipeName = EnginePipeName)
        {
            this.pipeName = pipeName;
        }

        public void SendMessage(string message)
        {
            using (var client = new System.IO.Pipes.NamedPipeClientStream(".", pipeName, System.IO.Pipes.PipeDirection.Out))
            {
                // Waits up to one second for the pipe's server; if none is listening, the
                // TimeoutException reaches the caller.
                client.Connect(1000);
                // Disposing the writer flushes the line before the pipe closes.
                using (var writer = new System.IO.StreamWriter(client))
                    writer.WriteLine(message);
            }
        }
    }
}
