/*
 * Shows a second window of advanced settings whose controls mirror controls on the application's
 * main window. The constructor fetches the main window and copies each slider's range and ticks
 * and each combo box's items from its twin there. It then links every control pair through
 * CommonFunc helpers and routes some of this window's events to the main window's own handlers, so
 * an edit here runs the same code as an edit there. Closing is cancelled and the window is only
 * hidden, after the EK3 text box value is pushed back to the main window.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    /// <summary>
    /// AdvancedSettingWindow.xaml 的互動邏輯
    /// </summary>
    public partial class AdvancedSettingWindow : Window
    {
        /// <summary>
        /// Cached in the constructor from Application.Current.MainWindow, and every other method
        /// reads controls or handlers through it, so it must be set before InitUIParam runs. The
        /// cast throws if the application's main window is some other class.
        /// </summary>
        private MainWindow mainWindow;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AdvancedSettingWindow()
        {
            InitializeComponent();
            mainWindow = (MainWindow)Application.Current.MainWindow;

            // The order matters. Ranges and item sources are copied before any control pair is
            // linked, because a Slider coerces its Value into Minimum..Maximum and linking first
            // could clip a main-window value to this slider's default range. Event handlers are
            // attached last.
            InitUIParam();
            SetBinding2MainWindowCtrl();
            DelegateMainWindowEvent();
        }

        private void InitUIParam()
        {
            // ItemsSource is pointed at the main combo box's own Items collection, so both lists
            // show the same entries and a given SelectedIndex means the same item in each.
            comboBox_Seg7En.ItemsSource = mainWindow.comboBox_Seg7En.Items;

            //Angle passing
            slider_LeadAngle.Minimum = mainWindow.slider_LeadAngle.Minimum;
            // Each slider pair below repeats the same three-line pattern of Minimum, Maximum and
            // Ticks. A slider added to both windows needs a block here as well as a line in
            // SetBinding2MainWindowCtrl.
            slider_LeadAngle.Maximum = mainWindow.slider_LeadAngle.Maximum;
            slider_LeadAngle.Ticks = mainWindow.slider_LeadAngle.Ticks;

            //EK
            slider_EKNum.Minimum = mainWindow.slider_EKNum.Minimum;
            slider_EKNum.Maximum = mainWindow.slider_EKNum.Maximum;
            slider_EKNum.Ticks = mainWindow.slider_EKNum.Ticks;

            //TSMIN
            slider_TSMIN.Minimum = mainWindow.slider_TSMIN.Minimum;
            slider_TSMIN.Maximum = mainWindow.slider_TSMIN.Maximum;
            slider_TSMIN.Ticks = mainWindow.slider_TSMIN.Ticks;

            //DTSEL
            slider_DTSEL.Minimum = mainWindow.slider_DTSEL.Minimum;
            slider_DTSEL.Maximum = mainWindow.slider_DTSEL.Maximum;
            slider_DTSEL.Ticks = mainWindow.slider_DTSEL.Ticks;

            comboBox_RPDAlign.ItemsSource = mainWindow.comboBox_RPDAlign.Items;

            //RPD1_2
            slider_RPD12.Minimum = mainWindow.slider_RPD12.Minimum;
            slider_RPD12.Maximum = mainWindow.slider_RPD12.Maximum;
            slider_RPD12.Ticks = mainWindow.slider_RPD12.Ticks;

            //Align duty
            slider_AlignDuty.Minimum = mainWindow.slider_AlignDuty.Minimum;
            slider_AlignDuty.Maximum = mainWindow.slider_AlignDuty.Maximum;
            slider_AlignDuty.Ticks = mainWindow.slider_AlignDuty.Ticks;

            //Align time
            slider_AlignTime.Minimum = mainWindow.slider_AlignTime.Minimum;
            slider_AlignTime.Maximum = mainWindow.slider_AlignTime.Maximum;
            slider_AlignTime.Ticks = mainWindow.slider_AlignTime.Ticks;

            //RPD2_1
            slider_RPD21.Minimum = mainWindow.slider_RPD21.Minimum;
            slider_RPD21.Maximum = mainWindow.slider_RPD21.Maximum;
            slider_RPD21.Ticks = mainWindow.slider_RPD21.Ticks;

            //UvpThr
            slider_UvpThr.Minimum = mainWindow.slider_UvpThr.Minimum;
            slider_UvpThr.Maximum = mainWindow.slider_UvpThr.Maximum;
            slider_UvpThr.Ticks = mainWindow.slider_UvpThr.Ticks;

            //OvpThr
            slider_OvpThr.Minimum = mainWindow.slider_OvpThr.Minimum;
            slider_OvpThr.Maximum = mainWindow.slider_OvpThr.Maximum;
            slider_OvpThr.Ticks = mainWindow.slider_OvpThr.Ticks;

            //theComp
            slider_TheCompSel.Minimum = mainWindow.slider_TheCompSel.Minimum;
            slider_TheCompSel.Maximum = mainWindow.slider_TheCompSel.Maximum;
            slider_TheCompSel.Ticks = mainWindow.slider_TheCompSel.Ticks;

            //limit
            slider_LimitSel.Minimum = mainWindow.slider_LimitSel.Minimum;
            slider_LimitSel.Maximum = mainWindow.slider_LimitSel.Maximum;
            slider_LimitSel.Ticks = mainWindow.slider_LimitSel.Ticks;
        }

        /// <summary>
        /// Links each control here to its twin on the main window, passing the main window's
        /// control first and this window's control second in every call. Radio buttons are linked
        /// one by one, so each option in a group has its own pair. The RPD12, AlignDuty, AlignTime
        /// and RPD21 sliders also get their text blocks linked, and UvpThr and OvpThr get their
        /// text boxes.
        /// </summary>
        private void SetBinding2MainWindowCtrl()
        {
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_MfpEk3, textBox_MfpEk3);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_Seg7En, comboBox_Seg7En);
            CommonFunc.SetBinding2Slider(mainWindow.slider_TSMIN, slider_TSMIN);

            CommonFunc.SetBinding2Slider(mainWindow.slider_LeadAngle, slider_LeadAngle);
            CommonFunc.SetBinding2Slider(mainWindow.slider_EKNum, slider_EKNum);
            CommonFunc.SetBinding2Slider(mainWindow.slider_DTSEL, slider_DTSEL);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_StaIncTime_1s, radioButton_StaIncTime_1s);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_StaIncTime_2s, radioButton_StaIncTime_2s);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_StaIncTime_4s, radioButton_StaIncTime_4s);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_StaIncTime_6s, radioButton_StaIncTime_6s);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_RPDAlign, comboBox_RPDAlign);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_RPD10_6us, radioBtn_RPD10_6us);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_RPD10_4us, radioBtn_RPD10_4us);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_RPD11_2us, radioBtn_RPD11_2us);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_RPD11_4us, radioBtn_RPD11_4us);

            CommonFunc.SetBinding2Slider(mainWindow.slider_RPD12, slider_RPD12);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_RPD12, textBlock_RPD12);

            CommonFunc.SetBinding2Slider(mainWindow.slider_AlignDuty, slider_AlignDuty);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_AlignDuty, textBlock_AlignDuty);

            CommonFunc.SetBinding2Slider(mainWindow.slider_AlignTime, slider_AlignTime);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_AlignTime, textBlock_AlignTime);

            CommonFunc.SetBinding2Slider(mainWindow.slider_RPD21, slider_RPD21);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_RPD21, textBlock_RPD21);

            CommonFunc.SetBinding2Slider(mainWindow.slider_UvpThr, slider_UvpThr);
            CommonFunc.SetBinding2Slider(mainWindow.slider_OvpThr, slider_OvpThr);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_UvpThr, textBox_UvpThr);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_OvpThr, textBox_OvpThr);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel0, radioBtn_CarrierSel0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel1, radioBtn_CarrierSel1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel2, radioBtn_CarrierSel2);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel3, radioBtn_CarrierSel3);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel0, radioBtn_McOffSel0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel1, radioBtn_McOffSel1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel2, radioBtn_McOffSel2);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel3, radioBtn_McOffSel3);

            CommonFunc.SetBinding2Slider(mainWindow.slider_TheCompSel, slider_TheCompSel);
            CommonFunc.SetBinding2Slider(mainWindow.slider_LimitSel, slider_LimitSel);
        }

        /// <summary>
        /// Subscribes the main window's handlers to this window's controls, so each handler runs
        /// with this window's control as sender. Only the text box, the two combo boxes and the six
        /// sliders listed here are subscribed; the other sliders and the radio buttons get no
        /// handler from this method. It runs once per instance, from the constructor.
        /// </summary>
        private void DelegateMainWindowEvent()
        {
            textBox_MfpEk3.LostFocus += mainWindow.textBox_MfpEk3_LostFocus;
            comboBox_Seg7En.SelectionChanged += mainWindow.comboBox_Seg7En_SelectionChanged;
            comboBox_RPDAlign.SelectionChanged += mainWindow.comboBox_RPDAlign_SelectionChanged;

            slider_AlignDuty.ValueChanged += mainWindow.slider_AlignDuty_ValueChanged;
            slider_AlignTime.ValueChanged += mainWindow.slider_AlignTime_ValueChanged;
            slider_UvpThr.ValueChanged += mainWindow.slider_UvpThr_ValueChanged;
            slider_OvpThr.ValueChanged += mainWindow.slider_OvpThr_ValueChanged;
            slider_TheCompSel.ValueChanged += mainWindow.slider_TheCompSel_ValueChanged;
            slider_LimitSel.ValueChanged += mainWindow.slider_LimitSel_ValueChanged;
        }

        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {        
            // The text is copied before the handler is called so the main window's check sees the
            // value typed here; the handler is given null event args.
            mainWindow.textBox_MfpEk3.Text = this.textBox_MfpEk3.Text;
            // The main window's own check stores a valid value, or shows a message and puts back
            // the last value when the text is empty, not a number or out of range.
            mainWindow.textBox_MfpEk3_LostFocus(sender, null);
            //其他的高级参数在用户点击高级窗口的对应控件时都会实时发送到主窗体，所以这里只需给主窗口发送EK3
            
            e.Cancel = true;
            // Cancelling the close and hiding the window keeps this instance, its links and its
            // subscriptions alive, so the same window can be shown again. A WPF window that has
            // actually closed cannot be shown again.
            this.Visibility = Visibility.Hidden;
        }
    }
}
