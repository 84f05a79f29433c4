/*
 * Holds the constants and per-window state of the main window: control opacity, device-change
 * message codes, control-loop and speed-control codes, and fields for timers, animations, test
 * counters, file paths, user controls and script parsers. No methods appear here. The other parts
 * of the same partial class read and write these fields, so they share one window instance's
 * state.
 */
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
		/// Opacity for enabled and disabled controls; 0.2 is a double literal in C#, so the cast is
		/// needed to store it in a float.
		/// </summary>
		private const float CTRL_EN_OPACITY = 1, CTRL_DIS_OPACITY = (float)0.2;

		public const int ONOFF_SIMULATE_MOTOR = 1;

		public const ushort CRC_SEED = 0xFFFF, POLY16 = 0x1021;

		public const int MAX_OFFSET_CNT = 2;

		/// <summary>
		/// Win32 sends the two DBT_ codes below as the wParam of this message.
		/// </summary>
		public const int WM_DEVICE_CHANGE = 0x0219; // see 文件中的WM_DEVICECHANGE
		private const int DBT_DEVICEARRIVAL = 0x8000; // 收到设备
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004; // 移除设备

		private const bool SW_SIMULATOR = false;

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
		/// 2π rounded to six decimals for float use.
		/// </summary>
		private const float cst_2PI = 6.283185f;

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
		/// DispatcherTimer ticks run on the UI thread, so their handlers can touch controls
		/// directly but freeze the window if they block.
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

		public string FOLDER_ICON = "\\pic\\folder.ico";
		public string TAG_ICON = "\\pic\\TAG.ico";
		public string EDITABLE_ICON = "\\pic\\Editable.ico";

		private float m_fMotorSpeedBase;
		private float m_fMotorVoltageBase;
		private float m_fMotorCurrentBase;

		private byte m_byFlagEllipseStopCnt;

		public byte m_byIsLoadDefault;

		/// <summary>
		/// With CharSet.Auto the Unicode entry point is used; the text goes to an attached debugger
		/// or debug viewer.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern void OutputDebugString(string message);


		#region 无标签变量

		/// <summary>
		/// Unlike the timers, a plain Thread does not run on the UI thread, so any control access
		/// from it has to go through the Dispatcher.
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

		/// <summary>
		/// Public so that code outside this class can read the running totals.
		/// </summary>
		public int m_i32TotalCnt;
		public int m_i32SuccCnt;
		public int m_i32FailCnt;

		bool m_isInCommand;
		private DoubleAnimation daFlagEllipse;
		private DoubleAnimation daStatusLed;
		public int i32OptVal;
		public ushort m_wTgtSrcVal;

		private string m_strWriteBinFile;
        private byte m_byWriteBufSrcMode;

		private string _strCurPath;
		private string m_strFilePath;

		private string m_strFailRemark;

		private E_BtnOptType m_eBtnOptType;


		private CSVHelper g_csvHelper;
#endregion
	

		#region 运行系统执行了，可以对XML里说的值做解释18080901
		private ParamStructureDef XMLdef;
		FileScriptParser XMLparser;
		C_DlgItemSetting45 dlgitemsetting;
		#endregion

	}
}
