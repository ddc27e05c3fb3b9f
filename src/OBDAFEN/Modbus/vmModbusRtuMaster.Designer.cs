namespace OBDAFEN.Modbus
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using ModbusLib;
    using ModbusLib.Protocols;
    using OBDAFEN.FloatControl;
    using OBDAFEN.PubVarFuncs;
    using OBDAFEN.ActivationControls;
    using Nini.Config;

    public partial class vmModbusRtuMaster
    {
        private const int ResponseSuccess = 3;

        public event vmSimensPlcEventHandler<DataChangedEventArgs> onDataChanged;

        [System.ComponentModel.Category("连接"),]
        public string PortName
        {
            set
            {
                if (value == null) return;
                if (portNames.Contains(value))
                {
                    portName = value;
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new Action(ShowPortName));
                }
                else
                {
                    if (portNames.Length == 0)
                        errMsg = "未检测到有效串行端口!";
                    else
                    {
                        errMsg = "指定的端口“" + value + "”无效,可用的为: ";
                        foreach (string s in portNames)
                            errMsg += s.ToString();
                        errMsg += "!";
                    }
                    portName = "";
                }
            }
            get { return portName; }
        }

        [TypeConverter(typeof(BaudrateConverter))]
        [Description("波特率"), Category("连接")]
        public int Baudrate
        {
            set
            {
                baudrate = value;
                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(() => cbBaudrate.Text = value.ToString()));
            }
            get { return baudrate; }
        }

        [Description("数据位"), Category("连接"), TypeConverter(typeof(DataBitConverter))]
        public int DataBit
        {
            set
            {
                if (value < 5 || value > 8) return;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        switch (value)
                        {
                            case 5: cbDataBits.SelectedIndex = 0; break;
                            case 6: cbDataBits.SelectedIndex = 1; break;
                            case 7: cbDataBits.SelectedIndex = 2; break;
                            case 8: cbDataBits.SelectedIndex = 3; break;
                            default:
                                MessageBox.Show("数据位设置错误,请重新设置");
                                break;
                        }
                    }));
                }
                dataBits = value;
            }
            get { return dataBits; }
        }

        [Description("停止位的个数.可以为无、1位、1.5位和2位."), Category("连接")]
        public StopBits StopBit
        {
            set
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        switch (value)
                        {
                            case StopBits.None: cbStopBits.SelectedIndex = 0; break;
                            case StopBits.One: cbStopBits.SelectedIndex = 1; break;
                            case StopBits.OnePointFive: cbStopBits.SelectedIndex = 2; break;
                            case StopBits.Two: cbStopBits.SelectedIndex = 3; break;
                        }
                    }));
                }
                stopBits = value;
            }
            get { return stopBits; }
        }

        [Category("连接"),Description("校验位的个数.可以为无(None)、奇校验(Odd)、偶校验(Even)、校验位总为1(Mark)")]
        public System.IO.Ports.Parity Parity
        {
            set
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        switch (value)
                        {
                            case System.IO.Ports.Parity.None: cbParity.SelectedIndex = 0; break;
                            case System.IO.Ports.Parity.Odd: cbParity.SelectedIndex = 1; break;
                            case System.IO.Ports.Parity.Even: cbParity.SelectedIndex = 2; break;
                            case System.IO.Ports.Parity.Mark: cbParity.SelectedIndex = 3; break;
                            case System.IO.Ports.Parity.Space: cbParity.SelectedIndex = 4; break;
                        }
                    }));
                }
                parity = value;
            }
            get { return parity; }
        }

        [System.ComponentModel.Browsable(false)]
        public string ErrMsg
        {
            set
            {
                errMsg = value;
                AddLog(errMsg);
            }
            get { return errMsg; }
        }

        [Category("连接")]
        [Description("是否进行仿真测试")]
        public bool Simulate { get; set; }

        [Description("串口打开状态")]
        [Category("连接")]
        public bool IsOpen
        {
            get
            {
                if (serialPort == null)
                    return false;
                return serialPort.IsOpen;
            }
        }

        [Category("连接"), Description("从设备ID号")]
        public byte[] SlaveIDs
        {
            set
            {
                slaveIds = value.ToList();
                RefreshSlaveIds();
            }
            get { return slaveIds.ToArray(); }
        }

        [Description("在测试页显示收发的内容信息。在选择不显示时，也可记录到日志文件。")]
        [Category("连接")]
        public bool ShowTransContents
        {
            set
            {
                showTransContents = value;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() => chkShowTransContents.Checked = value));
                }
            }
            get { return showTransContents; }
        }
        [Category("连接")]
        [Description("在测试页以16进制显示收发的内容信息")]
        public bool ShowContentsInHex
        {
            set
            {
                showContentsInHex = value;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        if (chkShowHex.Checked != value)
                        {
                            chkShowHex.Checked = value;
                            for (int i = 0; i < variableGrid.Rows.Count; i++)
                                if (value)
                                    variableGrid[i, 2].Value = vmPubVarFuncs.StringValuesToHexString(variableGrid[i, 2].Value.ToString());
                                else
                                    variableGrid[i, 2].Value = vmPubVarFuncs.HexStringValuesToString(variableGrid[i, 2].Value.ToString());
                        }
                    }));
                }
            }
            get { return showContentsInHex; }
        }
        [Category("日志")]
        [Description("是否保存日志到指定目录中，文件名为控件名+年月日的文本文件")]
        public bool SaveToLogFile
        {
            set
            {
                chkSaveToLogFile.Checked = value;
            }
            get { return chkSaveToLogFile.Checked; }
        }
        [Category("日志")]
        [Description("是否显示日志到日志页面")]
        public bool EnableLog
        {
            set
            {
                chkEnableLog.Checked = value;
            }
            get { return chkEnableLog.Checked; }
        }
        [Description("用于存放日志文件的文件夹，如果不存在，则创建之"),Category("日志")]
        public string LogFilePath
        {
            set
            {
                logFilePath = value;
                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(() => tbLogFilePath.Text = value));
            }
            get { return logFilePath; }
        }

        [Description("缩小或还原显示"), Category("显示")]
        public bool Collapse
        {
            set
            {
                if (value && expandedHeight == 0)
                {
                    Rectangle tabrect = tabControl1.GetTabRect(0);
                    expandedHeight = this.Height;
                    this.Height = tabrect.Bottom + statusStrip1.Height;

                    this.BringToFront();
                }
                if (!value && expandedHeight > 0)
                {
                    this.Height = expandedHeight;
                    expandedHeight = 0;
                }
                this.Invalidate();
            }
            get
            {
                return expandedHeight != 0;
            }
        }


        [Description("轮询PLC数据的时间间隔"), Category("连接")]
        public int CycleTime
        {
            set
            {
                cycleTime = value;
                if (cycleTime < 20)
                    cycleTime = 20;
                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(() => tbCycleTime.Text = cycleTime.ToString()));
            }
            get { return cycleTime; }
        }

        public vmModbusRtuMaster()
        {
            suspendPolling = false;

            errMsg = "";
            commErrors = new bool[256];

            portNames = new string[0];
            portName = "";

            baudrate = 9600;
            parity = System.IO.Ports.Parity.None;
            dataBits = 8;
            stopBits = System.IO.Ports.StopBits.One;
            currentSlaveId = 1;
            saveToLogFile = false;
            logFilePath = "LogFiles";
            logLines = 30;
            slaveIds = new List<byte>();
            showTransContents = false;
            showContentsInHex = false;
            enableLog = false;
            cycleTime = 500;
            verifyAfterWrite = false;

            m_strAddr = "";

            variables = new List<Dictionary<string, Variable>>();
            writeQueue = new Queue<Variable>();

            selectedSlaveId = -1;

            expiryCountdown = 0;

            expandedHeight = 0;

            changedVariables = new List<Variable>(200);

            cancellation = new CancellationTokenSource();
            writeDone = new AutoResetEvent(false);
            cycleCompleted = new AutoResetEvent(false);

            logFileLock = new object();

            InitializeComponent();

            for (int i = 0; i < commErrors.Length; i++)
                commErrors[i] = false;

            Version v = Assembly.GetExecutingAssembly().GetName().Version;
            lblVersion.Text = "当前版本: " + v.Major + "." + v.Minor + "." + v.Build + "." + v.Revision;

            if (vmPubVarFuncs.IsDesignerHosted(this) == false)
            {
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string LicenceFile = dir + @"\Licence.sre";
                if (!File.Exists(LicenceFile))
                {
                    vmLicenseVerification.ResetLicenseDate(LicenceFile);
                }
            }

            portNames = SerialPort.GetPortNames();

            foreach (string s in portNames)
                cbPortName.Items.Add(s);
            for (int i = 0; i < 256; i++)
                variables.Add(new Dictionary<string, Variable>());

            Simulate = false;
            InitGrid();
            FillGrid();

            dockExtender = new DockExtender(panelGrid);
            gridFloaty = dockExtender.Attach(variableGrid, variableGrid, null);
            gridFloaty.DockOnInside = false;
            gridFloaty.DockOnHostOnly = true;
            variableGrid.Text = this.Name;
        }

        public bool CommErr(int slaveid)
        {
            return commErrors[slaveid];
        }
        private void PrepareLogFolder()
        {
            try
            {
                if (!System.IO.Directory.Exists(logFilePath))
                    System.IO.Directory.CreateDirectory(logFilePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + "  " + logFilePath);
            }
            this.BeginInvoke(new Action(UpdateControls));
        }
        private void ClearGridRows()
        {
            int rc = variableGrid.RowsCount;
            if (rc == 1) return;

            while (variableGrid.Rows.Count > 1)
                variableGrid.Rows.Remove(1);
        }

        private void FillGrid()
        {
            ClearGridRows();

            ModbusMasterUi.VariableGridClickHandler clickHandler = new ModbusMasterUi.VariableGridClickHandler(this);
            if (cbSlaveId.Items.Count == 0 || cbSlaveId.Text.Length == 0) return;

            Dictionary<string, Variable> dict = variables[selectedSlaveId];

            foreach (var item in dict)
            {
                int idx = variableGrid.RowsCount;
                variableGrid.Rows.Insert(idx);
                Variable v = item.Value;
                v.revision = idx;

                variableGrid[idx, 0] = new SourceGrid.Cells.Cell("", typeof(int));
                variableGrid[idx, 0].Value = v.Name;
                variableGrid[idx, 0].AddController(clickHandler);
                variableGrid[idx, 0].Tag = v;

                variableGrid[idx, 1] = new SourceGrid.Cells.Cell("", typeof(string));
                variableGrid[idx, 1].Value = v.Addr;
                variableGrid[idx, 1].AddController(clickHandler);

                variableGrid[idx, 2] = new SourceGrid.Cells.Cell("", typeof(string));
                variableGrid[idx, 2].Editor.EnableEdit = false;
                variableGrid[idx, 2].AddController(clickHandler);
            }
            if (IsOpen)
                btnOpen.Text = "关闭(&O)";
            else
                btnOpen.Text = "打开(&O)";
        }

        public bool AddVariable(byte slaveid, string varname, Variable.RegisterType regtype, Variable.DataType datatype, int start, int datalen)
        {
            if (slaveid == 0) return false;

            string str = start + "," + varname + "," + regtype.ToString() + "," + datatype.ToString() + "," + Variable.DataFormat.ABCD + "," + datalen;

            Variable v = new Variable(slaveid, str);
            if (variables[slaveid].ContainsKey(varname))
                return false;

            lock (variables[slaveid])
                variables[slaveid].Add(varname, v);

            if (slaveIds.Contains(slaveid))
                return true;

            slaveIds.Add(slaveid);
            slaveIds.Sort();

            RefreshSlaveIds();
            return true;
        }

        public void ClearVariables()
        {
            foreach (var dict in variables)
                lock (dict)
                    dict.Clear();
        }

        public void LoadSettings()
        {
            string xmlFile = Application.StartupPath + "\\" + Name + ".xml";
            string iniFile = Application.StartupPath + "\\" + Name + ".ini";

            if (!File.Exists(xmlFile) && !File.Exists(iniFile))
                return;

            if (!File.Exists(xmlFile) || !File.Exists(iniFile))
            {
                if (File.Exists(xmlFile))
                    LoadSettingsFrom(xmlFile);
                else if(File.Exists(iniFile))
                    LoadSettingsFrom(iniFile);
            }
            else
            {
                FileInfo xmlInfo = new FileInfo(xmlFile);
                FileInfo iniInfo = new FileInfo(iniFile);
                if (xmlInfo.Length > iniInfo.Length)
                    LoadSettingsFrom(xmlFile);
                else
                    LoadSettingsFrom(iniFile);
            }
        }

        public void SaveSettings()
        {
            string xmlFile = Application.StartupPath + "\\" + Name + ".xml";
            string iniFile = Application.StartupPath + "\\" + Name + ".ini";
            SaveSettingsTo(xmlFile);
            SaveSettingsTo(iniFile);
        }

        private bool LoadSettingsFrom(string fileName)
        {
            try
            {
                IniConfigSource source = new IniConfigSource(fileName);


                IConfig conf = source.Configs["PLCSettings"];
                portName = conf.GetString("portname");
                baudrate = conf.GetInt("baudrate");
                dataBits = conf.GetInt("databit");

                string s = conf.GetString("paritybit");
                switch (s)
                {
                    case "Odd": parity = System.IO.Ports.Parity.Odd; break;
                    case "Even": parity = System.IO.Ports.Parity.Even; break;
                    case "None": parity = System.IO.Ports.Parity.None; break;
                    case "Mark": parity = System.IO.Ports.Parity.Mark; break;
                    case "Space": parity = System.IO.Ports.Parity.Space; break;
                    default: break;
                }

                s = conf.GetString("停止位");
                switch (s)
                {
                    case "None": stopBits = System.IO.Ports.StopBits.None; break;
                    case "One": stopBits = System.IO.Ports.StopBits.One; break;
                    case "OnePointFive": stopBits = System.IO.Ports.StopBits.OnePointFive; break;
                    case "Two": stopBits = System.IO.Ports.StopBits.Two; break;
                    default: break;
                }

                cycleTime = conf.GetInt("cycletime");

                saveToLogFile = conf.GetBoolean("savetoLogFile");
                logFilePath = conf.GetString("LogFilePath");
                enableLog = conf.GetBoolean("doTrace");
                logLines = conf.GetInt("traceLength");


                showTransContents = conf.GetBoolean("showTransContents");
                ShowContentsInHex = conf.GetBoolean("showhex");
                verifyAfterWrite = conf.GetBoolean("enableDataVerificationBfWrt");
                showRawContents = conf.GetBoolean("showRawContents");

                s = conf.GetString("slaveids");
                string[] ids = s.Split(new char[] { ',' });
                slaveIds.Clear();
                foreach (string i in ids)
                {
                    byte id = 0;
                    if (byte.TryParse(i, out id))
                        slaveIds.Add(id);
                }

                //按从站ID载入变量表
                foreach (byte slaveid in slaveIds)
                {
                    Dictionary<string, Variable> dict = variables[slaveid];
                    conf = source.Configs["PLCVariables" + slaveid];
                    string[] keys = conf.GetKeys();
                    foreach (string key in keys)
                    {
                        s = conf.GetString(key);
                        if (!dict.ContainsKey(key))
                            dict.Add(key, new Variable(slaveid, s));
                    }
                }
            }
            catch (Exception exc)
            {
                AddLog(exc.Message);
            }
            PrepareLogFolder();

            return true;

        }

        private void SaveSettingsTo(string fileName)
        {
            IniConfigSource source = new IniConfigSource();
            IConfig conf = source.AddConfig("PLCSettings");

            conf.Set("portname", portName);
            conf.Set("baudrate", baudrate);
            conf.Set("databit", dataBits);
            conf.Set("paritybit", parity);
            conf.Set("停止位", stopBits);

            string s = "";
            foreach (byte id in slaveIds)
                s += "," + id;

            conf.Set("slaveids", (s == "") ? "" : s.Substring(1));

            conf.Set("cycletime", cycleTime);
            conf.Set("savetoLogFile", saveToLogFile);
            conf.Set("doTrace", enableLog);

            conf.Set("LogFilePath", logFilePath);
            conf.Set("traceLength", logLines);
            conf.Set("showTransContents", showTransContents);
            conf.Set("showhex", showContentsInHex);
            conf.Set("enableDataVerificationBfWrt", verifyAfterWrite);
            conf.Set("showRawContents", showRawContents);

            s = "";
            foreach (byte sid in slaveIds)
                s += "," + sid;
            conf.Set("slaveids", (s == "") ? "" : s.Substring(1));

            for (int i = 0; i < slaveIds.Count; i++)
            {
                int slaveid = SlaveIDs[i];
                conf = source.AddConfig("PLCVariables" + slaveid);
                foreach (KeyValuePair<string, Variable> kv in variables[slaveid])
                    conf.Set(kv.Key, kv.Value.ToString());
            }
            source.Save(fileName);
        }

        private void tbCycleTime_TextChanged(object sender, EventArgs e)
        {
            int val = 0;
            if (int.TryParse(tbCycleTime.Text, out val))
                cycleTime = val < 20 ? 20 : val;
        }

        private void EnableLogChanged(object sender, EventArgs e)
        {
            enableLog = chkEnableLog.Checked;
        }

        private void SaveToLogFileChanged(object sender, EventArgs e)
        {
            saveToLogFile = chkSaveToLogFile.Checked;
        }

        private void LogLinesChanged(object sender, EventArgs e)
        {
            int val = 0;
            if (int.TryParse(tbLogLines.Text, out val))
                logLines = val;
        }


        private void OpenCloseToggled(object sender, EventArgs e)
        {
            if (!IsOpen)
                Start();
            else
                Stop();
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            if (!IsOpen)
            {
                MessageBox.Show("打开串口后才能小试牛刀.");
                return;
            }

            if (string.IsNullOrEmpty(m_strSelectedVariableName) || string.IsNullOrEmpty(tbWriteValue.Text)) return;

            byte slaveid = Convert.ToByte(cbSlaveId.Text);
            Set(slaveid, m_strSelectedVariableName, tbWriteValue.Text);
        }

        private void btnViewLogFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFlDlg = new OpenFileDialog();
            openFlDlg.InitialDirectory = tbLogFilePath.Text;
            openFlDlg.RestoreDirectory = true;
            openFlDlg.FilterIndex = 1;

            DialogResult result = openFlDlg.ShowDialog();
            if (result == DialogResult.Cancel) return;
            string sourceFile = openFlDlg.FileName;
            string tempFile = Environment.GetEnvironmentVariable("temp");
            tempFile = tempFile + @"\" + Path.GetFileName(sourceFile);

            File.Copy(sourceFile, tempFile, true);
            System.Diagnostics.Process.Start("notepad.exe", "\"" + tempFile + "\"");
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            lstLog.Items.Clear();
        }

        private void cbSlaveId_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedSlaveId = Convert.ToInt32(cbSlaveId.Text);
            FillGrid();
        }

        public string Get(byte slaveid, string varname, bool wait = false)
        {
            if (slaveid <= 0)
            {
                ErrMsg = "必须知道对方的ID";
                return "";
            }
            
            ErrMsg = "";
            if (wait)//等待数据驱动器现有数据采集完毕
            {
                cycleCompleted.Reset();
                if (!cycleCompleted.WaitOne(cycleTime))
                    ErrMsg = this.Name + " 数据刷新超时(刷新周期过短或数据访问时间过长)";
            }

            if (slaveid < 1 || slaveid > 255)
            {
                ErrMsg = "从端ID只能是 1 ~ 255 之间";
                return "";
            }

            if (currentSlaveId != slaveid)
                currentSlaveId = slaveid;

            Dictionary<string, Variable> dict = variables[slaveid];
            if (!dict.ContainsKey(varname))
                return "";

            return dict[varname].Value;
        }
        public bool Set(string varname, float data, bool wait = false)
        {
            return Set(varname, new float[] { data }, wait);
        }
        public bool Set(byte slaveid, string varname, float data, bool wait = false)
        {
            return Set(slaveid, varname, new float[] { data }, wait);
        }
        public bool Set(string varname, float[] data, bool wait = false)
        {
            return Set(currentSlaveId, varname, data, wait);
        }
        public bool Set(byte slaveid, string varname, float[] data, bool wait = false)
        {
            if (data.Length == 0)
            {
                ErrMsg = "写数据时数据不能为空";
                return false;
            }
            string str = "";
            foreach (float f in data)
            {
                byte[] b = BitConverter.GetBytes(f);
                str += string.Format(",{0}", BitConverter.ToUInt16(b, 0));
                str += string.Format(",{0}", BitConverter.ToUInt16(b, 2));
            }

            Console.WriteLine("要写入的数据" + str.Substring(1));
            return Set(slaveid, varname, str.Substring(1), wait);
        }


        public bool Set(string varname, string data, bool wait = false)
        {
            return Set(currentSlaveId, varname, data, wait);
        }
        public bool Set(byte slaveid, string varname, string data, bool wait = false)
        {
            ErrMsg = "";
            if (!IsOpen)
            {
                ErrMsg = "端口未打开";
                return false;
            }

            if (slaveid < 1 || slaveid > 255)
            {
                ErrMsg = "从端ID只能是 1 ~ 255 之间";
                return false;
            }

            if (currentSlaveId != slaveid)
                currentSlaveId = slaveid;

            Dictionary<string, Variable> dict = variables[slaveid];
            if (!dict.ContainsKey(varname))
            {
                ErrMsg = "要写数据的变量: " + varname + "不存在";
                return false;
            }

            Variable v = dict[varname];
            if (v.RegType == Variable.RegisterType.DiscreteInput || v.RegType == Variable.RegisterType.InputRegister)
            {
                ErrMsg = "要写数据的变量: " + varname + ",它的访问类型是只读";
                return false;
            }

            string[] sv = data.Split(new char[] { ',' });
            if (sv.Length == 0)
            {
                ErrMsg = "写数据时数据不能为空";
                return false;
            }

            v.Value = data;
            if (v.ErrMsg.Length > 0)
            {
                ErrMsg = v.ErrMsg;
                return false;
            }

            if (Simulate) return true;

            writeDone.Reset();
            lock (writeQueue)
            {
                writeQueue.Enqueue(v);
                if (wait)
                    return ProcessWriteQueue();
            }
            return true;
        }

        private void WriteLogFile(string text)
        {
            if (!saveToLogFile) return;
            try
            {
                if (!System.IO.Directory.Exists(logFilePath))
                    System.IO.Directory.CreateDirectory(logFilePath);
            }
            catch (Exception ex)
            {
                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(() => lstLog.Items.Add(DateTime.Now.ToString() + "\t" + ex.Message)));
                return;
            }
            DateTime now = DateTime.Now;
            string fileName = this.Name + '_' + now.ToString("yyyy_MM_dd");

            fileName = logFilePath + @"\" + fileName + ".TXT";

            lock (logFileLock)
            {
                try
                {
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName, true);
                    sw.WriteLine(text);
                    sw.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(this.Name + "Exception: " + ex.Message);
                }
            }
        }

        public void AddLog(string msg)
        {
            if (!enableLog || msg == "") return;

            msg = DateTime.Now.ToString("HH:mm:ss:fff") + "\t" + msg;

            if (this.IsHandleCreated)
            this.BeginInvoke(new Action(() =>
            {
                int length;
                if (!int.TryParse(tbLogLines.Text, out length))
                    length = 30;

                lstLog.Items.Add(msg);
                if (lstLog.Items.Count > length)
                {
                    lstLog.Items.RemoveAt(0);
                }
                lstLog.TopIndex = lstLog.Items.Count - (lstLog.Height / lstLog.ItemHeight);
                lblMsg.Text = msg.Replace('\t', ' ');
            }));

            WriteLogFile(msg);
        }

        private void UpdateCollapseRect(object sender, EventArgs e)
        {
            Rectangle tabrect = tabControl1.GetTabRect(0);
            collapseRect = new Rectangle(this.Width - 14, tabrect.Top + (tabrect.Height - 10) / 2, 10, 10);

        }

        private void OnCollapseMouseClick(object sender, MouseEventArgs e)
        {
            if (collapseRect.Contains(e.Location))
                Collapse = !Collapse;
        }

        private void OnCollapseMouseMove(object sender, MouseEventArgs e)
        {
            mousePosition = e.Location;
            this.Invalidate(collapseRect, true);
        }

        private void OnCollapsePaint(object sender, PaintEventArgs e)
        {
            if (collapseRect.Contains(mousePosition))
            {
                if (expandedHeight == 0)
                    e.Graphics.FillRectangle(Brushes.Green, collapseRect);
                else
                {
                    Rectangle rr = collapseRect;
                    rr.Inflate(0, -3);
                    e.Graphics.FillRectangle(Brushes.Green, rr);
                }
            }
            else
            {
                if (expandedHeight == 0)
                    e.Graphics.FillRectangle(Brushes.DarkGoldenrod, collapseRect);
                else
                {
                    Rectangle rr = collapseRect;
                    rr.Inflate(0, -3);
                    e.Graphics.FillRectangle(Brushes.DarkGoldenrod, rr);
                }
            }
        }

        private void vmModbusRtuMaster_Load(object sender, EventArgs e)
        {
            Rectangle tabrect = tabControl1.GetTabRect(0);
            collapseRect = new Rectangle(this.Width - 14, tabrect.Top + (tabrect.Height - 10) / 2, 10, 10);
            PrepareLogFolder();

            if (IsOpen)
            {
                btnOpen.Text = "关闭(&O)";
                lblMsg.Text = "打开了串口";
                tabPageTesting.Refresh();
            }

            bool p = enableLog;
            enableLog = true;
            expiryCountdown = 0;

            int remainingDays = 0;
            switch (vmPubVarFuncs.IsLegalSoftware(ref remainingDays))
            {
                case -1:
                    ErrMsg = "免费试用期已过,程序结束运行。请付款后重新启动程序";
                    expiryCountdown = -1800000;
                    break;
                case 0:
                    expiryCountdown = 0;
                    btnActivate.Visible = false;
                    break;
                case 1:
                    expiryCountdown = 0;
                    ErrMsg = string.Format("软件还可试用{0}天,试用期过后,程序结束运行。", remainingDays);
                    break;
                case 2:
                    expiryCountdown = 0;
                    btnActivate.Text = "未授权";
                    break;
            }

            enableLog = p;
        }

        public bool Start()
        {
            if (IsOpen) return true;

            if (portName == "") return false;
            try
            {
                serialPort = new System.IO.Ports.SerialPort(portName, baudrate, parity, dataBits, stopBits);
                serialPort.Open();
                commClient = serialPort.GetClient();

                modbusClient = new ModbusLib.Protocols.ModbusClient(new ModbusRtuCodec());
                modbusClient.OutgoingData += DriverOutgoingData;
                modbusClient.IncommingData += DriverIncommingData;

                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(ShowOpened));

            }
            catch (Exception exc)
            {
                errMsg = exc.Message;
                return false;
            }

            if (this.IsHandleCreated)
                this.BeginInvoke(new Action(LockPortSettings));
            
            cancellation.Dispose();
            cancellation = new CancellationTokenSource();
            pollingThread = new Thread(new ThreadStart(PollingLoop));
            pollingThread.IsBackground = true;
            pollingThread.Start();

            return true;
        }

        public void Stop()
        {
            if (!IsOpen) return;
            if (this.IsHandleCreated)
                this.BeginInvoke(new Action(UnlockPortSettings));

            if (serialPort != null)
            {
                serialPort.Close();
                serialPort.Dispose();
                serialPort = null;
            }

            if (pollingThread != null && pollingThread.IsAlive)
            {
                cancellation.Cancel();
                pollingThread.Join();
            }
        }

        private void Shutdown()
        {
            if (pollingThread != null && pollingThread.IsAlive)
            {
                cancellation.Cancel();
                pollingThread.Join();
            }
            if (!Simulate)
                Stop();
        }

        private void InitGrid()
        {
            if (variableGrid.RowsCount > 0) return;

            variableGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            variableGrid.ColumnsCount = 3;
            variableGrid.FixedRows = 1;
            variableGrid.SelectionMode = SourceGrid.GridSelectionMode.Column;

            DevAge.Drawing.RectangleBorder border = new DevAge.Drawing.RectangleBorder(new DevAge.Drawing.BorderLine(System.Drawing.Color.DarkGreen), new DevAge.Drawing.BorderLine(System.Drawing.Color.DarkGreen));

            DevAge.Drawing.VisualElements.ColumnHeader headerBackground = new DevAge.Drawing.VisualElements.ColumnHeader();
            headerBackground.Border = border;
            headerBackground.BackColor = System.Drawing.Color.ForestGreen;
            headerBackground.BackgroundColorStyle = DevAge.Drawing.BackgroundColorStyle.Solid;

            variableGrid.Rows.Insert(0);
            SourceGrid.Cells.Views.ColumnHeader headerView = new SourceGrid.Cells.Views.ColumnHeader();
            headerView.Font = new Font(variableGrid.Font, FontStyle.Regular);
            headerView.Background = headerBackground;
            headerView.ForeColor = Color.White;
            SourceGrid.Cells.ColumnHeader header = new SourceGrid.Cells.ColumnHeader("变量");
            header.AutomaticSortEnabled = false;

            variableGrid[0, 0] = header;
            (variableGrid[0, 0]).View = headerView;
            (variableGrid[0, 0]).View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            variableGrid.Columns[0].Width = 80;

            header = new SourceGrid.Cells.ColumnHeader("地址");
            header.AutomaticSortEnabled = false;
            variableGrid[0, 1] = header;
            (variableGrid[0, 1]).View = headerView;
            (variableGrid[0, 1]).View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            variableGrid.Columns[1].Width = 80;

            header = new SourceGrid.Cells.ColumnHeader("数据");
            header.AutomaticSortEnabled = false;
            variableGrid[0, 2] = header;
            (variableGrid[0, 2]).View = headerView;
            (variableGrid[0, 2]).View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            variableGrid.Columns[2].Width = 140;

            variableGrid.Columns[0].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize;
            variableGrid.MinimumWidth = 25;

            variableGrid.AutoSizeCells();
            variableGrid.AutoStretchColumnsToFitWidth = true;
            variableGrid.Columns.StretchToFit();
        }

        protected void DriverIncommingData(byte[] data, int len, string ip)
        {
            if (showRawContents)
            {
                StringBuilder sb = new StringBuilder(data.Length * 2);
                foreach (byte b in data)
                    sb.AppendFormat("{0:X2} ", b);

                ErrMsg = "收到数据：" + sb.ToString();
            }
        }

        protected void DriverOutgoingData(byte[] data, int len, string ip)
        {
            if (showRawContents)
            {
                StringBuilder sb = new StringBuilder(data.Length * 2);
                foreach (byte b in data)
                    sb.AppendFormat("{0:X2} ", b);

                ErrMsg = "发送数据：" + sb;
            }
        }

        private bool WriteSingleCoil(string addr, ushort[] values)
        {
            int offset;
            if (!int.TryParse(addr, out offset))
            {
                ErrMsg = "变量入口地址字符串解析错误:" + addr;
                return false;
            }

            return ExecuteWrite(5, offset, values, 1);
        }
        private bool WriteMultipleCoils(string addr, ushort[] values, int count)
        {
            int offset;
            if (!int.TryParse(addr, out offset))
            {
                ErrMsg = "变量入口地址字符串解析错误:" + addr;
                return false;
            }

            if (values.Length < 1 || values.Length > 2000)
            {
                ErrMsg = "无效的变量长度:" + addr;
                return false;
            }

            return ExecuteWrite(15, offset, values, count);
        }
        private bool WriteSingleRegister(string addr, ushort[] values)       //单个保持寄存器
        {
            int offset;
            if (!int.TryParse(addr, out offset))
            {
                ErrMsg = "变量入口地址字符串解析错误:" + addr;
                return false;
            }

            return ExecuteWrite(6, offset, values, 1);
        }
        private bool WriteMultipleRegisters(string addr, ushort[] values)       //多个保持寄存器
        {
            int offset;
            if (!int.TryParse(addr, out offset))
            {
                ErrMsg = "变量入口地址字符串解析错误:" + addr;
                return false;
            }

            if (values.Length < 1 || values.Length > 125)
            {
                ErrMsg = "无效的变量长度:" + addr;
                return false;
            }

            return ExecuteWrite(16, offset, values, values.Length);
        }

        private ushort[] ReadCoils(string addr, int count)   //fc 01
        {
            int offset;
            if (!int.TryParse(addr, out offset))
            {
                ErrMsg = "变量入口地址字符串解析错误:" + addr;
                return null;
            }

            if (count < 1 || count > 2000)
            {
                ErrMsg = "无效的变量长度:" + addr;
                return null;
            }

            return ExecuteRead(1, offset, count);
        }

        private ushort[] ReadDiscreteInputs(string addr, int count)   //fc 02
        {
            int offset;
            if (!int.TryParse(addr, out offset))
            {
                ErrMsg = "变量入口地址字符串解析错误:" + addr;
                return null;
            }

            if (count < 1 || count > 2000)
            {
                ErrMsg = "无效的变量长度:" + addr;
                return null;
            }

            return ExecuteRead(2, offset, count);
        }

        private ushort[] ReadInputRegisters(Variable variable)    //fc 04
        {
            int offset;
            if (!int.TryParse(variable.Addr, out offset))
            {
                ErrMsg = "变量入口地址字符串解析错误:" + variable.Addr;
                return null;
            }

            int count = 0;
            switch (variable.Type)
            {
                case Variable.DataType.UInt16:
                case Variable.DataType.Int16:
                    count = variable.Size; break;
                case Variable.DataType.Int32:
                case Variable.DataType.UInt32:
                case Variable.DataType.Float:
                    count = variable.Size * 2; break;
                default:
                    ErrMsg = string.Format("读保持寄存器时输入的数据类型为: {0},无效", variable.Type);
                    return null;
            }

            if (count < 1 || count > 125)
            {
                ErrMsg = string.Format("读保持寄存器时Size个数为: {0} 或者转换后的Register数: {1}, 超出范围(1~125)", variable.Size, count);
                return null;
            }

            return ExecuteRead(4, offset, count);
        }

        private ushort[] ReadHoldingRegisters(Variable variable)    //fc 03
        {
            int offset;
            if (!int.TryParse(variable.Addr, out offset))
            {
                ErrMsg = "变量入口地址字符串解析错误:" + variable.Addr;
                return null;
            }

            int count = 0;
            switch (variable.Type)
            {
                case Variable.DataType.UInt16:
                case Variable.DataType.Int16:
                    if (variable.Size < 1 || variable.Size > 125)
                    {
                        ErrMsg = string.Format("读策持寄存器时Size个数为: {0},超出范围(1~125)", count);
                        return null;
                    }
                    else
                        count = variable.Size;
                    break;
                case Variable.DataType.Int32:
                case Variable.DataType.UInt32:
                case Variable.DataType.Float:
                    count = variable.Size * 2; break;
                default:
                    ErrMsg = string.Format("读保持寄存器时输入的数据类型为: {0},无效", variable.Type);
                    return null;
            }

            if (count < 1 || count > 125)
            {
                ErrMsg = string.Format("读保持寄存器时Size个数为: {0} 或者转换后的Register数: {1}, 超出范围(1~125)", variable.Size, count);
                return null;
            }

            return ExecuteRead(3, offset, count);
        }

        private bool ProcessWriteQueue()
        {       //写队列流程
            bool success = true;
            int attempt;
            ushort[] ua = null;
            try
            {
                lock (writeQueue)
                {
                    while (writeQueue.Count() > 0)
                    {
                        Variable variable = writeQueue.Dequeue();
                        if (Simulate) return true;
                        modbusClient.Address = variable.SlaveID;
                        for (attempt = 0; attempt < 5; attempt++)
                        {
                            switch (variable.RegType)
                            {
                                case Variable.RegisterType.Coil:        //写fc5或fc15
                                    if (variable.rawValue == null) break;
                                    ua = variable.UShorts;
                                    if (variable.Size == 1)
                                        success = WriteSingleCoil(variable.Addr, ua);      //fc5
                                    else
                                        success = WriteMultipleCoils(variable.Addr, ua, variable.Size);      //fc15

                                    if (verifyAfterWrite)
                                    {
                                        ushort[] readBack = ReadCoils(variable.Addr, variable.Size); //fc01
                                        success = readBack != null && ua.SequenceEqual(readBack);
                                    }
                                    break;

                                case Variable.RegisterType.HoldingRegister:     //写fc06或fc16
                                    if (variable.rawValue == null) break;
                                    ua = variable.UShorts;
                                    if (ua.Length == 1)
                                        success = WriteSingleRegister(variable.Addr, ua);     //fc06
                                    else
                                        success = WriteMultipleRegisters(variable.Addr, ua);     //fc16

                                    if (verifyAfterWrite)
                                    {
                                        ushort[] readBack = ReadHoldingRegisters(variable);     //fc03
                                        success = readBack != null && ua.SequenceEqual(readBack);
                                    }
                                    break;
                            }
                            if (!verifyAfterWrite || success)
                                break;
                        }
                        Console.WriteLine("写结果：" + DateTime.Now.ToString("HH:mm:ss:fff"));
                        if (attempt == 5 || !success)
                            ErrMsg = "数据写回失败,变量名" + variable.Name + " = " + variable.Value;

                        variable.CommErr = !success;
                        commErrors[variable.SlaveID] = !success;
                    }
                }
            }
            catch (Exception exc)
            {
                ErrMsg = exc.Message;
                return false;
            }
            return success;
        }

        private bool PollSlave(byte slaveId)       //采集从站数据并更新变量表
        {
            try
            {
                Dictionary<string, Variable> dict = variables[slaveId];
                lock (dict)
                {
                    string varvalue = "";
                    ushort[] transData = null;
                    foreach (var item in dict)
                    {
                        ProcessWriteQueue();
                        modbusClient.Address = slaveId;
                        Variable v = item.Value;

                        varvalue = v.Value;

                        if (!Simulate)
                        {
                            switch (v.RegType)
                            {
                                case Variable.RegisterType.Coil: transData = ReadCoils(v.Addr, v.Size); break;
                                case Variable.RegisterType.DiscreteInput: transData = ReadDiscreteInputs(v.Addr, v.Size); break;
                                case Variable.RegisterType.HoldingRegister: transData = ReadHoldingRegisters(v); break;
                                case Variable.RegisterType.InputRegister: transData = ReadInputRegisters(v); break;
                            }

                            v.UShorts = transData;
                            v.CommErr = (transData == null);
                            commErrors[v.SlaveID] = v.CommErr;
                        }

                        if (varvalue != v.Value)
                        {
                            changedVariables.Add(v);
                            dict[item.Key].Value = v.Value;
                        }
                        if (this.IsHandleCreated)
                            this.BeginInvoke(new Action(() =>
                            {
                                if (showTransContents &&
                                v.SlaveID == selectedSlaveId &&
                                variableGrid.Visible &&
                                v.revision >= 0 &&
                                v.Value != null
                                )
                                {
                                    if (showContentsInHex)
                                        variableGrid[v.revision, 2].Value = vmPubVarFuncs.StringValuesToHexString(v.Value);
                                    else
                                        variableGrid[v.revision, 2].Value = v.Value;
                                }
                            }));
                    }

                    if (this.IsHandleCreated)
                        this.BeginInvoke(new Action(RefreshGrid));

                    if (changedVariables.Count > 0)
                    {
                        onDataChanged?.Invoke(this, new DataChangedEventArgs(changedVariables));
                        changedVariables.Clear();
                    }
                }
            }
            catch (Exception exc)
            {
                ErrMsg = exc.Message;
                return false;
            }
            return true;
        }

        private void PollingLoop()
        {
            int slave = 0;
            while (slave < variables.Count)       //先执行1次
            {
                if (variables[slave].Count == 0)
                { slave++; continue; }
                PollSlave((byte)slave);
                slave++;
            }

            try
            {
                while (true)
                {
                    if (cancellation.Token.IsCancellationRequested) break;
                    Thread.Sleep(cycleTime);
                    if (suspendPolling == true)
                        continue;
                    if (!Simulate && !IsOpen) continue;

                    if (suspendPolling == true)
                        continue;

                    if (expiryCountdown < 0)
                    {
                        expiryCountdown += cycleTime;
                        if (expiryCountdown >= 0)
                        {
                            enableLog = true;
                            ErrMsg = this.Name + " : 软件已过期失效，程序运行结束。请联系与重新激活。";
                            this.BeginInvoke(new Action(System.Windows.Forms.Application.Exit));
                        }
                    }

                    int slaveIndex = 0;
                    while (slaveIndex < variables.Count)
                    {
                        if (cancellation.Token.IsCancellationRequested) break;
                        if (variables[slaveIndex].Count == 0)
                        { slaveIndex++; continue; }
                        PollSlave((byte)slaveIndex);
                        slaveIndex++;
                    }
                    cycleCompleted.Set();       //一个刷新周期完成
                }
            }
            catch (ThreadAbortException)
            {
                ErrMsg = "进程杀";
            }
            finally
            {
                ErrMsg = "进程结束";
            }
        }
        private ushort[] ExecuteRead(byte fc, int offset, int count)
        {
            if (count == 0) return null;
            try
            {
                ModbusCommand cmd = new ModbusCommand(fc)
                {
                    Offset = offset,
                    Count = count,
                    TransId = transId++
                };

                CommResponse res = modbusClient.ExecuteGeneric(commClient, cmd);
                if (res.Status == ResponseSuccess)
                    return cmd.Data;

                ErrMsg = string.Format("地址{0}的从站执行fc{1}失败,addr={2},Reason = {3}", modbusClient.Address, fc, offset, res.Status);
                return null;
            }
            catch (Exception exc)
            {
                ErrMsg = exc.Message;
                return null;
            }
        }
        private bool ExecuteWrite(byte fc, int offset, ushort[] values, int reglen)
        {
            try
            {
                ModbusCommand cmd = new ModbusCommand(fc);
                cmd.Offset = offset;
                cmd.Count = reglen;
                cmd.TransId = transId++;

                cmd.Data = new ushort[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Data[i] = values[i];
                }

                CommResponse res = modbusClient.ExecuteGeneric(commClient, cmd);
                if (res.Status != ResponseSuccess)
                {
                    ErrMsg = string.Format("地址{0}的从站执行写操作失败,Reason = {1}", modbusClient.Address, res.Status);
                    return false;
                }
            }
            catch (Exception exc)
            {
                ErrMsg = exc.Message;
                return false;
            }
            return true;
        }

        private void btnVariables_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            lock (variables)
            {       //在创建变量编辑器之前锁定
                this.Cursor = Cursors.Arrow;
                suspendPolling = true;
                VariablesEditor ve = new VariablesEditor(variables);
                if (ve.ShowDialog() == DialogResult.Cancel)
                {
                    suspendPolling = false;
                    return;
                }
                variables = ve.Variables;

                slaveIds.Clear();
                cbSlaveId.Items.Clear();

                foreach (var item in variables)
                {
                    foreach (var v in item)
                    {
                        if (!slaveIds.Contains(v.Value.SlaveID))
                        {
                            slaveIds.Add(v.Value.SlaveID);
                            cbSlaveId.Items.Add(v.Value.SlaveID);
                        }
                    }
                }
                if (cbSlaveId.Items.Count > 0)
                    cbSlaveId.SelectedIndex = 0;
            }
            FillGrid();
            suspendPolling = false;
        }

        private void tabPageTesting_Paint(object sender, PaintEventArgs e)
        {
            Rectangle bounds = new Rectangle(picPortState.Location, picPortState.Size);

            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(bounds);
            PathGradientBrush brush = new PathGradientBrush(path);
            if (IsOpen)
            {
                brush.CenterColor = System.Drawing.Color.LightGreen;
                brush.SurroundColors = new Color[] { System.Drawing.Color.DarkGreen };
            }
            else
            {
                brush.CenterColor = System.Drawing.Color.Red;
                brush.SurroundColors = new Color[] { System.Drawing.Color.DarkRed };
            }

            brush.CenterPoint = new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillEllipse(brush, bounds);
            e.Graphics.DrawEllipse(Pens.DarkGray, bounds);
            path.Dispose();
            brush.Dispose();
        }

        private void cbPortName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbPortName.SelectedItem == null) return;
            portName = cbPortName.Text;
        }

        private void cbBaudrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbBaudrate.SelectedItem == null) return;
            string s = cbBaudrate.Text;
            int val = 0;
            if (int.TryParse(s, out val))
                baudrate = val;
        }

        private void cbDataBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDataBits.SelectedItem == null) return;
            string s = cbDataBits.Text;
            int val = 0;
            if (int.TryParse(s, out val))
                dataBits = val;
        }

        private void cbStopBits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbStopBits.SelectedItem == null) return;
            string s = cbStopBits.Text;
            switch (s)
            {
                case "无": stopBits = System.IO.Ports.StopBits.None; break;
                case "1": stopBits = System.IO.Ports.StopBits.One; break;
                case "1.5": stopBits = System.IO.Ports.StopBits.OnePointFive; break;
                case "2": stopBits = System.IO.Ports.StopBits.Two; break;
                default: break;
            }
        }

        private void cbParity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbParity.SelectedItem == null) return;
            string s = cbParity.Text;
            switch (s)
            {
                case "无": parity = System.IO.Ports.Parity.None; break;
                case "奇校验": parity = System.IO.Ports.Parity.Odd; break;
                case "偶校验": parity = System.IO.Ports.Parity.Even; break;
                case "1总为1": parity = System.IO.Ports.Parity.Mark; break;
                case "1总为0": parity = System.IO.Ports.Parity.Space; break;
                default: break;
            }
        }

        private void chkEnableLog_CheckedChanged(object sender, EventArgs e)
        {
            enableLog = chkEnableLog.Checked;
        }

        private void chkSaveToLogFile_CheckedChanged(object sender, EventArgs e)
        {
            saveToLogFile = chkSaveToLogFile.Checked;
        }

        private void tbLogFilePath_TextChanged(object sender, EventArgs e)
        {
            logFilePath = tbLogFilePath.Text;
        }

        private void tbLogLines_TextChanged(object sender, EventArgs e)
        {
            int val = 0;
            if (int.TryParse(tbLogLines.Text, out val))
                logLines = val;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (btnOpen.Text == "打开(&O)")
            {
                if (IsOpen) return;
                if (Start())
                    btnOpen.Text = "关闭(&O)";
                else
                    lblMsg.Text = "串口无法打开";
            }
            else
            {
                if (!IsOpen) return;
                Stop();

                btnOpen.Text = "打开(&O)";
                lblMsg.Text = "关闭了串口";
            }
            this.Cursor = Cursors.Default;
        }

        private void chkShowTransContents_CheckedChanged(object sender, EventArgs e)
        {
            ShowTransContents = chkShowTransContents.Checked;
        }

        private void chkShowHex_CheckedChanged(object sender, EventArgs e)
        {
            ShowContentsInHex = chkShowHex.Checked;
        }


        public string GetVariableNameList(int slaveid)
        {
            string lst = "";
            Dictionary<string, Variable> dict = variables[slaveid];
            lock (dict)   //防止其它线程同时修改变量表
            {
                foreach (KeyValuePair<string, Variable> item in dict)
                    lst += "," + item.Value.Name;
            }
            return lst;
        }

        private void RefreshSlaveIds()
        {
            if (this.IsHandleCreated)
                this.BeginInvoke(new Action(FillSlaveIdList));
        }

        private void ShowPortName()
        {
            cbPortName.Text = portName;
        }
        private void UpdateControls()
        {
            if (portNames.Length != 0)
            {
                foreach (var item in portNames)
                    if (!cbPortName.Items.Contains(item))
                        cbPortName.Items.Add(item);
            }

            cbPortName.Text = portName;
            switch (parity)
            {
                case System.IO.Ports.Parity.Even: cbParity.Text = "偶校验"; break;
                case System.IO.Ports.Parity.Odd: cbParity.Text = "奇校验"; break;
                case System.IO.Ports.Parity.None: cbParity.Text = "无"; break;
                case System.IO.Ports.Parity.Mark: cbParity.Text = "1总为1"; break;
                case System.IO.Ports.Parity.Space: cbParity.Text = "1总为0"; break;
            }

            switch (stopBits)
            {
                case System.IO.Ports.StopBits.None: cbStopBits.Text = "无"; break;
                case System.IO.Ports.StopBits.One: cbStopBits.Text = "1"; break;
                case System.IO.Ports.StopBits.OnePointFive: cbStopBits.Text = "1.5"; break;
                case System.IO.Ports.StopBits.Two: cbStopBits.Text = "2"; break;
            }

            cbDataBits.Text = dataBits.ToString();
            cbBaudrate.Text = baudrate.ToString();
            chkEnableLog.Checked = enableLog;
            chkSaveToLogFile.Checked = saveToLogFile;
            tbLogFilePath.Text = logFilePath;
            tbLogLines.Text = logLines.ToString();
            chkShowTransContents.Checked = showTransContents;
            chkShowHex.Checked = showContentsInHex;
            tbCycleTime.Text = cycleTime.ToString();
            chkVerifyAfterWrite.Checked = verifyAfterWrite;
            chkShowRawContents.Checked = showRawContents;

            cbSlaveId.Items.Clear();
            foreach (byte rt in slaveIds)
                cbSlaveId.Items.Add(rt);
            if (cbSlaveId.Items.Count > 0)
                cbSlaveId.SelectedIndex = 0;

            if (IsOpen)
            {
                btnOpen.Text = "关闭(&O)";
                lblMsg.Text = "打开了串口";
            }

            FillGrid();
        }
        private void ShowOpened()
        {
            btnOpen.Text = "关闭(&O)";
        }
        private void LockPortSettings()
        {
            cbPortName.Enabled = false;
            cbParity.Enabled = false;
            cbDataBits.Enabled = false;
            cbBaudrate.Enabled = false;
            cbStopBits.Enabled = false;
            tabPageTesting.Invalidate();
            lblMsg.Text = "打开了串口";
        }
        private void UnlockPortSettings()
        {
            cbPortName.Enabled = true;
            cbParity.Enabled = true;
            cbDataBits.Enabled = true;
            cbBaudrate.Enabled = true;
            cbStopBits.Enabled = true;
            btnOpen.Text = "打开(&O)";
            lblMsg.Text = "关闭了串口";
        }
        private void RefreshGrid()
        {
            if (showTransContents && variableGrid.Visible)
                variableGrid.Refresh();
        }
        private void FillSlaveIdList()
        {
            cbSlaveId.Items.Clear();
            foreach (byte item in slaveIds)
                cbSlaveId.Items.Add(item);
            if (slaveIds.Count > 0)
                cbSlaveId.SelectedIndex = 0;

            FillGrid();
        }
        private void btnActivate_Click(object sender, EventArgs e)
        {
            ActivationForm a;
            a = new ActivationForm();
            a.ShowDialog();
        }

        private void chkVerifyAfterWrite_CheckedChanged(object sender, EventArgs e)
        {
            verifyAfterWrite = chkVerifyAfterWrite.Checked;
        }

        private void chkShowRawContents_CheckedChanged(object sender, EventArgs e)
        {
            showRawContents = chkShowRawContents.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                Shutdown();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(vmModbusRtuMaster));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageConnection = new System.Windows.Forms.TabPage();
            this.groupBoxApplication = new System.Windows.Forms.GroupBox();
            this.chkVerifyAfterWrite = new System.Windows.Forms.CheckBox();
            this.btnVariables = new System.Windows.Forms.Button();
            this.tbCycleTime = new System.Windows.Forms.TextBox();
            this.lblCycleTime = new System.Windows.Forms.Label();
            this.groupBoxSerialPort = new System.Windows.Forms.GroupBox();
            this.cbBaudrate = new System.Windows.Forms.ComboBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.cbPortName = new System.Windows.Forms.ComboBox();
            this.lblBaudrate = new System.Windows.Forms.Label();
            this.cbParity = new System.Windows.Forms.ComboBox();
            this.cbStopBits = new System.Windows.Forms.ComboBox();
            this.lblDataBits = new System.Windows.Forms.Label();
            this.cbDataBits = new System.Windows.Forms.ComboBox();
            this.lblStopBits = new System.Windows.Forms.Label();
            this.lblParity = new System.Windows.Forms.Label();
            this.groupBoxLog = new System.Windows.Forms.GroupBox();
            this.chkShowRawContents = new System.Windows.Forms.CheckBox();
            this.chkEnableLog = new System.Windows.Forms.CheckBox();
            this.tbLogLines = new System.Windows.Forms.TextBox();
            this.lblLogLines = new System.Windows.Forms.Label();
            this.tbLogFilePath = new System.Windows.Forms.TextBox();
            this.lblLogFilePath = new System.Windows.Forms.Label();
            this.chkSaveToLogFile = new System.Windows.Forms.CheckBox();
            this.tabPageTesting = new System.Windows.Forms.TabPage();
            this.cbSlaveId = new System.Windows.Forms.ComboBox();
            this.lblSlaveId = new System.Windows.Forms.Label();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.variableGrid = new SourceGrid.Grid();
            this.chkShowHex = new System.Windows.Forms.CheckBox();
            this.lblAddr = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.lblSelectedVariable = new System.Windows.Forms.Label();
            this.lblSelectedVariableName = new System.Windows.Forms.Label();
            this.btnWrite = new System.Windows.Forms.Button();
            this.tbWriteValue = new System.Windows.Forms.TextBox();
            this.chkShowTransContents = new System.Windows.Forms.CheckBox();
            this.picPortState = new System.Windows.Forms.PictureBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.btnViewLogFile = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.lstLog = new System.Windows.Forms.ListBox();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.btnActivate = new System.Windows.Forms.Button();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lnkWebsite = new System.Windows.Forms.LinkLabel();
            this.lblSupport = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblProduct = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPageConnection.SuspendLayout();
            this.groupBoxApplication.SuspendLayout();
            this.groupBoxSerialPort.SuspendLayout();
            this.groupBoxLog.SuspendLayout();
            this.tabPageTesting.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPortState)).BeginInit();
            this.tabPageLog.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageConnection);
            this.tabControl1.Controls.Add(this.tabPageTesting);
            this.tabControl1.Controls.Add(this.tabPageLog);
            this.tabControl1.Controls.Add(this.tabPageAbout);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(264, 403);
            this.tabControl1.TabIndex = 4;
            // 
            // tabPageConnection
            // 
            this.tabPageConnection.Controls.Add(this.groupBoxApplication);
            this.tabPageConnection.Controls.Add(this.groupBoxSerialPort);
            this.tabPageConnection.Controls.Add(this.groupBoxLog);
            this.tabPageConnection.Location = new System.Drawing.Point(4, 22);
            this.tabPageConnection.Name = "tabPageConnection";
            this.tabPageConnection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageConnection.Size = new System.Drawing.Size(256, 377);
            this.tabPageConnection.TabIndex = 0;
            this.tabPageConnection.Text = "连接";
            this.tabPageConnection.UseVisualStyleBackColor = true;
            // 
            // groupBoxApplication
            // 
            this.groupBoxApplication.Controls.Add(this.chkVerifyAfterWrite);
            this.groupBoxApplication.Controls.Add(this.btnVariables);
            this.groupBoxApplication.Controls.Add(this.tbCycleTime);
            this.groupBoxApplication.Controls.Add(this.lblCycleTime);
            this.groupBoxApplication.Location = new System.Drawing.Point(6, 144);
            this.groupBoxApplication.Name = "groupBoxApplication";
            this.groupBoxApplication.Size = new System.Drawing.Size(246, 101);
            this.groupBoxApplication.TabIndex = 14;
            this.groupBoxApplication.TabStop = false;
            this.groupBoxApplication.Text = "应用与校验";
            // 
            // chkVerifyAfterWrite
            // 
            this.chkVerifyAfterWrite.AutoSize = true;
            this.chkVerifyAfterWrite.Location = new System.Drawing.Point(35, 44);
            this.chkVerifyAfterWrite.Name = "chkVerifyAfterWrite";
            this.chkVerifyAfterWrite.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVerifyAfterWrite.Size = new System.Drawing.Size(132, 16);
            this.chkVerifyAfterWrite.TabIndex = 17;
            this.chkVerifyAfterWrite.Text = "写完数据是否校验";
            this.chkVerifyAfterWrite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkVerifyAfterWrite.UseVisualStyleBackColor = true;
            this.chkVerifyAfterWrite.CheckedChanged += new System.EventHandler(this.chkVerifyAfterWrite_CheckedChanged);
            // 
            // btnVariables
            // 
            this.btnVariables.Location = new System.Drawing.Point(31, 64);
            this.btnVariables.Name = "btnVariables";
            this.btnVariables.Size = new System.Drawing.Size(170, 26);
            this.btnVariables.TabIndex = 12;
            this.btnVariables.Text = "变量列表";
            this.btnVariables.UseVisualStyleBackColor = true;
            this.btnVariables.Click += new System.EventHandler(this.btnVariables_Click);
            // 
            // tbCycleTime
            // 
            this.tbCycleTime.Location = new System.Drawing.Point(130, 18);
            this.tbCycleTime.Name = "tbCycleTime";
            this.tbCycleTime.Size = new System.Drawing.Size(71, 21);
            this.tbCycleTime.TabIndex = 8;
            this.tbCycleTime.Text = "500";
            this.tbCycleTime.TextChanged += new System.EventHandler(this.tbCycleTime_TextChanged);
            // 
            // lblCycleTime
            // 
            this.lblCycleTime.AutoSize = true;
            this.lblCycleTime.Location = new System.Drawing.Point(33, 23);
            this.lblCycleTime.Name = "lblCycleTime";
            this.lblCycleTime.Size = new System.Drawing.Size(89, 12);
            this.lblCycleTime.TabIndex = 9;
            this.lblCycleTime.Text = "刷新周期(ms)";
            // 
            // groupBoxSerialPort
            // 
            this.groupBoxSerialPort.Controls.Add(this.cbBaudrate);
            this.groupBoxSerialPort.Controls.Add(this.lblPort);
            this.groupBoxSerialPort.Controls.Add(this.cbPortName);
            this.groupBoxSerialPort.Controls.Add(this.lblBaudrate);
            this.groupBoxSerialPort.Controls.Add(this.cbParity);
            this.groupBoxSerialPort.Controls.Add(this.cbStopBits);
            this.groupBoxSerialPort.Controls.Add(this.lblDataBits);
            this.groupBoxSerialPort.Controls.Add(this.cbDataBits);
            this.groupBoxSerialPort.Controls.Add(this.lblStopBits);
            this.groupBoxSerialPort.Controls.Add(this.lblParity);
            this.groupBoxSerialPort.Location = new System.Drawing.Point(6, 2);
            this.groupBoxSerialPort.Name = "groupBoxSerialPort";
            this.groupBoxSerialPort.Size = new System.Drawing.Size(246, 138);
            this.groupBoxSerialPort.TabIndex = 13;
            this.groupBoxSerialPort.TabStop = false;
            this.groupBoxSerialPort.Text = "串行端口参数";
            // 
            // cbBaudrate
            // 
            this.cbBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudrate.FormattingEnabled = true;
            this.cbBaudrate.Items.AddRange(new object[] {
            "2400",
            "4800",
            "9600",
            "19200",
            "38400"});
            this.cbBaudrate.Location = new System.Drawing.Point(92, 39);
            this.cbBaudrate.Name = "cbBaudrate";
            this.cbBaudrate.Size = new System.Drawing.Size(111, 20);
            this.cbBaudrate.TabIndex = 30;
            this.cbBaudrate.SelectedIndexChanged += new System.EventHandler(this.cbBaudrate_SelectedIndexChanged);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(54, 19);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 12);
            this.lblPort.TabIndex = 21;
            this.lblPort.Text = "端口";
            // 
            // cbPortName
            // 
            this.cbPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPortName.FormattingEnabled = true;
            this.cbPortName.Location = new System.Drawing.Point(92, 16);
            this.cbPortName.Name = "cbPortName";
            this.cbPortName.Size = new System.Drawing.Size(111, 20);
            this.cbPortName.TabIndex = 22;
            this.cbPortName.SelectedIndexChanged += new System.EventHandler(this.cbPortName_SelectedIndexChanged);
            // 
            // lblBaudrate
            // 
            this.lblBaudrate.AutoSize = true;
            this.lblBaudrate.Location = new System.Drawing.Point(42, 43);
            this.lblBaudrate.Name = "lblBaudrate";
            this.lblBaudrate.Size = new System.Drawing.Size(41, 12);
            this.lblBaudrate.TabIndex = 23;
            this.lblBaudrate.Text = "比特率";
            // 
            // cbParity
            // 
            this.cbParity.AutoCompleteCustomSource.AddRange(new string[] {
            "5",
            "6",
            "7",
            "8"});
            this.cbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParity.FormattingEnabled = true;
            this.cbParity.Items.AddRange(new object[] {
            "无",
            "奇校验",
            "偶校验",
            "1总为1",
            "1总为0"});
            this.cbParity.Location = new System.Drawing.Point(92, 108);
            this.cbParity.Name = "cbParity";
            this.cbParity.Size = new System.Drawing.Size(111, 20);
            this.cbParity.TabIndex = 29;
            this.cbParity.SelectedIndexChanged += new System.EventHandler(this.cbParity_SelectedIndexChanged);
            // 
            // cbStopBits
            // 
            this.cbStopBits.AutoCompleteCustomSource.AddRange(new string[] {
            "5",
            "6",
            "7",
            "8"});
            this.cbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStopBits.FormattingEnabled = true;
            this.cbStopBits.Items.AddRange(new object[] {
            "无",
            "1",
            "1.5",
            "2"});
            this.cbStopBits.Location = new System.Drawing.Point(92, 85);
            this.cbStopBits.Name = "cbStopBits";
            this.cbStopBits.Size = new System.Drawing.Size(111, 20);
            this.cbStopBits.TabIndex = 28;
            this.cbStopBits.SelectedIndexChanged += new System.EventHandler(this.cbStopBits_SelectedIndexChanged);
            // 
            // lblDataBits
            // 
            this.lblDataBits.AutoSize = true;
            this.lblDataBits.Location = new System.Drawing.Point(42, 67);
            this.lblDataBits.Name = "lblDataBits";
            this.lblDataBits.Size = new System.Drawing.Size(41, 12);
            this.lblDataBits.TabIndex = 24;
            this.lblDataBits.Text = "数据位";
            // 
            // cbDataBits
            // 
            this.cbDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDataBits.FormattingEnabled = true;
            this.cbDataBits.Items.AddRange(new object[] {
            "5",
            "6",
            "7",
            "8"});
            this.cbDataBits.Location = new System.Drawing.Point(92, 62);
            this.cbDataBits.Name = "cbDataBits";
            this.cbDataBits.Size = new System.Drawing.Size(111, 20);
            this.cbDataBits.TabIndex = 27;
            this.cbDataBits.SelectedIndexChanged += new System.EventHandler(this.cbDataBits_SelectedIndexChanged);
            // 
            // lblStopBits
            // 
            this.lblStopBits.AutoSize = true;
            this.lblStopBits.Location = new System.Drawing.Point(42, 91);
            this.lblStopBits.Name = "lblStopBits";
            this.lblStopBits.Size = new System.Drawing.Size(41, 12);
            this.lblStopBits.TabIndex = 25;
            this.lblStopBits.Text = "停止位";
            // 
            // lblParity
            // 
            this.lblParity.AutoSize = true;
            this.lblParity.Location = new System.Drawing.Point(42, 115);
            this.lblParity.Name = "lblParity";
            this.lblParity.Size = new System.Drawing.Size(41, 12);
            this.lblParity.TabIndex = 26;
            this.lblParity.Text = "检验位";
            // 
            // groupBoxLog
            // 
            this.groupBoxLog.Controls.Add(this.chkShowRawContents);
            this.groupBoxLog.Controls.Add(this.chkEnableLog);
            this.groupBoxLog.Controls.Add(this.tbLogLines);
            this.groupBoxLog.Controls.Add(this.lblLogLines);
            this.groupBoxLog.Controls.Add(this.tbLogFilePath);
            this.groupBoxLog.Controls.Add(this.lblLogFilePath);
            this.groupBoxLog.Controls.Add(this.chkSaveToLogFile);
            this.groupBoxLog.Location = new System.Drawing.Point(6, 248);
            this.groupBoxLog.Name = "groupBoxLog";
            this.groupBoxLog.Size = new System.Drawing.Size(246, 107);
            this.groupBoxLog.TabIndex = 12;
            this.groupBoxLog.TabStop = false;
            this.groupBoxLog.Text = "应用与调试信息";
            // 
            // chkShowRawContents
            // 
            this.chkShowRawContents.AutoSize = true;
            this.chkShowRawContents.Location = new System.Drawing.Point(112, 17);
            this.chkShowRawContents.Name = "chkShowRawContents";
            this.chkShowRawContents.Size = new System.Drawing.Size(96, 16);
            this.chkShowRawContents.TabIndex = 18;
            this.chkShowRawContents.Text = "显示发送记录";
            this.chkShowRawContents.UseVisualStyleBackColor = true;
            this.chkShowRawContents.CheckedChanged += new System.EventHandler(this.chkShowRawContents_CheckedChanged);
            // 
            // chkEnableLog
            // 
            this.chkEnableLog.AutoSize = true;
            this.chkEnableLog.Location = new System.Drawing.Point(33, 17);
            this.chkEnableLog.Name = "chkEnableLog";
            this.chkEnableLog.Size = new System.Drawing.Size(72, 16);
            this.chkEnableLog.TabIndex = 16;
            this.chkEnableLog.Text = "日志页面";
            this.chkEnableLog.UseVisualStyleBackColor = true;
            this.chkEnableLog.CheckedChanged += new System.EventHandler(this.chkEnableLog_CheckedChanged);
            // 
            // tbLogLines
            // 
            this.tbLogLines.Location = new System.Drawing.Point(97, 81);
            this.tbLogLines.Name = "tbLogLines";
            this.tbLogLines.Size = new System.Drawing.Size(48, 21);
            this.tbLogLines.TabIndex = 15;
            this.tbLogLines.Text = "30";
            this.tbLogLines.TextChanged += new System.EventHandler(this.tbLogLines_TextChanged);
            // 
            // lblLogLines
            // 
            this.lblLogLines.AutoSize = true;
            this.lblLogLines.Location = new System.Drawing.Point(13, 85);
            this.lblLogLines.Name = "lblLogLines";
            this.lblLogLines.Size = new System.Drawing.Size(77, 12);
            this.lblLogLines.TabIndex = 14;
            this.lblLogLines.Text = "显示日志行数:";
            // 
            // tbLogFilePath
            // 
            this.tbLogFilePath.Location = new System.Drawing.Point(97, 57);
            this.tbLogFilePath.Name = "tbLogFilePath";
            this.tbLogFilePath.Size = new System.Drawing.Size(111, 21);
            this.tbLogFilePath.TabIndex = 13;
            this.tbLogFilePath.Text = "LogFiles";
            this.tbLogFilePath.TextChanged += new System.EventHandler(this.tbLogFilePath_TextChanged);
            // 
            // lblLogFilePath
            // 
            this.lblLogFilePath.AutoSize = true;
            this.lblLogFilePath.Location = new System.Drawing.Point(37, 60);
            this.lblLogFilePath.Name = "lblLogFilePath";
            this.lblLogFilePath.Size = new System.Drawing.Size(53, 12);
            this.lblLogFilePath.TabIndex = 5;
            this.lblLogFilePath.Text = "日志目录:";
            // 
            // chkSaveToLogFile
            // 
            this.chkSaveToLogFile.AutoSize = true;
            this.chkSaveToLogFile.Location = new System.Drawing.Point(34, 37);
            this.chkSaveToLogFile.Name = "chkSaveToLogFile";
            this.chkSaveToLogFile.Size = new System.Drawing.Size(84, 16);
            this.chkSaveToLogFile.TabIndex = 2;
            this.chkSaveToLogFile.Text = "记录日志文件";
            this.chkSaveToLogFile.UseVisualStyleBackColor = true;
            this.chkSaveToLogFile.CheckedChanged += new System.EventHandler(this.chkSaveToLogFile_CheckedChanged);
            // 
            // tabPageTesting
            // 
            this.tabPageTesting.Controls.Add(this.cbSlaveId);
            this.tabPageTesting.Controls.Add(this.lblSlaveId);
            this.tabPageTesting.Controls.Add(this.panelGrid);
            this.tabPageTesting.Controls.Add(this.chkShowHex);
            this.tabPageTesting.Controls.Add(this.lblAddr);
            this.tabPageTesting.Controls.Add(this.label11);
            this.tabPageTesting.Controls.Add(this.lblSelectedVariable);
            this.tabPageTesting.Controls.Add(this.lblSelectedVariableName);
            this.tabPageTesting.Controls.Add(this.btnWrite);
            this.tabPageTesting.Controls.Add(this.tbWriteValue);
            this.tabPageTesting.Controls.Add(this.chkShowTransContents);
            this.tabPageTesting.Controls.Add(this.picPortState);
            this.tabPageTesting.Controls.Add(this.btnOpen);
            this.tabPageTesting.Location = new System.Drawing.Point(4, 22);
            this.tabPageTesting.Name = "tabPageTesting";
            this.tabPageTesting.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTesting.Size = new System.Drawing.Size(256, 377);
            this.tabPageTesting.TabIndex = 1;
            this.tabPageTesting.Text = "测试功能";
            this.tabPageTesting.UseVisualStyleBackColor = true;
            this.tabPageTesting.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPageTesting_Paint);
            // 
            // cbSlaveId
            // 
            this.cbSlaveId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSlaveId.FormattingEnabled = true;
            this.cbSlaveId.Location = new System.Drawing.Point(70, 38);
            this.cbSlaveId.Name = "cbSlaveId";
            this.cbSlaveId.Size = new System.Drawing.Size(39, 20);
            this.cbSlaveId.TabIndex = 45;
            this.cbSlaveId.SelectedIndexChanged += new System.EventHandler(this.cbSlaveId_SelectedIndexChanged);
            // 
            // lblSlaveId
            // 
            this.lblSlaveId.AutoSize = true;
            this.lblSlaveId.Location = new System.Drawing.Point(11, 42);
            this.lblSlaveId.Name = "lblSlaveId";
            this.lblSlaveId.Size = new System.Drawing.Size(53, 12);
            this.lblSlaveId.TabIndex = 44;
            this.lblSlaveId.Text = "从站 ID:";
            this.toolTip1.SetToolTip(this.lblSlaveId, "选择要测试的从站ID");
            // 
            // panelGrid
            // 
            this.panelGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelGrid.Controls.Add(this.variableGrid);
            this.panelGrid.Location = new System.Drawing.Point(4, 64);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(248, 232);
            this.panelGrid.TabIndex = 43;
            // 
            // variableGrid
            // 
            this.variableGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.variableGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.variableGrid.EnableSort = true;
            this.variableGrid.Location = new System.Drawing.Point(0, 0);
            this.variableGrid.Name = "variableGrid";
            this.variableGrid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.variableGrid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.variableGrid.Size = new System.Drawing.Size(246, 230);
            this.variableGrid.TabIndex = 39;
            this.variableGrid.TabStop = true;
            this.variableGrid.ToolTipText = "";
            // 
            // chkShowHex
            // 
            this.chkShowHex.AutoSize = true;
            this.chkShowHex.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkShowHex.Location = new System.Drawing.Point(148, 33);
            this.chkShowHex.Name = "chkShowHex";
            this.chkShowHex.Size = new System.Drawing.Size(84, 16);
            this.chkShowHex.TabIndex = 42;
            this.chkShowHex.Text = "浏览窗万维";
            this.chkShowHex.UseVisualStyleBackColor = true;
            this.chkShowHex.CheckedChanged += new System.EventHandler(this.chkShowHex_CheckedChanged);
            // 
            // lblAddr
            // 
            this.lblAddr.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAddr.Location = new System.Drawing.Point(175, 308);
            this.lblAddr.Name = "lblAddr";
            this.lblAddr.Size = new System.Drawing.Size(66, 20);
            this.lblAddr.TabIndex = 41;
            this.lblAddr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(140, 312);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(29, 12);
            this.label11.TabIndex = 40;
            this.label11.Text = "地址";
            // 
            // lblSelectedVariable
            // 
            this.lblSelectedVariable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSelectedVariable.Location = new System.Drawing.Point(62, 308);
            this.lblSelectedVariable.Name = "lblSelectedVariable";
            this.lblSelectedVariable.Size = new System.Drawing.Size(66, 20);
            this.lblSelectedVariable.TabIndex = 31;
            this.lblSelectedVariable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSelectedVariableName
            // 
            this.lblSelectedVariableName.AutoSize = true;
            this.lblSelectedVariableName.Location = new System.Drawing.Point(6, 312);
            this.lblSelectedVariableName.Name = "lblSelectedVariableName";
            this.lblSelectedVariableName.Size = new System.Drawing.Size(53, 12);
            this.lblSelectedVariableName.TabIndex = 30;
            this.lblSelectedVariableName.Text = "变量名称";
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(202, 334);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(49, 23);
            this.btnWrite.TabIndex = 29;
            this.btnWrite.Text = "写入";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // tbWriteValue
            // 
            this.tbWriteValue.Location = new System.Drawing.Point(8, 334);
            this.tbWriteValue.Name = "tbWriteValue";
            this.tbWriteValue.Size = new System.Drawing.Size(188, 21);
            this.tbWriteValue.TabIndex = 28;
            // 
            // chkShowTransContents
            // 
            this.chkShowTransContents.AutoSize = true;
            this.chkShowTransContents.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkShowTransContents.Location = new System.Drawing.Point(148, 12);
            this.chkShowTransContents.Name = "chkShowTransContents";
            this.chkShowTransContents.Size = new System.Drawing.Size(96, 16);
            this.chkShowTransContents.TabIndex = 27;
            this.chkShowTransContents.Text = "显示发送内容";
            this.chkShowTransContents.UseVisualStyleBackColor = true;
            this.chkShowTransContents.CheckedChanged += new System.EventHandler(this.chkShowTransContents_CheckedChanged);
            // 
            // picPortState
            // 
            this.picPortState.Location = new System.Drawing.Point(90, 12);
            this.picPortState.Name = "picPortState";
            this.picPortState.Size = new System.Drawing.Size(20, 20);
            this.picPortState.TabIndex = 12;
            this.picPortState.TabStop = false;
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(6, 10);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(78, 23);
            this.btnOpen.TabIndex = 3;
            this.btnOpen.Text = "打开(&O)";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.btnViewLogFile);
            this.tabPageLog.Controls.Add(this.btnClearLog);
            this.tabPageLog.Controls.Add(this.lstLog);
            this.tabPageLog.Location = new System.Drawing.Point(4, 22);
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.Size = new System.Drawing.Size(256, 377);
            this.tabPageLog.TabIndex = 2;
            this.tabPageLog.Text = "通信日志";
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // btnViewLogFile
            // 
            this.btnViewLogFile.Location = new System.Drawing.Point(6, 340);
            this.btnViewLogFile.Name = "btnViewLogFile";
            this.btnViewLogFile.Size = new System.Drawing.Size(92, 23);
            this.btnViewLogFile.TabIndex = 3;
            this.btnViewLogFile.Text = "查看日志文件(&M)";
            this.btnViewLogFile.UseVisualStyleBackColor = true;
            this.btnViewLogFile.Click += new System.EventHandler(this.btnViewLogFile_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Location = new System.Drawing.Point(173, 340);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(75, 23);
            this.btnClearLog.TabIndex = 2;
            this.btnClearLog.Text = "清空/百宝箱";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // lstLog
            // 
            this.lstLog.FormattingEnabled = true;
            this.lstLog.HorizontalScrollbar = true;
            this.lstLog.ItemHeight = 12;
            this.lstLog.Location = new System.Drawing.Point(3, 2);
            this.lstLog.Name = "lstLog";
            this.lstLog.Size = new System.Drawing.Size(255, 328);
            this.lstLog.TabIndex = 1;
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.btnActivate);
            this.tabPageAbout.Controls.Add(this.picLogo);
            this.tabPageAbout.Controls.Add(this.lblTitle);
            this.tabPageAbout.Controls.Add(this.lnkWebsite);
            this.tabPageAbout.Controls.Add(this.lblSupport);
            this.tabPageAbout.Controls.Add(this.lblVersion);
            this.tabPageAbout.Controls.Add(this.lblProduct);
            this.tabPageAbout.Location = new System.Drawing.Point(4, 22);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAbout.Size = new System.Drawing.Size(256, 377);
            this.tabPageAbout.TabIndex = 3;
            this.tabPageAbout.Text = "概要";
            this.tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(161, 288);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(75, 23);
            this.btnActivate.TabIndex = 14;
            this.btnActivate.Text = "注册变火";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // picLogo
            // 
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.picLogo.Location = new System.Drawing.Point(13, 96);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(63, 44);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picLogo.TabIndex = 10;
            this.picLogo.TabStop = false;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Wingdings", 18F);
            this.lblTitle.Location = new System.Drawing.Point(16, 21);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(226, 24);
            this.lblTitle.TabIndex = 8;
            this.lblTitle.Text = "访问湖南字宫网站";
            // 
            // lnkWebsite
            // 
            this.lnkWebsite.AutoSize = true;
            this.lnkWebsite.Location = new System.Drawing.Point(71, 220);
            this.lnkWebsite.Name = "lnkWebsite";
            this.lnkWebsite.Size = new System.Drawing.Size(125, 12);
            this.lnkWebsite.TabIndex = 7;
            this.lnkWebsite.TabStop = true;
            this.lnkWebsite.Text = "谁开放的能使无线大服";
            // 
            // lblSupport
            // 
            this.lblSupport.AutoSize = true;
            this.lblSupport.Location = new System.Drawing.Point(63, 198);
            this.lblSupport.Name = "lblSupport";
            this.lblSupport.Size = new System.Drawing.Size(149, 12);
            this.lblSupport.TabIndex = 6;
            this.lblSupport.Text = "本软件免费提供技术支持";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(105, 127);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(107, 12);
            this.lblVersion.TabIndex = 5;
            this.lblVersion.Text = "1.2.1.2 GPL Licence";
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Font = new System.Drawing.Font("Wingdings", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblProduct.Location = new System.Drawing.Point(82, 96);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(154, 24);
            this.lblProduct.TabIndex = 4;
            this.lblProduct.Text = "评估规范版本：";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblMsg});
            this.statusStrip1.Location = new System.Drawing.Point(0, 381);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(264, 22);
            this.statusStrip1.TabIndex = 16;
            this.statusStrip1.Text = "消息窗口";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // lblMsg
            // 
            this.lblMsg.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.lblMsg.ForeColor = System.Drawing.Color.Red;
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(32, 17);
            this.lblMsg.Text = "消息";
            // 
            // vmModbusRtuMaster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControl1);
            this.Name = "vmModbusRtuMaster";
            this.Size = new System.Drawing.Size(264, 403);
            this.Load += new System.EventHandler(this.vmModbusRtuMaster_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnCollapsePaint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnCollapseMouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnCollapseMouseMove);
            this.Resize += new System.EventHandler(this.UpdateCollapseRect);
            this.tabControl1.ResumeLayout(false);
            this.tabPageConnection.ResumeLayout(false);
            this.groupBoxApplication.ResumeLayout(false);
            this.groupBoxApplication.PerformLayout();
            this.groupBoxSerialPort.ResumeLayout(false);
            this.groupBoxSerialPort.PerformLayout();
            this.groupBoxLog.ResumeLayout(false);
            this.groupBoxLog.PerformLayout();
            this.tabPageTesting.ResumeLayout(false);
            this.tabPageTesting.PerformLayout();
            this.panelGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picPortState)).EndInit();
            this.tabPageLog.ResumeLayout(false);
            this.tabPageAbout.ResumeLayout(false);
            this.tabPageAbout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
