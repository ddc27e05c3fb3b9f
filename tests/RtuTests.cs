/*
 * Drives an RTU master and an RTU slave, both hosted on one form, across the two ends of the
 * serial pair that the StandIns fixture provides. The tests cover reads and writes, exception
 * replies, the slave's paged grids, the traffic list, change events, refused writes and the
 * variable dialog. xUnit builds a new instance for each test, so each test gets a freshly started
 * slave and a master that is configured but not started. A test adds its variables and then calls
 * master.Start. It sets slave values by writing the public tables directly, and it reaches private
 * controls through Ui.Field to act as a user would.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace OBDAFEN.Modbus.Tests
{
    /// <summary>
    /// The RTU slave on one end of the serial cable and the RTU master on the other, hosted on one
    /// form as a host program does.
    /// </summary>
    [Collection("stand-ins")]
    public class RtuTests : IDisposable
    {
        /// <summary>
        /// The host form owns both controls; Dispose closes and disposes it after both are stopped.
        /// </summary>
        private readonly Form form;
        private readonly vmModbusRtuSlave slave;
        private readonly vmModbusRtuMaster master;

        /// <summary>
        /// Asking for the StandIns fixture makes xUnit create it first, so the serial ports already
        /// exist when the controls list them at creation.
        /// </summary>
        public RtuTests(StandIns standIns)
        {
            slave = new vmModbusRtuSlave { Name = "rtuSlave" };
            master = new vmModbusRtuMaster { Name = "rtuMaster" };
            // Hosting the controls on a form gives them the load and handle creation they get in a
            // host program.
            form = Ui.Host(slave, master);
            // The slave takes its port from its page's list, the master from PortName.
            Ui.Field<ComboBox>(slave, "comboBoxPort").SelectedItem = StandIns.SlavePort;
            // ErrMsg is passed as the failure text, so a failed Start reports the slave's own
            // reason.
            Assert.True(slave.Start(), slave.ErrMsg);
            master.PortName = StandIns.MasterPort;
            // A 100 ms cycle keeps the polling fast enough for the WaitFor calls below.
            master.CycleTime = 100;
        }

        /// <summary>
        /// The master is stopped before the slave, so its polling ends before the slave's port
        /// closes; then the form is closed and disposed.
        /// </summary>
        public void Dispose()
        {
            master.Stop();
            slave.Stop();
            form.Close();
            form.Dispose();
        }

        [Fact]
        public void MasterReadsAndWritesTheSlaveTables()
        {
            // Count 2 from address 10 covers holding registers 10 and 11.
            Assert.True(master.AddVariable(1, "hr", Variable.RegisterType.HoldingRegister, Variable.DataType.UInt16, 10, 2));
            Assert.True(master.AddVariable(1, "ir", Variable.RegisterType.InputRegister, Variable.DataType.UInt16, 20, 1));
            Assert.True(master.AddVariable(1, "di", Variable.RegisterType.DiscreteInput, Variable.DataType.Bit, 30, 1));
            // Count 3 from address 40 covers coils 40, 41 and 42.
            Assert.True(master.AddVariable(1, "co", Variable.RegisterType.Coil, Variable.DataType.Bit, 40, 3));
            // Sixteen coils, 50 through 65, make up a full 16-bit word of bits.
            Assert.True(master.AddVariable(1, "co16", Variable.RegisterType.Coil, Variable.DataType.Bit, 50, 16));
            // These values are set before Start, so the first poll already finds them.
            slave._inputRegisters[20].val = 1234;
            slave._discreteInputs[30].val = true;
            Assert.True(master.Start(), master.ErrMsg);

            // Each Set called with true is checked against the slave right after it returns, so
            // that flag makes the write finish before Set returns.
            Assert.True(master.Set(1, "hr", "7,65535", true), master.ErrMsg);
            Assert.True(master.Set(1, "co", "1,0,1", true), master.ErrMsg);
            Assert.Equal(7, slave._holdingRegisters[10].val);
            // The cast makes the check hold whether the table keeps the word signed (-1) or
            // unsigned.
            Assert.Equal(65535, (ushort)slave._holdingRegisters[11].val);
            Assert.Equal(new[] { true, false, true }, slave._coils.Skip(40).Take(3).Select(c => c.val));
            // With verify on, sixteen coils read back as the one word written.
            Ui.Field<CheckBox>(master, "chkVerifyAfterWrite").Checked = true;
            // The pattern i % 3 == 0 sets coils 0, 3, 6, 9, 12 and 15 of the sixteen, and clears
            // the other ten.
            bool[] bits = Enumerable.Range(0, 16).Select(i => i % 3 == 0).ToArray();
            // The bits are joined as "1,0,0,1,…" in the same comma form that Set takes for
            // multi-element variables.
            Assert.True(master.Set(1, "co16", string.Join(",", bits.Select(b => b ? "1" : "0")), true), master.ErrMsg);
            Assert.Equal(bits, slave._coils.Skip(50).Take(16).Select(c => c.val));
            // Input registers and discrete inputs reach the master only by polling, so the test
            // waits for them; a Bit variable reads back as "True".
            Ui.WaitFor(() => master.Get(1, "ir") == "1234" && master.Get(1, "di") == "True");
            // After these successful exchanges slave 1 must not be marked as failing.
            Assert.False(master.CommErr(1));
        }

        [Fact]
        public void AWriteQueuedForAnotherSlaveLeavesThePollOnItsSlave()
        {
            // Substring gives the names a, b and c, placed at input registers 0, 1 and 2.
            for (int i = 0; i < 3; i++)
                Assert.True(master.AddVariable(1, "abc".Substring(i, 1), Variable.RegisterType.InputRegister, Variable.DataType.UInt16, i, 1));
            // Slave 2 is not on the cable: its write fails, slave 1's reads must not.
            Assert.True(master.AddVariable(2, "w", Variable.RegisterType.HoldingRegister, Variable.DataType.UInt16, 4, 1));
            Assert.True(master.Start(), master.ErrMsg);
            // Waiting until c reads "0" shows that a poll cycle has reached the last of slave 1's
            // variables.
            Ui.WaitFor(() => master.Get(1, "c") == "0");
            // Called without the flag, Set succeeds on queuing; the write to the absent slave 2
            // then fails on the wire.
            Assert.True(master.Set(2, "w", "5"));
            // For 3.5 s, slave 2's failed write must never mark slave 1 as failing.
            Ui.Never(() => master.CommErr(1), 3500);
        }

        [Fact]
        public void SlaveAnswersBadRequestsWithExceptionReplies()
        {
            // The slave refuses an address past its table's end: the master reports a failure.
            Assert.True(master.AddVariable(1, "end", Variable.RegisterType.HoldingRegister, Variable.DataType.UInt16, 65534, 2));
            Assert.True(master.Start(), master.ErrMsg);
            // The wait ends only when the failure is flagged and a reason has been set.
            Ui.WaitFor(() => master.CommErr(1) && master.ErrMsg.Length > 0);
            // Stopping the master releases the master-side port, so the test can open it raw.
            master.Stop();

            // A count past 125, an address past the end and an unknown function, raw on the wire.
            using (SerialPort port = new SerialPort(StandIns.MasterPort) { ReadTimeout = 2000 })
            {
                port.Open();
                // This request is slave 1, function 3, address 0, count 200; the reply is 1, 0x83
                // (the function with bit 7 set), then exception code 3.
                Assert.Equal(new byte[] { 1, 0x83, 3 }, Exchange(port, 1, 3, 0, 0, 0, 200).Take(3));
                // Address 0xFFFE with count 2 runs past the table, so the reply carries exception
                // code 2.
                Assert.Equal(new byte[] { 1, 0x83, 2 }, Exchange(port, 1, 3, 0xFF, 0xFE, 0, 2).Take(3));
                // Function 0x2B is answered with 0x2B | 0x80 = 0xAB and exception code 1.
                Assert.Equal(new byte[] { 1, 0xAB, 1 }, Exchange(port, 1, 0x2B, 0, 0, 0, 1).Take(3));
                // A frame with a bad CRC, or for another slave, gets no answer.
                port.Write(new byte[] { 1, 3, 0, 0, 0, 1, 0, 0 }, 0, 8);
                // This frame has a correct CRC but is addressed to slave 2, which is not this
                // slave, so it is ignored as well.
                port.Write(Frame(2, 3, 0, 0, 0, 1), 0, 8);
                // Neither frame gets a reply, so the read waits out the 2000 ms ReadTimeout and
                // throws.
                Assert.Throws<TimeoutException>(() => port.ReadByte());
            }
        }

        /// <summary>Sends an RTU request and reads the 5-byte exception reply.</summary>
        private static byte[] Exchange(SerialPort port, params byte[] request)
        {
            // An exception reply is 5 bytes: slave id, function | 0x80, code, and two CRC bytes.
            byte[] frame = Frame(request);
            port.Write(frame, 0, frame.Length);
            byte[] answer = new byte[5];
            for (int i = 0; i < answer.Length; i++)
                answer[i] = (byte)port.ReadByte();
            // Recomputing the frame from the first three bytes checks the reply's CRC bytes as
            // well.
            Assert.Equal(Frame(answer.Take(3).ToArray()), answer);
            return answer;
        }

        /// <summary>An RTU frame: the bytes and their CRC-16 (0xA001), low byte first.</summary>
        private static byte[] Frame(params byte[] bytes)
        {
            // This is the Modbus CRC-16: it starts at 0xFFFF, shifts right and XORs with the
            // reflected polynomial 0xA001 whenever the low bit was 1.
            ushort crc = 0xFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            // The CRC is appended low byte first, as RTU frames carry it.
            return bytes.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
        }

        [Fact]
        public void PagesShowAndWriteTheTablesAtStartPlusRowMinusOne()
        {
            // The holding register tab is selected before its grid is checked.
            Ui.Field<TabControl>(slave, "tabControl").SelectedTab = Ui.Field<TabPage>(slave, "tabPageHoldingRegisters");
            SourceGrid.Grid page = Ui.Field<SourceGrid.Grid>(slave, "gridHoldingRegisters");
            // Start 100 shows entries 100 onward, with row 1 showing entry 100.
            Ui.Field<NumericUpDown>(slave, "numericHoldingRegistersStart").Value = 100;
            slave._holdingRegisters[100].val = 9;
            // Setting the start to 99 and back to 100 reloads the page, so the value 9 written
            // straight into the table appears.
            Ui.Field<NumericUpDown>(slave, "numericHoldingRegistersStart").Value = 99;
            Ui.Field<NumericUpDown>(slave, "numericHoldingRegistersStart").Value = 100;
            Ui.Pump(100);
            // Column 0 shows the address as four hex digits: 100 is 0x0064.
            Assert.Equal("0064", page[1, 0].DisplayText);
            Assert.Equal("9", page[1, 1].DisplayText);

            // A person types 4321 into row 3: entry 102 takes it.
            Ui.TypeIntoCell(page, 3, 1, "4321");
            // With start 100, row 3 maps to 100 + 3 − 1 = 102.
            Assert.Equal(4321, slave._holdingRegisters[102].val);

            Assert.True(master.AddVariable(1, "hr", Variable.RegisterType.HoldingRegister, Variable.DataType.UInt16, 100, 1));
            Assert.True(master.Start(), master.ErrMsg);
            Assert.True(master.Set(1, "hr", "55", true), master.ErrMsg);
            // The master writes entry 100, and the page's row 1 picks the value up.
            Ui.WaitFor(() => page[1, 1].DisplayText == "55");

            // The last page of a table ends at its last entry.
            NumericUpDown start = Ui.Field<NumericUpDown>(slave, "numericHoldingRegistersStart");
            start.Value = start.Maximum;
            // Row 20 showing 0xFFFE = 65534 means that start.Maximum + 20 − 1 = 65534, so the
            // maximum start is 65515.
            Assert.Equal("FFFE", page[20, 0].DisplayText);

            // A master's coil write at a page's start shows in row 1, and the input register page
            // writes from its own start.
            Ui.Field<NumericUpDown>(slave, "numericCoilsStart").Value = 40;
            // Coil 40 is the coils page's start, so its row is row 1.
            Assert.True(master.AddVariable(1, "co", Variable.RegisterType.Coil, Variable.DataType.Bit, 40, 1));
            Assert.True(master.Set(1, "co", "1", true), master.ErrMsg);
            Ui.WaitFor(() => Ui.Field<SourceGrid.Grid>(slave, "gridCoils")[1, 1].DisplayText == "True");
            Ui.Field<TabControl>(slave, "tabControl").SelectedTab = Ui.Field<TabPage>(slave, "tabPageInputRegisters");
            Ui.Field<NumericUpDown>(slave, "numericInputRegistersStart").Value = 200;
            Ui.TypeIntoCell(Ui.Field<SourceGrid.Grid>(slave, "gridInputRegisters"), 2, 1, "77");
            // With start 200, row 2 is entry 200 + 2 − 1 = 201.
            Assert.Equal(77, slave._inputRegisters[201].val);
        }

        [Fact]
        public void TrafficViewListsTheFramesInHex()
        {
            // With ShowTransContents set, the slave lists each received and sent frame as spaced
            // hex bytes.
            slave.ShowTransContents = true;
            Assert.True(master.AddVariable(1, "hr", Variable.RegisterType.HoldingRegister, Variable.DataType.UInt16, 0, 1));
            Assert.True(master.Start(), master.ErrMsg);
            ListBox received = Ui.Field<ListBox>(slave, "listBoxReceived");
            ListBox sent = Ui.Field<ListBox>(slave, "listBoxSent");
            // Both lists must hold a frame before their first items are checked.
            Ui.WaitFor(() => received.Items.Count > 0 && sent.Items.Count > 0);
            // Read holding register 0, one register; the answer carries one 2-byte value.
            Assert.StartsWith("01 03 00 00 00 01 ", received.Items[0].ToString());
            // The reply reads slave 1, function 3, byte count 2, value 0x0000; StartsWith skips
            // the CRC bytes at the end.
            Assert.StartsWith("01 03 02 00 00 ", sent.Items[0].ToString());
        }

        [Fact]
        public void DataChangedAndCommErr()
        {
            // Int16 makes the master show negative values signed.
            Assert.True(master.AddVariable(1, "ir", Variable.RegisterType.InputRegister, Variable.DataType.Int16, 5, 1));
            // Slave 9 is not on the cable, so polls for "gone" never get a reply.
            Assert.True(master.AddVariable(9, "gone", Variable.RegisterType.InputRegister, Variable.DataType.Int16, 5, 1));
            List<string> changed = new List<string>();
            // The list is locked because the event adds to it while WaitFor reads it.
            master.onDataChanged += (sender, e) => { lock (changed) changed.AddRange(e.ChangedVariables.Select(v => v.Name + "=" + v.Value)); };
            // A cycle time below 20 ms is raised to 20, also once the box shows it.
            master.CycleTime = 5;
            // Pumping the message loop lets the control process the new cycle time before it is
            // read back.
            Ui.Pump(100);
            Assert.Equal(20, master.CycleTime);
            // Typing -5 into the cycle-time box also leaves the cycle time at 20.
            Ui.Field<TextBox>(master, "tbCycleTime").Text = "-5";
            Assert.Equal(20, master.CycleTime);
            Assert.True(master.Start(), master.ErrMsg);
            // The first read of 0 is awaited, so the later -3 is a real change that raises the
            // event.
            Ui.WaitFor(() => master.Get(1, "ir") == "0");
            slave._inputRegisters[5].val = -3;
            Ui.WaitFor(() => { lock (changed) return changed.Contains("ir=-3"); });
            Assert.Equal("-3", master.Get(1, "ir"));
            // Slave 9 does not answer: its variables fail and CommErr tells so.
            Ui.WaitFor(() => master.CommErr(9), 8000);
            // Slave 9's failures must not mark slave 1 as failing.
            Assert.False(master.CommErr(1));
        }

        [Fact]
        public void SetIsRefusedWithAReason()
        {
            Assert.True(master.AddVariable(1, "hr", Variable.RegisterType.HoldingRegister, Variable.DataType.UInt16, 0, 1));
            Assert.True(master.AddVariable(1, "ir", Variable.RegisterType.InputRegister, Variable.DataType.UInt16, 0, 1));
            // Before Start every Set is refused, and ErrMsg holds the exact text asserted.
            Assert.False(master.Set(1, "hr", "1"));
            Assert.Equal("端口未打开", master.ErrMsg);
            Assert.True(master.Start(), master.ErrMsg);
            // Slave id 0 lies outside the range that the message names.
            Assert.False(master.Set(0, "hr", "1"));
            Assert.Equal("从端ID只能是 1 ~ 255 之间", master.ErrMsg);
            Assert.False(master.Set(1, "nothing", "1"));
            Assert.Contains("nothing", master.ErrMsg);
            // An input register cannot be written, so Set refuses it.
            Assert.False(master.Set(1, "ir", "1"));
            Assert.Contains("只读", master.ErrMsg);
            // A value that does not parse is refused with a non-empty reason.
            Assert.False(master.Set(1, "hr", "x"));
            Assert.NotEqual("", master.ErrMsg);
            // After all the refusals, a valid Set still succeeds.
            Assert.True(master.Set(1, "hr", "1"));
        }

        [Fact]
        public void RowClickSelectsAVariableAndWriteSendsTheTypedValue()
        {
            // A name made of digits shows that the hex view leaves names unconverted.
            Assert.True(master.AddVariable(1, "1001", Variable.RegisterType.HoldingRegister, Variable.DataType.UInt16, 6, 1));
            Assert.True(master.AddVariable(1, "ir", Variable.RegisterType.InputRegister, Variable.DataType.UInt16, 7, 1));
            Assert.True(master.Start(), master.ErrMsg);
            // The variable grid fills on the testing tab: one header row plus one row per
            // variable, so 3 rows.
            Ui.Field<TabControl>(master, "tabControl1").SelectedTab = master.tabPageTesting;
            Ui.WaitFor(() => master.variableGrid.RowsCount == 3);
            // The hex view converts the values, not the names.
            master.ShowContentsInHex = true;
            Ui.Pump(100);

            // The row order is not fixed, so the ir row is looked up; 3 − irRow gives the other
            // row (1 ↔ 2).
            int irRow = master.variableGrid[1, 0].DisplayText == "ir" ? 1 : 2;
            Ui.ClickCell(master.variableGrid, irRow, 1);
            Assert.Equal("ir", master.lblSelectedVariable.Text);
            Assert.Equal("7", master.lblAddr.Text);
            // The selected variable is read-only, so Write stays disabled.
            Assert.False(master.btnWrite.Enabled);

            Ui.ClickCell(master.variableGrid, 3 - irRow, 0);
            Assert.Equal("1001", master.m_strSelectedVariableName);
            Assert.True(master.btnWrite.Enabled);
            Ui.Field<TextBox>(master, "tbWriteValue").Text = "77";
            Ui.Click(master.btnWrite);
            // The typed 77 reaches holding register 6, the address of "1001".
            Ui.WaitFor(() => slave._holdingRegisters[6].val == 77);
        }

        [Fact]
        public void AVariableAddedInTheDialogIsPolled()
        {
            slave._inputRegisters[12].val = 321;
            slave._discreteInputs[13].val = true;
            // The data type is left as the dialog picks it for the register type.
            Ui.AddVariables(master, "1,12,temp,Input Register,,ABCD,1", "1,13,door,Input,,ABCD,1");
            // The name list puts a comma before each name, in the order the names were added.
            Assert.Equal(",temp,door", master.GetVariableNameList(1));
            Assert.True(master.Start(), master.ErrMsg);
            Ui.WaitFor(() => master.Get(1, "temp") == "321" && master.Get(1, "door") == "True");
        }
    }
}
