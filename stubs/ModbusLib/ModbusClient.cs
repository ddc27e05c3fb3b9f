// Stand-in replacement for the Modbus library (ModbusLib, ModbusLib.Protocols) that the OBDAFEN
// controls use, written from their calls: the master side.
using System;
using System.IO;
using System.Net.Sockets;

namespace ModbusLib.Protocols
{
    /// <summary>A Modbus master: sends a command to the slave at Address and reads its answer.</summary>
    public class ModbusClient
    {
        private const int MaxFrameLength = 260;

        private readonly ModbusCodec codec;

        public ModbusClient(ModbusCodec codec)
        {
            this.codec = codec ?? throw new ArgumentNullException(nameof(codec));
        }

        /// <summary>The slave address (RTU) or unit id (TCP).</summary>
        public byte Address { get; set; }

        public event ModbusCommand.OutgoingData OutgoingData;

        public event ModbusCommand.IncommingData IncommingData;

        /// <summary>
        /// Runs one request (FC 1-6, 15, 16). Status 3 means acknowledged, and a read's values
        /// are then in command.Data; any other Status is a failure (see CommResponse).
        /// </summary>
        public CommResponse ExecuteGeneric(ICommClient client, ModbusCommand command)
        {
            CommChannel channel = client as CommChannel
                ?? throw new ArgumentException("Use SerialPort.GetClient or SocketExtensions.GetClient.", nameof(client));
            command.ExceptionCode = 0;
            byte[] request = EncodeRequest(command);
            byte[] frame = codec.Wrap(Address, command.TransId, request);
            // The callers poll on one thread and write on another: one request at a time.
            lock (channel)
            try
            {
                channel.DiscardInput();
                channel.Write(frame);
                OutgoingData?.Invoke(frame, frame.Length, channel.Endpoint);
                byte[] answer = ReadAnswer(channel);
                if (answer == null)
                    return new CommResponse(CommResponse.Timeout);
                IncommingData?.Invoke(answer, answer.Length, channel.Endpoint);
                return new CommResponse(DecodeAnswer(command, request, answer));
            }
            catch (Exception exception) when (exception is IOException || exception is SocketException
                || exception is InvalidOperationException || exception is TimeoutException)
            {
                return new CommResponse(CommResponse.CommError);
            }
        }

        private static byte[] EncodeRequest(ModbusCommand command)
        {
            byte function = command.FunctionCode;
            switch (function)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    return Pdu(function, command.Offset, command.Count);
                case 5:
                    // Callers pass 0xFF00 or a plain bit; the wire takes 0xFF00 for on, 0 for off.
                    return Pdu(function, command.Offset, command.Data[0] != 0 ? 0xFF00 : 0);
                case 6:
                    return Pdu(function, command.Offset, command.Data[0]);
                case 15:
                    return Pdu(function, command.Offset, command.Count, ModbusCommand.PackBits(command.Data, command.Count));
                case 16:
                    return Pdu(function, command.Offset, command.Count, ModbusCommand.PackWords(command.Data, command.Count));
                default:
                    throw new NotSupportedException("Function code " + function + " is not supported.");
            }
        }

        /// <summary>function, two big-endian words, then (for FC 15, 16) a byte count and the bytes.</summary>
        private static byte[] Pdu(byte function, int first, int second, byte[] values = null)
        {
            byte[] pdu = new byte[values == null ? 5 : 6 + values.Length];
            pdu[0] = function;
            ModbusCommand.PackWords(new[] { (ushort)first, (ushort)second }, 2).CopyTo(pdu, 1);
            if (values != null)
            {
                pdu[5] = (byte)values.Length;
                values.CopyTo(pdu, 6);
            }
            return pdu;
        }

        /// <summary>The whole answer frame, or null when it did not come within the timeout.</summary>
        private byte[] ReadAnswer(CommChannel channel)
        {
            byte[] buffer = new byte[MaxFrameLength];
            int count = 0;
            int expected = 0;
            while (expected == 0 || count < expected)
            {
                // Until the length is known, bytes are read one at a time so none of a later
                // frame is taken.
                int wanted = expected == 0 ? 1 : expected - count;
                int read = channel.Read(buffer, count, wanted, channel.ResponseTimeout);
                if (read == 0)
                    return null;
                count += read;
                if (expected == 0)
                    expected = codec.FrameLength(buffer, count, false);
                if (expected < 0 || expected > buffer.Length)
                    break;
            }
            byte[] answer = new byte[count];
            Array.Copy(buffer, answer, count);
            return answer;
        }

        private int DecodeAnswer(ModbusCommand command, byte[] request, byte[] frame)
        {
            byte[] pdu = codec.Unwrap(frame, out byte address, out int transactionId);
            bool answersRequest = transactionId < 0 ? address == Address : transactionId == (command.TransId & 0xFFFF);
            if (pdu == null || pdu.Length < 2 || !answersRequest)
                return CommResponse.BadFrame;

            byte function = command.FunctionCode;
            if (pdu[0] == (function | 0x80) && pdu.Length == 2)
            {
                command.ExceptionCode = pdu[1];
                return CommResponse.ExceptionReply;
            }
            if (pdu[0] != function)
                return CommResponse.BadFrame;

            switch (function)
            {
                case 1:
                case 2:
                    int bitBytes = (command.Count + 7) / 8;
                    if (pdu[1] != bitBytes || pdu.Length != 2 + bitBytes)
                        return CommResponse.BadFrame;
                    command.Data = ModbusCommand.UnpackBits(pdu, 2, command.Count);
                    // One bit comes back in the single-coil form the callers' Variable reads
                    // (0xFF00 on, 0 off), as FC 5 writes it.
                    if (command.Count == 1)
                        command.Data[0] = (pdu[2] & 1) != 0 ? (ushort)0xFF00 : (ushort)0;
                    return CommResponse.Ack;
                case 3:
                case 4:
                    if (pdu[1] != command.Count * 2 || pdu.Length != 2 + command.Count * 2)
                        return CommResponse.BadFrame;
                    command.Data = ModbusCommand.UnpackWords(pdu, 2, command.Count);
                    return CommResponse.Ack;
                default:
                    // A write is acknowledged by the echo of its offset and its value or count.
                    if (pdu.Length != 5)
                        return CommResponse.BadFrame;
                    for (int i = 1; i < 5; i++)
                    {
                        if (pdu[i] != request[i])
                            return CommResponse.BadFrame;
                    }
                    return CommResponse.Ack;
            }
        }
    }
}
