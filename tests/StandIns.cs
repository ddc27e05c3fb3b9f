using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OBDAFEN.Modbus.Tests
{
    /// <summary>
    /// Starts the stand-ins from stubs/ for the tests and stops them after: the serial cable
    /// (/dev/ttyUSB90 for the slave, /dev/ttyUSB91 for the master) and the Modbus TCP device on
    /// 127.0.0.1. The cable must exist before a control is made, since the controls list the
    /// ports when they are created.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        public const string SlavePort = "/dev/ttyUSB90";
        public const string MasterPort = "/dev/ttyUSB91";

        public static readonly string Root = FindRoot();
        public readonly int DevicePort;

        private readonly Process cable;
        private readonly Process device;

        public StandIns()
        {
            cable = Start("bash", Path.Combine(Root, "stubs/serial/cable.sh"));
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            DevicePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            device = Start("/usr/bin/python3", Path.Combine(Root, "stubs/tcp-device/device.py") + " " + DevicePort);
            Ui.WaitFor(() => File.Exists(MasterPort) && DeviceAnswers(), 15000);
        }

        private bool DeviceAnswers()
        {
            try
            {
                using (TcpClient client = new TcpClient("127.0.0.1", DevicePort))
                    return true;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
                return false;
            }
        }

        private static Process Start(string file, string arguments)
        {
            return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false });
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public void Dispose()
        {
            foreach (Process p in new[] { cable, device })
            {
                if (!p.HasExited)
                    p.Kill();
                p.WaitForExit(3000);
            }
        }
    }

    [CollectionDefinition("stand-ins")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }
}
