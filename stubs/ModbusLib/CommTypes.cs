// Stand-in replacement for the Modbus library (ModbusLib, ModbusLib.Protocols) that the OBDAFEN
// controls use, written from their calls: the communication types of namespace ModbusLib.
using System;

namespace ModbusLib
{
    /// <summary>
    /// A port or socket that a ModbusClient sends its requests through. Made by
    /// SerialPort.GetClient() or SocketExtensions.GetClient(Socket).
    /// </summary>
    public interface ICommClient
    {
    }

    /// <summary>
    /// A listener that reads requests from a port and answers them through a ModbusServer.
    /// Made by SerialPort.GetListener(ModbusServer).
    /// </summary>
    public interface ICommServer
    {
        /// <summary>Raised for each decoded request; e.Data.UserData is the ModbusCommand.</summary>
        event ServeCommandHandler ServeCommand;

        /// <summary>Starts reading requests on a background thread.</summary>
        void Start();

        /// <summary>Stops the background reader.</summary>
        void Abort();
    }

    public delegate void ServeCommandHandler(object sender, ServeCommandEventArgs e);

    public class ServeCommandEventArgs : EventArgs
    {
        internal ServeCommandEventArgs(ServerCommData data)
        {
            Data = data;
        }

        public ServerCommData Data { get; }
    }

    /// <summary>What a listener hands to ServeCommand: UserData is the decoded ModbusCommand.</summary>
    public class ServerCommData
    {
        internal ServerCommData(object userData)
        {
            UserData = userData;
        }

        public object UserData { get; }
    }

    /// <summary>The outcome of ModbusClient.ExecuteGeneric.</summary>
    public class CommResponse
    {
        internal const int Timeout = 1;         // no whole answer within the timeout
        internal const int BadFrame = 2;        // CRC, address, transaction id, function or length wrong
        internal const int Ack = 3;             // acknowledged; a read's values are in command.Data
        internal const int ExceptionReply = 4;  // exception answer; its code is in command.ExceptionCode
        internal const int CommError = 5;       // port closed, socket failed or another I/O error

        internal CommResponse(int status)
        {
            Status = status;
        }

        public int Status { get; }
    }
}
