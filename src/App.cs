/*
 * Starts a WPF application and, in OnStartup, chooses the first window from the command-line
 * arguments. A third running process with the same name signals a named event and exits at once.
 * With two or more argument tokens, MainWindow is built directly: hidden for quiet mode, otherwise
 * given the parsed sensor mode, circuit type and a reload flag. With fewer tokens, the startup
 * window runs as a dialog and its choices go to MainWindow. Helpers cover an administrator check
 * with a counted relaunch, clearing this program's path from a shared ini file, and log files, and
 * StatusBarInfo holds cloneable status bar data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;
using System.IO;

namespace IxbeZo
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public class App : Application
    {
        private const int GWL_STYLE = (-16);

        private const long WS_MINIMIZE = 0x20000000L;

        private const int SW_SHOWNOACTIVATE = 4;

        private const bool DEBUG_INFO = false;


        /// <summary>
        /// Sends text to an attached debugger; used below to trace the parsed arguments and the
        /// administrator check.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// Guard so InitializeComponent subscribes the exception handler and loads app.xaml only
        /// once.
        /// </summary>
        bool _contentLoaded;

        /// <summary>
        /// With a name, CreateEvent creates or opens a system-wide auto-reset event, so SetEvent on
        /// the returned handle wakes a process waiting on that name.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateEvent")]
        static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool binitialState, string lpName);

        [DllImport("kernel32.dll", EntryPoint = "SetEvent")]
        static extern bool SetEvent(IntPtr lpHandle);


        [DllImport("user32.dll")]
        static extern long GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern long SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow); // Show the window

        /// <summary>
        /// Raw count of argument tokens, values included; it decides which startup branch runs.
        /// </summary>
        public int eArgsLen = 0;
        /// <summary>
        /// Every token in its original order, each value placed after its switch; joined with
        /// spaces for debug output and for the relaunch in RunasUser.
        /// </summary>
        public List<string> appArgsList = new List<string>();


        protected override void OnStartup(StartupEventArgs e)
        {
            // 确定已启动两个进程
            try
            {
                Process[] myProcesses = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                // The count includes this process, so up to two instances may run; with two
                // already running the count is 3 and this one exits.
                if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 2) //大于2
                {
                    System.Console.WriteLine("The same process is running.\nReturn value: 0xFF0064.");

                    LOG.WriteExecuteResult("The same process is running.\nReturn value: 0xFF0064.", false);

                    SetEvent(CreateEvent(IntPtr.Zero, false, false, "ET8132Debugger"));
                    Environment.Exit(0);
                    Current.Shutdown();


                    return;
                }

                int ret = 0;

                // 启动窗体initialize

                bool ArgsQuiet = false;
                short ArgsSenMode = 0;
                byte ArgsCurCircuitType = 0;
                bool ArgsInCmd = false;

                eArgsLen = e.Args.Length;

                // Switches that take a value read the next token and skip it. A trailing switch
                // with no value, or a value that fails to parse, throws and lands in the catch
                // block below.
                for (int i = 0; i < e.Args.Length; i++)
                {
                    appArgsList.Add(e.Args[i]);

                    // Unrecognised tokens are kept in appArgsList but otherwise ignored.
                    if (e.Args[i] == "-q" || e.Args[i] == "-quiet")
                    {
                        ArgsQuiet = true;
                    }
                    else if (e.Args[i] == "-senmode")
                    {
                        ArgsSenMode = short.Parse(e.Args[i + 1]);
                        appArgsList.Add(e.Args[i + 1]);
                        i++;
                    }
                    else if (e.Args[i] == "-curtp")
                    {
                        ArgsCurCircuitType = byte.Parse(e.Args[i + 1]);
                        appArgsList.Add(e.Args[i + 1]);
                        i++;
                    }
                    else if (e.Args[i] == "-incmd")
                    {
                        ArgsInCmd = bool.Parse(e.Args[i + 1]);
                        appArgsList.Add(e.Args[i + 1]);
                        i++;
                    }
                }

                OutputDebugString(string.Format("{0}", string.Join(" ", appArgsList.ToArray())));
                OutputDebugString("argslen: " + eArgsLen);


                if (ret == 0)
                {

                    // Counts tokens, not options: "-senmode 2" gives 2 and takes this branch,
                    // while a lone "-q" gives 1 and shows the startup dialog instead.
                    if (eArgsLen > 1)
                    {
#region 程序启动带参数

                        MainWindow Window = new MainWindow();
                        if (ArgsQuiet == true)
                        {
                            // In quiet mode the window stays hidden and minimized, and the mode,
                            // circuit type and reload flag from the arguments are not passed to
                            // it.
                            Window.Visibility = Visibility.Hidden;
                            Window.ShowInTaskbar = false;
                            Window.WindowState = WindowState.Minimized;
                        }
                        else
                        {
                            // Created only to read the current settings; it is never shown and is
                            // closed right after.
                            MyStartupWindow formStartup = new MyStartupWindow();
                            short curSenMode = formStartup.GetSensorMode();
                            byte curCircuitType = formStartup.GetCircuitType();

                            bool reLoadFlag = false;
                            // Either difference asks for a reload: current mode 1 with "-senmode
                            // 2" gives reLoadFlag true.
                            if ( curSenMode != ArgsSenMode 
                                || curCircuitType != ArgsCurCircuitType)
                            {
                                reLoadFlag = true;
                            }

                            formStartup.Close();

                            // This overload also passes the -incmd value, which is false unless
                            // given.
                            Window.SetSensorModeCircuitType(ArgsSenMode, ArgsCurCircuitType, ArgsInCmd);
                            Window.SetReloadFlag(reLoadFlag);
                        }

                        Window.Show();

                        #endregion

                    }

                    else//程序启动无参数
                    {
                        MyStartupWindow formStartup = new MyStartupWindow();
                        // ShowDialog returns true only when the dialog is accepted; false or null
                        // leads to the exit path.
                        bool? result = formStartup.ShowDialog();
                        if (result == true)
                        {
                            short sensorMode = formStartup.GetSensorMode();
                            byte circuitType = formStartup.GetCircuitType();

                            MainWindow Window = new MainWindow();
                            Window.SetSensorModeCircuitType(sensorMode, circuitType);
                            Window.SetReloadFlag(formStartup.GetReloadFlag());
                            Window.Show();
                        }
                        else
                        {
                            SetEvent(CreateEvent(IntPtr.Zero, false, false, "ET8132Debugger"));
                            Environment.Exit(0);
                            Current.Shutdown();
                        }
                    }

                    // Raises the Startup event after the windows above have been created.
                    base.OnStartup(e);

                }
                else
                {
                    SetEvent(CreateEvent(IntPtr.Zero, false, false, "ET8132Debugger"));
                    Environment.Exit(0);
                    Current.Shutdown();


                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message + "\nReturn value: 0xFF0065.");

                LOG.WriteExecuteResult(ex.Message + "\nReturn value: 0xFF0065.", false);

                // Shows the error again until the result is OK or Yes.
                while (true)
                {
                    var result = System.Windows.MessageBox.Show("OnStartUp: " + ex.Message);
                    if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 when running as administrator and resets RestartCount to 1. Otherwise it
        /// returns 1 and treats RestartCount as a relaunch budget: with 1 it drops to 0 and
        /// relaunches elevated with the same arguments; if that copy is still not elevated it sees
        /// 0, restores 1, clears the ini entry and shows a message. The 80 ms pause runs first in
        /// every case.
        /// </summary>
        private int RunasUser()
        {
            int ret = 0;
            System.Threading.Thread.Sleep(80);

            if (DllDebuggerAPI2.IsUserAdminPrivilege())
            {
                OutputDebugString("is admin");
                IxbeZo.Properties.Settings.Default.RestartCount = 1;
                IxbeZo.Properties.Settings.Default.Save();
                ret = 0;
            }
            else
            {
                OutputDebugString("is not admin, runasu");


                if (IxbeZo.Properties.Settings.Default.RestartCount <= 0)
                {
                    IxbeZo.Properties.Settings.Default.RestartCount = 1;
                    IxbeZo.Properties.Settings.Default.Save();

                    DeleteExePathFromIniFile();

                    MessageBox.Show("Administrator permission required!", "Administrator permission required!", MessageBoxButton.OK);
                }
                else
                {
                    IxbeZo.Properties.Settings.Default.RestartCount -= 1;
                    IxbeZo.Properties.Settings.Default.Save();

                    string appPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                    // Quoted so a path containing spaces stays one token.
                    appPath = "\"" + appPath + "\"";


                    // 以管理员身份重启程序
                    DllDebuggerAPI2.RunasUserW(null, null, appPath, string.Join(" ", appArgsList.ToArray()), true, true, false);
                }
                ret = 1;
            }
            return ret;
        }

        /// <summary>
        /// Reads SectionCount from [Basic], then checks Section1 through SectionN and blanks each
        /// ExePath equal to this program's base directory. If SectionCount is missing or not a
        /// number, num stays 0 and nothing changes.
        /// </summary>
        private void DeleteExePathFromIniFile()
        {
            string FTDFgIni = @"C:\Users\Public\Documents\SelmerelTechSw\ET8132Debugger\FTProvisConf.ini";

            if (File.Exists(@FTDFgIni))
            {
                string sectionName = "";
                string curPath = AppDomain.CurrentDomain.BaseDirectory;
                // Capacities match the sizes passed to GetPrivateProfileString: 10 for the count,
                // 260 for a path.
                StringBuilder temp = new StringBuilder(10);
                StringBuilder temp2 = new StringBuilder(260);

                DllDebuggerAPI2.GetPrivateProfileString("Basic", "SectionCount", "", temp, 10u, FTDFgIni);
                int num;
                int.TryParse(temp.ToString(), out num);

                for (int i = 0; i < num; i++)
                {
                    sectionName = "Section" + (i + 1).ToString();

                    // Emptied before each read so text from the previous section cannot remain.
                    temp2.Remove(0, temp2.Length);
                    DllDebuggerAPI2.GetPrivateProfileString(sectionName, "ExePath", "", temp2, 260u, FTDFgIni);

                    // Exact, case-sensitive comparison, so the stored path must match
                    // BaseDirectory character for character, including any trailing separator.
                    if ((string.Compare(temp2.ToString(), curPath)) == 0)
                    {
                        DllDebuggerAPI2.WritePrivateProfileString(sectionName, "ExePath", "", FTDFgIni);
                    }
                }
            }
        }

        /// <summary>
        /// Appends a separated, time-stamped block to log\SInfo.log under the base directory;
        /// StreamWriter throws if the log folder does not exist.
        /// </summary>
        public void Log(string text)
        {
            string s = AppDomain.CurrentDomain.BaseDirectory + @"log\SInfo.log";

            StreamWriter w = new StreamWriter(@s, true);
            w.WriteLine("------------------------");
            w.WriteLine("Time:" + DateTime.Now.ToString());
            w.WriteLine(text);
            w.WriteLine("");
            w.Close();

        }

        /// <summary>
        /// Registered in InitializeComponent; writes the time and full exception to
        /// log\ErrInfo.log, then shows it.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string s = AppDomain.CurrentDomain.BaseDirectory + @"log\ErrInfo.log";

            StreamWriter w = new StreamWriter(@s, true);
            w.WriteLine("Time:" + DateTime.Now.ToString());
            w.WriteLine(e.Exception.ToString());
            w.Close();

            OutputDebugString("Exception:" + e.Exception.Message);
            System.Windows.MessageBox.Show(e.Exception.ToString(), "Exception");
            // Marking it handled keeps the dispatcher running instead of ending the application.
            e.Handled = true;  // 主线程不会退出
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(this.Application_DispatcherUnhandledException);


            System.Uri resourceLocater = new System.Uri("/ET8132Debugger;component/app.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static void Main()
        {
            // InitializeComponent must come before Run so the exception handler and app.xaml
            // resources are in place before OnStartup runs.
            IxbeZo.App app = new IxbeZo.App();
            app.InitializeComponent();
            app.Run();
        }
    }

    /// <summary>
    /// Status bar values grouped so a copy can be taken with Clone.
    /// </summary>
    public class StatusBarInfo : ICloneable  // 状态条的数据
    {
        public String DeviceStatus;
        public String Time;
        public System.Windows.Media.Brush StatusLight;
        public String MotorStatus;
        public double Progress;

        public object Clone()
        {
            // Shallow copy: the strings and the number are copied as values, but the same Brush
            // object is shared with the original.
            return this.MemberwiseClone();
        }
    }

}
