// Stand-in replacement for the Modbus library (ModbusLib, ModbusLib.Protocols) that the OBDAFEN
// controls use, written from their calls: the listener that SerialPort.GetListener returns.
using System;
using System.Threading;
using ModbusLib.Protocols;

namespace ModbusLib
{
    /// <summary>
    /// Reads whole request frames from a serial port on a background thread and has the
    /// ModbusServer answer them. Frames carry no length prefix: the codec tells a frame's length
    /// from its function code, and a silence ends a frame whose length it cannot tell.
    /// </summary>
    internal class SerialListener : ICommServer
    {
        /// <summary>How long one read waits, so Abort is noticed within this many milliseconds.</summary>
        private const int PollInterval = 100;

        /// <summary>Silence, in milliseconds, that ends a frame.</summary>
        private const int FrameGap = 50;

        private const int MaxFrameLength = 260;

        private readonly CommChannel channel;
        private readonly ModbusServer server;
        private readonly object sync = new object();
        private volatile Thread thread;

        internal SerialListener(CommChannel channel, ModbusServer server)
        {
            this.channel = channel;
            this.server = server ?? throw new ArgumentNullException(nameof(server));
        }

        public event ServeCommandHandler ServeCommand;

        public void Start()
        {
            lock (sync)
            {
                if (thread != null)
                    return;
                thread = new Thread(Run) { IsBackground = true, Name = "Modbus listener" };
                thread.Start();
            }
        }

        public void Abort()
        {
            Thread running;
            lock (sync)
            {
                running = thread;
                thread = null;
            }
            if (running != null && running != Thread.CurrentThread)
                running.Join(PollInterval * 10);
        }

        /// <summary>A reader thread runs until Abort (or a new Start) replaces it.</summary>
        private bool IsRunning => thread == Thread.CurrentThread;

        private void Run()
        {
            byte[] buffer = new byte[MaxFrameLength];
            int count = 0;
            while (IsRunning)
            {
                try
                {
                    int read = channel.Read(buffer, count, buffer.Length - count, count == 0 ? PollInterval : FrameGap);
                    if (read == 0)
                    {
                        // Silence ends a frame: one of an unknown function is served now, so it
                        // gets its exception reply; an incomplete one is dropped.
                        if (count > 0 && server.Codec.FrameLength(buffer, count, true) < 0)
                            Serve(buffer, count);
                        count = 0;
                        continue;
                    }
                    count = ServeWholeFrames(buffer, count + read);
                }
                catch (Exception)
                {
                    // A closed port or an I/O error: drop what was read and go on until Abort.
                    count = 0;
                    if (IsRunning)
                        Thread.Sleep(PollInterval);
                }
            }
        }

        /// <summary>Serves each whole frame at the start of buffer and returns the bytes left.</summary>
        private int ServeWholeFrames(byte[] buffer, int count)
        {
            while (true)
            {
                int length = server.Codec.FrameLength(buffer, count, true);
                if (length > buffer.Length)
                    return 0;
                if (length <= 0 || count < length)
                    return count == buffer.Length ? 0 : count;
                Serve(buffer, length);
                count -= length;
                Array.Copy(buffer, length, buffer, 0, count);
            }
        }

        private void Serve(byte[] buffer, int length)
        {
            byte[] frame = new byte[length];
            Array.Copy(buffer, frame, length);
            server.Serve(channel, frame, command =>
                ServeCommand?.Invoke(this, new ServeCommandEventArgs(new ServerCommData(command))));
        }
    }
}
