/*
 * A user control that mirrors a group of settings controls held by MainWindow. The constructor
 * copies MainWindow's item lists and slider ranges onto the local controls. It then binds each
 * local control TwoWay to its MainWindow counterpart through CommonFunc, and attaches MainWindow's
 * change handlers to the local combo boxes and sliders. Two public methods copy values explicitly,
 * one in each direction. The OCP DA box accepts a 0–255 code and shows it as a 0–5 V voltage. When
 * the box loses focus, the code is checked and written into MainWindow's motor parameter settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace IxbeZo
{
    public partial class uc_2HallICCoolFan_s2 : UserControl
    {
        /// <summary>
        /// Set from the owner passed to the constructor; every method here reads or writes
        /// MainWindow's controls and settings through it, so owner must be a MainWindow or the
        /// first access in InitUICtrl throws NullReferenceException.
        /// </summary>
        private MainWindow mainWindow;
        public AdvancedWindow adWindow;

        /// <summary>
        /// InitializeComponent has to run first because it creates the named controls the next
        /// three calls use; items and slider ranges are then copied before any binding is made, so
        /// bound selections and values fit the local controls.
        /// </summary>
        public uc_2HallICCoolFan_s2(Window owner)
        {
            mainWindow = owner as MainWindow;

            InitializeComponent();
            InitUICtrl(owner);
            SetBinding2MainWindowCtrl(owner);
            Delegate2MainWindowEvent(owner);
        }

        //初始化控件，绑定到主窗体
        private void InitUICtrl(Window owner)
        {
            // Sharing MainWindow's item collection puts the very same item objects in both combo
            // boxes, which the SelectedItem binding and the SelectedIndex copies below rely on to
            // point at the same entry.
            comboBox_FgDiv.ItemsSource = mainWindow.comboBox_FgDiv.Items;
            comboBox_FgMul.ItemsSource = mainWindow.comboBox_FgMul.Items;
            comboBox_FgRdMd.ItemsSource = mainWindow.comboBox_FgRdMd.Items;

            //static speed
            slider_StaticSpeed.Minimum = mainWindow.slider_StaticSpeed.Minimum;
            // Minimum, Maximum and Ticks are copied before the Value binding, so the local slider
            // takes MainWindow's value without coercing it into a different range.
            slider_StaticSpeed.Maximum = mainWindow.slider_StaticSpeed.Maximum;
            slider_StaticSpeed.Ticks = mainWindow.slider_StaticSpeed.Ticks;

            comboBox_SpdCtrlMD.ItemsSource = mainWindow.comboBox_SpdCtrlMD.Items;

            comboBox_FaultRestoreTimes.ItemsSource = mainWindow.comboBox_FaultRestoreTimes.Items;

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

            comboBox_CmpModeSel.ItemsSource = mainWindow.comboBox_CmpModeSel.Items;

            slider_HallLockSel.Minimum = mainWindow.slider_HallLockSel.Minimum;
            slider_HallLockSel.Maximum = mainWindow.slider_HallLockSel.Maximum;
            slider_HallLockSel.Ticks = mainWindow.slider_HallLockSel.Ticks;
        }

        /// <summary>
        /// 绑定主窗体控件
        /// </summary>
        private void SetBinding2MainWindowCtrl(Window owner)
        {
            //Fan Top

            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgDiv, comboBox_FgDiv);
            // Each call makes the MainWindow control the binding source and the local control the
            // target, TwoWay, so whichever side the user changes, the other follows.
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgMul, comboBox_FgMul);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FgRdMd, comboBox_FgRdMd);

            //static speed
            CommonFunc.SetBinding2Slider(mainWindow.slider_StaticSpeed, slider_StaticSpeed);
            // This pair keeps the local static-speed readout showing whatever text MainWindow's
            // own text block holds.
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_StaticSpeed, textBlock_StaticSpeed);

            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_SpdCtrlMD, comboBox_SpdCtrlMD);

            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FaultRestoreTimes, comboBox_FaultRestoreTimes);

            // textBox_OcpDa is also checked and reset by CheckOcpDaInputValid below; through this
            // binding, text set there reaches MainWindow's box as well.
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_OcpDa, textBox_OcpDa);
            CommonFunc.SetBinding2Slider(mainWindow.slider_UvpThr, slider_UvpThr);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_UvpThr, textBox_UvpThr);
            CommonFunc.SetBinding2Slider(mainWindow.slider_OvpThr, slider_OvpThr);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_OvpThr, textBox_OvpThr);

            // Each radio button is bound by IsChecked to its own counterpart, so a group's
            // selection is mirrored button by button.
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel0, radioBtn_CarrierSel0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel1, radioBtn_CarrierSel1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel2, radioBtn_CarrierSel2);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_CarrierSel3, radioBtn_CarrierSel3);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel0, radioBtn_McOffSel0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel1, radioBtn_McOffSel1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel2, radioBtn_McOffSel2);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_McOffSel3, radioBtn_McOffSel3);

            CommonFunc.SetBinding2Slider(mainWindow.slider_TheCompSel, slider_TheCompSel);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DirInv0, radioBtn_DirInv0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DirInv1, radioBtn_DirInv1);

            CommonFunc.SetBinding2Slider(mainWindow.slider_LimitSel, slider_LimitSel);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_CmpModeSel, comboBox_CmpModeSel);

            CommonFunc.SetBinding2Slider(mainWindow.slider_HallLockSel, slider_HallLockSel);
        }

        /// <summary>
        /// Attaches MainWindow's own handlers to the local combo boxes and sliders, so those
        /// handlers run with the local control as sender; the radio buttons and text boxes get no
        /// handlers here.
        /// </summary>
        private void Delegate2MainWindowEvent(Window owner)
        {
            comboBox_FgDiv.SelectionChanged += mainWindow.comboBox_FgDiv_SelectionChanged;
            comboBox_FgMul.SelectionChanged += mainWindow.comboBox_FgMul_SelectionChanged;

            comboBox_FgRdMd.SelectionChanged += mainWindow.comboBox_FgRdMd_SelectionChanged;

            //static speed
            slider_StaticSpeed.ValueChanged += mainWindow.slider_StaticSpeed_ValueChanged;

            comboBox_SpdCtrlMD.SelectionChanged += mainWindow.comboBox_SpdCtrlMD_SelectionChanged;

            comboBox_FaultRestoreTimes.SelectionChanged += mainWindow.comboBox_FaultRestoreTimes_SelectionChanged;

            slider_UvpThr.ValueChanged += mainWindow.slider_UvpThr_ValueChanged;
            slider_OvpThr.ValueChanged += mainWindow.slider_OvpThr_ValueChanged;

            slider_TheCompSel.ValueChanged += mainWindow.slider_TheCompSel_ValueChanged;

            slider_LimitSel.ValueChanged += mainWindow.slider_LimitSel_ValueChanged;
            comboBox_CmpModeSel.SelectionChanged += mainWindow.comboBox_CmpModeSel_SelectionChanged;

            slider_HallLockSel.ValueChanged += mainWindow.slider_HallLockSel_ValueChanged;
        }

        /// <summary>
        /// Enter only refreshes the voltage readout; the value is checked and stored only by
        /// CheckOcpDaInputValid when the box loses focus.
        /// </summary>
        private void textBox_OcpDa_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)// 回车 
            {
                ShowOcpDaVoltage(textBox_OcpDa.Text);
            }
        }

        public void ShowOcpDaVoltage(string ocpDaText)
        {
            //计算当前电压
            byte byOcpDa = 0;
            // TryParse leaves 0 on failure, so empty, non-numeric, negative or over-255 text shows
            // 0.000 v instead of throwing.
            byte.TryParse(ocpDaText, out byOcpDa);
            // Maps the 0–255 code linearly onto 0–5 volts, e.g. 128 / 255 × 5 = 2.5098, shown as
            // 2.510; 255 gives 5.000.
            double vol = (double)byOcpDa / 255.0 * 5;

            Span span = new Span()
            {
                FontSize = 10
            };
            span.Inlines.Add(new Run("voltage: ") { Foreground = Brushes.Gray });
            span.Inlines.Add(new Run(vol.ToString("0.000")) { Foreground = Brushes.Chocolate });
            span.Inlines.Add(new Run(" v") { Foreground = Brushes.Gray });

            // Clearing first makes each call replace the readout instead of appending another
            // span.
            textBlock_OcpDa_Voltage.Inlines.Clear();
            textBlock_OcpDa_Voltage.Inlines.Add(span);
        }


        /// <summary>
        /// 设置主窗体控件值
        /// </summary>
        public void uc2hallIcCoolFans2ToMainWin()
        {
            //Fan Top
            mainWindow.comboBox_FgDiv.SelectedIndex = comboBox_FgDiv.SelectedIndex;
            // Copying by SelectedIndex selects the same entry because both boxes share one item
            // collection; an index of -1 clears MainWindow's selection.
            mainWindow.comboBox_FgMul.SelectedIndex = comboBox_FgMul.SelectedIndex;

            mainWindow.comboBox_FgRdMd.SelectedIndex = comboBox_FgRdMd.SelectedIndex;

            //static speed
            mainWindow.slider_StaticSpeed.Value = slider_StaticSpeed.Value;

            mainWindow.comboBox_SpdCtrlMD.SelectedIndex = comboBox_SpdCtrlMD.SelectedIndex;

            mainWindow.comboBox_FaultRestoreTimes.SelectedIndex = comboBox_FaultRestoreTimes.SelectedIndex;

            // The text goes across as typed; this method does not run CheckOcpDaInputValid, so
            // nothing here updates the stored byOcpDa.
            mainWindow.textBox_OcpDa.Text = textBox_OcpDa.Text;
            mainWindow.slider_UvpThr.Value = slider_UvpThr.Value;
            mainWindow.slider_OvpThr.Value = slider_OvpThr.Value;

            mainWindow.slider_HallLockSel.Value = slider_HallLockSel.Value;

            // Each IsChecked value, null included, is copied button by button.
            mainWindow.radioBtn_CarrierSel0.IsChecked = radioBtn_CarrierSel0.IsChecked;
            mainWindow.radioBtn_CarrierSel1.IsChecked = radioBtn_CarrierSel1.IsChecked;
            mainWindow.radioBtn_CarrierSel2.IsChecked = radioBtn_CarrierSel2.IsChecked;
            mainWindow.radioBtn_CarrierSel3.IsChecked = radioBtn_CarrierSel3.IsChecked;

            mainWindow.radioBtn_McOffSel0.IsChecked = radioBtn_McOffSel0.IsChecked;
            mainWindow.radioBtn_McOffSel1.IsChecked = radioBtn_McOffSel1.IsChecked;
            mainWindow.radioBtn_McOffSel2.IsChecked = radioBtn_McOffSel2.IsChecked;
            mainWindow.radioBtn_McOffSel3.IsChecked = radioBtn_McOffSel3.IsChecked;

            mainWindow.slider_TheCompSel.Value = slider_TheCompSel.Value;

            mainWindow.radioBtn_DirInv0.IsChecked = radioBtn_DirInv0.IsChecked;
            mainWindow.radioBtn_DirInv1.IsChecked = radioBtn_DirInv1.IsChecked;

            mainWindow.slider_LimitSel.Value = slider_LimitSel.Value;
            mainWindow.comboBox_CmpModeSel.SelectedIndex = comboBox_CmpModeSel.SelectedIndex;
        }

        /// <summary>
        /// 主窗体控件初始化显示用户控件内容
        /// </summary>
        public void MainWinTouc2hallIcCoolFans2()
        {
            // Reverse of uc2hallIcCoolFans2ToMainWin, covering the same controls in the same
            // order, so this control shows MainWindow's current settings.
            comboBox_FgDiv.SelectedIndex = mainWindow.comboBox_FgDiv.SelectedIndex;
            comboBox_FgMul.SelectedIndex = mainWindow.comboBox_FgMul.SelectedIndex;

            comboBox_FgRdMd.SelectedIndex = mainWindow.comboBox_FgRdMd.SelectedIndex;

            //static speed
            slider_StaticSpeed.Value = mainWindow.slider_StaticSpeed.Value;

            comboBox_SpdCtrlMD.SelectedIndex = mainWindow.comboBox_SpdCtrlMD.SelectedIndex;

            comboBox_FaultRestoreTimes.SelectedIndex = mainWindow.comboBox_FaultRestoreTimes.SelectedIndex;

            textBox_OcpDa.Text = mainWindow.textBox_OcpDa.Text;
            slider_UvpThr.Value = mainWindow.slider_UvpThr.Value;
            slider_OvpThr.Value = mainWindow.slider_OvpThr.Value;

            slider_HallLockSel.Value = mainWindow.slider_HallLockSel.Value;

            radioBtn_CarrierSel0.IsChecked = mainWindow.radioBtn_CarrierSel0.IsChecked;
            radioBtn_CarrierSel1.IsChecked = mainWindow.radioBtn_CarrierSel1.IsChecked;
            radioBtn_CarrierSel2.IsChecked = mainWindow.radioBtn_CarrierSel2.IsChecked;
            radioBtn_CarrierSel3.IsChecked = mainWindow.radioBtn_CarrierSel3.IsChecked;

            radioBtn_McOffSel0.IsChecked = mainWindow.radioBtn_McOffSel0.IsChecked;
            radioBtn_McOffSel1.IsChecked = mainWindow.radioBtn_McOffSel1.IsChecked;
            radioBtn_McOffSel2.IsChecked = mainWindow.radioBtn_McOffSel2.IsChecked;
            radioBtn_McOffSel3.IsChecked = mainWindow.radioBtn_McOffSel3.IsChecked;

            slider_TheCompSel.Value = mainWindow.slider_TheCompSel.Value;

            radioBtn_DirInv0.IsChecked = mainWindow.radioBtn_DirInv0.IsChecked;
            radioBtn_DirInv1.IsChecked = mainWindow.radioBtn_DirInv1.IsChecked;

            slider_LimitSel.Value = mainWindow.slider_LimitSel.Value;
            comboBox_CmpModeSel.SelectedIndex = mainWindow.comboBox_CmpModeSel.SelectedIndex;
        }

        //控件加载之后
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires each time the control enters the visual tree, so the text and voltage
            // are refreshed from MainWindow on every load, not only the first.
            textBox_OcpDa.Text = mainWindow.textBox_OcpDa.Text;
            //计算当前电压
            ShowOcpDaVoltage(textBox_OcpDa.Text);
        }

        //OCP_DA输入检查
        private void textBox_OcpDa_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box is the point where the entry is validated and stored.
            CheckOcpDaInputValid();
        }

        //OCP_DA输入检查
        public void CheckOcpDaInputValid()
        {
            // errFlg marks a rejected entry so that the fallback below runs.
            int errFlg = 0;
            byte byOcpDa = 0;
            string s = textBox_OcpDa.Text;

            try
            {
                // byte.Parse throws FormatException for empty or non-numeric text,
                // OverflowException for anything outside 0–255 such as "300" or "-1", and
                // ArgumentNullException for null; each lands in the catch with byOcpDa still 0.
                byOcpDa = byte.Parse(s);
                if (byOcpDa > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    errFlg = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                errFlg = 1;
            }

            // On error the box shows the loaded default when defaults were loaded, else "0".
            // byOcpDa then holds that same value, and that is what is stored below.
            if (errFlg != 0)
            {
                if (mainWindow.m_byIsLoadDefault == 1)
                {
                    // The fallback is read from the same field that is written below, so when this
                    // branch runs, a rejected entry leaves the stored value unchanged.
                    byOcpDa = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa;
                    textBox_OcpDa.Text = byOcpDa.ToString();
                }
                else
                    textBox_OcpDa.Text = "0";
            }

            //赋值给结构体
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = byOcpDa;

            //计算当前电压
            ShowOcpDaVoltage(s);
        }
    }
}
