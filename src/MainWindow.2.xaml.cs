using System;
using System.Media;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Win32;

namespace IxbeZo
{
	/// <summary>
	/// MainWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MainWindow : Window
	{
		#region 常量

		/// <summary>
		/// WPF opacity runs from 0 (invisible) to 1 (opaque). Disabled controls are drawn at 20%,
		/// so they stay visible but dimmed.
		/// </summary>
		private const float CTRL_EN_OPACITY = 1, CTRL_DIS_OPACITY = (float)0.2;

		public const int ONOFF_SIMULATE_MOTOR = 1;

		/// <summary>
		/// 0x1021 is the CCITT CRC-16 polynomial x^16 + x^12 + x^5 + 1 with its top bit left out,
		/// started here from an all-ones seed. Both sides of a comparison must use the same seed
		/// and polynomial, or every CRC check fails. Public constants are copied into any assembly
		/// that uses them, so a change here also needs those assemblies rebuilt.
		/// </summary>
		public const ushort CRC_SEED = 0xFFFF, POLY16 = 0x1021;

		public const int MAX_OFFSET_CNT = 2;

		/// <summary>
		/// These three must equal the Win32 values exactly. Windows sends WM_DEVICECHANGE as the
		/// message number and the DBT_ codes in its wParam, so a mismatch means plug and unplug
		/// events are never recognised.
		/// </summary>
		public const int WM_DEVICE_CHANGE = 0x0219; // see 文件中的WM_DEVICECHANGE
		private const int DBT_DEVICEARRIVAL = 0x8000; // 收到设备
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004; // 移除设备

		/// <summary>
		/// Being const, its value is fixed when the program is built, so switching the simulator on
		/// needs a rebuild rather than a runtime setting.
		/// </summary>
		private const bool SW_SIMULATOR = false;

		/// <summary>
		/// ushort caps this at 65535. Read as samples per second, one sample period is 1/25000 s =
		/// 40 µs.
		/// </summary>
		private const ushort cst_wSampleFreq = 25000;
		private const float cst_fDOUTMAX = 0.051f;
		private const byte METHOD_PLL = 0;
		private const byte METHOD_SMO = 1;
		private const byte cst_Disable = 0x00;
		private const byte cst_Enable = 0x01;

		private const byte Voltage_LOOP = 0x00; //电压环
		private const byte Current_LOOP = 0x01; //电流环
		private const byte Speed_LOOP = 0x02;
		private const byte Power_LOOP = 0x03; //功率环,实际是速度环输出限制

		private const byte SpdCtrlM_Anolog = 0x00; //模拟调速
		private const byte SpdCtrlM_DIGITAL = 0x01; //数字调速
		private const byte SpdCtrlM_I2C = 0x02; //I2C调速

		/// <summary>
		/// 2π rounded to 6.283185, about 3e-7 below the true 6.2831853. A float holds only about
		/// seven significant digits, so this literal is within one float step of 2π.
		/// </summary>
		private const float cst_2PI = 6.283185f;

		/// <summary>
		/// The two counts differ by one (5 and 6), so a loop over speed entries and a loop over
		/// speed-PWM entries cannot share a bound.
		/// </summary>
		public const ushort MAX_SPEED_CNT = 5;
		public const ushort MAX_SPEED_PWM_CNT = 6;

		public const ushort MAX_VOL_CNT = 5;

        #endregion

		#region 初始化变量

		//AUTO TEST SPD 用 BackgroundWorker
		public System.ComponentModel.BackgroundWorker bw;

		private Storyboard myStoryboard;
		private Storyboard myStaustStoryboard;
		/// <summary>
		/// DispatcherTimer ticks run on the UI thread, so their handlers may read and set the
		/// controls below directly. A handler that blocks also freezes the window for as long as it
		/// runs.
		/// </summary>
		DispatcherTimer timer;
		DispatcherTimer Downloadtimer;
		DispatcherTimer OnTimer;
		DispatcherTimer OffTimer;
		DispatcherTimer OnOffTimer;
		DispatcherTimer readTimer;
		private DateTime dtBeginTime;
		private DateTime dtEndTime;
		private DateTime dtBeginOnTestTime;
		private DateTime dtInitTime;
		private DateTime dtFinalTime;

		private ushort m_wHubIndex;
		private ushort m_wPortIndex;
		private uint m_dwOkFailFlag;

		/// <summary>
		/// Each path starts with a backslash, which Windows reads as rooted at the current drive.
		/// Path.Combine with a base folder would therefore return the path unchanged, so join it to
		/// a base folder by plain string concatenation. These are public fields, not constants, so
		/// any code holding the window can repoint them.
		/// </summary>
		public string FOLDER_ICON = "\\pic\\folder.ico";
		public string TAG_ICON = "\\pic\\TAG.ico";
		public string EDITABLE_ICON = "\\pic\\Editable.ico";

		private float m_fMotorSpeedBase;
		private float m_fMotorVoltageBase;
		private float m_fMotorCurrentBase;

		/// <summary>
		/// Byte arithmetic is unchecked by default, so counting past 255 wraps to 0 instead of
		/// throwing.
		/// </summary>
		private byte m_byFlagEllipseStopCnt;

		public byte m_byIsLoadDefault;

		/// <summary>
		/// CharSet.Auto binds to the wide-character OutputDebugStringW on NT-family Windows. The
		/// text goes only to an attached debugger or debug-output viewer; with none listening it
		/// appears nowhere, so it cannot stand in for messages the user must see.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern void OutputDebugString(string message);


		#region 无标签变量

		/// <summary>
		/// Unlike the DispatcherTimer fields, code on this thread cannot touch WPF controls
		/// directly. It has to go through the window's Dispatcher, or WPF throws
		/// InvalidOperationException.
		/// </summary>
		Thread timeThread;

		DrawPolyLine m_hallLaCurveDpl;

        public uc_2HallICCoolFan_s1 m_uc2HallICCoolFan_s1;
		public uc_2HallICCoolFan_s2 m_uc2HallICCoolFan_s2;
        SensorlessUC m_SensorlessUC;
		public UC_2Res_FOC_UVW_AS m_2Res_FOC_UVW_ASUC;
		public UC_2Hall_sensor_2Res_FOC_AS m_2Hall_sensor_2Res_FOC_ASUC;
		

		bool m_isQuietMode;
		private bool m_bExitFlag;
		
        #endregion


		private bool m_isCmdOpera;

		public AdvancedWindow adWindow;

		public int m_i32TotalCnt;
		public int m_i32SuccCnt;
		public int m_i32FailCnt;

		bool m_isInCommand;
		private DoubleAnimation da;
		private DoubleAnimation daStatusLed;
		public int i32OptVal;
		public ushort m_wTgtSrcVal;

		private string m_strWriteBinFile;
        private byte m_byWriteBufSrcMode;

		private string _strCurPath;
		private string m_strFilePath;

		private string m_strFailRemark;

		private E_BtnOptType m_eBtnOptType;

		private float m_fHW_RSHUNT, m_fHW_AMPGAIN, m_fHW_ADC_REF;

		private CSVHelper g_csvHelper;
#endregion

		/// <summary>
		/// Like any reference field, each of these stays null until assigned, so code that runs
		/// before the window content exists must not use them.
		/// </summary>
		internal MenuItem menuOpen;
		internal MenuItem menuAbout;
		internal Grid grid1;
		internal Label label1;
		internal CheckBox checkBox_SimulateComm;
		internal TreeView treeView1;
		internal GroupBox groupBox1;
		internal TextBox textBox_SlvID;
		internal Label label44;
		internal TextBox textBox_UID1;
		internal Label label45;
		internal TextBox textBox_SetI2CAddr;
		internal TextBox textBox_SetChipID;
		internal Button btn_ReadID;
		internal Button btn_WriteID;
		internal StatusBar statusBar1;
		internal Ellipse StatusLed;
		internal TabControl tabControl1;
		internal TabItem tabItem_SensorBasic;
		internal GroupBox groupBox_TempParamCfg;
		internal Label label115;
		internal Label label_HallComMd;
		internal Label label117;
		internal Label label118;
		internal Label label119;
		internal Label label120;
		internal Label label121;
		internal Label label122;
		internal Label label123;
		internal Label label124;
		internal Label label125;
		internal Label label126;
		internal Label label127;
		internal Label label128;
		internal Label label129;
		internal Label label130;
		internal ComboBox comboBox_HallMode;
		internal RadioButton radioBtn_HallComMd0;
		internal RadioButton radioBtn_HallComMd1;
		internal RadioButton radioBtn_HallComMd3;
		internal RadioButton radioBtn_HallComMd2;
		internal RadioButton radioBtn_Hall0RevDis;
		internal RadioButton radioBtn_Hall0RevEn;
		internal RadioButton radioBtn_Hall1RevDis;
		internal RadioButton radioBtn_Hall1RevEn;
		internal RadioButton radioBtn_Hall2RevDis;
		internal RadioButton radioBtn_Hall2RevEn;
		internal ComboBox comboBox_HallFgMd;
		internal RadioButton radioBtn_HallForMdDis;
		internal RadioButton radioBtn_HallForMDEn;
		internal RadioButton radioBtn_HallStaMdDis;
		internal RadioButton radioBtn_HallStaMdEn;
		internal RadioButton radioBtn_HallCorMdDis;
		internal RadioButton radioBtn_HallCorMdEn;
		internal RadioButton radioBtn_HallPllDis;
		internal RadioButton radioBtn_HallPllEn;
		internal RadioButton radioBtn_HallLockSwiDis;
		internal RadioButton radioBtn_HallLockSwiEn;
		internal RadioButton radioBtn_HallStaOpDis;
		internal RadioButton radioBtn_HallStaOpEn;
		internal RadioButton radioBtn_HallCalMdDis;
		internal RadioButton radioBtn_HallCallMdEn;
		internal RadioButton radioBtn_HallSvMdDis;
		internal RadioButton radioBtn_HallSvMdEn;
		internal RadioButton radioBtn_HallLockExtEn;
		internal RadioButton radioBtn_HallLockExtDis;
		internal RadioButton radioBtn_HallPu0;
		internal RadioButton radioBtn_HallPu1;
		internal Slider slider_HallLockSel;
		internal TextBlock textBlock_HallLockSel;
		internal Slider slider_HallSwiMd;
		internal TextBlock textBlock_HallSwiMd;
		internal GroupBox groupBox_HallLeadAngle;
		internal Label label131;
		internal Slider slider_HallLa0;
		internal TextBlock textBlock_HallLa0;
		internal Label label132;
		internal Slider slider_HallLa125;
		internal TextBlock textBlock_HallLa125;
		internal Label label133;
		internal Slider slider_HallLa250;
		internal TextBlock textBlock_HallLa250;
		internal Label label134;
		internal Slider slider_HallLa375;
		internal TextBlock textBlock_HallLa375;
		internal Label label135;
		internal Slider slider_HallLa500;
		internal TextBlock textBlock_HallLa500;
		internal Label label136;
		internal Slider slider_HallLa625;
		internal TextBlock textBlock_HallLa625;
		internal Label label137;
		internal Slider slider_HallLa750;
		internal TextBlock textBlock_HallLa750;
		internal Label label138;
		internal Slider slider_HallLa875;
		internal TextBlock textBlock_HallLa875;
		internal Label label139;
		internal Slider slider_HallLa999;
		internal TextBlock textBlock_HallLa999;
		internal ContentControl contentCtrl_HallLaCurve;
		internal TextBlock textBlock_HallLaCurvePosition;
		internal RadioButton radioBtn_HallLimSel0;
		internal RadioButton radioBtn_HallLimSel1;
		internal RadioButton radioBtn_HallRsv1_0;
		internal RadioButton radioBtn_HallRsv1_1;
		internal TabItem tabItem_SensorlessBasic;
		internal GroupBox groupBox_mortorHwParam;
		internal Label label_JiDuiShu;
		internal Label label_DianZu;
		internal Label label_DianGan;
		internal Label label_FanDianDongShi;
		internal Label label_CaiYandDianZu;
		internal Label label_FanDaBeiShu;
		internal TextBox textBox_JiDuiShu;
		internal TextBox textBox_DianZu;
		internal TextBox textBox_DianGan;
		internal TextBox textBox_FanDianDongShi;
		internal TextBox textBox_CaiYandDianZu;
		internal ComboBox comboBox_FanDaBeiShu;
		internal TextBox textBox_RV;
		internal RadioButton radioButton_VdcAdj12;
		internal RadioButton radioButton_VdcAdj65;
		internal GroupBox groupBox_FOCParamerters;
		internal Label label2;
		internal Label label_PllSmo;
		internal Label label_AOEN;
		internal Label label_AOEK3;
		internal Label label_StaPll;
		internal Label label6;
		internal Label label_SinAtan;
		internal Label label9;
		internal Label label10;
		internal Label label11;
		internal Label label12;
		internal Label label_EBWMode;
		internal Label label14;
		internal Label label15;
		internal Label label_EBW;
		internal TextBlock txtBlock_BaseFreq;
		internal Label label_BaseFreq;
		internal TextBlock txtBlock_SampleTime;
		internal Label label_SampleTime;
		internal TextBlock txtBlock_SpdBw;
		internal TextBlock txtBlock_EBwMode;
		internal TextBlock txtBlock_LeadAngle;
		internal Label label_Angle;
		internal TextBlock txtBlock_EKNum;
		internal TextBlock txtBlock_TSMIN;
		internal TextBlock txtBlock_DTSEL;
		internal Label label_DTSEL;
		internal TextBlock txtBlock_KSILDE;
		internal ComboBox comboBox_SMPMode;
		internal RadioButton radioButton_PllSmo_Dis;
		internal RadioButton radioButton_PllSmo_En;
		internal RadioButton radioBtn_MfpDis;
		internal RadioButton radioBtn_MfpEn;
		internal TextBox textBox_MfpEk3;
		internal RadioButton radioButton_StaPll_Dis;
		internal RadioButton radioButton_StaPll_En;
		internal ComboBox comboBox_Seg7En;
		internal RadioButton radioButton_Atan_Dis;
		internal RadioButton radioButton_Atan_En;
		internal RadioButton radioButton_StaSin_Dis;
		internal RadioButton radioButton_StaSin_En;
		internal Slider slider_BaseFreq;
		internal Slider slider_SampleTime;
		internal Slider slider_SPDBw;
		internal Slider slider_EBWMode;
		internal Slider slider_LeadAngle;
		internal Slider slider_EKNum;
		internal Slider slider_TSMIN;
		internal Slider slider_DTSEL;
		internal Slider slider_KSILDE;
		internal TextBox textBox_EBw;
		internal TextBox textBox_AtoBw;
		internal GroupBox groupBox_StartConfig;
		internal Label label24;
		internal Label label25;
		internal Label label26;
		internal Label label27;
		internal Label label28;
		internal Label label29;
		internal Label label_StartDuty30;
		internal ComboBox comboBox_ContrlMode;
		internal TextBox textBox_StartCurrent;
		internal TextBox textBox_StartDuty30;
		internal Label label_StartDutyUnit;
		internal Slider slider_EFreQAcc;
		internal TextBlock textBlock_EFreQAcc;
		internal Slider slider_EFreQMin;
		internal TextBlock textBlock_EFreQMin;
		internal Label label32;
		internal RadioButton radioButton_CloSpeed_0x;
		internal RadioButton radioButton_CloSpeed_1x;
		internal RadioButton radioButton_CloSpeed_2x;
		internal RadioButton radioButton_CloSpeed_4x;
		internal RadioButton radioButton_EFreQHold_1x;
		internal RadioButton radioButton_EFreQHold_2x;
		internal RadioButton radioButton_EFreQHold_4x;
		internal RadioButton radioButton_EFreQHold_8x;
		internal GroupBox groupBox_RunConfig;
		internal Label label33;
		internal Label label34;
		internal Label label35;
		internal Label label36;
		internal Label label37;
		internal Label label38;
		internal Label label39;
		internal Label label40;
		internal TextBox textBox_DQKp;
		internal TextBox textBox_DQKi;
		internal TextBox textBox_WKp;
		internal TextBox textBox_WKi;
		internal Slider slider_WOutMax;
		internal RadioButton radioButton_StaIncTime_1s;
		internal RadioButton radioButton_StaIncTime_2s;
		internal RadioButton radioButton_StaIncTime_4s;
		internal RadioButton radioButton_StaIncTime_6s;
		internal Slider slider_StbInc;
		internal Slider slider_StaInc;
		internal TextBlock textBlock_StbInc;
		internal TextBlock textBlock_StaInc;
		internal RadioButton radioBtn_ITripEn0;
		internal RadioButton radioBtn_ITripEn1;
		internal TextBox textBox_WOutMax;
		internal Label label42;
		internal TextBlock textBlock_WOutMax;
		internal TabItem tabItem_Function;
		internal GroupBox groupBox_AligneCfg;
		internal Label label49;
		internal Label label52;
		internal Label label53;
		internal Label label54;
		internal Label label50;
		internal Label label51;
		internal Label label56;
		internal Label label55;
		internal ComboBox comboBox_RPDAlign;
		internal RadioButton radioBtn_RPD10_6us;
		internal RadioButton radioBtn_RPD10_4us;
		internal RadioButton radioBtn_RPD11_2us;
		internal RadioButton radioBtn_RPD11_4us;
		internal Slider slider_RPD12;
		internal TextBlock textBlock_RPD12;
		internal RadioButton radioBtn_RPD20_6us;
		internal RadioButton radioBtn_RPD20_4us;
		internal Slider slider_AlignDuty;
		internal TextBlock textBlock_AlignDuty;
		internal Slider slider_AlignTime;
		internal TextBlock textBlock_AlignTime;
		internal Slider slider_RPD21;
		internal TextBlock textBlock_RPD21;
		internal GroupBox groupBox_ShunniWindConfig;
		internal Label label80;
		internal ComboBox comboBox_RSDMode;
		internal Label label81;
		internal Label label82;
		internal Label label83;
		internal RadioButton radioBtn_IsdFltSel0;
		internal RadioButton radioBtn_IsdFltSel1;
		internal RadioButton radioBtn_IsdFltSel2;
		internal RadioButton radioBtn_IsdFltSel3;
		internal RadioButton radioBtn_RvsAlignEn0;
		internal RadioButton radioBtn_RvsAlignEn1;
		internal Slider slider_StaticSpeed;
		internal RadioButton radioBtn_ThresholdL;
		internal RadioButton radioBtn_ThresholdH;
		internal Slider slider_IsdMd2Time;
		internal TextBlock textBlock_IsdMd2Time;
		internal TextBlock textBlock_StaticSpeed;
		internal RadioButton radioBtn_ForwardStaSpeed_1x;
		internal RadioButton radioBtn_ForwardStaSpeed_2x;
		internal RadioButton radioBtn_ForwardStaSpeed_4x;
		internal RadioButton radioBtn_ForwardStaSpeed_8x;
		internal Slider slider_ReverseBrakeSpeed;
		internal TextBlock textBlock_ReverseBrakeSpeed;
		internal TextBox textBox_HaDu;
		internal TextBox textBox_HaTi;
		internal TextBox textBox_HallAlignSpeed;
		internal ComboBox comboBox_RsdBrakeEn;
		internal ComboBox comboBox_FgDiv;
		internal ComboBox comboBox_FgMul;
		internal ComboBox comboBox_FgRdMd;
		internal RadioButton radioBtn_FgIdleSetDis;
		internal RadioButton radioBtn_FgIdleSetEn;
		internal RadioButton radioBtn_RdsPu0;
		internal RadioButton radioBtn_RdsPu1;
		internal Label label_FGCloseDelaySet;
		internal RadioButton radioBtn_04s;
		internal RadioButton radioBtn_08s;
		internal RadioButton radioBtn_12s;
		internal RadioButton radioBtn_16s;
		internal ComboBox comboBox_SpdCtrlMD;
		internal ComboBox comboBox_StartClk;
		internal ComboBox comboBox_SpeedVSet;
		internal RadioButton radioButton_PwmOnOffhys0;
		internal RadioButton radioButton_PwmOnOffhys1;
		internal RadioButton radioBtn_IripRe0;
		internal RadioButton radioBtn_IripRe1;
		internal RadioButton radioBtn_QuickStaDis;
		internal RadioButton radioBtn_QuickStaEn;
		internal TabItem tabItem_Curve;
		internal GroupBox groupBox_ExtendCfg;
		internal Label label_LimitSpeed;
		internal TextBox textBox_LimitSpeed;
		internal Label label_PwmOffDis;
		internal RadioButton radioBtn_PwmOffDis;
		internal RadioButton radioBtn_PwmOffEn;
		internal Label label19;
		internal RadioButton radioBtn_PwmRevDis;
		internal RadioButton radioBtn_PwmRevEn;
		internal Label label20;
		internal RadioButton radioBtn_CurveSpdDis;
		internal RadioButton radioBtn_CurveSpdEn;
		internal GroupBox groupBox_CurveCfg;
		internal Label label_MinSpeed;
		internal Label label_MaxSpeed;
		internal Label label_YMaxSel;
		internal Label label_PwmX98;
		internal Label label_XON0;
		internal Label label_XON;
		internal Label label_YON;
		internal Label label_Y25;
		internal Label label_Y50;
		internal Label label_Y75;
		internal TextBox textBox_MinSpeed;
		internal TextBox textBox_MaxSpeed;
		internal Slider slider_YMaxSel;
		internal TextBox textBox_YMaxSel;
		internal TextBlock textBlock_YMaxSel;
		internal RadioButton radioBtn_PwmX98Dis;
		internal RadioButton radioBtn_PwmX98En;
		internal Slider slider_XON0;
		internal TextBox textBox_XON0;
		internal TextBlock textBlock_XON0;
		internal Label label_XON0_Percent;
		internal Slider slider_XON;
		internal TextBox textBox_XON;
		internal TextBlock textBlock_XON;
		internal Label label_XON_Percent;
		internal Slider slider_YON;
		internal TextBox textBox_YON;
		internal TextBlock textBlock_YON;
		internal Label label_YON_Percent;
		internal Slider slider_Y25;
		internal TextBox textBox_Y25;
		internal TextBlock textBlock_Y25;
		internal Label label_Y25_Percent;
		internal Slider slider_Y50;
		internal TextBox textBox_Y50;
		internal TextBlock textBlock_Y50;
		internal Label label_Y50_Percent;
		internal Slider slider_Y75;
		internal TextBox textBox_Y75;
		internal TextBlock textBlock_Y75;
		internal Label label_Y75_Percent;
		internal GroupBox groupBox_Curve;
		internal Grid gridCLCurve;
		internal Label labelPWM;
		internal Label labelRPM;
		internal TabItem tabItem_Protect;
		internal GroupBox groupBox_ProtectConfig;
		internal ComboBox comboBox_FaultRestoreTimes;
		internal RadioButton radioBtn_LossPhaseDis;
		internal RadioButton radioBtn_LossPhaseEn;
		internal RadioButton radioBtn_Lock0Dis;
		internal RadioButton radioBtn_Lock0En;
		internal RadioButton radioBtn_Lock1Dis;
		internal RadioButton radioBtn_Lock1En;
		internal RadioButton radioBtn_Lock2Dis;
		internal RadioButton radioBtn_Lock2En;
		internal Slider slider_LockEmf;
		internal TextBox TextBox_LockEmf;
		internal Slider slider_LimitITrip;
		internal TextBox textBox_LimitITrip;
		internal RadioButton radioBtn_OcpDis0;
		internal RadioButton radioBtn_OcpDis1;
		internal TextBox textBox_OcpDa;
		internal TextBlock textBlock_OcpDa_Voltage;
		internal RadioButton radioBtn_OcpSel0;
		internal RadioButton radioBtn_OcpSel1;
		internal RadioButton radioBtn_OcpSel2;
		internal RadioButton radioBtn_OcpSel3;
		internal RadioButton radioBtn_OuvpThr0;
		internal RadioButton radioBtn_OuvpThr1;
		internal Slider slider_UvpThr;
		internal TextBox textBox_UvpThr;
		internal Slider slider_OvpThr;
		internal TextBox textBox_OvpThr;
		internal RadioButton radioBtn_EtcEn0;
		internal RadioButton radioBtn_EtcEn1;
		internal RadioButton radioBtn_OcpMod0;
		internal RadioButton radioBtn_OcpMod1;
		internal RadioButton radioBtn_OcpMod2;
		internal TextBox textBox_LPNorhCur;
		internal TextBox textBox_LockMinSpeed;
		internal TextBox textBox_LockMaxSpeed;
		internal Label label_idlebrake_en;
		internal ComboBox comboBox_IdleBrakeEn;
		internal RadioButton radioBtn_CarrierSel0;
		internal RadioButton radioBtn_CarrierSel1;
		internal RadioButton radioBtn_CarrierSel2;
		internal RadioButton radioBtn_CarrierSel3;
		internal RadioButton radioBtn_SlpDis0;
		internal RadioButton radioBtn_SlpDis1;
		internal RadioButton radioBtn_McOffSel0;
		internal RadioButton radioBtn_McOffSel1;
		internal RadioButton radioBtn_McOffSel2;
		internal RadioButton radioBtn_McOffSel3;
		internal RadioButton radioBtn_IdleTime0;
		internal RadioButton radioBtn_IdleTime1;
		internal RadioButton radioBtn_IdleTime2;
		internal RadioButton radioBtn_IdleTime3;
		internal TextBox textBox_SpdBlk0;
		internal TextBlock textBlock_SpdBlk0_InSpeed;
		internal TextBlock textBlock_SpdBlk0_OutSpeed;
		internal TextBox textBox_SpdBlk1;
		internal TextBlock textBlock_SpdBlk1_InSpeed;
		internal TextBlock textBlock_SpdBlk1_OutSpeed;
		internal TextBox textBox_SpdBlk2;
		internal TextBlock textBlock_SpdBlk2_InSpeed;
		internal TextBlock textBlock_SpdBlk2_OutSpeed;
		internal TextBox textBox_SpdBlkWid;
		internal TextBlock textBlock_SpdBlkWid_Speed;
		internal Slider slider_TheCompSel;
		internal TextBlock textBox_TheCompSel;
		internal RadioButton radioBtn_PwrFltSel0;
		internal RadioButton radioBtn_PwrFltSel1;
		internal RadioButton radioBtn_PwrFltSel2;
		internal RadioButton radioBtn_PwrFltSel3;
		internal ComboBox comboBox_CmpModeSel;
		internal RadioButton radioBtn_Cmp0Phy0;
		internal RadioButton radioBtn_Cmp0Phy1;
		internal RadioButton radioBtn_Cmp0Phy2;
		internal RadioButton radioBtn_Cmp0Phy3;
		internal RadioButton radioBtn_AmpSingle0;
		internal RadioButton radioBtn_AmpSingle1;
		internal RadioButton radioBtn_AmpFs0;
		internal RadioButton radioBtn_AmpFs1;
		internal RadioButton radioBtn_DirInv0;
		internal RadioButton radioBtn_DirInv1;
		internal RadioButton radioBtn_DirEn00;
		internal RadioButton radioBtn_DirEn01;
		internal RadioButton radioBtn_DirEn10;
		internal RadioButton radioBtn_DirEn11;
		internal Slider slider_LimitSel;
		internal TextBlock textBlock_LimitSel;
		internal TabItem tabItem_Display;
		internal GroupBox groupBox4;
		internal Label label87;
		internal Label label88;
		internal RadioButton radioBtn_dbgmd0;
		internal RadioButton radioBtn_dbgmd1;
		internal RadioButton radioBtn_dbgmd2;
		internal RadioButton radioBtn_dbgmd3;
		internal Label label89;
		internal Label label90;
		internal Label label91;
		internal Label label92;
		internal Label label93;
		internal Slider slider_SpdCtrl;
		internal TextBox textBox_SpdCtrl;
		internal Label label94;
		internal RadioButton radioBtn_MotorDirDis;
		internal RadioButton radioBtn_MotorDirEn;
		internal RadioButton radioBtn_PwmDis;
		internal RadioButton radioBtn_PwmEn;
		internal ComboBox comboBox_FocDebug12;
		internal ComboBox comboBox_FocDebug34;
		internal TextBox textBox_MotorStatus;
		internal Label lblMessage;
		internal Ellipse flagEllipse;
		internal Label label_Speed;
		internal TextBox textBox_TargetSpeed;
		internal Label label_rpm;
		internal Label label_BoardCurrBase;
		internal TextBlock textblock_BoardCurrBase;
		internal Label label_BoardVolBase2;
		internal TextBlock textblock_BoardVolBase2;
		internal Label label_MotorPowerBase;
		internal TextBlock textblock_MotorPowerBase;
		internal GroupBox groupBox5;
		internal Label label30;
		internal TextBox textBox_FaultStatus;
		internal Ellipse ellipse_DuZhan;
		internal Ellipse ellipse_LossPhase;
		internal Ellipse ellipse_OverVoltage;
		internal Ellipse ellipse_UnderVoltage;
		internal Ellipse ellipse_OverTemp;
		internal Ellipse ellipse_OverCurrent;
		internal Ellipse ellipse_IrefErr;
		internal Ellipse ellipse_HallAbn;
		internal Label label_DuZhan;
		internal Label label_PhaseLoss;
		internal Label label_OVOL;
		internal Label label_UVOL;
		internal Label label_TSD;
		internal Label label_OCP;
		internal GroupBox groupBox7;
		internal Label label31;
		internal Label label_OMEGA;
		internal Label label_UDC;
		internal Label label_WOUT;
		internal Label label_UQ;
		internal Label label_UD;
		internal Label label_IA_MAX;
		internal Label label_IB_MAX;
		internal Label label_ITRIP;
		internal Label label_HallOmega;
		internal Label label_IPDPOSITION;
		internal TextBox textBox_THETA;
		internal TextBox textBox_OMEGA;
		internal TextBox textBox_UDC;
		internal TextBox textBox_WOUT;
		internal TextBox textBox_UQ;
		internal TextBox textBox_UD;
		internal TextBox textBox_IA_MAX;
		internal TextBox textBox_IB_MAX;
		internal TextBox textBox_ITRIP;
		internal TextBox textBox_HallOmega;
		internal TextBox textBox_IPDPOSITION;
		internal Label label_IA_AREF;
		internal Label label_IB_AREF;
		internal Label label_IC_AREF;
		internal Label label_EMF;
		internal Label label_PWM_REAL;
		internal Label label_IQFDB;
		internal Label label_tim_arr;
		internal Label label_IC_MAX;
		internal Label label_POWER;
		internal Label label_RSV;
		internal TextBox textBox_IA_AREF;
		internal TextBox textBox_IB_AREF;
		internal TextBox textBox_IC_AREF;
		internal TextBox textBox_EMF;
		internal TextBox textBox_PWM_REAL;
		internal TextBox textBox_IQFDB;
		internal TextBox textBox_tim_arr;
		internal TextBox textBox_IC_MAX;
		internal TextBox textBox_POWER;
		internal TextBox textBox_RSV;
		internal TextBox textBox_StatusReg_SpdCtrl;
		internal GroupBox groupBox2;
		internal Label label_OnOffEn;
		internal Label label_StartDuty;
		internal Label label_StopDuty;
		internal Label label_TotalCnt;
		internal Label label_StartTime;
		internal Label label_StopTime;
		internal Label label_ExeCnt;
		internal Label label_FailCnt;
		internal CheckBox checkBox_EnNewOnOffTest;
		internal TextBox textBox_StartDuty;
		internal TextBox textBox_StopDuty;
		internal TextBox textBox_TotalOnOffCnt;
		internal TextBox textBox_StartDurationTime;
		internal TextBox textBox_StopDurationTime;
		internal TextBox textBox_DoneCnt;
		internal TextBox textBox_FailCnt;
		internal Label label_StartUnit;
		internal Label label_StopUnit;
		internal Label label_StartDurationUnit;
		internal Label label_StopDurationUnit;
		internal CheckBox checkBox_DirSwitch;
		internal TabItem tabItem_OnOff;
		internal GroupBox groupBox_TempSolution;
		internal Label label21;
		internal Label label22;
		internal Label label23;
		internal ComboBox comboBox_HallMd;
		internal ComboBox comboBox_HallSwiMd;
		internal ComboBox comboBox_PwmFlgSel;
		internal Label label73;
		internal Label label84;
		internal TextBox textBox_A8;
		internal Label label48;
		internal Label label57;
		internal Label label58;
		internal TextBox textBox_A9;
		internal TextBox textBox_AA;
		internal TextBox textBox_AB;
		internal TextBox textBox_AC;
		internal Label label59;
		internal Label label68;
		internal TextBox textBox_AD;
		internal Label label70;
		internal Label label71;
		internal Label label85;
		internal TextBox textBox_AE;
		internal TextBox textBox_AF;
		internal TextBox textBox_B0;
		internal TextBox textBox_B1;
		internal Label label43;
		internal Label label46;
		internal Label label47;
		internal TextBox textBox_B2;
		internal TextBox textBox_B3;
		internal TextBox textBox_B4;
		internal Label label95;
		internal Label label96;
		internal Label label97;
		internal TextBox textBox_B5;
		internal TextBox textBox_B6;
		internal TextBox textBox_B7;
		internal Label label98;
		internal TextBox textBox_94;
		internal Label label99;
		internal TextBox textBox_mpf_k3;
		internal Label label100;
		internal TextBox textBox_B8;
		internal Label label101;
		internal TextBox textBox_B9;
		internal Label label102;
		internal TextBox textBox_BA;
		internal Label label103;
		internal TextBox textBox_BB;
		internal Label label104;
		internal TextBox textBox_BC;
		internal Label label105;
		internal TextBox textBox_BD;
		internal Label label106;
		internal TextBox textBox_BE;
		internal Label label107;
		internal TextBox textBox_BF;
		internal Label label108;
		internal TextBox textBox_97;
		internal Label label109;
		internal TextBox textBox_98;
		internal Label label110;
		internal TextBox textBox_99;
		internal Label label111;
		internal TextBox textBox_9A;
		internal Label label112;
		internal TextBox textBox_9B;
		internal Label label113;
		internal TextBox textBox_A1;
		internal Label label114;
		internal TextBox textBox_A2;
		internal TabItem tabItem_Download;
		internal Button btn_Generate;
		internal Button btn_WriteEfuse;
		internal Button btn_Erase;
		internal Button btn_Verify;
		internal Button btn_Open;
		internal Label label_CodeFile;
		internal TextBox textBox_CodeFile;
		internal Label label_SrcCrc;
		internal Ellipse ellipse_Verify;
		internal Label label_TargetCrc;
		internal Label label_VerifyStatus;
		internal Label label_SrcCodeFile;
		internal Label label_ChipCode;
		internal CheckBox checkBox_EnableWritingMode;
		internal CheckBox checkBox_EnableChangeVdc;
		internal Label label_WriteFile;
		internal Label label_VerifyFile;
		internal TextBox textBox_TotalCnt;
		internal TextBox textBox_PassedCnt;
		internal TextBox textBox_FailedCnt;
		internal Label label_CodeFileAddress;
		internal Label label_Bin_I2CAddr;
		internal Button btnDebug;
		internal Button btnStartBw;
		internal Button btn_OnOffTest;
	

		#region 运行系统执行了，可以对XML里说的值做解释18080901
		private ParamStructureDef XMLdef;
		FileScriptParser XMLparser;
		C_DlgItemSetting45 dlgitemsetting;
		#endregion

	}
}
