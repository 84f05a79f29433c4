/*
 * Edits a few special-register motor settings by writing each combo box's selected index, as a
 * byte, into m_sMotorParamCfg.m_eSpecialRegCfg. The new-function choice follows the main window's
 * slave ID and turns the other three combo boxes on or off.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    /// <summary>
    /// AdvancedWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedWindow : Window
    {
        #region 属性成员
        private MainWindow m_mainWindow;

        public MainWindow mainWindow
        {
            get { return m_mainWindow; }
            set { m_mainWindow = value; }
        }

        private ParamStructureDef m_motorParamCfg;

        /// <summary>
        /// Must be assigned before any selection handler runs, since every handler writes straight
        /// into it.
        /// </summary>
        public ParamStructureDef m_sMotorParamCfg
        {
            get { return m_motorParamCfg; }
            set { m_motorParamCfg = value; }
        }
        #endregion
        #region 方法成员
        public AdvancedWindow()
        {
            InitializeComponent();

            mainWindow = (MainWindow)Application.Current.MainWindow;
        }

        /// <summary>
        /// Cancelling the close and hiding the window keeps this instance and its selections for
        /// the next time it is shown.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion
        #region 事件响应
        public void comboBox_newFunc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A slave ID text that is not a hex value fitting in a byte is treated as any other ID.
            byte address;
            MainWindow.TryHexToByte(mainWindow.textBox_SlvID.Text, out address);
            // The user does not decide this choice; the slave ID does. ID 0x7f forces index 1 and
            // any other ID forces index 0. A changed index raises this handler again, and that
            // second pass computes the same index and stops.
            if (address == 0x7f)
                comboBox_newFunc.SelectedIndex = 1;
            else
                comboBox_newFunc.SelectedIndex = 0;

            byte temp = (byte)comboBox_newFunc.SelectedIndex;

            m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc = temp;

            // When the value is nonzero, the other three combo boxes are locked, and the bytes
            // they last wrote stay in the config.
            if(temp != 0)
            {
                comboBox_restaEn.IsEnabled = false;
                comboBox_IsdFwMd.IsEnabled = false;
                comboBox_lamd.IsEnabled = false;
            }
            else
            {
                comboBox_restaEn.IsEnabled = true;
                comboBox_IsdFwMd.IsEnabled = true;
                comboBox_lamd.IsEnabled = true;
            }
        }

        public void comboBox_restaEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no selection, SelectedIndex is -1, and the unchecked byte cast turns it into
            // 0xFF; the two handlers below behave the same way.
            m_sMotorParamCfg.m_eSpecialRegCfg.byRestaEn = (byte)comboBox_restaEn.SelectedIndex;
        }

        public void comboBox_IsdFwMd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdFwMd = (byte)comboBox_IsdFwMd.SelectedIndex;
        }

        public void comboBox_lamd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_eSpecialRegCfg.byLaMd = (byte)comboBox_lamd.SelectedIndex;
        }
        #endregion
    }
}
