/*
 * Implements the 8550 variant of Protocol85xx with a one-byte additive checksum written as two hex
 * digits. UnFrame checks the checksum and splits out the payload, plus a three-character address
 * for master frames.
 */
using System;

namespace System.IO.Protocol
{
    public class Protocol8550 : Protocol85xx
    {
        public override ProtocolType Type
        {
            get { return ProtocolType.ProtocolType8550; }
        }

        public override CheckType Check
        {
            get { return CheckType.CheckSUM; }
        }
        public override byte FrameStartMaster
        {
            get { return Protocol85xx.StartMaster8550; }
        }
        public override byte FrameStartSlave
        {
            get { return Protocol85xx.StartSlave8550; }
        }

        public override UInt16 GetCheckValue(string msg)
        {
            // 1 byte check sum
            byte value = 0;
            // The byte sum wraps modulo 256: "AB" gives 65 + 66 = 131, written as "83".
            foreach (char c in msg)
                value += (byte)c;

            return value;
        }

        public override UInt16 GetCheckValue(byte[] msg)
        {
            // 1 byte check sum
            byte value = 0;
            foreach (byte b in msg)
                value += b;

            return value;
        }

        public override string GetCheckString(string msg)
        {
            return string.Format("{0:X2}", GetCheckValue(msg)).Trim();
        }

         public override string[] UnFrame(string msg, DeviceType DevType)
        {
            string[] unFrame = new string[5];

            // msg must be non-empty here; its first character is compared with the start byte for
            // the given device type.
            if ((byte)msg[0] != FrameStart(DevType))
            {
                unFrame[0] = string.Format("Framing mismatch: Frame start={0}", (byte)msg[0]);
                return unFrame;
            }

            unFrame[1] = string.Format("{0:X2}", (byte)msg[0]);
            // The start byte and the last two characters, which hold the received checksum, are
            // left out of the sum. Any end byte must already be stripped.
            unFrame[2] = GetCheckString(msg.Substring(1, msg.Length - 3));
            // Master frames carry the 3-character address after the start byte. Slave frames start
            // the payload at index 1 and leave unFrame[4] null.
            if (DevType == DeviceType.Master)
            {
                unFrame[3] = msg.Substring(4, msg.Length - 6);
                unFrame[4] = msg.Substring(1, 3);
            }
            else
            {
                unFrame[3] = msg.Substring(1, msg.Length - 3);
            }
            string recvdCRC = msg.Substring(msg.Length - 2);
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
