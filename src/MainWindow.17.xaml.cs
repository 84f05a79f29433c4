/*
 * Handles the Hall-sensor, comparator, CRC-menu and threshold settings of the main window, copying
 * each control's value into the shared m_sMotorParamCfg structure. Turning the Hall SVPWM mode on
 * or off enables or disables whole groups of controls, depending on m_i16SensorMode. It also saves
 * and restores some slider values through the string-keyed m_nPreviousValueDict. The text-box
 * handlers parse a byte and check its range. On bad input they either restore the configured value
 * or reset it to zero, depending on m_byIsLoadDefault, and then refresh the derived voltage or rpm
 * readouts. The CRC address menu asks for authorization once, and after that m_isAuthorize stays
 * set for later clicks.
 */
using Microsoft.Win32;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO.Ports;
using System.Linq;
using System.Media;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Remembers the SVPWM LimitITrip value, but only in HALLPW sensor mode. Once the
        /// "LimtiItrip_SVPWM" key exists, the passed value overwrites it only while
        /// radioBtn_HallSvMdEn is checked, so values seen in other states are dropped.
        /// radioBtn_HallSvMdEn_Checked later reads this entry back into slider_LimitITrip.
        /// </summary>
        private void UpdateLimitItrip(byte value)
        {
            if(m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_HALLPW)
            {
                if (m_nPreviousValueDict.Keys.Contains("LimtiItrip_SVPWM"))
                {
                    if (radioBtn_HallSvMdEn.IsChecked == true)
                    {
                        m_nPreviousValueDict["LimtiItrip_SVPWM"] = value;
                    }
                }
                else
                {
                    // On the first call the entry is seeded from the configuration's byLimitITrip,
                    // not from value, so the value passed on that call is not stored.
                    m_nPreviousValueDict.Add("LimtiItrip_SVPWM", m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip);
                }
            }
        }

        #region HALL0

        /// <summary>
        /// comboBox HallMode选择时间
        /// </summary>
        public void comboBox_HallMode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Turns the Hall mode chosen in the combo box into the byHallMd encoding. It adjusts
            // the PLL radio buttons for the one- and two-hall cases, then enables or disables the
            // lock controls depending on whether any Hall mode is active.
            byte tmp = (byte)0;
            string strHallMd;
            // With no selection there is nothing to encode, so the configuration and the controls
            // are left untouched.
            if (comboBox_HallMode.SelectedValue == null)
            {
                return;
            }
            strHallMd = comboBox_HallMode.SelectedValue.ToString();
            // In HALLPW and SPWMPHASE modes the code number comes from the item text. If the text
            // matches none of the five cases, tmp stays 0 and the mode is treated as no Hall.
            if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_HALLPW || m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_SPWMPHASE)
            {
                switch (strHallMd)
                {
                    case "Disable":
                        tmp = (byte)0;
                        break;
                    case "3 hall 120":
                        tmp = (byte)1;
                        break;
                    case "1 hall":
                        tmp = (byte)2;
                        break;
                    case "2 hall 120":
                        tmp = (byte)3;
                        break;
                    case "2 hall 90":
                        tmp = (byte)4;
                        break;
                }
            }
            else
            {
                // In every other sensor mode the item position is used directly, so the combo box
                // items must be listed in the same order as the codes 0 to 4.
                tmp = (byte)comboBox_HallMode.SelectedIndex;
            }

            // This switch is keyed on the text in every sensor mode. Each one- or two-hall choice
            // forces PLL on and locks both PLL radio buttons, while "Disable" and "3 hall 120"
            // leave the PLL buttons as they are.
            switch (strHallMd)
            {
                case "Disable":
                    break;
                case "3 hall 120":
                    break;
                case "1 hall":
                    radioBtn_HallPllEn.IsChecked = true;
                    radioBtn_HallPllDis.IsEnabled = false;
                    radioBtn_HallPllEn.IsEnabled = false;
                    ShowLockMinSpeedValue();
                    textBox_LockMinSpeed.IsEnabled = false;
                    break;
                case "2 hall 120":
                    radioBtn_HallPllEn.IsChecked = true;
                    radioBtn_HallPllDis.IsEnabled = false;
                    radioBtn_HallPllEn.IsEnabled = false;
                    break;
                case "2 hall 90":
                    radioBtn_HallPllEn.IsChecked = true;
                    radioBtn_HallPllDis.IsEnabled = false;
                    radioBtn_HallPllEn.IsEnabled = false;
                    break;
            }

            // Codes 0 and 1 are stored as they are, and higher codes become odd values. For
            // example, "1 hall" is 2, stored as 3; "2 hall 120" is 3, stored as 5; "2 hall 90" is
            // 4, stored as 7.
            if (tmp > 1)
                m_sMotorParamCfg.m_sHallParamCfg.byHallMd = (byte)(tmp * 2 - 1);
            else
                m_sMotorParamCfg.m_sHallParamCfg.byHallMd = tmp;

            // The stored encoded value is read back, so the check below tests the value written to
            // the configuration and not the combo index.
            tmp = m_sMotorParamCfg.m_sHallParamCfg.byHallMd;

            // Only when the stored mode is 0 are all three lock groups and the lock minimum speed
            // enabled again.
            if (tmp == 0) //if no HALL
            {
                EnableLock0(true);
                EnableLock1(true);
                EnableLock2(true);
                EnableLockMinSpeed(true);
            }
            else
            {
                // With any Hall mode, Lock1 and Lock2 are switched off before they are disabled,
                // so no lock stays active without a way to change it. Lock0 is left as it is.
                radioBtn_Lock1Dis.IsChecked = true;
                radioBtn_Lock2Dis.IsChecked = true;
                EnableLock1(false);
                EnableLock2(false);
                ShowLockMinSpeedValue();
                EnableLockMinSpeed(false);
            }
        }

        /// <summary>
        /// comboBox HallFgMd选择时间
        /// </summary>
        public void comboBox_HallFgMd_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; without this guard the cast would turn
            // it into 255 and store that.
            if (comboBox_HallFgMd.SelectedIndex < 0)
            {
                return;
            }
            m_sMotorParamCfg.m_sHallParamCfg.byHallFgMd = (byte)comboBox_HallFgMd.SelectedIndex;
            byte tmp = m_sMotorParamCfg.m_sHallParamCfg.byHallFgMd;
        }

        public void comboBox_CmpModeSel_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (comboBox_CmpModeSel.SelectedIndex < 0)
            {
                return;
            }
            // The comparator mode is stored as the item position, so the item order in the combo
            // box defines the codes.
            m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel = (byte)comboBox_CmpModeSel.SelectedIndex;
            byte tmp = m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel;
        }

        /// <summary>
        /// radioBtn HallStaMdDis选择时间
        /// </summary>
        private void radioBtn_HallStaMdDis_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// radioBtn HallStaMdEn选择时间
        /// </summary>
        private void radioBtn_HallStaMdEn_Checked(object sender, RoutedEventArgs e)
        {
            // Only the Enable handler touches Lock0. The Disable handler does nothing, so Lock0
            // stays enabled after switching back.
            EnableLock0(true);
        }

        /// <summary>
        /// radioBtn HallSvMdDis选择时间
        /// </summary>
        private void radioBtn_HallSvMdDis_Checked(object sender, RoutedEventArgs e)
        {
            // Leaving Hall SVPWM disables the three Hall alignment text boxes and enables the Hall
            // start mode and curve-speed controls again. These are the controls
            // radioBtn_HallSvMdEn_Checked had changed.
            textBox_HaDu.IsEnabled = false;
            textBox_HaTi.IsEnabled = false;
            textBox_HallAlignSpeed.IsEnabled = false;

            EnableHallStaMd(true);
            EnableCurveSpdDis(true);

            int nWOutMax;

            // In HALLPW this undoes each restriction that the SVPWM handler applied: it restores
            // WOutMax, clears LimitITrip, refills the mode lists and re-enables the observer and
            // sampling controls.
            if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_HALLPW)
            {
                nWOutMax = 0;

                // nWOutMax is the out parameter for the remembered FOC WOutMax
                // value. When no value is remembered, the slider falls back to the loaded
                // configuration.
                if (m_nPreviousValueDict.TryGetValue("WOutMax_FOC", out nWOutMax))
                    slider_WOutMax.Value = nWOutMax;
                else
                    slider_WOutMax.Value = m_sMotorParamCfg.m_sRunCfg.byWoutMax;

                slider_WOutMax.IsEnabled = true;
                textBox_WOutMax.IsEnabled = true;
                // LimitITrip only applies in SVPWM mode here, so it is set to zero and locked. Its
                // remembered value lives under "LimtiItrip_SVPWM" and is not changed by this.
                slider_LimitITrip.Value = 0;
                slider_LimitITrip.IsEnabled = false;
                textBox_LimitITrip.IsEnabled = false;
                // This refills the speed-control and control-mode lists, because enabling SVPWM
                // removes control-mode items from comboBox_ContrlMode.
                AddSpdCtrlModeAllItems();
                EnablePllSmo(true);
                EnableAoEn(true);

                textBox_MfpEk3.IsEnabled = true;
                EnableStaPll(true);
                EnableSinAtan(true);
                EnableStaSin(true);
                textBox_AtoBw.IsEnabled = true;

                slider_SampleTime.IsEnabled = true;
                slider_EBWMode.IsEnabled = true;
                slider_LeadAngle.IsEnabled = true;
                slider_EKNum.IsEnabled = true;
                slider_TSMIN.IsEnabled = true;

                radioBtn_LossPhaseDis.IsEnabled = true;
                radioBtn_LossPhaseEn.IsEnabled = true;

                slider_TheCompSel.IsEnabled = true;

                AddControlModeAllItems();

                // The nine HallLa sliders are used only by SVPWM, so each is set to zero and
                // disabled. The SVPWM handler enables them again but does not restore their
                // values.
                slider_HallLa0.Value = 0;
                slider_HallLa0.IsEnabled = false;
                slider_HallLa125.Value = 0;
                slider_HallLa125.IsEnabled = false;
                slider_HallLa250.Value = 0;
                slider_HallLa250.IsEnabled = false;
                slider_HallLa375.Value = 0;
                slider_HallLa375.IsEnabled = false;
                slider_HallLa500.Value = 0;
                slider_HallLa500.IsEnabled = false;
                slider_HallLa625.Value = 0;
                slider_HallLa625.IsEnabled = false;
                slider_HallLa750.Value = 0;
                slider_HallLa750.IsEnabled = false;
                slider_HallLa875.Value = 0;
                slider_HallLa875.IsEnabled = false;
                slider_HallLa999.Value = 0;
                slider_HallLa999.IsEnabled = false;
            }
            else if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_SPWMPHASE)
            {
                // SPWMPHASE only clears and locks LimitITrip; its other controls keep their state.
                slider_LimitITrip.Value = 0;
                slider_LimitITrip.IsEnabled = false;
                textBox_LimitITrip.IsEnabled = false;
            }

            // When open-loop Hall start is on, the start duty fields are shown instead of the
            // start current field; otherwise the start current field is shown.
            if (radioBtn_HallStaOpEn.IsChecked == true)
            {
                label_StartCurrent.Visibility = Visibility.Hidden;
                textBox_StartCurrent.Visibility = Visibility.Hidden;
                label_StartDuty30.Visibility = Visibility.Visible;
                textBox_StartDuty30.Visibility = Visibility.Visible;
                label_StartDutyUnit.Visibility = Visibility.Visible;
            }
            else
            {
                label_StartCurrent.Visibility = Visibility.Visible;
                textBox_StartCurrent.Visibility = Visibility.Visible;
                label_StartDuty30.Visibility = Visibility.Hidden;
                textBox_StartDuty30.Visibility = Visibility.Hidden;
                label_StartDutyUnit.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// radioBtn HallSvMdEn选择时间
        /// </summary>
        private void radioBtn_HallSvMdEn_Checked(object sender, RoutedEventArgs e)
        {
            // Entering Hall SVPWM enables the three Hall alignment text boxes. In HALLPW mode it
            // also fixes or locks the FOC-only settings so they can't conflict with SVPWM.
            textBox_HaDu.IsEnabled = true;
            textBox_HaTi.IsEnabled = true;
            textBox_HallAlignSpeed.IsEnabled = true;

            // The Hall start mode is forced off before it is disabled, so it can't stay active
            // while locked.
            radioBtn_HallStaMdDis.IsChecked = true;
            EnableHallStaMd(false);

            // The curve-speed option stays available only for "VoltageLoop". For other modes it is
            // reset with CheckedeCurveSpdDis(0) and then locked.
            if (comboBox_ContrlMode.SelectedValue.ToString() == "VoltageLoop")
            {
                EnableCurveSpdDis(true);
            }
            else
            {
                CheckedeCurveSpdDis(0);
                EnableCurveSpdDis(false);
            }

            // This branch only shows the start duty fields and never hides them. Because this
            // handler runs when radioBtn_HallSvMdEn becomes checked, the duty fields are normally
            // the ones shown.
            if (radioBtn_HallStaOpEn.IsChecked == true || radioBtn_HallSvMdEn.IsChecked == true)
            {
                label_StartCurrent.Visibility = Visibility.Hidden;
                textBox_StartCurrent.Visibility = Visibility.Hidden;
                label_StartDuty30.Visibility = Visibility.Visible;
                textBox_StartDuty30.Visibility = Visibility.Visible;
                label_StartDutyUnit.Visibility = Visibility.Visible;
            }

            // WOutMax is a FOC setting, so it is set to zero and locked, and the SVPWM LimitITrip
            // value is brought back.
            if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_HALLPW)
            {
                slider_WOutMax.Value = 0;
                slider_WOutMax.IsEnabled = false;
                textBox_WOutMax.IsEnabled = false;
                int nLimitITrip;
                // The value UpdateLimitItrip stored under "LimtiItrip_SVPWM" takes priority; if
                // that key is missing, the configured byLimitITrip is used.
                if (m_nPreviousValueDict.TryGetValue("LimtiItrip_SVPWM", out nLimitITrip))
                    slider_LimitITrip.Value = nLimitITrip;
                else
                    slider_LimitITrip.Value = m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip;

                slider_LimitITrip.IsEnabled = true;
                textBox_LimitITrip.IsEnabled = true;
                // The speed-control selection is set again from the configuration, so the combo
                // box matches the stored bySpdCtrlMd.
                SetSpdCtrlModeSelectedIndex(m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd);
                radioButton_PllSmo_En.IsChecked = true;
                EnablePllSmo(false);

                // Each of the following options is set to a fixed state before its control is
                // disabled, so the screen shows the value that is in force while SVPWM is on.
                radioBtn_MfpDis.IsChecked = true;
                EnableAoEn(false);
                textBox_MfpEk3.Text = "2.5";
                textBox_MfpEk3.IsEnabled = false;
                radioButton_StaPll_Dis.IsChecked = true;
                EnableStaPll(false);

                radioButton_Atan_En.IsChecked = true;
                EnableSinAtan(false);
                radioButton_StaSin_Dis.IsChecked = true;
                EnableStaSin(false);

                textBox_EBw.Text = "3200";
                textBox_EBw.IsEnabled = false;
                textBox_AtoBw.Text = "50";
                textBox_AtoBw.IsEnabled = false;

                // The sampling, bandwidth, lead-angle, EK and TSMIN sliders are zeroed and locked;
                // radioBtn_HallSvMdDis_Checked enables them again without restoring their values.
                slider_SampleTime.Value = 0;
                slider_SampleTime.IsEnabled = false;
                slider_EBWMode.Value = 0;
                slider_EBWMode.IsEnabled = false;
                slider_LeadAngle.Value = 0;
                slider_LeadAngle.IsEnabled = false;
                slider_EKNum.Value = 0;
                slider_EKNum.IsEnabled = false;
                slider_TSMIN.Value = 0;
                slider_TSMIN.IsEnabled = false;

                radioBtn_LossPhaseDis.IsChecked = true;
                radioBtn_LossPhaseDis.IsEnabled = false;
                radioBtn_LossPhaseEn.IsEnabled = false;

                slider_TheCompSel.Value = 0;
                slider_TheCompSel.IsEnabled = false;

                // Two control-mode items are removed from the list here and added back by
                // AddControlModeAllItems when SVPWM is turned off.
                comboBox_ContrlMode.Items.Remove(this.FindResource("Cfg_RunControlMode1"));
                comboBox_ContrlMode.Items.Remove(this.FindResource("Cfg_RunControlMode3"));
                // The selection is applied after the removal, because removing items shifts the
                // positions in the shortened list.
                SetControlModeSelectedIndex(m_sMotorParamCfg.m_sStartCfg.byControlMode);
                // The HallLa sliders are unlocked, but their values are not restored, so they keep
                // whatever radioBtn_HallSvMdDis_Checked last set.
                slider_HallLa0.IsEnabled = true;
                slider_HallLa125.IsEnabled = true;
                slider_HallLa250.IsEnabled = true;
                slider_HallLa375.IsEnabled = true;
                slider_HallLa500.IsEnabled = true;
                slider_HallLa625.IsEnabled = true;
                slider_HallLa750.IsEnabled = true;
                slider_HallLa875.IsEnabled = true;
                slider_HallLa999.IsEnabled = true;
            }
        }

        private void radioBtn_RvsAlignEn0_Checked(object sender, RoutedEventArgs e)
        {
            // Both reverse-align handlers store their flag first and then refresh the display.
            // HandleAlignDisplay receives byRpdAlignEn, so the new byRvsAlignEn is already in
            // place when it runs.
            m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn = 0;
            HandleAlignDisplay(m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn);
        }

        private void radioBtn_RvsAlignEn1_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn = 1;
            HandleAlignDisplay(m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn);
        }

        #endregion

        #region CRC0

        private void menuItem_CRCAddrStartAt86_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void menuItem_CRCAddrStartAt88_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void menuItem_CRCAddr_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Authorization is asked for only once per m_isAuthorize state; after it succeeds,
            // clicks on the CRC address items go through without a dialog.
            if (m_isAuthorize == true)
            {
                return;
            }
            // ShowDialog returns a nullable bool, so only an explicit true sets the flag;
            // cancelling or closing leaves the menu unauthorized for the next click.
            AuthorizeWindow authorizeWindow = new AuthorizeWindow();
            if (authorizeWindow.ShowDialog() == true)
            {
                m_isAuthorize = true;
            }
        }

        #endregion

        #region Hall1

        private void textBox_HaDu_LostFocus(object sender, RoutedEventArgs e)
        {
            // Checks that the text is a byte from 0 to 31. byte.Parse throws on empty,
            // non-numeric, negative or over-255 text, and the catch shows the same message for all
            // of these. For example, "40" parses but fails the range check. When m_byIsLoadDefault
            // is 1, the text box gets back the configured byHaDu; otherwise both the text and the
            // field are set to 0.
            int flag = 0;
            byte tmp = 0;
            string str = textBox_HaDu.Text;
            try
            {
                tmp = byte.Parse(str);
                if (tmp > 31)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                    flag = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                flag = 1;
            }
            if (flag == 1)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_HaDu.Text = m_sMotorParamCfg.m_sHallParamCfg.byHaDu.ToString();
                else
                {
                    textBox_HaDu.Text = "0";
                    m_sMotorParamCfg.m_sHallParamCfg.byHaDu = 0;
                }
            }
            else
                m_sMotorParamCfg.m_sHallParamCfg.byHaDu = tmp;
        }

        private void textBox_HaTi_LostFocus(object sender, RoutedEventArgs e)
        {
            // Follows the same 0 to 31 check and fallback as textBox_HaDu_LostFocus, but for
            // byHaTi.
            int flag = 0;
            byte tmp = 0;
            string str = textBox_HaTi.Text;
            try
            {
                tmp = byte.Parse(str);
                if (tmp > 31)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                    flag = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                flag = 1;
            }
            if (flag == 1)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_HaTi.Text = m_sMotorParamCfg.m_sHallParamCfg.byHaTi.ToString();
                else
                {
                    textBox_HaTi.Text = "0";
                    m_sMotorParamCfg.m_sHallParamCfg.byHaTi = 0;
                }
            }
            else
                m_sMotorParamCfg.m_sHallParamCfg.byHaTi = tmp;
        }

        private void textBox_HallAlignSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            // Follows the same 0 to 31 check and fallback as textBox_HaDu_LostFocus, but for
            // byHallAlignSpeed.
            int flag = 0;
            byte tmp = 0;
            string str = textBox_HallAlignSpeed.Text;
            try
            {
                tmp = byte.Parse(str);
                if (tmp > 31)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                    flag = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                flag = 1;
            }
            if (flag == 1)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_HallAlignSpeed.Text = m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed.ToString();
                else
                {
                    textBox_HallAlignSpeed.Text = "0";
                    m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed = 0;
                }
            }
            else
                m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed = tmp;
        }

        public void textBox_OcpDa_LostFocus(object sender, RoutedEventArgs e)
        {
            // Both losing focus and pressing Enter run the same check, so a value takes effect
            // either way.
            CheckOcpDaInputValid();
        }

        public void textBox_OcpDa_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckOcpDaInputValid();
            }

        }

        public void CheckOcpDaInputValid()
        {
            // Parses the text as a byte. Anything that does not fit in a byte is caught and
            // handled through the m_byIsLoadDefault fallback. The voltage readout is refreshed
            // afterwards even when the input was rejected.
            int flag = 0;
            byte tmp = 0;
            string str = textBox_OcpDa.Text;
            try
            {
                tmp = byte.Parse(str);
                if (tmp > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    flag = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                flag = 1;
            }
            if (flag == 1)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_OcpDa.Text = m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa.ToString();
                else
                {
                    textBox_OcpDa.Text = "0";
                    m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = 0;
                }
            }
            else
                m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = tmp;
            // This runs after either branch, so the readout shows the value now stored in the
            // configuration, whether it was parsed, restored or reset.
            ShowOcpDaVoltage();
        }

        public void ShowOcpDaVoltage()
        {
            byte ocpDa = m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa;
            // Scales the byte linearly onto 0 to 5 V. For example, 128 gives 128 / 255 × 5 ≈
            // 2.5098, shown as "2.510", and 255 gives 5.000.
            double ocpDaVoltage = (ocpDa / 255.000) * 5.000;

            textBlock_OcpDa_Voltage.Inlines.Clear();
            textBlock_OcpDa_Voltage.Inlines.Add(CreateOcpDaVoltageSpan(ocpDaVoltage));

            // The sensorless panel has its own copy of the readout. It is updated only when
            // m_SensorlessUC exists, and it gets a separate Span because an inline element can
            // belong to only one parent.
            if (m_SensorlessUC != null)
            {
                m_SensorlessUC.textBlock_OcpDa_Voltage.Inlines.Clear();
                m_SensorlessUC.textBlock_OcpDa_Voltage.Inlines.Add(CreateOcpDaVoltageSpan(ocpDaVoltage));
            }
        }

        private Span CreateOcpDaVoltageSpan(double ocpDaVoltage)
        {
            // Builds a small inline "voltage: X v" with the number in a different color, given to
            // three decimals.
            Span span = new Span() { FontSize = 10.0 };
            span.Inlines.Add(new Run("voltage: ") { Foreground = Brushes.Gray });
            span.Inlines.Add(new Run(ocpDaVoltage.ToString("0.000")) { Foreground = Brushes.Chocolate });
            span.Inlines.Add(new Run(" v") { Foreground = Brushes.Gray });
            return span;
        }


        private void textBox_SpdBlk0_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpdBlk0InputValid();
        }

        private void textBox_SpdBlk0_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                CheckSpdBlk0InputValid();
        }

        private void CheckSpdBlk0InputValid()
        {
            // Checks SpdBlk0 like the other byte fields, then recomputes its rpm readout. Rejected
            // input falls back to the configured wSpdBlk0 or to 0, depending on m_byIsLoadDefault.
            int flag = 0;
            byte tmp = 0;
            string str = textBox_SpdBlk0.Text;
            try
            {
                tmp = byte.Parse(str);
                if (tmp > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    flag = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                flag = 1;
            }
            if (flag == 1)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_SpdBlk0.Text = m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0.ToString();
                else
                {
                    textBox_SpdBlk0.Text = "0";
                    m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0 = 0;
                }
            }
            else
                m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0 = tmp;
            // The readout is refreshed after every check, so it always matches the stored
            // wSpdBlk0.
            ShowSpdBlk0Speed();
        }

        public void ShowSpdBlk0Speed()
        {
            var wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;
            // The entry threshold uses wSpdBlk0 + 1 and the exit threshold uses wSpdBlk0, each
            // multiplied by 64 × wFreqBase / 32768. For example, with wSpdBlk0 = 9 and wFreqBase =
            // 512, in = 10 × 64 × 512 / 32768 = 10.0 and out = 9.0.
            double inSpeed = (m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0 + 1) * 64 * wFreqBase / 32768.0;
            double outSpeed = (m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0) * 64 * wFreqBase / 32768.0;
            // Multiplying by 60 and dividing by byJiDuiShu gives rpm. In the example above, a
            // byJiDuiShu of 2 gives 300 rpm in and 270 rpm out. A byJiDuiShu of 0 makes this a
            // floating-point division by zero, which gives a non-finite value rather than an
            // exception.
            double inSpeedInRpm = inSpeed * 60 / m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
            double outSpeedInRpm = outSpeed * 60 / m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;

            // The readouts are rounded to whole rpm with "0"; the in text ends with a comma so the
            // two blocks read as one line.
            Span inSpan = new Span() { FontSize = 10.0 };
            inSpan.Inlines.Add(new Run(inSpeedInRpm.ToString("0")) { Foreground = Brushes.Chocolate });
            inSpan.Inlines.Add(new Run(" rpm, ") { Foreground = Brushes.Gray });
            textBlock_SpdBlk0_InSpeed.Inlines.Clear();
            textBlock_SpdBlk0_InSpeed.Inlines.Add(inSpan);

            Span outSpan = new Span() { FontSize = 10.0 };
            outSpan.Inlines.Add(new Run(outSpeedInRpm.ToString("0")) { Foreground = Brushes.Chocolate });
            outSpan.Inlines.Add(new Run(" rpm") { Foreground = Brushes.Gray });
            textBlock_SpdBlk0_OutSpeed.Inlines.Clear();
            textBlock_SpdBlk0_OutSpeed.Inlines.Add(outSpan);

        }

        private void textBox_SpdBlk1_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpdBlk1InputValid();
        }

        private void textBox_SpdBlk1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                CheckSpdBlk1InputValid();
        }

        private void CheckSpdBlk1InputValid()
        {
            // Does the same check and fallback as CheckSpdBlk0InputValid, but for wSpdBlk1, and
            // then refreshes its rpm readout.
            int flag = 0;
            byte tmp = 0;
            string str = textBox_SpdBlk1.Text;
            try
            {
                tmp = byte.Parse(str);
                if (tmp > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    flag = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                flag = 1;
            }
            if (flag == 1)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_SpdBlk1.Text = m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1.ToString();
                else
                {
                    textBox_SpdBlk1.Text = "0";
                    m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1 = 0;
                }
            }
            else
                m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1 = tmp;
            ShowSpdBlk1Speed();
        }

        public void ShowSpdBlk1Speed()
        {
            var wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;
            // Uses the same conversion as ShowSpdBlk0Speed: in uses wSpdBlk1 + 1, out uses
            // wSpdBlk1, both multiplied by 64 × wFreqBase / 32768 and then by 60 / byJiDuiShu.
            double inSpeed = (m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1 + 1) * 64 * wFreqBase / 32768.0;
            double outSpeed = (m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1) * 64 * wFreqBase / 32768.0;
            double inSpeedInRpm = inSpeed * 60 / m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
            double outSpeedInRpm = outSpeed * 60 / m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;

            Span inSpan = new Span() { FontSize = 10.0 };
            inSpan.Inlines.Add(new Run(inSpeedInRpm.ToString("0")) { Foreground = Brushes.Chocolate });
            inSpan.Inlines.Add(new Run(" rpm, ") { Foreground = Brushes.Gray });
            textBlock_SpdBlk1_InSpeed.Inlines.Clear();
            textBlock_SpdBlk1_InSpeed.Inlines.Add(inSpan);

            Span outSpan = new Span() { FontSize = 10.0 };
            outSpan.Inlines.Add(new Run(outSpeedInRpm.ToString("0")) { Foreground = Brushes.Chocolate });
            outSpan.Inlines.Add(new Run(" rpm") { Foreground = Brushes.Gray });
            textBlock_SpdBlk1_OutSpeed.Inlines.Clear();
            textBlock_SpdBlk1_OutSpeed.Inlines.Add(outSpan);
        }

        private void textBox_SpdBlk2_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSpdBlk2InputValid();
        }

        private void textBox_SpdBlk2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                CheckSpdBlk2InputValid();
        }

        private void CheckSpdBlk2InputValid()
        {
            // Does the same check and fallback as CheckSpdBlk0InputValid, but for wSpdBlk2, and
            // then refreshes its rpm readout.
            int flag = 0;
            byte tmp = 0;
            string str = textBox_SpdBlk2.Text;
            try
            {
                tmp = byte.Parse(str);
                if (tmp > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    flag = 1;
                }
            }
            catch
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                flag = 1;
            }
            if (flag == 1)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_SpdBlk2.Text = m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2.ToString();
                else
                {
                    textBox_SpdBlk2.Text = "0";
                    m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2 = 0;
                }
            }
            else
                m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2 = tmp;
            ShowSpdBlk2Speed();
        }

        public void ShowSpdBlk2Speed()
        {
            var wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;
            // Uses the same conversion as ShowSpdBlk0Speed, so the in readout is always one step
            // of 64 × wFreqBase / 32768 (turned into rpm) above the out readout.
            double inSpeed = (m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2 + 1) * 64 * wFreqBase / 32768.0;
            double outSpeed = (m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2) * 64 * wFreqBase / 32768.0;
            double inSpeedInRpm = inSpeed * 60 / m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
            double outSpeedInRpm = outSpeed * 60 / m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;

            Span inSpan = new Span() { FontSize = 10.0 };
            inSpan.Inlines.Add(new Run(inSpeedInRpm.ToString("0")) { Foreground = Brushes.Chocolate });
            inSpan.Inlines.Add(new Run(" rpm, ") { Foreground = Brushes.Gray });
            textBlock_SpdBlk2_InSpeed.Inlines.Clear();
            textBlock_SpdBlk2_InSpeed.Inlines.Add(inSpan);

            Span outSpan = new Span() { FontSize = 10.0 };
            outSpan.Inlines.Add(new Run(outSpeedInRpm.ToString("0")) { Foreground = Brushes.Chocolate });
            outSpan.Inlines.Add(new Run(" rpm") { Foreground = Brushes.Gray });
            textBlock_SpdBlk2_OutSpeed.Inlines.Clear();
            textBlock_SpdBlk2_OutSpeed.Inlines.Add(outSpan);
        }

        #endregion
    }
}
