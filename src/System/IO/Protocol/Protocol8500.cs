/*
 * Implements the CRC-checked 8500 variant of Protocol85xx. The check is a 16-bit CRC over the
 * message characters, written as four upper-case hex digits. UnFrame checks a received message and
 * splits it into a status, the start byte, the computed check, the payload and a three-character
 * address.
 */
using System;

namespace System.IO.Protocol
{
    public class Protocol8500 : Protocol85xx
    {
        public override ProtocolType Type
        {
            get { return ProtocolType.ProtocolType8500; }
        }

        public override CheckType Check
        {
            get { return CheckType.CheckCRC; }
        }

        public override byte FrameStartMaster
        {
            get { return Protocol85xx.StartMaster8500; }
        }
        public override byte FrameStartSlave
        {
            get {return Protocol85xx.StartSlave8500;}
        }

        /// <summary>
        /// Processes one byte bit by bit, starting from the lowest bit. When the low bits of data
        /// and crc differ, crc is shifted right and XORed with 0x8408; otherwise it is only
        /// shifted.
        /// </summary>
        private static UInt16 Crc8500(UInt16 crc, byte data)
        {
            const UInt16 pattern = 0x8408;

            for (int i = 0; i < 8; ++i)
            {
                crc = (((data ^ crc) & 0x01) != 0) ? (UInt16)((crc >> 1) ^ pattern) : (UInt16)(crc >> 1);
                data >>= 1;
            }

            return crc;
        }

        public override UInt16 GetCheckValue(string msg)
        {
            // CRC-16 CCITT with initial value FFFF (Hex) and NO BIT-reversal in data bytes.
            //
            UInt16 value = 0xffff;
            // Each char is cut to its low byte, which matches the byte cast Frame uses when
            // sending.
            foreach (char c in msg)
                value = Crc8500(value, (byte)c);

            return value;
        }

        public override UInt16 GetCheckValue(byte[] msg)
        {
            // CRC-16 CCITT with initial value FFFF (Hex) and NO BIT-reversal in data bytes.
            //
            UInt16 value = 0xffff;
            foreach (byte b in msg)
                value = Crc8500(value, b);

            return value;
        }

        public override string GetCheckString(string msg)
        {
            // {0:X4} pads to four upper-case digits, so 0x0A3F becomes "0A3F".
            return string.Format("{0:X4}", GetCheckValue(msg)).Trim();
        }

        public override string[] UnFrame(string msg, DeviceType DevType)
        {
            string[] unFrame = new string[5];

            // msg must be non-empty here, and at least 8 characters long for the Substring calls
            // below.
            if ((byte)msg[0] != FrameStart(DevType))
            {
                unFrame[0] = string.Format("Framing: mismatch - Frame start={0}", (byte)msg[0]);
                return unFrame;
            }
            unFrame[1] = string.Format("{0:X2}", (byte)msg[0]);
            // Expected layout: start byte, 3 address chars, payload, then 4 check chars as the
            // very last characters, so any end byte must already be stripped. For a 12-char
            // message, the check covers indexes 1 to 7 and the payload is indexes 4 to 7.
            unFrame[2] = this.GetCheckString(msg.Substring(1, msg.Length - 5));
            unFrame[3] = msg.Substring(4, msg.Length - 8);
            unFrame[4] = msg.Substring(1, 3);

            string recvdCRC = msg.Substring(msg.Length - 4);
            if (unFrame[2] != recvdCRC)
            {
                unFrame[0] = string.Format("CheckCRC Mismatch: Calc={0}, Recvd={1}", unFrame[2], recvdCRC);
            }
            else
            {
                unFrame[0] = "OK";
            }

            return unFrame;
        }
    }
}
