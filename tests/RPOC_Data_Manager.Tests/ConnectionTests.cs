using System;
using System.Diagnostics;
using System.IO.Ports;
using System.IO.Protocol;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Lanrino.RPOC.Interface8500;
using RPOC_Data_Manager.Utilities;
using RtuStub;
using Xunit;

// The tests share the ApplicationState singleton, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RPOC_Data_Manager.Tests
{
    public class ConnectionTests
    {
        // One request to the stand-in the way RequestTransmit.DoSend sends it over TCP.
        private static string[] Send(string request)
        {
            ApplicationState state = ApplicationState.GetInstance();
            // RXTimeout bounds both the connect here and each receive below, as ApplicationState
            // documents.
            using (TcpClient radio = new TcpClientWithTimeout(state.RTUAddress, state.TCP_Port, state.RXTimeout).Connect())
            {
                radio.ReceiveTimeout = state.RXTimeout;
                // Clone gives the caller its own copy of the result array; index 0 holds the reply
                // frame and index 1 the error text that the asserts read.
                return (string[])new P8500Message(state.Protocol_Type, state.UnitAddress).Transact(radio, request).Clone();
            }
        }

        [Fact]
        public void WrittenParametersReadBackAndAnUnknownOneIsABadParameterId()
        {
            // Port 0 lets the system choose a free port, which rtu.Port reports back.
            using (RtuServer rtu = new RtuServer(0))
            {
                rtu.Start();
                ApplicationState state = ApplicationState.GetInstance();
                state.RTUAddress = "127.0.0.1";
                state.TCP_Port = rtu.Port;
                RequestTransmit transmit = new RequestTransmit();

                string[] written = Send("0C014002A|0150FFFF");
                Assert.Null(transmit.validateResponse(written));

                string[] read = Send("08014015");
                Assert.Null(transmit.validateResponse(read));
                int start = RequestTransmit.resultDataStartIndx;
                // The parameter values lie between the result data start and the trailing CRC.
                string data = read[0].Substring(start, read[0].Length - start - RequestTransmit.CRCLength);
                Assert.Equal(new[] { "002A", "0FFFF" }, RequestTransmit.convertResponseToParameterValues(data));

                string[] unknown = Send("08016");
                Assert.Equal("Bad parameter Id", unknown[1]);
                Assert.NotNull(transmit.validateResponse(unknown));
            }
        }

        [Fact]
        public void ConnectToALoopbackPortWhereNothingListensFailsWithinItsTimeout()
        {
            // Binding port 0 and stopping at once gives a loopback port that was just free and now
            // has no listener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Stopwatch watch = Stopwatch.StartNew();
            Assert.ThrowsAny<Exception>(() => new TcpClientWithTimeout("127.0.0.1", port, 2000).Connect());
            // The 3000 ms bound checks that the failure arrives near the 2000 ms timeout and not
            // later.
            Assert.True(watch.ElapsedMilliseconds < 3000);
        }

        [Fact]
        public void SavedUserSettingsLoadBackIntoApplicationState()
        {
            ApplicationState state = ApplicationState.GetInstance();
            state.PortType = false;
            state.RTUAddress = "127.0.0.1";
            state.Serial_Port = "COM7";
            state.UnitAddress = "01A";
            state.AutoDetectAddr = false;
            UserSettings saved = new UserSettings();
            foreach (string name in new[] { "A", "B", "C" })
                saved.RecentDocuments.Add(new RecentFile() { Filename = name, Filepath = name + ".xml" });
            saved.Save();

            // With the settings reset to other values, the asserts below pass only if Load
            // restores the saved ones.
            state.PortType = true;
            state.RTUAddress = "0.0.0.0";
            state.Serial_Port = "COM1";
            state.UnitAddress = "FFE";
            state.AutoDetectAddr = true;
            UserSettings loaded = UserSettings.Load();

            // Documents added as A, B, C load back newest first, and the entry at index 2, A,
            // carries KeyTip 2.
            Assert.Equal(new[] { "C", "B", "A" }, loaded.RecentDocuments.Select(file => file.Filename));
            Assert.Equal("2", loaded.RecentDocuments[2].KeyTip);
            Assert.False(state.PortType);
            Assert.Equal("127.0.0.1", state.RTUAddress);
            Assert.Equal("COM7", state.Serial_Port);
            Assert.Equal("01A", state.UnitAddress);
            Assert.False(state.AutoDetectAddr);
        }
    }
}
