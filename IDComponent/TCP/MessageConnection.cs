using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using IDComponent.AppResource;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace IDComponent.TCP
{
    /// <summary>
    /// One connection between the service and a program, and the wire format they share: each
    /// message is one line of UTF-8 JSON, an object holding "Class" (the message's class name in
    /// IDComponent.TCP) and the message's properties. A value held as object (AdvanceBackupResponse.Response)
    /// also carries its type, limited to this library's types, strings and lists of them.
    /// </summary>
    internal class MessageConnection
    {
        private const string ClassProperty = "Class";

        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            SerializationBinder = new LibraryTypesBinder(),
        });

        private readonly TcpClient client;
        private readonly StreamReader reader;
        private readonly StreamWriter writer;

        public MessageConnection(TcpClient client)
        {
            this.client = client;
            NetworkStream stream = client.GetStream();
            reader = new StreamReader(stream, new UTF8Encoding(false));
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
        }

        /// <summary>The profile of the program at the other end, as its messages name it.</summary>
        public string ProfileName { get; set; }

        /// <summary>The port of the service: the TCPPort resource value.</summary>
        public static int Port
        {
            get { return int.Parse(ResourceDictionary.Resources.GetResource("TCPPort")); }
        }

        /// <summary>Writes one message; false when the connection is gone.</summary>
        public bool Send(TCPMessage message)
        {
            JObject line = JObject.FromObject(message, serializer);
            line.AddFirst(new JProperty(ClassProperty, message.GetType().Name));
            try
            {
                lock (writer)
                {
                    writer.WriteLine(line.ToString(Formatting.None));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Waits for the next message; null when the connection ends. A line that holds no
        /// known message is traced and passed over.
        /// </summary>
        public TCPMessage Receive()
        {
            while (true)
            {
                string line;
                try
                {
                    line = reader.ReadLine();
                }
                catch (Exception)
                {
                    return null;
                }
                if (line == null)
                    return null;
                try
                {
                    JObject json = JObject.Parse(line);
                    Type type = typeof(TCPMessage).Assembly.GetType(typeof(TCPMessage).Namespace + "." + (string)json[ClassProperty]);
                    if (type != null && typeof(TCPMessage).IsAssignableFrom(type))
                        return (TCPMessage)json.ToObject(type, serializer);
                    TCPServer.WriteTrace("TCP: message of unknown class passed over: " + json[ClassProperty]);
                }
                catch (JsonException ex)
                {
                    TCPServer.WriteTrace("TCP: unreadable message passed over: " + ex.Message);
                }
            }
        }

        public void Close()
        {
            client.Close();
        }

        /// <summary>Resolves the carried type names to this library's types, strings and their lists only.</summary>
        private class LibraryTypesBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                Type item = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)
                    ? type.GetGenericArguments()[0] : type;
                if (item == typeof(string) || item.Assembly == typeof(TCPMessage).Assembly)
                    return type;
                throw new JsonSerializationException("A message can't carry the type " + typeName);
            }
        }
    }
}
