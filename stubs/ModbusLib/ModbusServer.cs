// Stand-in replacement for the Modbus library (ModbusLib, ModbusLib.Protocols) that the OBDAFEN
// controls use, written from their calls: the slave side.
using System;

namespace ModbusLib.Protocols
{
    /// <summary>
    /// A Modbus slave at Address: decodes the requests a listener reads, lets the listener's
    /// ServeCommand handler fill or apply them, and answers.
    /// </summary>
    public class ModbusServer
    {
        private const byte IllegalFunction = 1;
        private const byte IllegalDataValue = 3;
        private const byte DeviceFailure = 4;

        public ModbusServer(ModbusCodec codec)
        {
            Codec = codec ?? throw new ArgumentNullException(nameof(codec));
        }

        /// <summary>The slave address; requests to other addresses are ignored.</summary>
        public byte Address { get; set; }

        public event ModbusCommand.OutgoingData OutgoingData;

        public event ModbusCommand.IncommingData IncommingData;

        internal ModbusCodec Codec { get; }

        /// <summary>Answers one request frame; frames that are unsound or for another slave get none.</summary>
        internal void Serve(CommChannel channel, byte[] frame, Action<ModbusCommand> handle)
        {
            IncommingData?.Invoke(frame, frame.Length, channel.Endpoint);
            byte[] request = Codec.Unwrap(frame, out byte address, out int transactionId);
            if (request == null || request.Length == 0 || address != Address)
                return;

            ModbusCommand command = DecodeRequest(request);
            byte[] answer;
            if (command == null)
            {
                answer = ExceptionPdu(request[0], IllegalDataValue);
            }
            else
            {
                command.TransId = Math.Max(0, transactionId);
                try
                {
                    handle(command);
                }
                catch (Exception)
                {
                    command.ExceptionCode = DeviceFailure;
                }
                answer = EncodeAnswer(command, request);
            }

            byte[] reply = Codec.Wrap(Address, transactionId, answer);
            channel.Write(reply);
            OutgoingData?.Invoke(reply, reply.Length, channel.Endpoint);
        }

        /// <summary>The command of a request PDU, or null when a known function's PDU is malformed.</summary>
        private static ModbusCommand DecodeRequest(byte[] pdu)
        {
            ModbusCommand command = new ModbusCommand(pdu[0]);
            bool known = (command.FunctionCode >= 1 && command.FunctionCode <= 6) || command.FunctionCode == 15 || command.FunctionCode == 16;
            if (!known)
                return command;
            if (pdu.Length < 5)
                return null;
            ushort[] offsetAndCount = ModbusCommand.UnpackWords(pdu, 1, 2);
            command.Offset = offsetAndCount[0];
            command.Count = offsetAndCount[1];
            switch (command.FunctionCode)
            {
                case 1:
                case 2:
                    // The slave packs the bits into Data without allocating it.
                    command.Data = new ushort[(command.Count + 15) / 16];
                    break;
                case 3:
                case 4:
                    command.Data = new ushort[command.Count];
                    break;
                case 5:
                case 6:
                    // FC 5 keeps the wire value (0xFF00 or 0), as the slave checks for it.
                    command.Data = new[] { (ushort)command.Count };
                    command.Count = 1;
                    break;
                case 15:
                case 16:
                    int byteCount = command.FunctionCode == 15 ? (command.Count + 7) / 8 : command.Count * 2;
                    if (pdu.Length < 6 || pdu[5] != byteCount || pdu.Length != 6 + byteCount)
                        return null;
                    command.Data = command.FunctionCode == 15
                        ? ModbusCommand.UnpackBits(pdu, 6, command.Count)
                        : ModbusCommand.UnpackWords(pdu, 6, command.Count);
                    break;
            }
            return command;
        }

        private static byte[] EncodeAnswer(ModbusCommand command, byte[] request)
        {
            byte function = command.FunctionCode;
            if (command.ExceptionCode != 0)
                return ExceptionPdu(function, command.ExceptionCode);
            switch (function)
            {
                case 1:
                case 2:
                    return DataPdu(function, ModbusCommand.PackBits(command.Data, command.Count));
                case 3:
                case 4:
                    return DataPdu(function, ModbusCommand.PackWords(command.Data, command.Count));
                case 5:
                case 6:
                case 15:
                case 16:
                    // A write is answered by the echo of its offset and its value or count.
                    byte[] echo = new byte[5];
                    Array.Copy(request, echo, 5);
                    return echo;
                default:
                    return ExceptionPdu(function, IllegalFunction);
            }
        }

        private static byte[] DataPdu(byte function, byte[] values)
        {
            byte[] pdu = new byte[2 + values.Length];
            pdu[0] = function;
            pdu[1] = (byte)values.Length;
            values.CopyTo(pdu, 2);
            return pdu;
        }

        private static byte[] ExceptionPdu(byte function, byte exceptionCode)
        {
            return new[] { (byte)(function | 0x80), exceptionCode };
        }
    }
}
