/*
 * Tests drive the variables dialog through the Ui helpers in three ways: opened modally, with a
 * callback queued by Ui.OnDialog before ShowDialog blocks; shown non-modally and worked directly;
 * or opened from a hosted TCP master's button. The table is a list of 256 dictionaries, indexed by
 * slave id and keyed by variable name. The tests check what OK or Cancel leaves in that table.
 */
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
        public void DeleteRemovesTheSelectedRowsAndCancelKeepsTheTable()
        {
            List<Dictionary<string, Variable>> vars = new List<Dictionary<string, Variable>>();
            for (int i = 0; i < 256; i++)
                vars.Add(new Dictionary<string, Variable>());
            foreach (string name in new[] { "a", "b", "c", "d" })
                vars[1].Add(name, new Variable(1, "1," + name + ",HoldingRegister,UInt16,ABCD,1"));

            VariablesEditor editor = new VariablesEditor(vars);
            // The callback must be queued before ShowDialog, because ShowDialog blocks until the
            // dialog closes and the timer ticks inside its message loop.
            Ui.OnDialog<VariablesEditor>(dialog =>
            {
                Ui.Field<ComboBox>(dialog, "cbUID").SelectedItem = 1;
                // Row 0 is not a variable, so rows 1 to 4 hold a to d; focusing row 2 selects "b".
                Assert.Equal(5, dialog.Grid.RowsCount);
                dialog.Grid.Selection.FocusRow(2);
                Ui.Click(Ui.Field<Button>(dialog, "bDel"));
                Assert.Equal(4, dialog.Grid.RowsCount);
                Assert.Equal(new[] { "a", "c", "d" }, new[] { dialog.Grid[1, 1].DisplayText, dialog.Grid[2, 1].DisplayText, dialog.Grid[3, 1].DisplayText });
                Ui.Click(Ui.Field<Button>(dialog, "bCancel"));
            });
            Assert.Equal(DialogResult.Cancel, editor.ShowDialog());
            // The grid had lost "b", but Cancel leaves the dictionary with all four names in their
            // order.
            Assert.Equal(new[] { "a", "b", "c", "d" }, vars[1].Keys);
        }

        [Fact]
        public void AnAddressTakesOnlyDigitsAndOfTwoRowsWithOneNameTheLastIsKept()
        {
            List<Dictionary<string, Variable>> vars = new List<Dictionary<string, Variable>>();
            for (int i = 0; i < 256; i++)
                vars.Add(new Dictionary<string, Variable>());
            using (VariablesEditor editor = new VariablesEditor(vars))
            {
                editor.Show();
                Ui.Field<ComboBox>(editor, "cbUID").SelectedItem = 1;
                Ui.Click(Ui.Field<Button>(editor, "bDef"));
                // '½' is a number to Char.IsNumber, but no digit.
                Ui.TypeIntoCell(editor.Grid, 1, 0, "\u00BD");
                Assert.Equal("", editor.Grid[1, 0].DisplayText);
                // The first pass fills the row added above with address 5, and the second adds a
                // row with address 6; both rows are named "x".
                foreach (int addr in new[] { 5, 6 })
                {
                    if (addr == 6)
                        Ui.Click(Ui.Field<Button>(editor, "bDef"));
                    int r = editor.Grid.RowsCount - 1;
                    editor.Grid[r, 0].Value = addr;
                    editor.Grid[r, 1].Value = "x";
                    editor.Grid[r, 2].Value = "Holding Register";
                    editor.Grid[r, 4].Value = "ABCD";
                }
                Ui.Click(Ui.Field<Button>(editor, "bOK"));
            }
            // The second "x" row replaced the first, so the stored address, a string, is "6".
            Assert.Equal("6", vars[1]["x"].Addr);
        }

        [Fact]
        public void ApplyLeavesOutARowWithoutANameAndMayLeaveNoVariables()
        {
            vmModbusTcpMaster master = new vmModbusTcpMaster { Name = "editorTcpMaster" };
            using (Form form = Ui.Host(master))
            {
                Ui.OnDialog<VariablesEditor>(dialog =>
                {
                    Ui.Field<ComboBox>(dialog, "cbUID").SelectedItem = 1;
                    Ui.Click(Ui.Field<Button>(dialog, "bDef"));
                    dialog.Grid[1, 0].Value = 5;
                    Ui.Click(Ui.Field<Button>(dialog, "bOK"));
                });
                Ui.Click(Ui.Field<Button>(master, "btnConfigVariables"));
                // The row with address 5 has no name and is left out, so slave 1 has no variables
                // and the name list is empty.
                Assert.Equal("", master.GetVariableNameList(1));
                // Polling goes on after the dialog.
                Assert.False(Ui.Field<bool>(master, "m_NoCommunication"));
            }
        }
    }
}
