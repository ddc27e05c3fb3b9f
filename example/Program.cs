using System;
using System.Drawing;
using System.Windows.Forms;
using OBDAFEN.Modbus;

namespace ModbusExample
{
    /// <summary>
    /// A host form as a designer would build it: one RTU slave, one RTU master and one TCP master.
    /// Ports, addresses and variables are set in the controls themselves.
    /// </summary>
    public class MainForm : Form
    {
        private vmModbusRtuSlave vmModbusRtuSlave1;
        private vmModbusRtuMaster vmModbusRtuMaster1;
        private vmModbusTcpMaster vmModbusTcpMaster1;

        public MainForm()
        {
            vmModbusRtuSlave1 = new vmModbusRtuSlave { Name = "vmModbusRtuSlave1" };
            vmModbusRtuMaster1 = new vmModbusRtuMaster { Name = "vmModbusRtuMaster1" };
            vmModbusTcpMaster1 = new vmModbusTcpMaster { Name = "vmModbusTcpMaster1" };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            panel.Controls.AddRange(new Control[] { vmModbusRtuSlave1, vmModbusRtuMaster1, vmModbusTcpMaster1 });
            Controls.Add(panel);
            ClientSize = new Size(vmModbusRtuSlave1.Width + vmModbusRtuMaster1.Width + vmModbusTcpMaster1.Width + 24, vmModbusRtuSlave1.Height + 12);
            Text = "OBDAFEN.Modbus example";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            vmModbusRtuSlave1.LoadSettings();
            vmModbusRtuMaster1.LoadSettings();
            vmModbusTcpMaster1.LoadSettings();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            vmModbusRtuSlave1.SaveSettings();
            vmModbusRtuMaster1.SaveSettings();
            vmModbusTcpMaster1.SaveSettings();
            base.OnFormClosing(e);
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
