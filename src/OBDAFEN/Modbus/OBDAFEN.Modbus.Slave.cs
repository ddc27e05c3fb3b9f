/*
 * Turns a WinForms user control into a Modbus RTU slave that answers requests arriving on a serial
 * port from four in-memory tables: coils, discrete inputs, input registers and holding registers.
 * Start opens the port, builds a ModbusServer with the RTU codec, gets a listener for it and
 * routes each request through IListener_ServeCommand, which calls CommandIsValid and then either
 * LoadCommandFromLocalMemory for reads or SaveCommandToLocalMemory for writes. Serial and log
 * settings live in private fields that are filled from an ini file by LoadSettings, written back
 * by SaveSettings, and copied to and from the configuration controls. Handlers that may run off
 * the UI thread change controls only through BeginInvoke, and only once the window handle exists.
 * Traffic and errors go through ErrMsg to AddLog, which feeds the log list and, optionally, a
 * daily log file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using ModbusLib;
using ModbusLib.Protocols;
using Nini.Config;
using StringLookup = OBDAFEN.Modbus.StringResources.StringLookup;

namespace OBDAFEN.Modbus
{
    /// <summary>
    /// The tables and their viewing windows are public, so other code can read or seed values
    /// directly. The grids show 20 addresses at a time starting from each page's NumericUpDown
    /// value, and request handlers refresh a grid row only when the written address falls inside
    /// that window.
    /// </summary>
    [ProvideToolboxControl("OBDAFEN Controls", false)]
    public class vmModbusRtuSlave : UserControl
    {
        /// <summary>
        /// Each table is indexed directly by Modbus address, and every slot is created in the
        /// constructor so that handlers can set .val without null checks. The arrays hold 65535
        /// entries, so indexes run from 0 to 65534.
        /// </summary>
        public RegInt16Val[] _holdingRegisters;
        public RegInt16Val[] _inputRegisters;
        public RegBoolVal[] _coils;
        public RegBoolVal[] _discreteInputs;
        /// <summary>
        /// These mirror the four NumericUpDown start values. They are set only by the matching
        /// ValueChanged handlers and start at 0.
        /// </summary>
        public UInt16 startingAddressDiscreteInputs;
        public UInt16 startingAddressCoils;
        public UInt16 startingAddressHoldingRegisters;
        public UInt16 startingAddressInputRegisters;
        /// <summary>
        /// locker_coils guards coil writes and the bit packing of coils and discrete inputs.
        /// locker_register guards holding-register writes.
        /// </summary>
        object locker_coils = new object();
        object locker_register = new object();
        #region 配置属性
        #region 属性-状态
        string _errMsg;
        [Browsable(false)]
        public string ErrMsg
        {
            get { return _errMsg; }
            // Every assignment is passed to AddLog, even when it repeats the previous message.
            // Setting this property is how received and sent frames and Start failures reach the
            // log.
            set
            {
                _errMsg = value;
                AddLog(_errMsg);
            }
        }
        [Description("是否进行仿真测试"), Category("连接")]
        public bool Simulate { get; set; } = false;
        /// <summary>
        /// A null port counts as closed. Start and Stop use this value as their only running check.
        /// </summary>
        [Description("串口打开状态"), Category("连接")]
        public bool IsOpen
        {
            get
            {
                return (_serialPort != null) && _serialPort.IsOpen;
            }
        }
        #endregion
        #region 串口设置
        /// <summary>
        /// This is a snapshot taken in the constructor. CheckLogDir adds from the same snapshot, so
        /// ports attached later do not appear.
        /// </summary>
        string[] _portNames = new string[0];
        /// <summary>
        /// An empty name makes Start return false without trying to open anything.
        /// </summary>
        string _serialPortName = "";
        /// <summary>
        /// These defaults stay in effect until LoadSettings or a combo box selection replaces them,
        /// and they are read only once, when Start builds the SerialPort.
        /// </summary>
        int _baudrate = 9600;
        System.IO.Ports.Parity _parity = System.IO.Ports.Parity.None;
        int _databits = 8;
        System.IO.Ports.StopBits _stopBits = System.IO.Ports.StopBits.One;
        #endregion
        #region Modbus设置
        byte _slaveid = 0x01;
        [Description("从设备ID号"), Category("连接")]
        public byte SlaveID
        {
            get { return _slaveid; }
            // The field changes at once, and the text box is updated later on the UI thread. Its
            // TextChanged handler then writes the same value back. Start reads SlaveID once to set
            // the server Address, so a change made while running takes effect only after a Stop
            // and a new Start.
            set
            {
                _slaveid = value;
                if (IsHandleCreated)
                    this.BeginInvoke(new Action(delegate { textBoxSlaveId.Text = _slaveid.ToString(); }));
            }
        }
        #endregion
        #region 显示
        bool _showTransContents = false;
        [Description("在测试页显示收发的内容信息。在选择不显示时，也可记录到日志文件。"), Category("连接")]
        public bool ShowTransContents
        {
            get { return _showTransContents; }
            // This only controls whether frames appear in the Testing lists. onRecived and onSent
            // still pass every frame to ErrMsg, so they are logged either way.
            set
            {
                _showTransContents = value;
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new Action(delegate
                    {
                        checkBoxShowTrans.Checked = _showTransContents;
                    }));
                }
            }
        }
        bool _saveLog = false;
        [Category("日志"), Description("是否保存日志到指定目录中，文件名为控件名+年月日的文本文件")]
        public bool SaveToLogFile {
            get { return checkBoxSaveLog.Checked; }
            set { checkBoxSaveLog.Checked = value; }
        }
        bool _log = false;
        [Description("是否显示日志到日志页面"), Category("日志")]
        public bool EnableLog
        {
            get { return _log; }
            // _log gates AddLog as a whole. When it is false, neither the log list nor the log
            // file receives anything.
            set {
                _log = value;
                if (IsHandleCreated)
                    this.BeginInvoke(new Action(delegate
                    {
                        checkBoxEnableLog.Checked = _log;
                    }));
            }
        }
        /// <summary>
        /// This default matches the designer text of textBoxLogPath, so the field and the box agree
        /// before any settings are loaded.
        /// </summary>
        string _logFilePath = @"c:/@logs";
        [Category("日志"), Description("用于存放日志文件的文件夹，如果不存在，则创建之")]
        public string LogFilePath
        {
            get { return _logFilePath; }
            set {
                _logFilePath = value;
                if (IsHandleCreated)
                    this.BeginInvoke(new Action(delegate
                    {
                        textBoxLogPath.Text = _logFilePath;
                    }));
            }
        }
        /// <summary>
        /// This line limit is saved to and loaded from the ini file. AddLog reads the limit from
        /// textBoxLogSize instead, and falls back to 30 when that text is not a number.
        /// </summary>
        int _logSz = 30;
        Rectangle _collapseRect;
        Point _mouseLocation;
        /// <summary>
        /// A value of 0 means expanded. Any other value is the height to restore, so Collapse is
        /// derived from this field alone.
        /// </summary>
        int _restoreHeight = 0;
        [Description("缩小或还原显示"), Category("显示")]
        public bool Collapse {
            get { return _restoreHeight > 0; }
            set
            {
                // Collapsing keeps only the tab headers and the status strip visible. For example,
                // with a tab strip ending at 22 px and the 22 px status strip, the height becomes
                // 44. The height before collapsing is saved first so it can be restored.
                if (value && _restoreHeight == 0)
                {
                    Rectangle rSelectTab = tabControl.GetTabRect(0);
                    _restoreHeight = this.Height;
                    this.Height = rSelectTab.Bottom + statusStrip.Height;
                    this.BringToFront();
                }

                // Resetting the field to 0 after restoring lets the next collapse save a fresh
                // height.
                if (!value && _restoreHeight > 0)
                {
                    this.Height = _restoreHeight;
                    _restoreHeight = 0;
                }
                // Repainting lets vmModbusRtuSlave_Paint draw the toggle marker in its collapsed
                // or expanded shape.
                this.Invalidate();
            }
        }
        #endregion
        #endregion
        #region 控件内部用变量
        /// <summary>
        /// Start creates the listener and Stop aborts it and sets it to null. A listener exists
        /// only between a successful Start and the next Stop.
        /// </summary>
        ICommServer listener;
        System.IO.Ports.SerialPort _serialPort;
        Thread _lisenThread;
        CancellationTokenSource _cts = new CancellationTokenSource();
        AutoResetEvent _are = new AutoResetEvent(false);
        /// <summary>
        /// This lock makes SaveLog_inThread's open, write and close run one caller at a time, so
        /// lines from concurrent callers do not interleave in the log file.
        /// </summary>
        object _sync = new object();
        #endregion
        #region 属性-启动标记
        bool _isStarted = false;
        [Description("True:已经启动监听状态"), Category("连接"), Browsable(false)]
        public bool IsStarted { get { return _isStarted; } }
        #endregion
        #region 界面控件
        /// <summary>
        /// This container holds designer components such as the timer and is disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        private TabControl tabControl;
        private TabPage tabPageConfig;
        private GroupBox groupBoxLog;
        private System.Windows.Forms.CheckBox checkBoxEnableLog;
        private TextBox textBoxLogSize;
        private Label labelLogSize;
        private TextBox textBoxLogPath;
        private Label labelLogPath;
        private System.Windows.Forms.CheckBox checkBoxSaveLog;
        public TabPage tabPageTesting;
        private System.Windows.Forms.CheckBox checkBoxShowTrans;
        private PictureBox pictureBoxStatus;
        private TabPage tabPageLog;
        private Button buttonOpenLogFile;
        private Button buttonClearLog;
        private ListBox listBoxLog;
        private TabPage tabPageAbout;
        private PictureBox pictureBoxLogo;
        private Label labelTitle;
        private LinkLabel linkLabelHome;
        private Label labelCopyright;
        private Label lbVersion;
        private Label labelProduct;
        private TabPage tabPageDiscreteInputs;
        private TabPage tabPageCoils;
        private TabPage tabPageInputRegisters;
        private TabPage tabPageHoldingRegisters;
        private Button buttonClearSent;
        private Button buttonClearReceived;
        private Label labelClient;
        private ComboBox comboBoxClient;
        private ListBox listBoxSent;
        private Label labelSent;
        private Label labelRemote;
        private Label labelReceived;
        private ListBox listBoxReceived;
        private Button buttonOpen;
        private System.Windows.Forms.Timer timer;
        private SplitContainer splitContainerDiscreteInputs;
        private Label labelDiscreteInputsStart;
        private NumericUpDown numericDiscreteInputsStart;
        private SplitContainer splitContainerCoils;
        private Label labelCoilsStart;
        private NumericUpDown numericCoilsStart;
        private SplitContainer splitContainerInputRegisters;
        private Label labelInputRegistersStart;
        private NumericUpDown numericInputRegistersStart;
        private SplitContainer splitContainerHoldingRegisters;
        private Label labelHoldingRegistersStart;
        private NumericUpDown numericHoldingRegistersStart;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private GroupBox groupBoxSerial;
        private ComboBox comboBoxBaudrate;
        private Label labelPort;
        private ComboBox comboBoxPort;
        private Label labelBaudrate;
        private ComboBox comboBoxParity;
        private ComboBox comboBoxStopBits;
        private Label labelDataBits;
        private ComboBox comboBoxDataBits;
        private Label labelStopBits;
        private Label labelParity;
        private TextBox textBoxSlaveId;
        private Label labelSlaveId;
        private SourceGrid.Grid gridCoils;
        private SourceGrid.Grid gridDiscreteInputs;
        private SourceGrid.Grid gridInputRegisters;
        private SourceGrid.Grid gridHoldingRegisters;
        #endregion
        public vmModbusRtuSlave()
        {
            // 65535 slots cover indexes 0 to 65534. CommandIsValid rejects any request whose span
            // would reach past this range.
            _holdingRegisters = new RegInt16Val[65535];
            _inputRegisters = new RegInt16Val[65535];
            _coils = new RegBoolVal[65535];
            _discreteInputs = new RegBoolVal[65535];
            startingAddressDiscreteInputs = 0;
            startingAddressCoils = 0;
            startingAddressHoldingRegisters = 0;
            startingAddressInputRegisters = 0;

            // The designer controls must exist before the version label and the port combo box are
            // filled below.
            InitializeComponent();

            var version = Assembly.GetExecutingAssembly().GetName().Version;
            lbVersion.Text = "ver " + version.Major + "." + version.Minor + "." + version.Build + "." + version.Revision;

            _portNames = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string s in _portNames)
                comboBoxPort.Items.Add(s);
            // Each slot's addr equals its index, and the grids' address column prints addr in hex.
            // The loop also gives every value a defined start of false or 0.
            for (int i= 0;i < 65535;i++)
            {
                _coils[i]= new RegBoolVal { addr = i, val = false } ;
                _discreteInputs[i] = new RegBoolVal { addr = i, val = false };
                _inputRegisters[i] = new RegInt16Val { addr = i, val = 0 };
                _holdingRegisters[i] = new RegInt16Val { addr = i, val = 0 };
            }    
        }

        #region main button click
        [MethodImpl(MethodImplOptions.NoInlining)]
        void buttonOpen_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // The caption decides the action. Start changes it to "关闭" through BeginInvoke, so the
            // change appears after this handler returns, and a failed Start leaves it as "打开".
            // Stop changes it back.
            if (buttonOpen.Text == "打开")
                Start();
            else
                Stop();
            Cursor = Cursors.Default;
            // Refreshing the Testing page runs pictureBox1_Paint, which redraws the status lamp
            // for the new IsOpen state.
            tabPageTesting.Refresh();
        }
        #endregion
        #region 收发事件响应
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onRecived(byte[] b, int length, string ip)
        {
            // Only the first length bytes are formatted, each as two hex digits and a space. For
            // example, {0x01, 0x03} gives "01 03 ".
            var hex = new StringBuilder(b.Length * 2);
            for (int i = 0; i < length; i++)
                hex.AppendFormat("{0:X2} ", b[i]);

            // The frame is logged whether or not ShowTransContents is on.
            ErrMsg = $"Recv:{hex}";
            if (_showTransContents && IsHandleCreated)
            {
                // The StringBuilder object itself is added as the list item, and the ListBox
                // displays its ToString(). The list keeps at most 50 frames and drops the oldest
                // one.
                this.BeginInvoke(new Action(delegate
                {
                    labelRemote.Text = ip;
                    listBoxReceived.BeginUpdate();
                    listBoxReceived.Items.Add(hex);
                    if (listBoxReceived.Items.Count > 50)
                        listBoxReceived.Items.RemoveAt(0);
                    // This scrolls to the newest line. With the list's 112 px height and 12 px
                    // items, 9 rows are visible, so at 50 items TopIndex is 50 - 9 + 1 = 42.
                    listBoxReceived.TopIndex = listBoxReceived.Items.Count - (listBoxReceived.Height / listBoxReceived.ItemHeight) + 1;
                    listBoxReceived.EndUpdate();
                }));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onSent(byte[] b, int length, string ip)
        {
            // Unlike onRecived, this loop formats every byte in b without using length, so the
            // whole buffer appears in the list and the log.
            var hex = new StringBuilder(b.Length * 2);
            foreach (byte bt in b)
                hex.AppendFormat("{0:X2} ", bt);

            ErrMsg = $"Send:{hex}";
            if (_showTransContents && IsHandleCreated)
            {
                this.BeginInvoke(new Action(delegate
                {
                    labelRemote.Text = ip;
                    listBoxSent.BeginUpdate();
                    listBoxSent.Items.Add(hex);
                    if (listBoxSent.Items.Count > 50)
                        listBoxSent.Items.RemoveAt(0);
                    listBoxSent.TopIndex = listBoxSent.Items.Count - (listBoxSent.Height / listBoxSent.ItemHeight) + 1;
                    listBoxSent.EndUpdate();
                }));
            }
        }
        #endregion
        #region ModbusCore Interface
        /// <summary>
        /// 将当前连接的电脑从机数据写到从机内部存储当中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IListener_ServeCommand(object sender, ModbusLib.ServeCommandEventArgs e)
        {
            // The handler answers only by changing this command object. Reads fill Data, and
            // rejected requests get a nonzero ExceptionCode.
            var command = (ModbusCommand)e.Data.UserData;
            switch (command.FunctionCode)
            {
                // Function codes 0x01 to 0x04 are reads. They are served only when CommandIsValid
                // has left ExceptionCode at 0.
                case 0x01:
                case 0x02:
                case 0x03:
                case 0x04:
                    {
                        if (CommandIsValid(command))
                            LoadCommandFromLocalMemory(ref command);
                    }
                    break;
                // Function codes 0x05, 0x06, 0x0F and 0x10 are writes, and they reach the tables
                // only after the same validity check.
                case 0x05:
                case 0x06:
                case 0x0F:
                case 0x10:
                    {
                        if (CommandIsValid(command))
                            SaveCommandToLocalMemory(command);
                    }
                    break;
                // Codes 0x07 and 0x68 are accepted without touching any data or setting an
                // exception code.
                case 0x07:
                    break;
                case 0x68:
                    break;
                default:
                    command.ExceptionCode = 1; //非法功能码则返回异常
                    break;
            }
        }
        /// <summary>
        /// 从从机内部存储从读取指令信息
        /// </summary>
        /// <param name="command"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadCommandFromLocalMemory(ref ModbusCommand command,RegBoolVal[] coils)
        {
            // Each ushort in Data carries 16 points, so the number of words is Count / 16 rounded
            // up. The first 8 points fill the high byte, with point j in bit j, and the next 8
            // fill the low byte. For Count = 10 with points 0 and 9 on, this gives one word: high
            // 0x01, low 0x02, so Data[0] = 0x0102. The words are written into the existing
            // command.Data, which must already hold bytesCount entries.
            int bytesCount = (command.Count + 16 - 1) / 16;
            lock (locker_coils)
            {
                // tmp_i walks the table from Offset. tmp_j counts the points packed so far, so the
                // inner loops stop partway through the last word.
                int tmp_i = command.Offset;

                for (int i = 0, tmp_j = 0; i < bytesCount; i++)
                {
                    int highByte = 0, lowByte = 0;
                    for (int j = 0; j < 8 && tmp_j < command.Count; j++, tmp_j++, tmp_i++)
                    {
                        if (coils[tmp_i].val)
                            highByte |= (0x01 << j);
                        else
                            highByte &= ~(0x01 << j);
                    }
                    for (int j = 0; j < 8 && tmp_j < command.Count; j++, tmp_j++, tmp_i++)
                    {
                        if (coils[tmp_i].val)
                            lowByte |= (byte)(0x01 << j);
                        else
                            lowByte &= (byte)(~(0x01 << j));
                    }
                    command.Data[i] = (UInt16)((highByte << 8) | lowByte);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadCommandFromLocalMemory(ref ModbusCommand command)
        {
            // Coils (0x01) and discrete inputs (0x02) share the bit packer above. Register reads
            // allocate a fresh Data array of Count words and copy raw 16-bit patterns, so a stored
            // -1 is sent as 0xFFFF.
            if (command.FunctionCode == 0x01)
                LoadCommandFromLocalMemory(ref command, _coils);
            if (command.FunctionCode == 0x02)
                LoadCommandFromLocalMemory(ref command, _discreteInputs);
            if (command.FunctionCode == 0x04)
            {
                command.Data = new ushort[command.Count];
                for (int i = 0; i < command.Count; i++)
                    command.Data[i] = (ushort)_inputRegisters[command.Offset + i].val;

            }
            if (command.FunctionCode == 0x03)
            {
                command.Data = new ushort[command.Count];
                for (int i = 0; i < command.Count; i++)
                    command.Data[i] = (ushort)_holdingRegisters[command.Offset + i].val;
            }
        }
        /// <summary>
        /// 将当前连接的电脑写指令信息保存到从机内部存储当中
        /// </summary>
        /// <param name="command"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveCommandToLocalMemory(ModbusCommand command)
        {
            int i, j;
            switch (command.FunctionCode)
            {
                #region 0x05--Write Coil
                case 0x05:
                    {
                        // CommandIsValid has already limited Data[0] to 0x0000 or 0xFF00, so any
                        // nonzero value turns the coil on. An address outside the table returns
                        // silently and touches neither the data nor the grid.
                        int idx = command.Offset;
                        if (idx < 0 || idx >= _coils.Length)
                            return;
                        lock (locker_coils)
                        {
                            _coils[idx].val = command.Data[0] != 0;
                        }
                        if (IsHandleCreated)
                            this.BeginInvoke(new Action(delegate
                            {
                                // Grid row 0 is the header, so an address appears at row idx -
                                // start + 1. For example, with start = 100, address 105 is row 6.
                                // Addresses outside the 20-row window are not drawn.
                                int start = (int)numericCoilsStart.Value;
                                if (idx >= start && idx < start + 20)
                                {
                                    if (idx < _coils.Length)
                                        gridCoils[idx - start + 1, 1].Value = _coils[idx].val;
                                }
                            }));
                    }
                    break;
                #endregion
                #region 0x0F--Write Multiple Coils 
                case 0x0F:
                    {
                        // The word layout mirrors the packer in LoadCommandFromLocalMemory: each
                        // word's high byte holds the first 8 coils and its low byte the next 8.
                        // For Count = 3 and Data[0] = 0x0500, the high byte 0x05 turns coils
                        // Offset and Offset+2 on and Offset+1 off, and the low byte is never read.
                        int bytesCnt = (command.Count + 16 - 1) / 16;
                        int idx = command.Offset;
                        lock (locker_coils)
                        {
                            int hi = 0, lo = 0;
                            i = 0; j = 0;
                            for (; i < bytesCnt; i++)
                            {
                                hi = (command.Data[i] >> 8) & 0xff;
                                lo = command.Data[i] & 0xff;
                                int k = 0;
                                while (k < 8 && j < command.Count)
                                {
                                    _coils[idx++].val = ((hi & (1 << k)) == 0) ? false : true;
                                    k++;
                                    j++;
                                }
                                k = 0;
                                while (k < 8 && j < command.Count)
                                {
                                    _coils[idx++].val = ((lo & (1 << k)) == 0) ? false : true;
                                    k++;
                                    j++;
                                }
                                if (i >= _coils.Length)
                                {
                                    break;
                                }
                            }
                        }
                        // After the loop, idx is one past the last coil written, so the refresh
                        // below covers exactly the range that was written.
                        if (IsHandleCreated)
                            this.BeginInvoke(new Action(delegate
                            {
                                int start = (int)numericCoilsStart.Value;
                                for (int k = command.Offset; k < idx; k++)
                                {
                                    if (k >= start && k < start + 20)
                                    {
                                        gridCoils[k - start + 1, 1].Value = _coils[k].val;
                                    }
                                }

                            }));
                    }
                    break;
                #endregion
                #region 0x06--Write Holding Register
                case 0x06:
                    {
                        int idx = command.Offset;
                        if (idx < 0 || idx >= _holdingRegisters.Length)
                            return;
                        lock (locker_register)
                        {
                            // The 16-bit value is stored as a signed short, so 0xFFFF is kept and
                            // shown as -1.
                            _holdingRegisters[idx].val = (short)command.Data[0];
                        }
                        if (IsHandleCreated)
                            this.BeginInvoke(new Action(delegate
                            {
                                int start = (int)numericHoldingRegistersStart.Value;
                                if (idx >= start && idx < start + 20)
                                    gridHoldingRegisters[idx - start + 1, 1].Value = _holdingRegisters[idx].val;
                            }));
                    }
                    break;
                #endregion
                #region 0x10--Write Multiple Holding Register
                case 0x10:
                    {
                        lock (locker_register)
                        {
                            // Count words are copied starting at Offset. The only range check is
                            // CommandIsValid's Offset + 1 + Count limit.
                            int idx = command.Offset;
                            for (i = 0; i < command.Count; i++)
                            {
                                _holdingRegisters[idx++].val = (short)command.Data[i];
                                if (i >= _coils.Length)
                                {
                                    break;
                                }
                            }
                        }
                        if (IsHandleCreated)
                            this.BeginInvoke(new Action(delegate
                            {
                                int start = (int)numericHoldingRegistersStart.Value;
                                for (int k = command.Offset; k < command.Offset + command.Count; k++)
                                {
                                    if (k >= start && k < start + 20)
                                    {
                                        gridHoldingRegisters[k - start + 1, 1].Value = _holdingRegisters[k].val;
                                    }
                                }
                            }));
                    }
                    break;
                    #endregion
            }
        }
        /// <summary>
        /// 验证请求是否有效
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CommandIsValid(ModbusCommand command)
        {
            // The checks run in order and a later one overwrites an earlier code, so an address
            // error (2) wins over a count error (3) when both apply. The method returns true only
            // when ExceptionCode ends at 0.
            switch (command.FunctionCode)
            {
                case 0x01:
                case 0x02:
                    // Bit reads allow 1 to 2000 (0x07D0) points.
                    if (command.Count < 0x0001 || command.Count > 0x07d0)
                        command.ExceptionCode = 3;
                    // For example, Offset 65530 with Count 5 gives 65536, which exceeds 65535, so
                    // it gets code 2. Offset 65529 with Count 5 passes and reaches address 65533.
                    if (command.Offset + 1 + command.Count > 65535 || command.Offset < 0)
                        command.ExceptionCode = 2;
                    break;
                case 0x03:
                case 0x04:
                    // Register reads allow 1 to 125 (0x007D) registers.
                    if (command.Count < 0x0001 || command.Count > 0x007D)
                        command.ExceptionCode = 3;
                    if (command.Offset + 1 + command.Count > 65535 || command.Offset < 0)
                        command.ExceptionCode = 2;
                    break;
                case 0x05:
                    // A single-coil write accepts only 0x0000 for off and 0xFF00 for on. Any other
                    // value gets code 3.
                    if ((command.Data[0] != 0x00) & (command.Data[0] != 0xFF00))
                        command.ExceptionCode = 3;
                    if (command.Offset + 1 + command.Count > 65535 || command.Offset < 0)
                        command.ExceptionCode = 2;
                    break;
                case 0x06:
                    if ((command.Data[0] < 0) & (command.Data[0] > 65535))
                        command.ExceptionCode = 3;
                    if (command.Offset + 1 + command.Count > 65535 || command.Offset < 0)
                        command.ExceptionCode = 2;
                    break;
                case 0x0F:
                case 0x10:
                    // Multiple-coil and multiple-register writes share the same count limit here.
                    if (command.Count == 0x0000 || command.Count > 0x07B0)
                        command.ExceptionCode = 3;      //客户端请求的线圈数量不允许超过1968
                    if (command.Offset + 1 + command.Count > 65535 || command.Offset < 0)
                        command.ExceptionCode = 2;      //客户端请求的线圈起始地址和偏移量之和超过了预设最大线圈个数65535
                    break;
                default:
                    command.ExceptionCode = 1;
                    break;
            }
            return command.ExceptionCode == 0;
        }
        #endregion
        #region Load Save
        /// <summary>
        /// 检测日志目录是否存在。不存在则创建之。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CheckLogDir()
        {
            // A directory that cannot be created is reported only on the console, and the method
            // goes on to refresh the controls.
            try
            {
                if (!System.IO.Directory.Exists(LogFilePath))
                    System.IO.Directory.CreateDirectory(LogFilePath);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message + "ダイレクトリ作成失敗しました．" + LogFilePath);
            }
            // This pushes every cached setting into its control, so it must run after the fields
            // are loaded. Setting these controls fires their change handlers, which write the same
            // values back into the fields.
            if (IsHandleCreated)
                this.BeginInvoke(new Action(delegate
                {
                    if (_portNames.Length != 0)
                    {
                        foreach (string s in _portNames)
                            if (!comboBoxPort.Items.Contains(s))
                                comboBoxPort.Items.Add(s);
                    }
                    comboBoxPort.Text = _serialPortName;
                    // The display strings here must match the combo box items,
                    // comboBoxParity_SelectedIndexChanged and LoadArgumentFromIniFile_realize, or
                    // the selection and the file will disagree.
                    switch (_parity)
                    {
                        case System.IO.Ports.Parity.Even:
                            comboBoxParity.Text = "偶";
                            break;
                        case System.IO.Ports.Parity.Odd:
                            comboBoxParity.Text = "奇";
                            break;
                        case System.IO.Ports.Parity.None:
                            comboBoxParity.Text = "无";
                            break;
                        case System.IO.Ports.Parity.Mark:
                            comboBoxParity.Text = "解析";
                            break;
                        case System.IO.Ports.Parity.Space:
                            comboBoxParity.Text = "配对";
                            break;
                    }
                    switch (_stopBits)
                    {
                        case System.IO.Ports.StopBits.None:
                            comboBoxStopBits.Text = "无";
                            break;
                        case System.IO.Ports.StopBits.One:
                            comboBoxStopBits.Text = "1";
                            break;
                        case System.IO.Ports.StopBits.OnePointFive:
                            comboBoxStopBits.Text = "1.5";
                            break;
                        case System.IO.Ports.StopBits.Two:
                            comboBoxStopBits.Text = "2";
                            break;
                    }
                    comboBoxDataBits.Text = _databits.ToString();
                    comboBoxBaudrate.Text = _baudrate.ToString();
                    checkBoxEnableLog.Checked = _log;
                    checkBoxSaveLog.Checked = _saveLog;
                    textBoxLogPath.Text = _logFilePath;
                    textBoxLogSize.Text = _logSz.ToString();
                    checkBoxShowTrans.Checked = _showTransContents;
                    // If the port is already open, the button caption is switched so that the next
                    // click calls Stop.
                    if (IsOpen)
                    {
                        buttonOpen.Text = "关闭";
                        statusLabel.Text = "运行中";
                    }
                }));
        }
        /// <summary>
        /// 从配置文件定义的路径获取配置参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadSettings()
        {
            // Both files sit beside the executable and are named after the control's Name. If
            // neither exists, the current defaults are kept.
            string FILENAME = System.Windows.Forms.Application.StartupPath + @"\" + this.Name + ".ini";
            string FILENAME2 = System.Windows.Forms.Application.StartupPath + @"\" + this.Name + ".txt";
            if (!System.IO.File.Exists(FILENAME) && !System.IO.File.Exists(FILENAME2))
                return;

            if (!System.IO.File.Exists(FILENAME) || !System.IO.File.Exists(FILENAME2))
            {
                if (System.IO.File.Exists(FILENAME))
                    LoadArgumentFromIniFile_realize(FILENAME);
                else if (System.IO.File.Exists(FILENAME2))
                    LoadArgumentFromIniFile_realize(FILENAME2);
            }
            else
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(FILENAME);
                System.IO.FileInfo fi2 = new System.IO.FileInfo(FILENAME2);
                // When both files exist, the strictly larger one is loaded. Equal sizes choose the
                // .txt file, so with 300 bytes each, FILENAME2 is used.
                if (fi.Length > fi2.Length)
                    LoadArgumentFromIniFile_realize(FILENAME);
                else
                    LoadArgumentFromIniFile_realize(FILENAME2);
            }
        }
        /// <summary>
        /// 保存配置参数到配置文件定义的路径
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveSettings()
        {
            string FILENAME = System.Windows.Forms.Application.StartupPath + @"\" + this.Name + ".ini";
            string FILENAME2 = System.Windows.Forms.Application.StartupPath + @"\" + this.Name + ".txt";

            // Both files get identical content, so whichever one LoadSettings picks next time
            // gives the same settings.
            SaveArgumentsToIniFile(FILENAME);
            SaveArgumentsToIniFile(FILENAME2);
        }
        /// <summary>
        /// 加载ini文件内容
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool LoadArgumentFromIniFile_realize(string FILENAME)
        {
            try
            {
                #region serial
                // Any exception is logged and the method returns false. Fields assigned before the
                // failure keep their new values, later fields keep their old ones, and CheckLogDir
                // is skipped.
                IConfigSource cfg = new IniConfigSource(FILENAME);  //configSource 
                //获取串口参数        
                IConfig serialCfg = cfg.Configs["serial"];  //得到其中名称为serial的项         
                _serialPortName = serialCfg.Get("port_name");         // 1、获得属性名为port_name的值         
                _baudrate = serialCfg.GetInt("baudrate");            // 2、获得属性名为baudrate的值         
                _databits = serialCfg.GetInt("databits");                // 3、获得属性名为databits的值
                // A value above 255 wraps when cast to byte under default unchecked arithmetic.
                // For example, 257 becomes 1.
                _slaveid = (byte)serialCfg.GetInt("slaveid");   // 4、slave地址
                string k_parity = serialCfg.GetString("parity");
                switch (k_parity)
                {
                    case "奇": _parity = System.IO.Ports.Parity.Odd; break;
                    case "偶": _parity = System.IO.Ports.Parity.Even; break;
                    case "无": _parity = System.IO.Ports.Parity.None; break;
                    case "解析": _parity = System.IO.Ports.Parity.Mark; break;
                    case "配对": _parity = System.IO.Ports.Parity.Space; break;
                    // Values that are not display strings go through Enum.TryParse, which accepts
                    // enum names such as "Even" and numeric strings. An unrecognised value leaves
                    // _parity unchanged.
                    default:
                        System.IO.Ports.Parity savedParity;
                        if (Enum.TryParse(k_parity, out savedParity))
                            _parity = savedParity;
                        break;
                };          // 5、获得属性名为parity的值
                k_parity = serialCfg.GetString("stopbits");
                switch (k_parity)
                {
                    case "无": _stopBits = System.IO.Ports.StopBits.None; break;
                    case "1": _stopBits = System.IO.Ports.StopBits.One; break;
                    case "1.5": _stopBits = System.IO.Ports.StopBits.OnePointFive; break;
                    case "2": _stopBits = System.IO.Ports.StopBits.Two; break;
                    // An unrecognised stop-bits text leaves _stopBits unchanged as well.
                    default:
                        System.IO.Ports.StopBits savedStopBits;
                        if (Enum.TryParse(k_parity, out savedStopBits))
                            _stopBits = savedStopBits;
                        break;
                };            // 6、获得属性名为stopbits的值
                #endregion

                #region log
                _saveLog = serialCfg.GetBoolean("log");         // 7、获取log是否记录的开关
                _logFilePath = serialCfg.Get("logFilePath");     //8、log存储文件路径
                _log = serialCfg.GetBoolean("show"); //9、log是否显示的开关
                _logSz = serialCfg.GetInt("logsz");  //10、日志页面最多显示的行数
                #endregion
            }
            catch (Exception ex)
            {
                AddLog(ex.Message);
                return false;
            }
            CheckLogDir();
            return true;
        }
        /// <summary>
        /// 保存ini文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveArgumentsToIniFile(string FILENAME)
        {
            // A new source is built each time, so the file is rewritten with a single serial
            // section. The key names here must match the ones LoadArgumentFromIniFile_realize
            // reads.
            IniConfigSource source = new IniConfigSource();//将当前的配置写入文件的操作

            IConfig SerialCfg = source.AddConfig("serial");
            SerialCfg.Set("port_name", _serialPortName);
            SerialCfg.Set("baudrate", _baudrate);
            SerialCfg.Set("databits", _databits);
            SerialCfg.Set("parity", _parity);
            SerialCfg.Set("stopbits", _stopBits);
            SerialCfg.Set("slaveid", _slaveid);
            SerialCfg.Set("log", _saveLog);
            SerialCfg.Set("show", _log);
            SerialCfg.Set("logFilePath", _logFilePath);
            SerialCfg.Set("logsz", _logSz);

            source.Save(FILENAME);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onMainWindowLogEnableCheckedChanged(object sender, EventArgs e)
        {
            _log = checkBoxEnableLog.Checked;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onFileLogEnableCheckedChanged(object sender, EventArgs e)
        {
            _saveLog = checkBoxSaveLog.Checked;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void textBoxLogSize_TextChanged(object sender, EventArgs e)
        {
            int v = 0;
            // Text that is not a number keeps the previous limit.
            if (int.TryParse(textBoxLogSize.Text, out v))
                _logSz = v;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onLogFileSearchBtn_Clicked(object sender, EventArgs e)
        {
            // The selected file is copied into the TEMP folder, overwriting any earlier copy, and
            // notepad opens the copy rather than the file that logging keeps appending to.
            // Cancelling does nothing.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = textBoxLogPath.Text;
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() == DialogResult.Cancel)
                return;
            string exefileName = dialog.FileName;               //获得您所选择的文件的绝对路径
            //获取缓存目录
            string tempDir = System.Environment.GetEnvironmentVariable("TEMP");
            tempDir = tempDir + @"\" + System.IO.Path.GetFileName(exefileName);
            System.IO.File.Copy(exefileName, tempDir, true);
            System.Diagnostics.Process.Start("notepad.exe", tempDir);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onLogClearBtn_Clicked(object sender, EventArgs e)
        {
            listBoxLog.Items.Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void textBoxSlaveId_TextChanged(object sender, EventArgs e)
        {
            byte v = 0;
            // Text that does not parse as a byte, including values over 255, leaves the previous
            // slave ID in place.
            if (byte.TryParse(textBoxSlaveId.Text, out v))
            {
                _slaveid = v;
            }
        }
        /// <summary>
        /// 将日志信息追加到日志目录下的日志文件中
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveLog_inThread(string msg)
        {
            // If the directory cannot be created, a line is added to the log list and the write is
            // abandoned.
            if (_saveLog == false)
                return;
            try
            {
                if (!System.IO.Directory.Exists(_logFilePath))
                    System.IO.Directory.CreateDirectory(_logFilePath);
            }
            catch (Exception e)
            {
                if (IsHandleCreated)
                    this.BeginInvoke(new Action(delegate { listBoxLog.Items.Add(System.DateTime.Now.ToString() + "（っ゛д゛）っ━保存日志到文件失败，原因：" + e.Message); }));
                return;
            }
            DateTime now = System.DateTime.Now;
            // The file name combines the control Name, a looked-up separator and a yyMMdd date, so
            // each day gets its own file.
            string _fileName = this.Name + StringLookup.RiCjmjt9DE(1816) + now.ToString("yyMMdd");
            _fileName = _logFilePath + @"\" + _fileName + ".log";
            lock (_sync)
            {
                try
                {
                    // The file is opened in append mode and closed for every message, so nothing
                    // is held open between calls. A write failure is only reported on the console.
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(_fileName, true);
                    sw.WriteLine(msg);
                    sw.Close();
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(this.Name + "ダイレクトリ作成失敗しました．" + ex.Message);
                }
            }
        }
        #endregion
        /// <summary>
        /// 在日志页面显示日志信息
        /// </summary>
        /// <param name="msg"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddLog(string msg)
        {
            // File logging is reached only after this gate, so it also needs EnableLog on. An
            // empty message is never logged.
            if (_log == false || msg == "")
                return;
            // The timestamp is prefixed, for example "14:05:09:123" followed by a tab and the
            // message.
            msg = System.DateTime.Now.ToString("HH:mm:ss:fff") + "\t" + msg;
            if (IsHandleCreated)
                this.BeginInvoke(new Action(delegate
                {
                    int sz=0 ;
                    // The line limit is read from the text box on each call. At most one item is
                    // removed per call, so lowering the limit does not shrink a list that is
                    // already longer.
                    if (!int.TryParse(textBoxLogSize.Text, out sz))
                        sz = 30;
                    listBoxLog.Items.Add(msg);
                    if (listBoxLog.Items.Count > sz)
                        listBoxLog.Items.RemoveAt(0);
                    listBoxLog.TopIndex = listBoxLog.Items.Count - (listBoxLog.Height / listBoxLog.ItemHeight) + 1;
                    //在状态栏留个纪录，方便查看
                    statusLabel.Text = msg.Replace('\t', ' ');  //替换掉tab防止显示在控件上的效果不是很理想
                }));
            //如果保存日志文件的开关打开则写入信息到文件当中
            SaveLog_inThread(msg);
        }

        #region 仪表盘-双击收合
        [MethodImpl(MethodImplOptions.NoInlining)]
        void tabControl_Resize(object sender, EventArgs e)
        {
            // This is a 10 px square placed 14 px from the right edge and centred on the first
            // tab. With a width of 266, its x is 252. A tab at top 2 with height 18 gives y = 2 +
            // 4 = 6.
            Rectangle rSelectTab = tabControl.GetTabRect(0);
            _collapseRect = new Rectangle(this.Width - 14, rSelectTab.Top + (rSelectTab.Height - 10) / 2, 10, 10);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void vmModbusRtuSlave_MouseClick(object sender, MouseEventArgs e)
        {
            // A click inside the marker toggles Collapse. Clicks anywhere else do nothing.
            if (_collapseRect.Contains(e.Location))
                Collapse = !Collapse;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void vmModbusRtuSlave_MouseMove(object sender, MouseEventArgs e)
        {
            _mouseLocation = e.Location;
            // Only the marker is repainted, so the hover colour follows the pointer without
            // redrawing the whole control.
            this.Invalidate(_collapseRect, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void vmModbusRtuSlave_Paint(object sender, PaintEventArgs e)
        {
            // The marker is green under the pointer and dark goldenrod otherwise. When collapsed,
            // it is drawn 3 px thinner at top and bottom, which makes it 10 × 4 px.
            if (_collapseRect.Contains(_mouseLocation))
            {
                if (_restoreHeight == 0)
                    e.Graphics.FillRectangle(Brushes.Green, _collapseRect);
                else
                {
                    Rectangle rr = _collapseRect;
                    rr.Inflate(0, -3);
                    e.Graphics.FillRectangle(Brushes.Green, rr);
                }
            }
            else
            {
                if (_restoreHeight == 0)
                    e.Graphics.FillRectangle(Brushes.DarkGoldenrod, _collapseRect);
                else
                {
                    Rectangle rr = _collapseRect;
                    rr.Inflate(0, -3);
                    e.Graphics.FillRectangle(Brushes.DarkGoldenrod, rr);
                }
            }
        }
        #endregion
        
        #region 开关启动和关闭
        /// <summary>
        /// 打开串口
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Start()
        {
            // A port that is already open returns true without building a second server or
            // listener.
            if (IsOpen == true)
                return true;
            if (_serialPortName == "")
                return false;
            #region 打开串口
            try
            {
                // The port is built from the cached fields. If Open throws, the catch logs the
                // message and returns false, and IsOpen stays false because the port never opened.
                _serialPort = new System.IO.Ports.SerialPort(_serialPortName, _baudrate, _parity, _databits, _stopBits);
                _serialPort.Open();

                //根据设定创建协议
                //1、协议
                ModbusServer mserver = new ModbusServer(new ModbusRtuCodec()) { Address = SlaveID };
                // Both frame events feed the Testing lists and the log through onSent and
                // onRecived.
                mserver.OutgoingData += new ModbusCommand.OutgoingData(onSent);
                mserver.IncommingData += new ModbusCommand.IncommingData(onRecived);
                //2、创建监听
                listener = _serialPort.GetListener(mserver);
                // The handler is attached before listener.Start, so every request served is routed
                // through IListener_ServeCommand.
                listener.ServeCommand += new ServeCommandHandler(IListener_ServeCommand);//事件响应函数，处理请求
                listener.Start();
                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(delegate { buttonOpen.Text = "关闭"; }));
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                return false;
            }
            #endregion
            #region 更改界面数据
            // The serial and slave ID controls are locked while running, because their values were
            // read only once above.
            if (this.IsHandleCreated)
                this.BeginInvoke(new Action(delegate
                {
                    comboBoxPort.Enabled = false;
                    comboBoxParity.Enabled = false;
                    comboBoxDataBits.Enabled = false;
                    comboBoxBaudrate.Enabled = false;
                    comboBoxStopBits.Enabled = false;
                    textBoxSlaveId.Enabled = false;
                    statusLabel.Text = StringLookup.RiCjmjt9DE(4924);
                }));
            #endregion
            return true;
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Stop()
        {
            // If the port is not open there is nothing to undo, so the controls keep their state.
            if (IsOpen == false)
                return;
            #region 显示
            if (this.IsHandleCreated)
                this.BeginInvoke(new Action(delegate
                {
                    comboBoxPort.Enabled = true;
                    comboBoxParity.Enabled = true;
                    comboBoxDataBits.Enabled = true;
                    comboBoxBaudrate.Enabled = true;
                    comboBoxStopBits.Enabled = true;
                    textBoxSlaveId.Enabled = true;
                    buttonOpen.Text = "打开";
                    statusLabel.Text = StringLookup.RiCjmjt9DE(4936);
                }));
            #endregion

            // The listener is aborted before the port is closed. The port is then set to null,
            // which makes IsOpen false.
            if (listener != null)
            {
                listener.Abort();
                listener = null;
            }
            if (_serialPort != null)
            {
                _serialPort.Close();
                _serialPort.Dispose();
                _serialPort = null;
            }
            if (_lisenThread != null && _lisenThread.IsAlive)
            {
                //退出执行任务的线程
                if (_lisenThread.Join(2000) == false)
                {
                    _lisenThread.Abort();
                    _lisenThread = null;
                }
            }
        }
        #endregion

        #region UI设置
        /// <summary>
        /// 在控件初始化时完成界面初始化工作
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onControlLoad(object sender, EventArgs e)
        {
            // At load, CheckLogDir pushes the current fields into the controls. InitializeDGrid
            // must then run before initializeGrid, so that the header is row 0 and the data rows
            // become rows 1 to 20.
            CheckLogDir();

            InitializeDGrid(gridCoils);
            InitializeDGrid(gridDiscreteInputs);
            InitializeDGrid(gridHoldingRegisters);
            InitializeDGrid(gridInputRegisters);
            initializeGrid(gridCoils);
            initializeGrid(gridDiscreteInputs);
            initializeGrid(gridHoldingRegisters);
            initializeGrid(gridInputRegisters);

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void initializeGrid(SourceGrid.Grid g)
        {
            // One controller instance is shared by all 20 value cells of the grid.
            SlaveGrid.RegisterGridController editor = new SlaveGrid.RegisterGridController(this, g);
            for (int i = 1; i <= 20; i++)
            {
                int count = g.RowsCount;
                g.Rows.Insert(count);
                string addr = string.Format("Addr {0}", count);
                g[count, 0] = new SourceGrid.Cells.Cell(addr, typeof(string));
                g[count, 0].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                // The "Addr n" text is replaced at once by the hex address, i - 1. For example,
                // row 11 shows "000A". This matches the window at start 0.
                g[count, 0].Value = string.Format("{0:X04}", i - 1);
                // Bit tables get check box cells and register tables get numeric cells.
                if (g == gridCoils || g == gridDiscreteInputs)
                {
                    g[count, 1] = new SourceGrid.Cells.CheckBox(null, false);
                }
                else
                {
                    g[count, 1] = new SourceGrid.Cells.Cell("0", typeof(UInt16));
                }
                g[count, 1].AddController(editor);
                g[count, 1].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onDiscreteInputStartingAddressChanged(object sender, EventArgs e)
        {
            // The NumericUpDown maximum of 65515 keeps the 20-row window inside the table. A start
            // of 65515 shows addresses 65515 to 65534, the last index.
            UInt16 startingAddress = (UInt16)numericDiscreteInputsStart.Value;
            startingAddressDiscreteInputs = startingAddress;             
            for(int i=1;i<=20;i++)
            {
                gridDiscreteInputs[i, 1].Value = _discreteInputs[startingAddress + i - 1].val;
                gridDiscreteInputs[i, 0].Value = string.Format("{0:X04}", _discreteInputs[startingAddress + i - 1].addr);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onCoilStartingAddressChanged(object sender, EventArgs e)
        {
            UInt16 startingAddress = (UInt16)numericCoilsStart.Value;
            startingAddressCoils = startingAddress;
            // Any exception while filling the coil rows is written to the console, and the rows
            // that were filled so far stay updated.
            try
            {
                for (int i = 1; i <= 20; i++)
                {
                    gridCoils[i, 0].Value = string.Format("{0:X04}", _coils[startingAddress + i - 1].addr);
                    gridCoils[i, 1].Value = _coils[startingAddress + i - 1].val;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onInputRegisterStartingAddressChanged(object sender, EventArgs e)
        {
            UInt16 startingAddress = (UInt16)numericInputRegistersStart.Value;
            startingAddressInputRegisters = startingAddress;
            for (int i = 1; i <= 20; i++)
            {
                gridInputRegisters[i, 0].Value = string.Format("{0:X04}", _inputRegisters[startingAddress + i - 1].addr);
                gridInputRegisters[i, 1].Value = _inputRegisters[startingAddress + i - 1].val;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onHoldingRegisterStartingAddressChanged(object sender, EventArgs e)
        {
            UInt16 startingAddress = (UInt16)numericHoldingRegistersStart.Value;
            startingAddressHoldingRegisters = startingAddress;
            for (int i = 1; i <= 20; i++)
            {
                gridHoldingRegisters[i, 0].Value = string.Format("{0:X04}", _holdingRegisters[startingAddress + i - 1].addr);
                gridHoldingRegisters[i, 1].Value = _holdingRegisters[startingAddress + i - 1].val;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void checkBoxShowTrans_CheckedChanged(object sender, EventArgs e)
        {
            _showTransContents = checkBoxShowTrans.Checked;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onMainWindowLogEnableCheckedChanged_ontheTabPage2(object sender, EventArgs e)
        {
            // Turning the on-screen log off also disables the file-log controls. This matches
            // AddLog, which skips the file when _log is false.
            _log = checkBoxEnableLog.Checked;
            checkBoxSaveLog.Enabled = checkBoxEnableLog.Checked;
            textBoxLogPath.Enabled = checkBoxEnableLog.Checked;
            textBoxLogSize.Enabled = checkBoxEnableLog.Checked;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onFileLogEnableCheckedChanged_ontheTabPage2(object sender, EventArgs e)
        {
            _saveLog = checkBoxSaveLog.Checked;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void textBoxLogPath_TextChanged(object sender, EventArgs e)
        {
            // The path follows every keystroke. SaveLog_inThread creates whatever directory the
            // text names at the moment it writes.
            _logFilePath = textBoxLogPath.Text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void onWindowLogClearBtn_ontheTabPage2_Clicked(object sender, EventArgs e)
        {
            listBoxReceived.Items.Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void onSendLogClearBtn_ontheTabPage2_Clicked(object sender, EventArgs e)
        {
            listBoxSent.Items.Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // This is wired to the Testing tab's Paint event and fills an ellipse at the status
            // picture box's bounds on that tab. It is light green fading to dark green when the
            // port is open, and red fading to dark red when it is not.
            Graphics g = pictureBoxStatus.CreateGraphics();

            Rectangle R = new Rectangle(pictureBoxStatus.Location, pictureBoxStatus.Size);
            System.Drawing.Drawing2D.GraphicsPath GraphPath =
                     new System.Drawing.Drawing2D.GraphicsPath();
            GraphPath.AddEllipse(R);
            System.Drawing.Drawing2D.PathGradientBrush pthGrBrush =
                     new System.Drawing.Drawing2D.PathGradientBrush(GraphPath);
            if (IsOpen)
            {
                pthGrBrush.CenterColor = Color.LightGreen;
                Color[] colors = { Color.DarkGreen };
                pthGrBrush.SurroundColors = colors;
            }
            else
            {
                pthGrBrush.CenterColor = Color.Red;
                Color[] colors = { Color.DarkRed };
                pthGrBrush.SurroundColors = colors;
            }
            pthGrBrush.CenterPoint = new PointF(R.Left + R.Width / 2, R.Top + R.Height / 2);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.FillEllipse(pthGrBrush, R);
            Pen ppen = Pens.DarkGray;
            e.Graphics.DrawEllipse(ppen, R);
            GraphPath.Dispose();
            pthGrBrush.Dispose();
            g.Dispose();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void comboBoxPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection is ignored, so clearing the combo box keeps the last port name.
            if (comboBoxPort.SelectedItem == null)
                return;
            _serialPortName = comboBoxPort.Text;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void comboBoxBaudrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxBaudrate.SelectedItem == null)
                return;
            string text = comboBoxBaudrate.Text;
            int v = 0;
            // Text that is not a number leaves the baud rate unchanged.
            if (int.TryParse(text, out v))
                _baudrate = v;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void comboBoxDataBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxDataBits.SelectedItem == null)
                return;
            string text = comboBoxDataBits.Text;
            int v = 0;
            if (int.TryParse(text, out v))
                _databits = v;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void comboBoxStopBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxStopBits.SelectedItem == null)
                return;
            // These strings must match the ones in CheckLogDir and
            // LoadArgumentFromIniFile_realize. Any other text leaves _stopBits as it was.
            switch (comboBoxStopBits.Text)
            {
                case "无": _stopBits = System.IO.Ports.StopBits.None; break;
                case "1": _stopBits = System.IO.Ports.StopBits.One; break;
                case "1.5": _stopBits = System.IO.Ports.StopBits.OnePointFive; break;
                case "2": _stopBits = System.IO.Ports.StopBits.Two; break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void comboBoxParity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxParity.SelectedItem == null)
                return;
            switch (comboBoxParity.Text)
            {
                case "无": _parity = System.IO.Ports.Parity.None; break;
                case "奇": _parity = System.IO.Ports.Parity.Odd; break;
                case "偶": _parity = System.IO.Ports.Parity.Even; break;
                case "解析": _parity = System.IO.Ports.Parity.Mark; break;
                case "配对": _parity = System.IO.Ports.Parity.Space; break;
            }
        }
        #endregion  

        #region DGrid初始化和单元格样式和属性
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeDGrid(SourceGrid.Grid g)
        {
            // A grid that already has rows is left alone, so the header is never inserted twice.
            if (g.RowsCount > 0)
                return;
            g.BorderStyle = BorderStyle.FixedSingle;
            g.ColumnsCount = 3;
            // Row 0 is fixed as the header row, which is why every data row index in this control
            // is offset by 1.
            g.FixedRows = 1;
            g.SelectionMode = SourceGrid.GridSelectionMode.Row;

            DevAge.Drawing.RectangleBorder border = new DevAge.Drawing.RectangleBorder(new DevAge.Drawing.BorderLine(Color.DarkGreen), new DevAge.Drawing.BorderLine(Color.DarkGreen));
            DevAge.Drawing.VisualElements.ColumnHeader backHeader = new DevAge.Drawing.VisualElements.ColumnHeader();
            backHeader.Border = border;
            backHeader.BackColor = Color.ForestGreen;
            backHeader.BackgroundColorStyle = DevAge.Drawing.BackgroundColorStyle.Solid;

            g.Rows.Insert(0);
            SourceGrid.Cells.Views.ColumnHeader headerView = new SourceGrid.Cells.Views.ColumnHeader();
            headerView.Font = new Font(g.Font, FontStyle.Regular);
            // Both header cells share this single view object, so changing its alignment or colour
            // changes both columns.
            headerView.Background = backHeader;
            headerView.ForeColor = Color.White;

            SourceGrid.Cells.ColumnHeader header = new SourceGrid.Cells.ColumnHeader(StringLookup.RiCjmjt9DE(1978));
            header.AutomaticSortEnabled = false;
            g[0, 0] = header;
            g[0, 0].View = headerView;
            g[0, 0].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            g.Columns[0].Width = 110;

            header = new SourceGrid.Cells.ColumnHeader(StringLookup.RiCjmjt9DE(1986));
            header.AutomaticSortEnabled = false;
            g[0, 1] = header;
            g[0, 1].View = headerView;
            g[0, 1].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            g.Columns[1].Width = 110;
        }
        #endregion

        #region 组件设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all the controls and wires every event handler used above. A renamed handler
        /// must be renamed here too, or the control will stop reacting to that event.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(vmModbusRtuSlave));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageConfig = new System.Windows.Forms.TabPage();
            this.groupBoxSerial = new System.Windows.Forms.GroupBox();
            this.comboBoxBaudrate = new System.Windows.Forms.ComboBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.labelBaudrate = new System.Windows.Forms.Label();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.comboBoxStopBits = new System.Windows.Forms.ComboBox();
            this.labelDataBits = new System.Windows.Forms.Label();
            this.comboBoxDataBits = new System.Windows.Forms.ComboBox();
            this.labelStopBits = new System.Windows.Forms.Label();
            this.labelParity = new System.Windows.Forms.Label();
            this.textBoxSlaveId = new System.Windows.Forms.TextBox();
            this.labelSlaveId = new System.Windows.Forms.Label();
            this.groupBoxLog = new System.Windows.Forms.GroupBox();
            this.checkBoxEnableLog = new System.Windows.Forms.CheckBox();
            this.textBoxLogSize = new System.Windows.Forms.TextBox();
            this.labelLogSize = new System.Windows.Forms.Label();
            this.textBoxLogPath = new System.Windows.Forms.TextBox();
            this.labelLogPath = new System.Windows.Forms.Label();
            this.checkBoxSaveLog = new System.Windows.Forms.CheckBox();
            this.tabPageTesting = new System.Windows.Forms.TabPage();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonClearSent = new System.Windows.Forms.Button();
            this.buttonClearReceived = new System.Windows.Forms.Button();
            this.labelClient = new System.Windows.Forms.Label();
            this.comboBoxClient = new System.Windows.Forms.ComboBox();
            this.listBoxSent = new System.Windows.Forms.ListBox();
            this.labelSent = new System.Windows.Forms.Label();
            this.labelRemote = new System.Windows.Forms.Label();
            this.labelReceived = new System.Windows.Forms.Label();
            this.listBoxReceived = new System.Windows.Forms.ListBox();
            this.checkBoxShowTrans = new System.Windows.Forms.CheckBox();
            this.pictureBoxStatus = new System.Windows.Forms.PictureBox();
            this.tabPageCoils = new System.Windows.Forms.TabPage();
            this.splitContainerCoils = new System.Windows.Forms.SplitContainer();
            this.labelCoilsStart = new System.Windows.Forms.Label();
            this.numericCoilsStart = new System.Windows.Forms.NumericUpDown();
            this.gridCoils = new SourceGrid.Grid();
            this.tabPageDiscreteInputs = new System.Windows.Forms.TabPage();
            this.splitContainerDiscreteInputs = new System.Windows.Forms.SplitContainer();
            this.labelDiscreteInputsStart = new System.Windows.Forms.Label();
            this.numericDiscreteInputsStart = new System.Windows.Forms.NumericUpDown();
            this.gridDiscreteInputs = new SourceGrid.Grid();
            this.tabPageInputRegisters = new System.Windows.Forms.TabPage();
            this.splitContainerInputRegisters = new System.Windows.Forms.SplitContainer();
            this.labelInputRegistersStart = new System.Windows.Forms.Label();
            this.numericInputRegistersStart = new System.Windows.Forms.NumericUpDown();
            this.gridInputRegisters = new SourceGrid.Grid();
            this.tabPageHoldingRegisters = new System.Windows.Forms.TabPage();
            this.splitContainerHoldingRegisters = new System.Windows.Forms.SplitContainer();
            this.labelHoldingRegistersStart = new System.Windows.Forms.Label();
            this.numericHoldingRegistersStart = new System.Windows.Forms.NumericUpDown();
            this.gridHoldingRegisters = new SourceGrid.Grid();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.buttonOpenLogFile = new System.Windows.Forms.Button();
            this.buttonClearLog = new System.Windows.Forms.Button();
            this.listBoxLog = new System.Windows.Forms.ListBox();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.linkLabelHome = new System.Windows.Forms.LinkLabel();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.labelProduct = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControl.SuspendLayout();
            this.tabPageConfig.SuspendLayout();
            this.groupBoxSerial.SuspendLayout();
            this.groupBoxLog.SuspendLayout();
            this.tabPageTesting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).BeginInit();
            this.tabPageCoils.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerCoils)).BeginInit();
            this.splitContainerCoils.Panel1.SuspendLayout();
            this.splitContainerCoils.Panel2.SuspendLayout();
            this.splitContainerCoils.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericCoilsStart)).BeginInit();
            this.tabPageDiscreteInputs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDiscreteInputs)).BeginInit();
            this.splitContainerDiscreteInputs.Panel1.SuspendLayout();
            this.splitContainerDiscreteInputs.Panel2.SuspendLayout();
            this.splitContainerDiscreteInputs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericDiscreteInputsStart)).BeginInit();
            this.tabPageInputRegisters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerInputRegisters)).BeginInit();
            this.splitContainerInputRegisters.Panel1.SuspendLayout();
            this.splitContainerInputRegisters.Panel2.SuspendLayout();
            this.splitContainerInputRegisters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericInputRegistersStart)).BeginInit();
            this.tabPageHoldingRegisters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHoldingRegisters)).BeginInit();
            this.splitContainerHoldingRegisters.Panel1.SuspendLayout();
            this.splitContainerHoldingRegisters.Panel2.SuspendLayout();
            this.splitContainerHoldingRegisters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericHoldingRegistersStart)).BeginInit();
            this.tabPageLog.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageConfig);
            this.tabControl.Controls.Add(this.tabPageTesting);
            this.tabControl.Controls.Add(this.tabPageCoils);
            this.tabControl.Controls.Add(this.tabPageDiscreteInputs);
            this.tabControl.Controls.Add(this.tabPageInputRegisters);
            this.tabControl.Controls.Add(this.tabPageHoldingRegisters);
            this.tabControl.Controls.Add(this.tabPageLog);
            this.tabControl.Controls.Add(this.tabPageAbout);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = StringLookup.RiCjmjt9DE(2888);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(266, 383);
            this.tabControl.TabIndex = 5;
            // 
            // tabPageConfig
            // 
            this.tabPageConfig.Controls.Add(this.groupBoxSerial);
            this.tabPageConfig.Controls.Add(this.groupBoxLog);
            this.tabPageConfig.Location = new System.Drawing.Point(4, 22);
            this.tabPageConfig.Name = StringLookup.RiCjmjt9DE(2914);
            this.tabPageConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageConfig.Size = new System.Drawing.Size(258, 357);
            this.tabPageConfig.TabIndex = 0;
            this.tabPageConfig.Text = StringLookup.RiCjmjt9DE(2948);
            this.tabPageConfig.UseVisualStyleBackColor = true;
            // 
            // groupBoxSerial
            // 
            this.groupBoxSerial.Controls.Add(this.comboBoxBaudrate);
            this.groupBoxSerial.Controls.Add(this.labelPort);
            this.groupBoxSerial.Controls.Add(this.comboBoxPort);
            this.groupBoxSerial.Controls.Add(this.labelBaudrate);
            this.groupBoxSerial.Controls.Add(this.comboBoxParity);
            this.groupBoxSerial.Controls.Add(this.comboBoxStopBits);
            this.groupBoxSerial.Controls.Add(this.labelDataBits);
            this.groupBoxSerial.Controls.Add(this.comboBoxDataBits);
            this.groupBoxSerial.Controls.Add(this.labelStopBits);
            this.groupBoxSerial.Controls.Add(this.labelParity);
            this.groupBoxSerial.Controls.Add(this.textBoxSlaveId);
            this.groupBoxSerial.Controls.Add(this.labelSlaveId);
            this.groupBoxSerial.Location = new System.Drawing.Point(6, 10);
            this.groupBoxSerial.Name = StringLookup.RiCjmjt9DE(3156);
            this.groupBoxSerial.Size = new System.Drawing.Size(246, 183);
            this.groupBoxSerial.TabIndex = 14;
            this.groupBoxSerial.TabStop = false;
            this.groupBoxSerial.Text = StringLookup.RiCjmjt9DE(3178);
            // 
            // comboBoxBaudrate
            // 
            this.comboBoxBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBaudrate.FormattingEnabled = true;
            this.comboBoxBaudrate.Items.AddRange(new object[] {
            StringLookup.RiCjmjt9DE(152),
            StringLookup.RiCjmjt9DE(164),
            StringLookup.RiCjmjt9DE(178),
            StringLookup.RiCjmjt9DE(192),
            StringLookup.RiCjmjt9DE(206)});
            this.comboBoxBaudrate.Location = new System.Drawing.Point(92, 42);
            this.comboBoxBaudrate.Name = StringLookup.RiCjmjt9DE(3186);
            this.comboBoxBaudrate.Size = new System.Drawing.Size(111, 20);
            this.comboBoxBaudrate.TabIndex = 30;
            this.comboBoxBaudrate.SelectedIndexChanged += new System.EventHandler(this.comboBoxBaudrate_SelectedIndexChanged);
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(37, 18);
            this.labelPort.Name = StringLookup.RiCjmjt9DE(3210);
            this.labelPort.Size = new System.Drawing.Size(41, 12);
            this.labelPort.TabIndex = 21;
            this.labelPort.Text = StringLookup.RiCjmjt9DE(5024);
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Location = new System.Drawing.Point(92, 15);
            this.comboBoxPort.Name = StringLookup.RiCjmjt9DE(3234);
            this.comboBoxPort.Size = new System.Drawing.Size(111, 20);
            this.comboBoxPort.TabIndex = 22;
            this.comboBoxPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxPort_SelectedIndexChanged);
            // 
            // labelBaudrate
            // 
            this.labelBaudrate.AutoSize = true;
            this.labelBaudrate.Location = new System.Drawing.Point(37, 45);
            this.labelBaudrate.Name = StringLookup.RiCjmjt9DE(3120);
            this.labelBaudrate.Size = new System.Drawing.Size(41, 12);
            this.labelBaudrate.TabIndex = 23;
            this.labelBaudrate.Text = StringLookup.RiCjmjt9DE(3272);
            // 
            // comboBoxParity
            // 
            this.comboBoxParity.AutoCompleteCustomSource.AddRange(new string[] {
            StringLookup.RiCjmjt9DE(222),
            StringLookup.RiCjmjt9DE(228),
            StringLookup.RiCjmjt9DE(234),
            StringLookup.RiCjmjt9DE(240)});
            this.comboBoxParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParity.FormattingEnabled = true;
            this.comboBoxParity.Items.AddRange(new object[] {
            "无",
            "奇",
            "偶",
            "解析",
            "配对"});
            this.comboBoxParity.Location = new System.Drawing.Point(92, 123);
            this.comboBoxParity.Name = StringLookup.RiCjmjt9DE(3282);
            this.comboBoxParity.Size = new System.Drawing.Size(111, 20);
            this.comboBoxParity.TabIndex = 29;
            this.comboBoxParity.SelectedIndexChanged += new System.EventHandler(this.comboBoxParity_SelectedIndexChanged);
            // 
            // comboBoxStopBits
            // 
            this.comboBoxStopBits.AutoCompleteCustomSource.AddRange(new string[] {
            StringLookup.RiCjmjt9DE(222),
            StringLookup.RiCjmjt9DE(228),
            StringLookup.RiCjmjt9DE(234),
            StringLookup.RiCjmjt9DE(240)});
            this.comboBoxStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStopBits.FormattingEnabled = true;
            this.comboBoxStopBits.Items.AddRange(new object[] {
            "无",
            "1",
            "1.5",
            "2"});
            this.comboBoxStopBits.Location = new System.Drawing.Point(92, 96);
            this.comboBoxStopBits.Name = StringLookup.RiCjmjt9DE(5034);
            this.comboBoxStopBits.Size = new System.Drawing.Size(111, 20);
            this.comboBoxStopBits.TabIndex = 28;
            this.comboBoxStopBits.SelectedIndexChanged += new System.EventHandler(this.comboBoxStopBits_SelectedIndexChanged);
            // 
            // labelDataBits
            // 
            this.labelDataBits.AutoSize = true;
            this.labelDataBits.Location = new System.Drawing.Point(37, 72);
            this.labelDataBits.Name = StringLookup.RiCjmjt9DE(712);
            this.labelDataBits.Size = new System.Drawing.Size(41, 12);
            this.labelDataBits.TabIndex = 24;
            this.labelDataBits.Text = StringLookup.RiCjmjt9DE(3342);
            // 
            // comboBoxDataBits
            // 
            this.comboBoxDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataBits.FormattingEnabled = true;
            this.comboBoxDataBits.Items.AddRange(new object[] {
            StringLookup.RiCjmjt9DE(222),
            StringLookup.RiCjmjt9DE(228),
            StringLookup.RiCjmjt9DE(234),
            StringLookup.RiCjmjt9DE(240)});
            this.comboBoxDataBits.Location = new System.Drawing.Point(92, 69);
            this.comboBoxDataBits.Name = StringLookup.RiCjmjt9DE(3352);
            this.comboBoxDataBits.Size = new System.Drawing.Size(111, 20);
            this.comboBoxDataBits.TabIndex = 27;
            this.comboBoxDataBits.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataBits_SelectedIndexChanged);
            // 
            // labelStopBits
            // 
            this.labelStopBits.AutoSize = true;
            this.labelStopBits.Location = new System.Drawing.Point(37, 99);
            this.labelStopBits.Name = StringLookup.RiCjmjt9DE(5056);
            this.labelStopBits.Size = new System.Drawing.Size(41, 12);
            this.labelStopBits.TabIndex = 25;
            this.labelStopBits.Text = StringLookup.RiCjmjt9DE(3390);
            // 
            // labelParity
            // 
            this.labelParity.AutoSize = true;
            this.labelParity.Location = new System.Drawing.Point(37, 126);
            this.labelParity.Name = StringLookup.RiCjmjt9DE(5074);
            this.labelParity.Size = new System.Drawing.Size(41, 12);
            this.labelParity.TabIndex = 26;
            this.labelParity.Text = StringLookup.RiCjmjt9DE(3416);
            // 
            // textBoxSlaveId
            // 
            this.textBoxSlaveId.Location = new System.Drawing.Point(92, 150);
            this.textBoxSlaveId.Name = StringLookup.RiCjmjt9DE(5092);
            this.textBoxSlaveId.Size = new System.Drawing.Size(111, 21);
            this.textBoxSlaveId.TabIndex = 20;
            this.textBoxSlaveId.Text = "1";
            this.textBoxSlaveId.TextChanged += new System.EventHandler(this.textBoxSlaveId_TextChanged);
            // 
            // labelSlaveId
            // 
            this.labelSlaveId.AutoSize = true;
            this.labelSlaveId.Location = new System.Drawing.Point(25, 153);
            this.labelSlaveId.Name = StringLookup.RiCjmjt9DE(5114);
            this.labelSlaveId.Size = new System.Drawing.Size(53, 12);
            this.labelSlaveId.TabIndex = 19;
            this.labelSlaveId.Text = StringLookup.RiCjmjt9DE(728);
            // 
            // groupBoxLog
            // 
            this.groupBoxLog.Controls.Add(this.checkBoxEnableLog);
            this.groupBoxLog.Controls.Add(this.textBoxLogSize);
            this.groupBoxLog.Controls.Add(this.labelLogSize);
            this.groupBoxLog.Controls.Add(this.textBoxLogPath);
            this.groupBoxLog.Controls.Add(this.labelLogPath);
            this.groupBoxLog.Controls.Add(this.checkBoxSaveLog);
            this.groupBoxLog.Location = new System.Drawing.Point(6, 205);
            this.groupBoxLog.Name = StringLookup.RiCjmjt9DE(3426);
            this.groupBoxLog.Size = new System.Drawing.Size(246, 117);
            this.groupBoxLog.TabIndex = 12;
            this.groupBoxLog.TabStop = false;
            this.groupBoxLog.Text = StringLookup.RiCjmjt9DE(3448);
            // 
            // checkBoxEnableLog
            // 
            this.checkBoxEnableLog.AutoSize = true;
            this.checkBoxEnableLog.Location = new System.Drawing.Point(24, 23);
            this.checkBoxEnableLog.Name = StringLookup.RiCjmjt9DE(3502);
            this.checkBoxEnableLog.Size = new System.Drawing.Size(72, 16);
            this.checkBoxEnableLog.TabIndex = 16;
            this.checkBoxEnableLog.Text = StringLookup.RiCjmjt9DE(3530);
            this.checkBoxEnableLog.UseVisualStyleBackColor = true;
            this.checkBoxEnableLog.CheckedChanged += new System.EventHandler(this.onMainWindowLogEnableCheckedChanged_ontheTabPage2);
            // 
            // textBoxLogSize
            // 
            this.textBoxLogSize.Location = new System.Drawing.Point(93, 80);
            this.textBoxLogSize.Name = StringLookup.RiCjmjt9DE(3542);
            this.textBoxLogSize.Size = new System.Drawing.Size(48, 21);
            this.textBoxLogSize.TabIndex = 15;
            this.textBoxLogSize.Text = StringLookup.RiCjmjt9DE(3582);
            this.textBoxLogSize.TextChanged += new System.EventHandler(this.textBoxLogSize_TextChanged);
            // 
            // labelLogSize
            // 
            this.labelLogSize.AutoSize = true;
            this.labelLogSize.Location = new System.Drawing.Point(9, 84);
            this.labelLogSize.Name = StringLookup.RiCjmjt9DE(3590);
            this.labelLogSize.Size = new System.Drawing.Size(77, 12);
            this.labelLogSize.TabIndex = 14;
            this.labelLogSize.Text = StringLookup.RiCjmjt9DE(3606);
            // 
            // textBoxLogPath
            // 
            this.textBoxLogPath.Location = new System.Drawing.Point(93, 50);
            this.textBoxLogPath.Name = StringLookup.RiCjmjt9DE(3622);
            this.textBoxLogPath.Size = new System.Drawing.Size(111, 21);
            this.textBoxLogPath.TabIndex = 13;
            this.textBoxLogPath.Text = @"c:/@logs";
            this.textBoxLogPath.TextChanged += new System.EventHandler(this.textBoxLogPath_TextChanged);
            // 
            // labelLogPath
            // 
            this.labelLogPath.AutoSize = true;
            this.labelLogPath.Location = new System.Drawing.Point(33, 53);
            this.labelLogPath.Name = StringLookup.RiCjmjt9DE(3652);
            this.labelLogPath.Size = new System.Drawing.Size(53, 12);
            this.labelLogPath.TabIndex = 5;
            this.labelLogPath.Text = StringLookup.RiCjmjt9DE(3668);
            // 
            // checkBoxSaveLog
            // 
            this.checkBoxSaveLog.AutoSize = true;
            this.checkBoxSaveLog.Location = new System.Drawing.Point(120, 23);
            this.checkBoxSaveLog.Name = StringLookup.RiCjmjt9DE(3680);
            this.checkBoxSaveLog.Size = new System.Drawing.Size(84, 16);
            this.checkBoxSaveLog.TabIndex = 2;
            this.checkBoxSaveLog.Text = StringLookup.RiCjmjt9DE(3716);
            this.checkBoxSaveLog.UseVisualStyleBackColor = true;
            this.checkBoxSaveLog.CheckedChanged += new System.EventHandler(this.onFileLogEnableCheckedChanged_ontheTabPage2);
            // 
            // tabPageTesting
            // 
            this.tabPageTesting.Controls.Add(this.buttonOpen);
            this.tabPageTesting.Controls.Add(this.buttonClearSent);
            this.tabPageTesting.Controls.Add(this.buttonClearReceived);
            this.tabPageTesting.Controls.Add(this.labelClient);
            this.tabPageTesting.Controls.Add(this.comboBoxClient);
            this.tabPageTesting.Controls.Add(this.listBoxSent);
            this.tabPageTesting.Controls.Add(this.labelSent);
            this.tabPageTesting.Controls.Add(this.labelRemote);
            this.tabPageTesting.Controls.Add(this.labelReceived);
            this.tabPageTesting.Controls.Add(this.listBoxReceived);
            this.tabPageTesting.Controls.Add(this.checkBoxShowTrans);
            this.tabPageTesting.Controls.Add(this.pictureBoxStatus);
            this.tabPageTesting.Location = new System.Drawing.Point(4, 22);
            this.tabPageTesting.Name = StringLookup.RiCjmjt9DE(3730);
            this.tabPageTesting.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTesting.Size = new System.Drawing.Size(258, 357);
            this.tabPageTesting.TabIndex = 1;
            this.tabPageTesting.Text = StringLookup.RiCjmjt9DE(3762);
            this.tabPageTesting.UseVisualStyleBackColor = true;
            this.tabPageTesting.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(9, 10);
            this.buttonOpen.Name = StringLookup.RiCjmjt9DE(4216);
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 37;
            this.buttonOpen.Text = "打开";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // buttonClearSent
            // 
            this.buttonClearSent.Location = new System.Drawing.Point(74, 209);
            this.buttonClearSent.Name = StringLookup.RiCjmjt9DE(5132);
            this.buttonClearSent.Size = new System.Drawing.Size(39, 20);
            this.buttonClearSent.TabIndex = 36;
            this.buttonClearSent.Text = StringLookup.RiCjmjt9DE(4332);
            this.buttonClearSent.UseVisualStyleBackColor = true;
            this.buttonClearSent.Click += new System.EventHandler(this.onSendLogClearBtn_ontheTabPage2_Clicked);
            // 
            // buttonClearReceived
            // 
            this.buttonClearReceived.Location = new System.Drawing.Point(74, 60);
            this.buttonClearReceived.Name = StringLookup.RiCjmjt9DE(5168);
            this.buttonClearReceived.Size = new System.Drawing.Size(39, 20);
            this.buttonClearReceived.TabIndex = 35;
            this.buttonClearReceived.Text = StringLookup.RiCjmjt9DE(4332);
            this.buttonClearReceived.UseVisualStyleBackColor = true;
            this.buttonClearReceived.Click += new System.EventHandler(this.onWindowLogClearBtn_ontheTabPage2_Clicked);
            // 
            // labelClient
            // 
            this.labelClient.AutoSize = true;
            this.labelClient.Location = new System.Drawing.Point(9, 375);
            this.labelClient.Name = StringLookup.RiCjmjt9DE(3326);
            this.labelClient.Size = new System.Drawing.Size(53, 12);
            this.labelClient.TabIndex = 34;
            this.labelClient.Text = StringLookup.RiCjmjt9DE(5204);
            // 
            // comboBoxClient
            // 
            this.comboBoxClient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxClient.FormattingEnabled = true;
            this.comboBoxClient.Location = new System.Drawing.Point(69, 371);
            this.comboBoxClient.Name = StringLookup.RiCjmjt9DE(5216);
            this.comboBoxClient.Size = new System.Drawing.Size(190, 20);
            this.comboBoxClient.TabIndex = 33;
            // 
            // listBoxSent
            // 
            this.listBoxSent.FormattingEnabled = true;
            this.listBoxSent.HorizontalScrollbar = true;
            this.listBoxSent.ItemHeight = 12;
            this.listBoxSent.Location = new System.Drawing.Point(6, 237);
            this.listBoxSent.Name = StringLookup.RiCjmjt9DE(5240);
            this.listBoxSent.Size = new System.Drawing.Size(246, 112);
            this.listBoxSent.TabIndex = 32;
            // 
            // labelSent
            // 
            this.labelSent.AutoSize = true;
            this.labelSent.Location = new System.Drawing.Point(8, 213);
            this.labelSent.Name = StringLookup.RiCjmjt9DE(3374);
            this.labelSent.Size = new System.Drawing.Size(41, 12);
            this.labelSent.TabIndex = 31;
            this.labelSent.Text = StringLookup.RiCjmjt9DE(5266);
            // 
            // labelRemote
            // 
            this.labelRemote.AutoSize = true;
            this.labelRemote.Location = new System.Drawing.Point(127, 64);
            this.labelRemote.Name = StringLookup.RiCjmjt9DE(5276);
            this.labelRemote.Size = new System.Drawing.Size(65, 12);
            this.labelRemote.TabIndex = 30;
            this.labelRemote.Text = StringLookup.RiCjmjt9DE(5310);
            // 
            // labelReceived
            // 
            this.labelReceived.AutoSize = true;
            this.labelReceived.Location = new System.Drawing.Point(7, 64);
            this.labelReceived.Name = StringLookup.RiCjmjt9DE(3256);
            this.labelReceived.Size = new System.Drawing.Size(41, 12);
            this.labelReceived.TabIndex = 29;
            this.labelReceived.Text = StringLookup.RiCjmjt9DE(5326);
            // 
            // listBoxReceived
            // 
            this.listBoxReceived.FormattingEnabled = true;
            this.listBoxReceived.HorizontalScrollbar = true;
            this.listBoxReceived.ItemHeight = 12;
            this.listBoxReceived.Location = new System.Drawing.Point(6, 88);
            this.listBoxReceived.Name = StringLookup.RiCjmjt9DE(5336);
            this.listBoxReceived.Size = new System.Drawing.Size(246, 112);
            this.listBoxReceived.TabIndex = 28;
            // 
            // checkBoxShowTrans
            // 
            this.checkBoxShowTrans.AutoSize = true;
            this.checkBoxShowTrans.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxShowTrans.Location = new System.Drawing.Point(153, 14);
            this.checkBoxShowTrans.Name = StringLookup.RiCjmjt9DE(4142);
            this.checkBoxShowTrans.Size = new System.Drawing.Size(96, 16);
            this.checkBoxShowTrans.TabIndex = 27;
            this.checkBoxShowTrans.Text = StringLookup.RiCjmjt9DE(4174);
            this.checkBoxShowTrans.UseVisualStyleBackColor = true;
            this.checkBoxShowTrans.CheckedChanged += new System.EventHandler(this.checkBoxShowTrans_CheckedChanged);
            // 
            // pictureBoxStatus
            // 
            this.pictureBoxStatus.Location = new System.Drawing.Point(90, 12);
            this.pictureBoxStatus.Name = StringLookup.RiCjmjt9DE(4190);
            this.pictureBoxStatus.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxStatus.TabIndex = 12;
            this.pictureBoxStatus.TabStop = false;
            // 
            // tabPageCoils
            // 
            this.tabPageCoils.Controls.Add(this.splitContainerCoils);
            this.tabPageCoils.Location = new System.Drawing.Point(4, 22);
            this.tabPageCoils.Name = StringLookup.RiCjmjt9DE(5362);
            this.tabPageCoils.Size = new System.Drawing.Size(258, 357);
            this.tabPageCoils.TabIndex = 5;
            this.tabPageCoils.Text = StringLookup.RiCjmjt9DE(390);
            this.tabPageCoils.UseVisualStyleBackColor = true;
            // 
            // splitContainerCoils
            // 
            this.splitContainerCoils.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerCoils.Location = new System.Drawing.Point(0, 0);
            this.splitContainerCoils.Name = StringLookup.RiCjmjt9DE(654);
            this.splitContainerCoils.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerCoils.Panel1.Controls.Add(this.labelCoilsStart);
            this.splitContainerCoils.Panel1.Controls.Add(this.numericCoilsStart);
            this.splitContainerCoils.Panel2.Controls.Add(this.gridCoils);
            this.splitContainerCoils.Size = new System.Drawing.Size(258, 357);
            this.splitContainerCoils.SplitterDistance = 40;
            this.splitContainerCoils.TabIndex = 3;
            // 
            // labelCoilsStart
            // 
            this.labelCoilsStart.AutoSize = true;
            this.labelCoilsStart.Location = new System.Drawing.Point(65, 17);
            this.labelCoilsStart.Name = StringLookup.RiCjmjt9DE(3976);
            this.labelCoilsStart.Size = new System.Drawing.Size(53, 12);
            this.labelCoilsStart.TabIndex = 6;
            this.labelCoilsStart.Text = StringLookup.RiCjmjt9DE(526);
            // 
            // numericCoilsStart
            // 
            this.numericCoilsStart.Location = new System.Drawing.Point(124, 13);
            this.numericCoilsStart.Maximum = new decimal(new int[] {
            65515,
            0,
            0,
            0});
            this.numericCoilsStart.Name = StringLookup.RiCjmjt9DE(5390);
            this.numericCoilsStart.Size = new System.Drawing.Size(83, 21);
            this.numericCoilsStart.TabIndex = 5;
            this.numericCoilsStart.ValueChanged += new System.EventHandler(this.onCoilStartingAddressChanged);
            // 
            // gridCoils
            // 
            this.gridCoils.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCoils.EnableSort = true;
            this.gridCoils.Location = new System.Drawing.Point(0, 0);
            this.gridCoils.Name = StringLookup.RiCjmjt9DE(5446);
            this.gridCoils.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridCoils.SelectionMode = SourceGrid.GridSelectionMode.Cell;
            this.gridCoils.Size = new System.Drawing.Size(258, 313);
            this.gridCoils.TabIndex = 0;
            this.gridCoils.TabStop = true;
            this.gridCoils.ToolTipText = "";
            // 
            // tabPageDiscreteInputs
            // 
            this.tabPageDiscreteInputs.Controls.Add(this.splitContainerDiscreteInputs);
            this.tabPageDiscreteInputs.Location = new System.Drawing.Point(4, 22);
            this.tabPageDiscreteInputs.Name = StringLookup.RiCjmjt9DE(5468);
            this.tabPageDiscreteInputs.Size = new System.Drawing.Size(258, 357);
            this.tabPageDiscreteInputs.TabIndex = 4;
            this.tabPageDiscreteInputs.Text = StringLookup.RiCjmjt9DE(376);
            this.tabPageDiscreteInputs.UseVisualStyleBackColor = true;
            // 
            // splitContainerDiscreteInputs
            // 
            this.splitContainerDiscreteInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerDiscreteInputs.Location = new System.Drawing.Point(0, 0);
            this.splitContainerDiscreteInputs.Name = StringLookup.RiCjmjt9DE(620);
            this.splitContainerDiscreteInputs.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerDiscreteInputs.Panel1.Controls.Add(this.labelDiscreteInputsStart);
            this.splitContainerDiscreteInputs.Panel1.Controls.Add(this.numericDiscreteInputsStart);
            this.splitContainerDiscreteInputs.Panel2.Controls.Add(this.gridDiscreteInputs);
            this.splitContainerDiscreteInputs.Size = new System.Drawing.Size(258, 357);
            this.splitContainerDiscreteInputs.SplitterDistance = 40;
            this.splitContainerDiscreteInputs.TabIndex = 3;
            // 
            // labelDiscreteInputsStart
            // 
            this.labelDiscreteInputsStart.AutoSize = true;
            this.labelDiscreteInputsStart.Location = new System.Drawing.Point(62, 16);
            this.labelDiscreteInputsStart.Name = StringLookup.RiCjmjt9DE(3400);
            this.labelDiscreteInputsStart.Size = new System.Drawing.Size(53, 12);
            this.labelDiscreteInputsStart.TabIndex = 4;
            this.labelDiscreteInputsStart.Text = StringLookup.RiCjmjt9DE(526);
            // 
            // numericDiscreteInputsStart
            // 
            this.numericDiscreteInputsStart.Location = new System.Drawing.Point(124, 13);
            this.numericDiscreteInputsStart.Maximum = new decimal(new int[] {
            65515,
            0,
            0,
            0});
            this.numericDiscreteInputsStart.Name = StringLookup.RiCjmjt9DE(5514);
            this.numericDiscreteInputsStart.Size = new System.Drawing.Size(83, 21);
            this.numericDiscreteInputsStart.TabIndex = 3;
            this.numericDiscreteInputsStart.ValueChanged += new System.EventHandler(this.onDiscreteInputStartingAddressChanged);
            // 
            // gridDiscreteInputs
            // 
            this.gridDiscreteInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDiscreteInputs.EnableSort = true;
            this.gridDiscreteInputs.Location = new System.Drawing.Point(0, 0);
            this.gridDiscreteInputs.Name = StringLookup.RiCjmjt9DE(5588);
            this.gridDiscreteInputs.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridDiscreteInputs.SelectionMode = SourceGrid.GridSelectionMode.Cell;
            this.gridDiscreteInputs.Size = new System.Drawing.Size(258, 313);
            this.gridDiscreteInputs.TabIndex = 1;
            this.gridDiscreteInputs.TabStop = true;
            this.gridDiscreteInputs.ToolTipText = "";
            // 
            // tabPageInputRegisters
            // 
            this.tabPageInputRegisters.Controls.Add(this.splitContainerInputRegisters);
            this.tabPageInputRegisters.Location = new System.Drawing.Point(4, 22);
            this.tabPageInputRegisters.Name = StringLookup.RiCjmjt9DE(5628);
            this.tabPageInputRegisters.Size = new System.Drawing.Size(258, 357);
            this.tabPageInputRegisters.TabIndex = 6;
            this.tabPageInputRegisters.Text = StringLookup.RiCjmjt9DE(398);
            this.tabPageInputRegisters.UseVisualStyleBackColor = true;
            // 
            // splitContainerInputRegisters
            // 
            this.splitContainerInputRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerInputRegisters.Location = new System.Drawing.Point(0, 0);
            this.splitContainerInputRegisters.Name = StringLookup.RiCjmjt9DE(5674);
            this.splitContainerInputRegisters.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerInputRegisters.Panel1.Controls.Add(this.labelInputRegistersStart);
            this.splitContainerInputRegisters.Panel1.Controls.Add(this.numericInputRegistersStart);
            this.splitContainerInputRegisters.Panel2.Controls.Add(this.gridInputRegisters);
            this.splitContainerInputRegisters.Size = new System.Drawing.Size(258, 357);
            this.splitContainerInputRegisters.SplitterDistance = 40;
            this.splitContainerInputRegisters.TabIndex = 2;
            // 
            // labelInputRegistersStart
            // 
            this.labelInputRegistersStart.AutoSize = true;
            this.labelInputRegistersStart.Location = new System.Drawing.Point(61, 16);
            this.labelInputRegistersStart.Name = StringLookup.RiCjmjt9DE(5708);
            this.labelInputRegistersStart.Size = new System.Drawing.Size(53, 12);
            this.labelInputRegistersStart.TabIndex = 6;
            this.labelInputRegistersStart.Text = StringLookup.RiCjmjt9DE(526);
            // 
            // numericInputRegistersStart
            // 
            this.numericInputRegistersStart.Location = new System.Drawing.Point(124, 13);
            this.numericInputRegistersStart.Maximum = new decimal(new int[] {
            65515,
            0,
            0,
            0});
            this.numericInputRegistersStart.Name = StringLookup.RiCjmjt9DE(5726);
            this.numericInputRegistersStart.Size = new System.Drawing.Size(83, 21);
            this.numericInputRegistersStart.TabIndex = 5;
            this.numericInputRegistersStart.ValueChanged += new System.EventHandler(this.onInputRegisterStartingAddressChanged);
            // 
            // gridInputRegisters
            // 
            this.gridInputRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridInputRegisters.EnableSort = true;
            this.gridInputRegisters.Location = new System.Drawing.Point(0, 0);
            this.gridInputRegisters.Name = StringLookup.RiCjmjt9DE(5790);
            this.gridInputRegisters.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridInputRegisters.SelectionMode = SourceGrid.GridSelectionMode.Cell;
            this.gridInputRegisters.Size = new System.Drawing.Size(258, 313);
            this.gridInputRegisters.TabIndex = 2;
            this.gridInputRegisters.TabStop = true;
            this.gridInputRegisters.ToolTipText = "";
            // 
            // tabPageHoldingRegisters
            // 
            this.tabPageHoldingRegisters.Controls.Add(this.splitContainerHoldingRegisters);
            this.tabPageHoldingRegisters.Location = new System.Drawing.Point(4, 22);
            this.tabPageHoldingRegisters.Name = StringLookup.RiCjmjt9DE(5830);
            this.tabPageHoldingRegisters.Size = new System.Drawing.Size(258, 357);
            this.tabPageHoldingRegisters.TabIndex = 7;
            this.tabPageHoldingRegisters.Text = StringLookup.RiCjmjt9DE(412);
            this.tabPageHoldingRegisters.UseVisualStyleBackColor = true;
            // 
            // splitContainerHoldingRegisters
            // 
            this.splitContainerHoldingRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerHoldingRegisters.Location = new System.Drawing.Point(0, 0);
            this.splitContainerHoldingRegisters.Name = StringLookup.RiCjmjt9DE(5880);
            this.splitContainerHoldingRegisters.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerHoldingRegisters.Panel1.Controls.Add(this.labelHoldingRegistersStart);
            this.splitContainerHoldingRegisters.Panel1.Controls.Add(this.numericHoldingRegistersStart);
            this.splitContainerHoldingRegisters.Panel2.Controls.Add(this.gridHoldingRegisters);
            this.splitContainerHoldingRegisters.Size = new System.Drawing.Size(258, 357);
            this.splitContainerHoldingRegisters.SplitterDistance = 40;
            this.splitContainerHoldingRegisters.TabIndex = 3;
            // 
            // labelHoldingRegistersStart
            // 
            this.labelHoldingRegistersStart.AutoSize = true;
            this.labelHoldingRegistersStart.Location = new System.Drawing.Point(65, 18);
            this.labelHoldingRegistersStart.Name = StringLookup.RiCjmjt9DE(5914);
            this.labelHoldingRegistersStart.Size = new System.Drawing.Size(53, 12);
            this.labelHoldingRegistersStart.TabIndex = 6;
            this.labelHoldingRegistersStart.Text = StringLookup.RiCjmjt9DE(526);
            // 
            // numericHoldingRegistersStart
            // 
            this.numericHoldingRegistersStart.Location = new System.Drawing.Point(124, 13);
            this.numericHoldingRegistersStart.Maximum = new decimal(new int[] {
            65515,
            0,
            0,
            0});
            this.numericHoldingRegistersStart.Name = StringLookup.RiCjmjt9DE(5932);
            this.numericHoldingRegistersStart.Size = new System.Drawing.Size(83, 21);
            this.numericHoldingRegistersStart.TabIndex = 5;
            this.numericHoldingRegistersStart.ValueChanged += new System.EventHandler(this.onHoldingRegisterStartingAddressChanged);
            // 
            // gridHoldingRegisters
            // 
            this.gridHoldingRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridHoldingRegisters.EnableSort = true;
            this.gridHoldingRegisters.Location = new System.Drawing.Point(0, 0);
            this.gridHoldingRegisters.Name = StringLookup.RiCjmjt9DE(6000);
            this.gridHoldingRegisters.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridHoldingRegisters.SelectionMode = SourceGrid.GridSelectionMode.Cell;
            this.gridHoldingRegisters.Size = new System.Drawing.Size(258, 313);
            this.gridHoldingRegisters.TabIndex = 2;
            this.gridHoldingRegisters.TabStop = true;
            this.gridHoldingRegisters.ToolTipText = "";
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.buttonOpenLogFile);
            this.tabPageLog.Controls.Add(this.buttonClearLog);
            this.tabPageLog.Controls.Add(this.listBoxLog);
            this.tabPageLog.Location = new System.Drawing.Point(4, 22);
            this.tabPageLog.Name = StringLookup.RiCjmjt9DE(4234);
            this.tabPageLog.Size = new System.Drawing.Size(258, 357);
            this.tabPageLog.TabIndex = 2;
            this.tabPageLog.Text = StringLookup.RiCjmjt9DE(3448);
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // buttonOpenLogFile
            // 
            this.buttonOpenLogFile.Location = new System.Drawing.Point(3, 334);
            this.buttonOpenLogFile.Name = StringLookup.RiCjmjt9DE(4258);
            this.buttonOpenLogFile.Size = new System.Drawing.Size(92, 23);
            this.buttonOpenLogFile.TabIndex = 3;
            this.buttonOpenLogFile.Text = StringLookup.RiCjmjt9DE(4290);
            this.buttonOpenLogFile.UseVisualStyleBackColor = true;
            this.buttonOpenLogFile.Click += new System.EventHandler(this.onLogFileSearchBtn_Clicked);
            // 
            // buttonClearLog
            // 
            this.buttonClearLog.Location = new System.Drawing.Point(173, 332);
            this.buttonClearLog.Name = StringLookup.RiCjmjt9DE(4306);
            this.buttonClearLog.Size = new System.Drawing.Size(75, 23);
            this.buttonClearLog.TabIndex = 2;
            this.buttonClearLog.Text = StringLookup.RiCjmjt9DE(4332);
            this.buttonClearLog.UseVisualStyleBackColor = true;
            this.buttonClearLog.Click += new System.EventHandler(this.onLogClearBtn_Clicked);
            // 
            // listBoxLog
            // 
            this.listBoxLog.FormattingEnabled = true;
            this.listBoxLog.HorizontalScrollbar = true;
            this.listBoxLog.ItemHeight = 12;
            this.listBoxLog.Location = new System.Drawing.Point(0, 2);
            this.listBoxLog.Name = StringLookup.RiCjmjt9DE(4340);
            this.listBoxLog.Size = new System.Drawing.Size(255, 328);
            this.listBoxLog.TabIndex = 1;
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.pictureBoxLogo);
            this.tabPageAbout.Controls.Add(this.labelTitle);
            this.tabPageAbout.Controls.Add(this.linkLabelHome);
            this.tabPageAbout.Controls.Add(this.labelCopyright);
            this.tabPageAbout.Controls.Add(this.lbVersion);
            this.tabPageAbout.Controls.Add(this.labelProduct);
            this.tabPageAbout.Location = new System.Drawing.Point(4, 22);
            this.tabPageAbout.Name = StringLookup.RiCjmjt9DE(4364);
            this.tabPageAbout.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAbout.Size = new System.Drawing.Size(258, 357);
            this.tabPageAbout.TabIndex = 3;
            this.tabPageAbout.Text = StringLookup.RiCjmjt9DE(4392);
            this.tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.RiCjmjt9DE(4434))));
            this.pictureBoxLogo.Location = new System.Drawing.Point(13, 135);
            this.pictureBoxLogo.Name = StringLookup.RiCjmjt9DE(4472);
            this.pictureBoxLogo.Size = new System.Drawing.Size(63, 44);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxLogo.TabIndex = 10;
            this.pictureBoxLogo.TabStop = false;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font(StringLookup.RiCjmjt9DE(856), 18F);
            this.labelTitle.Location = new System.Drawing.Point(18, 49);
            this.labelTitle.Name = StringLookup.RiCjmjt9DE(4498);
            this.labelTitle.Size = new System.Drawing.Size(226, 24);
            this.labelTitle.TabIndex = 8;
            this.labelTitle.Text = StringLookup.RiCjmjt9DE(6044);
            // 
            // linkLabelHome
            // 
            this.linkLabelHome.AutoSize = true;
            this.linkLabelHome.Location = new System.Drawing.Point(63, 249);
            this.linkLabelHome.Name = StringLookup.RiCjmjt9DE(4548);
            this.linkLabelHome.Size = new System.Drawing.Size(125, 12);
            this.linkLabelHome.TabIndex = 7;
            this.linkLabelHome.TabStop = true;
            this.linkLabelHome.Text = StringLookup.RiCjmjt9DE(4570);
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Location = new System.Drawing.Point(55, 221);
            this.labelCopyright.Name = StringLookup.RiCjmjt9DE(4614);
            this.labelCopyright.Size = new System.Drawing.Size(149, 12);
            this.labelCopyright.TabIndex = 6;
            this.labelCopyright.Text = StringLookup.RiCjmjt9DE(4632);
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.Location = new System.Drawing.Point(105, 166);
            this.lbVersion.Name = StringLookup.RiCjmjt9DE(4660);
            this.lbVersion.Size = new System.Drawing.Size(107, 12);
            this.lbVersion.TabIndex = 5;
            this.lbVersion.Text = StringLookup.RiCjmjt9DE(4684);
            // 
            // labelProduct
            // 
            this.labelProduct.AutoSize = true;
            this.labelProduct.Font = new System.Drawing.Font(StringLookup.RiCjmjt9DE(856), 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelProduct.Location = new System.Drawing.Point(82, 135);
            this.labelProduct.Name = StringLookup.RiCjmjt9DE(4714);
            this.labelProduct.Size = new System.Drawing.Size(154, 24);
            this.labelProduct.TabIndex = 4;
            this.labelProduct.Text = StringLookup.RiCjmjt9DE(4732);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 383);
            this.statusStrip.Name = StringLookup.RiCjmjt9DE(4748);
            this.statusStrip.Size = new System.Drawing.Size(266, 22);
            this.statusStrip.TabIndex = 6;
            this.statusStrip.Text = StringLookup.RiCjmjt9DE(4774);
            // 
            // statusLabel
            // 
            this.statusLabel.ForeColor = System.Drawing.Color.Red;
            this.statusLabel.Name = StringLookup.RiCjmjt9DE(4848);
            this.statusLabel.Size = new System.Drawing.Size(32, 17);
            this.statusLabel.Text = StringLookup.RiCjmjt9DE(6076);
            // 
            // vmModbusRtuSlave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip);
            this.Name = StringLookup.RiCjmjt9DE(6084);
            this.Size = new System.Drawing.Size(266, 405);
            this.Load += new System.EventHandler(this.onControlLoad);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.vmModbusRtuSlave_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.vmModbusRtuSlave_MouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.vmModbusRtuSlave_MouseMove);
            this.Resize += new System.EventHandler(this.tabControl_Resize);
            this.tabControl.ResumeLayout(false);
            this.tabPageConfig.ResumeLayout(false);
            this.groupBoxSerial.ResumeLayout(false);
            this.groupBoxSerial.PerformLayout();
            this.groupBoxLog.ResumeLayout(false);
            this.groupBoxLog.PerformLayout();
            this.tabPageTesting.ResumeLayout(false);
            this.tabPageTesting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).EndInit();
            this.tabPageCoils.ResumeLayout(false);
            this.splitContainerCoils.Panel1.ResumeLayout(false);
            this.splitContainerCoils.Panel1.PerformLayout();
            this.splitContainerCoils.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerCoils)).EndInit();
            this.splitContainerCoils.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericCoilsStart)).EndInit();
            this.tabPageDiscreteInputs.ResumeLayout(false);
            this.splitContainerDiscreteInputs.Panel1.ResumeLayout(false);
            this.splitContainerDiscreteInputs.Panel1.PerformLayout();
            this.splitContainerDiscreteInputs.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDiscreteInputs)).EndInit();
            this.splitContainerDiscreteInputs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericDiscreteInputsStart)).EndInit();
            this.tabPageInputRegisters.ResumeLayout(false);
            this.splitContainerInputRegisters.Panel1.ResumeLayout(false);
            this.splitContainerInputRegisters.Panel1.PerformLayout();
            this.splitContainerInputRegisters.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerInputRegisters)).EndInit();
            this.splitContainerInputRegisters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericInputRegistersStart)).EndInit();
            this.tabPageHoldingRegisters.ResumeLayout(false);
            this.splitContainerHoldingRegisters.Panel1.ResumeLayout(false);
            this.splitContainerHoldingRegisters.Panel1.PerformLayout();
            this.splitContainerHoldingRegisters.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHoldingRegisters)).EndInit();
            this.splitContainerHoldingRegisters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericHoldingRegistersStart)).EndInit();
            this.tabPageLog.ResumeLayout(false);
            this.tabPageAbout.ResumeLayout(false);
            this.tabPageAbout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
