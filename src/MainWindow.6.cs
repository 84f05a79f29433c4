/*
 * Keeps the motor-configuration window's controls in step with the shared m_sMotorParamCfg
 * structure. Stored bytes are turned into combo-box selections by matching resource strings, and
 * slider positions are turned into frequency or speed text. Several groups of radio buttons lock
 * or unlock one another. Setting IsChecked in code raises the target's Checked handler, so
 * handlers here set off one another, and the order of assignments decides the final enabled state.
 * On/off test errors are appended to a CSV log, and the Hall commutation-mode controls stay hidden
 * until an authorization dialog succeeds.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace IxbeZo
{
    public partial class MainWindow : Window
    {
        #region radioButton SelectedIndex

        /// <summary>
        /// The resource key is built by appending the number, so value 2 looks up
        /// "Cfg_AlignIPDEn2". The loop counts items until one equals that string. If nothing
        /// matches, index ends equal to Items.Count and is reset to 0, so the first item is chosen.
        /// FindResource throws if the key is missing, and every item must be a string or the cast
        /// fails.
        /// </summary>
        private void SetRPDAlignSelectedIndex(byte value)
        {
            int index = 0;
            string strValue = (string)this.FindResource(@"Cfg_AlignIPDEn" + value);
            foreach (string item in this.comboBox_RPDAlign.Items)
            {
                if (string.Compare(item, strValue) == 0)
                {
                    break;
                }
                index++;
            }
            if (index >= this.comboBox_RPDAlign.Items.Count)
                index = 0;
            // SelectedIndex is written only when it differs, which leaves an unchanged selection
            // untouched.
            if (comboBox_RPDAlign.SelectedIndex != index)
                this.comboBox_RPDAlign.SelectedIndex = index;
        }

        /// <summary>
        /// Uses the same lookup-and-fallback steps as SetRPDAlignSelectedIndex, with keys such as
        /// "Cfg_RunControlMode1".
        /// </summary>
        private void SetControlModeSelectedIndex(byte value)
        {
            int index = 0;
            string strValue = (string)this.FindResource(@"Cfg_RunControlMode" + value);
            foreach (string item in this.comboBox_ContrlMode.Items)
            {
                if (string.Compare(item, strValue) == 0)
                    break;
                index++;
            }
            if (index >= this.comboBox_ContrlMode.Items.Count)
                index = 0;
            if (comboBox_ContrlMode.SelectedIndex != index)
                this.comboBox_ContrlMode.SelectedIndex = index;
        }

        /// <summary>
        /// Uses the same lookup-and-fallback steps, with keys such as "Cfg_OtherSpdCtrlMD0".
        /// </summary>
        private void SetSpdCtrlModeSelectedIndex(byte value)
        {
            int index = 0;
            string strValue = (string)this.FindResource(@"Cfg_OtherSpdCtrlMD" + value);
            foreach (string item in this.comboBox_SpdCtrlMD.Items)
            {
                if (string.Compare(item, strValue) == 0)
                    break;
                index++;
            }
            if (index >= this.comboBox_SpdCtrlMD.Items.Count)
                index = 0;
            if (comboBox_SpdCtrlMD.SelectedIndex != index)
                this.comboBox_SpdCtrlMD.SelectedIndex = index;
        }

        private string GetSensorModeText(short sensorMode)
        {
            string strSensorMode = "";

            switch (sensorMode)
            {
                case (short)E_SensorMode.SENSORMODE_HALLPW:
                    strSensorMode = "Sensor";
                    break;
                case (short)E_SensorMode.SENSORMODE_SPWMPHASE:
                    strSensorMode = "Sensorless";
                    break;
                // 0 shares the default branch, so any value that is not one of the two named modes
                // reads as "Full".
                case 0:
                default:
                    strSensorMode = "Full";
                    break;
            }
            return strSensorMode;
        }

        /// <summary>
        /// Only the two named sensor modes pick a resource family, for example "SensorCircuitType3"
        /// for Hall mode with type 3. Any other mode returns an empty string.
        /// </summary>
        private string GetCircuitTypeText(short sensorMode, byte CircuitType)
        {
            string strCircuitType = "";
            if (sensorMode == (short)E_SensorMode.SENSORMODE_HALLPW)
            {
                strCircuitType = (string)this.FindResource(@"SensorCircuitType" + CircuitType);
            }
            else if (sensorMode == (short)E_SensorMode.SENSORMODE_SPWMPHASE)
            {
                strCircuitType = (string)this.FindResource(@"SensorlessCircuitType" + CircuitType);
            }
            return strCircuitType;
        }

        #endregion radioButton SelectedIndex

        #region update ui when soft try again

        /// <summary>
        /// All three Hall inputs get the same state. Each assignment that changes a button raises
        /// that button's Checked handler below, which then updates the AbnDis controls.
        /// </summary>
        public void SetHallRevEnValue(byte isEnabled)
        {
            if (isEnabled == 0)
            {
                this.radioBtn_Hall0RevDis.IsChecked = true;
                this.radioBtn_Hall1RevDis.IsChecked = true;
                this.radioBtn_Hall2RevDis.IsChecked = true;
            }
            else
            {
                this.radioBtn_Hall0RevEn.IsChecked = true;
                this.radioBtn_Hall1RevEn.IsChecked = true;
                this.radioBtn_Hall2RevEn.IsChecked = true;
            }
        }

        /// <summary>
        /// Builds a one-row table whose columns follow keys, then appends it through the shared CSV
        /// helper.
        /// </summary>
        public void RecordOnOffError2CSV(string errorInfo)
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory + @"log\OnOffErrorInfo.csv";
            string[] keys = { "Time", "ExeCnt", "Desc", "Fault Code" };
            DataTable dt;
            DataRow dr;
            dt = new DataTable();
            dr = dt.NewRow();
            foreach (string name in keys)
            {
                dt.Columns.Add(name);
            }
            // The timestamp has no year, only month/day and time.
            dr["Time"] = DateTime.Now.ToString("MM/dd HH:mm:ss");
            dr["ExeCnt"] = this.m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt;
            dr["Desc"] = errorInfo;
            dr["Fault Code"] = m_byFaultStatus;
            dt.Rows.Add(dr);
            // The helper is created once and then reused, so every later call writes through the
            // first instance, with the path and columns given on that first call.
            if (g_csvHelper == null)
            {
                g_csvHelper = new CSVHelper(filePath, keys);
            }
            g_csvHelper.ExportDataTable2CSV(dt);
        }

        #endregion

        #region Hall

        /// <summary>
        /// AbnDis is re-enabled only when neither of the other two inputs is reversed. The check
        /// uses `false ==` on a nullable bool, so an indeterminate (null) state does not count as
        /// "not reversed".
        /// </summary>
        public void radioBtn_Hall0RevDis_Checked(object sender, RoutedEventArgs e)
        {
            // Hall1&Hall2都不取反，也就为不取反
            if (false == radioBtn_Hall1RevEn.IsChecked
             && false == radioBtn_Hall2RevEn.IsChecked)
            {
                EnableAbnDis(true);
            }

        }

        /// <summary>
        /// Sets the AbnDis value to 1 before disabling it, so the locked control keeps that forced
        /// value while any input is reversed.
        /// </summary>
        public void radioBtn_Hall0RevEn_Checked(object sender, RoutedEventArgs e)
        {
            CheckedAbnDis((byte)1);
            EnableAbnDis(false);
        }

        public void radioBtn_Hall1RevDis_Checked(object sender, RoutedEventArgs e)
        {
            // Hall0&Hall2都不取反，也就为不取反
            if (false == radioBtn_Hall0RevEn.IsChecked
             && false == radioBtn_Hall2RevEn.IsChecked)
            {
                EnableAbnDis(true);
            }
        }

        public void radioBtn_Hall1RevEn_Checked(object sender, RoutedEventArgs e)
        {
            CheckedAbnDis((byte)1);
            EnableAbnDis(false);
        }

        private void radioBtn_Hall2RevDis_Checked(object sender, RoutedEventArgs e)
        {
            // Hall0&Hall1都不取反，也就为不取反
            if (false == radioBtn_Hall0RevEn.IsChecked
             && false == radioBtn_Hall1RevEn.IsChecked)
            {
                EnableAbnDis(true);
            }
        }

        private void radioBtn_Hall2RevEn_Checked(object sender, RoutedEventArgs e)
        {
            CheckedAbnDis((byte)1);
            EnableAbnDis(false);
        }

        /// <summary>
        /// Casting the slider value to byte drops its fraction. The value is stored in the config
        /// before the text is refreshed, because the display reads it back from there.
        /// </summary>
        private void slider_ReverseBrakeSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed = (byte)this.slider_ReverseBrakeSpeed.Value;
            DisplayReverseBrakeSpeedText();
        }

        private void DisplayReverseBrakeSpeedText()
        {
            double revalue = this.m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed;
            double freBase = this.m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;

            // Gives (rev+1)/16 of a quarter of wFreqBase. For example, rev 7 with wFreqBase 1000
            // gives 8/16 × 250 = 125 Hz.
            double calValue = ((revalue + 1) / 16f) * (freBase / 4f);
            // The top step, 15, shows "Brake" in place of a frequency.
            if (revalue == 15)
                this.textBlock_ReverseBrakeSpeed.Text = "Brake";
            else
                this.textBlock_ReverseBrakeSpeed.Text = Math.Round(calValue, 2) + "Hz";
        }

        #endregion Hall

        #region StaticSpeed

        /// <summary>
        /// Reverse of UpdateStatisSpeedTextBlock: finds the slider position whose table entry
        /// equals the displayed value. IndexOf uses exact equality, so the value must match an
        /// entry exactly, such as the double 0.167, or the result is -1.
        /// </summary>
        private void UpdateStatisSpeedSliderValue(byte level, double textBlockValue)
        {
            double index = 0;

            DoubleCollection freBaseLow = new DoubleCollection();
            freBaseLow.Add(1f);
            freBaseLow.Add(2f);
            freBaseLow.Add(4f);
            freBaseLow.Add(8f);
            freBaseLow.Add(16f);
            freBaseLow.Add(20f);
            freBaseLow.Add(24f);
            freBaseLow.Add(28f);
            DoubleCollection freBaseMid = new DoubleCollection();
            freBaseMid.Add(1f);
            freBaseMid.Add(2f);
            freBaseMid.Add(4f);
            freBaseMid.Add(8f);
            freBaseMid.Add(16f);
            freBaseMid.Add(32f);
            freBaseMid.Add(64f);
            freBaseMid.Add(100f);
            DoubleCollection freBaseHigh = new DoubleCollection();
            freBaseHigh.Add(1f);
            freBaseHigh.Add(2f);
            freBaseHigh.Add(4f);
            freBaseHigh.Add(8f);
            freBaseHigh.Add(16f);
            freBaseHigh.Add(0.167);
            freBaseHigh.Add(0.25f);
            freBaseHigh.Add(0.5f);
            // Level 1 selects the low table, level 2 the mid table, and every other level the high
            // table. GetFreqBaseLevel returns 0 for wFreqBase below 640, which lands in the
            // default branch.
            switch (level)
            {
                case (1):
                    index = freBaseLow.IndexOf(textBlockValue);
                    break;
                case (2):
                    index = freBaseMid.IndexOf(textBlockValue);
                    break;
                default:
                    index = freBaseHigh.IndexOf(textBlockValue);
                    break;
            }
            this.slider_StaticSpeed.Value = index;
        }

        /// <summary>
        /// Maps a slider position to its value in the table chosen by level. index must be 0–7,
        /// because the DoubleCollection indexer throws for anything beyond the eight entries. For
        /// example, level 1 with index 5 shows "20".
        /// </summary>
        private void UpdateStatisSpeedTextBlock(byte level, byte index)
        {
            double textBlockValue = 0;
            DoubleCollection freBaseLow = new DoubleCollection();
            freBaseLow.Add(1f);
            freBaseLow.Add(2f);
            freBaseLow.Add(4f);
            freBaseLow.Add(8f);
            freBaseLow.Add(16f);
            freBaseLow.Add(20f);
            freBaseLow.Add(24f);
            freBaseLow.Add(28f);
            DoubleCollection freBaseMid = new DoubleCollection();
            freBaseMid.Add(1f);
            freBaseMid.Add(2f);
            freBaseMid.Add(4f);
            freBaseMid.Add(8f);
            freBaseMid.Add(16f);
            freBaseMid.Add(32f);
            freBaseMid.Add(64f);
            freBaseMid.Add(100f);
            DoubleCollection freBaseHigh = new DoubleCollection();
            freBaseHigh.Add(1f);
            freBaseHigh.Add(2f);
            freBaseHigh.Add(4f);
            freBaseHigh.Add(8f);
            freBaseHigh.Add(16f);
            freBaseHigh.Add(0.167);
            freBaseHigh.Add(0.25f);
            freBaseHigh.Add(0.5f);
            switch (level)
            {
                case (1):
                    textBlockValue = freBaseLow[index];
                    break;
                case (2):
                    textBlockValue = freBaseMid[index];
                    break;
                default:
                    textBlockValue = freBaseHigh[index];
                    break;
            }
            this.textBlock_StaticSpeed.Text = textBlockValue.ToString();

        }


        #endregion StaticSpeed

        #region pll & aoen

        /// <summary>
        /// EBW is re-enabled only when MFP is not on, but EBW mode is always re-enabled here.
        /// </summary>
        private void radioButton_PllSmo_Dis_Checked(object sender, RoutedEventArgs e)
        {
            if (false == this.radioBtn_MfpEn.IsChecked)
                EnableEBW(true);
            EnableEBWMode(true);
        }

        /// <summary>
        /// EBW stays enabled while static PLL is on. EBW mode is disabled either way.
        /// </summary>
        private void radioButton_PllSmo_En_Checked(object sender, RoutedEventArgs e)
        {
            if (this.radioButton_StaPll_En.IsChecked != true)
                EnableEBW(false);
            EnableEBWMode(false);
        }

        private void radioBtn_MfpDis_Checked(object sender, RoutedEventArgs e)
        {
            if (this.radioButton_PllSmo_En.IsChecked != true)
            {
                EnableEBW(true);
                EnableEBWMode(true);
            }
            EnableAOEK3(false);
            EnablePllSmo(true);
            EnableSinAtan(true);
        }

        /// <summary>
        /// Forces PLL-SMO on and atan on, then locks both groups. Checking PLL-SMO here also runs
        /// its Checked handler, which disables EBW mode again.
        /// </summary>
        private void radioBtn_MfpEn_Checked(object sender, RoutedEventArgs e)
        {
            EnableEBW(false);
            EnableEBWMode(false);
            EnableAOEK3(true);
            // set pllsmo is en, sin&cos is atan
            this.radioButton_PllSmo_En.IsChecked = true;
            EnablePllSmo(false);
            this.radioButton_Atan_En.IsChecked = true;
            EnableSinAtan(false);
        }

        private void radioButton_StaPll_Dis_Checked(object sender, RoutedEventArgs e)
        {
            EnableAoEn(true);
            EnablePllSmo(true);
        }

        /// <summary>
        /// Order matters here. Checking MFP-off first runs radioBtn_MfpDis_Checked, which can
        /// re-enable EBW mode. Checking PLL-SMO afterwards runs its handler, which disables EBW
        /// mode while leaving EBW enabled, because static PLL is now checked. Each chained handler
        /// runs only if its button was not already checked.
        /// </summary>
        private void radioButton_StaPll_En_Checked(object sender, RoutedEventArgs e)
        {
            EnableEBW(true);
            this.radioBtn_MfpDis.IsChecked = true;
            EnableAoEn(false);
            this.radioButton_PllSmo_En.IsChecked = true;
            EnablePllSmo(false);
        }

        #endregion pll & aoen

        /// <summary>
        /// Reads the level from the current wFreqBase and truncates the slider value to a byte
        /// index.
        /// </summary>
        public void slider_StaticSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            byte level = GetFreqBaseLevel();
            UpdateStatisSpeedTextBlock(level, (byte)this.slider_StaticSpeed.Value);
        }

        /// <summary>
        /// For example, wFreqBase 2000 or more gives 2, 640–1999 gives 1, and anything lower gives
        /// 0.
        /// </summary>
        private byte GetFreqBaseLevel()
        {
            int level;
            if (this.m_sMotorParamCfg.m_sFocParamCfg.wFreqBase >= 2000)
                level = 2;
            else if (this.m_sMotorParamCfg.m_sFocParamCfg.wFreqBase >= 640)
                level = 1;
            else
                level = 0;
            return (byte)level;
        }

        #region HallComMd

        /// <summary>
        /// Runs before the menu item toggles. Once authorized, the dialog is skipped. A successful
        /// dialog sets m_isAuthorize, which the Checked handler then needs before it shows the
        /// controls.
        /// </summary>
        private void menuItem_ShowHallComMd_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (m_isAuthorize)
                return;
            AuthorizeWindow authorizeWind = new AuthorizeWindow();
            if (true == authorizeWind.ShowDialog())
            {
                m_isAuthorize = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Checking the menu item without authorization leaves the controls hidden.
        /// </summary>
        private void menuItem_ShowHallComMd_Checked(object sender, RoutedEventArgs e)
        {
            if (m_isAuthorize)  //Authorized
            {
                ShowHallComMd(true);
            }
        }

        private void menuItem_ShowHallComMd_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowHallComMd(false);
        }

        /// <summary>
        /// Opacity 0 hides the controls but still reserves their layout space. Disabling them stops
        /// clicks on the invisible buttons.
        /// </summary>
        public void ShowHallComMd(bool isVisible)
        {
            if (isVisible)
            {
                label_HallComMd.Opacity = 1;
                radioBtn_HallComMd0.Opacity = 1;
                radioBtn_HallComMd1.Opacity = 1;
                radioBtn_HallComMd3.Opacity = 1;
                radioBtn_HallComMd2.Opacity = 1;

                label_HallComMd.IsEnabled = true;
                radioBtn_HallComMd0.IsEnabled = true;
                radioBtn_HallComMd1.IsEnabled = true;
                radioBtn_HallComMd3.IsEnabled = true;
                radioBtn_HallComMd2.IsEnabled = true;
            }
            else
            {
                label_HallComMd.Opacity = 0;
                radioBtn_HallComMd0.Opacity = 0;
                radioBtn_HallComMd1.Opacity = 0;
                radioBtn_HallComMd3.Opacity = 0;
                radioBtn_HallComMd2.Opacity = 0;

                label_HallComMd.IsEnabled = false;
                radioBtn_HallComMd0.IsEnabled = false;
                radioBtn_HallComMd1.IsEnabled = false;
                radioBtn_HallComMd3.IsEnabled = false;
                radioBtn_HallComMd2.IsEnabled = false;
            }
        }

        #endregion HallComMd

        #region curve

        /// <summary>
        /// Each curve handler writes the flag before calling HandleCtrlModeCurveShow.
        /// </summary>
        private void radioBtn_CurveSpdEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 1;
            HandleCtrlModeCurveShow();
        }

        private void radioBtn_CurveSpdEn_Unchecked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 0;
            HandleCtrlModeCurveShow();
        }

        /// <summary>
        /// Leaving the Dis state sets the flag to 1, the same value that
        /// radioBtn_CurveSpdEn_Checked writes.
        /// </summary>
        private void radioBtn_CurveSpdDis_Unchecked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 1;
            HandleCtrlModeCurveShow();
        }

        #endregion curve

        /// <summary>
        /// Checks the typed duty without storing it. Convert.ToByte throws for non-numeric text,
        /// negatives, or values above 255, and values 51–255 fail the range test, so only 0–50 is
        /// accepted.
        /// </summary>
        public void textBox_StartDuty30_LostFocus(object sender, RoutedEventArgs e)
        {
            string inputTxt = textBox_StartDuty30.Text;
            int invalidCnt = 0;
            try
            {
                byte inputValue = Convert.ToByte(inputTxt);
                if (inputValue < 0 || inputValue > 50)
                {
                    MessageBox.Show("invalid value, please input int data between 0 and 50.");
                    invalidCnt = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input float data between 0 and 50.");
                invalidCnt = 1;
            }

            // Invalid input is replaced with the loaded config's byStartDuty when
            // m_byIsLoadDefault is 1, and otherwise with the resource default.
            if (invalidCnt != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_StartDuty30.Text = m_sMotorParamCfg.m_sStartCfg.byStartDuty.ToString();
                else
                    textBox_StartDuty30.Text = (string)this.FindResource(@"Cfg_StartDuty30");
            }
        }

        /// <summary>
        /// With the Hall save mode on, the start-duty fields stay shown even though start-open is
        /// off. Otherwise start-current replaces them.
        /// </summary>
        private void radioBtn_HallStaOpDis_Checked(object sender, RoutedEventArgs e)
        {
            if (this.radioBtn_HallSvMdEn.IsChecked == true)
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
        /// Shows the start-duty fields and hides start-current. There is no else branch, so nothing
        /// is hidden again here.
        /// </summary>
        private void radioBtn_HallStaOpEn_Checked(object sender, RoutedEventArgs e)
        {
            if (this.radioBtn_HallStaOpEn.IsChecked == true || this.radioBtn_HallSvMdEn.IsChecked == true)
            {
                label_StartCurrent.Visibility = Visibility.Hidden;
                textBox_StartCurrent.Visibility = Visibility.Hidden;
                label_StartDuty30.Visibility = Visibility.Visible;
                textBox_StartDuty30.Visibility = Visibility.Visible;
                label_StartDutyUnit.Visibility = Visibility.Visible;
            }
        }

        private void comboBox_IdleBrakeEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which this unchecked cast stores as
            // 255.
            this.m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn = (byte)this.comboBox_IdleBrakeEn.SelectedIndex;
        }


        #region Change Vdc

        /// <summary>
        /// A null (indeterminate) check state counts as false.
        /// </summary>
        private void checkBox_EnableChangeVdc_Click(object sender, RoutedEventArgs e)
        {
            if (checkBox_EnableChangeVdc.IsChecked == true)
                this.m_blIsChangeVdc = true;
            else
                this.m_blIsChangeVdc = false;
        }

        #endregion

    }
}
