/*
 * Acts as a Windows Forms Modbus TCP master. It connects a socket to one device, polls the
 * variables of every non-empty slave id on a background thread, and sends queued writes between
 * reads. Variables are kept in 256 name-keyed dictionaries indexed by slave id. They are filled
 * from INI files, AddVariable or the variables editor, and read back by Get and the GetAs helpers
 * as comma-separated text. Start must succeed before polling begins, Stop cancels the poll thread
 * and closes the socket, and a second thread can call either when AutoRecover is on. Status text
 * flows through ErrMsg into AddLog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevAge.Drawing;
using OBDAFEN.FloatControl;
using ModbusLib;
using ModbusLib.Protocols;
using Nini.Config;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using OBDAFEN.PubVarFuncs;
namespace OBDAFEN.Modbus
{
    /// <summary>
    /// Modbus 主站 TCP/IP 通讯类
    /// </summary>
    [Microsoft.VisualStudio.Shell.ProvideToolboxControl("OBDAFEN Controls", false)]
    public class vmModbusTcpMaster : UserControl
    {
        //内部变量
        bool m_NoCommunication = false;      // 组态变量时暂停通讯
        /// <summary>
        /// The variable name that btnWrite_Click writes to; it does nothing while this is empty.
        /// tabControl_SelectedIndexChanged fills it from the first grid row when the test tab opens
        /// with no active grid cell.
        /// </summary>
        public string m_strSelectedVariableName = "";
        public string m_strAddr = "";
        private string m_strErrMsg = "";  // 通讯错误信息

        /// <summary>
        /// One flag per slave id 0-255. ReadSlave and ProcessSetQueue overwrite it with the outcome
        /// of the latest read or write of any variable of that slave, so one later success clears
        /// an earlier failure. CommErr returns it.
        /// </summary>
        bool[] m_bCommErrFlags = new bool[256];

        /// <summary>
        /// Raised at the end of a ReadSlave pass that changed at least one value. It runs on the
        /// thread that ran the pass (the poll thread, or a caller of the Get overload that reads
        /// synchronously), while that slave's dictionary is still locked.
        /// </summary>
        public event vmSimensPlcEventHandler<DataChangedEventArgs> onDataChanged;      // 当数据已经改变时触发该事件
        /// <summary>
        /// Counts timerPing ticks since btnPing_Click reset it; timerPing_Tick stops a looping ping
        /// when it reaches 1000.
        /// </summary>
        int m_nTimes;  // Ping 次数
        /// <summary>
        /// One Ping instance, reused by every call of Ping, whether from timerPing, the ping thread
        /// or Start.
        /// </summary>
        System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
        /// <summary>
        /// Milliseconds passed to Ping.Send; a reply not received within this time gives a
        /// non-success status, so Ping returns false.
        /// </summary>
        int m_PingTimeout = 5000;
        /// <summary>
        /// Mirrors chkLoopPing; while true, timerPing_Tick appends the tick count to the status
        /// text.
        /// </summary>
        bool m_bLoop = false;
        /// <summary>
        /// Zero means no countdown. OnControlLoad sets it negative for one result of
        /// IsLegalSoftware. ReadThreadProc then adds CycleTime per loop pass and calls
        /// Application.Exit once the value reaches zero or above.
        /// </summary>
        int m_nExpireCountdown = 0;

        /// <summary>
        /// Every assignment is passed to AddLog, including the empty string used to reset it.
        /// AddLog drops empty text and everything else while the log page is off. Any thread may
        /// set it, so a read returns only the latest message from whichever thread wrote last.
        /// </summary>
        [Browsable(false)]
        public string ErrMsg // 通讯错误信息
        {
            get { return m_strErrMsg; }
            set
            {
                m_strErrMsg = value;
                AddLog(m_strErrMsg);
            }
        }

        /// <summary>
        /// When true, Start skips the socket but still starts polling, ReadSlave leaves values
        /// untouched, and Set validates its input and returns true without queueing anything. Start
        /// still needs a successful ping first.
        /// </summary>
        [Description("是否进行仿真测试"),Category("连接")]
        public bool Simulate { get; set; }

        /// <summary>
        /// Default address from the string table; txtIpAddr_TextChanged also writes this field.
        /// Ping parses it, and text that is not an IP address makes Ping fail internally and return
        /// false. Start therefore fails there before reaching its own parse check.
        /// </summary>
        string m_strIpAddr = StringResources.StringLookup.GetString(6152);
        [Category("连接"), Description("远端设备的IP地址")]
        public string IpAddr
        {
            get { return m_strIpAddr; }
            set 
            {
                m_strIpAddr = value;
                // Before the handle exists only the field changes; OnControlLoad later copies it
                // into the box through RefreshSettingsUI. The box's TextChanged handler then
                // writes the same value back to the field.
                if (IsHandleCreated) BeginInvoke(new Action(() => txtIpAddr.Text = value));
            }
        }

        /// <summary>
        /// 502 is the standard Modbus TCP port. txtPortNum_TextChanged overwrites it, and text that
        /// does not parse sets it to 0, because int.TryParse zeroes its out value on failure.
        /// </summary>
        int m_nPortNum = 502;
        [Category("连接"), Description("远端设备的TCP/IP端口号")]
        public int PortNum
        {
            get { return m_nPortNum; }
            set 
            {
                m_nPortNum = value;
                if (IsHandleCreated) BeginInvoke(new Action(() => txtPortNum.Text = value.ToString()));
            }
        }

        /// <summary>
        /// Slave id used by the overloads that take none. Get, Set and GetAsUInt32 with an explicit
        /// id store that id here, so later id-less calls go to the last slave used. Start also
        /// gives it to the new ModbusClient as its first address.
        /// </summary>
        byte m_sltAddr = 0x01;
        /// <summary>
        /// Slave ids shown in cboSlaveId and saved to INI. AddVariable keeps the list sorted;
        /// LoadFromIni and btnConfigVariables_Click rebuild it from scratch.
        /// </summary>
        List<byte> m_SlaveIDs = new List<byte>();
        [Category("连接"), Description("从设备ID号")]
        public byte[] SlaveIDs 
        {
            get
            {
                // Returns a new array on each call, so changing it does not alter the list.
                return m_SlaveIDs.ToArray();
            }
            set 
            {
                // A null value makes ToList throw. RedrawSlaveIDs refreshes the combo box only
                // once the handle exists.
                m_SlaveIDs = value.ToList();
                RedrawSlaveIDs();
            }
        }

        int m_nConnRetries = -1;
        [Category("连接"), Description("在连接失败时重新连接的最大次数。")]
        public int ConnRetries 
        {
            get
            {
                return m_nConnRetries;
            }
            set
            {
                m_nConnRetries = value;
            }
        }

        bool m_bShowTransContents = false;
        [Category("连接"), Description("在测试页显示收发的内容信息。在选择不显示时，也可记录到日志文件。")]
        public bool ShowTransContents 
        {
            get
            {
                return m_bShowTransContents;
            }
            set 
            {
                m_bShowTransContents = value;
                // The checkbox's CheckedChanged handler stores the value again and calls
                // RefreshGridValues, which blanks the value column when the value is false.
                if(IsHandleCreated)
                {
                    BeginInvoke(new Action(()=>chkShowTransContents.Checked = value));
                }
            }
        }

        /// <summary>
        /// Read by PingThreadProc on every check: while this is false, that thread neither pings
        /// nor reconnects. timerPing_Tick also stops after one tick while it is true.
        /// </summary>
        bool m_bRecover = false;
        [Category("连接"), Description("使能线路检测，必要时尝试恢复")]
        public bool AutoRecover
        {
            get
            {
                return m_bRecover;
            }
            set
            {
                m_bRecover = value;
            }
        }

        /// <summary>
        /// Saved, loaded and shown in txtMaxCacheSize. AddLog, however, reads the text box itself
        /// for the list limit and falls back to 30.
        /// </summary>
        int m_nMaxCacheSize = 30;

        /// <summary>
        /// Sets the UI timer driven by the Ping button. The background ping thread's period is
        /// derived from m_nRetries and is not affected.
        /// </summary>
        [Category("连接"), Description("Ping的时间间隔(ms)")]
        public int PingInterval
        {
            get
            {
                return timerPing.Interval;
            }
            set
            {
                timerPing.Interval = value;
            }
        }

        /// <summary>
        /// File logging flag, kept in step with chkSaveToFile by its handler. WriteLogFile checks
        /// it, but AddLog reaches WriteLogFile only while m_bDiagnose is true, so file logging
        /// needs both flags.
        /// </summary>
        bool m_bDebug = false;
        [Category("日志"), Description("是否保存日志到指定目录中，文件名为控件名+年月日的文本文件")]
        public bool SaveToLogFile 
        {
            get
            {
                return chkSaveToFile.Checked;
            }
            set 
            {
                chkSaveToFile.Checked = value;
            }
        }

        /// <summary>
        /// Checked first in AddLog; while it is false nothing is shown in the list or written to a
        /// file.
        /// </summary>
        bool m_bDiagnose = false;
        [Category("日志"), Description("是否显示日志到日志页面")]
        public bool EnableLog
        {
            get
            {
                return chkEnableLog.Checked;
            }
            set
            {
                chkEnableLog.Checked = value;
            }
        }

        /// <summary>
        /// Log folder, created on demand by RefreshSettingsUI and WriteLogFile;
        /// txtLogPath_TextChanged also updates it.
        /// </summary>
        string m_sLogPath = StringResources.StringLookup.GetString(974);
        [Category("日志"), Description("用于存放日志文件的文件夹，如果不存在，则创建之")]
        public string LogFilePath 
        {
            get
            {
                return m_sLogPath;
            }
            set 
            {
                m_sLogPath = value;
                if (IsHandleCreated) BeginInvoke(new Action(() => txtLogPath.Text = value));
            }
        }

        /// <summary>
        /// Shows grid values as hex; ReadSlave and RefreshGridValues read it when formatting column
        /// 2.
        /// </summary>
        bool m_bHex = false;
        /// <summary>
        /// When true, ProcessSetQueue reads each written range back, compares it and retries up to
        /// five times.
        /// </summary>
        bool m_bVerify = false;
        /// <summary>
        /// When true, DriverIncommingData and DriverOutgoingData log the frames byte by byte.
        /// </summary>
        bool m_bShowById;
        /// <summary>
        /// Full height saved by Collapse. A non-zero value means the control is collapsed, and
        /// OnControlPaint draws the button smaller in that state.
        /// </summary>
        int m_nMaxCtlHeight = 0;
        [Category("显示"), Description("缩小或还原显示")]
        public bool Collapse
        {
            get
            {
                return m_nMaxCtlHeight != 0;
            }
            set
            {
                // Collapsing saves the full height and shrinks the control to the tab headers plus
                // the status strip. A repeated collapse is ignored while m_nMaxCtlHeight is
                // non-zero, so the saved height is never replaced by the small one. Expanding
                // restores the height and resets the field to zero.
                if (value)
                {
                    if (m_nMaxCtlHeight == 0)
                    {
                        Rectangle rc = tabControl.GetTabRect(0);
                        m_nMaxCtlHeight = Height;
                        Height = rc.Bottom + statusStrip.Height;
                        BringToFront();
                    }
                }
                if (!value)
                {
                    if (m_nMaxCtlHeight > 0)
                    {
                        Height = m_nMaxCtlHeight;
                        m_nMaxCtlHeight = 0;
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Poll interval in ms. ReadThreadProc sleeps this long before each pass, Get with wait
        /// uses it as its timeout, and the exit countdown advances by it.
        /// </summary>
        int m_nCycleTime = 500;
        [Category("连接"), Description("轮询PLC数据的时间间隔")]
        public int CycleTime 
        {
            get
            {
                return m_nCycleTime;
            }
            set
            {
                m_nCycleTime = value;
                // Floors the value at 20 ms: 5 becomes 20 and the text box shows 20.
                // txtCycleTime_TextChanged applies the same floor.
                if (m_nCycleTime < 20) m_nCycleTime = 20;  // 最小20ms
                if(IsHandleCreated) BeginInvoke(new Action(() => txtCycleTime.Text = m_nCycleTime.ToString()));
            }
        }

        [Browsable(false),Category("连接"), Description("True:已经连接成功")]
        public bool IsConnected
        {
            // Socket.Connected reports the state as of the last operation, so a dropped link shows
            // up only after a send or receive fails.
            get { return _socket != null && _socket.Connected; }
        }

        [Category("连接"), Description("在测试页以16进制显示收发的内容信息")]
        public bool ShowContentsInHex 
        {
            get
            {
                return m_bHex;
            }
            set 
            {
                m_bHex = value;
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action(() => 
                        {
                            // Setting chkHex.Checked fires chkHex_CheckedChanged, which calls this
                            // setter again; this check then finds both equal and ends the loop.
                            // When the user ticks the box, the box already matches the value, so
                            // only m_bHex changes and later grid updates use hex.
                            if (chkHex.Checked != value)
                            {
                                chkHex.Checked = value;
                                // Converts column 2 of each row in place between decimal and hex
                                // text.
                                for (int i = 0; i < srcgrid.Rows.Count; i++)
                                    if (value)
                                        srcgrid[i, 2].Value = vmPubVarFuncs.Int16ToHexString(srcgrid[i, 2].Value.ToString());
                                    else srcgrid[i, 2].Value = vmPubVarFuncs.HexStringValuesToString(srcgrid[i, 2].Value.ToString());
                            }
                        }));
                }
            }
        }

        [Category("连接"), Description("Ping的超时时间，超过此时间就认为网络断开")]
        public int PingTimeout 
        {
            get 
            {
                return m_PingTimeout;
            }
            set 
            {
                m_PingTimeout = value;
            }
        }

        /// <summary>
        /// Status value from CommResponse that ReadRegisters and WriteRegisters treat as success;
        /// they log any other status as a failure.
        /// </summary>
        const int RESPONSE_ACK = 3;
        /// <summary>
        /// Used by PingThreadProc as milliseconds. A value of 3000 gives a check every 3000 / 50 =
        /// 60 sleeps of 50 ms, and no check during the first 3000 ms after the thread starts.
        /// SaveToIni also stores it.
        /// </summary>
        int m_nRetries = 3000;
        /// <summary>
        /// The list index is the slave id (0-255) and the dictionary key is the variable name.
        /// AddVariable, ClearVariables, ReadSlave and GetVariableNameList lock the individual
        /// dictionary; btnConfigVariables_Click replaces the whole list.
        /// </summary>
        List<Dictionary<string, Variable>> m_GlobalVariables = new List<Dictionary<string, Variable>>();
        /// <summary>
        /// Slave id whose variables the grid shows; cboSlaveId_SelectedIndexChanged sets it.
        /// </summary>
        int m_nSelSlave = 1;
        /// <summary>
        /// Hit rectangle of the collapse button on the tab strip, recomputed on load and on resize.
        /// </summary>
        Rectangle m_ptButton;
        /// <summary>
        /// Hit rectangle of the float button in pnlTestTools, set in OnControlLoad.
        /// </summary>
        Rectangle m_rcFloatButton;
        /// <summary>
        /// Last mouse position from either mouse-move handler; both paint handlers use it to choose
        /// the hover colour.
        /// </summary>
        Point m_ptMouse;
        /// <summary>
        /// Variables whose value changed during one ReadSlave pass; they are handed to
        /// onDataChanged and then cleared.
        /// </summary>
        List<Variable> varsList = new List<Variable>(200);
        /// <summary>
        /// Start replaces it before each new poll thread, because a cancelled source cannot be
        /// reset.
        /// </summary>
        CancellationTokenSource m_ctsRead = new CancellationTokenSource();
        Thread m_Thread1;
        /// <summary>
        /// Cancelled only by StopAllThreads, which ends the ping thread for good.
        /// </summary>
        CancellationTokenSource m_ctsPing = new CancellationTokenSource();
        Thread ThreadPing;
        /// <summary>
        /// Incremented for each request that ReadRegisters or WriteRegisters builds.
        /// </summary>
        int m_nTransactionId;
        ModbusClient m_modbusClient;
        ICommClient m_commClient;
        /// <summary>
        /// Start creates and connects it; Stop closes, disposes and clears it.
        /// </summary>
        protected Socket _socket;
        /// <summary>
        /// Writes waiting to be sent. Its lock also serializes the Modbus exchanges: ReadSlave
        /// reads under it and ProcessSetQueue writes and verifies under it. Requests from the poll
        /// thread and from a waiting Set therefore do not interleave.
        /// </summary>
        Queue<Variable> SetQueue = new Queue<Variable>();
        /// <summary>
        /// Lets srcgrid float out of pnlGrid; pnlTestTools_MouseClick floats it through m_floaty.
        /// </summary>
        DockExtender m_dockExt;
        IFloaty m_floaty;
        AutoResetEvent m_evSetFinish = new AutoResetEvent(false);
        /// <summary>
        /// Set by ReadThreadProc after each full pass over the slaves. Get with wait resets it and
        /// then blocks until the next set.
        /// </summary>
        AutoResetEvent m_evGetSet = new AutoResetEvent(false);
        /// <summary>
        /// Serializes appends to the log file from different threads.
        /// </summary>
        object m_objLog = new object();

        //---------------------------------------------------------------------
        /**
        
        * \brief	类 vmModbus
        * \details	构造函数
        */
        public vmModbusTcpMaster()
        {
            InitializeComponent();

            //Get version number and display on form
            Version vs = Assembly.GetExecutingAssembly().GetName().Version;
            // Builds the version label from the four parts of the assembly version, joined with
            // looked-up text.
            lblVersion.Text = StringResources.StringLookup.GetString(996) + vs.Major + StringResources.StringLookup.GetString(968) + vs.Minor + StringResources.StringLookup.GetString(968) + vs.Build + StringResources.StringLookup.GetString(968) + vs.Revision;

            //注册
            bool isInDesign = vmPubVarFuncs.IsDesignerHosted(this);
            // Outside the designer, checks for a file named by the string table next to the
            // assembly. It calls ResetLicenseDate with that path when the file is missing.
            if (!isInDesign)
            {
                string strRunPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                strRunPath += StringResources.StringLookup.GetString(1008);
                if (!File.Exists(strRunPath))
                    OBDAFEN.ActivationControls.vmLicenseVerification.ResetLicenseDate(strRunPath);
            }

            // Creates all 256 dictionaries before anything indexes them, so any byte slave id can
            // be used directly. InitGrid and RedrawGrid run only after this.
            for (int i = 0; i < 256; i++) m_GlobalVariables.Add(new Dictionary<string, Variable>());
            Simulate = false;
            AutoRecover = false;
            InitGrid();
            RedrawGrid();
            // The ping thread starts only at run time and is a background thread, so it does not
            // keep the process alive. It runs until StopAllThreads cancels m_ctsPing.
            if (!isInDesign)
            {
                ThreadPing = new Thread(new ThreadStart(PingThreadProc));
                ThreadPing.IsBackground = true;
                ThreadPing.Start();
            }

            // Attaches srcgrid to the dock helper, with docking allowed only back onto its host.
            m_dockExt = new DockExtender(pnlGrid);
            m_floaty = m_dockExt.Attach(srcgrid, srcgrid, null);
            m_floaty.DockOnInside = false;
            m_floaty.DockOnHostOnly = true;
            srcgrid.Text = Name;

        }

        /// <summary>
        /// There is no range check; an id outside 0-255 throws IndexOutOfRangeException.
        /// </summary>
        public bool CommErr(int slaveid)
        {
            return m_bCommErrFlags[slaveid];
        }

        /// <summary>
        /// Pushes the stored fields into the settings and test controls, so it must run on the UI
        /// thread; OnControlLoad and LoadFromIni call it. Each assignment fires that control's
        /// change handler, which writes the same value back to its field.
        /// </summary>
        void RefreshSettingsUI()
        {
            try
            {
                // The log folder is created here too; a failure is only printed to the console.
                if (!Directory.Exists(m_sLogPath)) Directory.CreateDirectory(m_sLogPath);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + StringResources.StringLookup.GetString(1036) + m_sLogPath);
            }
            txtIpAddr.Text = m_strIpAddr;
            txtPortNum.Text = m_nPortNum.ToString();
            txtCycleTime.Text = m_nCycleTime.ToString();
            chkHex.Checked = m_bHex;
            chkShowTransContents.Checked = m_bShowTransContents;
            chkSaveToFile.Checked = m_bDebug;
            chkEnableLog.Checked = m_bDiagnose;
            txtLogPath.Text = m_sLogPath;
            txtMaxCacheSize.Text = m_nMaxCacheSize.ToString();
            chkAutoRecover.Checked = m_bRecover;
            chkShowById.Checked = m_bShowById;
            chkVerify.Checked = m_bVerify;
            // Refilling the combo box and selecting the first id fires
            // cboSlaveId_SelectedIndexChanged. That handler sets m_nSelSlave before RedrawGrid and
            // RefreshGridValues run.
            cboSlaveId.Items.Clear();
            foreach (byte add in m_SlaveIDs)
                cboSlaveId.Items.Add(add);
            if (cboSlaveId.Items.Count > 0)
                cboSlaveId.SelectedIndex = 0;
            RedrawGrid();
            RefreshGridValues();
        }

        /// <summary>
        /// Row 0 holds the column headers, so rows are removed from index 1 until only the header
        /// remains.
        /// </summary>
        void ClearGridRows()
        {
            int nRowsCount = srcgrid.RowsCount;
            if (nRowsCount == 1) return;
            while (srcgrid.Rows.Count > 1)
                srcgrid.Rows.Remove(1);
        }

        /// <summary>
        /// Rebuilds one grid row per variable of m_nSelSlave. Each row index is stored in the
        /// variable's revision field, which ReadSlave and RefreshGridValues use to find the value
        /// cell. With no slave id in the combo box, only the header row is left.
        /// </summary>
        void RedrawGrid()
        {
            ClearGridRows();
            ModbusMonitor.VariableGridController myController = new ModbusMonitor.VariableGridController(this);
            if (cboSlaveId.Items.Count == 0 || cboSlaveId.Text.Length == 0) return;

            Dictionary<string, Variable> dictAddrVars = m_GlobalVariables[m_nSelSlave];
            foreach (KeyValuePair<string, Variable> item in dictAddrVars)
            {
                // Each new row goes at the current row count, so the first variable lands in row 1
                // below the header.
                int i = srcgrid.RowsCount;
                srcgrid.Rows.Insert(i);
                Variable v = item.Value;
                v.revision = i;
                srcgrid[i, 0] = new SourceGrid.Cells.Cell("", typeof(int));
                srcgrid[i, 0].Value = v.Name;
                srcgrid[i, 0].AddController(myController);
                // The Variable itself is kept in the Tag of the name cell.
                srcgrid[i, 0].Tag = v;

                srcgrid[i, 1] = new SourceGrid.Cells.Cell("", typeof(string));
                srcgrid[i, 1].Value = v.Addr;
                srcgrid[i, 1].AddController(myController);

                // Column 2 holds the value and cannot be edited; ReadSlave and RefreshGridValues
                // fill it later.
                srcgrid[i, 2] = new SourceGrid.Cells.Cell("", typeof(string));
                srcgrid[i, 2].Editor.EnableEdit = false;
                srcgrid[i, 2].AddController(myController);
            }
            // tabPageTesting_Paint compares this caption with the connected caption to colour the
            // status lamp, so both places must use the same string.
            if (IsConnected) btnConnect.Text = StringResources.StringLookup.GetString(6174);
            else btnConnect.Text = StringResources.StringLookup.GetString(3178);
        }

        /// <summary>
        /// Returns false for slave id 0 or for a name already used on that slave; otherwise it
        /// stores the variable. The address text joins name, type, start and length with the
        /// looked-up separator and goes to the Variable constructor. A new id is added to
        /// m_SlaveIDs and sorted: adding slave 3 and then slave 1 gives [1, 3].
        /// </summary>
        public bool AddVariable(byte slaveid, String varname, Variable.DataType datatype, int start, int datalen)
        {
            if (slaveid == 0) return false;
            string addr = varname + StringResources.StringLookup.GetString(246) + datatype.ToString() + StringResources.StringLookup.GetString(246) + start + StringResources.StringLookup.GetString(246) + datalen;
            Variable v = new Variable(slaveid, addr);
            if (m_GlobalVariables[slaveid].ContainsKey(varname)) return false;
            lock (m_GlobalVariables[slaveid])
                m_GlobalVariables[slaveid].Add(varname, v);
            // Known ids stop here, so the combo box is redrawn only when a new id appears.
            if (m_SlaveIDs.Contains(slaveid)) return true;
            m_SlaveIDs.Add(slaveid);
            m_SlaveIDs.Sort();
            RedrawSlaveIDs();
            return true;
        }

        /// <summary>
        /// Empties every slave's dictionary under its own lock. m_SlaveIDs, the combo box and the
        /// grid rows stay as they are.
        /// </summary>
        public void ClearVariables()
        {
            foreach (Dictionary<string, Variable> dict in m_GlobalVariables)
                lock (dict)
                    dict.Clear();
        }

        /// <summary>
        /// Reads settings from one of two files in the startup folder, both named after the control
        /// but with different endings. If only one exists, that one is loaded; if both exist, the
        /// write-time comparison below chooses.
        /// </summary>
        public void LoadSettings()
        {
            string cfgname = System.Windows.Forms.Application.StartupPath + StringResources.StringLookup.GetString(1058) + this.Name + StringResources.StringLookup.GetString(1064);
            string cfgname2 = System.Windows.Forms.Application.StartupPath + StringResources.StringLookup.GetString(1058) + this.Name + StringResources.StringLookup.GetString(1080);
            

            if (!File.Exists(cfgname) && !File.Exists(cfgname2)) return;
            if (!File.Exists(cfgname) || !File.Exists(cfgname2))
            {
                if (File.Exists(cfgname)) LoadFromIni(cfgname);
                else if (File.Exists(cfgname2)) LoadFromIni(cfgname2);
                return;
            }
            FileInfo fi = new FileInfo(cfgname);
            FileInfo fi2 = new FileInfo(cfgname2);
            // Minutes is the minutes component of the difference (-59 to 59), not the total. If
            // the first file is newer by 5 minutes this gives 5 and loads the first file. Newer by
            // 61 minutes gives 1, and an older first file gives a negative value; both cases load
            // the second file.
            if ((fi.LastWriteTime - fi2.LastWriteTime).Minutes > 1)
                LoadFromIni(cfgname);
            else LoadFromIni(cfgname2);
        }

        /// <summary>
        /// Writes identical content to both files that LoadSettings chooses between.
        /// </summary>
        public void SaveSettings()
        {
            string cfgname = System.Windows.Forms.Application.StartupPath + StringResources.StringLookup.GetString(1058) + this.Name + StringResources.StringLookup.GetString(1064);
            string cfgname2 = System.Windows.Forms.Application.StartupPath + StringResources.StringLookup.GetString(1058) + this.Name + StringResources.StringLookup.GetString(1080);
            SaveToIni(cfgname);
            SaveToIni(cfgname2);

        }

        /// <summary>
        /// 从ini文件中加载配置
        /// </summary>
        bool LoadFromIni(string cfgname)
        {
            // Any exception, such as a missing section, is logged and ends the load. Fields read
            // before it keep their new values, RefreshSettingsUI still runs, and the method
            // returns true in every case.
            try
            {
                IConfigSource cfg = new IniConfigSource(cfgname);
                IConfig configItem = cfg.Configs[StringResources.StringLookup.GetString(1096)];
                m_strIpAddr = configItem.Get(StringResources.StringLookup.GetString(6182));

                m_nPortNum = configItem.GetInt(StringResources.StringLookup.GetString(6198));
                m_nCycleTime = configItem.GetInt(StringResources.StringLookup.GetString(1310));
                m_bDebug = configItem.GetBoolean(StringResources.StringLookup.GetString(1332));
                m_sLogPath = configItem.GetString(StringResources.StringLookup.GetString(1362));
                m_bDiagnose = configItem.GetBoolean(StringResources.StringLookup.GetString(1388));
                m_nMaxCacheSize = configItem.GetInt(StringResources.StringLookup.GetString(1410));
                m_bShowTransContents = configItem.GetBoolean(StringResources.StringLookup.GetString(1446));
                m_bHex = configItem.GetBoolean(StringResources.StringLookup.GetString(1484));
                // These three keys are read only when present, so a file without them keeps the
                // current values.
                if (configItem.GetKeys().Contains(StringResources.StringLookup.GetString(6210)))
                   m_bRecover = configItem.GetBoolean(StringResources.StringLookup.GetString(6210));
                if (configItem.GetKeys().Contains(StringResources.StringLookup.GetString(1522)))
                    m_bVerify = configItem.GetBoolean(StringResources.StringLookup.GetString(1522));
                if (configItem.GetKeys().Contains(StringResources.StringLookup.GetString(1548)))
                    m_bShowById = configItem.GetBoolean(StringResources.StringLookup.GetString(1548));
                string sid = configItem.GetString(StringResources.StringLookup.GetString(1572));
                // Pieces that are not a byte, such as an empty piece or 300, are skipped by
                // TryParse.
                string[] sids = sid.Split(new string[] { StringResources.StringLookup.GetString(246) }, StringSplitOptions.None);
                m_SlaveIDs.Clear();
                foreach (string s in sids)
                {
                    byte b = 0;
                    if (byte.TryParse(s, out b))
                        m_SlaveIDs.Add(b);
                }
                // Each slave has its own section, named with a fixed prefix plus the id. Every key
                // in it is a variable name, and its value is the address text for the Variable
                // constructor. Names already present are kept, so loading twice neither duplicates
                // nor replaces variables.
                foreach (byte id in m_SlaveIDs)
                {
                    Dictionary<string,Variable> dict = m_GlobalVariables[id];
                    configItem = cfg.Configs[StringResources.StringLookup.GetString(1592) + id];
                    string[] ss = configItem.GetKeys();
                    foreach (string k in ss)
                    {
                        sid = configItem.GetString(k);
                        if(!dict.ContainsKey(k))
                            dict.Add(k, new Variable(id, sid));
                    }
                }
            }
            catch (Exception e)
            {
                AddLog(e.Message);
            }
            RefreshSettingsUI();
            return true;
        }

        /// <summary>
        /// Builds a fresh file: a main section with the settings and the joined slave list, then
        /// one section per slave holding each variable's ToString under its name.
        /// </summary>
        void SaveToIni(string cfgname)
        {
            IniConfigSource cfg = new IniConfigSource();
            IConfig configItem = cfg.AddConfig(StringResources.StringLookup.GetString(1096));
            configItem.Set(StringResources.StringLookup.GetString(6182), m_strIpAddr);
            configItem.Set(StringResources.StringLookup.GetString(6198), m_nPortNum);
            configItem.Set(StringResources.StringLookup.GetString(1310), m_nCycleTime);
            configItem.Set(StringResources.StringLookup.GetString(1332), m_bDebug);
            configItem.Set(StringResources.StringLookup.GetString(1388), m_bDiagnose);
            configItem.Set(StringResources.StringLookup.GetString(1362), m_sLogPath);
            configItem.Set(StringResources.StringLookup.GetString(1410), m_nMaxCacheSize);
            configItem.Set(StringResources.StringLookup.GetString(6210), m_bRecover);
            configItem.Set(StringResources.StringLookup.GetString(6238), m_nRetries);
            configItem.Set(StringResources.StringLookup.GetString(6272), Simulate);
            configItem.Set(StringResources.StringLookup.GetString(1446), m_bShowTransContents);
            configItem.Set(StringResources.StringLookup.GetString(1484), m_bHex);
            configItem.Set(StringResources.StringLookup.GetString(1548), m_bShowById);
            configItem.Set(StringResources.StringLookup.GetString(1522), m_bVerify);
            string sid = "";
            foreach (byte id in m_SlaveIDs) sid += StringResources.StringLookup.GetString(246) + id;
            // Each id is appended with a leading separator and the first separator is then cut
            // off: ids [1, 3] become 1, separator, 3. With no ids the value is empty.
            configItem.Set(StringResources.StringLookup.GetString(1572), sid == "" ? "" : sid.Substring(StringResources.StringLookup.GetString(246).Length));
            for(int i=0;i<m_SlaveIDs.Count;i++)
            {
                // SlaveIDs builds a new array on every pass of this loop.
                int id = SlaveIDs[i];
                configItem = cfg.AddConfig(StringResources.StringLookup.GetString(1592) + id);
                foreach (KeyValuePair<string, Variable> kv in m_GlobalVariables[id])
                    configItem.Set(kv.Key, kv.Value.ToString());
            }
            cfg.Save(cfgname);
        }

        void btnClearLog_Click(object sender, EventArgs e)
        {
            lstLog.Items.Clear();
        }

        /// <summary>
        /// Convert.ToInt32 reads the selected id text, and the grid then shows that slave.
        /// </summary>
        void cboSlaveId_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_nSelSlave = Convert.ToInt32(cboSlaveId.Text);
            RedrawGrid();
        }

        /// <summary>
        /// Uses m_sltAddr, the current default slave.
        /// </summary>
        public float[] GetAsFloats(String varname, bool wait = false)
        {
            return GetAsFloats(m_sltAddr, varname, wait);
        }

        /// <summary>
        /// Parses the comma-separated value piece by piece and stops at the first piece that is not
        /// a float: "1.5,x,2" gives [1.5]. For an unknown name Get returns an empty string, whose
        /// single empty piece fails to parse, so the result is an empty array.
        /// </summary>
        public float[] GetAsFloats(byte slaveId, String varname, bool wait = false)
        {
            string sRes = Get(slaveId, varname, wait);
            string[] ss = sRes.Split(',');
            List<float> ret = new List<float>();
            float i = 0;
            foreach (string s in ss)
            {
                if (!float.TryParse(s, out i))
                {
                    break;
                }
                ret.Add(i);
            }
            return ret.ToArray();
        }
        /// <summary>
        /// 将变量转换为浮点数
        /// </summary>
        /// <param name="varname">变量名称,在组态数据时给定</param>
        /// <param name="wait">阻塞调用，将等到最新数据才返回</param>
        /// <returns></returns>
        public float GetAsFloat(String varname, bool wait = false)
        {
            return GetAsFloat(m_sltAddr, varname, wait);
        }

        /// <summary>
        /// Parses only the first piece. An unknown name or unparsable text returns 0, the same as a
        /// real zero.
        /// </summary>
        public float GetAsFloat(byte slaveId, String varname, bool wait = false)
        {
            string sRes = Get(slaveId, varname, wait);
            string[] ss = sRes.Split(',');
            if (ss.Length == 0) return 0;
            float i = 0;
            if (!float.TryParse(ss[0], out i)) return 0;
            return i;
        }

        public ushort[] GetAsUShorts(String varname, bool wait = false)
        {
            return GetAsUShorts(m_sltAddr, varname, wait);
        }

        /// <summary>
        /// Stops at the first piece outside 0-65535: "5,-1,7" gives [5].
        /// </summary>
        public ushort[] GetAsUShorts(byte slaveId, String varname, bool wait = false)
        {
            string sRes = Get(slaveId, varname, wait);
            string[] ss = sRes.Split(',');
            List<ushort> ret = new List<ushort>();
            ushort i = 0;
            foreach (string s in ss)
            {
                if (!ushort.TryParse(s, out i))
                {
                    break;
                }
                ret.Add(i);
            }
            return ret.ToArray();
        }
        /// <summary>
        /// 将变量转换为短整形
        /// </summary>
        /// <param name="varname">变量名称,在组态数据时给定</param>
        /// <param name="wait">阻塞调用，将等到最新数据才返回</param>
        /// <returns></returns>
        public ushort GetAsUShort(String varname, bool wait = false)
        {
            return GetAsUShort(m_sltAddr, varname, wait);
        }

        /// <summary>
        /// Returns 0 when the first piece is empty, negative or above 65535.
        /// </summary>
        public ushort GetAsUShort(byte slaveId, String varname, bool wait = false)
        {
            string sRes = Get(slaveId, varname, wait);
            string[] ss = sRes.Split(',');
            if (ss.Length == 0) return 0;
            ushort i = 0;
            if (!ushort.TryParse(ss[0], out i)) return 0;
            return i;
        }

        public short[] GetAsShorts(String varname, bool wait = false)
        {
            return GetAsShorts(m_sltAddr, varname, wait);
        }

        /// <summary>
        /// Stops at the first piece outside -32768 to 32767: "10,40000" gives [10].
        /// </summary>
        public short[] GetAsShorts(byte slaveId, String varname, bool wait = false)
        {
            string sRes = Get(slaveId, varname, wait);
            string[] ss = sRes.Split(',');
            List<short> ret = new List<short>();
            short i = 0;
            foreach (string s in ss)
            {
                if (!short.TryParse(s, out i))
                {
                    break;
                }
                ret.Add(i);
            }
            return ret.ToArray();
        }
        /// <summary>
        /// 将变量转换为短整形
        /// </summary>
        /// <param name="varname">变量名称,在组态数据时给定</param>
        /// <param name="wait">阻塞调用，将等到最新数据才返回</param>
        /// <returns></returns>
        public short GetAsShort(String varname, bool wait = false)
        {
            return GetAsShort(m_sltAddr, varname, wait);
        }

        /// <summary>
        /// Returns 0 when the first piece is not a short, and sets no error text in that case.
        /// </summary>
        public short GetAsShort(byte slaveId, String varname, bool wait = false)
        {
            string sRes = Get(slaveId, varname, wait);
            string[] ss = sRes.Split(',');
            if (ss.Length == 0) return 0;
            short i = 0;
            if (!short.TryParse(ss[0], out i)) return 0;
            return i;
        }

        /// <summary>
        /// 获取读取到的数据，按变量名，以字符串形式保存，如果有多个数值，以逗号分隔
        /// 不存在的变量返回""空串
        /// </summary>
        /// <param name="varname">变量名称,在组态数据时给定</param>
        /// <param name="wait">阻塞调用，将等到最新数据才返回</param>
        /// <returns></returns>
        public string Get(String varname, bool wait = false)
        {
            // With wait, this overload reads the whole current slave synchronously through
            // ReadSlave on the caller's thread. The overload with a slave id instead waits for the
            // poll thread.
            if (wait) ReadSlave(m_sltAddr);
            Dictionary<String, Variable> dictAddrVars = m_GlobalVariables[m_sltAddr];
            if (!dictAddrVars.ContainsKey(varname)) return "";
            return dictAddrVars[varname].Value;
        }

        /// <summary>
        /// 获取读取到的数据，按变量名，以字符串形式保存，如果有多个数值，以逗号分隔
        /// 不存在的变量返回""空串
        /// </summary>
        /// <param name="slaveid">寄存器组编号（从设备的slaveid）</param>
        /// <param name="varname">变量名称,在组态数据时给定</param>
        /// <param name="wait">阻塞调用，将等到最新数据才返回</param>
        /// <returns></returns>
        public string Get(byte slaveid, String varname, bool wait = false)
        {
            // Id 0 is refused before anything else.
            if (slaveid <= 0)
            {
                ErrMsg = StringResources.StringLookup.GetString(1666);
                return "";
            }

            ErrMsg = "";
            if (wait)
            {
                // Resets the event and blocks up to CycleTime for the poll thread to finish a full
                // pass. On timeout it only logs a message and still returns the cached value.
                m_evGetSet.Reset();
                if (!m_evGetSet.WaitOne(m_nCycleTime)) ErrMsg = Name + StringResources.StringLookup.GetString(1688);
            }
            if (slaveid < 1 || slaveid > 255)
            {
                ErrMsg = StringResources.StringLookup.GetString(1708);
                return "";
            }
            // Remembers this id as the default for the overloads that take none.
            if (m_sltAddr != slaveid)
            {
                m_sltAddr = slaveid;
            }
            Dictionary<String, Variable> dictAddrVars = m_GlobalVariables[slaveid];
            if (!dictAddrVars.ContainsKey(varname)) return "";
            return dictAddrVars[varname].Value;
        }

        public bool Set(String varname, float data, bool wait = false)
        {
            return Set(varname, new float[] { data }, wait);
        }

        public bool Set(byte slaveid, String varname, float data, bool wait = false)
        {
            return Set(slaveid, varname, new float[] { data }, wait);
        }

        public bool Set(String varname, float[] data, bool wait = false)
        {
            return Set(m_sltAddr, varname, data, wait);
        }

        /// <summary>
        /// An empty array is refused. Otherwise each float becomes two 16-bit words, and the text
        /// form is passed to the string overload.
        /// </summary>
        public bool Set(byte slaveid, String varname, float[] data, bool wait = false)
        {
            if (data.Length == 0)
            {
                ErrMsg = StringResources.StringLookup.GetString(1774);
                return false;
            }
            string sd = "";
            foreach (float d in data)
            {
                byte[] bytes = BitConverter.GetBytes(d);
                // Low word first, built from BitConverter's byte order. On a little-endian machine
                // 1.0f gives bytes 00 00 80 3F, so the words are 0 and (0x3F << 8) | 0x80 = 16256.
                sd += string.Format(StringResources.StringLookup.GetString(252), (bytes[1] << 8) | bytes[0]);
                sd += string.Format(StringResources.StringLookup.GetString(252), (bytes[3] << 8) | bytes[2]);

            }
            // The first character of the built text is dropped before it is printed and passed on.
            Console.WriteLine(StringResources.StringLookup.GetString(1726) + sd.Substring(1));
            return Set(slaveid, varname, sd.Substring(1), wait);
        }

        public bool Set(String varname, string data, bool wait = false)
        {
            return Set(m_sltAddr, varname, data, wait);
        }

        /// <summary>
        /// Validates and queues one write. True means the write was validated and queued (or
        /// simulated), not that it was sent, unless wait is true.
        /// </summary>
        public bool Set(byte slaveid, String varname, string data, bool wait = false)
        {
            ErrMsg = "";

            // Checks run in this order: connected (or simulating), slave id range, variable exists,
            // register type writable. Coils and holding registers pass; input registers and the
            // default type are refused.
            if (!IsConnected && !Simulate)
            {
                ErrMsg = StringResources.StringLookup.GetString(1750);
                return false;
            }
            if (slaveid < 1 || slaveid > 255)
            {
                ErrMsg = StringResources.StringLookup.GetString(1708);
                return false;
            }
            if (m_sltAddr != slaveid)
            {
                m_sltAddr = slaveid;
            }
            Dictionary<String, Variable> dictAddrVars = m_GlobalVariables[slaveid];
            if (!dictAddrVars.ContainsKey(varname))
            {
                ErrMsg = StringResources.StringLookup.GetString(296) + varname + StringResources.StringLookup.GetString(1762);
                return false;
            }
            Variable v = dictAddrVars[varname];
            if (v.RegType == default(Variable.RegisterType) || v.RegType == Variable.RegisterType.InputRegister)
            {
                ErrMsg = StringResources.StringLookup.GetString(296) + varname + StringResources.StringLookup.GetString(304);
                return false;
            }
            String[] ss = data.Split(',');
            if (ss.Length == 0)
            {
                ErrMsg = StringResources.StringLookup.GetString(1774);
                return false;
            }
            Variable v2 = new Variable(v); // 操作一个数据的拷贝，不直接动原始数据
            v2.Value = data;
            // Caps Size at the number of supplied pieces: a variable of Size 4 given "7,8" is
            // written with Size 2. More pieces than Size leave Size at 4.
            v2.Size = v2.Size > ss.Length ? ss.Length : v2.Size;
            // Problems found while the copy took the new value are reported through the copy's
            // ErrMsg.
            if (v2.ErrMsg.Length > 0)
            {
                ErrMsg = v2.ErrMsg;
                return false;
            }
            if (Simulate) return true;  // 直接返回, 不做实际的处理

            m_evSetFinish.Reset();
            // Without wait, the copy stays queued until ReadSlave on the poll thread next calls
            // ProcessSetQueue. With wait, ProcessSetQueue runs on this thread under the same lock.
            // It drains every pending write, not just this one, and returns the result of the
            // last.
            lock (SetQueue)
            {
                SetQueue.Enqueue(v2);
                if (wait)
                    return ProcessSetQueue();
            }
            return true;
        }

        /// <summary>
        /// 把接收的日志保存到文件
        /// </summary>
        /// <param name="msg"></param>
        void WriteLogFile(string msg)
        {
            // Does nothing unless file logging is on; each call creates the folder if needed and
            // appends one line.
            if (!m_bDebug) return;
            try
            {
                if (!Directory.Exists(m_sLogPath)) Directory.CreateDirectory(m_sLogPath);
            }
            catch (Exception e)
            {
                // A folder failure is shown in the log list, and the message itself is dropped.
                if (IsHandleCreated) BeginInvoke(new Action(() => lstLog.Items.Add(DateTime.Now.ToString() + StringResources.StringLookup.GetString(1790) + e.Message)));

                return;
            }
            DateTime dt = DateTime.Now;
            // The file name is built from the control Name, a separator, the date in the looked-up
            // format and an extension, inside the log folder. There is one file per distinct
            // formatted date.
            string fileName = this.Name + StringResources.StringLookup.GetString(1816) + dt.ToString(StringResources.StringLookup.GetString(1822));
            fileName = m_sLogPath + StringResources.StringLookup.GetString(1058) + fileName + StringResources.StringLookup.GetString(1838);
            // The writer is opened in append mode and closed again for every line; a write failure
            // goes only to the console.
            lock (m_objLog)
            {
                try
                {
                    StreamWriter sw = new StreamWriter(fileName, true);
                    sw.WriteLine(msg);
                    sw.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine(Name + StringResources.StringLookup.GetString(1036) + e.Message);
                }
            }
        }

        /// <summary>
        /// Drops the message when the log page is off or the text is empty, so WriteLogFile is
        /// reached only while m_bDiagnose is true. The list update is posted to the UI thread,
        /// while the file write runs on the caller's thread.
        /// </summary>
        public void AddLog(String msg)
        {
            if (!m_bDiagnose || msg == "") return;
            msg = DateTime.Now.ToString(StringResources.StringLookup.GetString(1850)) + StringResources.StringLookup.GetString(1878) + msg;
            if (IsHandleCreated) BeginInvoke(new Action(() =>     // 这个addlog有可能在析构中被调用
            {
                int nCacheSize;
                // The limit is read from the text box at display time, with 30 if it does not
                // parse. One oldest item is removed per add.
                if (!int.TryParse(txtMaxCacheSize.Text, out nCacheSize)) nCacheSize = 30;
                lstLog.Items.Add(msg);
                if (lstLog.Items.Count > nCacheSize) lstLog.Items.RemoveAt(0);
                // Scrolls so the newest items fill the view. With the designer sizes 328 / 12 = 27
                // rows are visible, so 30 items give TopIndex 3.
                lstLog.TopIndex = (lstLog.Items.Count - (lstLog.Height / lstLog.ItemHeight));
                // Tabs become spaces for the one-line status label.
                lblMsg.Text = msg.Replace('\t', ' ');
            }));

            WriteLogFile(msg);
        }
        void OnControlResize(object sender, EventArgs e)
        {
            Rectangle rc = tabControl.GetTabRect(0);
            // The 10 x 10 collapse button sits 14 px from the right edge, centred on the first tab
            // header. With width 264 it starts at x = 250, and a header 18 high at top 2 gives y =
            // 2 + 4 = 6.
            m_ptButton = new Rectangle(this.Width - 14, rc.Top + (rc.Height - 10) / 2, 10, 10);
        }

        void OnControlMouseClick(object sender, MouseEventArgs e)
        {
            // A click inside the button rectangle toggles Collapse.
            if (m_ptButton.Contains(e.Location)) Collapse = !Collapse;
        }

        void OnControlMouseMove(object sender, MouseEventArgs e)
        {
            m_ptMouse = e.Location;
            // Only the button area is repainted, so the hover colour follows the mouse.
            Invalidate(m_ptButton, true);
        }

        /// <summary>
        /// Green under the mouse, dark goldenrod otherwise. When collapsed, Inflate(0, -3) draws a
        /// thinner bar, 10 - 6 = 4 px high.
        /// </summary>
        void OnControlPaint(object sender, PaintEventArgs e)
        {
            if (m_ptButton.Contains(m_ptMouse))
            {
                if(m_nMaxCtlHeight == 0)
                    e.Graphics.FillRectangle(Brushes.Green, m_ptButton);
                else
                {
                    Rectangle rcd = m_ptButton;
                    rcd.Inflate(0, -3);
                    e.Graphics.FillRectangle(Brushes.Green, rcd);
                }
            }
            else
            {
                if (m_nMaxCtlHeight == 0)
                    e.Graphics.FillRectangle(Brushes.DarkGoldenrod, m_ptButton);
                else
                {
                    Rectangle rcd = m_ptButton;
                    rcd.Inflate(0, -3);
                    e.Graphics.FillRectangle(Brushes.DarkGoldenrod, rcd);
                }
            }
        }
        void OnControlLoad(object sender, EventArgs e)
        {
            Rectangle rc = tabControl.GetTabRect(0);
            m_ptButton = new Rectangle(this.Width - 14, rc.Top + (rc.Height - 10) / 2, 10, 10);
            // The float button sits in the free bottom-right corner of the test tools panel.
            m_rcFloatButton = new Rectangle(pnlTestTools.Width - 30, pnlTestTools.Height - 20, 20, 12);
            // Copies the settings into the controls before the connection state and the
            // IsLegalSoftware result are shown.
            RefreshSettingsUI();
            if (IsConnected)
            {
                btnConnect.Text = StringResources.StringLookup.GetString(6174);
                lblMsg.Text = StringResources.StringLookup.GetString(1884);
                tabPageTesting.Refresh();
            }

            // Logging is forced on so the messages below are shown regardless of the user setting,
            // then restored afterwards.
            bool bTmp = m_bDiagnose;
            m_bDiagnose = true;
            m_nExpireCountdown = 0;
            int n = 0;
            // Result -1 logs a message and arms the exit countdown. With CycleTime 500,
            // ReadThreadProc reaches zero after 1800000 / 500 = 3600 loop passes that get past its
            // connection check. Result 0 hides the activation button, 1 logs a message containing
            // n, and 2 relabels the button; other values change nothing.
            switch (vmPubVarFuncs.IsLegalSoftware(ref n))
            {
                case -1:
                    ErrMsg = StringResources.StringLookup.GetString(1898);
                    m_nExpireCountdown = -1800000;
                    break;
                case 0:
                    m_nExpireCountdown = 0;
                    btnActivate.Visible = false;
                    break;
                case 1:
                    m_nExpireCountdown = 0;
                    ErrMsg = StringResources.StringLookup.GetString(1936) + n + StringResources.StringLookup.GetString(1960);
                    break;
                case 2:
                    m_nExpireCountdown = 0;
                    btnActivate.Text = StringResources.StringLookup.GetString(1968);
                    break;
            }
            m_bDiagnose = bTmp;

        }

        /// <summary>
        /// Connects and starts polling. It returns true if already connected, then requires a
        /// successful ping, then parses the address. Outside simulation it calls Stop to end any
        /// old poll thread and socket before opening a new one. Returns false on each failure, with
        /// the reason in ErrMsg wherever one is produced.
        /// </summary>
        public bool Start()
        {
            long nTimeUsed = 0;
            if (IsConnected) return true;

            if (!Ping(out nTimeUsed)) return false;

            // The int port is cast to ushort, so out-of-range values wrap: 70000 becomes 4464.
            ushort port = (ushort)PortNum;
            IPAddress address = new IPAddress(0);
            if (!IPAddress.TryParse(m_strIpAddr, out address))
            {
                ErrMsg = StringResources.StringLookup.GetString(6292);
                return false;
            }
            if (!Simulate)
            {
                Stop();
                try
                {
                    _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    _socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.Debug, true);
                    // These timeouts bound sends and receives on the socket, not the blocking
                    // Connect call.
                    _socket.SendTimeout = 2000;
                    _socket.ReceiveTimeout = 2000;
                    _socket.Connect(new IPEndPoint(address, port));
                    
                    m_commClient = ModbusLib.SocketExtensions.GetClient(_socket);

                    // The client starts addressed to the default slave; ProcessSetQueue and
                    // ReadSlave set Address again before their exchanges.
                    m_modbusClient = new ModbusClient(new ModbusTcpCodec())
                    {
                        Address = m_sltAddr
                    };
                    // These frame events feed the byte dumps that are logged when m_bShowById is
                    // true.
                    m_modbusClient.OutgoingData += DriverOutgoingData;
                    m_modbusClient.IncommingData += DriverIncommingData;
                    ErrMsg = string.Format(StringResources.StringLookup.GetString(6314),
                        _socket.RemoteEndPoint);
                }
                catch (Exception e)
                {
                    ErrMsg = e.Message;
                    return false;
                }
            }
            if (Simulate || _socket != null && _socket.Connected)   // 有可能不能成功的的模拟连接, 所以这个地方得防止这种情况
            {
                // Writes still pending from before this connect are dropped.
                SetQueue.Clear();
                m_ctsRead.Dispose();
                m_ctsRead = new CancellationTokenSource();
                m_Thread1 = new Thread(new ThreadStart(ReadThreadProc));
                m_Thread1.IsBackground = true;
                m_Thread1.Start();
                // UI changes are posted with BeginInvoke, because Start can also run on the ping
                // thread.
                if (!Disposing && IsHandleCreated)
                {
                    BeginInvoke(new Action(() =>
                    {
                        btnConnect.Text = StringResources.StringLookup.GetString(6174);
                        ErrMsg = StringResources.StringLookup.GetString(1884);
                        tabPageTesting.Refresh();
                    }));
                }
            }
            return true;
        }

        /// <summary>
        /// Cancels the poll thread, closes and clears the socket and both clients, and stops
        /// timerPing. Start must run again before any further reads or writes.
        /// </summary>
        public void Stop()
        {
            timerPing.Stop();
            if (m_Thread1!=null && m_Thread1.IsAlive)
            {
                // The poll thread checks the token only before each sleep and between slaves, so
                // ending can take up to a cycle plus the reads in progress.
                m_ctsRead.Cancel();
                // Waits up to 3 s for the poll thread to end, then aborts it.
                if(!m_Thread1.Join(3000))
                    m_Thread1.Abort();
            }
            if (_socket != null)
            {
                _socket.Close();
                _socket.Dispose();
                _socket = null;
            }
            m_commClient = null;
            m_modbusClient = null;
            // Posted to the UI thread, because Stop is also called from the ping thread.
            if (IsHandleCreated) BeginInvoke(new Action(() =>
                                                            {
                                                                btnConnect.Text = StringResources.StringLookup.GetString(3178);
                                                                ErrMsg = StringResources.StringLookup.GetString(6512);
                                                                tabPageTesting.Refresh();
                                                            }));
        }

        /// <summary>
        /// Unlike Stop, this waits without a time limit for each thread to end.
        /// </summary>
        void StopAllThreads()
        {
            if (m_Thread1!=null && m_Thread1.IsAlive)
            {
                m_ctsRead.Cancel();
                m_Thread1.Join();
            }
            if (ThreadPing != null && ThreadPing.IsAlive)
            {
                m_ctsPing.Cancel();
                ThreadPing.Join();
            }
            // After the joins the poll thread is gone, so Stop here only closes the socket and
            // resets the UI.
            if (!Simulate) Stop();
        }

        /// <summary>
        /// Runs once, because a grid that already has rows is left alone. It builds the header row
        /// and the three columns that RedrawGrid fills with name, address and value.
        /// </summary>
        void InitGrid()
        {
            if (srcgrid.RowsCount > 0) return;
            srcgrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            srcgrid.ColumnsCount = 3;
            srcgrid.FixedRows = 1;
            srcgrid.SelectionMode = GridSelectionMode.Row; // 选择单行
            RectangleBorder bdr = new RectangleBorder(new BorderLine(Color.DarkGreen), new BorderLine(Color.DarkGreen));
            DevAge.Drawing.VisualElements.ColumnHeader bgup = new DevAge.Drawing.VisualElements.ColumnHeader();
            bgup.Border = bdr;
            bgup.BackColor = Color.ForestGreen;
            bgup.BackgroundColorStyle = BackgroundColorStyle.Linear;

            srcgrid.Rows.Insert(0);
            // All three headers share this one view object, so setting TextAlignment through one
            // header sets it for all of them.
            SourceGrid.Cells.Views.ColumnHeader viewHeader = new SourceGrid.Cells.Views.ColumnHeader();
            viewHeader.Font = new Font(srcgrid.Font, FontStyle.Regular);
            viewHeader.Background = bgup;
            viewHeader.ForeColor = Color.White;

            SourceGrid.Cells.ColumnHeader header;
            header = new SourceGrid.Cells.ColumnHeader(StringResources.StringLookup.GetString(296));
            header.AutomaticSortEnabled = false;
            srcgrid[0, 0] = header;
            srcgrid[0, 0].View = viewHeader;
            srcgrid[0, 0].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            srcgrid.Columns[0].Width = 80;
            header = new SourceGrid.Cells.ColumnHeader(StringResources.StringLookup.GetString(1978));
            header.AutomaticSortEnabled = false;
            srcgrid[0, 1] = header;
            srcgrid[0, 1].View = viewHeader;
            srcgrid[0, 1].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            srcgrid.Columns[1].Width = 80;
            header = new SourceGrid.Cells.ColumnHeader(StringResources.StringLookup.GetString(1986));
            header.AutomaticSortEnabled = false;
            srcgrid[0, 2] = header;
            srcgrid[0, 2].View = viewHeader;
            srcgrid[0, 2].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            srcgrid.Columns[2].Width = 140;
            srcgrid.Columns[0].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize;

            srcgrid.MinimumWidth = 50;
            srcgrid.AutoSizeCells();
            // The columns are then stretched to fill the grid width.
            srcgrid.AutoStretchColumnsToFitWidth = true;
            srcgrid.Columns.StretchToFit();
        }

        /// <summary>
        /// Sends one echo request to IpAddr and returns true only for a Success reply. A failure
        /// logs the status and time, and a success slower than 100 ms logs the time. Any exception,
        /// such as an unparsable address, returns false with timeused -1 and no message.
        /// </summary>
        public bool Ping(out long timeused)
        {
            timeused = -1;
            try
            {
                IPAddress addr = IPAddress.Parse(m_strIpAddr);
                PingReply pr = ping.Send(addr, m_PingTimeout);
                // RoundtripTime is taken before the status check, so failed replies also report a
                // time.
                timeused = pr.RoundtripTime;
                if (pr.Status != IPStatus.Success)
                    ErrMsg = StringResources.StringLookup.GetString(6370) + pr.Status.ToString() + StringResources.StringLookup.GetString(6384) + timeused.ToString();
                else if (timeused > 100)
                    ErrMsg = StringResources.StringLookup.GetString(6396) + timeused.ToString();
                return pr.Status == IPStatus.Success;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Handler for the ModbusClient's incoming-data event, subscribed in Start. When
        /// m_bShowById is set, it logs every byte of data as formatted text.
        /// </summary>
        protected void DriverIncommingData(byte[] data, int len, string ip)
        {
            if (m_bShowById)
            {
                StringBuilder str = new StringBuilder(data.Length * 2);
                foreach (byte by in data)
                    str.AppendFormat(StringResources.StringLookup.GetString(1994), by);
                ErrMsg = StringResources.StringLookup.GetString(2012) + str;
            }
        }
        /// <summary>
        /// Handler for the outgoing-data event, logging sent frames the same way.
        /// </summary>
        protected void DriverOutgoingData(byte[] data, int len, string ip)
        {
            if (m_bShowById)
            {
                StringBuilder str = new StringBuilder(data.Length * 2);
                foreach (byte by in data)
                {
                    str.AppendFormat(StringResources.StringLookup.GetString(1994), by);
                }
                ErrMsg = StringResources.StringLookup.GetString(2024) + str;
            }
        }

        /// <summary>
        /// 写单个Coil
        /// </summary>
        bool WriteSingleCoil(string sAddr, ushort[] aData)
        {
            // The address text must be a decimal integer; Modbus function code 5 writes one coil.
            int nAddr;
            if (!Int32.TryParse(sAddr, out nAddr))
            {
                ErrMsg = StringResources.StringLookup.GetString(2036) + sAddr;
                return false;
            }
            return WriteRegisters(5, nAddr, aData, 1);
        }

        /// <summary>
        /// write multi Coil
        /// </summary>
        /// <param name="sAddr"></param>
        /// <param name="aData"></param>
        /// <param name="sSize"></param>
        /// <returns></returns>
        bool WriteMultipleCoils(string sAddr, ushort[] aData, int sSize)
        {
            // Function code 15. The buffer must hold 1-2000 words, and the coil count sent is
            // sSize, the variable's Size.
            int nAddr;
            if (!Int32.TryParse(sAddr, out nAddr))
            {
                ErrMsg = StringResources.StringLookup.GetString(2036) + sAddr;
                return false;
            }
            if (aData.Length < 1 || aData.Length > 2000)
            {
                ErrMsg = StringResources.StringLookup.GetString(2064) + sAddr;
                return false;
            }
            return WriteRegisters(15, nAddr, aData, sSize);
        }

        /// <summary>
        /// Function code 6, with a count of 1.
        /// </summary>
        bool WriteSingleRegister(string sAddr, ushort[] aData)  // write one register.
        {
            int nAddr;
            if (!Int32.TryParse(sAddr, out nAddr))
            {
                ErrMsg = StringResources.StringLookup.GetString(2036) + sAddr;
                return false;
            }
            return WriteRegisters(6, nAddr, aData, 1);
        }

        /// <summary>
        /// write multi registers.
        /// </summary>
        /// <param name="sAddr"></param>
        /// <param name="aData"></param>
        /// <returns></returns>
        bool WriteMultipleRegisters(string sAddr, ushort[] aData)
        {
            // Function code 16, limited to 1-125 words; the count sent is the word count.
            int nAddr;
            if (!Int32.TryParse(sAddr, out nAddr))
            {
                ErrMsg = StringResources.StringLookup.GetString(2036) + sAddr;
                return false;
            }
            if (aData.Length < 1 || aData.Length > 125)
            {
                ErrMsg = StringResources.StringLookup.GetString(2106) + sAddr;
                return false;
            }
            return WriteRegisters(16, nAddr, aData, aData.Length);
        }

        /// <summary>
        /// Function code 1; the count must be 1-2000.
        /// </summary>
        ushort[] ReadCoils(string sAddr, int aSize)
        {
            int nAddr;
            if (!Int32.TryParse(sAddr, out nAddr))
            {
                ErrMsg = StringResources.StringLookup.GetString(2152) + sAddr;
                return null;
            }
            if (aSize < 1 || aSize > 2000)
            {
                ErrMsg = StringResources.StringLookup.GetString(2064) + sAddr;
                return null;
            }
            return ReadRegisters(1, nAddr, aSize);
        }

        /// <summary>
        /// Function code 2, with the same 1-2000 limit.
        /// </summary>
        ushort[] ReadDiscreteInputs(string sAddr, int aSize)
        {
            int nAddr;
            if (!Int32.TryParse(sAddr, out nAddr))
            {
                ErrMsg = StringResources.StringLookup.GetString(2152) + sAddr;
                return null;
            }
            if (aSize < 1 || aSize > 2000)
            {
                ErrMsg = StringResources.StringLookup.GetString(2064) + sAddr;
                return null;
            }
            return ReadRegisters(2, nAddr, aSize);
        }

        /// <summary>
        /// Function code 4. The register count depends on the type: 16-bit types read Size
        /// registers, while 32-bit types and Float read two per value. A Float of Size 3 therefore
        /// reads 6 registers, while Size 63 gives 126 and is refused by the 1-125 limit. Other
        /// types are refused.
        /// </summary>
        ushort[] ReadInputRegisters(Variable v)
        {
            int nAddr;
            if (!Int32.TryParse(v.Addr, out nAddr))
            {
                ErrMsg = StringResources.StringLookup.GetString(2152) + v.Addr;
                return null;
            }
            int nSize = 0;
            switch (v.Type)
            {
                case Variable.DataType.Int16:
                case Variable.DataType.UInt16:
                    nSize = v.Size;
                    break;
                case Variable.DataType.Float:
                case Variable.DataType.UInt32:
                case Variable.DataType.Int32:
                    nSize = v.Size * 2;
                    break;
                default:
                    ErrMsg = string.Format(StringResources.StringLookup.GetString(2170), v.Type);
                    return null;
            }
            if (nSize < 1 || nSize > 125)
            {
                ErrMsg = string.Format(StringResources.StringLookup.GetString(2194), v.Size, nSize);
                return null;
            }
            return ReadRegisters(4, nAddr, nSize);
        }

        /// <summary>
        /// Function code 3, counted as in ReadInputRegisters. 16-bit types also check Size itself
        /// before the shared 1-125 limit.
        /// </summary>
        ushort[] ReadHoldingRegisters(Variable v)
        {
            int nAddr;
            if (!Int32.TryParse(v.Addr, out nAddr))
            {
                ErrMsg = StringResources.StringLookup.GetString(2152) + v.Addr;
                return null;
            }
            int nSize = 0;
            switch (v.Type)
            {
                case Variable.DataType.Int16:
                case Variable.DataType.UInt16:
                    if (v.Size < 1 || v.Size > 125)
                    {
                        ErrMsg = string.Format(StringResources.StringLookup.GetString(2272), nSize);
                        return null;
                    }
                    nSize = v.Size;
                    break;
                case Variable.DataType.Float:
                case Variable.DataType.UInt32:
                case Variable.DataType.Int32:
                    nSize = v.Size * 2;
                    break;
                default:
                    ErrMsg = string.Format(StringResources.StringLookup.GetString(2170), v.Type);
                    return null;
            }
            if (nSize < 1 || nSize > 125)
            {
                ErrMsg = string.Format(StringResources.StringLookup.GetString(2314), v.Size, nSize);
                return null;
            }
            return ReadRegisters(3, nAddr, nSize);
        }

        /// <summary>
        /// Drains SetQueue under its lock and sends each item to its own slave. Without m_bVerify
        /// each coil or holding-register write gets one attempt. With it, the write is read back,
        /// compared word by word and retried until it matches, at most five times. Returns the
        /// outcome of the last item, or true for an empty queue. Any exception returns false and
        /// leaves later items queued.
        /// </summary>
        bool ProcessSetQueue()
        {
            bool bRet = true;
            int i;
            ushort[] us = null;
            try
            {
                lock (SetQueue)
                {
                    while (SetQueue.Count() > 0)
                    {
                        Variable v = SetQueue.Dequeue();
                        if (Simulate) return true;

                        // The client is readdressed for each item, since queued writes can belong
                        // to different slaves.
                        m_modbusClient.Address = v.SlaveID;
                        for (i = 0; i < 5; i++)
                        {
                            switch (v.RegType)
                            {
                                case Variable.RegisterType.Coil:
                                    if (v.rawValue == null) break;
                                    us = v.UShorts;
                                    if (v.Size == 1)
                                        bRet = WriteSingleCoil(v.Addr, us);
                                    else bRet = WriteMultipleCoils(v.Addr, us, v.Size);
                                    if (m_bVerify)
                                    {
                                        ushort[] us2 = ReadCoils(v.Addr, v.Size);
                                        bRet = us2 != null && us.SequenceEqual(us2);
                                    }
                                    break;
                                case Variable.RegisterType.HoldingRegister:
                                    if (v.rawValue == null) break;
                                    us = v.UShorts;
                                    if (us.Length == 1) bRet = WriteSingleRegister(v.Addr, us);
                                    else bRet = WriteMultipleRegisters(v.Addr, us);
                                    if (m_bVerify)
                                    {
                                        ushort[] us2 = ReadHoldingRegisters(v);
                                        bRet = us2 != null && us.SequenceEqual(us2);
                                    }
                                    break;
                            }
                            // Leaves the retry loop after one pass unless verification is on and
                            // failed.
                            if (!m_bVerify || bRet) break;
                        }
                        Console.WriteLine(StringResources.StringLookup.GetString(2392) + DateTime.Now.ToString(StringResources.StringLookup.GetString(1850)));
                        // i equals 5 only when all five attempts ran without a break.
                        if (i == 5 || !bRet) ErrMsg = StringResources.StringLookup.GetString(2422) + v.Name + StringResources.StringLookup.GetString(2428) + v.Value;
                        v.CommErr = !bRet;
                        // This is the same per-slave flag that ReadSlave sets, so CommErr reflects
                        // the latest read or write.
                        m_bCommErrFlags[v.SlaveID] = !bRet;
                    }
                }
            }
            catch (Exception e1)
            {
                ErrMsg = e1.Message;
                return false;
            }
            return bRet;

        }
        /// <summary>
        /// 读取指定从站的所有数据
        /// </summary>
        /// <param name="slaveId"></param>
        /// <returns></returns>
        bool ReadSlave(byte slaveId)
        {
            // One pass over a slave, under that slave's dictionary lock. For each variable it
            // first lets queued writes go out, then reads it with the function code for its
            // register type. The words go to v.UShorts, and a null result marks a communication
            // error. Variables whose Value text changed are collected for onDataChanged. Any
            // exception ends the pass, is logged, and returns false.
            try
            {
                Dictionary<string, Variable> variables = m_GlobalVariables[slaveId];
                lock (variables)
                {
                    ushort[] us = null;
                    foreach (KeyValuePair<string, Variable> vp in variables)
                    {
                        Variable v = vp.Value;
                        ProcessSetQueue(); // 为了提高数据写入速度, 在读取的过程中多次查询setqueue并及时写入
                        // Value is captured before the read, so a change can be detected by
                        // comparing text.
                        string vs = v.Value;
                        // In simulation no read happens, and values keep whatever they already
                        // held.
                        if (!Simulate)
                        {
                            // Writes, also those of Set with wait on another thread, go under the
                            // same lock and may address another slave.
                            lock (SetQueue)
                            {
                                // Set on every read, because a write under this lock may have
                                // readdressed the client.
                                m_modbusClient.Address = slaveId;
                                switch (v.RegType)
                                {
                                    case Variable.RegisterType.Coil:
                                        us = ReadCoils(v.Addr, v.Size);
                                        break;
                                    case Variable.RegisterType.DiscreteInput:
                                        us = ReadDiscreteInputs(v.Addr, v.Size);
                                        break;
                                    case Variable.RegisterType.HoldingRegister:
                                        us = ReadHoldingRegisters(v);
                                        break;
                                    case Variable.RegisterType.InputRegister:
                                        us = ReadInputRegisters(v);
                                        break;
                                }
                            }
                            v.UShorts = us;
                            v.CommErr = us == null;
                            m_bCommErrFlags[v.SlaveID] = v.CommErr;
                        }
                        // The comparison is by text, so a new read that yields the same text
                        // raises no event.
                        if (vs != v.Value)   // 至少发生了一次修改
                        {
                            varsList.Add(v);
                            variables[vp.Key].Value = v.Value;
                        }
                        // Posted once per variable. Only rows of the slave shown in the grid are
                        // updated, and only while ShowTransContents is on and the grid is visible.
                        if (IsHandleCreated) BeginInvoke(new Action(() =>
                        {
                            // 使用显示十六进制的设置。
                            if (m_bShowTransContents && v.SlaveID == m_nSelSlave && srcgrid.Visible && v.revision >= 0 && v.Value != null)
                            {
                                string ss = v.Value;
                                if (m_bHex)
                                    ss = vmPubVarFuncs.StringValuesToHexString(v.Value);
                                srcgrid[v.revision, 2].Value = ss;
                                srcgrid[v.revision, 2].ToolTipText = ss;
                            }
                        }));
                    }
                    // One grid repaint per pass.
                    if (IsHandleCreated) BeginInvoke(new Action(() =>
                    {
                        if (m_bShowTransContents && ((Control)srcgrid).Visible) ((Control)srcgrid).Refresh();
                    }));
                    // The event runs on this thread, and varsList is cleared as soon as the
                    // handlers return.
                    if (varsList.Count > 0)
                    {
                        onDataChanged?.Invoke(this, new DataChangedEventArgs(varsList));
                        varsList.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Poll loop run by m_Thread1. It first does one pass over each non-empty slave. It then
        /// repeats: check cancellation, sleep CycleTime, skip while variables are being edited or
        /// the link is down, advance the countdown, read each non-empty slave, and set m_evGetSet.
        /// With CycleTime 500 and 200 ms of reads, a pass ends roughly every 700 ms.
        /// </summary>
        void ReadThreadProc()
        {
            int i;
            // The first pass skips the connection and editing checks.
            for (i = 0; i < m_GlobalVariables.Count; i++)
            {
                if (m_GlobalVariables[i].Count == 0) continue;
                ReadSlave((byte)i);
            }
            try
            {
                while (true)
                {
                    if (m_ctsRead.Token.IsCancellationRequested) break;
                    
                    Thread.Sleep(m_nCycleTime);
                    if (m_NoCommunication) continue;
                    if (!Simulate && !IsConnected) continue;
                    if (m_NoCommunication) continue;
                    if (m_nExpireCountdown < 0)
                    {
                        m_nExpireCountdown += m_nCycleTime;
                        if (m_nExpireCountdown >= 0)
                        {
                            m_bDiagnose = true;
                            ErrMsg = Name + StringResources.StringLookup.GetString(2450);
                            BeginInvoke(new Action(Application.Exit));
                        }
                    }

                    for (i = 0; i < m_GlobalVariables.Count; i++)
                    {
                        // Cancellation is also checked between slaves, so Stop does not have to
                        // wait for a full pass.
                        if (m_ctsRead.Token.IsCancellationRequested) break;
                        if (m_GlobalVariables[i].Count == 0) continue;
                        ReadSlave((byte)i);
                    }
                    // Wakes callers of Get with wait once a full pass has ended.
                    m_evGetSet.Set();
                }
            }
            catch (ThreadAbortException)
            {
                // Reached when Stop's timed join failed and it aborted the thread.
                ErrMsg = StringResources.StringLookup.GetString(2466);
            }
            finally
            {
                // The finally message is logged however the loop ends.
                ErrMsg = StringResources.StringLookup.GetString(2514);
            }
        }

        /// <summary>
        /// Draws two chevrons in the float button. It draws lines from the top-left and bottom-left
        /// corners to the centre, then the same lines shifted right by half the width. For a 20 x
        /// 12 rectangle at (x, y), the first chevron points at (x + 10, y + 6). The pen is blue
        /// under the mouse and goldenrod otherwise.
        /// </summary>
        void pnlTestTools_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rc = m_rcFloatButton;
            Pen pen = null;
            if (m_rcFloatButton.Contains(m_ptMouse))
                pen = Pens.Blue;
            else
                pen = Pens.Goldenrod;

            //根据区域中线绘制

            Point p1 = rc.Location;
            Point p2 = new Point(rc.Left, rc.Bottom);
            Point p3 = new Point(rc.Left + rc.Width / 2, rc.Top + rc.Height / 2);
            e.Graphics.DrawLine(pen, p1, p3);
            e.Graphics.DrawLine(pen, p2, p3);

            p1.Offset(rc.Width / 2, 0);
            p2.Offset(rc.Width / 2, 0);
            p3.Offset(rc.Width / 2, 0);
            e.Graphics.DrawLine(pen, p1, p3);
            e.Graphics.DrawLine(pen, p2, p3);
        }

        /// <summary>
        /// A click on the float button floats srcgrid in a screen rectangle to the right of this
        /// control, twice its width and 40 px higher. Parent must be set.
        /// </summary>
        void pnlTestTools_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_rcFloatButton.Contains(e.Location))
            {

                Rectangle rc = new Rectangle(Location, Size);
                rc = new Rectangle(rc.Right, rc.Top, rc.Width * 2, rc.Height);
                rc = Parent.RectangleToScreen(rc);
                m_floaty.MakeFloatable(rc.Left, rc.Top - 40, rc.Width, rc.Height);
            }
        }

        void pnlTestTools_MouseMove(object sender, MouseEventArgs e)
        {
            m_ptMouse = e.Location;
            pnlTestTools.Invalidate(m_rcFloatButton, true);

        }

        void pnlTestTools_MouseLeave(object sender, EventArgs e)
        {
            // (-1, -1) lies outside the button, so the next repaint uses the normal colour.
            m_ptMouse = new Point(-1, -1);
            pnlTestTools.Invalidate(m_rcFloatButton, true);
        }

        /// <summary>
        /// Builds a read request with the next transaction id and runs it on m_commClient. A size
        /// of 0 returns null at once. On a status equal to RESPONSE_ACK it returns request.Data.
        /// Another status, or any exception such as a timeout or a client cleared by Stop, logs a
        /// message and returns null.
        /// </summary>
        ushort[] ReadRegisters(byte aType, int aStart, int aSize) // read
        {
            if (aSize == 0) return null;
            try
            {
                //build command
                ModbusCommand request = new ModbusCommand(aType)
                {
                    Offset = aStart,
                    Count = aSize,
                    TransId = m_nTransactionId++
                };
                CommResponse response = m_modbusClient.ExecuteGeneric(m_commClient, request);
                if (response.Status == RESPONSE_ACK)
                {
                    return request.Data;
                }
                ErrMsg = string.Format(StringResources.StringLookup.GetString(2590), m_modbusClient.Address,
                    aType, aStart, response.Status);
                return null;
            }
            catch (Exception x)
            {
                ErrMsg = x.Message;
                return null;
            }
        }
        /// <summary>
        /// Copies aData into the request, so the caller's array is not kept. Count is aSize: 1 for
        /// single writes and the coil count for code 15. Returns true only for RESPONSE_ACK; other
        /// statuses and exceptions log a message and return false.
        /// </summary>
        bool WriteRegisters(byte aType, int aStart, ushort[] aData, int aSize) // write
        {
            try
            {
                ModbusCommand request = new ModbusCommand(aType)
                {
                    Offset = aStart,
                    Count = aSize,
                    TransId = m_nTransactionId++,
                    Data = new ushort[aData.Length]
                };
                aData.CopyTo(request.Data, 0);
                CommResponse response = m_modbusClient.ExecuteGeneric(m_commClient, request);
                if (response.Status != RESPONSE_ACK)
                {
                    ErrMsg = string.Format(StringResources.StringLookup.GetString(2720), m_modbusClient.Address,
                        response.Status);
                    return false;
                }
            }
            catch (Exception x)
            {
                ErrMsg = x.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the variables editor while m_NoCommunication pauses the poll loop between passes.
        /// Cancel leaves everything as it was. OK replaces m_GlobalVariables with the editor's
        /// list, rebuilds m_SlaveIDs and the combo box from the ids found in it, and redraws the
        /// grid. This is the only place that locks m_GlobalVariables itself, which does not exclude
        /// the per-dictionary locks.
        /// </summary>
        void btnConfigVariables_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            lock (m_GlobalVariables)
            {
                Cursor = Cursors.Arrow;
                m_NoCommunication = true;
                VariablesEditor fm = new VariablesEditor(m_GlobalVariables);
                if (fm.ShowDialog() == DialogResult.Cancel)
                {
                    m_NoCommunication = false;
                    return;
                }
                m_GlobalVariables = fm.Variables;
                m_SlaveIDs.Clear();
                cboSlaveId.Items.Clear();
                foreach (Dictionary<string, Variable> dict in m_GlobalVariables)
                {
                    foreach (KeyValuePair<string, Variable> d in dict)
                        if (!m_SlaveIDs.Contains(d.Value.SlaveID))
                        {
                            m_SlaveIDs.Add(d.Value.SlaveID);
                            cboSlaveId.Items.Add(d.Value.SlaveID);
                        }
                }
                // Selecting the first id fires cboSlaveId_SelectedIndexChanged.
                if (cboSlaveId.Items.Count > 0)
                    cboSlaveId.SelectedIndex = 0;
            }
            RedrawGrid();
            m_NoCommunication = false;
        }


        /// <summary>
        /// Background link watchdog. It wakes every 50 ms and counts down from m_nRetries / 50;
        /// when the count runs out it resets it. Then, once m_nRetries ms have passed since the
        /// thread started and AutoRecover is on, it pings the device. A failed ping calls Stop, and
        /// a good ping while disconnected calls Start, both on this thread.
        /// </summary>
        void PingThreadProc()
        {
            DateTime t = DateTime.Now;
            int nCountTimeOut = m_nRetries / 50;
            while (true)
            {
                if (m_ctsPing.Token.IsCancellationRequested) break;
                Thread.Sleep(50); // ping间隔改为50ms
                nCountTimeOut--;
                if (nCountTimeOut > 0) continue;  // 计数到期才试探网络一次
                nCountTimeOut = m_nRetries / 50;
                // With recovery off this skip happens on every check, so the thread only sleeps.
                if ((DateTime.Now - t).TotalMilliseconds < m_nRetries || !m_bRecover) continue;   // 如果没有明确指示使用重连, 则不检测
                long timeused;
                if (!Ping(out timeused))
                {
                    Stop();
                }
                else
                {
                    if (!IsConnected)
                        Start();
                }
            }
            Console.WriteLine(StringResources.StringLookup.GetString(6420));
        }

        void txtPortNum_TextChanged(object sender, EventArgs e)
        {
            // Text that does not parse sets the port to 0.
            int.TryParse(txtPortNum.Text, out m_nPortNum);
        }

        void txtIpAddr_TextChanged(object sender, EventArgs e)
        {
            m_strIpAddr = txtIpAddr.Text;
        }

        void txtCycleTime_TextChanged(object sender, EventArgs e)
        {
            int nRate;
            // Unparsable text keeps the old cycle time; values below 20 become 20.
            if (int.TryParse(txtCycleTime.Text, out nRate))
                m_nCycleTime = nRate < 20 ? 20 : nRate;
        }

        void chkEnableLog_CheckedChanged(object sender, EventArgs e)
        {
            // The file-logging controls are enabled only while the log page is on, matching
            // AddLog, which drops every message while it is off.
            m_bDiagnose = chkEnableLog.Checked;
            chkSaveToFile.Enabled = m_bDiagnose;
            txtLogPath.Enabled = m_bDiagnose;
            txtMaxCacheSize.Enabled = m_bDiagnose;
        }

        void chkSaveToFile_CheckedChanged(object sender, EventArgs e)
        {
            m_bDebug = chkSaveToFile.Checked;
        }

        void txtLogPath_TextChanged(object sender, EventArgs e)
        {
            m_sLogPath = txtLogPath.Text;
        }

        void txtMaxCacheSize_TextChanged(object sender, EventArgs e)
        {
            // Unparsable text yields 0, which is then raised to 1.
            int.TryParse(txtMaxCacheSize.Text, out m_nMaxCacheSize);
            if (m_nMaxCacheSize < 1) m_nMaxCacheSize = 1;
        }

        /// <summary>
        /// Paints the connection lamp over picStatus: green while btnConnect shows the connected
        /// caption, red otherwise.
        /// </summary>
        void tabPageTesting_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rc = new Rectangle(picStatus.Location, picStatus.Size);
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rc);
            PathGradientBrush pathGrBrush = new PathGradientBrush(path);
            if (btnConnect.Text == StringResources.StringLookup.GetString(6174))
            {
                pathGrBrush.CenterColor = Color.LightGreen;
                pathGrBrush.SurroundColors = new Color[] { Color.DarkGreen };
            }
            else
            {
                pathGrBrush.CenterColor = Color.Red;
                pathGrBrush.SurroundColors = new Color[] { Color.DarkRed };
            }
            pathGrBrush.CenterPoint = new PointF(rc.Left + rc.Width / 2, rc.Top + rc.Height / 2);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillEllipse(pathGrBrush, rc);
            e.Graphics.DrawEllipse(Pens.DarkGray, rc);
            path.Dispose();
            pathGrBrush.Dispose();
        }

        void btnWrite_Click(object sender, EventArgs e)
        {
            // Nothing is sent without a selected variable and some value text.
            if (string.IsNullOrEmpty(m_strSelectedVariableName) || string.IsNullOrEmpty(txtWriteValue.Text)) return;
            byte slave = Convert.ToByte(cboSlaveId.Text);
            // wait is false, so the value is only queued and the return value is ignored; any
            // refusal reaches the log through ErrMsg.
            Set(slave, m_strSelectedVariableName, txtWriteValue.Text, false);
        }

        /// <summary>
        /// The button caption holds the state. The disconnected caption starts a connection on the
        /// UI thread, which can block for the ping timeout and the connect. Any other caption calls
        /// Stop.
        /// </summary>
        void btnConnect_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if (btnConnect.Text == StringResources.StringLookup.GetString(3178))
            {
                if (IsConnected) return;
                if (Start()) btnConnect.Text = StringResources.StringLookup.GetString(6174);
                else lblMsg.Text = StringResources.StringLookup.GetString(6498);
            }
            else
            {
                Stop();
                btnConnect.Text = StringResources.StringLookup.GetString(3178);
                lblMsg.Text = StringResources.StringLookup.GetString(6512);
            }
            Cursor = Cursors.Default;
            tabPageTesting.Invalidate();
        }

        /// <summary>
        /// Rewrites column 2 for the slave shown. In hex mode, 16-bit and 32-bit integer types are
        /// converted, while other types such as Float are shown unchanged. The cell text is blank
        /// unless ShowTransContents is on, the tooltip always holds the value, and invalid
        /// variables are drawn in red.
        /// </summary>
        void RefreshGridValues()
        {
            Dictionary<String, Variable> d = m_GlobalVariables[m_nSelSlave];
            foreach (KeyValuePair<string, Variable> kvp in d)
            {
                Variable v = kvp.Value;
                if (m_bHex)
                {
                    string s = v.Value;
                    switch (v.Type)
                    {
                        case Variable.DataType.Int16:
                        case Variable.DataType.UInt16:
                            s = vmPubVarFuncs.Int16ToHexString(v.Value);
                            break;
                        case Variable.DataType.Int32:
                        case Variable.DataType.UInt32:
                            s = vmPubVarFuncs.Int32ToHexString(v.Value);
                            break;
                    }
                    // The revision guard skips rows that are not in the grid.
                    if (v.revision < srcgrid.Rows.Count)
                    {
                        srcgrid[v.revision, 2].Value = m_bShowTransContents ? s : "";
                        srcgrid[v.revision, 2].ToolTipText = s;
                    }
                }
                else
                {
                    if (v.revision < srcgrid.Rows.Count)
                    {
                        srcgrid[v.revision, 2].Value = m_bShowTransContents ? v.Value : "";
                        srcgrid[v.revision, 2].ToolTipText = v.Value;
                    }
                }
                if (v.revision < srcgrid.Rows.Count)
                    srcgrid[v.revision, 2].View.ForeColor = v.IsValid ? Color.Black : Color.Red;
            }
        }

        void chkShowTransContents_CheckedChanged(object sender, EventArgs e)
        {
            m_bShowTransContents = chkShowTransContents.Checked;
            RefreshGridValues();
        }

        /// <summary>
        /// One ping per tick of the Ping button's timer. It stops after the first tick unless Loop
        /// is ticked, in which case it stops at the 1000th. With AutoRecover on, it stops after one
        /// tick and unticks Loop.
        /// </summary>
        void timerPing_Tick(object sender, EventArgs e)
        {
            long rtt = 0;
            if (!Ping(out rtt)) lblMsg.Text = StringResources.StringLookup.GetString(6526);
            else lblMsg.Text = StringResources.StringLookup.GetString(6544) + rtt.ToString() + StringResources.StringLookup.GetString(6558);

            m_nTimes++;
            // Stops the timer when Loop is off, when m_nTimes equals 1000, or when AutoRecover is
            // set.
            if (!(chkLoopPing.Checked && m_nTimes != 1000) || m_bRecover) timerPing.Stop(); // 只检查N次
            if (m_bLoop) lblMsg.Text += StringResources.StringLookup.GetString(6568) + m_nTimes;
            if (m_bRecover) chkLoopPing.Checked = false;
        }

        void btnPing_Click(object sender, EventArgs e)
        {
            // The count is reset before starting, so each click begins a fresh run.
            m_nTimes = 0;
            timerPing.Start();
        }

        void chkLoopPing_CheckedChanged(object sender, EventArgs e)
        {
            m_bLoop = chkLoopPing.Checked;
        }

        /// <summary>
        /// Returns the names, each prefixed with the looked-up separator, so a non-empty result
        /// starts with one. An id outside 0-255 throws.
        /// </summary>
        public string GetVariableNameList(int slaveid)
        {
            string s = "";
            Dictionary<string, Variable> variables = m_GlobalVariables[slaveid];
            lock (variables)
            {
                foreach (KeyValuePair<string, Variable> kp in variables)
                    s += StringResources.StringLookup.GetString(246) + kp.Value.Name;
            }
            return s;
        }

        /// <summary>
        /// Pairs the words of a variable into 32-bit values. Refuses ids outside 1-255 and
        /// variables of Size below 2; an unknown name returns an empty string without error text.
        /// With wait, the slave is read synchronously through ReadSlave. Pieces must be unsigned
        /// decimal text, since Convert.ToUInt32 throws on "-1".
        /// </summary>
        public string GetAsUInt32(byte slaveid, String varname, bool IsBigEndian, bool wait = false)
        {
            ErrMsg = "";
            if (slaveid < 1 || slaveid > 255)
            {
                ErrMsg = StringResources.StringLookup.GetString(1708);
                return "";
            }
            if (m_sltAddr != slaveid)
            {
                m_sltAddr = slaveid;
            }
            Dictionary<String, Variable> dictAddrVars = m_GlobalVariables[slaveid];
            if (!dictAddrVars.ContainsKey(varname)) return "";
            if (dictAddrVars[varname].Size < 2)
            {
                ErrMsg = StringResources.StringLookup.GetString(6582);
                return "";
            }
            if (wait) ReadSlave(slaveid);
            string ret = "";
            uint u;
            string[] ss = dictAddrVars[varname].Value.Split(',');
            // Pairs consecutive 16-bit words into unsigned 32-bit values; an odd last word is left
            // out. Example with Value "1,2": big endian gives (1 << 16) | 2 = 65538; little endian
            // gives 1 | (2 << 16) = 131073.
            for (int i = 0; i + 1 < ss.Length; i += 2)
            {
                if (IsBigEndian)
                    u = (Convert.ToUInt32(ss[i]) << 16) | Convert.ToUInt32(ss[i + 1]);
                else
                    u = Convert.ToUInt32(ss[i]) | (Convert.ToUInt32(ss[i + 1]) << 16);
                ret += StringResources.StringLookup.GetString(246) + u.ToString();
            }
            // Cuts the leading separator: values 65538 and 7 give 65538, separator, 7.
            return ret == "" ? "" : ret.Substring(StringResources.StringLookup.GetString(246).Length);

        }

        /// <summary>
        /// Posts a refill of the combo box and grid to the UI thread. Before the handle exists it
        /// does nothing, and RefreshSettingsUI fills the box on load.
        /// </summary>
        public void RedrawSlaveIDs()
        {
            if (IsHandleCreated) BeginInvoke(new Action(() =>
            {
                cboSlaveId.Items.Clear();
                foreach (byte add in m_SlaveIDs)
                    cboSlaveId.Items.Add(add);
                if (m_SlaveIDs.Count > 0)
                    cboSlaveId.SelectedIndex = 0;
                RedrawGrid();
            }));
        }

        /// <summary>
        /// Copies the chosen file into a folder taken from an environment variable named by the
        /// string table, overwriting any copy already there. It then starts a looked-up program
        /// with the quoted copy path.
        /// </summary>
        void btnShowLog_Click(object sender, EventArgs e)
        {
            OpenFileDialog f = new OpenFileDialog();

            f.InitialDirectory = txtLogPath.Text;

            f.RestoreDirectory = true;
            f.FilterIndex = 1;
            if (f.ShowDialog() == DialogResult.Cancel)
                return;
            string s = f.FileName;
            string sS = Environment.GetEnvironmentVariable(StringResources.StringLookup.GetString(1626));
            sS = sS + StringResources.StringLookup.GetString(1058) + Path.GetFileName(s);
            File.Copy(s, sS, true);

            Process.Start(StringResources.StringLookup.GetString(1638), "\"" + sS + "\"");

        }

        void btnActivate_Click(object sender, EventArgs e)
        {
            OBDAFEN.ActivationControls.ActivationForm f = new OBDAFEN.ActivationControls.ActivationForm();
            f.ShowDialog();
        }

        void chkHex_CheckedChanged(object sender, EventArgs e)
        {
            // Goes through ShowContentsInHex so that the field and the box stay in step.
            ShowContentsInHex = chkHex.Checked;
        }

        void chkVerify_CheckedChanged(object sender, EventArgs e)
        {
            m_bVerify = chkVerify.Checked;
        }

        void chkShowById_CheckedChanged(object sender, EventArgs e)
        {
            m_bShowById = chkShowById.Checked;
        }

        void chkAutoRecover_CheckedChanged(object sender, EventArgs e)
        {
            m_bRecover = chkAutoRecover.Checked;
        }

        void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the second tab opens with no active grid cell, focuses row 1 and takes that
            // row's name. The name is an empty string if the name cell is null.
            if (tabControl.SelectedIndex == 1)
            {
                if (srcgrid.Selection.ActivePosition.Row == -1)
                {
                    SourceGrid.Position pos = new SourceGrid.Position(1, 1);
                    srcgrid.Selection.Focus(pos, true);
                    m_strSelectedVariableName = srcgrid[1, 0] == null ? "" : srcgrid[1, 0].DisplayText;
                }
            }
        }

        /// <summary>
        /// StopAllThreads waits without a time limit, so Dispose blocks until both worker threads
        /// have ended.
        /// </summary>
        protected override void Dispose(
            bool disposing)
        {
            if (disposing && components != null)
            {
                StopAllThreads();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
#region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageSettings;
        private System.Windows.Forms.GroupBox grpConnection;
        private System.Windows.Forms.Button btnConfigVariables;
        private System.Windows.Forms.TextBox txtCycleTime;
        private System.Windows.Forms.Label lblCycleTime;
        private System.Windows.Forms.GroupBox grpNetwork;
        private System.Windows.Forms.CheckBox chkAutoRecover;
        private System.Windows.Forms.TextBox txtIpAddr;
        private System.Windows.Forms.TextBox txtPortNum;
        private System.Windows.Forms.Label lblIpAddr;
        private System.Windows.Forms.Label lblPortNum;
        private System.Windows.Forms.GroupBox grpSystem;
        private System.Windows.Forms.CheckBox chkEnableLog;
        private System.Windows.Forms.TextBox txtMaxCacheSize;
        private System.Windows.Forms.Label lblMaxCacheSize;
        private System.Windows.Forms.TextBox txtLogPath;
        private System.Windows.Forms.Label lblLogPath;
        private System.Windows.Forms.CheckBox chkSaveToFile;
        public System.Windows.Forms.TabPage tabPageTesting;
        private System.Windows.Forms.TextBox txtWriteValue;
        private System.Windows.Forms.TabPage tabPageLog;
        private System.Windows.Forms.Button btnShowLog;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.ListBox lstLog;
        private System.Windows.Forms.TabPage tabPageAbout;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.LinkLabel lnkWebsite;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblProduct;
        /// <summary>
        /// UI timer driven by the Ping button; PingInterval exposes its Interval.
        /// </summary>
        private System.Windows.Forms.Timer timerPing;
        public SourceGrid.Grid srcgrid;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        public System.Windows.Forms.ToolStripStatusLabel lblMsg;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.CheckBox chkShowById;
        private System.Windows.Forms.CheckBox chkVerify;
        public System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Panel pnlTestTools;
        private System.Windows.Forms.CheckBox chkHex;
        private System.Windows.Forms.ComboBox cboSlaveId;
        private System.Windows.Forms.Label lblSlaveId;
        private System.Windows.Forms.CheckBox chkShowTransContents;
        private System.Windows.Forms.CheckBox chkLoopPing;
        private System.Windows.Forms.Button btnPing;
        private System.Windows.Forms.PictureBox picStatus;
        public System.Windows.Forms.Button btnConnect;

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(vmModbusTcpMaster));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.grpConnection = new System.Windows.Forms.GroupBox();
            this.chkVerify = new System.Windows.Forms.CheckBox();
            this.btnConfigVariables = new System.Windows.Forms.Button();
            this.txtCycleTime = new System.Windows.Forms.TextBox();
            this.lblCycleTime = new System.Windows.Forms.Label();
            this.grpNetwork = new System.Windows.Forms.GroupBox();
            this.chkAutoRecover = new System.Windows.Forms.CheckBox();
            this.txtIpAddr = new System.Windows.Forms.TextBox();
            this.txtPortNum = new System.Windows.Forms.TextBox();
            this.lblIpAddr = new System.Windows.Forms.Label();
            this.lblPortNum = new System.Windows.Forms.Label();
            this.grpSystem = new System.Windows.Forms.GroupBox();
            this.chkShowById = new System.Windows.Forms.CheckBox();
            this.chkEnableLog = new System.Windows.Forms.CheckBox();
            this.txtMaxCacheSize = new System.Windows.Forms.TextBox();
            this.lblMaxCacheSize = new System.Windows.Forms.Label();
            this.txtLogPath = new System.Windows.Forms.TextBox();
            this.lblLogPath = new System.Windows.Forms.Label();
            this.chkSaveToFile = new System.Windows.Forms.CheckBox();
            this.tabPageTesting = new System.Windows.Forms.TabPage();
            this.txtWriteValue = new System.Windows.Forms.TextBox();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.btnShowLog = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.lstLog = new System.Windows.Forms.ListBox();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.btnActivate = new System.Windows.Forms.Button();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lnkWebsite = new System.Windows.Forms.LinkLabel();
            this.lblCompany = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblProduct = new System.Windows.Forms.Label();
            this.timerPing = new System.Windows.Forms.Timer(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlTestTools = new System.Windows.Forms.Panel();
            this.chkHex = new System.Windows.Forms.CheckBox();
            this.cboSlaveId = new System.Windows.Forms.ComboBox();
            this.lblSlaveId = new System.Windows.Forms.Label();
            this.chkShowTransContents = new System.Windows.Forms.CheckBox();
            this.chkLoopPing = new System.Windows.Forms.CheckBox();
            this.btnPing = new System.Windows.Forms.Button();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.srcgrid = new SourceGrid.Grid();
            this.btnWrite = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.grpConnection.SuspendLayout();
            this.grpNetwork.SuspendLayout();
            this.grpSystem.SuspendLayout();
            this.tabPageTesting.SuspendLayout();
            this.pnlTestTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            this.pnlGrid.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageSettings);
            this.tabControl.Controls.Add(this.tabPageTesting);
            this.tabControl.Controls.Add(this.tabPageLog);
            this.tabControl.Controls.Add(this.tabPageAbout);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = StringResources.StringLookup.GetString(2888);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(264, 381);
            this.tabControl.TabIndex = 4;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.grpConnection);
            this.tabPageSettings.Controls.Add(this.grpNetwork);
            this.tabPageSettings.Controls.Add(this.grpSystem);
            this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageSettings.Name = StringResources.StringLookup.GetString(2914);
            this.tabPageSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSettings.Size = new System.Drawing.Size(256, 355);
            this.tabPageSettings.TabIndex = 0;
            this.tabPageSettings.Text = StringResources.StringLookup.GetString(2948);
            this.tabPageSettings.UseVisualStyleBackColor = true;
            // 
            // grpConnection
            // 
            this.grpConnection.Controls.Add(this.chkVerify);
            this.grpConnection.Controls.Add(this.btnConfigVariables);
            this.grpConnection.Controls.Add(this.txtCycleTime);
            this.grpConnection.Controls.Add(this.lblCycleTime);
            this.grpConnection.Location = new System.Drawing.Point(6, 112);
            this.grpConnection.Name = StringResources.StringLookup.GetString(2956);
            this.grpConnection.Size = new System.Drawing.Size(246, 106);
            this.grpConnection.TabIndex = 14;
            this.grpConnection.TabStop = false;
            this.grpConnection.Text = StringResources.StringLookup.GetString(2978);
            // 
            // chkVerify
            // 
            this.chkVerify.AutoSize = true;
            this.chkVerify.Location = new System.Drawing.Point(45, 51);
            this.chkVerify.Name = StringResources.StringLookup.GetString(2990);
            this.chkVerify.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVerify.Size = new System.Drawing.Size(132, 16);
            this.chkVerify.TabIndex = 16;
            this.chkVerify.Text = StringResources.StringLookup.GetString(3022);
            this.chkVerify.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkVerify.UseVisualStyleBackColor = true;
            this.chkVerify.CheckedChanged += new System.EventHandler(this.chkVerify_CheckedChanged);
            // 
            // btnConfigVariables
            // 
            this.btnConfigVariables.Location = new System.Drawing.Point(41, 75);
            this.btnConfigVariables.Name = StringResources.StringLookup.GetString(3044);
            this.btnConfigVariables.Size = new System.Drawing.Size(170, 23);
            this.btnConfigVariables.TabIndex = 12;
            this.btnConfigVariables.Text = StringResources.StringLookup.GetString(898);
            this.btnConfigVariables.UseVisualStyleBackColor = true;
            this.btnConfigVariables.Click += new System.EventHandler(this.btnConfigVariables_Click);
            // 
            // txtCycleTime
            // 
            this.txtCycleTime.Location = new System.Drawing.Point(140, 20);
            this.txtCycleTime.Name = StringResources.StringLookup.GetString(3082);
            this.txtCycleTime.Size = new System.Drawing.Size(71, 21);
            this.txtCycleTime.TabIndex = 8;
            this.txtCycleTime.Text = StringResources.StringLookup.GetString(3108);
            this.txtCycleTime.TextChanged += new System.EventHandler(this.txtCycleTime_TextChanged);
            // 
            // lblCycleTime
            // 
            this.lblCycleTime.AutoSize = true;
            this.lblCycleTime.Location = new System.Drawing.Point(43, 25);
            this.lblCycleTime.Name = StringResources.StringLookup.GetString(3120);
            this.lblCycleTime.Size = new System.Drawing.Size(89, 12);
            this.lblCycleTime.TabIndex = 9;
            this.lblCycleTime.Text = StringResources.StringLookup.GetString(3136);
            // 
            // grpNetwork
            // 
            this.grpNetwork.Controls.Add(this.chkAutoRecover);
            this.grpNetwork.Controls.Add(this.txtIpAddr);
            this.grpNetwork.Controls.Add(this.txtPortNum);
            this.grpNetwork.Controls.Add(this.lblIpAddr);
            this.grpNetwork.Controls.Add(this.lblPortNum);
            this.grpNetwork.Location = new System.Drawing.Point(6, 4);
            this.grpNetwork.Name = StringResources.StringLookup.GetString(3156);
            this.grpNetwork.Size = new System.Drawing.Size(246, 103);
            this.grpNetwork.TabIndex = 13;
            this.grpNetwork.TabStop = false;
            this.grpNetwork.Text = StringResources.StringLookup.GetString(3178);
            // 
            // chkAutoRecover
            // 
            this.chkAutoRecover.AutoSize = true;
            this.chkAutoRecover.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkAutoRecover.Location = new System.Drawing.Point(72, 75);
            this.chkAutoRecover.Name = StringResources.StringLookup.GetString(6604);
            this.chkAutoRecover.Size = new System.Drawing.Size(96, 16);
            this.chkAutoRecover.TabIndex = 16;
            this.chkAutoRecover.Text = StringResources.StringLookup.GetString(6636);
            this.chkAutoRecover.UseVisualStyleBackColor = true;
            this.chkAutoRecover.CheckedChanged += new System.EventHandler(this.chkAutoRecover_CheckedChanged);
            // 
            // txtIpAddr
            // 
            this.txtIpAddr.Location = new System.Drawing.Point(92, 18);
            this.txtIpAddr.Name = StringResources.StringLookup.GetString(6652);
            this.txtIpAddr.Size = new System.Drawing.Size(111, 21);
            this.txtIpAddr.TabIndex = 2;
            this.txtIpAddr.Text = StringResources.StringLookup.GetString(6152);
            this.txtIpAddr.TextChanged += new System.EventHandler(this.txtIpAddr_TextChanged);
            // 
            // txtPortNum
            // 
            this.txtPortNum.Location = new System.Drawing.Point(92, 45);
            this.txtPortNum.Name = StringResources.StringLookup.GetString(6672);
            this.txtPortNum.Size = new System.Drawing.Size(111, 21);
            this.txtPortNum.TabIndex = 3;
            this.txtPortNum.Text = StringResources.StringLookup.GetString(6694);
            this.txtPortNum.TextChanged += new System.EventHandler(this.txtPortNum_TextChanged);
            // 
            // lblIpAddr
            // 
            this.lblIpAddr.AutoSize = true;
            this.lblIpAddr.Location = new System.Drawing.Point(43, 23);
            this.lblIpAddr.Name = StringResources.StringLookup.GetString(6704);
            this.lblIpAddr.Size = new System.Drawing.Size(41, 12);
            this.lblIpAddr.TabIndex = 4;
            this.lblIpAddr.Text = StringResources.StringLookup.GetString(6726);
            // 
            // lblPortNum
            // 
            this.lblPortNum.AutoSize = true;
            this.lblPortNum.Location = new System.Drawing.Point(43, 49);
            this.lblPortNum.Name = StringResources.StringLookup.GetString(3210);
            this.lblPortNum.Size = new System.Drawing.Size(41, 12);
            this.lblPortNum.TabIndex = 5;
            this.lblPortNum.Text = StringResources.StringLookup.GetString(6738);
            // 
            // grpSystem
            // 
            this.grpSystem.Controls.Add(this.chkShowById);
            this.grpSystem.Controls.Add(this.chkEnableLog);
            this.grpSystem.Controls.Add(this.txtMaxCacheSize);
            this.grpSystem.Controls.Add(this.lblMaxCacheSize);
            this.grpSystem.Controls.Add(this.txtLogPath);
            this.grpSystem.Controls.Add(this.lblLogPath);
            this.grpSystem.Controls.Add(this.chkSaveToFile);
            this.grpSystem.Location = new System.Drawing.Point(6, 226);
            this.grpSystem.Name = StringResources.StringLookup.GetString(3426);
            this.grpSystem.Size = new System.Drawing.Size(246, 134);
            this.grpSystem.TabIndex = 12;
            this.grpSystem.TabStop = false;
            this.grpSystem.Text = StringResources.StringLookup.GetString(3448);
            // 
            // chkShowById
            // 
            this.chkShowById.AutoSize = true;
            this.chkShowById.Location = new System.Drawing.Point(120, 23);
            this.chkShowById.Name = StringResources.StringLookup.GetString(3456);
            this.chkShowById.Size = new System.Drawing.Size(96, 16);
            this.chkShowById.TabIndex = 17;
            this.chkShowById.Text = StringResources.StringLookup.GetString(3486);
            this.chkShowById.UseVisualStyleBackColor = true;
            this.chkShowById.CheckedChanged += new System.EventHandler(this.chkShowById_CheckedChanged);
            // 
            // chkEnableLog
            // 
            this.chkEnableLog.AutoSize = true;
            this.chkEnableLog.Location = new System.Drawing.Point(28, 23);
            this.chkEnableLog.Name = StringResources.StringLookup.GetString(3502);
            this.chkEnableLog.Size = new System.Drawing.Size(72, 16);
            this.chkEnableLog.TabIndex = 16;
            this.chkEnableLog.Text = StringResources.StringLookup.GetString(3530);
            this.chkEnableLog.UseVisualStyleBackColor = true;
            this.chkEnableLog.CheckedChanged += new System.EventHandler(this.chkEnableLog_CheckedChanged);
            // 
            // txtMaxCacheSize
            // 
            this.txtMaxCacheSize.Location = new System.Drawing.Point(106, 101);
            this.txtMaxCacheSize.Name = StringResources.StringLookup.GetString(3542);
            this.txtMaxCacheSize.Size = new System.Drawing.Size(48, 21);
            this.txtMaxCacheSize.TabIndex = 15;
            this.txtMaxCacheSize.Text = StringResources.StringLookup.GetString(3582);
            this.txtMaxCacheSize.TextChanged += new System.EventHandler(this.txtMaxCacheSize_TextChanged);
            // 
            // lblMaxCacheSize
            // 
            this.lblMaxCacheSize.AutoSize = true;
            this.lblMaxCacheSize.Location = new System.Drawing.Point(22, 105);
            this.lblMaxCacheSize.Name = StringResources.StringLookup.GetString(3590);
            this.lblMaxCacheSize.Size = new System.Drawing.Size(77, 12);
            this.lblMaxCacheSize.TabIndex = 14;
            this.lblMaxCacheSize.Text = StringResources.StringLookup.GetString(3606);
            // 
            // txtLogPath
            // 
            this.txtLogPath.Location = new System.Drawing.Point(85, 71);
            this.txtLogPath.Name = StringResources.StringLookup.GetString(3622);
            this.txtLogPath.Size = new System.Drawing.Size(129, 21);
            this.txtLogPath.TabIndex = 13;
            this.txtLogPath.Text = StringResources.StringLookup.GetString(974);
            this.txtLogPath.TextChanged += new System.EventHandler(this.txtLogPath_TextChanged);
            // 
            // lblLogPath
            // 
            this.lblLogPath.AutoSize = true;
            this.lblLogPath.Location = new System.Drawing.Point(26, 75);
            this.lblLogPath.Name = StringResources.StringLookup.GetString(3652);
            this.lblLogPath.Size = new System.Drawing.Size(53, 12);
            this.lblLogPath.TabIndex = 5;
            this.lblLogPath.Text = StringResources.StringLookup.GetString(3668);
            // 
            // chkSaveToFile
            // 
            this.chkSaveToFile.AutoSize = true;
            this.chkSaveToFile.Location = new System.Drawing.Point(28, 46);
            this.chkSaveToFile.Name = StringResources.StringLookup.GetString(3680);
            this.chkSaveToFile.Size = new System.Drawing.Size(84, 16);
            this.chkSaveToFile.TabIndex = 2;
            this.chkSaveToFile.Text = StringResources.StringLookup.GetString(3716);
            this.chkSaveToFile.UseVisualStyleBackColor = true;
            this.chkSaveToFile.CheckedChanged += new System.EventHandler(this.chkSaveToFile_CheckedChanged);
            // 
            // tabPageTesting
            // 
            this.tabPageTesting.Controls.Add(this.pnlTestTools);
            this.tabPageTesting.Controls.Add(this.pnlGrid);
            this.tabPageTesting.Controls.Add(this.btnWrite);
            this.tabPageTesting.Controls.Add(this.txtWriteValue);
            this.tabPageTesting.Location = new System.Drawing.Point(4, 22);
            this.tabPageTesting.Name = StringResources.StringLookup.GetString(3730);
            this.tabPageTesting.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTesting.Size = new System.Drawing.Size(256, 355);
            this.tabPageTesting.TabIndex = 1;
            this.tabPageTesting.Text = StringResources.StringLookup.GetString(3762);
            this.tabPageTesting.UseVisualStyleBackColor = true;
            this.tabPageTesting.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPageTesting_Paint);
            // 
            // txtWriteValue
            // 
            this.txtWriteValue.Location = new System.Drawing.Point(8, 332);
            this.txtWriteValue.Name = StringResources.StringLookup.GetString(4118);
            this.txtWriteValue.Size = new System.Drawing.Size(193, 21);
            this.txtWriteValue.TabIndex = 28;
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.btnShowLog);
            this.tabPageLog.Controls.Add(this.btnClearLog);
            this.tabPageLog.Controls.Add(this.lstLog);
            this.tabPageLog.Location = new System.Drawing.Point(4, 22);
            this.tabPageLog.Name = StringResources.StringLookup.GetString(4234);
            this.tabPageLog.Size = new System.Drawing.Size(256, 355);
            this.tabPageLog.TabIndex = 2;
            this.tabPageLog.Text = StringResources.StringLookup.GetString(3448);
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // btnShowLog
            // 
            this.btnShowLog.Location = new System.Drawing.Point(6, 340);
            this.btnShowLog.Name = StringResources.StringLookup.GetString(4258);
            this.btnShowLog.Size = new System.Drawing.Size(92, 23);
            this.btnShowLog.TabIndex = 3;
            this.btnShowLog.Text = StringResources.StringLookup.GetString(4290);
            this.btnShowLog.UseVisualStyleBackColor = true;
            this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Location = new System.Drawing.Point(173, 340);
            this.btnClearLog.Name = StringResources.StringLookup.GetString(4306);
            this.btnClearLog.Size = new System.Drawing.Size(75, 23);
            this.btnClearLog.TabIndex = 2;
            this.btnClearLog.Text = StringResources.StringLookup.GetString(4332);
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // lstLog
            // 
            this.lstLog.FormattingEnabled = true;
            this.lstLog.HorizontalScrollbar = true;
            this.lstLog.ItemHeight = 12;
            this.lstLog.Location = new System.Drawing.Point(3, 2);
            this.lstLog.Name = StringResources.StringLookup.GetString(4340);
            this.lstLog.Size = new System.Drawing.Size(255, 328);
            this.lstLog.TabIndex = 1;
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.btnActivate);
            this.tabPageAbout.Controls.Add(this.picLogo);
            this.tabPageAbout.Controls.Add(this.lblTitle);
            this.tabPageAbout.Controls.Add(this.lnkWebsite);
            this.tabPageAbout.Controls.Add(this.lblCompany);
            this.tabPageAbout.Controls.Add(this.lblVersion);
            this.tabPageAbout.Controls.Add(this.lblProduct);
            this.tabPageAbout.Location = new System.Drawing.Point(4, 22);
            this.tabPageAbout.Name = StringResources.StringLookup.GetString(4364);
            this.tabPageAbout.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAbout.Size = new System.Drawing.Size(256, 355);
            this.tabPageAbout.TabIndex = 3;
            this.tabPageAbout.Text = StringResources.StringLookup.GetString(4392);
            this.tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(161, 283);
            this.btnActivate.Name = StringResources.StringLookup.GetString(4400);
            this.btnActivate.Size = new System.Drawing.Size(75, 23);
            this.btnActivate.TabIndex = 15;
            this.btnActivate.Text = StringResources.StringLookup.GetString(4426);
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // picLogo
            // 
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.StringLookup.GetString(4434))));
            this.picLogo.Location = new System.Drawing.Point(13, 90);
            this.picLogo.Name = StringResources.StringLookup.GetString(4472);
            this.picLogo.Size = new System.Drawing.Size(63, 44);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picLogo.TabIndex = 10;
            this.picLogo.TabStop = false;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(StringResources.StringLookup.GetString(856), 18F);
            this.lblTitle.Location = new System.Drawing.Point(5, 19);
            this.lblTitle.Name = StringResources.StringLookup.GetString(4498);
            this.lblTitle.Size = new System.Drawing.Size(250, 24);
            this.lblTitle.TabIndex = 8;
            this.lblTitle.Text = StringResources.StringLookup.GetString(6864);
            // 
            // lnkWebsite
            // 
            this.lnkWebsite.AutoSize = true;
            this.lnkWebsite.Location = new System.Drawing.Point(63, 210);
            this.lnkWebsite.Name = StringResources.StringLookup.GetString(4548);
            this.lnkWebsite.Size = new System.Drawing.Size(125, 12);
            this.lnkWebsite.TabIndex = 7;
            this.lnkWebsite.TabStop = true;
            this.lnkWebsite.Text = StringResources.StringLookup.GetString(4570);
            // 
            // lblCompany
            // 
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(55, 188);
            this.lblCompany.Name = StringResources.StringLookup.GetString(4614);
            this.lblCompany.Size = new System.Drawing.Size(149, 12);
            this.lblCompany.TabIndex = 6;
            this.lblCompany.Text = StringResources.StringLookup.GetString(4632);
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(105, 121);
            this.lblVersion.Name = StringResources.StringLookup.GetString(4660);
            this.lblVersion.Size = new System.Drawing.Size(107, 12);
            this.lblVersion.TabIndex = 5;
            this.lblVersion.Text = StringResources.StringLookup.GetString(4684);
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Font = new System.Drawing.Font(StringResources.StringLookup.GetString(856), 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblProduct.Location = new System.Drawing.Point(82, 90);
            this.lblProduct.Name = StringResources.StringLookup.GetString(4714);
            this.lblProduct.Size = new System.Drawing.Size(154, 24);
            this.lblProduct.TabIndex = 4;
            this.lblProduct.Text = StringResources.StringLookup.GetString(4732);
            // 
            // timerPing
            // 
            this.timerPing.Interval = 1000;
            this.timerPing.Tick += new System.EventHandler(this.timerPing_Tick);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblMsg});
            this.statusStrip.Location = new System.Drawing.Point(0, 381);
            this.statusStrip.Name = StringResources.StringLookup.GetString(4748);
            this.statusStrip.Size = new System.Drawing.Size(264, 22);
            this.statusStrip.TabIndex = 16;
            this.statusStrip.Text = StringResources.StringLookup.GetString(4774);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = StringResources.StringLookup.GetString(4802);
            this.lblStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // lblMsg
            // 
            this.lblMsg.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.lblMsg.ForeColor = System.Drawing.Color.Red;
            this.lblMsg.Name = StringResources.StringLookup.GetString(4848);
            this.lblMsg.Size = new System.Drawing.Size(32, 17);
            this.lblMsg.Text = StringResources.StringLookup.GetString(4864);
            // 
            // pnlTestTools
            // 
            this.pnlTestTools.Controls.Add(this.chkHex);
            this.pnlTestTools.Controls.Add(this.cboSlaveId);
            this.pnlTestTools.Controls.Add(this.lblSlaveId);
            this.pnlTestTools.Controls.Add(this.chkShowTransContents);
            this.pnlTestTools.Controls.Add(this.chkLoopPing);
            this.pnlTestTools.Controls.Add(this.btnPing);
            this.pnlTestTools.Controls.Add(this.picStatus);
            this.pnlTestTools.Controls.Add(this.btnConnect);
            this.pnlTestTools.Location = new System.Drawing.Point(6, 6);
            this.pnlTestTools.Name = StringResources.StringLookup.GetString(6748);
            this.pnlTestTools.Size = new System.Drawing.Size(244, 83);
            this.pnlTestTools.TabIndex = 47;
            this.pnlTestTools.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlTestTools_Paint);
            this.pnlTestTools.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlTestTools_MouseClick);
            this.pnlTestTools.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlTestTools_MouseMove);
            this.pnlTestTools.MouseLeave += new System.EventHandler(this.pnlTestTools_MouseLeave);
            // 
            // chkHex
            // 
            this.chkHex.AutoSize = true;
            this.chkHex.Location = new System.Drawing.Point(143, 22);
            this.chkHex.Name = StringResources.StringLookup.GetString(3914);
            this.chkHex.Size = new System.Drawing.Size(84, 16);
            this.chkHex.TabIndex = 54;
            this.chkHex.Text = StringResources.StringLookup.GetString(3942);
            this.chkHex.UseVisualStyleBackColor = true;
            this.chkHex.CheckedChanged += new System.EventHandler(this.chkHex_CheckedChanged);
            // 
            // cboSlaveId
            // 
            this.cboSlaveId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSlaveId.FormattingEnabled = true;
            this.cboSlaveId.Location = new System.Drawing.Point(6, 60);
            this.cboSlaveId.Name = StringResources.StringLookup.GetString(3770);
            this.cboSlaveId.Size = new System.Drawing.Size(43, 20);
            this.cboSlaveId.TabIndex = 53;
            this.cboSlaveId.SelectedIndexChanged += new System.EventHandler(this.cboSlaveId_SelectedIndexChanged);
            // 
            // lblSlaveId
            // 
            this.lblSlaveId.AutoSize = true;
            this.lblSlaveId.Location = new System.Drawing.Point(-54, 59);
            this.lblSlaveId.Name = StringResources.StringLookup.GetString(712);
            this.lblSlaveId.Size = new System.Drawing.Size(53, 12);
            this.lblSlaveId.TabIndex = 52;
            this.lblSlaveId.Text = StringResources.StringLookup.GetString(728);
            // 
            // chkShowTransContents
            // 
            this.chkShowTransContents.AutoSize = true;
            this.chkShowTransContents.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkShowTransContents.Location = new System.Drawing.Point(143, 4);
            this.chkShowTransContents.Name = StringResources.StringLookup.GetString(4142);
            this.chkShowTransContents.Size = new System.Drawing.Size(96, 16);
            this.chkShowTransContents.TabIndex = 51;
            this.chkShowTransContents.Text = StringResources.StringLookup.GetString(4174);
            this.chkShowTransContents.UseVisualStyleBackColor = true;
            this.chkShowTransContents.CheckedChanged += new System.EventHandler(this.chkShowTransContents_CheckedChanged);
            // 
            // chkLoopPing
            // 
            this.chkLoopPing.AutoSize = true;
            this.chkLoopPing.Location = new System.Drawing.Point(143, 40);
            this.chkLoopPing.Name = StringResources.StringLookup.GetString(6764);
            this.chkLoopPing.Size = new System.Drawing.Size(72, 16);
            this.chkLoopPing.TabIndex = 50;
            this.chkLoopPing.Text = StringResources.StringLookup.GetString(6794);
            this.chkLoopPing.UseVisualStyleBackColor = true;
            this.chkLoopPing.CheckedChanged += new System.EventHandler(this.chkLoopPing_CheckedChanged);
            // 
            // btnPing
            // 
            this.btnPing.Location = new System.Drawing.Point(6, 31);
            this.btnPing.Name = StringResources.StringLookup.GetString(6810);
            this.btnPing.Size = new System.Drawing.Size(75, 23);
            this.btnPing.TabIndex = 49;
            this.btnPing.Text = StringResources.StringLookup.GetString(6828);
            this.btnPing.UseVisualStyleBackColor = true;
            this.btnPing.Click += new System.EventHandler(this.btnPing_Click);
            // 
            // picStatus
            // 
            this.picStatus.Location = new System.Drawing.Point(91, 9);
            this.picStatus.Name = StringResources.StringLookup.GetString(4190);
            this.picStatus.Size = new System.Drawing.Size(20, 20);
            this.picStatus.TabIndex = 48;
            this.picStatus.TabStop = false;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(6, 5);
            this.btnConnect.Name = StringResources.StringLookup.GetString(6840);
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 47;
            this.btnConnect.Text = StringResources.StringLookup.GetString(3178);
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // pnlGrid
            // 
            this.pnlGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGrid.Controls.Add(this.srcgrid);
            this.pnlGrid.Location = new System.Drawing.Point(5, 94);
            this.pnlGrid.Name = StringResources.StringLookup.GetString(3874);
            this.pnlGrid.Size = new System.Drawing.Size(250, 234);
            this.pnlGrid.TabIndex = 40;
            // 
            // srcgrid
            // 
            this.srcgrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.srcgrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.srcgrid.EnableSort = true;
            this.srcgrid.Location = new System.Drawing.Point(0, 0);
            this.srcgrid.Name = StringResources.StringLookup.GetString(602);
            this.srcgrid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.srcgrid.SelectionMode = SourceGrid.GridSelectionMode.Cell;
            this.srcgrid.Size = new System.Drawing.Size(248, 232);
            this.srcgrid.TabIndex = 39;
            this.srcgrid.TabStop = true;
            this.srcgrid.ToolTipText = "";
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(205, 331);
            this.btnWrite.Name = StringResources.StringLookup.GetString(4098);
            this.btnWrite.Size = new System.Drawing.Size(49, 23);
            this.btnWrite.TabIndex = 29;
            this.btnWrite.Text = StringResources.StringLookup.GetString(2422);
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // vmModbusTcpMaster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip);
            this.Name = StringResources.StringLookup.GetString(6900);
            this.Size = new System.Drawing.Size(264, 403);
            this.Load += new System.EventHandler(this.OnControlLoad);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnControlPaint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnControlMouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnControlMouseMove);
            this.Resize += new System.EventHandler(this.OnControlResize);
            this.tabControl.ResumeLayout(false);
            this.tabPageSettings.ResumeLayout(false);
            this.grpConnection.ResumeLayout(false);
            this.grpConnection.PerformLayout();
            this.grpNetwork.ResumeLayout(false);
            this.grpNetwork.PerformLayout();
            this.grpSystem.ResumeLayout(false);
            this.grpSystem.PerformLayout();
            this.tabPageTesting.ResumeLayout(false);
            this.tabPageTesting.PerformLayout();
            this.pnlTestTools.ResumeLayout(false);
            this.pnlTestTools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            this.pnlGrid.ResumeLayout(false);
            this.tabPageLog.ResumeLayout(false);
            this.tabPageAbout.ResumeLayout(false);
            this.tabPageAbout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
#endregion

        /// <summary>
        /// Delegate type of onDataChanged. The constraint keeps the argument type derived from
        /// EventArgs, and the sender is this control.
        /// </summary>
        [Serializable]
        public delegate void vmSimensPlcEventHandler<TEventArgs>(vmModbusTcpMaster sender, TEventArgs e) where TEventArgs : EventArgs;
    }
}
