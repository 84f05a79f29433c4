/*
 * Declares static P/Invoke entry points for LRunas.dll and for the kernel32 INI profile functions,
 * and holds a reference to the application's main window taken in the constructor. The externs
 * need no instance; an instance only carries mainWindow.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace IxbeZo
{
    class DllDebuggerAPI2
    {
        //
        // 全局变量
        //
        MainWindow m_mainWindow;
        public MainWindow mainWindow
        {
            get { return this.m_mainWindow; }
            set { this.m_mainWindow = value; }
        }

        /// <summary>
        /// Application.Current.MainWindow is cast directly: a null main window yields null, and a
        /// window of another type throws InvalidCastException.
        /// </summary>
        public DllDebuggerAPI2()
        {
            //
            // get ref to main window
            //
            mainWindow = (MainWindow)Application.Current.MainWindow;
        }

        /// <summary>
        /// The A variant below uses CharSet.Ansi, which marshals strings as ANSI, while the
        /// W variant marshals them as Unicode.
        /// </summary>
        [DllImport("LRunas.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int RunasUserW(string lpwszUserName, string lpwszUserPsw, string lpwszCmdLine, string lpwszParam, bool bAdminPrivilege, bool bRemember, bool bForceDisplayInterface);

        [DllImport("LRunas.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int RunasUserA(string lpwszUserName, string lpwszUserPsw, string lpwszCmdLine, string lpwszParam, bool bAdminPrivilege, bool bRemember, bool bForceDisplayInterface);

        /// <summary>
        /// bool returns and parameters use the default Win32 BOOL marshaling, a 4-byte integer
        /// where any non-zero value means true.
        /// </summary>
        [DllImport("LRunas.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsUserAdminPrivilege();
        /// <summary>
        /// No CharSet is given, so strings marshal as ANSI; nSize tells the function how many
        /// characters the StringBuilder may take, while the next overload returns raw bytes that
        /// the caller decodes.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, uint nSize, string lpFileName);
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string defVal, byte[] retVal, int size, string filePath);
        /// <summary>
        /// The section comes back as key=value strings, each ending in a null, with an extra null
        /// after the last one; SetLastError lets callers read the failure code through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileSection(string lpAppName, byte[] lpReturnedString, uint nSize, string lpFileName);


        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
    }
}
