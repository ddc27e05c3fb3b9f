using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace OBDAFEN.Modbus.Tests
{
    /// <summary>
    /// The TCP master against the Modbus TCP device stand-in on 127.0.0.1.
    /// </summary>
    [Collection("stand-ins")]
    public class TcpTests : IDisposable
    {
        private readonly Form form;
        private readonly vmModbusTcpMaster master;

        /// <summary>
        /// DevicePort is the port the fixture's device listens on.
        /// </summary>
        public TcpTests(StandIns standIns)
        {
            master = new vmModbusTcpMaster { Name = "tcpMaster" };
            form = Ui.Host(master);
            master.IpAddr = "127.0.0.1";
            master.PortNum = standIns.DevicePort;
            master.CycleTime = 100;
        }

        public void Dispose()
        {
            master.Stop();
            form.Close();
            form.Dispose();
        }

        [Fact]
        public void StartPollsTheDeviceAndStopClosesTheSocket()
        {
            // trio covers holding registers 6, 7 and 8; flow covers 3 and 4.
            Ui.AddVariables(master, "1,3,flow,Holding Register,UInt16,ABCD,2", "1,0,ir,Input Register,Float,ABCD,1", "1,6,trio,Holding Register,UInt16,ABCD,3");
            // Not read yet: no value.
            Assert.Equal("", master.GetAsUInt32(1, "trio", true));
            // The list is locked because the event adds to it while the test thread reads it.
            List<string> changed = new List<string>();
            master.onDataChanged += (sender, e) => { lock (changed) changed.AddRange(e.ChangedVariables.Select(v => v.Name)); };
            Assert.True(master.Start(), master.ErrMsg);
            // A successful Start leaves the socket connected.
            Assert.True(master.IsConnected);
            // A cycle time below 20 ms is raised to 20, also once the box shows it.
            master.CycleTime = 5;
            Ui.Pump(100);
            Assert.Equal(20, master.CycleTime);
            // The TCP master's cycle-time box is txtCycleTime.
            Ui.Field<TextBox>(master, "txtCycleTime").Text = "-5";
            Assert.Equal(20, master.CycleTime);
            // A multi-word variable reads as its words joined by commas.
            Ui.WaitFor(() => master.Get(1, "flow") == "0,0" && master.Get(1, "ir") == "0");

            Assert.True(master.Set(1, "flow", "12,34", true), master.ErrMsg);
            Ui.WaitFor(() => master.Get(1, "flow") == "12,34");
            Assert.Equal(new ushort[] { 12, 34 }, master.GetAsUShorts(1, "flow"));
            // The first word is the high half: 12 << 16 | 34 = 786466.
            Assert.Equal((12 << 16 | 34).ToString(), master.GetAsUInt32(1, "flow", true));
            // Three words make one 32-bit value; the odd last word is left out.
            Assert.True(master.Set(1, "trio", "1,2,3", true), master.ErrMsg);
            Ui.WaitFor(() => master.Get(1, "trio") == "1,2,3");
            // From words 1, 2 and 3, only 1 and 2 form the value: 1 << 16 | 2 = 65538.
            Assert.Equal("65538", master.GetAsUInt32(1, "trio", true));
            lock (changed)
                Assert.Contains("flow", changed);

            master.Stop();
            Assert.False(master.IsConnected);
            // Stop leaves no socket behind, not just a closed one.
            Assert.Null(Ui.Field<Socket>(master, "_socket"));
        }

        [Fact]
        public void FloatsAndRefusedWrites()
        {
            Ui.AddVariables(master, "2,20,level,Holding Register,Float,ABCD,1", "2,0,ir,Input Register,UInt16,ABCD,1");
            // Before Start there is no connection, so the write is refused with a reason.
            Assert.False(master.Set(2, "level", "1.5", true));
            Assert.NotEqual("", master.ErrMsg);
            // In simulation there is no socket, and Set accepts the write.
            master.Simulate = true;
            // With Simulate set, Set accepts the write without a socket.
            Assert.True(master.Set(2, "level", "1.5", true), master.ErrMsg);
            master.Simulate = false;

            Assert.True(master.Start(), master.ErrMsg);
            Assert.True(master.Set(2, "level", "-12.25", true), master.ErrMsg);
            // -12.25 is exact in binary floating point, so == can compare the value read back.
            Ui.WaitFor(() => master.GetAsFloat(2, "level") == -12.25f);
            Assert.False(master.Set(2, "level", "x"));
            Assert.NotEqual("", master.ErrMsg);

            // Slave id 0, an unknown name and a read-only input register are each refused.
            Assert.False(master.Set(0, "level", "1"));
            Assert.False(master.Set(2, "nothing", "1"));
            Assert.False(master.Set(2, "ir", "1"));
            Assert.NotEqual("", master.ErrMsg);
        }

        [Fact]
        public void AWriteQueuedForAnotherSlaveLeavesThePollOnItsSlave()
        {
            // Each unit id of the device has its own registers: slave 1's x must not read slave 2's.
            Ui.AddVariables(master, "1,0,a,Input Register,UInt16,ABCD,1", "1,1,b,Input Register,UInt16,ABCD,1",
                "1,4,x,Holding Register,UInt16,ABCD,1", "2,4,w,Holding Register,UInt16,ABCD,1");
            Assert.True(master.Start(), master.ErrMsg);
            Ui.WaitFor(() => master.Get(1, "x") == "0");
            // The write goes to unit 2's register 4, which has the same address as slave 1's x.
            Assert.True(master.Set(2, "w", "5"));
            Ui.WaitFor(() => master.Get(2, "w") == "5");
            // For a full second, slave 1's x must not show the value written to unit 2.
            Ui.Never(() => master.Get(1, "x") == "5", 1000);
        }

        [Fact]
        public void RowClickSelectsAVariableWriteSendsItAndTheGridFloats()
        {
            Ui.AddVariables(master, "1,30,1001,Holding Register,UInt16,ABCD,1", "1,31,ir,Input Register,UInt16,ABCD,1");
            Assert.True(master.Start(), master.ErrMsg);
            TabControl tabs = Ui.Field<TabControl>(master, "tabControl");
            tabs.SelectedTab = master.tabPageTesting;
            // One header row plus two variable rows gives 3.
            Ui.WaitFor(() => master.srcgrid.RowsCount == 3);
            // The hex view converts the values, not the names.
            master.ShowContentsInHex = true;
            Ui.Pump(100);

            // The row order is not fixed, so the ir row is found; 3 − irRow is the other row.
            int irRow = master.srcgrid[1, 0].DisplayText == "ir" ? 1 : 2;
            Ui.ClickCell(master.srcgrid, irRow, 0);
            Assert.Equal("ir", master.m_strSelectedVariableName);
            Assert.Equal("31", master.m_strAddr);
            // The selected variable is read-only, so Write stays disabled.
            Assert.False(master.btnWrite.Enabled);
            Ui.ClickCell(master.srcgrid, 3 - irRow, 1);
            Assert.Equal("1001", master.m_strSelectedVariableName);
            Assert.True(master.btnWrite.Enabled);
            // 4660 is 0x1234 and is written to "1001" at address 30.
            Ui.Field<TextBox>(master, "txtWriteValue").Text = "4660";
            Ui.Click(master.btnWrite);
            Ui.WaitFor(() => master.Get(1, "1001") == "4660");

            // The float button in the test tools moves the grid into a window of its own;
            // closing the window puts it back.
            Panel tools = Ui.Field<Panel>(master, "pnlTestTools");
            Control host = master.srcgrid.Parent;
            // m_rcFloatButton is the float button's area inside the tools panel, and it must be
            // set.
            System.Drawing.Rectangle button = Ui.Field<System.Drawing.Rectangle>(master, "m_rcFloatButton");
            Assert.False(button.IsEmpty);
            // The click lands 2 pixels inside the button's top-left corner.
            Ui.Raise(tools, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, button.X + 2, button.Y + 2, 0));
            // FindForm returns the window that now holds the grid, which is not the host form.
            Form window = master.srcgrid.FindForm();
            Assert.NotSame(form, window);
            window.Close();
            Ui.Pump(100);
            // Closing the window returns the grid to the parent it had before.
            Assert.Same(host, master.srcgrid.Parent);
        }
    }
}
