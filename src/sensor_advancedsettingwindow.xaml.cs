/*
 * Shows a second view of some sensor and FOC settings that also exist on the main window. The
 * constructor copies the main controls' items, ranges and ticks, binds each local control to its
 * counterpart, and then routes some local change events to the main window's own handlers. Most
 * settings here therefore stay in step with the main window, and the main window holds the logic.
 * Closing only hides the window, so the same instance, with its bindings and handlers, is reused.
 */
using System.Windows;
using System.Windows.Controls;
using NPOI.HSSF.UserModel;
namespace IxbeZo
{
    /// <summary>
    /// sensor_AdvancedSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class Sensor_AdvancedSettingWindow : Window
    {
        /// <summary>
        /// Taken from Application.Current.MainWindow, which must be a MainWindow or the cast
        /// throws.
        /// </summary>
        MainWindow mainWindow;

        /// <summary>
        /// The order matters. Ranges and items are copied before the bindings exist, and handlers
        /// are attached last, so changes raised during setup never reach the main window's
        /// handlers.
        /// </summary>
        public Sensor_AdvancedSettingWindow()
        {
            InitializeComponent();

            mainWindow = (MainWindow)Application.Current.MainWindow;

            InitUIParam();

            SetBinding2MainWindowCtrl();

            DelegateMainWindowEvent();
        }
        /// <summary>
        /// Hiding instead of closing keeps this instance alive, so its bindings and attached
        /// handlers survive for the next time it is shown.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// The ranges must be set before binding because a Slider coerces its Value into
        /// Minimum..Maximum. With the default Maximum of 10, an incoming value of 50 would become
        /// 10.
        /// </summary>
        private void InitUIParam()
        {
            // The combo box uses the main combo box's own item collection as its source, so both
            // lists show the same entries.
            comboBox_Seg7En.ItemsSource = mainWindow.comboBox_Seg7En.Items;         //段数设置

            slider_SPDBw.Minimum = mainWindow.slider_SPDBw.Minimum;                 //速度带宽
            slider_SPDBw.Maximum = mainWindow.slider_SPDBw.Maximum;
            slider_SPDBw.Ticks = mainWindow.slider_SPDBw.Ticks;

            slider_TSMIN.Minimum = mainWindow.slider_TSMIN.Minimum;                 //续流时间
            slider_TSMIN.Maximum = mainWindow.slider_TSMIN.Maximum;
            slider_TSMIN.Ticks = mainWindow.slider_TSMIN.Ticks;

            slider_EFreQMin.Minimum = mainWindow.slider_EFreQMin.Minimum;           //电频率转速切换值
            slider_EFreQMin.Maximum = mainWindow.slider_EFreQMin.Maximum;
            slider_EFreQMin.Ticks = mainWindow.slider_EFreQMin.Ticks;

            comboBox_FaultRestoreTimes.ItemsSource = mainWindow.comboBox_FaultRestoreTimes.Items;    //故障恢复时长

            slider_UvpThr.Minimum = mainWindow.slider_UvpThr.Minimum;                   //欠压阈值
            slider_UvpThr.Maximum = mainWindow.slider_UvpThr.Maximum;
            slider_UvpThr.Ticks = mainWindow.slider_UvpThr.Ticks;

            slider_OvpThr.Minimum = mainWindow.slider_OvpThr.Minimum;                   //过压阈值
            slider_OvpThr.Maximum = mainWindow.slider_OvpThr.Maximum;
            slider_OvpThr.Ticks = mainWindow.slider_OvpThr.Ticks;

            //--------FOC---------            
            slider_TheCompSel.Minimum = mainWindow.slider_TheCompSel.Minimum;           //Theta角引导补偿
            slider_TheCompSel.Maximum = mainWindow.slider_TheCompSel.Maximum;
            slider_TheCompSel.Ticks = mainWindow.slider_TheCompSel.Ticks;

            slider_LimitSel.Minimum = mainWindow.slider_LimitSel.Minimum;               //通用电流限制
            slider_LimitSel.Maximum = mainWindow.slider_LimitSel.Maximum;
            slider_LimitSel.Ticks = mainWindow.slider_LimitSel.Ticks;           
        }

        /// <summary>
        /// Each local control is paired with the main window control of the same name. The speed
        /// band, freewheel time and frequency-switch sliders, the radio buttons and the two
        /// threshold text boxes rely on these bindings alone, since no handler is attached to them
        /// below.
        /// </summary>
        private void SetBinding2MainWindowCtrl()
        {
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_Seg7En, comboBox_Seg7En);                    //段数设置

            CommonFunc.SetBinding2Slider(mainWindow.slider_TSMIN, slider_TSMIN);                            //续流时间
            CommonFunc.SetBinding2Slider(mainWindow.slider_SPDBw, slider_SPDBw);                            //速度带宽            
            CommonFunc.SetBinding2Slider(mainWindow.slider_EFreQMin, slider_EFreQMin);                      //电频转转速切换

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_0x, radioButton_CloSpeed_0x);    //速度控制频率
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_1x, radioButton_CloSpeed_1x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_2x, radioButton_CloSpeed_2x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_4x, radioButton_CloSpeed_4x);

            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FaultRestoreTimes, comboBox_FaultRestoreTimes); //故障恢复时长
            CommonFunc.SetBinding2Slider(mainWindow.slider_UvpThr, slider_UvpThr);                          //欠压阈值
            CommonFunc.SetBinding2Slider(mainWindow.slider_OvpThr, slider_OvpThr);                          //过压阈值
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_UvpThr, textBox_UvpThr);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_OvpThr, textBox_OvpThr);

            //--------FOC---------
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel0, radioBtn_CarrierSel0);   //PWM载波频率随温度变化调整比例--CarrierSel
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel1, radioBtn_CarrierSel1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel2, radioBtn_CarrierSel2);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel3, radioBtn_CarrierSel3);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel0, radioBtn_McOffSel0);       //PWM-OFF计数值--McOffSel
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel1, radioBtn_McOffSel1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel2, radioBtn_McOffSel2);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel3, radioBtn_McOffSel3);

            CommonFunc.SetBinding2Slider(mainWindow.slider_TheCompSel, slider_TheCompSel);                  //Theta角引导补偿
            CommonFunc.SetBinding2Slider(mainWindow.slider_LimitSel, slider_LimitSel);                      //通用电流限制            
        }

        /// <summary>
        /// Changes made here run the main window's handlers. This applies only to the segment
        /// count, fault-restore time, both voltage thresholds, the theta compensation and the
        /// current limit.
        /// </summary>
        private void DelegateMainWindowEvent()
        {
            //--------公有参数设置---------
            comboBox_Seg7En.SelectionChanged += new SelectionChangedEventHandler(mainWindow.comboBox_Seg7En_SelectionChanged);
            comboBox_FaultRestoreTimes.SelectionChanged += new SelectionChangedEventHandler(mainWindow.comboBox_FaultRestoreTimes_SelectionChanged);
            slider_UvpThr.ValueChanged += new RoutedPropertyChangedEventHandler<double>(mainWindow.slider_UvpThr_ValueChanged);
            slider_OvpThr.ValueChanged += new RoutedPropertyChangedEventHandler<double>(mainWindow.slider_OvpThr_ValueChanged);

            //--------FOC---------
            slider_TheCompSel.ValueChanged += new RoutedPropertyChangedEventHandler<double>(mainWindow.slider_TheCompSel_ValueChanged);
            slider_LimitSel.ValueChanged += new RoutedPropertyChangedEventHandler<double>(mainWindow.slider_LimitSel_ValueChanged);
        }
    }
}
