/*
 * Reads the main window's controls, along with a few controls on the advanced window and
 * sensor-mode panels, and writes their values into the shared motor configuration object
 * m_sMotorParamCfg. It also sets up slider ranges and tick marks. ConverUIToParam goes through the
 * settings group by group (hardware, FOC, IPD/align, start, run, wind handling, protection, other,
 * extend, speed curve, user status, on/off test, special registers). Fields whose control is not
 * read keep whatever value the configuration already held. The two InitSliderTicks overloads set a
 * slider's Minimum, Maximum and Ticks, either from string resources found under a key prefix or
 * from a given collection of tick values.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {


        /// <summary>
        /// Copies every UI setting into m_sMotorParamCfg and returns true, or returns false at once
        /// when no configuration object exists. Nothing is validated up front. A byte.Parse on text
        /// such as "300" or "abc" throws, and so does a bool cast of a radio button whose IsChecked
        /// is null. Either exception leaves the method midway, so fields assigned before that point
        /// keep their new values and later ones keep their old values. Numbers parsed with
        /// float.Parse and double.Parse follow the current culture's decimal separator.
        /// </summary>
        private bool ConverUIToParam()
        {

            // Checked first because every step below writes through this reference.
            if (m_sMotorParamCfg == null)
                return false;

            // The sensor-mode panels get their own calls only when the save flag is set and the
            // matching panel object exists. These calls run before any field below is read.
            if (m_blIsSave2HallUC)
            {
                if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_2HALLIC_COOLFAN && m_uc2HallICCoolFan_s1 != null && m_uc2HallICCoolFan_s2 != null)
                {
                    
                    m_uc2HallICCoolFan_s1.uc2hallIcCoolFans1ToMainWin();
                    m_uc2HallICCoolFan_s2.uc2hallIcCoolFans2ToMainWin();



                }else if(m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_SENSORLESS_ROVERCLEANER && m_SensorlessUC != null)
                {
                    m_SensorlessUC.SaoDiBaoToMainWindow();
                    
                }
            }


            // Hardware group. Text boxes are parsed straight into the typed fields, so each box
            // must hold a number that fits its field.
            m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu = byte.Parse(textBox_JiDuiShu.Text);
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan = float.Parse(textBox_DianGan.Text);
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu = float.Parse(textBox_DianZu.Text);
            m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi = float.Parse(textBox_FanDianDongShi.Text);
            m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu = float.Parse(textBox_CaiYandDianZu.Text);
            // A combo box's SelectedIndex is stored as the register value. With nothing selected
            // the index is -1, and the unchecked cast to byte turns that into 255.
            m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu = (byte)comboBox_FanDaBeiShu.SelectedIndex;
            // A checked 12 V radio gives byVdcAdj 0; any other state gives 1. The switch below
            // then derives fRV from it: 0 leads to 12, 1 leads to 6.5.
            m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj = (byte)((bool)radioButton_VdcAdj12.IsChecked ? 0 : 1);
            switch (m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj)
            {
                case 1:
                    m_sMotorParamCfg.m_sMotorParamHwCfg.fRV = 6.5F;
                    break;
                default:
                    m_sMotorParamCfg.m_sMotorParamHwCfg.fRV = 12F;
                    break;
            }

            m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = (byte)comboBox_SMPMode.SelectedIndex;
            // Each paired radio group is stored as a bit. The "Dis" button being checked gives 0,
            // and any other state gives 1.
            if ((bool)radioButton_PllSmo_Dis.IsChecked)
                m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn = 1;
            if ((bool)radioButton_StaPll_Dis.IsChecked)
                m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn = 1;
            m_sMotorParamCfg.m_sFocParamCfg.bySeg7En = (byte)comboBox_Seg7En.SelectedIndex;



            if ((bool)radioButton_Atan_Dis.IsChecked)
                m_sMotorParamCfg.m_sFocParamCfg.byAtanEn = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byAtanEn = 1;
            if ((bool)radioButton_StaSin_Dis.IsChecked)
                m_sMotorParamCfg.m_sFocParamCfg.byStaSin = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byStaSin = 1;

            // These values come from text blocks, so they reflect whatever the related controls
            // last wrote there.
            m_sMotorParamCfg.m_sFocParamCfg.bySampleTime = byte.Parse(txtBlock_SampleTime.Text);
            m_sMotorParamCfg.m_sFocParamCfg.bySpdBw = byte.Parse(txtBlock_SpdBw.Text);
            m_sMotorParamCfg.m_sFocParamCfg.byEbwMode = byte.Parse(txtBlock_EBwMode.Text);
            m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet = float.Parse(txtBlock_LeadAngle.Text);
            m_sMotorParamCfg.m_sFocParamCfg.byEkNum = byte.Parse(txtBlock_EKNum.Text);
            m_sMotorParamCfg.m_sFocParamCfg.wEbw = ushort.Parse(textBox_EBw.Text);
            m_sMotorParamCfg.m_sFocParamCfg.fAtoBw = float.Parse(textBox_AtoBw.Text);
            m_sMotorParamCfg.m_sFocParamCfg.byTSMIN = byte.Parse(txtBlock_TSMIN.Text);
            // The slider value is turned into text and parsed back as a float, so the stored value
            // is the slider's current position.
            m_sMotorParamCfg.m_sFocParamCfg.fDTSEL = float.Parse(slider_DTSEL.Value.ToString());
            // The text is parsed as a float and then cast to byte, which truncates it. For
            // example, "3.7" becomes 3.
            m_sMotorParamCfg.m_sFocParamCfg.byKSILDE = (byte)float.Parse(txtBlock_KSILDE.Text);
            // Align duty and time come from slider positions and are cast to byte, so any
            // fractional part is dropped.
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = (byte)slider_AlignDuty.Value;
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = (byte)slider_AlignTime.Value;
            if ((bool)radioBtn_RPD10_6us.IsChecked)
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10 = 0;
            else
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10 = 1;
            if ((bool)radioBtn_RPD11_2us.IsChecked)
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11 = 0;
            else
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11 = 1;
            // byRPD123_2 is taken from the RPD12 text block.
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD123_2 =
                byte.Parse(textBlock_RPD12.Text);
            if ((bool)radioBtn_RPD20_6us.IsChecked)
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20 = 0;
            else
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20 = 1;
            if ((bool)radioBtn_RvsAlignEn0.IsChecked)
                m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn = 0;
            else
                m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn = 1;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21 =
                byte.Parse(textBlock_RPD21.Text);
            // Start group. The duty comes from textBox_StartDuty30, which is a different box from
            // textBox_StartDuty used by the on/off test further down.
            m_sMotorParamCfg.m_sStartCfg.fStartCurrent = float.Parse(textBox_StartCurrent.Text);
            m_sMotorParamCfg.m_sStartCfg.byStartDuty = byte.Parse(textBox_StartDuty30.Text);
            m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx = byte.Parse(textBlock_EFreQAcc.Text);
            m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx = float.Parse(textBlock_EFreQMin.Text);
            // The four-way radio groups are separate ifs rather than an else chain. The field is
            // overwritten by whichever button is checked. If none is checked, the previous value
            // stays.
            if ((bool)radioButton_EFreQHold_1x.IsChecked)
                m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 0;
            if ((bool)radioButton_EFreQHold_2x.IsChecked)
                m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 1;
            if ((bool)radioButton_EFreQHold_4x.IsChecked)
                m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 2;
            if ((bool)radioButton_EFreQHold_8x.IsChecked)
                m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 3;
            // The close-speed mapping is not in button order: 0x gives 3, 1x gives 0, 2x gives 1
            // and 4x gives 2.
            if ((bool)radioButton_CloSpeed_0x.IsChecked)
                m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 3;
            if ((bool)radioButton_CloSpeed_1x.IsChecked)
                m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 0;
            if ((bool)radioButton_CloSpeed_2x.IsChecked)
                m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 1;
            if ((bool)radioButton_CloSpeed_4x.IsChecked)
                m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 2;
            // Same pattern as above: 1s, 2s, 4s and 6s map to 0 through 3. If no button is
            // checked, the old value is kept.
            if ((bool)radioButton_StaIncTime_1s.IsChecked)
                m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 0;
            if ((bool)radioButton_StaIncTime_2s.IsChecked)
                m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 1;
            if ((bool)radioButton_StaIncTime_4s.IsChecked)
                m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 2;
            if ((bool)radioButton_StaIncTime_6s.IsChecked)
                m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 3;
            // Run group: increments, the DQ and speed-loop PI gains, and the output maximum,
            // parsed directly from their controls.
            m_sMotorParamCfg.m_sRunCfg.byStbInc = byte.Parse(textBlock_StbInc.Text);
            m_sMotorParamCfg.m_sRunCfg.byStaInc = byte.Parse(textBlock_StaInc.Text);
            m_sMotorParamCfg.m_sRunCfg.fDqKp = float.Parse(textBox_DQKp.Text);
            m_sMotorParamCfg.m_sRunCfg.fDqKi = float.Parse(textBox_DQKi.Text);
            m_sMotorParamCfg.m_sRunCfg.fWKp = float.Parse(textBox_WKp.Text);
            m_sMotorParamCfg.m_sRunCfg.fWKi = float.Parse(textBox_WKi.Text);
            m_sMotorParamCfg.m_sRunCfg.byWoutMax = byte.Parse(textBox_WOutMax.Text);

            // One radio pair feeds one of two fields, depending on the speed control mode already
            // stored in the configuration. In clock speed mode only byPwmOnoffhysClk is written.
            // Otherwise only byPwmOnoffhys is written, and the other field is left unchanged.
            if (m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
            {
                if ((bool)radioButton_PwmOnOffhys0.IsChecked)
                    m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk = 0;
                else
                    m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk = 1;
            }
            else
            {
                if ((bool)radioButton_PwmOnOffhys0.IsChecked)
                    m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys = 0;
                else
                    m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys = 1;
            }

            // Wind-handling group. The static speed is parsed as a double, and the forward start
            // speed uses the same four-button pattern (1x through 8x map to 0 through 3).
            m_sMotorParamCfg.m_sWindHandleCfg.dStaticSpeed = double.Parse(textBlock_StaticSpeed.Text);
            if ((bool)radioBtn_ForwardStaSpeed_1x.IsChecked)
                m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 0;
            if ((bool)radioBtn_ForwardStaSpeed_2x.IsChecked)
                m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 1;
            if ((bool)radioBtn_ForwardStaSpeed_4x.IsChecked)
                m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 2;
            if ((bool)radioBtn_ForwardStaSpeed_8x.IsChecked)
                m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 3;
            // byRSD230 is 0 when the low-threshold button is checked and 1 otherwise.
            if ((bool)radioBtn_ThresholdL.IsChecked)
                m_sMotorParamCfg.m_sWindHandleCfg.byRSD230 = 0;
            else
                m_sMotorParamCfg.m_sWindHandleCfg.byRSD230 = 1;
            // Protection group. The fault recovery count is the combo box index.
            m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes = (byte)comboBox_FaultRestoreTimes.SelectedIndex;

            if ((bool)radioBtn_Lock0Dis.IsChecked)
                m_sMotorParamCfg.m_sProtectCfg.byLock0 = 0;
            else
                m_sMotorParamCfg.m_sProtectCfg.byLock0 = 1;

            if ((bool)radioBtn_Lock1Dis.IsChecked)
                m_sMotorParamCfg.m_sProtectCfg.byLock1 = 0;
            else
                m_sMotorParamCfg.m_sProtectCfg.byLock1 = 1;

            if ((bool)radioBtn_Lock2Dis.IsChecked)
                m_sMotorParamCfg.m_sProtectCfg.byLock2 = 0;
            else
                m_sMotorParamCfg.m_sProtectCfg.byLock2 = 1;

            if ((bool)radioBtn_LossPhaseDis.IsChecked)
                m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn = 0;
            else
                m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn = 1;

            // Lock speeds are parsed as uint, so negative or non-integer text throws.
            m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed = uint.Parse(textBox_LockMinSpeed.Text);
            m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed = uint.Parse(textBox_LockMaxSpeed.Text);
            m_sMotorParamCfg.m_sProtectCfg.fLockEmf = float.Parse(TextBox_LockEmf.Text);
            m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent = float.Parse(textBox_LPNorhCur.Text);

            // Other group. Each Dis/En radio pair becomes a 0/1 bit, following the same rule as
            // the earlier pairs.
            if ((bool)radioBtn_PwmOffDis.IsChecked)
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 1;

            if ((bool)radioBtn_PwmRevDis.IsChecked)
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 1;

            if ((bool)radioBtn_QuickStaDis.IsChecked)
                m_sMotorParamCfg.m_sOhterCfg.byQuickSta = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byQuickSta = 1;


            if ((bool)radioBtn_CurveSpdDis.IsChecked)
                m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 1;
            // The FG multiply, read mode and divide settings are combo box indexes.
            m_sMotorParamCfg.m_sOhterCfg.byFgMul = (byte)comboBox_FgMul.SelectedIndex;
            m_sMotorParamCfg.m_sOhterCfg.byFgRdMd = (byte)comboBox_FgRdMd.SelectedIndex;
            m_sMotorParamCfg.m_sOhterCfg.byFgDiv = (byte)comboBox_FgDiv.SelectedIndex;
            if ((bool)radioBtn_FgIdleSetDis.IsChecked)
                m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet = 1;
            m_sMotorParamCfg.m_sOhterCfg.byStartClk = (byte)comboBox_StartClk.SelectedIndex;
            // Extend group: the speed voltage setting index, the speed limit, and the FG time
            // selection (0.4 s to 1.6 s map to 0 through 3, with no else).
            m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet = (byte)comboBox_SpeedVSet.SelectedIndex;
            m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed = uint.Parse(textBox_LimitSpeed.Text);
            if ((bool)radioBtn_04s.IsChecked)
                m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 0;
            if ((bool)radioBtn_08s.IsChecked)
                m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 1;
            if ((bool)radioBtn_12s.IsChecked)
                m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 2;
            if ((bool)radioBtn_16s.IsChecked)
                m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 3;

            // The speed-curve X breakpoints are written in every control mode.
            m_sMotorParamCfg.m_sTargetSpdCurve.byXON0 = byte.Parse(textBox_XON0.Text);
            m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON = byte.Parse(textBox_XON.Text);



            // The shared Min/Max text boxes mean different things depending on the control mode
            // already stored in the start configuration. Their text is written to the speed,
            // current or power limit fields, and the other two pairs are left as they were.
            byte byCtrlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            // Speed mode parses the boxes as uint. For example, "1200" becomes 1200, while
            // "1200.5" throws.
            if (byCtrlMode == (byte)ControlMode.ControlMode_Speed)
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed = uint.Parse(textBox_MinSpeed.Text);
                m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed = uint.Parse(textBox_MaxSpeed.Text);
            }
            else if (byCtrlMode == (byte)ControlMode.ControlMode_Curr)
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = float.Parse(textBox_MinSpeed.Text);
                m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = float.Parse(textBox_MaxSpeed.Text);
            }
            else if (byCtrlMode == (byte)ControlMode.ControlMode_Power)
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower = float.Parse(textBox_MinSpeed.Text);
                m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower = float.Parse(textBox_MaxSpeed.Text);
            }
            else
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPreCtrlMode = m_byPreCtrlMode;
                if (m_byPreCtrlMode == (byte)ControlMode.ControlMode_Speed)
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed = uint.Parse(textBox_MinSpeed.Text);
                    m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed = uint.Parse(textBox_MaxSpeed.Text);
                }
                else if (m_byPreCtrlMode == (byte)ControlMode.ControlMode_Power)
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower = float.Parse(textBox_MinSpeed.Text);
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower = float.Parse(textBox_MaxSpeed.Text);
                }
                else
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = float.Parse(textBox_MinSpeed.Text);
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = float.Parse(textBox_MaxSpeed.Text);
                }
            }

            // The X98 PWM bit and the four Y breakpoints are written whatever the control mode is.
            if ((bool)radioBtn_PwmX98Dis.IsChecked)
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 0;
            else
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 1;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON = byte.Parse(textBox_YON.Text);
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_25 = byte.Parse(textBox_Y25.Text);
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_50 = byte.Parse(textBox_Y50.Text);
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_75 = byte.Parse(textBox_Y75.Text);


            // The slave ID and UID1 are entered as hexadecimal. For example, "1A" becomes 26 and
            // "FF" becomes 255, while three hex digits such as "100" overflow a byte and throw.
            string strSlvId = textBox_SlvID.Text.ToString();
            Byte byte_SlvId = Convert.ToByte(strSlvId, 16);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = byte_SlvId;

            string strUID = textBox_UID1.Text.ToString();
            Byte byte_UID = Convert.ToByte(strUID, 16);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1 = byte_UID;

            // Speed control is parsed as a decimal byte, unlike the hexadecimal IDs above.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = byte.Parse(textBox_SpdCtrl.Text);
            // Debug mode uses an else chain, so exactly one value is written. Buttons 0 to 2 give
            // 0 to 2, and any other state, including no selection, gives 3.
            if ((bool)radioBtn_dbgmd0.IsChecked)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd = 0;
            else if ((bool)radioBtn_dbgmd1.IsChecked)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd = 1;
            else if ((bool)radioBtn_dbgmd2.IsChecked)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd = 2;
            else
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd = 3;
            if ((bool)radioBtn_MotorDirDis.IsChecked)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir = 0;
            else
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir = 1;

            if ((bool)radioBtn_PwmDis.IsChecked)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn = 0;
            else
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn = 1;
            // The two FOC debug selectors are stored as their combo box indexes.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0 = (byte)comboBox_FocDebug12.SelectedIndex;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1 = (byte)comboBox_FocDebug34.SelectedIndex;

            // The on/off test settings are read only while the test checkbox is checked. Otherwise
            // the stored test values stay untouched.
            if ((bool)checkBox_EnNewOnOffTest.IsChecked)
            {
                string txtValue = textBox_StartDuty.Text;
                // Convert.ToByte with base 10 parses decimal text. Values above 255 throw.
                Byte byteValue = Convert.ToByte(txtValue, 10);
                m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = byteValue;

                txtValue = textBox_StartDurationTime.Text; ;
                byteValue = Convert.ToByte(txtValue, 10);
                m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = byteValue;

                txtValue = textBox_StopDuty.Text;
                byteValue = Convert.ToByte(txtValue, 10);
                m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = byteValue;

                txtValue = textBox_StopDurationTime.Text;
                byteValue = Convert.ToByte(txtValue, 10);
                m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = byteValue;

                txtValue = textBox_TotalOnOffCnt.Text;
                // The total cycle count is parsed as UInt16, so it accepts 0 to 65535.
                UInt16 uint16Value = Convert.ToUInt16(txtValue, 10);
                m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = uint16Value;
            }

            // The item-set object then converts its own controls, using the same method name,
            // before the remaining fields are filled.
            m_clsDlgItemSet45.ConverUIToParam();



            // The display base strings are copied as text without parsing.
            m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Curr_Base = textblock_BoardCurrBase.Text;
            m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Vol_Base2 = textblock_BoardVolBase2.Text;
            m_sMotorParamCfg.m_sShowBASECfg.strMotor_Power_Base = textblock_MotorPowerBase.Text;


            // Special registers: idle brake is taken from this window, and the rest are combo box
            // indexes read from adWindow's controls.
            m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn = (byte)comboBox_IdleBrakeEn.SelectedIndex;
            m_sMotorParamCfg.m_eSpecialRegCfg.byRestaEn = (byte)adWindow.comboBox_restaEn.SelectedIndex;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdFwMd = (byte)adWindow.comboBox_IsdFwMd.SelectedIndex;
            m_sMotorParamCfg.m_eSpecialRegCfg.byLaMd = (byte)adWindow.comboBox_lamd.SelectedIndex;
            m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc = (byte)adWindow.comboBox_newFunc.SelectedIndex;
            return true;
        }

        /// <summary>
        /// Sets a slider's range and tick marks from string resources named after strValPrefix. The
        /// prefix plus "Cnt" gives the count N, the prefix plus "0" gives the minimum, and the
        /// prefix plus (N-1) gives the maximum. Every key must exist as a string resource, because
        /// FindResource throws on a missing key and the cast needs a string. N must be at least 1,
        /// since N = 0 wraps the index to 65535.
        /// </summary>
        public void InitSliderTicks(Slider slider, string strValPrefix)
        {

            // The old ticks are removed before the range is changed. The new collection is
            // assigned only after the loop.
            slider.Ticks = null;

            double min = 0;
            double max = 0;
            double val = 0;
            UInt16 i = 0;

            UInt16 iCompCnt;
            DoubleCollection TicksCollect = new DoubleCollection();
            // For example, with prefix "Cfg_X", "Cfg_XCnt" set to "3" and Cfg_X0 to Cfg_X2 set to
            // "0.5", "1" and "2", the minimum is 0.5, the maximum is 2 and the ticks are {0.5, 1,
            // 2}.
            string strKey = strValPrefix + "Cnt";
            string strVal = (string)this.FindResource(strKey);
            iCompCnt = UInt16.Parse(strVal);

            strKey = strValPrefix + i;
            strVal = (string)this.FindResource(strKey);
            min = double.Parse(strVal);

            i = (UInt16)(iCompCnt - 1);
            strKey = strValPrefix + i;
            strVal = (string)this.FindResource(strKey);
            max = double.Parse(strVal);

            slider.Minimum = min;
            slider.Maximum = max;
            for (i = 0; i < iCompCnt; i++)
            {
                // The prefixes listed here get their ticks at the indexes 0 to N-1 instead of the
                // resource values. Their minimum and maximum still come from resources 0 and N-1.
                // With N = 4 the ticks are {0, 1, 2, 3}, whatever text those resources hold.
                if (strValPrefix.CompareTo("Cfg_RunWoutMax") == 0 ||
                    strValPrefix.CompareTo("Cfg_UserCfgSpdCtrl") == 0 ||
                    strValPrefix.CompareTo("Cfg_CurveCfgXON0") == 0 ||
                    strValPrefix.CompareTo("Cfg_CurveCfgXON") == 0 ||
                    strValPrefix.CompareTo("Cfg_CurveCfgYON") == 0 ||
                    strValPrefix.CompareTo("Cfg_CurveCfgY25") == 0 ||
                    strValPrefix.CompareTo("Cfg_CurveCfgY50") == 0 ||
                    strValPrefix.CompareTo("Cfg_CurveCfgY75") == 0 ||
                    strValPrefix.CompareTo("Cfg_WindRevBrakeSpeed") == 0 ||
                    strValPrefix.CompareTo("Cfg_HallSwiMd") == 0 ||
                    strValPrefix.CompareTo("Cfg_HallLA0") == 0 ||
                    strValPrefix.CompareTo("Cfg_S5TsdSel") == 0 ||
                    strValPrefix.CompareTo("Cfg_S5OvpThr") == 0 ||
                    strValPrefix.CompareTo("Cfg_PwrAmpSel") == 0 ||
                    strValPrefix.CompareTo("Cfg_S5LimitTrip") == 0 ||
                    strValPrefix.CompareTo("Cfg_LimitSel") == 0 ||
                    strValPrefix.CompareTo("Cfg_CurveCfgYMaxSel") == 0 ||
                    strValPrefix.CompareTo("Cfg_S5TheCompSel") == 0 ||
                    strValPrefix.CompareTo("Cfg_S5Cmp0CkSel") == 0)
                {
                    strVal = i.ToString();
                }
                else
                {
                    strKey = strValPrefix + i;
                    strVal = (string)this.FindResource(strKey);
                }
                // Each tick text is parsed with the current culture, so resource values must use
                // that culture's number format.
                TicksCollect.Add(double.Parse(strVal));
            }
            slider.Ticks = TicksCollect;
            // The slider foreground is set to red after the ticks are installed.
            slider.Foreground = Brushes.Red;

        }

        /// <summary>
        /// Sets the slider's range to the smallest and largest values in tickMarks and installs
        /// that collection as its ticks. For example, {5, 1, 3} gives a minimum of 1 and a maximum
        /// of 5. An empty collection makes Enumerable.Min throw before the slider is changed beyond
        /// clearing its ticks.
        /// </summary>
        public void InitSliderTicks(Slider slider, DoubleCollection tickMarks)
        {
            slider.Ticks = null;


            slider.Minimum = Enumerable.Min(tickMarks);

            slider.Maximum = Enumerable.Max(tickMarks);

            slider.Ticks = tickMarks;

            slider.Foreground = Brushes.Red;

        }
    }
}
