/*
 * A WPF user control that shows a copy of the main window's motor, FOC, start, run and protection
 * settings and keeps the two in step. The constructor takes the application's main window and
 * copies its combo-box items and slider ranges. It then ties each local control to the matching
 * main-window control through CommonFunc helpers and attaches the main window's own handlers to
 * the local controls' events, so edits made here run the same update logic. The OCP threshold box
 * is handled locally as well: its text is checked as a byte, stored in the main window's config
 * and shown as a 0–5 V reading.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace IxbeZo
{
    /// <summary>
    /// UC_2Res_FOC_UVW_AS.xaml 的交互逻辑
    /// </summary>
    public partial class UC_2Res_FOC_UVW_AS : UserControl
    {
        /// <summary>
        /// Main window whose controls, handlers and config struct this control reads and writes;
        /// every method here depends on it being set in the constructor.
        /// </summary>
        MainWindow mainWindow;

        /// <summary>
        /// Advanced settings dialog, built once in the constructor and reused by each click of the
        /// Advanced button.
        /// </summary>
        AdvancedSettingWindow m_AdvancedSettingWin;
        public UC_2Res_FOC_UVW_AS()
        {
            InitializeComponent();
            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow, so this control works only inside that window's application.
            mainWindow = (MainWindow)Application.Current.MainWindow;
         
            // Item lists and slider ranges are set before the bindings are made, so the bound
            // selections and values land inside the copied lists and ranges rather than the slider
            // defaults.
            InitUIParam();
            SetBinding2MainWindowCtrl();
            DelegateMainWindowEvent();

            // The dialog is created after all wiring is done; the button handler only shows this
            // one instance.
            m_AdvancedSettingWin = new AdvancedSettingWindow();
        }



        private void InitUIParam()
        {
            //dividend
            comboBox_FanDaBeiShu.ItemsSource = mainWindow.comboBox_FanDaBeiShu.Items;

            //RSD mode
            comboBox_RSDMode.ItemsSource = mainWindow.comboBox_RSDMode.Items;

            //Div
            comboBox_FgDiv.ItemsSource = mainWindow.comboBox_FgDiv.Items;

            //FgClk
            comboBox_FgMul.ItemsSource = mainWindow.comboBox_FgMul.Items;

            //Clk control mode
            comboBox_SpdCtrlMD.ItemsSource = mainWindow.comboBox_SpdCtrlMD.Items;

            //Base Freq
            slider_BaseFreq.Minimum = mainWindow.slider_BaseFreq.Minimum;
            // Minimum, Maximum and Ticks are taken from the main-window slider so both sliders
            // cover the same range with the same tick positions; the same three-step copy is
            // repeated for each slider below.
            slider_BaseFreq.Maximum = mainWindow.slider_BaseFreq.Maximum;
            slider_BaseFreq.Ticks = mainWindow.slider_BaseFreq.Ticks;

            //Speed bw
            slider_SPDBw.Minimum = mainWindow.slider_SPDBw.Minimum;
            slider_SPDBw.Maximum = mainWindow.slider_SPDBw.Maximum;
            slider_SPDBw.Ticks = mainWindow.slider_SPDBw.Ticks;

            //Static Speed
            slider_StaticSpeed.Minimum = mainWindow.slider_StaticSpeed.Minimum;
            slider_StaticSpeed.Maximum = mainWindow.slider_StaticSpeed.Maximum;
            slider_StaticSpeed.Ticks = mainWindow.slider_StaticSpeed.Ticks;

            //control mode
            comboBox_ContrlMode.ItemsSource = mainWindow.comboBox_ContrlMode.Items;

            //E Speed Acc
            slider_EFreQAcc.Minimum = mainWindow.slider_EFreQAcc.Minimum;
            slider_EFreQAcc.Maximum = mainWindow.slider_EFreQAcc.Maximum;
            slider_EFreQAcc.Ticks = mainWindow.slider_EFreQAcc.Ticks;

            //E Speed Min
            slider_EFreQMin.Minimum = mainWindow.slider_EFreQMin.Minimum;
            slider_EFreQMin.Maximum = mainWindow.slider_EFreQMin.Maximum;
            slider_EFreQMin.Ticks = mainWindow.slider_EFreQMin.Ticks;

            // Max Iq
            slider_WOutMax.Minimum = mainWindow.slider_WOutMax.Minimum;
            slider_WOutMax.Maximum = mainWindow.slider_WOutMax.Maximum;
            slider_WOutMax.Ticks = mainWindow.slider_WOutMax.Ticks;

            // Iq Inc in run
            slider_StbInc.Minimum = mainWindow.slider_StbInc.Minimum;
            slider_StbInc.Maximum = mainWindow.slider_StbInc.Maximum;
            slider_StbInc.Ticks = mainWindow.slider_StbInc.Ticks;

            // Iq Inc in sta
            slider_StaInc.Minimum = mainWindow.slider_StaInc.Minimum;
            slider_StaInc.Maximum = mainWindow.slider_StaInc.Maximum;
            slider_StaInc.Ticks = mainWindow.slider_StaInc.Ticks;

            //Fault Restore Times
            comboBox_FaultRestoreTimes.ItemsSource = mainWindow.comboBox_FaultRestoreTimes.Items;

            //EMF Lock
            slider_LockEmf.Minimum = mainWindow.slider_LockEmf.Minimum;
            slider_LockEmf.Maximum = mainWindow.slider_LockEmf.Maximum;
            slider_LockEmf.Ticks = mainWindow.slider_LockEmf.Ticks;
        }

        /// <summary>
        /// Each local control is paired with the main-window control of the same name, so a setting
        /// shown here and in the main window is the same value.
        /// </summary>
        private void SetBinding2MainWindowCtrl()
        {
            //mortor hw param
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_JiDuiShu, textBox_JiDuiShu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DianZu, textBox_DianZu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DianGan, textBox_DianGan);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_FanDianDongShi, textBox_FanDianDongShi);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_CaiYandDianZu, textBox_CaiYandDianZu);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FanDaBeiShu, comboBox_FanDaBeiShu);

            //FOC Parameters(common param)传递到s5s6
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_AtoBw, textBox_AtoBw);
            CommonFunc.SetBinding2Slider(mainWindow.slider_BaseFreq, slider_BaseFreq);
            CommonFunc.SetBinding2Slider(mainWindow.slider_SPDBw, slider_SPDBw);
            // The static-speed and max-Iq text blocks are paired too, so their readouts follow the
            // main window's readouts rather than being computed here.
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_StaticSpeed, textBlock_StaticSpeed);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_RSDMode, comboBox_RSDMode);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StaticSpeed, slider_StaticSpeed);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgDiv, comboBox_FgDiv);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgMul, comboBox_FgMul);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_SpdCtrlMD, comboBox_SpdCtrlMD);

            //Start config(common param)传递到s5s6
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_ContrlMode, comboBox_ContrlMode);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_StartCurrent, textBox_StartCurrent);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_StartDuty30, textBox_StartDuty30);
            CommonFunc.SetBinding2Slider(mainWindow.slider_EFreQAcc, slider_EFreQAcc);
            CommonFunc.SetBinding2Slider(mainWindow.slider_EFreQMin, slider_EFreQMin);
            // Radio buttons are paired one by one, so every option of a group needs its own call
            // or that option will not follow the main window.
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_0x, radioButton_CloSpeed_0x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_1x, radioButton_CloSpeed_1x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_2x, radioButton_CloSpeed_2x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_4x, radioButton_CloSpeed_4x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_1x, radioButton_EFreQHold_1x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_2x, radioButton_EFreQHold_2x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_4x, radioButton_EFreQHold_4x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_8x, radioButton_EFreQHold_8x);

            //Run config(common param)传递到s5s6
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DQKp, textBox_DQKp);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DQKi, textBox_DQKi);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_WKp, textBox_WKp);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_WKi, textBox_WKi);
            CommonFunc.SetBinding2Slider(mainWindow.slider_WOutMax, slider_WOutMax);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_WOutMax, textBlock_WOutMax);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StbInc, slider_StbInc);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StaInc, slider_StaInc);

            // Protect config(common param)传递到s5s6
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FaultRestoreTimes, comboBox_FaultRestoreTimes);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Lock0Dis, radioBtn_Lock0Dis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Lock0En, radioBtn_Lock0En);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Lock1Dis, radioBtn_Lock1Dis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Lock1En, radioBtn_Lock1En);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Lock2Dis, radioBtn_Lock2Dis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Lock2En, radioBtn_Lock2En);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_LockMinSpeed, textBox_LockMinSpeed);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_LockMaxSpeed, textBox_LockMaxSpeed);
            CommonFunc.SetBinding2Slider(mainWindow.slider_LockEmf, slider_LockEmf);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OcpDis0, radioBtn_OcpDis0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OcpDis1, radioBtn_OcpDis1);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_OcpDa, textBox_OcpDa);
            // The voltage label is filled once here, after the OCP box has its bound text, so it
            // shows a reading before the user edits anything.
            ShowOcpDaVoltage(textBox_OcpDa.Text);


            //// Advance setting(common)传递到s5s6
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DirInv0, radioBtn_DirInv0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DirInv1, radioBtn_DirInv1);

        }


        // 反串联到主界面的事件
        private void DelegateMainWindowEvent()
        {
            // FT8215U-SOP24  #1 Mortor Param--------------------------
            textBox_JiDuiShu.LostFocus += mainWindow.textBox_JiDuiShu_LostFocus;
            // KeyDown is forwarded only for the pole-pair box and the OCP box; the other text
            // boxes pass their value on when they lose focus.
            textBox_JiDuiShu.KeyDown += mainWindow.textBox_JiDuiShu_KeyDown;

            textBox_DianZu.LostFocus += mainWindow.textBox_DianZu_LostFocus;

            textBox_DianGan.LostFocus += mainWindow.textBox_DianGan_LostFocus;

            textBox_FanDianDongShi.LostFocus += mainWindow.textBox_FanDianDongShi_LostFocus;

            textBox_CaiYandDianZu.LostFocus += mainWindow.textBox_CaiYandDianZu_LostFocus;

            comboBox_FanDaBeiShu.SelectionChanged += mainWindow.comboBox_FanDaBeiShu_SelectionChanged;

            // FOC Parameters----------------------------------------------

            // Atob bw
            textBox_AtoBw.LostFocus += mainWindow.textBox_AtoBw_LostFocus;

            // Base freq
            slider_BaseFreq.ValueChanged += mainWindow.slider_BaseFreq_ValueChanged;

            comboBox_RSDMode.SelectionChanged += mainWindow.comboBox_RSDMode_SelectionChanged;

            slider_StaticSpeed.ValueChanged += mainWindow.slider_StaticSpeed_ValueChanged;

            // 控制时钟分频比
            comboBox_FgDiv.SelectionChanged += mainWindow.comboBox_FgDiv_SelectionChanged;

            //内部速度环参考时钟
            comboBox_FgMul.SelectionChanged += mainWindow.comboBox_FgMul_SelectionChanged;

            // speed control mode
            comboBox_SpdCtrlMD.SelectionChanged += mainWindow.comboBox_SpdCtrlMD_SelectionChanged;

            // START_CONFIG--------------------------
            // control mode
            comboBox_ContrlMode.SelectionChanged += mainWindow.comboBox_ContrlMode_SelectionChanged;

            // start current
            textBox_StartCurrent.LostFocus += mainWindow.textBox_StartCurrent_LostFocus;

            // start Duty30
            textBox_StartDuty30.LostFocus += mainWindow.textBox_StartDuty30_LostFocus;

            // RUN_CONFIG--------------------------
            // Kp of id current
            textBox_DQKp.LostFocus += mainWindow.textBox_DQKp_LostFocus;

            // Ki of id current
            textBox_DQKi.LostFocus += mainWindow.textBox_DQKi_LostFocus;

            // Kp of Speed control
            textBox_WKp.LostFocus += mainWindow.textBox_WKp_LostFocus;

            // Ki of Speed control
            textBox_WKi.LostFocus += mainWindow.textBox_WKi_LostFocus;

            // Max Iq
            slider_WOutMax.ValueChanged += mainWindow.slider_WOutMax_ValueChanged;

            // PROTECT_CONFIG----------------------
            comboBox_FaultRestoreTimes.SelectionChanged += mainWindow.comboBox_FaultRestoreTimes_SelectionChanged;

            // Low speed Min
            textBox_LockMinSpeed.LostFocus += mainWindow.textBox_LockMinSpeed_LostFocus;

            // Low speed Max
            textBox_LockMaxSpeed.LostFocus += mainWindow.textBox_LockMaxSpeed_LostFocus;

            // OCP threshold
            textBox_OcpDa.LostFocus += mainWindow.textBox_OcpDa_LostFocus;
            // The OCP box also gets a local LostFocus handler in this class, which checks and
            // stores its value.
            textBox_OcpDa.KeyDown += mainWindow.textBox_OcpDa_KeyDown;
        }

        /// <summary>
        /// Converts the OCP threshold text to a voltage label: the byte range 0–255 is scaled
        /// linearly onto 0–5 V and shown to three decimals.
        /// </summary>
        public void ShowOcpDaVoltage(string ocpDaText)
        {
            byte currentbyOcpDa = 0;
            // TryParse sets the value to 0 when it fails, so empty or non-numeric text shows as
            // 0.000 V instead of throwing.
            byte.TryParse(ocpDaText, out currentbyOcpDa);
            // Dividing by 255.0 keeps the math in floating point; e.g. 128 gives 128 / 255 × 5 ≈
            // 2.50980, printed as "2.510", and 255 gives "5.000".
            double voltage = currentbyOcpDa / 255.0 * 5;

            // Three runs give a gray label, the number in chocolate and a gray unit, all at font
            // size 10.
            Span spanOcpDaVoltage = new Span
            {
                Inlines = {
                            new Run("voltage: ")
                            {
                                Foreground =Brushes.Gray
                            },
                            new Run(voltage.ToString("0.000"))
                            {
                                Foreground = Brushes.Chocolate
                            },
                            new Run(" v")
                            {
                                Foreground = Brushes.Gray
                            }
                          },
                FontSize = 10
            };

            // Clearing first makes each call replace the reading instead of adding another span
            // after the old one.
            textBlock_OcpDa_Voltage.Inlines.Clear();
            textBlock_OcpDa_Voltage.Inlines.Add(spanOcpDaVoltage);

        }

        private void btn_Advanced_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the advanced window is closed.
            m_AdvancedSettingWin.ShowDialog();
        }


        private void textBox_OcpDa_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter refreshes the reading; other keys leave the label as it was until focus
            // is lost.
            if (e.Key == Key.Enter)
            {
                ShowOcpDaVoltage(textBox_OcpDa.Text);
            }
        }

        /// <summary>
        /// Checking the value when focus leaves is what saves the OCP value into the main window's
        /// config.
        /// </summary>
        private void textBox_OcpDa_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckOcpDaInputValid();
        }

        /// <summary>
        /// Parses the OCP box as a byte, falls back to the stored or a zero value on bad input,
        /// saves the result to the S5 config of the main window and refreshes the voltage label.
        /// </summary>
        public void CheckOcpDaInputValid()
        {
            int inputWrong = 0;
            byte value = 0;
            string txt = textBox_OcpDa.Text;
            try
            {
                // byte.Parse throws FormatException for text such as "abc" or "" and
                // OverflowException for "300" or "-1"; the catch below handles both with the same
                // message.
                value = byte.Parse(txt);
                if (value > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    inputWrong = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                inputWrong = 1;
            }

            // On bad input the box is reset so it never keeps text that failed to parse.
            if (inputWrong != 0)
            {
                // When defaults have been loaded, the value already stored in the config is put
                // back into both the local value and the box; otherwise the box shows "0" and
                // value keeps its starting 0.
                if (1 == mainWindow.m_byIsLoadDefault)
                {
                    value = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa;
                    textBox_OcpDa.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa.ToString();
                }
                else
                    textBox_OcpDa.Text = "0";
            }

            // The config is written on every call, valid or not, so after bad input it holds the
            // restored value or 0.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = value;

            // The label is refreshed from the box text, which by now matches the value just
            // stored.
            ShowOcpDaVoltage(textBox_OcpDa.Text);
        }
    }
}
