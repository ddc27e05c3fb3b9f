// Stand-in replacement for the Modbus library (ModbusLib, ModbusLib.Protocols) that the OBDAFEN
// controls use, written from their calls: the RTU and TCP framing of a PDU.
using System;

namespace ModbusLib.Protocols
{
    /// <summary>Puts a PDU (function code and data) into a frame and takes it out again.</summary>
    public abstract class ModbusCodec
    {
        /// <summary>The frame for a PDU to or from the unit at address.</summary>
        internal abstract byte[] Wrap(byte address, int transactionId, byte[] pdu);

        /// <summary>
        /// The length of the frame that starts the buffer: 0 while more bytes are needed to tell,
        /// -1 when the frame does not tell it (an unknown function code).
        /// </summary>
        internal abstract int FrameLength(byte[] buffer, int count, bool request);

        /// <summary>
        /// The PDU of a frame, or null when the frame is unsound. transactionId is -1 when the
        /// framing has none, and then the address tells whose answer it is.
        /// </summary>
        internal abstract byte[] Unwrap(byte[] frame, out byte address, out int transactionId);
    }

    /// <summary>RTU: slave address, PDU, CRC-16 (polynomial 0xA001) low byte first.</summary>
    public class ModbusRtuCodec : ModbusCodec
    {
        internal override byte[] Wrap(byte address, int transactionId, byte[] pdu)
        {
            byte[] frame = new byte[pdu.Length + 3];
            frame[0] = address;
            pdu.CopyTo(frame, 1);
            ushort crc = Crc16(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        internal override int FrameLength(byte[] buffer, int count, bool request)
        {
            if (count < 2)
                return 0;
            byte function = buffer[1];
            if (request)
            {
                if (function >= 1 && function <= 6)
                    return 8;
                if (function == 15 || function == 16)
                    return count < 7 ? 0 : 9 + buffer[6];
                return -1;
            }
            if ((function & 0x80) != 0)
                return 5;
            if (function >= 1 && function <= 4)
                return count < 3 ? 0 : 5 + buffer[2];
            if (function == 5 || function == 6 || function == 15 || function == 16)
                return 8;
            return -1;
        }

        internal override byte[] Unwrap(byte[] frame, out byte address, out int transactionId)
        {
            address = frame.Length > 0 ? frame[0] : (byte)0;
            transactionId = -1;
            if (frame.Length < 4)
                return null;
            ushort crc = Crc16(frame, frame.Length - 2);
            if (frame[frame.Length - 2] != (byte)crc || frame[frame.Length - 1] != (byte)(crc >> 8))
                return null;
            byte[] pdu = new byte[frame.Length - 3];
            Array.Copy(frame, 1, pdu, 0, pdu.Length);
            return pdu;
        }

        private static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }

    /// <summary>TCP: MBAP header (transaction id, protocol 0, length, unit id), then the PDU.</summary>
    public class ModbusTcpCodec : ModbusCodec
    {
        private const int HeaderLength = 7;

        internal override byte[] Wrap(byte address, int transactionId, byte[] pdu)
        {
            byte[] frame = new byte[HeaderLength + pdu.Length];
            frame[0] = (byte)(transactionId >> 8);
            frame[1] = (byte)transactionId;
            frame[4] = (byte)((pdu.Length + 1) >> 8);
            frame[5] = (byte)(pdu.Length + 1);
            frame[6] = address;
            pdu.CopyTo(frame, HeaderLength);
            return frame;
        }

        internal override int FrameLength(byte[] buffer, int count, bool request)
        {
            if (count < 6)
                return 0;
            int length = (buffer[4] << 8) | buffer[5];
            return length < 2 ? -1 : 6 + length;
        }

        internal override byte[] Unwrap(byte[] frame, out byte address, out int transactionId)
        {
            address = frame.Length > 6 ? frame[6] : (byte)0;
            transactionId = frame.Length > 1 ? (frame[0] << 8) | frame[1] : 0;
            bool protocolZero = frame.Length > 3 && frame[2] == 0 && frame[3] == 0;
            if (frame.Length <= HeaderLength || !protocolZero || FrameLength(frame, frame.Length, false) != frame.Length)
                return null;
            byte[] pdu = new byte[frame.Length - HeaderLength];
            Array.Copy(frame, HeaderLength, pdu, 0, pdu.Length);
            return pdu;
        }
    }
}
