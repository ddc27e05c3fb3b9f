/*
 * Holds the state of a WinForms control that acts as a Modbus RTU master on one serial port. Start
 * opens the port and launches a background thread that reads every configured variable of every
 * slave once per cycle. Between reads, that thread sends any queued writes, then raises
 * onDataChanged with the variables whose values changed. Grid and log updates from that thread are
 * passed to the UI thread through BeginInvoke.
 */
namespace OBDAFEN.Modbus
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Threading;
    using System.Windows.Forms;
    using ModbusLib;
    using ModbusLib.Protocols;
    using OBDAFEN.FloatControl;
    using OBDAFEN.PubVarFuncs;
    using OBDAFEN.ActivationControls;
    using Nini.Config;

    [Microsoft.VisualStudio.Shell.ProvideToolboxControl("OBDAFEN Controls", false)]
    public partial class vmModbusRtuMaster : UserControl
    {
        /// <summary>
        /// Set while the variables editor dialog is open; the polling loop keeps sleeping but skips
        /// its reads.
        /// </summary>
        private bool suspendPolling;     //编辑变量表时暂停轮询
        private string errMsg;
        /// <summary>
        /// One entry per slave id (256), overwritten by the result of each read or write; CommErr
        /// returns the entry for one id.
        /// </summary>
        private bool[] commErrors;       //各从站的通信错误状态
        //属性
        private string[] portNames;    //串口
        private string portName;      //串口名
        private int baudrate;         //波特率
        private System.IO.Ports.Parity parity;  //校验功能（无、偶校验、奇校验、校验位总为1、校验位总为0）
        private int dataBits;         //数据位，正常取值为7bit或8bit
        private System.IO.Ports.StopBits stopBits;    //停止位，表示字符的结束，一般停止位有1bit、1.5bit、2bit几种
        /// <summary>
        /// The slave that Set overloads without an id write to; each Get or Set replaces it with
        /// the id last used.
        /// </summary>
        private byte currentSlaveId;
        private bool saveToLogFile;       //日志文件
        private string logFilePath;      //日志文件夹
        private int logLines;      //日志行数
        private List<byte> slaveIds;   //从站id
        private bool showTransContents;  //测试页显示变量
        private bool showContentsInHex;
        private bool enableLog;     //是否显示日志
        private int cycleTime;        //刷新周期
        private bool verifyAfterWrite;    //数据写回后是否校验一次？
        private bool showRawContents; //是否在日志中显示收发到的串口数据？
        public string m_strSelectedVariableName;
        public string m_strAddr;

        /// <summary>
        /// 256 dictionaries indexed by slave id and keyed by variable name; each dictionary is
        /// locked while it is polled, added to or listed.
        /// </summary>
        private List<Dictionary<string, Variable>> variables; 
        /// <summary>
        /// Set enqueues here and ProcessWriteQueue drains it under the same lock; PollSlave drains
        /// it before every variable read, so writes go out between reads.
        /// </summary>
        private Queue<Variable> writeQueue;

        /// <summary>
        /// Incremented for every read and write command.
        /// </summary>
        private int transId;
        private ModbusClient modbusClient;
        private ICommClient commClient;
        private System.IO.Ports.SerialPort serialPort;

        /// <summary>
        /// Stays -1 until a slave is chosen in the combo box; grid cells are updated only for this
        /// slave's variables.
        /// </summary>
        private int selectedSlaveId; //当前变量表选的slaveid
        private int expiryCountdown;
        private Rectangle collapseRect;
        private Point mousePosition;
        /// <summary>
        /// Zero means expanded; otherwise it holds the height that is restored when the control
        /// expands again.
        /// </summary>
        private int expandedHeight;
        /// <summary>
        /// Filled during one slave's pass in PollSlave and cleared after onDataChanged is raised.
        /// </summary>
        private List<Variable> changedVariables;

        /// <summary>
        /// Replaced on each Start; Stop and Shutdown cancel it and then join the polling thread.
        /// </summary>
        private CancellationTokenSource cancellation;
        private Thread pollingThread;
        private DockExtender dockExtender;
        private IFloaty gridFloaty;

        private AutoResetEvent writeDone;
        /// <summary>
        /// Set after each full pass over all slaves; Get with wait resets it and waits at most
        /// cycleTime.
        /// </summary>
        private AutoResetEvent cycleCompleted;
        /// <summary>
        /// Keeps appends to the daily log file from different threads one at a time.
        /// </summary>
        private object logFileLock;

        //controls
        private IContainer components;

        private TabControl tabControl1;
        private TabPage tabPageConnection;
        private GroupBox groupBoxApplication;    //应用与校验
        private Button btnVariables;
        private TextBox tbCycleTime;
        private Label lblCycleTime;
        private GroupBox groupBoxSerialPort;    //串行端口参数 
        private GroupBox groupBoxLog;
        private CheckBox chkEnableLog;
        private TextBox tbLogLines;
        private Label lblLogLines; 
        private TextBox tbLogFilePath;
        private Label lblLogFilePath; 
        private CheckBox chkSaveToLogFile;
        public TabPage tabPageTesting;
        public Label lblSelectedVariable; 
        public Label lblSelectedVariableName;
        private TextBox tbWriteValue;
        private CheckBox chkShowTransContents;
        private PictureBox picPortState;
        public Button btnOpen;

        private TabPage tabPageLog;
        private Button btnViewLogFile;
        private Button btnClearLog;
        private ListBox lstLog;

        private TabPage tabPageAbout;
        private PictureBox picLogo;
        private Label lblTitle;
        private LinkLabel lnkWebsite;
        private Label lblSupport;
        private Label lblVersion;
        private Label lblProduct;

        private System.Windows.Forms.Timer timer1;
        public SourceGrid.Grid variableGrid;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblStatus;
        public ToolStripStatusLabel lblMsg;

        private ComboBox cbBaudrate;      //波特率
        private Label lblPort;
        private ComboBox cbPortName;
        private Label lblBaudrate;
        private ComboBox cbParity;      //校验位
        private ComboBox cbStopBits;      //停止位
        private Label lblDataBits;
        private ComboBox cbDataBits;      //数据位
        private Label lblStopBits;
        private Label lblParity;
        public Label lblAddr;
        public Label label11;
        private CheckBox chkShowHex;
        private ToolTip toolTip1;

        private Panel panelGrid;
        private ComboBox cbSlaveId;
        private Label lblSlaveId;
        private Button btnActivate;
        private CheckBox chkVerifyAfterWrite;
        private CheckBox chkShowRawContents;
        public Button btnWrite;

        /// <summary>
        /// Handler type for onDataChanged, which passes the control itself as sender.
        /// </summary>
        [Serializable]
        public delegate void vmSimensPlcEventHandler<TEventArgs>(vmModbusRtuMaster sender, TEventArgs e) where TEventArgs : System.EventArgs;
    }
}
