using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //Function
        private void textBox_SpdBlkWid_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box validates and stores the value the same way as pressing Enter.
            CheckSpdBlkWidInputValid();
        }

        private void textBox_SpdBlkWid_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key triggers validation, so the stored value changes only on Enter
            // or on losing focus.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                CheckSpdBlkWidInputValid();
            }
        }

        /// <summary>
        /// Accepts whole numbers from 0 to 15. For example, "20" parses but fails the range test,
        /// and "abc" or "300" throws and is caught. After a rejection, the box either reverts to
        /// the stored wSpdBlkWid (when m_byIsLoadDefault is 1) or resets to 0.
        /// </summary>
        private void CheckSpdBlkWidInputValid()
        {
            // nInvalidFlag is 1 after any rejection, whether from the range test or from a parse
            // exception.
            int nInvalidFlag = 0;
            string text = null;
            // If byte.Parse throws, value keeps this 0, so the zero-reset path below writes 0.
            byte value = 0;

            text = textBox_SpdBlkWid.Text;

            try
            {
                // byte.Parse rejects negative numbers, empty text and anything above 255 by
                // throwing. Values 16 to 255 parse successfully and are caught by the range test
                // instead.
                value = byte.Parse(text);
                if (value > 15)
                {
                    // The same message is shown for out-of-range and unparsable input, so the user
                    // sees a single rule.
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 15.");
                    nInvalidFlag = 1;
                }
            }
            catch
            {
                // Handles every exception from byte.Parse, including format, overflow and
                // null-text failures.
                MessageBox.Show("invalid value, please input decimal integer between 0 and 15.");
                nInvalidFlag = 1;
            }

            if (nInvalidFlag == 1)
            {
                // In load-default mode an invalid entry is undone by showing the stored value
                // again, and the stored value is left untouched.
                if (m_byIsLoadDefault == 1)
                    textBox_SpdBlkWid.Text = m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid.ToString();
                else
                {
                    // Otherwise the box and the working value are both forced to 0, so the config
                    // is overwritten with 0 below.
                    textBox_SpdBlkWid.Text = "0";
                    value = 0;
                }
            }

            // Writes when the input was valid, or when it was invalid outside load-default mode
            // (value is then 0). An invalid entry in load-default mode skips the write, so the box
            // and the stored field still agree.
            if (nInvalidFlag == 0 || m_byIsLoadDefault != 1)
                m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid = value;

            // The rpm label is refreshed on every path, including after a revert.
            ShowSpdBlkWidSpeed();
        }

        /// <summary>
        /// Converts the stored block width into rpm as wSpdBlkWid * 32 * wFreqBase / 32768, which
        /// equals wSpdBlkWid * wFreqBase / 1024. For example, width 5 with wFreqBase 2048 gives 5 *
        /// 32 * 2048 / 32768 = 10 rpm.
        /// </summary>
        public void ShowSpdBlkWidSpeed()
        {
            double speed = 0;

            // The 32768.0 literal makes the final division floating point, so fractional results
            // survive until formatting.
            speed = (m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid * 32 * m_sMotorParamCfg.m_sFocParamCfg.wFreqBase / 32768.0);

            // Builds a small size-10 span: the number in chocolate, then the unit in gray.
            Span span = new Span { FontSize = 10 };

            // The "0" format rounds to a whole rpm with no decimals.
            span.Inlines.Add(new Run(speed.ToString("0")) { Foreground = Brushes.Chocolate });

            span.Inlines.Add(new Run(" rpm") { Foreground = Brushes.Gray });

            // Clearing first makes repeated calls replace the label text instead of appending
            // another span.
            textBlock_SpdBlkWid_Speed.Inlines.Clear();
            textBlock_SpdBlkWid_Speed.Inlines.Add(span);
        }

        //Function & Protec
        private void ShowLockMinSpeedValue()
        {
            // Computes the lock minimum speed as (fHallLockSel + byHallCorMd) * 0.9370 *
            // GetMotorSpeedBase() and shows it rounded to a whole number. For example, 1.0 and 1
            // with a speed base of 1000 give 2 * 0.937 * 1000 = 1874.
            float fHallLock;
            byte byHallCorMd;
            float fMotorSpeedBase;
            double speed;

            fHallLock = m_sMotorParamCfg.m_sHallParamCfg.fHallLockSel;
            byHallCorMd = m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd;
            fMotorSpeedBase = GetMotorSpeedBase();

            // The byte byHallCorMd is added to the float fHallLockSel before scaling, so both
            // shift the result by whole speed-base multiples.
            speed = (fHallLock + byHallCorMd) * 0.9370 * fMotorSpeedBase;
            textBox_LockMinSpeed.Text = speed.ToString("0");
        }

        //Function
        private bool AddSpdCtrlModeAllItems()
        {
            // Returns false and leaves the combo alone when it already holds four items. Otherwise
            // it rebuilds all four speed-control entries, MD0 through MD3, and returns true. This
            // undoes the removal of MD0 done in CircuitTypeParamDisplay for power control mode.
            if (comboBox_SpdCtrlMD.Items.Count == 4)
                return false;
            else
            {
                // Clearing first guarantees the four entries appear exactly once and in resource
                // order.
                comboBox_SpdCtrlMD.Items.Clear();

                comboBox_SpdCtrlMD.Items.Add((string)this.FindResource("Cfg_OtherSpdCtrlMD0"));
                comboBox_SpdCtrlMD.Items.Add((string)this.FindResource("Cfg_OtherSpdCtrlMD1"));
                comboBox_SpdCtrlMD.Items.Add((string)this.FindResource("Cfg_OtherSpdCtrlMD2"));
                comboBox_SpdCtrlMD.Items.Add((string)this.FindResource("Cfg_OtherSpdCtrlMD3"));

                // The selection is restored from bySpdCtrlMd because Clear dropped it.
                SetSpdCtrlModeSelectedIndex(m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd);

                return true;
            }
        }

        private bool AddControlModeAllItems()
        {
            // Same four-item rebuild as the speed-control combo, here for the run control modes
            // selected by byControlMode.
            if (comboBox_ContrlMode.Items.Count == 4)
                return false;
            else
            {
                comboBox_ContrlMode.Items.Clear();

                comboBox_ContrlMode.Items.Add((string)this.FindResource("Cfg_RunControlMode0"));
                comboBox_ContrlMode.Items.Add((string)this.FindResource("Cfg_RunControlMode1"));
                comboBox_ContrlMode.Items.Add((string)this.FindResource("Cfg_RunControlMode2"));
                comboBox_ContrlMode.Items.Add((string)this.FindResource("Cfg_RunControlMode3"));

                // Re-selects from the stored control mode after the list has been rebuilt.
                SetControlModeSelectedIndex(m_sMotorParamCfg.m_sStartCfg.byControlMode);

                return true;
            }
        }

        /// <summary>
        /// Rebuilds the tab control and control states for one of several layouts, chosen in order.
        /// The first two branches test the field m_i16SensorMode, the next two test eArgsLen (and
        /// the argument-free mode field), and the final branch dispatches on the sensorMode
        /// argument. CircuitType is used only in that final branch; the two-hall cool fan branch
        /// reads m_byCircuitType instead.
        /// </summary>
        private void CircuitTypeParamDisplay(Int16 sensorMode, byte CircuitType)
        {
            #region Sensor
            // Robot-cleaner sensorless layout: a new sensorless function tab at index 0, then the
            // existing curve, display and download tabs at indexes 1 to 3, all 150 wide.
            if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_SENSORLESS_ROVERCLEANER)
            {
                //TabControl
                tabControl1.Items.Clear();
                //TabItem_basic4  需要
                TabItem sensorlessFnTab = new TabItem
                {
                    Header = "Sensorless Function",
                    Background = Brushes.LightSeaGreen,
                    Width = 150,
                };
                // A new control is created on each call, replacing whatever m_SensorlessUC
                // previously referenced.
                m_SensorlessUC = new SensorlessUC();
                sensorlessFnTab.Content = m_SensorlessUC;
                // The new tab is inserted first and selected, so it is the page shown after the
                // rebuild.
                tabControl1.Items.Insert(0, sensorlessFnTab);
                tabControl1.SelectedIndex = 0;
                //TabItem_curve
                tabItem_Curve.Width = 150;
                // The shared curve, display and download tabs are re-inserted after the Clear
                // above, so they always follow the mode-specific tabs.
                tabControl1.Items.Insert(1, tabItem_Curve);
                //TabItem_Display
                tabItem_Display.Width = 150;
                tabControl1.Items.Insert(2, tabItem_Display);
                //TabItem_Download
                tabItem_Download.Width = 150;
                tabControl1.Items.Insert(3, tabItem_Download);
                //
                ShowTreeView_RoboticVacuum();
            }
            else if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_2HALLIC_COOLFAN)
            {
                //TabControl
                tabControl1.Items.Clear();
                //AddNewTabItem_basic1
                TabItem basicConfigTab = new TabItem
                {
                    Header = "Sensor & Sensorless",
                    Background = Brushes.LightSeaGreen,
                    Width = 160,
                };
                // Two-hall IC cool fan layout: two mode-specific tabs at indexes 0 and 1, then the
                // shared tabs at 2 to 4 with width 160. The second tab's width is left unset.
                m_uc2HallICCoolFan_s1 = new uc_2HallICCoolFan_s1(this);
                basicConfigTab.Content = m_uc2HallICCoolFan_s1;
                tabControl1.Items.Insert(0, basicConfigTab);
                //TabItem_basic2
                TabItem functionTab = new TabItem
                {
                    Header = "Function & Protect & Other",
                    Background = Brushes.LightSeaGreen,
                };
                m_uc2HallICCoolFan_s2 = new uc_2HallICCoolFan_s2(this);
                // The second page receives this window's adWindow reference as soon as it is
                // constructed.
                m_uc2HallICCoolFan_s2.adWindow = adWindow;
                functionTab.Content = m_uc2HallICCoolFan_s2;
                tabControl1.Items.Insert(1, functionTab);
                tabControl1.SelectedIndex = 0;
                //TabItem_curve
                tabItem_Curve.Width = 160;
                tabControl1.Items.Insert(2, tabItem_Curve);
                //TabItem_Display
                tabItem_Display.Width = 160;
                tabControl1.Items.Insert(3, tabItem_Display);
                //TabItem_Download
                tabItem_Download.Width = 160;
                // Download is last at index 4 because this layout has one more mode-specific tab
                // than the others.
                tabControl1.Items.Insert(4, tabItem_Download);
                //TreeView
                ShowTreeView_2HIC_CoolFan();
                // Called with true only in this layout.
                ShowHallComMd(true);

                // The comparator choice on the second page is locked. The SMP mode index follows
                // m_byCircuitType: 0 maps to index 0 and any other value maps to index 1.
                m_uc2HallICCoolFan_s2.comboBox_CmpModeSel.IsEnabled = false;
                if (m_byCircuitType == 0)
                    comboBox_SMPMode.SelectedIndex = 0;
                else
                    comboBox_SMPMode.SelectedIndex = 1;
            }
            #endregion
            else if (((App)Application.Current).eArgsLen > 1 && m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_SPWMPHASE)
            {

                //TabControl
                tabControl1.Items.Clear();
                //TabItem_basic
                TabItem sensorlessFnTab = new TabItem
                {
                    Header = "Sensorless Function",
                    Background = Brushes.LightSeaGreen,
                    Width = 150,
                };
                // With more than one startup argument and the SPWM phase sensor mode, the FOC UVW
                // control is used. This test must come before the plain eArgsLen check below, or
                // that branch would catch this case first.
                m_2Res_FOC_UVW_ASUC = new UC_2Res_FOC_UVW_AS();
                sensorlessFnTab.Content = m_2Res_FOC_UVW_ASUC;
                tabControl1.Items.Insert(0, sensorlessFnTab);
                tabControl1.SelectedIndex = 0;
                //TabItem_curve
                tabItem_Curve.Width = 150;
                tabControl1.Items.Insert(1, tabItem_Curve);
                //TabItem_Display
                tabItem_Display.Width = 150;
                tabControl1.Items.Insert(2, tabItem_Display);
                //TabItem_Download
                tabItem_Download.Width = 150;
                tabControl1.Items.Insert(3, tabItem_Download);
                //
                ShowTreeView_2Res_Foc_UVW_AS();

                // The XON0 row is made visible, but its slider, text box and value text are
                // disabled. Only the two labels are shown without a change to their enabled state.
                label_XON0.Visibility = Visibility.Visible;
                slider_XON0.Visibility = Visibility.Visible;
                slider_XON0.IsEnabled = false;
                textBox_XON0.Visibility = Visibility.Visible;
                textBox_XON0.IsEnabled = false;
                textBlock_XON0.Visibility = Visibility.Visible;
                textBlock_XON0.IsEnabled = false;
                label_XON0_Percent.Visibility = Visibility.Visible;
            }
            else if (((App)Application.Current).eArgsLen > 1)
            {
                //TabControl
                tabControl1.Items.Clear();
                //TabItem_basic
                TabItem sensorFnTab = new TabItem
                {
                    Header = "Sensor Function",
                    Background = Brushes.LightSeaGreen,
                    Width = 150,
                };
                // Any other mode with more than one startup argument gets the sensor-based FOC
                // page in the same four-tab arrangement.
                m_2Hall_sensor_2Res_FOC_ASUC = new UC_2Hall_sensor_2Res_FOC_AS();
                sensorFnTab.Content = m_2Hall_sensor_2Res_FOC_ASUC;
                tabControl1.Items.Insert(0, sensorFnTab);
                tabControl1.SelectedIndex = 0;
                //TabItem_curve
                tabItem_Curve.Width = 150;
                tabControl1.Items.Insert(1, tabItem_Curve);
                //TabItem_Display
                tabItem_Display.Width = 150;
                tabControl1.Items.Insert(2, tabItem_Display);
                //TabItem_Download
                tabItem_Download.Width = 150;
                tabControl1.Items.Insert(3, tabItem_Download);
                //
                ShowTreeView_2HallSensor_2Res_Foc_AS();

                label_XON0.Visibility = Visibility.Visible;
                slider_XON0.Visibility = Visibility.Visible;
                slider_XON0.IsEnabled = false;
                textBox_XON0.Visibility = Visibility.Visible;
                textBox_XON0.IsEnabled = false;
                textBlock_XON0.Visibility = Visibility.Visible;
                textBlock_XON0.IsEnabled = false;
                label_XON0_Percent.Visibility = Visibility.Visible;
                // Only the hall modes whose resource strings are not removed here remain
                // selectable. If byHallMd names a removed mode, SetHallModeSelectedIndex falls
                // back to index 0.
                comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode0"));
                comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode1"));
                comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode3"));

                SetHallModeSelectedIndex(m_sMotorParamCfg.m_sHallParamCfg.byHallMd);
            }
            else
            {
                //Load Default Config
                if (m_bReload)
                {
                    // Defaults are reloaded only when m_bReload is set, and the flag is cleared so
                    // later calls keep the user's edits.
                    ClearUIContent();
                    LoadDefaultConfig();
                    m_bReload = false;
                }
                //Add Item: 验证模式（速度/电流）
                if (m_sMotorParamCfg.m_sStartCfg.byControlMode == (byte)ControlMode.ControlMode_Power)
                {
                    // In power control mode the MD0 speed-control entry is removed and the
                    // selection is re-mapped by string; AddSpdCtrlModeAllItems puts it back.
                    comboBox_SpdCtrlMD.Items.Remove((string)this.FindResource("Cfg_OtherSpdCtrlMD0"));
                    SetSpdCtrlModeSelectedIndex(m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd);
                }

                // A sensorMode of 0 stops here, after the reload and item changes but before any
                // per-circuit locking.
                if (sensorMode == 0) //AutoDetect
                {
                    return;
                }
                else if (sensorMode == (Int16)E_SensorMode.SENSORMODE_HALLPW) //Sensor FOC 模式
                {
                    // Hall sensor mode locks controls according to the circuit type.
                    ParamDisplayInSensorMode(CircuitType);
                }
                else if (sensorMode == (Int16)E_SensorMode.SENSORMODE_SPWMPHASE) //Sensorless FOC 模式
                {
                    // Sensorless SPWM phase mode uses the sensorless rules, which also hide the
                    // sensor basic tab.
                    ParamDisplayInSensorlessMode(CircuitType);
                }
            }
        }

        private void ParamDisplayInSensorMode(byte CircuitType)
        {
            // Every sensor-mode circuit forces RPD align to its first entry and locks it, and
            // drops RSD modes 2 and 3 before the switch. A circuit type outside 0 to 6 skips the
            // switch but still runs the curve-speed rule at the end.
            comboBox_RPDAlign.SelectedIndex = 0;
            comboBox_RPDAlign.IsEnabled = false;
            comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode2"));
            comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode3"));

            // Each case fixes and locks the SMP mode (0 for types 0 to 3, 1 for types 4 and 5, 3
            // for type 6) and the comparator index (0 for types 0, 4 and 6, 8 otherwise).
            switch (CircuitType)
            {
                case 0: //Cool Fan
                    {
                        //SPM--Vector Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 0;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 0;
                        comboBox_CmpModeSel.IsEnabled = false;
                        //Hall 配置
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode0"));
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode3"));
                        SetHallModeSelectedIndex(m_sMotorParamCfg.m_sHallParamCfg.byHallMd);

                        // Hall forward mode is forced to the disabled option and locked.
                        CheckedHallForMd(0);
                        EnableHallForMd(false);

                        CheckedEtcEn(0);
                        EnableEtcEn(false);
                        break;
                    }
                case 1: //台扇
                    {
                        //SPM--Vector Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 0;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 8;
                        comboBox_CmpModeSel.IsEnabled = false;
                        //Hall 配置
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode0"));
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode3"));
                        SetHallModeSelectedIndex(m_sMotorParamCfg.m_sHallParamCfg.byHallMd);

                        CheckedHallForMd(0);
                        EnableHallForMd(false);

                        CheckedEtcEn(0);
                        EnableEtcEn(false);
                        break;
                    }
                case 2: //腋扇
                    {
                        //SPM--Vector Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 0;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 8;
                        comboBox_CmpModeSel.IsEnabled = false;

                        //Hall 配置  Hall外位置反馈估计模式-ON
                        comboBox_HallMode.SelectedIndex = 2;       
                        comboBox_HallMode.IsEnabled = false;

                        CheckedEtcEn(0);
                        EnableEtcEn(false);
                        break;
                    }
                case 3: //热风机
                    {
                        //SPM--Vector Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 0;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 8;
                        comboBox_CmpModeSel.IsEnabled = false;

                        //Hall 配置
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode0"));
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode1"));
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode3"));
                        SetHallModeSelectedIndex(m_sMotorParamCfg.m_sHallParamCfg.byHallMd);

                        CheckedHallForMd(0);
                        EnableHallForMd(false);
                        break;
                    }
                case 4: //天花板风扇
                    {
                        //class_Panfan----Sinusoidal Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 1;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 0;
                        comboBox_CmpModeSel.IsEnabled = false;

                        //Hall 配置
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode0"));
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode3"));
                        SetHallModeSelectedIndex(m_sMotorParamCfg.m_sHallParamCfg.byHallMd);

                        //Flux Estimator and The Secondary stage Sel Settings
                        CheckedStaSin(0);
                        EnableStaSin(false);

                        CheckedHallForMd(0);
                        EnableHallForMd(false);

                        CheckedEtcEn(0);
                        EnableEtcEn(false);
                        break;
                    }
                case 5: //无叶风扇
                    {
                        //class_Panfan----Sinusoidal Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 1;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 8;
                        comboBox_CmpModeSel.IsEnabled = false;

                        //Hall 配置
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode0"));
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode1"));
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode3"));
                        SetHallModeSelectedIndex(m_sMotorParamCfg.m_sHallParamCfg.byHallMd);

                        //Flux Estimator and The Secondary stage Sel Settings
                        CheckedStaSin(0);
                        EnableStaSin(false);

                        CheckedHallForMd(0);
                        EnableHallForMd(false);

                        CheckedEtcEn(0);
                        EnableEtcEn(false);

                        //Current Range
                        CheckedAmpFs(1);
                        EnableAmpFs(false);
                        //Voltage Inversion Selection
                        CheckedDirEn0(1);
                        EnableDirEn0(false);

                        CheckedDirEn1(0);
                        EnableDirEn1(false);
                        break;
                    }
                case 6: //户外风扇
                    {
                        //class_Panfan----Sinusoidal Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 3;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 0;
                        comboBox_CmpModeSel.IsEnabled = false;

                        //Hall 配置
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode0"));
                        comboBox_HallMode.Items.Remove((string)this.FindResource("Cfg_HallMode3"));
                        SetHallModeSelectedIndex(m_sMotorParamCfg.m_sHallParamCfg.byHallMd);

                        //Flux Estimator and The Secondary stage Sel Settings
                        CheckedStaSin(0);
                        EnableStaSin(false);

                        CheckedHallForMd(0);
                        EnableHallForMd(false);

                        CheckedEtcEn(0);
                        EnableEtcEn(false);
                        break;
                    }
            }
            bool bLockCurveSpdDis;
            // The curve-speed option is locked to disabled only when the control mode combo's
            // selected value reads "SpeedLoop" and hall SV mode is checked.
            if (comboBox_ContrlMode.SelectedValue.ToString() == "SpeedLoop" && radioBtn_HallSvMdEn.IsChecked == true)
                bLockCurveSpdDis = true;
            else
                bLockCurveSpdDis = false;

            if (bLockCurveSpdDis)
            {
                CheckedeCurveSpdDis(0);
                EnableCurveSpdDis(false);
            }
            else
            {
                // Otherwise the buttons are re-enabled, but the previously checked option is kept.
                EnableCurveSpdDis(true);
            }
        }

        private void ParamDisplayInSensorlessMode(byte CircuitType)
        {
            // A width of 0 hides the sensor basic tab without removing it. If it was the selected
            // tab, selection moves to index 1 so a hidden page is not shown.
            tabItem_SensorBasic.Width = 0;
            if (tabControl1.SelectedIndex == 0)
            {
                tabControl1.SelectedIndex = 1;
            }
            // Circuit types 0 to 3 are handled here; any other value changes nothing beyond the
            // hidden tab. The comparator index is 12 except for type 1, which uses 8.
            switch (CircuitType)
            {
                case 0: //Cool Fan
                    {
                        //SPM--Vector Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 0;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 12;
                        comboBox_CmpModeSel.IsEnabled = false;

                        // RSD modes 2 and 3 are removed before re-mapping byRsdMode by string, so
                        // a stored 2 or 3 falls back to index 0.
                        comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode2"));
                        comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode3"));
                        SetRSDModeSelectedIndex(m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode);

                        CheckedEtcEn(0);
                        EnableEtcEn(false);
                        break;
                    }
                case 1: //台扇
                    {
                        //SPM--Vector Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 0;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 8;
                        comboBox_CmpModeSel.IsEnabled = false;

                        comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode2"));
                        comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode3"));
                        SetRSDModeSelectedIndex(m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode);


                        // Only type 1 trims RPD align options 2 and 3 and re-maps byRpdAlignEn. In
                        // sensor mode that combo is instead forced to 0.
                        comboBox_RPDAlign.Items.Remove((string)this.FindResource("Cfg_AlignIPDEn2"));
                        comboBox_RPDAlign.Items.Remove((string)this.FindResource("Cfg_AlignIPDEn3"));
                        SetRPDAlignSelectedIndex(m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn);

                        //Voltage Inversion Selection
                        CheckedDirEn0(1);
                        EnableDirEn0(false);

                        CheckedDirEn1(0);
                        EnableDirEn1(false);

                        break;
                    }
                case 2: //腋扇
                    {
                        //SPM--Vector Sinsorless 模式
                        comboBox_SMPMode.SelectedIndex = 1;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 12;
                        comboBox_CmpModeSel.IsEnabled = false;

                        comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode2"));
                        comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode3"));
                        SetRSDModeSelectedIndex(m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode);

                        CheckedEtcEn(0);
                        EnableEtcEn(false);

                        //Flux Estimator and The Secondary stage Sel Settings
                        CheckedStaSin(0);
                        EnableStaSin(false);

                        //Voltage Inversion Selection
                        CheckedDirEn0(1);
                        EnableDirEn0(false);

                        CheckedDirEn1(0);
                        EnableDirEn1(false);
                        break;
                    }
                case 3: //加湿器
                    {
                        // The humidifier type uses SMP index 3, the same index as the outdoor fan
                        // in sensor mode.
                        comboBox_SMPMode.SelectedIndex = 3;
                        comboBox_SMPMode.IsEnabled = false;
                        //比较器选择
                        comboBox_CmpModeSel.SelectedIndex = 12;
                        comboBox_CmpModeSel.IsEnabled = false;

                        comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode2"));
                        comboBox_RSDMode.Items.Remove((string)this.FindResource("Cfg_WindRSDMode3"));
                        SetRSDModeSelectedIndex(m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode);

                        CheckedEtcEn(0);
                        EnableEtcEn(false);

                        //Flux Estimator and The Secondary stage Sel Settings
                        CheckedStaSin(0);
                        EnableStaSin(false);

                        //Voltage Inversion Selection
                        CheckedDirEn0(1);
                        EnableDirEn0(false);

                        CheckedDirEn1(0);
                        EnableDirEn1(false);
                        break;
                    }
            }
        }

        //Function & Protect
        private void EnableLock0(bool isEnabled)
        {
            // The Enable* helpers toggle IsEnabled on both buttons of a pair together, so a pair
            // is never half locked.
            radioBtn_Lock0Dis.IsEnabled = isEnabled;
            radioBtn_Lock0En.IsEnabled = isEnabled;
        }

        private void EnableLock1(bool isEnabled)
        {
            radioBtn_Lock1Dis.IsEnabled = isEnabled;
            radioBtn_Lock1En.IsEnabled = isEnabled;
        }

        private void EnableLock2(bool isEnabled)
        {
            radioBtn_Lock2Dis.IsEnabled = isEnabled;
            radioBtn_Lock2En.IsEnabled = isEnabled;
        }

        private void EnableLockMinSpeed(bool isEnabled)
        {
            textBox_LockMinSpeed.IsEnabled = isEnabled;
        }

        private void EnableHallForMd(bool isEnabled)
        {
            radioBtn_HallForMdDis.IsEnabled = isEnabled;
            radioBtn_HallForMDEn.IsEnabled = isEnabled;
        }

        /// <summary>
        /// The Checked* helpers check the "En" button only for 1; any other value, including 0,
        /// checks the "Dis" button.
        /// </summary>
        private void CheckedHallForMd(byte value)
        {
            if (value == 1)
                radioBtn_HallForMDEn.IsChecked = true;
            else
                radioBtn_HallForMdDis.IsChecked = true;
        }

        private void EnableHallStaMd(bool isEnabled)
        {
            radioBtn_HallStaMdDis.IsEnabled = isEnabled;
            radioBtn_HallStaMdEn.IsEnabled = isEnabled;
        }

        private void EnablePllSmo(bool isEnabled)
        {
            radioButton_PllSmo_Dis.IsEnabled = isEnabled;
            radioButton_PllSmo_En.IsEnabled = isEnabled;

            // Disabling also dims the buttons and their label through the shared opacity
            // constants; the label stays enabled and is only faded.
            double op = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
            radioButton_PllSmo_Dis.Opacity = op;
            radioButton_PllSmo_En.Opacity = op;
            label_PllSmo.Opacity = op;
        }

        private void EnableAoEn(bool isEnabled)
        {
            radioBtn_MfpDis.IsEnabled = isEnabled;
            radioBtn_MfpEn.IsEnabled = isEnabled;
            // Same dim-on-disable pattern applied to the MFP enable pair and its label.
            double op = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
            radioBtn_MfpDis.Opacity = op;
            radioBtn_MfpEn.Opacity = op;
            label_AOEN.Opacity = op;
        }

        private void EnableAOEK3(bool isEnabled)
        {
            textBox_MfpEk3.IsEnabled = isEnabled;
            // Only the text box is disabled; the label is just dimmed.
            double op = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
            textBox_MfpEk3.Opacity = op;
            label_AOEK3.Opacity = op;
        }

        private void EnableStaPll(bool isEnabled)
        {
            radioButton_StaPll_Dis.IsEnabled = isEnabled;
            radioButton_StaPll_En.IsEnabled = isEnabled;
        }

        private void EnableSinAtan(bool isEnabled)
        {
            radioButton_Atan_Dis.IsEnabled = isEnabled;
            radioButton_Atan_En.IsEnabled = isEnabled;

            // Same enable-and-dim pattern for the atan selection pair and its label.
            double op = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
            radioButton_Atan_Dis.Opacity = op;
            radioButton_Atan_En.Opacity = op;
            label_SinAtan.Opacity = op;
        }

        private void EnableStaSin(bool isEnabled)
        {
            radioButton_StaSin_Dis.IsEnabled = isEnabled;
            radioButton_StaSin_En.IsEnabled = isEnabled;
        }

        private void CheckedStaSin(byte value)
        {
            if (value == 1)
                radioButton_StaSin_En.IsChecked = true;
            else
                radioButton_StaSin_Dis.IsChecked = true;
        }

        //TabControl：
        private void EnableEBW(bool isEnabled)
        {
            textBox_EBw.IsEnabled = isEnabled;
            // Unlike the other helpers, this one also sets the label's IsEnabled in addition to
            // its opacity.
            label_EBW.IsEnabled = isEnabled;
            double op = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
            label_EBW.Opacity = op;
            textBox_EBw.Opacity = op;
        }

        private void EnableEBWMode(bool isEnabled)
        {
            // Only the slider is disabled; its label and value text are dimmed but stay enabled.
            slider_EBWMode.IsEnabled = isEnabled;

            double op = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
            slider_EBWMode.Opacity = op;
            label_EBWMode.Opacity = op;
            txtBlock_EBwMode.Opacity = op;
        }

        private void EnableEtcEn(bool isEnabled)
        {
            // ETC pair toggled together, without any opacity change.
            radioBtn_EtcEn0.IsEnabled = isEnabled;
            radioBtn_EtcEn1.IsEnabled = isEnabled;
        }

        private void CheckedEtcEn(byte value)
        {
            if (value == 1)
                radioBtn_EtcEn1.IsChecked = true;
            else
                radioBtn_EtcEn0.IsChecked = true;
        }
        //TabControl
        private void EnableAmpFs(bool isEnabled)
        {
            // Current range pair toggled together, without dimming.
            radioBtn_AmpFs0.IsEnabled = isEnabled;
            radioBtn_AmpFs1.IsEnabled = isEnabled;
        }

        private void CheckedAmpFs(byte value)
        {
            if (value == 1)
                radioBtn_AmpFs1.IsChecked = true;
            else
                radioBtn_AmpFs0.IsChecked = true;
        }

        //TabControl
        private void EnableDirInv(bool isEnabled)
        {
            // Direction inversion pair toggled together.
            radioBtn_DirInv0.IsEnabled = isEnabled;
            radioBtn_DirInv1.IsEnabled = isEnabled;
        }

        private void EnableDirEn0(bool isEnabled)
        {
            radioBtn_DirEn00.IsEnabled = isEnabled;
            radioBtn_DirEn01.IsEnabled = isEnabled;
        }

        private void CheckedDirEn0(byte value)
        {
            if (value == 1)
                radioBtn_DirEn01.IsChecked = true;
            else
                radioBtn_DirEn00.IsChecked = true;
        }

        private void EnableDirEn1(bool isEnabled)
        {
            radioBtn_DirEn10.IsEnabled = isEnabled;
            radioBtn_DirEn11.IsEnabled = isEnabled;
        }

        private void CheckedDirEn1(byte value)
        {
            if (value == 1)
                radioBtn_DirEn11.IsChecked = true;
            else
                radioBtn_DirEn10.IsChecked = true;
        }
        //TabControl
        private void EnableCurveSpdDis(bool isEnabled)
        {
            // Toggles both curve-speed buttons; ParamDisplayInSensorMode locks them when speed
            // loop and hall SV mode are combined.
            radioBtn_CurveSpdDis.IsEnabled = isEnabled;
            radioBtn_CurveSpdEn.IsEnabled = isEnabled;
        }

        private void CheckedeCurveSpdDis(byte value)
        {
            // 1 selects curve-speed enable; any other value selects disable.
            if (value == 1)
                radioBtn_CurveSpdEn.IsChecked = true;
            else
                radioBtn_CurveSpdDis.IsChecked = true;
        }

        private void EnableAbnDis(bool isEnabled)
        {
            // Toggles the HallPll pair of radio buttons.
            radioBtn_HallPllDis.IsEnabled = isEnabled;
            radioBtn_HallPllEn.IsEnabled = isEnabled;
        }

        private void CheckedAbnDis(byte value)
        {
            if (value == 1)
                radioBtn_HallPllEn.IsChecked = true;
            else
                radioBtn_HallPllDis.IsChecked = true;
        }

        //---------
        private void SetHallModeSelectedIndex(byte value)
        {
            // Maps a stored mode number to a position in the current, possibly trimmed, list by
            // matching the resource string "Cfg_HallMode" + value. For example, with modes 0 and 3
            // removed the list is [1, 2], so value 2 gives index 1 and value 3 is not found and
            // gives 0. FindResource throws if the built key does not exist.
            int nIndex = 0;
            string strIn = (string)this.FindResource("Cfg_HallMode" + value);

            // Each item is cast to string, so the combo must hold only strings for this loop to
            // work.
            foreach (string item in comboBox_HallMode.Items)
            {
                if (String.Compare(item, strIn) == 0)
                    break;

                nIndex++;
            }

            // A failed search leaves nIndex equal to Count, which is clamped to the first entry.
            if (nIndex >= comboBox_HallMode.Items.Count)
                nIndex = 0;

            // SelectedIndex is assigned only when it actually changes.
            if (comboBox_HallMode.SelectedIndex != nIndex)
                comboBox_HallMode.SelectedIndex = nIndex;
        }

        private void SetRSDModeSelectedIndex(byte value)
        {
            // Same string-matching lookup for the wind RSD mode combo using the "Cfg_WindRSDMode"
            // + value keys; a removed or unmatched mode selects index 0.
            int nIndex = 0;
            string strIn = (string)this.FindResource("Cfg_WindRSDMode" + value);

            foreach (string item in comboBox_RSDMode.Items)
            {
                if (String.Compare(item, strIn) == 0)
                    break;

                nIndex++;
            }

            // An unmatched search ends with nIndex equal to Count and falls back to the first
            // remaining entry.
            if (nIndex >= comboBox_RSDMode.Items.Count)
                nIndex = 0;

            if (comboBox_RSDMode.SelectedIndex != nIndex)
                comboBox_RSDMode.SelectedIndex = nIndex;
        }
    }
}
