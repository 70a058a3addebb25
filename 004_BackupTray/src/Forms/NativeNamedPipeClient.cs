namespace CSNamedPipeClient
{
    /// <summary>Sends one message a line to the sync engine's pipe.</summary>
    public class NativeNamedPipeClient
    {
        public const string EnginePipeName = "id_sync_engine", TrayPipeName = "id_sync_tray";

        public void SendMessage(string message)
        {
            using (var client = new System.IO.Pipes.NamedPipeClientStream(".", EnginePipeName, System.IO.Pipes.PipeDirection.Out))
            {
                client.Connect(1000);
                using (var writer = new System.IO.StreamWriter(client))
                    writer.WriteLine(message);
            }
        }
    }
}
