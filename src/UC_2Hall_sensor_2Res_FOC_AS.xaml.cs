/*
 * A WPF user control that mirrors a group of Hall, motor-hardware, FOC and run-configuration
 * controls owned by the main window. The constructor runs these steps in order. It copies item
 * lists and slider ranges from the main window's matching controls, then binds each local control
 * to its main-window twin through CommonFunc. It then routes local events to the main window's own
 * handlers, so edits here reach the same shared state as edits made there. The control itself
 * keeps only two fields in that shared configuration: byOcpDa in m_sOtherParamS5Cfg, with a 0–5 V
 * readout of it, and byHallModsel in m_sHallParamCfg.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxbeZo
{
    /// <summary>
    /// UC_2Hall_sensor_2Res_FOC_AS.xaml 的交互逻辑
    /// </summary>
    public partial class UC_2Hall_sensor_2Res_FOC_AS : UserControl
    {
        /// <summary>
        /// Set once in the constructor from Application.Current.MainWindow; every other method
        /// reads and writes configuration through it, so it must be assigned before the init steps
        /// run.
        /// </summary>
        MainWindow mainWindow;
        /// <summary>
        /// Created once in the constructor and reused by every click of the Advanced button.
        /// </summary>
        Sensor_AdvancedSettingWindow m_Sensor_AdvancedSettingWin = null;
        public UC_2Hall_sensor_2Res_FOC_AS()
        {
            // Must run first: it creates the named child controls that all later steps read or
            // wire up.
            this.InitializeComponent();
            mainWindow = (MainWindow)Application.Current.MainWindow;

            // Ranges are copied before binding because WPF coerces a slider's Value into its
            // Minimum–Maximum range; binding against the default range could clamp the value taken
            // from the main window.
            InitUIParam();
            SetBinding2MainWindowCtrl();
            // Handlers are attached after binding, so value changes raised while the bindings are
            // first set up do not reach the main window's handlers.
            DelegateMainWindowEvent();
            // Must run after mainWindow is set, since it reads byHallModsel from the main window's
            // configuration.
            InitHallMosel();
            m_Sensor_AdvancedSettingWin = new Sensor_AdvancedSettingWindow();
        }

        /// <summary>
        /// Each combo box shares the main window's Items collection as its ItemsSource, so both
        /// lists show the same entries. Slider Minimum, Maximum and Ticks are copied once here, and
        /// later changes on the main window are not mirrored.
        /// </summary>
        private void InitUIParam()
        {
            //Hall Parameters
            this.comboBox_HallMode.ItemsSource = mainWindow.comboBox_HallMode.Items;
            this.slider_HallLockSel.Minimum = mainWindow.slider_HallLockSel.Minimum;
            this.slider_HallLockSel.Maximum = mainWindow.slider_HallLockSel.Maximum;
            this.slider_HallLockSel.Ticks = mainWindow.slider_HallLockSel.Ticks;
            this.slider_HallSwiMd.Minimum = mainWindow.slider_HallSwiMd.Minimum;
            this.slider_HallSwiMd.Maximum = mainWindow.slider_HallSwiMd.Maximum;
            this.slider_HallSwiMd.Ticks = mainWindow.slider_HallSwiMd.Ticks;

            //Motor Hardware Parameters
            this.comboBox_FanDaBeiShu.ItemsSource = mainWindow.comboBox_FanDaBeiShu.Items;

            //FOC parameters
            this.comboBox_RSDMode.ItemsSource = mainWindow.comboBox_RSDMode.Items;
            this.comboBox_SpdCtrlMD.ItemsSource = mainWindow.comboBox_SpdCtrlMD.Items;
            this.slider_BaseFreq.Minimum = mainWindow.slider_BaseFreq.Minimum;
            this.slider_BaseFreq.Maximum = mainWindow.slider_BaseFreq.Maximum;
            this.slider_BaseFreq.Ticks = mainWindow.slider_BaseFreq.Ticks;
            this.slider_DTSEL.Minimum = mainWindow.slider_DTSEL.Minimum;
            this.slider_DTSEL.Maximum = mainWindow.slider_DTSEL.Maximum;
            this.slider_DTSEL.Ticks = mainWindow.slider_DTSEL.Ticks;
            this.slider_StaticSpeed.Minimum = mainWindow.slider_StaticSpeed.Minimum;
            this.slider_StaticSpeed.Maximum = mainWindow.slider_StaticSpeed.Maximum;
            this.slider_StaticSpeed.Ticks = mainWindow.slider_StaticSpeed.Ticks;

            //Run configuration
            this.comboBox_ContrlMode.ItemsSource = mainWindow.comboBox_ContrlMode.Items;
            this.slider_WOutMax.Minimum = mainWindow.slider_WOutMax.Minimum;
            this.slider_WOutMax.Maximum = mainWindow.slider_WOutMax.Maximum;
            this.slider_WOutMax.Ticks = mainWindow.slider_WOutMax.Ticks;
            this.slider_StbInc.Minimum = mainWindow.slider_StbInc.Minimum;
            this.slider_StbInc.Maximum = mainWindow.slider_StbInc.Maximum;
            this.slider_StbInc.Ticks = mainWindow.slider_StbInc.Ticks;
            this.slider_StaInc.Minimum = mainWindow.slider_StaInc.Minimum;
            this.slider_StaInc.Maximum = mainWindow.slider_StaInc.Maximum;
            this.slider_StaInc.Ticks = mainWindow.slider_StaInc.Ticks;
            this.comboBox_FgDiv.ItemsSource = mainWindow.comboBox_FgDiv.Items;
            this.comboBox_FgMul.ItemsSource = mainWindow.comboBox_FgMul.Items;
        }

        /// <summary>
        /// Each CommonFunc helper takes the main-window control first and the local one second;
        /// there is one helper per control type.
        /// </summary>
        private void SetBinding2MainWindowCtrl()
        {
            //Hall parameters
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_HallMode, comboBox_HallMode);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd0, radioBtn_HallComMd0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd1, radioBtn_HallComMd1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd0, radioBtn_HallComMd0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd1, radioBtn_HallComMd1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd3, radioBtn_HallComMd3);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd2, radioBtn_HallComMd2);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Hall0RevDis, radioBtn_Hall0RevDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Hall0RevEn, radioBtn_Hall0RevEn);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Hall1RevDis, radioBtn_Hall1RevDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Hall1RevEn, radioBtn_Hall1RevEn);
            CommonFunc.SetBinding2Slider(mainWindow.slider_HallLockSel, slider_HallLockSel);
            CommonFunc.SetBinding2Slider(mainWindow.slider_HallSwiMd, slider_HallSwiMd);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_HallSwiMd, textBlock_HallSwiMd);

            //Motor Hardware Parameters
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_JiDuiShu, textBox_JiDuiShu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DianZu, textBox_DianZu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DianGan, textBox_DianGan);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_FanDianDongShi, textBox_FanDianDongShi);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_CaiYandDianZu, textBox_CaiYandDianZu);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FanDaBeiShu, comboBox_FanDaBeiShu);

            //FOC parameters
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_AtoBw, textBox_AtoBw);
            CommonFunc.SetBinding2Slider(mainWindow.slider_BaseFreq, slider_BaseFreq);
            CommonFunc.SetBinding2Slider(mainWindow.slider_DTSEL, slider_DTSEL);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_RSDMode, comboBox_RSDMode);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StaticSpeed, slider_StaticSpeed);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_StaticSpeed, textBlock_StaticSpeed);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_SpdCtrlMD, comboBox_SpdCtrlMD);

            //Run configuration
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_ContrlMode, comboBox_ContrlMode);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_StartCurrent, textBox_StartCurrent);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_StartDuty30, textBox_StartDuty30);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DQKp, textBox_DQKp);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DQKi, textBox_DQKi);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_WKp, textBox_WKp);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_WKi, textBox_WKi);
            CommonFunc.SetBinding2Slider(mainWindow.slider_WOutMax, slider_WOutMax);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_WOutMax, textBlock_WOutMax);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StbInc, slider_StbInc);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StaInc, slider_StaInc);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgDiv, comboBox_FgDiv);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgMul, comboBox_FgMul);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OcpDis0, radioBtn_OcpDis0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OcpDis1, radioBtn_OcpDis1);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_OcpDa, textBox_OcpDa);
            // Called after the OCP DA text box is bound, so the initial voltage readout uses the
            // value already shown in the box.
            ShowOcpDaVoltage(textBox_OcpDa.Text);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DirInv0, radioBtn_DirInv0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DirInv1, radioBtn_DirInv1);
        }

        /// <summary>
        /// The main window's handlers will get this control's elements as sender. Some bound
        /// controls get no handler here and rely on the binding alone: the HallComMd and
        /// OcpDis/DirInv radio buttons, the DTSEL, StbInc and StaInc sliders, and the text blocks.
        /// </summary>
        private void DelegateMainWindowEvent()
        {
            //Hall parameters
            comboBox_HallMode.SelectionChanged += mainWindow.comboBox_HallMode_SelectionChanged;
            radioBtn_Hall0RevDis.Checked += mainWindow.radioBtn_Hall0RevDis_Checked;
            radioBtn_Hall0RevEn.Checked += mainWindow.radioBtn_Hall0RevEn_Checked;
            radioBtn_Hall1RevDis.Checked += mainWindow.radioBtn_Hall1RevDis_Checked;
            radioBtn_Hall1RevEn.Checked += mainWindow.radioBtn_Hall1RevEn_Checked;
            slider_HallLockSel.ValueChanged += mainWindow.slider_HallLockSel_ValueChanged;
            slider_HallSwiMd.ValueChanged += mainWindow.slider_HallSwiMd_ValueChanged;

            //Motor Hardware Parameters
            textBox_JiDuiShu.LostFocus += mainWindow.textBox_JiDuiShu_LostFocus;
            textBox_JiDuiShu.KeyDown += mainWindow.textBox_JiDuiShu_KeyDown;
            textBox_DianZu.LostFocus += mainWindow.textBox_DianZu_LostFocus;
            textBox_DianGan.LostFocus += mainWindow.textBox_DianGan_LostFocus;
            textBox_FanDianDongShi.LostFocus += mainWindow.textBox_FanDianDongShi_LostFocus;
            textBox_CaiYandDianZu.LostFocus += mainWindow.textBox_CaiYandDianZu_LostFocus;
            comboBox_FanDaBeiShu.SelectionChanged += mainWindow.comboBox_FanDaBeiShu_SelectionChanged;

            //FOC parameters
            textBox_AtoBw.LostFocus += mainWindow.textBox_AtoBw_LostFocus;
            slider_BaseFreq.ValueChanged += mainWindow.slider_BaseFreq_ValueChanged;
            comboBox_RSDMode.SelectionChanged += mainWindow.comboBox_RSDMode_SelectionChanged;
            slider_StaticSpeed.ValueChanged += mainWindow.slider_StaticSpeed_ValueChanged;

            //Run configuration
            comboBox_FgDiv.SelectionChanged += mainWindow.comboBox_FgDiv_SelectionChanged;
            comboBox_FgMul.SelectionChanged += mainWindow.comboBox_FgMul_SelectionChanged;
            comboBox_SpdCtrlMD.SelectionChanged += mainWindow.comboBox_SpdCtrlMD_SelectionChanged;
            comboBox_ContrlMode.SelectionChanged += mainWindow.comboBox_ContrlMode_SelectionChanged;

            textBox_StartCurrent.LostFocus += mainWindow.textBox_StartCurrent_LostFocus;
            textBox_StartDuty30.LostFocus += mainWindow.textBox_StartDuty30_LostFocus;
            textBox_DQKp.LostFocus += mainWindow.textBox_DQKp_LostFocus;
            textBox_DQKi.LostFocus += mainWindow.textBox_DQKi_LostFocus;
            textBox_WKp.LostFocus += mainWindow.textBox_WKp_LostFocus;
            textBox_WKi.LostFocus += mainWindow.textBox_WKi_LostFocus;
            slider_WOutMax.ValueChanged += mainWindow.slider_WOutMax_ValueChanged;
            textBox_OcpDa.LostFocus += mainWindow.textBox_OcpDa_LostFocus;
            textBox_OcpDa.KeyDown += mainWindow.textBox_OcpDa_KeyDown;
        }

        /// <summary>
        /// Converts the 0–255 register text to a 0–5 V readout. For example, "128" gives 128/255*5
        /// = 2.5098, shown as "2.510". If TryParse fails (empty, non-numeric, or out of byte range
        /// such as "300"), ocpDa is 0 and the readout is 0.000.
        /// </summary>
        public void ShowOcpDaVoltage(string ocpDaText)
        {
            byte ocpDa = 0;
            Byte.TryParse(ocpDaText, out ocpDa);
            // The 255.0 literal makes this a floating-point division; with integer division every
            // value below 255 would yield 0.
            double voltage = ocpDa / 255.0 * 5.0;

            Span spanOcpDaVoltage = new Span() { FontSize = 10 };
            spanOcpDaVoltage.Inlines.Add(new Run("voltage: ") { Foreground = Brushes.Gray });
            spanOcpDaVoltage.Inlines.Add(new Run(voltage.ToString("0.000")) { Foreground = Brushes.Chocolate });
            spanOcpDaVoltage.Inlines.Add(new Run(" v") { Foreground = Brushes.Gray });
            // Clearing first makes repeated calls replace the readout instead of appending another
            // span.
            textBlock_OcpDa_Voltage.Inlines.Clear();
            textBlock_OcpDa_Voltage.Inlines.Add(spanOcpDaVoltage);
        }

        /// <summary>
        /// Validates the OCP DA text, stores it in m_sOtherParamS5Cfg.byOcpDa and refreshes the
        /// readout. Byte.Parse throws for empty, non-numeric or out-of-range text (e.g. "256" or
        /// "-1"), which lands in the catch block and marks the input as bad.
        /// </summary>
        public void CheckOcpDaInputValid()
        {
            int check = 0;
            byte ocpDa = 0;

            string strOcpDa = textBox_OcpDa.Text;
            try
            {
                ocpDa = Byte.Parse(strOcpDa);
                if (ocpDa > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    check = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                check = 1;
            }

            if (check == 1)
            {
                // On bad input the box shows the stored config value when defaults are loaded,
                // otherwise "0". The config is then written with the same value the box shows.
                if (mainWindow.m_byIsLoadDefault == 1)
                {
                    // With defaults loaded, the stored value is written back into the box.
                    // Otherwise ocpDa is still 0 after the failed parse, so the config receives 0
                    // to match the "0" text.
                    ocpDa = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa;
                    textBox_OcpDa.Text = ocpDa.ToString();
                }
                else 
                    textBox_OcpDa.Text = "0";
            }
            // Runs for both valid and invalid input, so the config always ends up holding the
            // value that the box displays.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = ocpDa;  
            // Re-reads the box text rather than reusing ocpDa, so the readout matches exactly what
            // the user now sees.
            ShowOcpDaVoltage(textBox_OcpDa.Text);
        }

        private void btn_Advanced_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog is modal, so the user cannot return to this control until the settings
            // window closes.
            m_Sensor_AdvancedSettingWin.ShowDialog();
        }

        /// <summary>
        /// Selecting the Hall IC option stores 0 and sets the main window's comparator-mode combo
        /// to the string resource Cfg_Com0MdSel0. FindResource throws if that key is not found.
        /// </summary>
        private void radioBtn_HallIC_Checked(object sender, RoutedEventArgs e)
        {
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel = 0;
            mainWindow.comboBox_CmpModeSel.SelectedValue = (string)FindResource("Cfg_Com0MdSel0");
        }

        /// <summary>
        /// Counterpart of the Hall IC handler: it stores 1 and selects the Cfg_Com0MdSel8 resource
        /// string.
        /// </summary>
        private void radioBtn_HallSensor_Checked(object sender, RoutedEventArgs e)
        {
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel = 1;
            mainWindow.comboBox_CmpModeSel.SelectedValue = (string)FindResource("Cfg_Com0MdSel8");
        }

        /// <summary>
        /// Enter only refreshes the voltage preview; validation and the config write happen on
        /// LostFocus through CheckOcpDaInputValid.
        /// </summary>
        private void textBox_OcpDa_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ShowOcpDaVoltage(textBox_OcpDa.Text);
            }
        }

        private void textBox_OcpDa_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus is the point where typed OCP DA text is validated and committed to the
            // configuration.
            CheckOcpDaInputValid();
        }

        /// <summary>
        /// Sets the radio buttons from the stored mode: 0 selects Hall IC, and any other value
        /// selects Hall sensor. Setting IsChecked raises the button's Checked event.
        /// </summary>
        public void InitHallMosel()
        {
            if (mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel == 0)
                radioBtn_HallIC.IsChecked = true;
            else
                radioBtn_HallSensor.IsChecked = true;
        }
    }
}
