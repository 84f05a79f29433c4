/*
 * Defines a nested enum on the main window that gives button option types fixed integer values.
 */
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Threading;

namespace IxbeZo
{
    public partial class MainWindow : Window
    {
        public enum E_BtnOptType
        {
            eBtn_OPT_DEBUG = 1,
            /// <summary>
            /// Gets 2 implicitly, one past the explicit 1 above.
            /// </summary>
            eBtn_OPT_STOP,
            /// <summary>
            /// Set explicitly to 19, so no member has the values 3 through 18.
            /// </summary>
            eBtn_OPT_ON_OFF_TEST = 19
        }
    }
}
