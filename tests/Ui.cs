using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace OBDAFEN.Modbus.Tests
{
    /// <summary>
    /// Hosts controls on a shown form, as a host program does, and pumps its messages while a test
    /// waits for a control's background work.
    /// </summary>
    public static class Ui
    {
        public static Form Host(params Control[] controls)
        {
            Form form = new Form { Width = 900, Height = 500 };
            int left = 0;
            foreach (Control c in controls)
            {
                c.Left = left;
                left += c.Width + 4;
                form.Controls.Add(c);
            }
            form.Show();
            Pump(200);
            return form;
        }

        public static void Pump(int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void WaitFor(Func<bool> condition, int ms = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Pumps messages for ms and fails as soon as condition holds.</summary>
        public static void Never(Func<bool> condition, int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                Assert.False(condition());
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Clicks a button as a person does, also one on a tab page not shown now.</summary>
        public static void Click(Control button)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        /// <summary>Clicks a grid cell with the mouse: a press and a release at its centre.</summary>
        public static void ClickCell(SourceGrid.Grid grid, int row, int column)
        {
            Rectangle bounds = (Rectangle)typeof(SourceGrid.Grid).GetMethod("GetCellBounds", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { row, column });
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2, 0);
            Raise(grid, "OnMouseDown", e);
            Raise(grid, "OnMouseUp", e);
        }

        /// <summary>Types text into a grid cell as a person does: a click, the keys, then Enter.</summary>
        public static void TypeIntoCell(SourceGrid.Grid grid, int row, int column, string text)
        {
            ClickCell(grid, row, column);
            Raise(grid, "OnKeyPress", new KeyPressEventArgs(text[0]));
            TextBox box = grid.Controls.OfType<TextBox>().Single(c => c.Visible);
            box.AppendText(text.Substring(1));
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        public static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        /// <summary>A control's non-public field, as its own event handlers use it.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>
        /// Runs action on the first open form of type T once a modal dialog has opened it, as a
        /// person would work in the dialog.
        /// </summary>
        public static void OnDialog<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T dialog && dialog.Visible)
                    {
                        timer.Stop();
                        timer.Dispose();
                        Pump(100);
                        action(dialog);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Defines variables through the master's variables dialog, as a person does: each row is
        /// "slave id,address,name,register type as listed,data type,format,size". An empty data
        /// type leaves the one the dialog picks for the register type.
        /// </summary>
        public static void AddVariables(Control master, params string[] rows)
        {
            Ui.OnDialog<VariablesEditor>(editor =>
            {
                foreach (IGrouping<string, string> slave in rows.GroupBy(r => r.Split(',')[0]))
                {
                    Ui.Field<ComboBox>(editor, "cbUID").SelectedItem = int.Parse(slave.Key);
                    foreach (string row in slave)
                    {
                        string[] cells = row.Split(',');
                        Ui.Click(Ui.Field<Button>(editor, "bDef"));
                        int r = editor.Grid.RowsCount - 1;
                        editor.Grid[r, 0].Value = int.Parse(cells[1]);
                        editor.Grid[r, 1].Value = cells[2];
                        editor.Grid[r, 2].Value = cells[3];
                        if (cells[4] != "")
                            editor.Grid[r, 3].Value = cells[4];
                        editor.Grid[r, 4].Value = cells[5];
                        editor.Grid[r, 5].Value = int.Parse(cells[6]);
                    }
                }
                Ui.Click(Ui.Field<Button>(editor, "bOK"));
            });
            Ui.Click(Ui.Field<Button>(master, master is vmModbusTcpMaster ? "btnConfigVariables" : "btnVariables"));
        }
    }
}
