using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace OBDAFEN.Modbus.Tests
{
    /// <summary>
    /// The variables dialog the masters open, worked as a person works it.
    /// </summary>
    [Collection("stand-ins")]
    public class VariablesEditorTests
    {
        public VariablesEditorTests(StandIns standIns)
        {
        }

        [Fact]
        public void AVariableAddedInTheDialogIsPolled()
        {
            vmModbusRtuSlave slave = new vmModbusRtuSlave { Name = "editorSlave" };
            vmModbusRtuMaster master = new vmModbusRtuMaster { Name = "editorMaster", CycleTime = 100 };
            using (Form form = Ui.Host(slave, master))
            {
                Ui.Field<ComboBox>(slave, "comboBoxPort").SelectedItem = StandIns.SlavePort;
                Assert.True(slave.Start(), slave.ErrMsg);
                slave._inputRegisters[12].val = 321;
                slave._discreteInputs[13].val = true;
                master.PortName = StandIns.MasterPort;
                // The data type is left as the dialog picks it for the register type.
                Ui.OnDialog<VariablesEditor>(editor =>
                {
                    Ui.Field<ComboBox>(editor, "cbUID").SelectedItem = 1;
                    foreach (string[] row in new[] { new[] { "12", "temp", "Input Register" }, new[] { "13", "door", "Input" } })
                    {
                        Ui.Click(Ui.Field<Button>(editor, "bDef"));
                        int r = editor.Grid.RowsCount - 1;
                        editor.Grid[r, 0].Value = int.Parse(row[0]);
                        editor.Grid[r, 1].Value = row[1];
                        editor.Grid[r, 2].Value = row[2];
                        editor.Grid[r, 4].Value = "ABCD";
                    }
                    Ui.Click(Ui.Field<Button>(editor, "bOK"));
                });
                Ui.Click(Ui.Field<Button>(master, "btnVariables"));
                Assert.Equal(",temp,door", master.GetVariableNameList(1));
                Assert.True(master.Start(), master.ErrMsg);
                Ui.WaitFor(() => master.Get(1, "temp") == "321" && master.Get(1, "door") == "True");
                master.Stop();
                slave.Stop();
            }
        }

        [Fact]
        public void DeleteRemovesTheSelectedRowsAndCancelKeepsTheTable()
        {
            List<Dictionary<string, Variable>> vars = new List<Dictionary<string, Variable>>();
            for (int i = 0; i < 256; i++)
                vars.Add(new Dictionary<string, Variable>());
            foreach (string name in new[] { "a", "b", "c", "d" })
                vars[1].Add(name, new Variable(1, "1," + name + ",HoldingRegister,UInt16,ABCD,1"));

            VariablesEditor editor = new VariablesEditor(vars);
            Ui.OnDialog<VariablesEditor>(dialog =>
            {
                Ui.Field<ComboBox>(dialog, "cbUID").SelectedItem = 1;
                Assert.Equal(5, dialog.Grid.RowsCount);
                dialog.Grid.Selection.FocusRow(2);
                Ui.Click(Ui.Field<Button>(dialog, "bDel"));
                Assert.Equal(4, dialog.Grid.RowsCount);
                Assert.Equal(new[] { "a", "c", "d" }, new[] { dialog.Grid[1, 1].DisplayText, dialog.Grid[2, 1].DisplayText, dialog.Grid[3, 1].DisplayText });
                Ui.Click(Ui.Field<Button>(dialog, "bCancel"));
            });
            Assert.Equal(DialogResult.Cancel, editor.ShowDialog());
            Assert.Equal(new[] { "a", "b", "c", "d" }, vars[1].Keys);
        }
    }
}
