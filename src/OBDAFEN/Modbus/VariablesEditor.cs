/*
 * Edits Modbus variable definitions for each bus address in a WinForms dialog, working on a list
 * of per-address dictionaries that the caller passes in and keeps a reference to. On Load,
 * FillForm builds a six-column header row once, shows the current address's variables, and fills
 * the address selector. Changing the selector saves the grid into the old address's dictionary and
 * reloads the grid for the new one. Row 0 is the header and data rows start at 1. Apply saves the
 * shown address and closes with OK; Cancel closes without saving the grid, but dictionaries saved
 * on earlier address switches stay changed in the shared list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using ColumnHeader = SourceGrid.Cells.ColumnHeader;
using ComboBox = SourceGrid.Cells.Editors.ComboBox;



namespace OBDAFEN.Modbus
{
    public class VariablesEditor : Form
    {
        /// <summary>
        /// Grid-wide controller. When a cell in the register-type column changes, it replaces that
        /// row's column-3 cell with a new cell, so the cell gets the editor that fits the new type
        /// and a default value.
        /// </summary>
        public class ValueChangedEvent : ControllerBase
        {
            private VariablesEditor Editor;

            public ValueChangedEvent(VariablesEditor editor)
            {
                Editor = editor;
            }

            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);
                Int32 row = sender.Position.Row;
                if (sender.Position.Column == 2)
                {
                    string reg = sender.Value.ToString();
                    // "Input" is the display text for DiscreteInput, not for Input Register. Bit
                    // registers offer only Bit, and word registers default to UInt16.
                    if (reg == "Input" || reg == "Coil")
                    {
                        Editor.Grid[sender.Position.Row, 3] = new Cell("", Editor.FunctionEditor);
                        Editor.Grid[sender.Position.Row, 3].Value = "Bit";
                    }
                    else
                    {
                        Editor.Grid[sender.Position.Row, 3] = new Cell("", Editor.VarTypeEditor);
                        Editor.Grid[sender.Position.Row, 3].Value = "UInt16";
                    }
                }
            }
        }
        
        /// <summary>
        /// Used in both directions. It supplies the register-type combo choices, and SaveVariables
        /// searches it by value to turn the shown text back into the enum. The display strings must
        /// stay distinct for that reverse lookup to work.
        /// </summary>
        private Dictionary<Variable.RegisterType, String> RegisterTypes = new Dictionary<Variable.RegisterType, string>()
        {
           { Variable.RegisterType.DiscreteInput,"Input" },
           { Variable.RegisterType.Coil,"Coil" },
           { Variable.RegisterType.InputRegister,"Input Register"},
           { Variable.RegisterType.HoldingRegister,"Holding Register"}
        };
        /// <summary>
        /// Each editor is one shared instance, used by every cell that is given it, so changing its
        /// options affects all rows at once.
        /// </summary>
        ComboBox RegTypeEditor = new ComboBox(typeof(string));
        ComboBox FunctionEditor = new ComboBox(typeof(string));
        ComboBox VarTypeEditor = new ComboBox(typeof(string));
        ComboBox FormatEditor = new ComboBox(typeof(string));
        TextBoxNumeric AddrEditor = new TextBoxNumeric(typeof(int));
        public SourceGrid.Grid Grid => grid;
        /// <summary>
        /// Indexed by bus address, with one dictionary of variables keyed by name for each address.
        /// </summary>
        List<Dictionary<string, Variable>> vars = new List<Dictionary<string, Variable>>();
        /// <summary>
        /// Address whose variables the grid currently shows. SaveVariables writes to this slot
        /// before it changes.
        /// </summary>
        Byte currentuid = 0;
        /// <summary>
        /// The constructor copies this into AddrEditor.MaximumValue once, but Integer_KeyPress
        /// reads it on every key. Changing it after construction therefore affects only the
        /// keypress check.
        /// </summary>
        public int nMaxCH = 65535;

        IContainer components = null;
        SourceGrid.Grid grid;
        private SplitContainer splitContainer1;
        private System.Windows.Forms.Button bDef;
        private System.Windows.Forms.Button bDel;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
        private SplitContainer splitContainer2;
        private System.Windows.Forms.ComboBox cbUID;
        private System.Windows.Forms.Label label22;

        public String Title { set { Text = value; } get { return Text; } }
        /// <summary>
        /// Stored as a trailing asterisk on the window title. Setting true adds at most one
        /// asterisk and setting false removes it, so repeated sets do not stack.
        /// </summary>
        public Boolean Modified
        {
            get { return Text.EndsWith("*"); }
            set
            {
                if (!Text.EndsWith("*") && value) Text += "*";
                if (Text.EndsWith("*") && !value) Text = Text.Remove(Text.Length - 1);
            }
        }
        public List<Dictionary<string, Variable>> Variables { get { return vars; } }
        void bDef_Click(object sender, EventArgs e)
        {
            // Appends a blank row at the end. The function cell starts with the Bit-only editor
            // and size defaults to 1 until a register type is picked.
            int Row = grid.RowsCount;
            grid.Rows.Insert(Row);
            grid[Row, 0] = new Cell("", AddrEditor);
            grid[Row, 1] = new Cell("", typeof(string));
            grid[Row, 2] = new Cell("", RegTypeEditor);
            grid[Row, 3] = new Cell("", FunctionEditor);
            grid[Row, 4] = new Cell("", FormatEditor);
            grid[Row, 5] = new Cell("1", typeof(Int32));
            grid.Selection.FocusRow(Row);
        }
        void bDel_Click(object sender, EventArgs e)
        {
            // Rows are captured as RowInfo objects before anything is removed, because each
            // removal shifts later indexes; row.Index is read again at removal time.
            Int32[] nums = grid.Selection.GetSelectionRegion().GetRowsIndex();
            RowInfo[] Rows = new RowInfo[nums.Length];
            if (Rows.Length == 0) return;
            for (int i = 0; i < Rows.Length; i++) Rows[i] = grid.Rows[nums[i]];
            // Focus goes to the row above the first row in the selection list, or to row 1 if that
            // lands on the header or past the end. For example, selecting row 3 in six rows gives
            // 2, and row 2 is focused afterward.
            Int32 StartPointFocused = Rows[0].Index - 1;
            foreach (RowInfo row in Rows) grid.Rows.Remove(row.Index);

            if (grid.RowsCount > 1)
            {
                if (StartPointFocused > grid.RowsCount - 1 || StartPointFocused < 1)
                    grid.Selection.FocusRow(1);
                else
                    grid.Selection.FocusRow(StartPointFocused);
            }
            Modified = true;
        }
        void CreateHeader()
        {
            // Runs only while the grid is empty, so the header and the ValueChangedEvent
            // controller are added once even if this is called again.
            if (grid.RowsCount > 0) return;   //Header creation
            grid.BorderStyle = BorderStyle.FixedSingle;
            grid.ColumnsCount = 6;
            grid.FixedRows = 1;
            RectangleBorder headerBorder = new RectangleBorder(new DevAge.Drawing.BorderLine(Color.DarkGreen), new DevAge.Drawing.BorderLine(Color.DarkGreen));

            //Create the header
            DevAge.Drawing.VisualElements.ColumnHeader headerElement = new DevAge.Drawing.VisualElements.ColumnHeader();
            headerElement.Border = headerBorder;
            headerElement.BackColor = Color.ForestGreen;
            headerElement.BackgroundColorStyle = BackgroundColorStyle.Linear;

            SourceGrid.Cells.Views.ColumnHeader view = new SourceGrid.Cells.Views.ColumnHeader();

            grid.Rows.Insert(0);

            SourceGrid.Cells.Views.ColumnHeader headerView = new SourceGrid.Cells.Views.ColumnHeader();
            headerView.Font = new Font(grid.Font, FontStyle.Regular);
            headerView.Background = headerElement;
            headerView.ForeColor = Color.White;

            ColumnHeader headerCell;

            headerCell = new ColumnHeader("Address"); headerCell.AutomaticSortEnabled = false;
            grid[0, 0] = headerCell;
            grid[0, 0].View = headerView;

            headerCell = new ColumnHeader("Variable name"); headerCell.AutomaticSortEnabled = false;
            grid[0, 1] = headerCell;
            grid[0, 1].View = headerView;

            headerCell = new ColumnHeader("Register type"); headerCell.AutomaticSortEnabled = false;
            grid[0, 2] = headerCell;
            grid[0, 2].View = headerView;

            headerCell = new ColumnHeader("Function"); headerCell.AutomaticSortEnabled = false;
            grid[0, 3] = headerCell;
            grid[0, 3].View = headerView;

            headerCell = new ColumnHeader("Variable type"); headerCell.AutomaticSortEnabled = false;
            grid[0, 4] = headerCell;
            grid[0, 4].View = headerView;

            headerCell = new ColumnHeader("Size"); headerCell.AutomaticSortEnabled = false;
            grid[0, 5] = headerCell;
            grid[0, 5].View = headerView;

            ValueChangedEvent VerbProvider = new ValueChangedEvent(this);
            grid.Controller.AddController(VerbProvider);

        }
        /// <summary>
        /// The header must exist before FillGrid, which keeps row 0 and removes only the rows after
        /// it.
        /// </summary>
        void FillForm(object sender, EventArgs e)
        {
            CreateHeader();
            grid.MinimumWidth = 50;
            grid.AutoSizeCells();
            grid.AutoStretchColumnsToFitWidth = true;
            grid.Columns.StretchToFit();
            FillGrid(currentuid);
            // Item i-1 holds address i, and the selection handler reads the address from the text,
            // not from the index.
            for (int i = 1; i < 256; i++) cbUID.Items.Add(i);
            // Moving from no selection to index 0 raises SelectedIndexChanged. The handler saves
            // the grid just loaded for address 0 back into vars[0] and then shows address 1.
            cbUID.SelectedIndex = 0;
        }
        /// <summary>
        /// Removes every data row, then adds one row per variable in the dictionary's enumeration
        /// order. An address with no list entry (uid &gt;= vars.Count) leaves the grid empty.
        /// </summary>
        void FillGrid(int uid)
        {
            while (grid.Rows.Count > 1) grid.Rows.Remove(grid.Rows.Count - 1);
            if (uid < vars.Count)
                foreach (KeyValuePair<string, Variable> Var in vars[uid])
                {
                    Int32 Row = grid.RowsCount;
                    grid.Rows.Insert(Row);
                    Variable V = Var.Value;
                    grid[Row, 0] = new Cell(V.Addr, AddrEditor);
                    grid[Row, 1] = new Cell(V.Name, typeof(string));
                    grid[Row, 2] = new Cell(RegisterTypes[V.RegType], RegTypeEditor);
                    // Coil and DiscreteInput rows get the Bit-only editor and all others get the
                    // word types, the same split that ValueChangedEvent applies after an edit.
                    grid[Row, 3] = new Cell(V.Type, ((V.RegType == Variable.RegisterType.Coil || V.RegType == Variable.RegisterType.DiscreteInput)) ? (EditorBase)FunctionEditor : (EditorBase)VarTypeEditor);
                    grid[Row, 4] = new Cell(V.Format, FormatEditor);
                    grid[Row, 5] = new Cell(V.Size, typeof(int));
                }
            for (int i = 0; i < grid.ColumnsCount; i++)   //Set auto-size mode for all columns
                grid.Columns[i].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch | SourceGrid.AutoSizeMode.EnableAutoSizeView;
        }
        /// <summary>
        /// Always removes row 1, because each removal shifts the next data row up into that place;
        /// the header at row 0 stays.
        /// </summary>
        void DelAllClick()
        {
            int num = grid.RowsCount;
            if (num == 1) return;
            for (int i = 1; i < num; i++) grid.Rows.Remove(1);
            Modified = true;
        }
        /// <summary>
        /// Editors are set up here, before Load runs FillForm. DropDownList restricts every combo
        /// to its listed values.
        /// </summary>
        public VariablesEditor(List<Dictionary<string, Variable>> vars)
        {
            InitializeComponent();
            Modified = false;
            this.vars = vars;
            AddrEditor.MinimumValue = 0;
            AddrEditor.MaximumValue = nMaxCH;
            AddrEditor.KeyPress += Integer_KeyPress;
            RegTypeEditor.StandardValues = RegisterTypes.Values.ToArray();
            RegTypeEditor.EditableMode = EditableMode.Focus | EditableMode.AnyKey | EditableMode.SingleClick | EditableMode.F2Key;
            RegTypeEditor.Control.DropDownStyle = ComboBoxStyle.DropDownList;
            FunctionEditor.StandardValues = new string[] { "Bit" };
            FunctionEditor.EditableMode = EditableMode.Focus | EditableMode.AnyKey | EditableMode.SingleClick | EditableMode.F2Key;
            FunctionEditor.Control.DropDownStyle = ComboBoxStyle.DropDownList;
            VarTypeEditor.StandardValues = new string[] { "Int16", "UInt16", "Int32", "UInt32", "Float" };
            VarTypeEditor.EditableMode = EditableMode.Focus | EditableMode.AnyKey | EditableMode.SingleClick | EditableMode.F2Key;
            VarTypeEditor.Control.DropDownStyle = ComboBoxStyle.DropDownList;
            // Format choices are the names of Variable.DataFormat, which SaveVariables later
            // writes into the definition string.
            FormatEditor.StandardValues = Enum.GetNames(typeof(Variable.DataFormat));
            FormatEditor.EditableMode = EditableMode.Focus | EditableMode.AnyKey | EditableMode.SingleClick | EditableMode.F2Key;
            FormatEditor.Control.DropDownStyle = ComboBoxStyle.DropDownList;


        }
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the address selector above the grid and the four buttons in the bottom panel,
        /// and hooks Load to FillForm.
        /// </summary>
        void InitializeComponent()
        {

            this.grid = new SourceGrid.Grid();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.cbUID = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.bDel = new System.Windows.Forms.Button();
            this.bDef = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.EnableSort = true;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid.Size = new System.Drawing.Size(612, 263);
            this.grid.TabIndex = 0;
            this.grid.TabStop = true;
            this.grid.ToolTipText = "";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.AutoScrollMinSize = new System.Drawing.Size(0, 40);
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.bOK);
            this.splitContainer1.Panel2.Controls.Add(this.bCancel);
            this.splitContainer1.Panel2.Controls.Add(this.bDef);
            this.splitContainer1.Panel2.Controls.Add(this.bDel);
            this.splitContainer1.Size = new System.Drawing.Size(612, 380);
            this.splitContainer1.SplitterDistance = 310;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.cbUID);
            this.splitContainer2.Panel1.Controls.Add(this.label22);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.grid);
            this.splitContainer2.Size = new System.Drawing.Size(612, 310);
            this.splitContainer2.SplitterDistance = 43;
            this.splitContainer2.TabIndex = 1;
            // 
            // cbUID
            // 
            this.cbUID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUID.FormattingEnabled = true;
            this.cbUID.Location = new System.Drawing.Point(74, 12);
            this.cbUID.Name = "cbUID";
            this.cbUID.Size = new System.Drawing.Size(74, 20);
            this.cbUID.TabIndex = 47;
            this.cbUID.SelectedIndexChanged += new System.EventHandler(this.cbUID_SelectedIndexChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(12, 16);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(53, 12);
            this.label22.TabIndex = 46;
            this.label22.Text = "Bus AP:";
            // 
            // bDel
            // 
            this.bDel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.bDel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bDel.Location = new System.Drawing.Point(178, 19);
            this.bDel.Name = "bDel";
            this.bDel.Size = new System.Drawing.Size(89, 35);
            this.bDel.TabIndex = 4;
            this.bDel.Text = "Delete";
            this.bDel.Click += new System.EventHandler(this.bDel_Click);
            // 
            // bDef
            // 
            this.bDef.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.bDef.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bDef.Location = new System.Drawing.Point(69, 19);
            this.bDef.Name = "bDef";
            this.bDef.Size = new System.Drawing.Size(89, 35);
            this.bDef.TabIndex = 3;
            this.bDef.Text = "Add variable";
            this.bDef.Click += new System.EventHandler(this.bDef_Click);
            // 
            // bCancel
            // 
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.bCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bCancel.Location = new System.Drawing.Point(423, 19);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(89, 35);
            this.bCancel.TabIndex = 6;
            this.bCancel.Text = "Cancel";
            this.bCancel.Click += new System.EventHandler(this.CancelClick);
            // 
            // bOK
            // 
            this.bOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.bOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bOK.Location = new System.Drawing.Point(314, 19);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(89, 35);
            this.bOK.TabIndex = 5;
            this.bOK.Text = "Apply";
            this.bOK.Click += new System.EventHandler(this.OkClick);
            // 
            // VariablesEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(612, 380);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "VariablesEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PLC Basic Variables Setting";
            this.Load += new System.EventHandler(this.FillForm);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Only the shown address is saved here. The other addresses were saved when the selector
        /// moved away from them.
        /// </summary>
        void OkClick(object sender, EventArgs e)
        {
            SaveVariables(currentuid);
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Rebuilds the device's dictionary from the grid, starting at row 1 because row 0 is the
        /// header. vars must already hold an entry at currentuid. Rows without an address or name
        /// are dropped. Of rows with the same name, the last one is kept.
        /// </summary>
        void SaveVariables(byte currentuid)
        {
            vars[currentuid].Clear();
            for (int i = 1; i < grid.RowsCount; i++)
            {
                if (grid[i, 0].Value == null || grid[i, 1].Value == null || grid[i, 0].Value.ToString() == "" || grid[i, 1].Value.ToString() == "") continue;
                string addr = grid[i, 0].Value.ToString();
                string name = grid[i, 1].Value.ToString();
                string regtypedesc = grid[i, 2].Value == null ? "" : grid[i, 2].Value.ToString();
                string type = grid[i, 3].Value.ToString();
                string format = grid[i, 4].Value.ToString();
                string size = grid[i, 5].Value == null ? "1" : grid[i, 5].Value.ToString();
                // When the text matches no entry, such as an empty cell, FirstOrDefault returns
                // the enum's default value.
                var regtype = RegisterTypes.Where(p => p.Value == regtypedesc).Select(x => x.Key).FirstOrDefault();

                // For example, address 100, name Temp, "Input Register", UInt16 and size 2 give
                // "100,Temp,InputRegister,UInt16,<format name>,2".
                vars[currentuid][name] = new Variable(currentuid, string.Format("{0},{1},{2},{3},{4},{5}", addr, name, regtype, type, format, size));
            }
        }

        void CancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Allows backspace, and a digit only if adding it to the end of the current text keeps the
        /// value at or below nMaxCH. For example, "6553" followed by '6' gives 65536 and is
        /// rejected. Every other character is suppressed.
        /// </summary>
        private void Integer_KeyPress(object sender, KeyPressEventArgs e)
        {
            string str = AddrEditor.Control.Text;

            bool keyPressIsNumber = e.KeyChar >= '0' && e.KeyChar <= '9';
            if (keyPressIsNumber)       //If is a number verify if the resulting number is valid  
                keyPressIsNumber = Convert.ToInt32(str + e.KeyChar.ToString()) <= nMaxCH;

            e.Handled = !(((e.KeyChar == (char)8)) ||   // BackSpace
                            keyPressIsNumber);        //Number;
        }

        /// <summary>
        /// Saves before currentuid changes, so edits go to the address they were made under and are
        /// not lost when the grid is refilled.
        /// </summary>
        private void cbUID_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveVariables(currentuid);
            currentuid = Convert.ToByte(cbUID.Text);
            FillGrid(currentuid);
        }

    }

}
