/*
 * Tests the 8500/8550 protocol layer: framing and unframing messages with a check value, parsing a
 * slave reply into result items and a status text, naming commands, and parsing Command 10 request
 * strings. Replies are built by framing a message as a slave and passing the result through
 * `Wire`, so no device is needed.
 */
using System.IO.Protocol;
using System.Text;
using Lanrino.RPOC.Interface8500;
using Xunit;

namespace RPOC_Data_Manager.Tests
{
    public class ProtocolTests
    {
        // A frame as sent on the wire, without its end byte, as UnFrame and ParseResponse take it.
        private static string Wire(byte[] frame)
        {
            // Drops only the last byte, the frame end, and reads the rest as ASCII text.
            return Encoding.ASCII.GetString(frame, 0, frame.Length - 1);
        }

        [Theory]
        [InlineData(ProtocolType.ProtocolType8500)]
        [InlineData(ProtocolType.ProtocolType8550)]
        public void FrameThenUnFrameGivesMessageBackAndAlteredCheckIsAMismatch(ProtocolType type)
        {
            Protocol85xx protocol = Protocol85xx.Create(type);
            byte[] frame = protocol.Frame("08|0014|0015", DeviceType.Master, "01A");

            Assert.Equal(protocol.FrameStartMaster, frame[0]);
            Assert.Equal(protocol.FrameEnd, frame[frame.Length - 1]);
            string[] unFramed = protocol.UnFrame(Wire(frame), DeviceType.Master);
            // Index 0 of the unframed result holds the status, index 3 the message and index 4 the
            // third argument given to `Frame`.
            Assert.Equal("OK", unFramed[0]);
            Assert.Equal("08|0014|0015", unFramed[3]);
            Assert.Equal("01A", unFramed[4]);

            string wire = Wire(frame);
            char last = wire[wire.Length - 1];
            // Swapping the last character between '0' and '1' always changes it, so the check
            // value can no longer match.
            string altered = wire.Substring(0, wire.Length - 1) + (last == '0' ? '1' : '0');
            Assert.StartsWith("CheckCRC Mismatch", protocol.UnFrame(altered, DeviceType.Master)[0]);
        }

        [Fact]
        public void ParseResponseKeepsTheFailingCodesStatusText()
        {
            Protocol85xx protocol = new Protocol8500();
            string reply = Wire(protocol.Frame("01|0014|00FF~F0", DeviceType.Slave, "01A"));
            P8500Message message = new P8500Message(ProtocolType.ProtocolType8500, "01A");
            int successes = 0;

            // The reply is split on '~' into item groups, and each group is split on '|'. The
            // trailing "F0" is the status code, and its text is returned at index 1.
            string[] response = message.ParseResponse(reply, ref successes);

            Assert.Equal("Bad parameter Id", response[1]);
            Assert.Equal(1, successes);
            Assert.Equal(new[] { "01", "0014", "00FF" }, message.ResultItems[0]);
            Assert.Equal(new[] { "F0" }, message.ResultItems[1]);

            reply = Wire(protocol.Frame("01|0014|00FF~", DeviceType.Slave, "01A"));
            // An empty code after '~' gives the fallback status text.
            Assert.Equal("Unknown status code", message.ParseResponse(reply, ref successes)[1]);
        }

        [Fact]
        public void CommandOfAnUnlistedFunctionIsCustomWithItsCode()
        {
            P8500Command command = new P8500Command(System.IO.Protocol.Protocol85xx.CmdFunction.GetEventDirectory, "000");
            Assert.Equal(System.IO.Protocol.Protocol85xx.CmdFunction.Custom, command.Function);
            // `GetEventDirectory` is not one of the functions this command type lists, so the
            // function becomes Custom. The text is the function's code followed by the data "000".
            Assert.Equal("18000", command.ToString());
        }

        [Fact]
        public void Command10RequestStringRoundTripsAndMalformedFallsBackToLiveCard()
        {
            Assert.Equal("EF3S201BO005064", new P8500Command10Data("EF3S201BO005064").RequestData);
            Assert.Equal("EF3S201BO005", new P8500Command10Data("EF3S201BO005").RequestData);
            Assert.Equal("EF3V01BO005064", new P8500Command10Data("EF3V01BO005064").RequestData);

            // The first character is not a known request form, so parsing falls back to a LiveCard
            // request with its default request string.
            P8500Command10Data fallback = new P8500Command10Data("XF3S201BO005");
            Assert.Equal(P8500Command10Data.RequestType.LiveCard, fallback.Request_Type);
            Assert.Equal("PF3F201BN000", fallback.RequestData);
        }
    }
}
