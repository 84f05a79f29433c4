/*
 * Runs a secondary settings window that mirrors a group of main-window controls. The constructor
 * first takes the main window, then copies slider ranges and ticks and shares combo box items,
 * then binds each local control to its main-window counterpart through the CommonFunc helpers.
 * Last, it attaches the main window's own change handlers to the local controls, so edits here go
 * through the same handling as edits there. The compare-mode combo box is filled here and writes
 * to the main window in its own handler. Closing is cancelled, and the window is only hidden.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    /// <summary>
    /// OtherSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OtherSettingWindow : Window
    {
        /// <summary>
        /// Set once in the constructor; every copy, binding and handler in this class reads or
        /// writes through it.
        /// </summary>
        private MainWindow mainWindow = null;
        public AdvancedWindow adWindow = null;

        /// <summary>
        /// The order matters: ranges are copied before bindings are set, so a bound slider value is
        /// not coerced into the default Minimum and Maximum. Handlers are attached last, so value
        /// changes raised during setup do not run main-window logic.
        /// </summary>
        public OtherSettingWindow()
        {
            InitializeComponent();

            //
            // get ref to main window
            //
            mainWindow = (MainWindow)Application.Current.MainWindow;

            //
            // init UI
            //
            InitUIParam();

            //
            // set binding
            //
            SetBinding2MainWindowCtrl();

            //
            // delegate main window event
            //
            DelegateMainWindowEvent();
        }

        private void InitUIParam()
        {
            // ItemsSource points at the main combo box's Items collection itself, so both show the
            // same list and later changes to it appear here; this combo box's own Items can then
            // no longer be edited directly.
            comboBox_Seg7En.ItemsSource = mainWindow.comboBox_Seg7En.Items;

            // Each slider takes its Minimum, Maximum and Ticks from its main-window twin, so both
            // accept the same range and show the same tick marks.
            slider_SPDBw.Minimum = mainWindow.slider_SPDBw.Minimum;
            slider_SPDBw.Maximum = mainWindow.slider_SPDBw.Maximum;
            slider_SPDBw.Ticks = mainWindow.slider_SPDBw.Ticks;

            slider_LeadAngle.Minimum = mainWindow.slider_LeadAngle.Minimum;
            slider_LeadAngle.Maximum = mainWindow.slider_LeadAngle.Maximum;
            slider_LeadAngle.Ticks = mainWindow.slider_LeadAngle.Ticks;

            slider_EKNum.Minimum = mainWindow.slider_EKNum.Minimum;
            slider_EKNum.Maximum = mainWindow.slider_EKNum.Maximum;
            slider_EKNum.Ticks = mainWindow.slider_EKNum.Ticks;

            slider_DTSEL.Minimum = mainWindow.slider_DTSEL.Minimum;
            slider_DTSEL.Maximum = mainWindow.slider_DTSEL.Maximum;
            slider_DTSEL.Ticks = mainWindow.slider_DTSEL.Ticks;

            comboBox_RPDAlign.ItemsSource = mainWindow.comboBox_RPDAlign.Items;

            slider_AlignDuty.Minimum = mainWindow.slider_AlignDuty.Minimum;
            slider_AlignDuty.Maximum = mainWindow.slider_AlignDuty.Maximum;
            slider_AlignDuty.Ticks = mainWindow.slider_AlignDuty.Ticks;

            slider_AlignTime.Minimum = mainWindow.slider_AlignTime.Minimum;
            slider_AlignTime.Maximum = mainWindow.slider_AlignTime.Maximum;
            slider_AlignTime.Ticks = mainWindow.slider_AlignTime.Ticks;

            slider_UvpThr.Minimum = mainWindow.slider_UvpThr.Minimum;
            slider_UvpThr.Maximum = mainWindow.slider_UvpThr.Maximum;
            slider_UvpThr.Ticks = mainWindow.slider_UvpThr.Ticks;

            slider_OvpThr.Minimum = mainWindow.slider_OvpThr.Minimum;
            slider_OvpThr.Maximum = mainWindow.slider_OvpThr.Maximum;
            slider_OvpThr.Ticks = mainWindow.slider_OvpThr.Ticks;

            slider_TheCompSel.Minimum = mainWindow.slider_TheCompSel.Minimum;
            slider_TheCompSel.Maximum = mainWindow.slider_TheCompSel.Maximum;
            slider_TheCompSel.Ticks = mainWindow.slider_TheCompSel.Ticks;
            slider_LimitSel.Minimum = mainWindow.slider_LimitSel.Minimum;
            slider_LimitSel.Maximum = mainWindow.slider_LimitSel.Maximum;
            slider_LimitSel.Ticks = mainWindow.slider_LimitSel.Ticks;

            // Index 0 is UVW and index 1 is UV/UW; comboBox_cmpModsel_SelectionChanged relies on
            // this order.
            comboBox_cmpModsel.Items.Add("UVW");
            comboBox_cmpModsel.Items.Add("UV/UW");
            byte val = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel;
            // The stored byCmp0ModSel sets the starting choice: 12 selects UVW, and any other
            // value, such as 8 or 0, selects UV/UW.
            if (val == 12)
                comboBox_cmpModsel.SelectedIndex = 0;
            else
                comboBox_cmpModsel.SelectedIndex = 1;
        }

        /// <summary>
        /// Each call pairs a main-window control with the local control of the same name, and the
        /// first argument is always the main-window side.
        /// </summary>
        private void SetBinding2MainWindowCtrl()
        {
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_MfpEk3, textBox_MfpEk3);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_Seg7En, comboBox_Seg7En);
            CommonFunc.SetBinding2Slider(mainWindow.slider_SPDBw, slider_SPDBw);
            CommonFunc.SetBinding2Slider(mainWindow.slider_LeadAngle, slider_LeadAngle);
            CommonFunc.SetBinding2Slider(mainWindow.slider_EKNum, slider_EKNum);
            CommonFunc.SetBinding2Slider(mainWindow.slider_DTSEL, slider_DTSEL);

            // Radio groups are bound one button at a time, so every option here has its own link
            // to the matching main-window option.
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_StaIncTime_1s, radioButton_StaIncTime_1s);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_StaIncTime_2s, radioButton_StaIncTime_2s);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_StaIncTime_4s, radioButton_StaIncTime_4s);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_StaIncTime_6s, radioButton_StaIncTime_6s);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_ITripEn0, radioBtn_ITripEn0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_ITripEn1, radioBtn_ITripEn1);

            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_RPDAlign, comboBox_RPDAlign);
            CommonFunc.SetBinding2Slider(mainWindow.slider_AlignDuty, slider_AlignDuty);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_AlignDuty, textBlock_AlignDuty);
            CommonFunc.SetBinding2Slider(mainWindow.slider_AlignTime, slider_AlignTime);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_AlignTime, textBlock_AlignTime);

            CommonFunc.SetBinding2Slider(mainWindow.slider_UvpThr, slider_UvpThr);
            CommonFunc.SetBinding2Slider(mainWindow.slider_OvpThr, slider_OvpThr);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_UvpThr, textBox_UvpThr);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_OvpThr, textBox_OvpThr);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_EtcEn0, radioBtn_EtcEn0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_EtcEn1, radioBtn_EtcEn1);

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
        /// Only controls whose changes need main-window processing get handlers. The radio buttons,
        /// the four sliders bound first and the text boxes other than MfpEk3 are left to their
        /// bindings. The handlers receive this window's controls as sender.
        /// </summary>
        private void DelegateMainWindowEvent()
        {
            // MfpEk3 is checked only when focus leaves the box, which is why Window_Closing calls
            // the same handler itself.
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
        /// The window is hidden, not closed, so the same instance and its bindings can be shown
        /// again. The MFP EK3 text is pushed back on close because its handler runs only on
        /// LostFocus, which may not fire before closing; the main window's check then stores it or
        /// puts back the last value.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The text is copied before the call so the handler sees this window's entry; the
            // handler is called with null event args.
            mainWindow.textBox_MfpEk3.Text = this.textBox_MfpEk3.Text;
            mainWindow.textBox_MfpEk3_LostFocus(sender, null);

            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Index 0 (UVW) disables stack_ntcEn and selects the Cfg_Com0MdSel12 string in the main
        /// window's mode combo box. Any other index, including -1 for no selection, enables it and
        /// selects Cfg_Com0MdSel8. FindResource throws if the key is missing, and the cast requires
        /// the resource to be a string.
        /// </summary>
        private void comboBox_cmpModsel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_cmpModsel.SelectedIndex == 0)
            {
                stack_ntcEn.IsEnabled = false;
                mainWindow.comboBox_CmpModeSel.SelectedValue = (string)this.FindResource("Cfg_Com0MdSel12");
            }
            else
            {
                stack_ntcEn.IsEnabled = true;
                mainWindow.comboBox_CmpModeSel.SelectedValue = (string)this.FindResource("Cfg_Com0MdSel8");
            }
        }
    }
}
