/*
 * Sets which motor-parameter controls on the main window can be edited, based on the alignment
 * type and the control mode, and fills the min/max boxes from the shared configuration in
 * m_sMotorParamCfg. HandleAlignDisplay switches the RPD groups and the align duty/time controls
 * from the alignment type and the reverse-align flag. HandleCurveCfgSpeedDisplay relabels and
 * refills the min/max boxes for speed, current or power mode and saves that mode in
 * m_byPreCtrlMode. It then calls HandleCurveCtrl to switch between the min/max/XON0 group and the
 * Y-point group, and ends with HandleCtrlModeCurveShow. m_sMotorParamCfg must be loaded before
 * these run, because every value shown comes from it.
 */
using Microsoft.Win32;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HPSF;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Type 0 and type 1 disable both RPD groups. Type 2 or 3 enables the RPD10/11/12 group and
        /// disables the RPD20/21 group. Any other value, such as 4 or 255, disables the RPD10/11
        /// radio buttons but enables RPD12 and the RPD20/21 group. The method always returns 0.
        /// </summary>
        int HandleAlignDisplay(byte byAlignType)
        {
            bool bEnabled = false;
            byte byRvsAlignEn = 0;
            if (byAlignType == 0)
            {
                radioBtn_RPD10_6us.IsEnabled = bEnabled;
                radioBtn_RPD10_4us.IsEnabled = bEnabled;
                radioBtn_RPD11_2us.IsEnabled = bEnabled;
                radioBtn_RPD11_4us.IsEnabled = bEnabled;
                textBlock_RPD12.IsEnabled = bEnabled;
                slider_RPD12.IsEnabled = bEnabled;
                radioBtn_RPD20_6us.IsEnabled = bEnabled;
                radioBtn_RPD20_4us.IsEnabled = bEnabled;
                textBlock_RPD21.IsEnabled = bEnabled;
                slider_RPD21.IsEnabled = bEnabled;
            }
            else if (byAlignType == 1)
            {
                bEnabled = true;
                bEnabled = false;
                radioBtn_RPD10_6us.IsEnabled = bEnabled;
                radioBtn_RPD10_4us.IsEnabled = bEnabled;
                radioBtn_RPD11_2us.IsEnabled = bEnabled;
                radioBtn_RPD11_4us.IsEnabled = bEnabled;
                textBlock_RPD12.IsEnabled = bEnabled;
                slider_RPD12.IsEnabled = bEnabled;
                radioBtn_RPD20_6us.IsEnabled = bEnabled;
                radioBtn_RPD20_4us.IsEnabled = bEnabled;
                textBlock_RPD21.IsEnabled = bEnabled;
                slider_RPD21.IsEnabled = bEnabled;
            }
            else if ((byAlignType == 2) || (byAlignType == 3))
            {
                bEnabled = false;
                bEnabled = true;
                radioBtn_RPD10_6us.IsEnabled = bEnabled;
                radioBtn_RPD10_4us.IsEnabled = bEnabled;
                radioBtn_RPD11_2us.IsEnabled = bEnabled;
                radioBtn_RPD11_4us.IsEnabled = bEnabled;
                textBlock_RPD12.IsEnabled = bEnabled;
                slider_RPD12.IsEnabled = bEnabled;
                bEnabled = false;
                radioBtn_RPD20_6us.IsEnabled = bEnabled;
                radioBtn_RPD20_4us.IsEnabled = bEnabled;
                textBlock_RPD21.IsEnabled = bEnabled;
                slider_RPD21.IsEnabled = bEnabled;
            }
            else
            {
                bEnabled = false;
                radioBtn_RPD10_6us.IsEnabled = bEnabled;
                radioBtn_RPD10_4us.IsEnabled = bEnabled;
                radioBtn_RPD11_2us.IsEnabled = bEnabled;
                radioBtn_RPD11_4us.IsEnabled = bEnabled;
                textBlock_RPD12.IsEnabled = bEnabled;
                slider_RPD12.IsEnabled = bEnabled;
                // The RPD12 slider and text were just disabled with the RPD10/11 buttons; the last
                // assignment wins, so they end up enabled in this branch.
                bEnabled = true;
                slider_RPD12.IsEnabled = bEnabled;
                textBlock_RPD12.IsEnabled = bEnabled;
                radioBtn_RPD20_6us.IsEnabled = bEnabled;
                radioBtn_RPD20_4us.IsEnabled = bEnabled;
                textBlock_RPD21.IsEnabled = bEnabled;
                slider_RPD21.IsEnabled = bEnabled;
            }

            // 根据反转预定位使能调整 ALIGN DUTY
            byRvsAlignEn = m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn;

            // The duty and time controls are enabled if either condition holds. For example, type
            // 0 with byRvsAlignEn 1 enables them, while type 2 with byRvsAlignEn 0 disables them.
            if ((byAlignType == 1) || (byRvsAlignEn == 1))
                bEnabled = true;
            else
                bEnabled = false;

            slider_AlignDuty.IsEnabled = bEnabled;
            textBlock_AlignDuty.IsEnabled = bEnabled;
            slider_AlignTime.IsEnabled = bEnabled;
            textBlock_AlignTime.IsEnabled = bEnabled;

            return 0;
        }

        /// <summary>
        /// The min/max and XON0 controls take bEnabled, and the YON, Y25, Y50 and Y75 controls take
        /// its inverse, so exactly one of the two groups can be edited. The method always returns
        /// 0.
        /// </summary>
        int HandleCurveCtrl(byte byCtrlMode, bool bEnabled)
        {
            // Min Speed 和 Max Speed
            var enabled = bEnabled;
            label_MinSpeed.IsEnabled = enabled;
            label_MaxSpeed.IsEnabled = enabled;
            textBox_MinSpeed.IsEnabled = enabled;
            textBox_MaxSpeed.IsEnabled = enabled;

            // XON0
            label_XON0.IsEnabled = enabled;
            slider_XON0.IsEnabled = enabled;
            textBox_XON0.IsEnabled = enabled;
            textBlock_XON0.IsEnabled = enabled;
            label_XON0_Percent.IsEnabled = enabled;

            // YON
            label_YON.IsEnabled = !enabled;
            slider_YON.IsEnabled = !enabled;
            textBox_YON.IsEnabled = !enabled;
            textBlock_YON.IsEnabled = !enabled;
            label_YON_Percent.IsEnabled = !enabled;

            // Y25
            label_Y25.IsEnabled = !enabled;
            slider_Y25.IsEnabled = !enabled;
            textBox_Y25.IsEnabled = !enabled;
            textBlock_Y25.IsEnabled = !enabled;
            label_Y25_Percent.IsEnabled = !enabled;

            // Y50
            label_Y50.IsEnabled = !enabled;
            slider_Y50.IsEnabled = !enabled;
            textBox_Y50.IsEnabled = !enabled;
            textBlock_Y50.IsEnabled = !enabled;
            label_Y50_Percent.IsEnabled = !enabled;

            // Y75
            label_Y75.IsEnabled = !enabled;
            slider_Y75.IsEnabled = !enabled;
            textBox_Y75.IsEnabled = !enabled;
            textBlock_Y75.IsEnabled = !enabled;
            label_Y75_Percent.IsEnabled = !enabled;

            return 0;
        }

        /// <summary>
        /// Speed, current and power modes store the mode in m_byPreCtrlMode and show that mode's
        /// limits with the first control group enabled. Any other mode keeps the last stored mode's
        /// labels and values and enables the Y-point group instead. For example, switching from
        /// speed to another mode still shows MinSpeed/MaxSpeed filled from dwMinSpeed/dwMaxSpeed.
        /// The method always returns 0.
        /// </summary>
        int HandleCurveCfgSpeedDisplay(byte byCtrlMode)
        {
            byte byCurveEnSpd = 0;

            if (byCtrlMode == (byte)ControlMode.ControlMode_Speed)
            {
                m_byPreCtrlMode = (byte)ControlMode.ControlMode_Speed;
                label_MinSpeed.Content = "MinSpeed";
                label_MaxSpeed.Content = "MaxSpeed";
                // Speed模式"range:0-60000 integer"
                textBox_MinSpeed.ToolTip = "range:0-60000 integer";
                textBox_MaxSpeed.ToolTip = "range:0-60000 integer";
                // A MaxLength of 7 leaves room for the five digits of 60000.
                textBox_MinSpeed.MaxLength = 7;
                textBox_MaxSpeed.MaxLength = 7;
                // The integer limits are shown without formatting, for example 60000 becomes
                // "60000".
                textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed.ToString();
                textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed.ToString();
                HandleCurveCtrl(byCtrlMode, true);
            }
            else if (byCtrlMode == (byte)ControlMode.ControlMode_Curr)
            {
                m_byPreCtrlMode = (byte)ControlMode.ControlMode_Curr;
                label_MinSpeed.Content = "MinCurrent";
                label_MaxSpeed.Content = "MaxCurrent";
                // Current mode clears the tooltips, so a range hint left over from speed or power
                // mode does not stay on these boxes.
                textBox_MinSpeed.ToolTip = null;
                textBox_MaxSpeed.ToolTip = null;
                textBox_MinSpeed.MaxLength = 6;
                textBox_MaxSpeed.MaxLength = 6;
                // The format shows three decimals, so 1.5 becomes "1.500"; the decimal separator
                // comes from the current culture.
                textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent.ToString("0.000");
                textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent.ToString("0.000");
                HandleCurveCtrl(byCtrlMode, true);
            }
            else if (byCtrlMode == (byte)ControlMode.ControlMode_Power)
            {
                m_byPreCtrlMode = (byte)ControlMode.ControlMode_Power;
                label_MinSpeed.Content = "MinPower";
                label_MaxSpeed.Content = "MaxPower";
                // Power模式"range:0.000-300.000 float"
                textBox_MinSpeed.ToolTip = "range:0.000-300.000 float";
                textBox_MaxSpeed.ToolTip = "range:0.000-300.000 float";
                // "300.000", the top of the stated power range, is exactly seven characters, so it
                // just fits this MaxLength.
                textBox_MinSpeed.MaxLength = 7;
                textBox_MaxSpeed.MaxLength = 7;
                textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower.ToString("0.000");
                textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower.ToString("0.000");
                HandleCurveCtrl(byCtrlMode, true);
            }
            else
            {
                // Tooltips and MaxLength are not touched here, so they keep the settings from the
                // last speed, current or power mode. If m_byPreCtrlMode holds none of those three
                // modes, the labels and text are left unchanged as well.
                if (m_byPreCtrlMode == (byte)ControlMode.ControlMode_Speed)
                {
                    label_MinSpeed.Content = "MinSpeed";
                    label_MaxSpeed.Content = "MaxSpeed";
                    textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed.ToString();
                    textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed.ToString();
                }
                else if (m_byPreCtrlMode == (byte)ControlMode.ControlMode_Curr)
                {
                    label_MinSpeed.Content = "MinCurrent";
                    label_MaxSpeed.Content = "MaxCurrent";
                    textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent.ToString("0.000");
                    textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent.ToString("0.000");
                }
                else if (m_byPreCtrlMode == (byte)ControlMode.ControlMode_Power)
                {
                    label_MinSpeed.Content = "MinPower";
                    label_MaxSpeed.Content = "MaxPower";
                    textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower.ToString("0.000");
                    textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower.ToString("0.000");
                }

                // 使能升降速曲线
                byCurveEnSpd = m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd;

                // Zero selects the disabled radio button; any nonzero value selects the enabled
                // one.
                if (byCurveEnSpd == 0)
                    radioBtn_CurveSpdDis.IsChecked = true;
                else
                    radioBtn_CurveSpdEn.IsChecked = true;

                // Passing false disables the min/max and XON0 controls and enables the Y-point
                // group.
                HandleCurveCtrl(byCtrlMode, false);
            }

            // This runs after every branch, once the labels, values and enabled states have been
            // set.
            HandleCtrlModeCurveShow();

            return 0;
        }
    }
}
