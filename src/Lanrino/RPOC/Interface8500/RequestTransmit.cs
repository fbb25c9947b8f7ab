/*
 * Builds 8500-protocol request strings, sends them over a serial port or a TCP connection, logs
 * the traffic and judges the replies. Each command method puts a two-character hex function code
 * (e.g. "0C" for FC12) in front of its arguments and hands the result to SendCommand. SendCommand
 * shows a wait cursor while DoSend opens a fresh connection for the request, runs the shared
 * P8500Message transaction and closes the connection. Replies come back as an array holding the
 * raw response text and an error message. setProtocol must be called before any send, because
 * DoSend asks the protocol object for the check string it logs.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;
using RPOC_Data_Manager.Utilities;
using System.Windows;
using System.IO.Protocol;

namespace Lanrino.RPOC.Interface8500 {
    public class RequestTransmit {
        // Local Variables
        static private char verticalSlash = '|';
        /// <summary>
        /// Supplies the unit address, link type, port settings and timeouts that are read on every
        /// send.
        /// </summary>
        private ApplicationState applicationState = null;
        /// <summary>
        /// A single message object is reused for every transaction; DoSend overwrites its Address
        /// and ProtocolType before each Transact.
        /// </summary>
        private P8500Message m_msg = null;
        /// <summary>
        /// Stays null until setProtocol is called, and DoSend dereferences it on every send.
        /// </summary>
        private Protocol85xx m_Protocol = null;
        private TrafficSniffer sniffer = null;

        /// <summary>
        /// Created on the first GetInstance call; the constructor is public, so other instances
        /// with their own state can still exist.
        /// </summary>
        static RequestTransmit instance = null;

        // static variables
        public static RequestTransmit GetInstance() {
            if (instance == null) {
                instance = new RequestTransmit();
            }
            return instance;
        }

        /// <summary>
        /// Reply layout: 3 address characters, then 2 success-code characters, so result data
        /// starts at index 5; adding the 4 CRC characters gives the minimum reply length checked in
        /// validateResponse.
        /// </summary>
        public static int addressLength { get { return 3; } }         // number of characters in the address field
        public static int successCodeLength { get { return 2; } }     // number of characters for the success byte
        public static int resultDataStartIndx { get { return addressLength + successCodeLength; } } // character index of the start of the result for an FC04            
        public static int CRCLength { get { return 4; } } // number of characters that make up the CRC
        public static char VerticalSlash { get { return verticalSlash; } }

        // constructor
        public RequestTransmit() {
            applicationState = ApplicationState.GetInstance();
            m_msg = new P8500Message();
            sniffer = TrafficSniffer.GetInstance();
        }

        /// <summary>
        /// Set which protocol we are using
        /// </summary>
        /// <param name="proto"></param>
        public void setProtocol(System.IO.Protocol.ProtocolType proto) {
            m_Protocol = Protocol85xx.Create(proto);
        }

        /// <summary>
        /// 4095 (FFF) is the largest number that fits the three hex digits used for parameter
        /// numbers, so anything above it counts as extended.
        /// </summary>
        public bool isExtendedRead(int paramNum) {
            if (paramNum <= 4095) return false;
            else return true;
        }


        // Send commands
        /// <summary>
        /// FC08 Read an array of paramets.
        /// </summary>
        /// <param name="paramNums"></param>
        /// <returns></returns>
        public string[] FC08_Read(int[] paramNums) {
            string strCmd = "08";

            if (paramNums == null) return null;
            for (int i = 0; i < paramNums.Count(); i++) {
                // X3 gives three uppercase hex digits with zero padding: parameter 255 becomes
                // "0FF", and {1, 255} yields "080010FF". Numbers above 4095 produce more than
                // three digits.
                strCmd += paramNums[i].ToString("X3");
            }

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC08 Read an array of paramets.
        /// </summary>
        /// <param name="paramNums"></param>
        /// <returns></returns>
        public string[] FC08_Read(List<int> paramNums) {
            string strCmd = "08";

            if (paramNums.Count <= 0) return null;
            for (int i = 0; i < paramNums.Count(); i++) {
                strCmd += paramNums[i].ToString("X3");
            }

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC08 Read an array of paramets.
        /// </summary>
        /// <param name="paramNums"></param>
        /// <returns></returns>
        public string[] FC08_Read(string paramNums) {
            string strCmd = "08";

            // The string is appended unchanged, so the caller must already supply the joined
            // three-digit hex numbers.
            if (paramNums.Length <= 0) return null;
            strCmd += paramNums;

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC09 Read a block of parameters
        /// </summary>
        /// <param name="paramNum"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] FC09_Read(int paramNum, int count = 1) {
            string strCmd = "09";

            // A negative count returns null without sending, while zero is still sent. Parameter
            // 16 with count 4 produces "09010004".
            if (count < 0) return null;
            strCmd += paramNum.ToString("X3");
            strCmd += count.ToString("X3");

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC11 Clear alarms
        /// </summary>
        /// <returns></returns>
        public String[] FC11_ClearErr() {
            // 0B is hex for 11, the FC number; the other fixed codes follow the same rule (11 for
            // 17, 12 for 18).
            return SendCommand("0B");
        }

        /// <summary>
        /// FC17 Clear idle time
        /// </summary>
        /// <returns></returns>
        public String[] FC17_IdleTime() {
            return SendCommand("11");
        }

        /// <summary>
        /// FC18 Clear pump on time
        /// </summary>
        /// <returns></returns>
        public String[] FC18_PumpOn() {
            return SendCommand("12");
        }

        /// <summary>
        /// FC12 Write an array of parameters
        /// </summary>
        /// <param name="paramNums"></param>
        /// <param name="paramVals"></param>
        /// <returns></returns>
        public string[] FC12_Write(int[] paramNums, string[] paramVals) {
            string strCmd = "0C";

            if (paramNums == null || paramVals == null) return null;
            if (paramNums.Count() != paramVals.Count() || paramNums.Count() == 0) return null;
            // The loop ends at the break after the last pair, so '|' goes only between pairs:
            // numbers {1, 2} with values {"10", "20"} give "0C00110|00220". A number above 4095
            // abandons the whole write with null, even when earlier pairs were already appended.
            for (int i = 0; ; i++) {
                if (paramNums[i] > 4095) return null;
                strCmd += paramNums[i].ToString("X3");
                strCmd += paramVals[i];
                if ((i + 1) >= paramNums.Count()) break;
                strCmd += verticalSlash;
            }

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC12 Write an array of parameters
        /// </summary>
        /// <param name="paramNumVal"></param>
        /// <returns></returns>
        public String[] FC12_Write(string paramNumVal) {
            string strCmd = "0C";

            if (paramNumVal.Length <= 0) return null;
            strCmd += paramNumVal;

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC13 Write a block of parameters.
        /// </summary>
        /// <param name="paramNum"></param>
        /// <param name="paramVals"></param>
        /// <returns></returns>
        public string[] FC13_Write(int paramNum, string[] paramVals) {
            string strCmd = "0D";

            if (paramVals == null || paramVals.Count() == 0) return null;
            strCmd += paramNum.ToString("X3");
            // Only the starting number is sent, followed by the values joined by '|'. For example,
            // start 16 with {"5", "6"} gives "0D0105|6".
            for (int i = 0; ; i++) {
                strCmd += paramVals[i];
                if ((i + 1) >= paramVals.Count()) break;
                strCmd += verticalSlash;
            }

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC15 Load factory defaults.
        /// </summary>
        /// <param name="paramNum"></param>
        /// <returns></returns>
        public String[] FC15_Write(string paramNum) {
            string strCmd = "0F";

            if (paramNum.Length <= 0) return null;
            strCmd += paramNum;

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC40 Read a block of alarms.
        /// </summary>
        /// <param name="paramNums"></param>
        /// <returns></returns>
        public String[] FC40_Read(string paramNums) {
            string strCmd = "28";

            if (paramNums.Length <= 0) return null;
            strCmd += paramNums;

            return SendCommand(strCmd);
        }

        public String[] FC44_Write(string paramNumVal) {
            // 2C is hex for 44; the caller's text is appended unchanged after it.
            string strCmd = "2C";

            if (paramNumVal.Length <= 0) return null;
            strCmd += paramNumVal;

            return SendCommand(strCmd);
        }

        /// <summary>
        /// FC47 Acknowledge an alarm.
        /// </summary>
        /// <param name="paramNum"></param>
        /// <returns></returns>
        public String[] FC47_Write(string paramNum) {
            string strCmd = "2F";

            if (paramNum.Length <= 0) return null;
            strCmd += paramNum;

            return SendCommand(strCmd);
        }

        // display data
        private void ClearResult() {
        }

        /// <summary>
        /// Returns one entry of m_msg.ResultItems; isResultItemsEmpty reports true only when that
        /// collection is null.
        /// </summary>
        public string[] ResultItems(int index) {
            return m_msg.ResultItems[index];
        }

        public bool isResultItemsEmpty() {
            if (m_msg.ResultItems == null) {
                return true;
            }
            return false;
        }

        // send request and get response
        public string[] SendCommand(string req) {
            string[] response = null;

            // The using block puts back the previous override cursor even if DoSend throws.
            using (new WaitCursor()) {
                response = DoSend(applicationState.UnitAddress, req);
            }
            return response;
        }

        /// <summary>
        /// Works like the overload above, but sends to the given address instead of the unit
        /// address from the application state.
        /// </summary>
        public string[] SendCommand(string address, string req) {

            string[] response = null;

            using (new WaitCursor()) {
                response = DoSend(address, req);
            }
            return response;
        }

        private string[] DoSend(string address, string req) {
            string[] msg = null;

            // clear results display
            ClearResult();

            // The shared message is set up again on every call, so an address passed to
            // SendCommand applies only to this request.
            m_msg.Address = address;
            m_msg.ProtocolType = applicationState.Protocol_Type;

            // PortType true selects the serial link; otherwise TCP is used, but only if the port
            // lies in 1024–65535.
            if (applicationState.PortType) {
                SerialPort port = null;
                try {
                    port = GetSerialPort();
                    if (port != null) {
                        // A new port is opened and closed for each request, so no connection is
                        // kept between transactions.
                        msg = m_msg.Transact(port, req);
                        port.Close();
                        port.Dispose();
                    }
                } catch (Exception ex) {
                    if (port != null) port.Dispose();
                    // Any failure, including an open or timeout error, becomes {"", message}, the
                    // same shape validateResponse treats as an empty reply carrying error text.
                    msg = new string[2];
                    msg[0] = "";
                    msg[1] = ex.Message;
                }

            }

            else if (applicationState.TCP_Port >= 1024 && applicationState.TCP_Port <= 65535) {
                TcpClient radio = null;
                try {
                    // The connect uses RXTimeout as its timeout, and the same value then limits
                    // each receive.
                    radio = new TcpClientWithTimeout(applicationState.RTUAddress, applicationState.TCP_Port, applicationState.RXTimeout).Connect();
                    radio.ReceiveTimeout = applicationState.RXTimeout;

                    if (radio.Connected) {
                        msg = m_msg.Transact(radio, req);
                        if (radio.Connected)
                            radio.GetStream().Close();
                    }
                    if (radio != null) radio.Close();

                } catch (Exception ex) {
                    if (radio != null) radio.Close();
                    msg = new string[2];
                    msg[0] = "";
                    msg[1] = ex.Message;
                }

            } else {
                // An out-of-range port still goes through the logging below: it is logged as a
                // request and counted in both TxCount and ErrCount, although nothing was sent.
                msg = new string[] { "", "TCP port must be from 1024 to 65535" };
            }


            // Here the check string is used only for the log line and covers address plus request;
            // for unit address "001" and request "08001" it covers "00108001".
            string CRC = m_Protocol.GetCheckString(address + req);
            sniffer.TrafficLog(address + req + CRC, false);
            sniffer.TxCount++;


            // A non-empty raw reply is logged with true. Otherwise the error text is logged only
            // when CaptureErrors is on, but ErrCount is incremented in every such case.
            if (msg[0].Length > 0)
                sniffer.TrafficLog(msg[0], true);
            else {
                if (sniffer.CaptureErrors)
                    sniffer.TrafficLog(msg[1], true);
                sniffer.ErrCount++;
            }

            return msg;
        }

        private SerialPort GetSerialPort() {

            // Parity is fixed to None, and the other settings come from the application state. The
            // port is opened before it is returned, so the caller is responsible for closing and
            // disposing it.
            SerialPort serialPort = new SerialPort(applicationState.Serial_Port,
                                                   applicationState.BaudRate,
                                                   Parity.None,
                                                   applicationState.DataBits,
                                                   applicationState.Stop_Bits);
            serialPort.Encoding = Encoding.ASCII;
            // Lines end with a carriage return, and reads give up after RXTimeout.
            serialPort.NewLine = "\r";
            serialPort.ReadTimeout = applicationState.RXTimeout;
            serialPort.Open();
            return serialPort;
        }

        public static string[] convertResponseToParameterValues(string response) {
            // For example, "10|20|30" gives {"10", "20", "30"}, and a string without '|' gives a
            // single element.
            return response.Split(VerticalSlash);
        }

        /// <summary>
        /// Check the current response string to find errors or malformed messages
        /// </summary>
        /// <param name="response">String returned by the 8500 command.</param>
        /// <returns></returns>
        public DataManagerError validateResponse(string[] response) {
            // Expects element 0 to be the raw reply and element 1 the error text, as DoSend builds
            // them. A missing or empty reply is a popup error; a reply that is too short or
            // carries a failure code is a status-bar error.
            if (response != null) {
                if (response[0] != null && response[0] != "") {
                    if (response[0].Length >= resultDataStartIndx + CRCLength) { //Length of response is at least 9.
                        // Characters 3–4 hold the success code: "00101ABCD" has "01" there and
                        // passes, while any other code returns response[1] as the message.
                        if (response[0].Substring(addressLength, successCodeLength) == "01") {
                            return null; //no errors found.
                        } else {
                            return new DataManagerError(response[1], ErrorType.STATUSBAR);
                        }

                    } else {
                        // A short reply that comes with error text, such as a CRC or I/O message,
                        // reports that text; without it, the generic short-header code is used.
                        if (response[1] != null && response[1] != "") { // display CRC error or IO error
                            return new DataManagerError(response[1], ErrorType.STATUSBAR);
                        } else {
                            return new DataManagerError(Globals.errorCode.ERROR_8500_SHORT_HEADER, ErrorType.STATUSBAR);
                        }
                    }
                } else {
                    if (response[1] != null && response[1] != "") {
                        return new DataManagerError(Globals.errorCode.ERROR_8500_NO_RESPONSE, response[1], ErrorType.POPUP);
                    } else {
                        return new DataManagerError(Globals.errorCode.ERROR_8500_NO_RESPONSE, ErrorType.POPUP);
                    }
                }
            } else {
                return new DataManagerError(Globals.errorCode.ERROR_8500_NO_RESPONSE, ErrorType.POPUP);
            }
        }
    }
}
