// Stand-in for the RTU (the 8500/8550 rod-pump controller), a device that is not here: a
// loopback TCP server that answers framed requests with the program's own Protocol85xx code.
// It holds a parameter table, a few events and the dyno cards of the event last asked for, and
// nothing else of the controller.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Protocol;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Lanrino.RPOC.ParameterDefinitions;
using Lanrino.RPOC.Parameters;
using RPOC_Data_Manager.Utilities;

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

        /// <summary>
        /// An event of the directory: its number, its reason (the event type in the top four
        /// bits), its time in seconds since 2000 and how many dyno cards it holds.
        /// </summary>
        private class Event
        {
            public int Number;
            public int Reason;
            public uint Seconds;
            public int Cards;
            public bool Downhole;
        }

        private readonly List<Event> Events = new List<Event>()
        {
            new Event() { Number = 1, Reason = 0x1001, Seconds = 0x31A2B3C0, Cards = 2, Downhole = true },
            new Event() { Number = 2, Reason = 0x2071, Seconds = 0x31A2C1D0, Cards = 3, Downhole = true },
            new Event() { Number = 3, Reason = 0x3802, Seconds = 0x31A2D000, Cards = 0, Downhole = false }
        };

        // The event whose cards the point requests read: the one the last card request named.
        private Event cardEvent;

        private const int pointsPerCard = 100;
        // Points in one reply, well inside the program's 2048-byte receive buffer.
        private const int pointsPerReply = 100;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>
        /// Port 0 takes any free port; Port tells which.
        /// </summary>
        public RtuServer(int port, System.IO.Protocol.ProtocolType type = System.IO.Protocol.ProtocolType.ProtocolType8500)
        {
            protocol = Protocol85xx.Create(type);
            listener = new TcpListener(IPAddress.Loopback, port);

            // Every parameter of the program's default definition, zero, and the motor status
            // (0x208) with its two low bits set: the pump runs.
            ParameterDefinitionSet definitions;
            using (FileStream stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Globals.PARAMDEFDEFAULT_DIRECTORY, Globals.defaultParamDefFile + ".xml")))
                definitions = (ParameterDefinitionSet)new XmlSerializer(typeof(ParameterDefinitionSet)).Deserialize(stream);
            definitions.linkDefiniton2Template();
            foreach (ParameterDefinition definition in definitions.Definitions)
                Parameters[definition.Number] = new Parameter() { m_paramDef = definition, Value = "0" }.ToRTU();
            Parameters[0x208] = "0003";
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
            {
                // A command whose fields cannot be read gets FD, improper data format.
                try
                {
                    replies.Add(Execute(command));
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                    replies.Add("FD");
                }
            }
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
                        // A number past three hex digits, one the table holds, is written on
                        // its own with four.
                        int wide;
                        if (data.IndexOf('|') < 0 && data.Length > 4 && int.TryParse(data.Substring(0, 4), System.Globalization.NumberStyles.HexNumber, null, out wide)
                            && wide > 0xFFF && Parameters.ContainsKey(wide))
                        {
                            Parameters[wide] = data.Substring(4);
                            return "01";
                        }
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
                    case "18":
                        return EventDirectory(data);
                    case "19":
                        return data.Length == 3 ? CardPoints(Convert.ToInt32(data, 16)) : CardHeaders(data);
                    default:
                        return "FF";
                }
            }
        }

        /// <summary>
        /// The events from a start index on, a record each: number (2), reason (4), seconds (8),
        /// card count (1) and downhole flag (1). The first request carries the event types and a
        /// limit and starts at 0; each later one carries only its start, in two hex digits.
        /// </summary>
        private string EventDirectory(string data)
        {
            int start = data.Length == 2 ? Convert.ToInt32(data, 16) : 0;
            List<string> records = new List<string>();
            for (int i = start; i < Events.Count; i++)
                records.Add(string.Format("{0:X2}{1:X4}{2:X8}{3}{4}", Events[i].Number, Events[i].Reason, Events[i].Seconds, Events[i].Cards, Events[i].Downhole ? 1 : 0));
            return "01" + string.Join("|", records);
        }

        /// <summary>
        /// A card request: type, location, event number (3), strokes (1) and limit (3). An event
        /// request names one of the events; any other type reads the current strokes. The reply
        /// is the event header, number (3), reason (4), seconds (8), card count (1) and load scale
        /// (1), then a header a card: points (2), original points (3), skip (1), load offset (4),
        /// fillage in tenths (3) and flags (4).
        /// </summary>
        private string CardHeaders(string data)
        {
            int number = Convert.ToInt32(data.Substring(2, 3), 16);
            int strokes = Convert.ToInt32(data.Substring(5, 1), 16);
            if (data[0] == 'E')
                cardEvent = Events.Find(e => e.Number == number && e.Cards > 0);
            else
                cardEvent = new Event() { Reason = 0, Seconds = (uint)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds, Cards = Math.Max(1, strokes), Downhole = true };
            if (cardEvent == null)
                return "FA";

            StringBuilder reply = new StringBuilder("01");
            reply.AppendFormat("{0:X3}{1:X4}{2:X8}{3:X1}{4:X1}", cardEvent.Number, cardEvent.Reason, cardEvent.Seconds, cardEvent.Cards, 1);
            for (int card = 0; card < cardEvent.Cards; card++)
                reply.AppendFormat("|{0:X2}{1:X3}{2:X1}{3:X4}{4:X3}{5:X4}", pointsPerCard, pointsPerCard * 4, 4, 0x100, 900 + 20 * card, cardEvent.Downhole ? 0x200 : 0);
            return reply.ToString();
        }

        /// <summary>
        /// The points of the cards from an index on: every card's surface points, then every
        /// card's downhole points, each a position in tenths (3) and a load (3). A stroke is
        /// worked out for each point: the position follows the crank, the load rises on the
        /// upstroke; downhole the rod stretch shortens the stroke and the load is the pump's.
        /// </summary>
        private string CardPoints(int index)
        {
            if (cardEvent == null)
                return "F9";
            int total = pointsPerCard * cardEvent.Cards * (cardEvent.Downhole ? 2 : 1);
            StringBuilder reply = new StringBuilder("01");
            for (int point = index; point < total && point < index + pointsPerReply; point++)
            {
                bool downhole = point >= pointsPerCard * cardEvent.Cards;
                int card = point / pointsPerCard % cardEvent.Cards;
                double angle = 2 * Math.PI * (point % pointsPerCard) / pointsPerCard;
                double position = 500 * (1 - Math.Cos(angle)) * (downhole ? 0.9 : 1);
                double load = (downhole ? 500 + 240 * Math.Sin(angle) : 1200 + 400 * Math.Sin(angle)) + 50 * card;
                reply.AppendFormat("{0:X3}{1:X3}", (int)position, (int)load);
            }
            return reply.ToString();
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
