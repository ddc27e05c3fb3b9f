/*
 * Saves a control's settings, builds a new control with the same Name, loads the settings into it
 * and compares the two. The check runs for the RTU slave, the RTU master and the TCP master. The
 * settings files are named after the control's Name, so the reloaded control must take the saved
 * control's Name before LoadSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace OBDAFEN.Modbus.Tests
{
    /// <summary>
    /// SaveSettings, then LoadSettings on a new control of the same Name, as a host does across
    /// runs.
    /// </summary>
    [Collection("stand-ins")]
    public class SettingsTests
    {
        /// <summary>
        /// Asking for the fixture makes the serial ports exist before the controls list them.
        /// </summary>
        public SettingsTests(StandIns standIns)
        {
        }

        /// <summary>
        /// Saves while the first control is hosted, then hosts a new control made by make, loads
        /// into it and returns it.
        /// </summary>
        private static T Reload<T>(T saved, Action<T> save, Action<T> load, Func<T> make) where T : Control
        {
            using (Form form = Ui.Host(saved))
                save(saved);
            T loaded = make();
            // The files are found through the Name, as the paths built in the master test show.
            loaded.Name = saved.Name;
            using (Form form = Ui.Host(loaded))
            {
                load(loaded);
                // Pumping lets the loaded values reach the controls' boxes before the asserts.
                Ui.Pump(200);
            }
            return loaded;
        }

        [Fact]
        public void SlaveKeepsItsSettings()
        {
            vmModbusRtuSlave saved = new vmModbusRtuSlave { Name = "settingsSlave" };
            saved.SlaveID = 7;
            saved.LogFilePath = "/tmp/obdafen-slave-logs";
            Ui.Field<ComboBox>(saved, "comboBoxPort").SelectedItem = StandIns.SlavePort;

            vmModbusRtuSlave loaded = Reload(saved, s => s.SaveSettings(), s => s.LoadSettings(), () => new vmModbusRtuSlave());
            Assert.Equal(7, loaded.SlaveID);
            Assert.Equal("/tmp/obdafen-slave-logs", loaded.LogFilePath);
            // The slave keeps its chosen port in a private field, which the test reads directly.
            Assert.Equal(StandIns.SlavePort, Ui.Field<string>(loaded, "_serialPortName"));
        }

        [Fact]
        public void RtuMasterKeepsItsSettingsAndVariables()
        {
            vmModbusRtuMaster saved = new vmModbusRtuMaster { Name = "settingsRtuMaster" };
            saved.PortName = StandIns.MasterPort;
            saved.Baudrate = 19200;
            saved.CycleTime = 250;
            Ui.Field<CheckBox>(saved, "chkVerifyAfterWrite").Checked = true;
            Assert.True(saved.AddVariable(3, "level", Variable.RegisterType.HoldingRegister, Variable.DataType.Float, 8, 1));
            Assert.True(saved.AddVariable(3, "flag", Variable.RegisterType.Coil, Variable.DataType.Bit, 9, 1));

            // A definition written by hand without format and size takes ABCD and 1.
            vmModbusRtuMaster loaded = Reload(saved, m =>
            {
                m.SaveSettings();
                // Both files are edited, so the definition without format and size is the one
                // loaded, whichever file LoadSettings reads.
                foreach (string file in new[] { ".ini", ".xml" })
                {
                    string path = Path.Combine(Application.StartupPath, m.Name + file);
                    // The replacement strips ",ABCD,1" from flag's saved definition only.
                    File.WriteAllText(path, File.ReadAllText(path).Replace(",flag,Coil,Bit,ABCD,1", ",flag,Coil,Bit"));
                }
            }, m => m.LoadSettings(), () => new vmModbusRtuMaster());
            Assert.Equal(StandIns.MasterPort, loaded.PortName);
            Assert.Equal(19200, loaded.Baudrate);
            Assert.Equal(250, loaded.CycleTime);
            Assert.Equal("250", Ui.Field<TextBox>(loaded, "tbCycleTime").Text);
            Assert.True(Ui.Field<CheckBox>(loaded, "chkVerifyAfterWrite").Checked);
            Assert.Equal(",level,flag", loaded.GetVariableNameList(3));
            // Matching ToString output for flag shows that the missing format and size loaded as
            // ABCD and 1.
            foreach (string name in new[] { "level", "flag" })
                Assert.Equal(Ui.Field<List<Dictionary<string, Variable>>>(saved, "variables")[3][name].ToString(),
                    Ui.Field<List<Dictionary<string, Variable>>>(loaded, "variables")[3][name].ToString());
        }

        [Fact]
        public void TcpMasterKeepsItsSettingsAndVariables()
        {
            vmModbusTcpMaster saved = new vmModbusTcpMaster { Name = "settingsTcpMaster" };
            saved.IpAddr = "127.0.0.1";
            saved.PortNum = 1502;
            Ui.AddVariables(saved, "1,0,flow,Holding Register,Float,ABCD,1", "5,2,ok,Coil,Bit,ABCD,1");

            vmModbusTcpMaster loaded = Reload(saved, m => m.SaveSettings(), m => m.LoadSettings(), () => new vmModbusTcpMaster());
            Assert.Equal("127.0.0.1", loaded.IpAddr);
            Assert.Equal(1502, loaded.PortNum);
            // Slave ids come back in order: 1, then 5.
            Assert.Equal(new byte[] { 1, 5 }, loaded.SlaveIDs);
            Assert.Equal(saved.GetVariableNameList(5), loaded.GetVariableNameList(5));
            Assert.Contains("flow", loaded.GetVariableNameList(1));
        }
    }
}
