// Stand-in replacement for the Modbus library (ModbusLib, ModbusLib.Protocols) that the OBDAFEN
// controls use, written from their calls: the serial port and socket transports and the
// GetClient/GetListener extension methods.
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using ModbusLib.Protocols;

namespace ModbusLib
{
    /// <summary>Byte transport under a client or a listener.</summary>
    internal abstract class CommChannel : ICommClient
    {
        /// <summary>Used when the port or socket has no finite timeout of its own.</summary>
        internal const int DefaultTimeout = 1000;

        /// <summary>What the data events report as ip: the port name or the remote end point.</summary>
        internal abstract string Endpoint { get; }

        /// <summary>How long to wait for the next bytes of an answer, in milliseconds.</summary>
        internal abstract int ResponseTimeout { get; }

        internal abstract void Write(byte[] frame);

        /// <summary>Reads up to count bytes; returns 0 when none came within timeout milliseconds.</summary>
        internal abstract int Read(byte[] buffer, int offset, int count, int timeout);

        internal abstract void DiscardInput();
    }

    internal class SerialChannel : CommChannel
    {
        private readonly SerialPort port;

        internal SerialChannel(SerialPort port)
        {
            this.port = port ?? throw new ArgumentNullException(nameof(port));
        }

        internal override string Endpoint => port.PortName;

        internal override int ResponseTimeout => port.ReadTimeout > 0 ? port.ReadTimeout : DefaultTimeout;

        internal override void Write(byte[] frame)
        {
            port.Write(frame, 0, frame.Length);
        }

        internal override int Read(byte[] buffer, int offset, int count, int timeout)
        {
            // The caller's ReadTimeout is put back, so the port keeps its own setting.
            int savedTimeout = port.ReadTimeout;
            port.ReadTimeout = Math.Max(1, timeout);
            try
            {
                return port.Read(buffer, offset, count);
            }
            catch (TimeoutException)
            {
                return 0;
            }
            finally
            {
                if (port.IsOpen)
                    port.ReadTimeout = savedTimeout;
            }
        }

        internal override void DiscardInput()
        {
            port.DiscardInBuffer();
        }
    }

    internal class SocketChannel : CommChannel
    {
        private readonly Socket socket;

        internal SocketChannel(Socket socket)
        {
            this.socket = socket ?? throw new ArgumentNullException(nameof(socket));
        }

        internal override string Endpoint => socket.RemoteEndPoint?.ToString() ?? string.Empty;

        internal override int ResponseTimeout => socket.ReceiveTimeout > 0 ? socket.ReceiveTimeout : DefaultTimeout;

        internal override void Write(byte[] frame)
        {
            socket.Send(frame, 0, frame.Length, SocketFlags.None);
        }

        internal override int Read(byte[] buffer, int offset, int count, int timeout)
        {
            if (!socket.Poll(Math.Max(1, timeout) * 1000, SelectMode.SelectRead))
                return 0;
            int read = socket.Receive(buffer, offset, count, SocketFlags.None);
            if (read == 0)
                throw new IOException("The remote end closed the connection.");
            return read;
        }

        internal override void DiscardInput()
        {
            byte[] scratch = new byte[256];
            while (socket.Available > 0)
                socket.Receive(scratch, 0, Math.Min(scratch.Length, socket.Available), SocketFlags.None);
        }
    }

    public static class SerialPortExtensions
    {
        public static ICommClient GetClient(this SerialPort port)
        {
            return new SerialChannel(port);
        }

        /// <summary>A listener that answers the requests on an open port through server.</summary>
        public static ICommServer GetListener(this SerialPort port, ModbusServer server)
        {
            return new SerialListener(new SerialChannel(port), server);
        }
    }

    public static class SocketExtensions
    {
        public static ICommClient GetClient(this Socket socket)
        {
            return new SocketChannel(socket);
        }
    }
}
