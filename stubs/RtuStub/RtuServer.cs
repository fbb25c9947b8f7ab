// Stand-in for the RTU (the 8500/8550 rod-pump controller), a device that is not here: a
// loopback TCP server that answers framed requests with the program's own Protocol85xx code.
// It holds a parameter table and nothing else of the controller.
using System;
using System.Collections.Generic;
using System.IO.Protocol;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RtuStub
{
    public class RtuServer : IDisposable
    {
        private readonly Protocol85xx protocol;
        private readonly TcpListener listener;

        /// <summary>
        /// Parameter number to its value as the RTU's hex text.
        /// </summary>
        public Dictionary<int, string> Parameters { get; } = new Dictionary<int, string>();

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>
        /// Port 0 takes any free port; Port tells which.
        /// </summary>
        public RtuServer(int port, System.IO.Protocol.ProtocolType type = System.IO.Protocol.ProtocolType.ProtocolType8500)
        {
            protocol = Protocol85xx.Create(type);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StringBuilder request = new StringBuilder();
                    int value;
                    while ((value = stream.ReadByte()) != -1)
                    {
                        if (value != protocol.FrameEnd)
                        {
                            request.Append((char)value);
                            continue;
                        }
                        byte[] reply = Answer(request.ToString());
                        request.Clear();
                        if (reply != null)
                            stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (System.IO.IOException) { }
            }
        }

        /// <summary>
        /// Unframes a master request and frames the slave reply: the address, then each command's
        /// reply, '~' between them. A frame that fails its check gets no answer.
        /// </summary>
        public byte[] Answer(string request)
        {
            if (request.Length < 8)
                return null;
            string[] unFramed = protocol.UnFrame(request, DeviceType.Master);
            if (unFramed[0] != "OK")
                return null;

            List<string> replies = new List<string>();
            foreach (string command in unFramed[3].Split('~'))
                replies.Add(Execute(command));
            return protocol.Frame(string.Join("~", replies), DeviceType.Slave, unFramed[4]);
        }

        private string Execute(string command)
        {
            string function = command.Length >= 2 ? command.Substring(0, 2) : "";
            string data = command.Length > 2 ? command.Substring(2) : "";
            lock (Parameters)
            {
                switch (function)
                {
                    case "08":
                        // A number past three hex digits is read on its own.
                        List<int> numbers = new List<int>();
                        int width = data.Length > 3 && data.Length % 3 != 0 ? data.Length : 3;
                        for (int i = 0; i + width <= data.Length; i += width)
                            numbers.Add(Convert.ToInt32(data.Substring(i, width), 16));
                        return Read(numbers);
                    case "09":
                        int first = Convert.ToInt32(data.Substring(0, 3), 16);
                        int count = Convert.ToInt32(data.Substring(3, 3), 16);
                        List<int> block = new List<int>();
                        for (int i = 0; i < count; i++)
                            block.Add(first + i);
                        return Read(block);
                    case "0C":
                        foreach (string field in data.Split('|'))
                            Parameters[Convert.ToInt32(field.Substring(0, 3), 16)] = field.Substring(3);
                        return "01";
                    case "0D":
                        int start = Convert.ToInt32(data.Substring(0, 3), 16);
                        string[] values = data.Substring(3).Split('|');
                        for (int i = 0; i < values.Length; i++)
                            Parameters[start + i] = values[i];
                        return "01";
                    case "0B":
                    case "0F":
                    case "11":
                    case "12":
                        return "01";
                    default:
                        return "FF";
                }
            }
        }

        private string Read(List<int> numbers)
        {
            List<string> values = new List<string>();
            foreach (int number in numbers)
            {
                string value;
                if (!Parameters.TryGetValue(number, out value))
                    return "F0";
                values.Add(value);
            }
            return "01" + string.Join("|", values);
        }
    }
}
