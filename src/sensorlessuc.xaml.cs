/*
 * A WPF user control that presents a second copy of motor-parameter controls already on the
 * application's main window and keeps them tied to it. The constructor finds the main window,
 * copies its combo-box item lists and slider ranges, binds each local control to its main-window
 * twin through CommonFunc, and attaches the main window's own edit handlers to the local controls.
 * Two public methods copy every value in bulk, one in each direction. The over-current DA text box
 * is handled locally. It gets range validation and a derived voltage label, and its validated byte
 * is written into the main window's parameter config.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Media;
using System.Windows.Documents;

namespace IxbeZo
{
    /// <summary>
    /// SensorlessUC.xaml 的交互逻辑
    /// </summary>
    public partial class SensorlessUC : UserControl
    {
        /// <summary>
        /// Main window whose controls and handlers this control mirrors. Every method here reads
        /// from or writes to it, so it must be set before anything else runs.
        /// </summary>
        MainWindow mainWindow;
        /// <summary>
        /// Auxiliary settings dialog. It is created once in the constructor and reused on every
        /// button click.
        /// </summary>
        OtherSettingWindow m_OtherSettingWindow;

        /// <summary>
        /// The call order matters. Named controls exist only after InitializeComponent. InitUIParam
        /// must give each slider the main window's range before any binding or value copy,
        /// otherwise a Slider still at its default range of 0 to 10 would coerce larger values.
        /// </summary>
        public SensorlessUC()
        {
            InitializeComponent();

            // The cast throws if the application's main window is some other type. If there is no
            // main window, the field stays null and InitUIParam fails on its first line.
            mainWindow = (MainWindow)Application.Current.MainWindow;

            InitUIParam();
            SetBinding2MainWindowCtrl();
            DelegateMainWindowEvent();
            m_OtherSettingWindow = new OtherSettingWindow();
            // The dialog receives the main window's adWindow reference, so both windows refer to
            // the same object.
            m_OtherSettingWindow.adWindow = mainWindow.adWindow;
        }

        /// <summary>
        /// Copies item sources and slider limits from the main window. Because of this, a
        /// SelectedIndex or Value means the same thing on both copies. The bulk copy methods rely
        /// on that when they transfer indexes and values directly.
        /// </summary>
        private void InitUIParam()
        {
            // The ItemsSource is the main window's own Items collection. Index n here therefore
            // names the same entry as index n there.
            comboBox_FanDaBeiShu.ItemsSource = mainWindow.comboBox_FanDaBeiShu.Items;
            comboBox_SpdCtrlMD.ItemsSource = mainWindow.comboBox_SpdCtrlMD.Items;
            comboBox_FgDiv.ItemsSource = mainWindow.comboBox_FgDiv.Items;
            comboBox_FgMul.ItemsSource = mainWindow.comboBox_FgMul.Items;
            comboBox_RSDMode.ItemsSource = mainWindow.comboBox_RSDMode.Items;

            // Minimum, Maximum and Ticks are copied together for every slider. The local slider
            // then clamps and snaps values the same way the main window's slider does.
            slider_BaseFreq.Minimum = mainWindow.slider_BaseFreq.Minimum;
            slider_BaseFreq.Maximum = mainWindow.slider_BaseFreq.Maximum;
            slider_BaseFreq.Ticks = mainWindow.slider_BaseFreq.Ticks;

            slider_SampleTime.Minimum = mainWindow.slider_SampleTime.Minimum;
            slider_SampleTime.Maximum = mainWindow.slider_SampleTime.Maximum;
            slider_SampleTime.Ticks = mainWindow.slider_SampleTime.Ticks;

            slider_TSMIN.Minimum = mainWindow.slider_TSMIN.Minimum;
            slider_TSMIN.Maximum = mainWindow.slider_TSMIN.Maximum;
            slider_TSMIN.Ticks = mainWindow.slider_TSMIN.Ticks;

            slider_StaticSpeed.Minimum = mainWindow.slider_StaticSpeed.Minimum;
            slider_StaticSpeed.Maximum = mainWindow.slider_StaticSpeed.Maximum;
            slider_StaticSpeed.Ticks = mainWindow.slider_StaticSpeed.Ticks;

            comboBox_ContrlMode.ItemsSource = mainWindow.comboBox_ContrlMode.Items;

            slider_EFreQAcc.Minimum = mainWindow.slider_EFreQAcc.Minimum;
            slider_EFreQAcc.Maximum = mainWindow.slider_EFreQAcc.Maximum;
            slider_EFreQAcc.Ticks = mainWindow.slider_EFreQAcc.Ticks;

            slider_EFreQMin.Minimum = mainWindow.slider_EFreQMin.Minimum;
            slider_EFreQMin.Maximum = mainWindow.slider_EFreQMin.Maximum;
            slider_EFreQMin.Ticks = mainWindow.slider_EFreQMin.Ticks;

            slider_WOutMax.Minimum = mainWindow.slider_WOutMax.Minimum;
            slider_WOutMax.Maximum = mainWindow.slider_WOutMax.Maximum;
            slider_WOutMax.Ticks = mainWindow.slider_WOutMax.Ticks;

            slider_StbInc.Minimum = mainWindow.slider_StbInc.Minimum;
            slider_StbInc.Maximum = mainWindow.slider_StbInc.Maximum;
            slider_StbInc.Ticks = mainWindow.slider_StbInc.Ticks;

            slider_StaInc.Minimum = mainWindow.slider_StaInc.Minimum;
            slider_StaInc.Maximum = mainWindow.slider_StaInc.Maximum;
            slider_StaInc.Ticks = mainWindow.slider_StaInc.Ticks;

            comboBox_FaultRestoreTimes.ItemsSource = mainWindow.comboBox_FaultRestoreTimes.Items;

            slider_LockEmf.Minimum = mainWindow.slider_LockEmf.Minimum;
            slider_LockEmf.Maximum = mainWindow.slider_LockEmf.Maximum;
            slider_LockEmf.Ticks = mainWindow.slider_LockEmf.Ticks;
        }

        /// <summary>
        /// Binds each local control to the main-window control with the same name through
        /// CommonFunc helpers, which are chosen by control type. The two text blocks are bound but
        /// are never copied by the bulk methods. They have no editable value of their own here.
        /// </summary>
        private void SetBinding2MainWindowCtrl()
        {
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_JiDuiShu, textBox_JiDuiShu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DianZu, textBox_DianZu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DianGan, textBox_DianGan);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_FanDianDongShi, textBox_FanDianDongShi);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_CaiYandDianZu, textBox_CaiYandDianZu);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FanDaBeiShu, comboBox_FanDaBeiShu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_AtoBw, textBox_AtoBw);

            CommonFunc.SetBinding2Slider(mainWindow.slider_BaseFreq, slider_BaseFreq);
            CommonFunc.SetBinding2Slider(mainWindow.slider_SampleTime, slider_SampleTime);
            CommonFunc.SetBinding2Slider(mainWindow.slider_TSMIN, slider_TSMIN);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgDiv, comboBox_FgDiv);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgMul, comboBox_FgMul);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_RSDMode, comboBox_RSDMode);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StaticSpeed, slider_StaticSpeed);
            // StaticSpeed has a text block bound alongside its slider. WOutMax gets the same
            // treatment further down.
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_StaticSpeed, textBlock_StaticSpeed);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_SpdCtrlMD, comboBox_SpdCtrlMD);

            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_ContrlMode, comboBox_ContrlMode);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_StartCurrent, textBox_StartCurrent);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_StartDuty30, textBox_StartDuty30);
            CommonFunc.SetBinding2Slider(mainWindow.slider_EFreQAcc, slider_EFreQAcc);
            CommonFunc.SetBinding2Slider(mainWindow.slider_EFreQMin, slider_EFreQMin);
            // Each radio button in a set is bound individually, so every option is mirrored and
            // not just the selected one.
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_0x, radioButton_CloSpeed_0x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_1x, radioButton_CloSpeed_1x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_2x, radioButton_CloSpeed_2x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_4x, radioButton_CloSpeed_4x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_1x, radioButton_EFreQHold_1x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_2x, radioButton_EFreQHold_2x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_4x, radioButton_EFreQHold_4x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_8x, radioButton_EFreQHold_8x);

            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DQKp, textBox_DQKp);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DQKi, textBox_DQKi);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_WKp, textBox_WKp);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_WKi, textBox_WKi);
            CommonFunc.SetBinding2Slider(mainWindow.slider_WOutMax, slider_WOutMax);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_WOutMax, textBlock_WOutMax);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StbInc, slider_StbInc);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StaInc, slider_StaInc);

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
            // Fills the voltage label once from whatever text the OcpDa box holds after binding.
            // Without this call the label would stay empty until the first Return key or focus
            // loss.
            ShowOcpDaVoltage(textBox_OcpDa.Text);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DirInv0, radioBtn_DirInv0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DirInv1, radioBtn_DirInv1);

        }

        /// <summary>
        /// Subscribes the main window's own handler methods to events on the local controls.
        /// Editing here therefore runs the same parsing and storing logic as editing on the main
        /// window, but each handler receives the local control as its sender. Controls without a
        /// line here, such as slider_SampleTime or comboBox_FgDiv, get no main-window handler from
        /// this method.
        /// </summary>
        private void DelegateMainWindowEvent()
        {
            // Pole-pair and OcpDa boxes also forward KeyDown, so a key press is processed there as
            // well as focus loss.
            textBox_JiDuiShu.LostFocus += new RoutedEventHandler(mainWindow.textBox_JiDuiShu_LostFocus);
            textBox_JiDuiShu.KeyDown += new KeyEventHandler(mainWindow.textBox_JiDuiShu_KeyDown);
            textBox_DianZu.LostFocus += new RoutedEventHandler(mainWindow.textBox_DianZu_LostFocus);
            textBox_DianGan.LostFocus += new RoutedEventHandler(mainWindow.textBox_DianGan_LostFocus);
            textBox_FanDianDongShi.LostFocus += new RoutedEventHandler(mainWindow.textBox_FanDianDongShi_LostFocus);
            textBox_CaiYandDianZu.LostFocus += new RoutedEventHandler(mainWindow.textBox_CaiYandDianZu_LostFocus);
            comboBox_FanDaBeiShu.SelectionChanged += new SelectionChangedEventHandler(mainWindow.comboBox_FanDaBeiShu_SelectionChanged);
            textBox_AtoBw.LostFocus += new RoutedEventHandler(mainWindow.textBox_AtoBw_LostFocus);

            slider_BaseFreq.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(mainWindow.slider_BaseFreq_ValueChanged);

            comboBox_ContrlMode.SelectionChanged += new SelectionChangedEventHandler(mainWindow.comboBox_ContrlMode_SelectionChanged);
            textBox_StartCurrent.LostFocus += new RoutedEventHandler(mainWindow.textBox_StartCurrent_LostFocus);
            textBox_StartDuty30.LostFocus += new RoutedEventHandler(mainWindow.textBox_StartDuty30_LostFocus);

            textBox_DQKp.LostFocus += new RoutedEventHandler(mainWindow.textBox_DQKp_LostFocus);
            textBox_DQKi.LostFocus += new RoutedEventHandler(mainWindow.textBox_DQKi_LostFocus);
            textBox_WKp.LostFocus += new RoutedEventHandler(mainWindow.textBox_WKp_LostFocus);
            textBox_WKi.LostFocus += new RoutedEventHandler(mainWindow.textBox_WKi_LostFocus);
            slider_WOutMax.ValueChanged += new RoutedPropertyChangedEventHandler<double>(mainWindow.slider_WOutMax_ValueChanged);

            comboBox_FaultRestoreTimes.SelectionChanged += new SelectionChangedEventHandler(mainWindow.comboBox_FaultRestoreTimes_SelectionChanged);
            textBox_LockMinSpeed.LostFocus += new RoutedEventHandler(mainWindow.textBox_LockMinSpeed_LostFocus);
            textBox_LockMaxSpeed.LostFocus += new RoutedEventHandler(mainWindow.textBox_LockMaxSpeed_LostFocus);
            // The main window's LostFocus handler is attached to this box in addition to the local
            // textBox_OcpDa_LostFocus method. The local method validates the text and stores the
            // byte itself.
            textBox_OcpDa.LostFocus += new RoutedEventHandler(mainWindow.textBox_OcpDa_LostFocus);
            textBox_OcpDa.KeyDown += new KeyEventHandler(mainWindow.textBox_OcpDa_KeyDown);
        }

        /// <summary>
        /// Opens the shared settings dialog modally. Input to this control is blocked until the
        /// dialog closes.
        /// </summary>
        private void btn_OtherSet_Click(object sender, RoutedEventArgs e)
        {
            m_OtherSettingWindow.ShowDialog();
        }

        /// <summary>
        /// Return only refreshes the voltage label. Validation and storing into the config happen
        /// on focus loss.
        /// </summary>
        private void textBox_OcpDa_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ShowOcpDaVoltage(textBox_OcpDa.Text);
            }
        }

        /// <summary>
        /// Converts the OcpDa text to a voltage on a linear 0 to 255 scale that maps to 0 to 5 V,
        /// then shows it with three decimals. For example, "128" gives 128 / 255 * 5 = 2.5098,
        /// which displays as "2.510". Text that is not a byte, such as "300" or "", leaves the
        /// value at 0 and displays "0.000". No message is shown and nothing is stored.
        /// </summary>
        public void ShowOcpDaVoltage(string ocpDaText)
        {
            byte ocpDaValue = 0;
            byte.TryParse(ocpDaText, out ocpDaValue);
            double ocpDavoltage = ((double)ocpDaValue / 255.0) * 5.0;

            // The label is rebuilt as one small-font Span of three Runs: a gray prefix, a colored
            // number and a gray unit.
            Span span = new Span();
            span.FontSize = 10;
            span.Inlines.Add(new Run("voltage: ")
            {
                Foreground = Brushes.Gray
            });
            span.Inlines.Add(new Run(ocpDavoltage.ToString("0.000"))
            {
                Foreground = Brushes.Chocolate
            });
            span.Inlines.Add(new Run(" v")
            {
                Foreground = Brushes.Gray
            });

            // Clearing first keeps repeated calls from adding another line each time.
            textBlock_OcpDa_Voltage.Inlines.Clear();
            textBlock_OcpDa_Voltage.Inlines.Add(span);
        }

        private void textBox_OcpDa_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckOcpDaInputValid();
        }

        /// <summary>
        /// Parses the OcpDa text strictly. If the text is invalid, it warns the user, restores a
        /// fallback value and puts it back in the box. It then stores the resulting byte into the
        /// main window's motor config and refreshes the voltage label. So after any call, the
        /// config value, the box text and the label agree.
        /// </summary>
        public void CheckOcpDaInputValid()
        {
            int iInputIsInvalid = 0;
            byte ocpDaValue = 0;
            string inputStr = textBox_OcpDa.Text;
            try
            {
                // byte.Parse throws on non-numeric text, on empty text and on anything outside 0
                // to 255, such as "256" or "-1". All of these reach the catch branch below.
                ocpDaValue = byte.Parse(inputStr);
                if (ocpDaValue > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    iInputIsInvalid = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                iInputIsInvalid = 1;
            }

            // Fallback choice: when the main window's m_byIsLoadDefault flag is 1, the box is
            // restored from the config's current byOcpDa, so the previous stored value is kept.
            // Otherwise the box is reset to "0".
            if (iInputIsInvalid != 0)
            {
                if (mainWindow.m_byIsLoadDefault == 1)
                    textBox_OcpDa.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa.ToString();
                else
                    textBox_OcpDa.Text = "0";
                // The fallback text is reparsed so that the stored value matches what the box now
                // shows.
                byte.TryParse(textBox_OcpDa.Text, out ocpDaValue);
            }

            // This store happens on both the valid and the invalid path. An invalid entry
            // therefore writes the fallback value into the config.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = ocpDaValue;
            ShowOcpDaVoltage(textBox_OcpDa.Text);
        }

        /// <summary>
        /// Pushes every local value onto the matching main-window control. Slider values and combo
        /// indexes carry over unchanged because InitUIParam gave both copies the same ranges and
        /// item lists. Setting SelectedIndex or Value raises the main window's SelectionChanged or
        /// ValueChanged when the value differs, so its own handlers may run during the copy.
        /// Setting Text raises no LostFocus, so text-box handlers do not run here.
        /// </summary>
        public void SaoDiBaoToMainWindow() 
        {
            mainWindow.textBox_JiDuiShu.Text = textBox_JiDuiShu.Text;
            mainWindow.textBox_DianZu.Text = textBox_DianZu.Text;
            mainWindow.textBox_DianGan.Text = textBox_DianGan.Text;
            mainWindow.textBox_FanDianDongShi.Text = textBox_FanDianDongShi.Text;
            mainWindow.textBox_CaiYandDianZu.Text = textBox_CaiYandDianZu.Text;
            // Combo boxes are copied by index, not by item. This is valid only while both share
            // the item collection set in InitUIParam.
            mainWindow.comboBox_FanDaBeiShu.SelectedIndex = comboBox_FanDaBeiShu.SelectedIndex;
            mainWindow.textBox_AtoBw.Text = textBox_AtoBw.Text;

            mainWindow.comboBox_SpdCtrlMD.SelectedIndex = comboBox_SpdCtrlMD.SelectedIndex;
            mainWindow.slider_BaseFreq.Value = slider_BaseFreq.Value;
            mainWindow.slider_SampleTime.Value = slider_SampleTime.Value;
            mainWindow.slider_TSMIN.Value = slider_TSMIN.Value;
            mainWindow.comboBox_FgDiv.SelectedIndex = comboBox_FgDiv.SelectedIndex;
            mainWindow.comboBox_FgMul.SelectedIndex = comboBox_FgMul.SelectedIndex;
            mainWindow.comboBox_RSDMode.SelectedIndex = comboBox_RSDMode.SelectedIndex;
            mainWindow.slider_StaticSpeed.Value = slider_StaticSpeed.Value;

            mainWindow.comboBox_ContrlMode.SelectedIndex = comboBox_ContrlMode.SelectedIndex;
            mainWindow.textBox_StartCurrent.Text = textBox_StartCurrent.Text;
            mainWindow.textBox_StartDuty30.Text = textBox_StartDuty30.Text;
            mainWindow.slider_EFreQAcc.Value = slider_EFreQAcc.Value;
            mainWindow.slider_EFreQMin.Value = slider_EFreQMin.Value;
            // Every radio button's IsChecked is copied, including unchecked ones, so the main
            // window ends with the same choice in each set.
            mainWindow.radioButton_CloSpeed_0x.IsChecked = radioButton_CloSpeed_0x.IsChecked;
            mainWindow.radioButton_CloSpeed_1x.IsChecked = radioButton_CloSpeed_1x.IsChecked;
            mainWindow.radioButton_CloSpeed_2x.IsChecked = radioButton_CloSpeed_2x.IsChecked;
            mainWindow.radioButton_CloSpeed_4x.IsChecked = radioButton_CloSpeed_4x.IsChecked;
            mainWindow.radioButton_EFreQHold_1x.IsChecked = radioButton_EFreQHold_1x.IsChecked;
            mainWindow.radioButton_EFreQHold_2x.IsChecked = radioButton_EFreQHold_2x.IsChecked;
            mainWindow.radioButton_EFreQHold_4x.IsChecked = radioButton_EFreQHold_4x.IsChecked;
            mainWindow.radioButton_EFreQHold_8x.IsChecked = radioButton_EFreQHold_8x.IsChecked;

            mainWindow.textBox_DQKp.Text = textBox_DQKp.Text;
            mainWindow.textBox_DQKi.Text = textBox_DQKi.Text;
            mainWindow.textBox_WKp.Text = textBox_WKp.Text;
            mainWindow.textBox_WKi.Text = textBox_WKi.Text;
            mainWindow.slider_WOutMax.Value = slider_WOutMax.Value;
            mainWindow.slider_StbInc.Value = slider_StbInc.Value;
            mainWindow.slider_StaInc.Value = slider_StaInc.Value;

            mainWindow.comboBox_FaultRestoreTimes.SelectedIndex = comboBox_FaultRestoreTimes.SelectedIndex;
            mainWindow.radioBtn_Lock0Dis.IsChecked = radioBtn_Lock0Dis.IsChecked;
            mainWindow.radioBtn_Lock0En.IsChecked = radioBtn_Lock0En.IsChecked;
            mainWindow.radioBtn_Lock1Dis.IsChecked = radioBtn_Lock1Dis.IsChecked;
            mainWindow.radioBtn_Lock1En.IsChecked = radioBtn_Lock1En.IsChecked;
            mainWindow.radioBtn_Lock2Dis.IsChecked = radioBtn_Lock2Dis.IsChecked;
            mainWindow.radioBtn_Lock2En.IsChecked = radioBtn_Lock2En.IsChecked;
            mainWindow.slider_LockEmf.Value = slider_LockEmf.Value;

            mainWindow.radioBtn_OcpDis0.IsChecked = radioBtn_OcpDis0.IsChecked;
            mainWindow.radioBtn_OcpDis1.IsChecked = radioBtn_OcpDis1.IsChecked;
            // The OcpDa text is copied as raw text without the range check in
            // CheckOcpDaInputValid, and the config's byOcpDa is not updated here.
            mainWindow.textBox_OcpDa.Text = textBox_OcpDa.Text;
            mainWindow.radioBtn_DirInv0.IsChecked = radioBtn_DirInv0.IsChecked;
            mainWindow.radioBtn_DirInv1.IsChecked = radioBtn_DirInv1.IsChecked;
            mainWindow.textBox_LockMinSpeed.Text = textBox_LockMinSpeed.Text;
            mainWindow.textBox_LockMaxSpeed.Text = textBox_LockMaxSpeed.Text;
        }

        /// <summary>
        /// Reverse of SaoDiBaoToMainWindow: it pulls every main-window value into the local
        /// controls. A changed slider value or combo index raises this control's events. For
        /// BaseFreq, WOutMax, FanDaBeiShu, ContrlMode and FaultRestoreTimes,
        /// DelegateMainWindowEvent wired those events to main-window handlers, so those handlers
        /// may run during the copy.
        /// </summary>
        public void MainWindowToSaoDiBao()
        {
            textBox_JiDuiShu.Text = mainWindow.textBox_JiDuiShu.Text;
            textBox_DianZu.Text = mainWindow.textBox_DianZu.Text;
            textBox_DianGan.Text = mainWindow.textBox_DianGan.Text;
            textBox_FanDianDongShi.Text = mainWindow.textBox_FanDianDongShi.Text;
            textBox_CaiYandDianZu.Text = mainWindow.textBox_CaiYandDianZu.Text;
            comboBox_FanDaBeiShu.SelectedIndex = mainWindow.comboBox_FanDaBeiShu.SelectedIndex;
            textBox_AtoBw.Text = mainWindow.textBox_AtoBw.Text;

            comboBox_SpdCtrlMD.SelectedIndex = mainWindow.comboBox_SpdCtrlMD.SelectedIndex;
            // Slider values are copied after the combo index above. Each slider then coerces the
            // incoming value against the range copied in InitUIParam.
            slider_BaseFreq.Value = mainWindow.slider_BaseFreq.Value;
            slider_SampleTime.Value = mainWindow.slider_SampleTime.Value;
            slider_TSMIN.Value = mainWindow.slider_TSMIN.Value;
            comboBox_FgDiv.SelectedIndex = mainWindow.comboBox_FgDiv.SelectedIndex;
            comboBox_FgMul.SelectedIndex = mainWindow.comboBox_FgMul.SelectedIndex;
            comboBox_RSDMode.SelectedIndex = mainWindow.comboBox_RSDMode.SelectedIndex;
            slider_StaticSpeed.Value = mainWindow.slider_StaticSpeed.Value;

            comboBox_ContrlMode.SelectedIndex = mainWindow.comboBox_ContrlMode.SelectedIndex;
            textBox_StartCurrent.Text = mainWindow.textBox_StartCurrent.Text;
            textBox_StartDuty30.Text = mainWindow.textBox_StartDuty30.Text;
            slider_EFreQAcc.Value = mainWindow.slider_EFreQAcc.Value;
            slider_EFreQMin.Value = mainWindow.slider_EFreQMin.Value;
            radioButton_CloSpeed_0x.IsChecked = mainWindow.radioButton_CloSpeed_0x.IsChecked;
            radioButton_CloSpeed_1x.IsChecked = mainWindow.radioButton_CloSpeed_1x.IsChecked;
            radioButton_CloSpeed_2x.IsChecked = mainWindow.radioButton_CloSpeed_2x.IsChecked;
            radioButton_CloSpeed_4x.IsChecked = mainWindow.radioButton_CloSpeed_4x.IsChecked;
            radioButton_EFreQHold_1x.IsChecked = mainWindow.radioButton_EFreQHold_1x.IsChecked;
            radioButton_EFreQHold_2x.IsChecked = mainWindow.radioButton_EFreQHold_2x.IsChecked;
            radioButton_EFreQHold_4x.IsChecked = mainWindow.radioButton_EFreQHold_4x.IsChecked;
            radioButton_EFreQHold_8x.IsChecked = mainWindow.radioButton_EFreQHold_8x.IsChecked;

            textBox_DQKp.Text = mainWindow.textBox_DQKp.Text;
            textBox_DQKi.Text = mainWindow.textBox_DQKi.Text;
            textBox_WKp.Text = mainWindow.textBox_WKp.Text;
            textBox_WKi.Text = mainWindow.textBox_WKi.Text;
            slider_WOutMax.Value = mainWindow.slider_WOutMax.Value;
            slider_StbInc.Value = mainWindow.slider_StbInc.Value;
            slider_StaInc.Value = mainWindow.slider_StaInc.Value;

            comboBox_FaultRestoreTimes.SelectedIndex = mainWindow.comboBox_FaultRestoreTimes.SelectedIndex;
            radioBtn_Lock0Dis.IsChecked = mainWindow.radioBtn_Lock0Dis.IsChecked;
            radioBtn_Lock0En.IsChecked = mainWindow.radioBtn_Lock0En.IsChecked;
            radioBtn_Lock1Dis.IsChecked = mainWindow.radioBtn_Lock1Dis.IsChecked;
            radioBtn_Lock1En.IsChecked = mainWindow.radioBtn_Lock1En.IsChecked;
            radioBtn_Lock2Dis.IsChecked = mainWindow.radioBtn_Lock2Dis.IsChecked;
            radioBtn_Lock2En.IsChecked = mainWindow.radioBtn_Lock2En.IsChecked;
            slider_LockEmf.Value = mainWindow.slider_LockEmf.Value;

            radioBtn_OcpDis0.IsChecked = mainWindow.radioBtn_OcpDis0.IsChecked;
            radioBtn_OcpDis1.IsChecked = mainWindow.radioBtn_OcpDis1.IsChecked;
            // Assigning the OcpDa text does not refresh the voltage label. Call ShowOcpDaVoltage
            // separately if the label must match the new text.
            textBox_OcpDa.Text = mainWindow.textBox_OcpDa.Text;
            radioBtn_DirInv0.IsChecked = mainWindow.radioBtn_DirInv0.IsChecked;
            radioBtn_DirInv1.IsChecked = mainWindow.radioBtn_DirInv1.IsChecked;
            // The lock speed boxes are copied last, which matches their position in the forward
            // copy.
            textBox_LockMinSpeed.Text = mainWindow.textBox_LockMinSpeed.Text;
            textBox_LockMaxSpeed.Text = mainWindow.textBox_LockMaxSpeed.Text;
        }
    }
}
