/*
 * Sets up and drives the main debugger window: its fields hold device lists, 128- and 1024-byte
 * buffers, register pre-read and pre-write structures, and the motor's runtime state values. The
 * constructor clears the buffers, builds the status bar, creates the timers without starting them
 * and then enumerates devices. Window_Loaded later builds the tree and tabs, loads the
 * configuration and creates the background worker. When the process has command-line arguments, it
 * calls ExecuteAuto, which finds the device and erases, writes or verifies by raising button click
 * events, then reads the flags those clicks leave behind. Selecting a tree node picks a tab either
 * by the node's display name or by its ArticleId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading; 
using System.Windows;
using System.Windows.Controls; 
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml; 
using Microsoft.Win32;
 
using IxbeZo; 

namespace IxbeZo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 变量初始化
        private XmlDocument document = null;
        private List<string> arrDeviceSN = new List<string>();
        private List<string> arrPulloutDeviceSN = new List<string>();
        public List<CDevListItemData> m_DevList = new List<CDevListItemData>();
        private List<DllDebuggerAPI.S_DevMapInfo> arrPortMapInfo
            = new List<DllDebuggerAPI.S_DevMapInfo>();
        List<ParamStructureDef.S_OnOffTestRecordCfg> m_OnOffTestTotalList
            = new List<ParamStructureDef.S_OnOffTestRecordCfg>();
        List<double> m_TimeList = new List<double>();
        List<int> m_CountList = new List<int>();
        List<float> m_fTableCurveXList = new List<float>();
        List<float> m_fTableCurveYList = new List<float>();

        /// <summary>
        /// The 128-entry arrays are cleared in the constructor. The three 1024-entry arrays below
        /// equal 8 entries for each byte of a 128-byte array.
        /// </summary>
        public byte[] m_byEfuseArr = new byte[128];
        public byte[] m_byREfuseArr = new byte[128];
        public byte[] m_byWEfuseBitArr = new byte[1024];
        public byte[] m_byREfuseBitArr = new byte[1024];
        public byte[] m_byAdminREfuseBitArr = new byte[1024];

        /// <summary>
        /// The constructor gives each of these three structures address and value arrays of
        /// MAX_REG_NUM entries. Only sPreReg and sPreRReg get a register count of 32 there.
        /// </summary>
        DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();//预写入数据
        DllDebuggerAPI.S_PreReg sPreRReg = new DllDebuggerAPI.S_PreReg();//预读出数据

        DllDebuggerAPI.S_PreReg sPreCcfgReg = new DllDebuggerAPI.S_PreReg();//预写入数据

        private double m_ChartStep = 0;

        private string m_srcFilePath = String.Empty;
        private bool   m_isDgv1ValueChangedEn = true;
        private bool   m_isInitialized = false;

        ParamStructureDef.S_OnOffTestRecordCfg m_OnOffTestRecordS 
            = new ParamStructureDef.S_OnOffTestRecordCfg();

        private bool m_isWindowClosing = false;

        private byte m_byPreFaultCode = 0;        
        PointCollection m_hallLaCurveDataSource = new PointCollection();
        private bool m_isAuthorize = false;

        /// <summary>
        /// Stays -1 until a sensor mode is set. Window_Loaded passes it to CircuitTypeParamDisplay,
        /// and the tree-selection handler compares it with two modes to choose how tabs are mapped.
        /// </summary>
        public short m_i16SensorMode = -1;
        private byte m_byCircuitType = 0;
        private bool m_bReload = false;
        public bool m_blIsSave2HallUC = false;

        Dictionary<string, int> m_nPreviousValueDict = new Dictionary<string, int>();
        #endregion

        #region Construction Functions
        public string m_strAppVersion = "1.0.0.83";
        private string m_strSwName    = "ET8132";
        private bool   m_bExeAuto     = false;

        private string TITLE_STRING = "ET8132Debugger V1.0.4";
        public TextBlock txtOldItem = new TextBlock();
        public TextBlock txtNewItem = new TextBlock();
        #endregion

        #region 运行状态
        private byte m_byPreCtrlMode = (byte)ControlMode.ControlMode_Speed;
        private int i32PollOk = 0;
        private byte m_byMotorStatus = 0;
        private byte m_byFaultStatus = 0;
        public ushort m_wRunningSpeed = 0;
        private byte m_byStartTimeDelay = 0;
        private ushort m_wTheta = 0;
        private ushort m_wOmega = 0;
        private ushort m_wUDCVal = 0;
        private ushort m_wWOUTVal = 0;
        private ushort m_wUQVal = 0;
        private ushort m_wUDVal = 0;
        private ushort m_wIA_MaxVal = 0;
        private ushort m_wIB_MaxVal = 0;
        private ushort m_wIC_MaxVal = 0;
        private ushort m_wIA_ARefVal = 0;
        private ushort m_wIB_ARefVal = 0;
        private ushort m_wIC_ARefVal = 0;
        private ushort m_wEmfVal = 0;
        private ushort m_wPwmReal = 0;
        private ushort m_wIQFDBVal = 0;
        private ushort m_wTimArrVal = 0;
        private ushort m_wTrip = 0;
        private ushort m_wPower = 0;
        private ushort m_wHallOmega = 0;
        private ushort m_wRsv = 0;
        private ushort m_wIPDPositionVal = 0;
        private ushort m_wSpdCtrl = 0;
        private byte m_byDebugFlag = 0;
        private bool m_bFinishedTest = false;
        private bool m_bCanceled = false;
        /// <summary>
        /// ExecuteAuto clears this to 0 before raising an erase, write or verify click, and
        /// afterwards counts only the value 1 as success.
        /// </summary>
        private ushort m_wDownloadFlag = 0;
        private uint m_dwPassCnt = 0;
        private uint m_dwFailCnt = 0;
        private uint m_dwTotalCnt = 0;
        /// <summary>
        /// Created once per window and held in a field, so the delegate wrapping
        /// _DeviceStatusCallback lasts as long as the window does.
        /// </summary>
        private DllDebuggerAPI.PFN_GPL32DownloaderCallback pfnStatusCallback
            = new DllDebuggerAPI.PFN_GPL32DownloaderCallback(DllDebuggerAPI._DeviceStatusCallback);
        private int i32Flag = 0;
        private bool m_bFindDev = false;
        private ushort wTestIndex = 0;
        private ushort m_wFailRealCnt = 0;
        private byte m_byOldFaultVal = 0;
        private byte m_byFaultCnt = 0;
        /// <summary>
        /// ExecuteAuto presets this to COMM_FAIL before each discovery round and treats 0 as a
        /// found device.
        /// </summary>
        private byte m_byCommunicationStatus = 0;
        private byte m_bySlaveId = 0;
        private ushort m_wMotorFlag = 0;
        private byte m_byTabIndex = 0;
        private byte m_byPowerSel = 0;
        private byte m_byPreRpdAlignSel = 0;
        private bool m_bStartFlag = true;
        private bool m_bStopFlag = false;
        private bool m_blIsChangeVdc = false;
        #endregion

        /// <summary>
        /// The order matters: controls must exist (InitializeComponent) before InitUserControl
        /// touches statusBar1 and the buttons. The timers and structures are ready before
        /// EnumDevice runs last.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Subscribes to SourceInitialized here, before the window handle exists, so
            // win_SourceInitialized runs once WPF creates the native window.
            InitControlEvent();
            for (int i = 0; i < m_byEfuseArr.Length; i++)
            {
                m_byEfuseArr[i] = 0;
            }
            for (int i = 0; i < m_byREfuseArr.Length; i++)
            {
                m_byREfuseArr[i] = 0;
            }
            // The literal 1024 matches the length of all three bit arrays, so each entry of each
            // array is set to zero.
            for (int i = 0; i < 1024; i++)
            {
                m_byWEfuseBitArr[i] = 0x00;
                m_byREfuseBitArr[i] = 0x00;
                m_byAdminREfuseBitArr[i] = 0x00;
            }
            m_fMotorSpeedBase = 0x00;//CF
            m_fMotorVoltageBase = 0x00;//CC
            m_fMotorCurrentBase = 0x00;//1B
            m_byIsLoadDefault = 0x00;
            // Icon paths are built under UIConfigFile\Images\Icon in the application's base
            // directory.
            TAG_ICON = AppDomain.CurrentDomain.BaseDirectory +
                "\\UIConfigFile\\Images\\Icon\\sample.ico";
            FOLDER_ICON = AppDomain.CurrentDomain.BaseDirectory +
                "\\UIConfigFile\\Images\\Icon\\ft.ico";
            EDITABLE_ICON = AppDomain.CurrentDomain.BaseDirectory +
                        "\\UIConfigFile\\Images\\Icon\\favicon.ico";
            InitUserControl();
            // IsChecked is a nullable bool, so comparing with true turns the indeterminate state
            // (null) into false.
            bool isEn = checkBox_EnNewOnOffTest.IsChecked == true;
             InitOnOffConfig(isEn);
             m_dwOkFailFlag = 0x00;
             m_wHubIndex = 0x00;
             m_wPortIndex = 0x00;
             m_byMotorStatus = (byte)CDevListItemData.MOTOR_STATE.MS_IDLE;
             m_byFaultStatus = (byte)DllDebuggerAPI.FAULT_CODE.FAULT_NO_ERROR;
             m_wRunningSpeed = 0x00;
             m_byFlagEllipseStopCnt = 5;//闪烁5次后停止

             // Both register structures get a count of 32, while their arrays are sized by
             // MAX_REG_NUM.
             sPreReg.byRegisterNum = 32;
             sPreReg.adwRegAdd = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
             sPreReg.adwRegVal = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
             sPreRReg.byRegisterNum = 32;
             sPreRReg.adwRegAdd = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
             sPreRReg.adwRegVal = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
             sPreCcfgReg.adwRegAdd = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
            sPreCcfgReg.adwRegVal = new UInt32[DllDebuggerAPI.MAX_REG_NUM];

            this.commonConfigSetting = new FileScriptParser();
            this.m_clsDlgItemSet45 = new C_DlgItemSetting45();

            i32Flag = 1;

            // Three timers get intervals here: 200 ms, 50 ms for downloads and 3 s. The Off, OnOff
            // and read timers get no interval in this constructor. No timer is started; as
            // DispatcherTimers, their Tick handlers run on the UI thread.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(200);
            timer.Tick += timer_Tick;
             
            Downloadtimer = new DispatcherTimer();
            Downloadtimer.Interval = TimeSpan.FromMilliseconds(50);
            Downloadtimer.Tick += Downloadtimer_Tick;

            OnTimer = new DispatcherTimer();
            OnTimer.Interval = TimeSpan.FromSeconds(3);
            OnTimer.Tick += timer_OnTick;

            OutputDebugString("begin on test..\r\n");

            // The thread is only created here; it is not started in this constructor.
            timeThread = new Thread(new ThreadStart(DispatcherThread));

            OffTimer = new DispatcherTimer();
            OffTimer.Tick += timer_OffTick;

            OnOffTimer = new DispatcherTimer();
            OnOffTimer.Tick += OnOffTimer_Tick;

            readTimer = new DispatcherTimer();
            readTimer.Tick += readTimer_Tick;

            EnumDevice();
        }

        /// <summary>
        /// Runs after the constructor, once the window is loaded. The tree and tab content come
        /// first, then the saved or default configuration, then the download page and the Hall
        /// curve table.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ShowTreeView();
            ShowContent();
            InitUIConfig();
            InitDownloadPage();
            HandleLACurveShow();//NEW 初始化霍尔修正曲线表格

            // The worker is created here, and WorkerReportsProgress must be true, because
            // BackgroundWorker.ReportProgress throws otherwise. Cancellation is enabled so
            // CancelAsync can be used.
            bw = new BackgroundWorker();

            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CompleteWork);

            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;

            // Set only after the tree, tabs, configuration and worker are ready.
            m_isInitialized = true;
            CircuitTypeParamDisplay(m_i16SensorMode, m_byCircuitType);

            // More than one argument means command-line mode, the same limit ExecuteAuto uses for
            // its early return of 1.
            if ((App.Current as App).eArgsLen > 1)
            {
                int ret = ExecuteAuto();
                 
                if (ret != 0)
                {
                    LOG.WriteExecuteResult("Operation failed.", true);
                }
                // The code is offset by 16711680 (0xFF0000) and printed as six hex digits. For
                // example, a failed write (ret 12) gives 16711692, printed as "Return value:
                // 0xFF000C.".
                string strExcuteResult = string.Format("Return value: 0x{0}.", (16711680 + ret).ToString("X6"));
                System.Console.WriteLine(strExcuteResult);
                LOG.WriteExecuteResult(strExcuteResult, true);

                // Exits only if -exit, -quiet or -q was given. The download timer is stopped
                // first, and the process exit code equals the printed value.
                if (m_bExitFlag)
                {
                    this.Downloadtimer.Stop();
                    this.Exit(16711680 + ret);
                }
            }
            //展现版本信息           
            label_Title.Content = "ET8132 EVM GUI";
            // The title text comes from TITLE_STRING and is set on every load, after any
            // command-line run that does not exit.
            Title = TITLE_STRING;
        }
        /// <summary>
        /// Selects the disable radio button, locks both radio buttons and the threshold box, and
        /// writes 0 to byLossPhaseEn.
        /// </summary>
        public void SetLossPhaseEn()
        {
            radioBtn_LossPhaseDis.IsChecked = true;
            radioBtn_LossPhaseDis.IsEnabled = false;
            radioBtn_LossPhaseEn.IsEnabled = false;

            m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn = 0x00;
            textBox_LPNorhCur.Text = "0.25";
            textBox_LPNorhCur.IsEnabled = false;
            // The threshold is parsed back from the text box, so the stored value and the shown
            // text both hold 0.25.
            m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent = Single.Parse(textBox_LPNorhCur.Text);
        }

        public void InitControlEvent()
        {
            SourceInitialized += win_SourceInitialized;
        }

        /// <summary>
        /// Starts with the debug, stop and ID buttons disabled and all counters at zero.
        /// </summary>
        public void InitUserControl()
        {
            btnDebug.IsEnabled = false;
            btnStop.IsEnabled = false;
            btn_ReadID.IsEnabled = false;
            btn_WriteID.IsEnabled = false;
            m_i32TotalCnt = 0;
            m_i32SuccCnt = 0;
            m_i32FailCnt = 0;

            statusBar1.Items.Clear();

            TextBlock txtDevice = new TextBlock();
            txtDevice.Text = "Device:";
            txtDevice.Width = 50;
            statusBar1.Items.Add(txtDevice);

            TextBlock txtConnect = new TextBlock();
            txtConnect.Text = "Disconnected";
            txtConnect.Width = 80;
            statusBar1.Items.Add(txtConnect);

            TextBlock txtElapsLabel = new TextBlock();
            txtElapsLabel.Text = "Elaps Time:";
            txtElapsLabel.Width = 80;
            statusBar1.Items.Add(txtElapsLabel);

            TextBlock txtElapsTime = new TextBlock();
            txtElapsTime.Text = "00:00:00";
            txtElapsTime.Width = 80;
            statusBar1.Items.Add(txtElapsTime);

            System.Windows.Shapes.Ellipse ellipseStatus = new System.Windows.Shapes.Ellipse();
            ellipseStatus.HorizontalAlignment = HorizontalAlignment.Right;
            ellipseStatus.VerticalAlignment = VerticalAlignment.Center;
            ellipseStatus.Width = 12;
            ellipseStatus.Height = 12;
            // The status dot starts gray.
            ellipseStatus.Fill = Brushes.Gray;
            statusBar1.Items.Add(ellipseStatus);

            TextBlock txtMotorStatus = new TextBlock();
            StringBuilder sbMotorStatus = new StringBuilder();
            // GetMotorStatusByIndex fills this builder with the text for the idle state.
            sbMotorStatus.Capacity = 30;
            GetMotorStatusByIndex(sbMotorStatus, (byte)CDevListItemData.MOTOR_STATE.MS_IDLE);
            txtMotorStatus.Width = 80;
            txtMotorStatus.Text = sbMotorStatus.ToString();
            statusBar1.Items.Add(txtMotorStatus);

            TextBlock txtCopyright = new TextBlock();
            txtCopyright.Text = "All rights reserved. © 2021 Selmerel Tech.";
            statusBar1.Items.Add(txtCopyright);
        }

        /// <summary>
        /// Resets the three counter boxes to "0" and turns writing mode off. InitDownloadHShow then
        /// receives that false value, so the page always starts in non-writing layout. Always
        /// returns true.
        /// </summary>
        private bool InitDownloadPage()
        {
            textBox_TotalCnt.Text = "0";
            textBox_PassedCnt.Text = "0";
            textBox_FailedCnt.Text = "0";
            checkBox_EnableWritingMode.IsChecked = false;
            InitDownloadHShow(checkBox_EnableWritingMode.IsChecked.Value);
            return true;
        }

        /// <summary>
        /// Creates a new parameter object and AdvancedWindow, and assigns the parameter object to
        /// the advanced window. A non-empty saved CurrentConfig is then opened.
        /// </summary>
        private bool InitUIConfig()
        {
            bool bRet = true;
            int ret = 0;
            m_sMotorParamCfg = new ParamStructureDef();
            adWindow = new AdvancedWindow();
            adWindow.m_sMotorParamCfg = m_sMotorParamCfg;

            string strCurrentConfig = IxbeZo.Properties.Settings.Default.CurrentConfig;
            if (strCurrentConfig.Length > 0)
            {
                ret = OpenSpecifyConfig(strCurrentConfig);
                // If the saved file fails to open (non-zero result), the default configuration is
                // loaded and its result returned. UpdateUserConfigToUI is skipped on this path.
                if (ret != 0)
                {
                    bRet = LoadDefaultConfig();
                    return bRet;
                }
                UpdateUserConfigToUI();
            }
            else
            {
                // No saved configuration name, so the defaults are used.
                bRet = LoadDefaultConfig();
            }
            return bRet;
        }

        /// <summary>
        /// Empties the item lists of the main window's combo boxes, of m_clsDlgItemSet45 and of
        /// four AdvancedWindow combo boxes. adWindow must already exist, which InitUIConfig
        /// ensures. Always returns true.
        /// </summary>
        private bool ClearUIContent()
        {
            comboBox_FanDaBeiShu.Items.Clear();
            comboBox_SMPMode.Items.Clear();
            comboBox_Seg7En.Items.Clear();
            comboBox_RPDAlign.Items.Clear();
            comboBox_RSDMode.Items.Clear();
            comboBox_ContrlMode.Items.Clear();
            comboBox_FaultRestoreTimes.Items.Clear();
            comboBox_SpdCtrlMD.Items.Clear();
            comboBox_StartClk.Items.Clear();
            comboBox_FocDebug12.Items.Clear();
            comboBox_RsdBrakeEn.Items.Clear();
            comboBox_FgDiv.Items.Clear();
            comboBox_FgMul.Items.Clear();
            comboBox_FgMul.Items.Clear();
            comboBox_FgRdMd.Items.Clear();
            comboBox_SpeedVSet.Items.Clear();
            comboBox_FocDebug34.Items.Clear();

            m_clsDlgItemSet45.ClearUIContent();
            comboBox_IdleBrakeEn.Items.Clear();
            adWindow.comboBox_newFunc.Items.Clear();
            adWindow.comboBox_restaEn.Items.Clear();
            adWindow.comboBox_IsdFwMd.Items.Clear();
            adWindow.comboBox_lamd.Items.Clear();
            return true;
        }

        /// <summary>
        /// 命令行自动执行
        /// </summary>
        /// <returns>0:成功 其他:错误码</returns>
        public int ExecuteAuto()
        {
            // Error codes returned: 1 no arguments, 4 bad -act value, 5 no device, 2 file parse
            // failure, 11, 12 or 13 for a failed erase, write or verify.
            int ret;
            int argsLen = (App.Current as App).eArgsLen;
            IList<string> argsList = (App.Current as App).appArgsList;
            OutputDebugString(argsLen.ToString());

            // One argument or fewer is not command-line mode.
            if (argsLen <= 1)
            {
                m_isCmdOpera = false;
                return 1;
            }

            m_isCmdOpera = true;
            m_isQuietMode = false;
            m_bExeAuto = false;
            m_bExitFlag = false;
            ret = 0;
            // Without -act, the action defaults to 2, which is verify.
            byte byAction = 2;
            string strFilePath = "";

            // Each argument is checked in turn, so a later -act or -open overrides an earlier one.
            foreach (string strArg in argsList)
            {
                // The value follows the prefix directly. "-act1" yields 1, while "-act", "-actx"
                // and "-act300" all fail byte.TryParse and return 4.
                if (strArg.StartsWith("-act", StringComparison.OrdinalIgnoreCase))
                {
                    string strVal = strArg.Substring("-act".Length);
                    if (!byte.TryParse(strVal, out byAction))
                    {
                        ret = 4;
                        LOG.WriteExecuteResult("[-act] parameter is incorrect.", false);
                        return ret;
                    }
                }
                else if (strArg.StartsWith("-open", StringComparison.OrdinalIgnoreCase))
                {
                    // The path follows "-open" directly and its double quotes are removed, so
                    // -open"a b" becomes a b.
                    string strVal = strArg.Substring("-open".Length);
                    strFilePath = strVal.Replace("\"", "");
                }
                else if (strArg.Equals("-quiet", StringComparison.OrdinalIgnoreCase)
                    || strArg.Equals("-q", StringComparison.OrdinalIgnoreCase))
                {
                    // -quiet (or -q) turns on auto execution and exit-after-run together.
                    m_isQuietMode = true;
                    m_bExeAuto = true;
                    m_bExitFlag = true;
                }
                else if (strArg.Equals("-auto", StringComparison.OrdinalIgnoreCase))
                {
                    m_bExeAuto = true;
                }
                else if (strArg.Equals("-exit", StringComparison.OrdinalIgnoreCase))
                {
                    m_bExitFlag = true;
                }
            }

            if (m_bExeAuto)
            {
                // The post-decrement test runs the body with 3, 2 and 1, giving at most three
                // discovery attempts.
                byte byRetryCnt = 3;
                LogCmdErrorInfo("command operation begin.");
                m_byCommunicationStatus = (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL;
                while (byRetryCnt-- > 0)
                {
                    // RaiseEvent runs the click handlers on this thread before it returns, so the
                    // status can be checked right after.
                    btn_ReadID.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    if (m_byCommunicationStatus == 0)
                    {
                        break;
                    }
                    LogCmdErrorInfo("find device fail.");
                    // If the device is found on a later try, ret keeps this last DeviceChangeCheck
                    // result. An -act value other than 0, 1 or 2 matches no case below, so that
                    // value, or 0 after a first-try success, is returned.
                    ret = DeviceChangeCheck();
                }

                // Still COMM_FAIL after all attempts means no handler reported a device.
                if (m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)
                {
                    ret = 5;
                    System.Console.WriteLine("No device.");
                    LOG.WriteExecuteResult("No device.", false);
                    return ret;
                }
                System.Console.WriteLine("Find device.");
                LOG.WriteExecuteResult("Find device.", false);

                // Cleared so a 1 left by an earlier operation cannot count as this run's success.
                m_wDownloadFlag = 0;
                string strCrc;
                switch (byAction)
                {
                    case 0:
                        btn_Erase.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                        if (m_wDownloadFlag == 1)
                        {
                            ret = 0;
                            System.Console.WriteLine("Erase successfully.");
                            LOG.WriteExecuteResult("Erase successfully.", true);
                        }
                        else
                        {
                            ret = 11;
                            System.Console.WriteLine("Erase failed.");
                            LOG.WriteExecuteResult("Erase failed.", true);
                        }
                        break;
                    // Write action. The file must parse first (otherwise 2). m_wTgtSrcVal is
                    // cleared before the click and then printed with four uppercase hex digits,
                    // e.g. 0x1A2B prints as "0x1A2B".
                    case 1:
                        ret = DoOpenOperation(strFilePath);
                        if (ret == 0)
                        {
                            m_wTgtSrcVal = 0;
                            btn_WriteEfuse.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            strCrc = string.Format("ET8132Dbg_CRC: 0x{0}.", m_wTgtSrcVal.ToString("X4"));
                            System.Console.WriteLine(strCrc);
                            LOG.WriteExecuteResult(strCrc, true);
                            if (m_wDownloadFlag == 1)
                            {
                                ret = 0;
                                System.Console.WriteLine("Write successfully.");
                                LOG.WriteExecuteResult("Write successfully.", true);
                            }
                            else
                            {
                                ret = 12;
                                System.Console.WriteLine("Write failed.");
                                LOG.WriteExecuteResult("Write failed.", true);
                            }
                        }
                        else
                        {
                            ret = 2;
                            System.Console.WriteLine("Parse file failed.");
                            LOG.WriteExecuteResult("Parse file failed.", true);
                        }
                        break;
                    // Verify action, following the same steps as write but through btn_Verify, and
                    // returning 13 on failure.
                    case 2:
                        ret = DoOpenOperation(strFilePath);
                        if (ret == 0)
                        {
                            m_wTgtSrcVal = 0;
                            btn_Verify.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            strCrc = string.Format("ET8132Dbg_CRC: 0x{0}.", m_wTgtSrcVal.ToString("X4"));
                            System.Console.WriteLine(strCrc);
                            LOG.WriteExecuteResult(strCrc, true);
                            if (m_wDownloadFlag == 1)
                            {
                                ret = 0;
                                System.Console.WriteLine("Verify successfully.");
                                LOG.WriteExecuteResult("Verify successfully.", true);
                            }
                            else
                            {
                                ret = 13;
                                System.Console.WriteLine("Verify failed.");
                                LOG.WriteExecuteResult("Verify failed.", true);
                            }
                        }
                        else
                        {
                            ret = 2;
                            System.Console.WriteLine("Parse file failed.");
                            LOG.WriteExecuteResult("Parse file failed.", true);
                        }
                        break;
                }
            }
            else
            {
                // Without auto execution, the -open path only fills the code file box, and 0 is
                // returned.
                textBox_CodeFile.Text = strFilePath;
            }
            return ret;
        }

        /// <summary>
        /// Does nothing unless the exit flag is set. Shutdown asks WPF to close, and
        /// Environment.Exit then ends the process with the given code.
        /// </summary>
        private void Exit(int exitCode)
        {
            if (m_bExitFlag)
            {
                Application.Current.Shutdown();
                Environment.Exit(exitCode);
            }
        }

        /// <summary>
        /// Writes to the log only in command-line mode. Returns LOG.WriteMsg's result there,
        /// otherwise 0.
        /// </summary>
        private int LogCmdErrorInfo(string info)
        {
            int ret = 0;
            if (m_isCmdOpera)
            {
                ret = LOG.WriteMsg(info);
            }
            return ret;
        }

        private void treeView1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The as casts give null for a missing or foreign node. A null new node shows as ''
            // and a null old node leaves txtOldItem unchanged.
            PropertyNodeItem newItem = e.NewValue as PropertyNodeItem;
            PropertyNodeItem oldItem = e.OldValue as PropertyNodeItem;
            if (oldItem != null)
            {
                txtOldItem.Text = string.Format("'{0}'", oldItem.Name);
            }
            txtNewItem.Text = string.Format("'{0}'", newItem == null ? string.Empty : newItem.Name);

            // Sensor modes 3 and 4 and every command-line layout use the ArticleId tab mapping;
            // the other layouts match by name.
            if (m_i16SensorMode == (short)E_SensorMode.SENSORMODE_2HALLIC_COOLFAN || m_i16SensorMode == (short)E_SensorMode.SENSORMODE_SENSORLESS_ROVERCLEANER)
            {
                ShowContent_2HallICCoolFan();
            }
            else if ((App.Current as App).eArgsLen > 1)
            {
                ShowContent_2HallICCoolFan();
            }
            else
            {
                ShowContent();
            }
        }

        /// <summary>
        /// Maps the selected node's DisplayName to a tab index. For example, "RSD" gives 2 and
        /// "Display" gives 5. No selection and the Hall-related names give 0, and any unlisted name
        /// falls through to 7.
        /// </summary>
        private void ShowContent()
        {
            PropertyNodeItem selectedItem = (PropertyNodeItem)treeView1.SelectedItem;
            if (selectedItem == null)
            {
                tabControl1.SelectedIndex = 0;
            }
            else
            {
                string strName = selectedItem.DisplayName;
                if (strName == "Setting1" || strName == "Run" || strName == "Startup"
                    || strName == "FOC Parameter" || strName == "Motor & Hardware" || strName == "SensorlessBasic")
                {
                    tabControl1.SelectedIndex = 1;
                }
                else if (strName == "Function" || strName == "RSD" || strName == "RPD & Align"
                    || strName == "FG & RD" || strName == "SpeedCtrl")
                {
                    tabControl1.SelectedIndex = 2;
                }
                else if (strName == "Curve" || strName == "CurveCfg1" || strName == "CurveCfg2")
                {
                    tabControl1.SelectedIndex = 3;
                }
                else if (strName == "SensorBasic" || strName == "HallParamCfg"
                    || strName == "HallLeadAngleCfg" || strName == "HallLACurve")
                {
                    tabControl1.SelectedIndex = 0;
                }
                else if (strName == "Protect&Other" || strName == "Protection" || strName == "Other Cfg")
                {
                    tabControl1.SelectedIndex = 4;
                }
                else if (strName == "Display")
                {
                    tabControl1.SelectedIndex = 5;
                }
                else if (strName == "OnOff")
                {
                    tabControl1.SelectedIndex = 6;
                }
                else
                {
                    tabControl1.SelectedIndex = 7;
                }
            }
        }

        /// <summary>
        /// Uses the node's ArticleId directly as the tab index, and index 0 when nothing is
        /// selected.
        /// </summary>
        private void ShowContent_2HallICCoolFan()
        {
            PropertyNodeItem selectedItem = (PropertyNodeItem)treeView1.SelectedItem;
            if (selectedItem == null)
            {
                tabControl1.SelectedIndex = 0;
            }
            else
            {
                tabControl1.SelectedIndex = selectedItem.ArticleId;
            }
        }

        public static void ExpandAll(TreeView treeView)
        {
            ExpandInternal(treeView);
        }

        /// <summary>
        /// Works only on controls filled through ItemsSource. A null control or a null ItemsSource
        /// ends that branch.
        /// </summary>
        private static void ExpandInternal(ItemsControl targetItemContainer)
        {
            if (targetItemContainer == null || targetItemContainer.ItemsSource == null)
            {
                return;
            }
            foreach (object item in targetItemContainer.ItemsSource)
            {
                // Containers exist only for items already generated, so this lookup can return
                // null. The recursive call then returns at once.
                TreeViewItem treeItem = targetItemContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (treeItem != null)
                {
                    treeItem.IsExpanded = true;
                    // Expanding does not create child containers right away. UpdateLayout forces
                    // them to be generated so the recursion can find and expand the next level.
                    if (treeItem.ItemContainerGenerator.Status
                        != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    {
                        treeItem.UpdateLayout();
                    }
                }
                ExpandInternal(treeItem);
            }
        }
    }
}
