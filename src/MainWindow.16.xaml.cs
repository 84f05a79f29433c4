/*
 * Validates and applies motor-controller parameters edited in the main window. Text-box LostFocus
 * handlers parse the typed text and check it against either a fixed range or a bound derived from
 * the recomputed motor speed or current base. On failure they show a message and restore the text,
 * from the loaded configuration when m_byIsLoadDefault is 1 and otherwise from a window string
 * resource. Most slider, combo-box, check-box and radio-button handlers write their value into
 * m_sMotorParamCfg and then refresh a dependent display. Changing any of the nine hall angle
 * sliders rebuilds the angle curve, and mouse moves over that curve read back the data value under
 * the cursor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO.Ports;
using Microsoft.Win32;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        // 设置与显示DQ积分系数Ki
        public void textBox_DQKi_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only the text is examined. An empty or non-numeric string makes float.Parse throw,
            // and the catch below shows the same message as an out-of-range number. Parsing
            // follows the current culture's decimal separator.
            string sTmp = textBox_DQKi.Text;
            bool bIsInputInvalidVal = false;

            try
            {
                float fTmp = float.Parse(sTmp);
                // Both ends are inclusive: 0 and 0.5 pass, while 0.5001 or -0.1 fail.
                if (fTmp < 0.0 || fTmp > 0.500)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and 0.500");
                    bIsInputInvalidVal = true;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input float data between 0.0 and 0.500");
                bIsInputInvalidVal = true;
            }

            // 无效输入则重新设置默认值
            if (bIsInputInvalidVal)
            {
                // A value of 1 means a configuration is loaded, so the text reverts to the number
                // held in m_sMotorParamCfg. Any other value falls back to the named string
                // resource, and FindResource throws if that key is absent.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_DQKi.Text = m_sMotorParamCfg.m_sRunCfg.fDqKi.ToString();
                else
                    textBox_DQKi.Text = (string)this.FindResource("Cfg_RunDQKI");
            }
        }

        // 设置与显示弱磁控制比例系数Kp
        public void textBox_WKp_LostFocus(object sender, RoutedEventArgs e)
        {
            // Uses the same parse, check and restore pattern as the DQ Ki box, but with an
            // inclusive upper bound of 4.0.
            string sTmp = textBox_WKp.Text;
            bool bIsInputInvalidVal = false;

            try
            {
                float fTmp = float.Parse(sTmp);
                if (fTmp < 0.0 || fTmp > 4.0)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and 4.0");
                    bIsInputInvalidVal = true;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input float data between 0.0 and 4.0");
                bIsInputInvalidVal = true;
            }

            // 无效输入则重新设置默认值
            if (bIsInputInvalidVal)
            {
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_WKp.Text = m_sMotorParamCfg.m_sRunCfg.fWKp.ToString();
                else
                    textBox_WKp.Text = (string)this.FindResource("Cfg_RunWKP");
            }
        }

        // 设置与显示弱磁控制积分系数Ki
        public void textBox_WKi_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same range as the DQ Ki box, 0 to 0.5 inclusive. On failure the text reverts to fWKi
            // or to the Cfg_RunWKI resource.
            string sTmp = textBox_WKi.Text;
            bool bIsInputInvalidVal = false;

            try
            {
                float fTmp = float.Parse(sTmp);
                if (fTmp < 0.0 || fTmp > 0.500)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and 0.500");
                    bIsInputInvalidVal = true;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input float data between 0.0 and 0.500");
                bIsInputInvalidVal = true;
            }

            // 无效输入则重新设置默认值
            if (bIsInputInvalidVal)
            {
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_WKi.Text = m_sMotorParamCfg.m_sRunCfg.fWKi.ToString();
                else
                    textBox_WKi.Text = (string)this.FindResource("Cfg_RunWKI");
            }
        }

        // 设置与显示最小堵转速度，满足：PROTECT_LOCMINSPD<= wLockMinSpeed
        public void textBox_LockMinSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            // 获取编辑框设置值
            m_fMotorVoltageBase = 0.0f;
            // All three bases are zeroed immediately before CacluCurrenAndSpeedBase is called. The
            // bound below is read from m_fMotorSpeedBase only after that call.
            m_fMotorCurrentBase = 0.0f;
            m_fMotorSpeedBase = 0.0f;
            CacluCurrenAndSpeedBase();
            int nInvalidFlag = 0;
            UInt32 dwMotorSpeedBaseTmp = 0;
            // The upper bound is a quarter of the speed base, truncated to an integer: a base of
            // 3000 gives 750, and a base of 3003 also gives 750.
            dwMotorSpeedBaseTmp = (UInt32)(m_fMotorSpeedBase / 4);
            string sTmp = textBox_LockMinSpeed.Text;

            UInt32 dwTmp = 0;
            try
            {
                // UInt32.Parse throws on a minus sign or on a value above UInt32.MaxValue, so
                // negative or huge input ends in the catch. Zero is therefore the implicit lower
                // bound.
                dwTmp = UInt32.Parse(sTmp);
                if (dwTmp > dwMotorSpeedBaseTmp)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBaseTmp.ToString());
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBaseTmp.ToString());
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                // Reverts to wLockMinSpeed in the protection section, or to the Cfg_PtLockMinSpeed
                // resource.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_LockMinSpeed.Text = m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed.ToString();
                else
                    textBox_LockMinSpeed.Text = (string)this.FindResource("Cfg_PtLockMinSpeed");
            }
        }

        // 设置与显示最大堵转速度，PROTECT_LOCMAXSPD
        public void textBox_LockMaxSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            // 获取编辑框设置值
            m_fMotorVoltageBase = 0.0f;
            m_fMotorCurrentBase = 0.0f;
            m_fMotorSpeedBase = 0.0f;
            // The bases are recomputed the same way as in the minimum lock speed handler before
            // the bound is taken.
            CacluCurrenAndSpeedBase();
            int nInvalidFlag = 0;
            UInt32 dwMotorSpeedBaseTmp = 0;
            // Unlike the minimum lock speed, the bound here is the whole speed base, truncated: a
            // base of 3000.7 allows up to 3000.
            dwMotorSpeedBaseTmp = (UInt32)m_fMotorSpeedBase;
            string sTmp = textBox_LockMaxSpeed.Text;

            UInt32 dwTmp = 0;
            try
            {
                dwTmp = UInt32.Parse(sTmp);
                if (dwTmp > dwMotorSpeedBaseTmp)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBaseTmp.ToString());
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBaseTmp.ToString());
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                // Reverts to wLocMaxSpeed in the protection section, or to the Cfg_PtLockMaxSpeed
                // resource.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_LockMaxSpeed.Text = m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed.ToString();
                else
                    textBox_LockMaxSpeed.Text = (string)this.FindResource("Cfg_PtLockMaxSpeed");
            }
        }

        // 设置与显示低功耗检测电流，PROTECT_LPNORHCUR
        private void textBox_LPNorhCur_LostFocus(object sender, RoutedEventArgs e)
        {
            // 获取编辑框设置值
            m_fMotorVoltageBase = 0.0f;
            m_fMotorCurrentBase = 0.0f;
            m_fMotorSpeedBase = 0.0f;
            // Recomputes the bases so that the current base read below comes from the latest
            // calculation.
            CacluCurrenAndSpeedBase();
            int nInvalidFlag = 0;
            float fMotorCurrentBaseTmp = 0.0f;
            // The bound is half the current base and stays a float: a base of 5.0 allows values up
            // to 2.5.
            fMotorCurrentBaseTmp = m_fMotorCurrentBase / 2;
            string sTmp = textBox_LPNorhCur.Text;

            float fTmp = 0.0f;
            try
            {
                fTmp = float.Parse(sTmp);
                if (fTmp > fMotorCurrentBaseTmp)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and " + fMotorCurrentBaseTmp.ToString());
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                // Text that float.Parse cannot read gets the same message, including the computed
                // bound.
                MessageBox.Show("invalid value, please input float data between 0.0 and " + fMotorCurrentBaseTmp.ToString());
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                // Reverts to fLpNorhCurrent in the protection section, or to the
                // Cfg_PtLPNorhCurrent resource.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_LPNorhCur.Text = m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent.ToString();
                else
                    textBox_LPNorhCur.Text = (string)this.FindResource("Cfg_PtLPNorhCurrent");
            }
        }

        // textBox_LimitSpeed_LostFocus
        private void textBox_LimitSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            // 获取编辑框设置值
            m_fMotorVoltageBase = 0.0f;
            m_fMotorCurrentBase = 0.0f;
            m_fMotorSpeedBase = 0.0f;
            CacluCurrenAndSpeedBase();
            int nInvalidFlag = 0;
            float fMotorCurrentBaseTmp = 0.0f;
            fMotorCurrentBaseTmp = m_fMotorCurrentBase;
            UInt32 dwMotorSpeedBaseTmp = 0;
            dwMotorSpeedBaseTmp = (UInt32)m_fMotorSpeedBase;
            // The bound is one less than the truncated speed base: a base of 3000 accepts values
            // up to 2999 and rejects 3000.
            dwMotorSpeedBaseTmp--;
            string sTmp = textBox_LimitSpeed.Text;

            UInt32 dwTmp = 0;
            try
            {
                dwTmp = UInt32.Parse(sTmp);
                if (dwTmp > dwMotorSpeedBaseTmp)
                {
                    // The rejected text is passed as the message box caption, so the user sees
                    // what was typed alongside the allowed range.
                    MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBaseTmp.ToString(), (sender as TextBox).Text);
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBaseTmp.ToString(), (sender as TextBox).Text);
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                // Reverts to wLimitSpeed in the extended section, or to the Cfg_RunLimitSpeed
                // resource.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_LimitSpeed.Text = m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed.ToString();
                else
                    textBox_LimitSpeed.Text = (string)this.FindResource("Cfg_RunLimitSpeed");
            }
        }

        // PROTECT_XON0：0-31，默认值 XON0=0
        private void textBox_XON0_LostFocus(object sender, RoutedEventArgs e)
        {
            // The text is parsed as a ushort, so negatives and values above 65535 throw and are
            // caught. The range 0 to 31 is then checked: 31 passes and 32 fails.
            int nInvalidFlag = 0;
            string sTmp = textBox_XON0.Text;

            ushort wTmp = 0;
            try
            {
                wTmp = ushort.Parse(sTmp);
                if (wTmp > 31)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                // Reverts to byXON0 in the target speed curve, or to the Cfg_CurveCfgXON0Def
                // resource.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_XON0.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byXON0.ToString();
                else
                    textBox_XON0.Text = (string)this.FindResource("Cfg_CurveCfgXON0Def");
            }
        }

        // PROTECT_XON：0-63，默认值XON=16
        private void textBox_XON_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same ushort parse, with an inclusive limit of 63: 63 passes and 64 fails.
            int nInvalidFlag = 0;
            string sTmp = textBox_XON.Text;

            ushort wTmp = 0;
            try
            {
                wTmp = ushort.Parse(sTmp);
                if (wTmp > 63)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 63.");
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 63.");
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                // Reverts to byX_ON in the target speed curve, or to the Cfg_CurveCfgXONDef
                // resource.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_XON.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON.ToString();
                else
                    textBox_XON.Text = (string)this.FindResource("Cfg_CurveCfgXONDef");
            }
        }

        // PROTECT_YON：0-127，默认值YON=25
        private void textBox_YON_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same ushort parse, with an inclusive limit of 127.
            int nInvalidFlag = 0;
            string sTmp = textBox_YON.Text;

            ushort wTmp = 0;
            try
            {
                wTmp = ushort.Parse(sTmp);
                if (wTmp > 127)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                // Reverts to byY_ON, or to the Cfg_CurveCfgYONDef resource.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_YON.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON.ToString();
                else
                    textBox_YON.Text = (string)this.FindResource("Cfg_CurveCfgYONDef");
            }
        }

        // PROTECT_Y25：0-127，默认值25
        private void textBox_Y25_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 0 to 127 check as the YON box. On failure the text reverts to byY_25 or to its
            // resource.
            int nInvalidFlag = 0;
            string sTmp = textBox_Y25.Text;

            ushort wTmp = 0;
            try
            {
                wTmp = ushort.Parse(sTmp);
                if (wTmp > 127)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_Y25.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_25.ToString();
                else
                    textBox_Y25.Text = (string)this.FindResource("Cfg_CurveCfgY25Def");
            }
        }

        // PROTECT_Y50：0-127，默认值50
        private void textBox_Y50_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 0 to 127 check. On failure the text reverts to byY_50 or to the
            // Cfg_CurveCfgY50Def resource.
            int nInvalidFlag = 0;
            string sTmp = textBox_Y50.Text;

            ushort wTmp = 0;
            try
            {
                wTmp = ushort.Parse(sTmp);
                if (wTmp > 127)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_Y50.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_50.ToString();
                else
                    textBox_Y50.Text = (string)this.FindResource("Cfg_CurveCfgY50Def");
            }
        }

        // PROTECT_Y75：0-127，默认值75
        private void textBox_Y75_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same 0 to 127 check. On failure the text reverts to byY_75 or to the
            // Cfg_CurveCfgY75Def resource.
            int nInvalidFlag = 0;
            string sTmp = textBox_Y75.Text;

            ushort wTmp = 0;
            try
            {
                wTmp = ushort.Parse(sTmp);
                if (wTmp > 127)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_Y75.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_75.ToString();
                else
                    textBox_Y75.Text = (string)this.FindResource("Cfg_CurveCfgY75Def");
            }
        }

        // PROTECT_WOUTMAX：0-63，默认值50；
        private void textBox_WOutMax_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same ushort parse with a limit of 63. On failure the text reverts to byWoutMax in
            // the run section or to the Cfg_RunWoutMaxDef resource.
            int nInvalidFlag = 0;
            string sTmp = textBox_WOutMax.Text;

            ushort wTmp = 0;
            try
            {
                wTmp = ushort.Parse(sTmp);
                if (wTmp > 63)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 63.");
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 63.");
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_WOutMax.Text = m_sMotorParamCfg.m_sRunCfg.byWoutMax.ToString();
                else
                    textBox_WOutMax.Text = (string)this.FindResource("Cfg_RunWoutMaxDef");
            }
        }

        // 设置与显示转速控制占空比，满足：PROTECT_XON0<= SPEEDCTRL?100（该参数单位为占空比）
        private void textBox_SpdCtrl_LostFocus(object sender, RoutedEventArgs e)
        {
            int nInvalidFlag = 0;
            string sTmp =textBox_SpdCtrl.Text;

            // 行内变量定义
            byte bySpdCtrl = 0;

            try
            {
                // byte.Parse throws for anything above 255. Values from 101 to 255 are rejected by
                // the range test, and 256 or more by the catch, both with the same message.
                bySpdCtrl = byte.Parse(sTmp);

                if (bySpdCtrl > 100)
                {

                    MessageBox.Show("invalid value, please input decimal integer between 0 and 100.");
                    nInvalidFlag = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 100.");
                nInvalidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (nInvalidFlag != 0)
            {
                // Reverts to bySpdCtrl in the user status section, or to the Cfg_UserCfgSpdCtrlDef
                // resource.
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_SpdCtrl.Text = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl.ToString();
                else
                    textBox_SpdCtrl.Text = (string)this.FindResource("Cfg_UserCfgSpdCtrlDef");
            }
        }


        // 用户状态配置界面，checkBox_DirSwitch_CheckChanged事件回调函数
        private void checkBox_DirSwitch_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool. Only true stores 1, while false or the indeterminate
            // null both store 0.
            if (checkBox_DirSwitch.IsChecked == true)
                m_sMotorParamCfg.m_sOnOffTestCfg.byDirSwitch = 1;
            else
                m_sMotorParamCfg.m_sOnOffTestCfg.byDirSwitch = 0;
        }

        // comboBox_RSDMode选择事件回调函数
        public void comboBox_RSDMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 行内变量定义
            ComboBox comboBox = sender as ComboBox;
            // byValue starts at 0, so a selected value that matches none of the four resource
            // strings stores mode 0.
            byte byValue = 0;
            string sItemValue;

            // 确定霍尔使能输入
            byte byPortaIn = (byte)comboBox_HallMd.SelectedIndex;

            // 利用判断SelectedIndex是否大于0来确认控件是否被初始化,如果不是的话直接退出函数
            if (comboBox.SelectedIndex < 0)
                return;

            // 该变量角度控制方式-B端口或者霍尔模式-C端口赋值修改
            if (comboBox.SelectedValue != null)
            {
                // The selected value's text is compared with the resources Cfg_WindRSDMode0
                // through Cfg_WindRSDMode3. The index of the first equal string becomes the mode.
                sItemValue = comboBox.SelectedValue.ToString();

                // 遍历角度控制类型type0-3
                int nIndex;
                // Exactly four modes are searched, so a fifth list entry could never be matched by
                // value.
                for (nIndex = 0; nIndex < 4; nIndex++)
                {
                    // 读取各Item中希望控制的值
                    string sRsdMode = (string)this.FindResource("Cfg_WindRSDMode" + nIndex.ToString());

                    if (sItemValue == sRsdMode)
                    {
                        byValue = (byte)nIndex;
                        break;
                    }
                }
            }
            else
                byValue = (byte)comboBox.SelectedIndex;

            // The mode is stored before the control states are changed, whichever path chose it.
            m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode = byValue;

            // type2/3,启用复位阈值低/高
            if (byValue == 2 || byValue == 3) // 在此之上的复位模式使能
            {
                // Only modes 2 and 3 enable the threshold radio buttons and the time slider with
                // its label.
                radioBtn_ThresholdL.IsEnabled = true;
                radioBtn_ThresholdH.IsEnabled = true;
                slider_IsdMd2Time.IsEnabled = true;
                textBlock_IsdMd2Time.IsEnabled = true;
            }
            else
            {
                radioBtn_ThresholdL.IsEnabled = false;
                radioBtn_ThresholdH.IsEnabled = false;
                slider_IsdMd2Time.IsEnabled = false;
                textBlock_IsdMd2Time.IsEnabled = false;
                // Setting the slider to 0 raises slider_IsdMd2Time_ValueChanged when the value
                // actually changes. That handler writes 0 to byIsdMd2Time, so switching to another
                // mode also clears the stored time.
                slider_IsdMd2Time.Value = 0;
            }
        }

        // 定位方式配置，定位脉冲占空比（ALIGNDUTY）
        public void slider_AlignDuty_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast truncates the slider's double toward zero: 12.9 becomes 12. The same byte
            // is then both stored and displayed.
            byte alignDuty = (byte)slider_AlignDuty.Value;
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = alignDuty;

            // 定位脉冲占空比显示
            HandleAlignDutyDisplay(alignDuty);
        }

        // 定位方式配置，定位时间（ALIGNTIME）
        public void slider_AlignTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is truncated to a byte the same way as the duty, then stored and passed to
            // the time display.
            byte byAlignTime = (byte)slider_AlignTime.Value;
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = byAlignTime;

            // 定位时间显示
            HandleAlignTimeDisplay(byAlignTime);
        }

        // 霍尔匹配失效
        private void radioBtn_HallCorMdDis_Checked(object sender, RoutedEventArgs e)
        {
            // ShowLockMinSpeedValue is called after the hall mode changes only when
            // textBox_LockMinSpeed is disabled, so an editable box keeps what the user typed.
            m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd = 0;
            if (textBox_LockMinSpeed.IsEnabled == false)
                ShowLockMinSpeedValue();
        }
        // 霍尔匹配使能
        private void radioBtn_HallCorMdEn_Checked(object sender, RoutedEventArgs e)
        {
            // Stores 1 and applies the same refresh rule as the disable button.
            m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd = 1;
            if (textBox_LockMinSpeed.IsEnabled == false)
                ShowLockMinSpeedValue();
        }

        // 霍尔锁相环带宽选择
        public void slider_HallLockSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The bandwidth is kept as a float, so fractional slider positions are stored without
            // rounding. The lock speed refresh follows the same rule as the hall radio buttons.
            float hallLockSel = (float)slider_HallLockSel.Value;
            m_sMotorParamCfg.m_sHallParamCfg.fHallLockSel = hallLockSel;
            if (textBox_LockMinSpeed.IsEnabled == false)
                ShowLockMinSpeedValue();
        }

        // 霍尔换向模块使能配置
        public void slider_HallSwiMd_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is truncated to a ushort and then narrowed to a byte. The label text is
            // looked up from the stored byte, so the display matches the configuration.
            ushort wHallSwiMd = (ushort)slider_HallSwiMd.Value;
            m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd = (byte)wHallSwiMd;
            // 显示更改后滑动条的值
            textBlock_HallSwiMd.Text = m_clsDlgItemSet45.GetHallSwiStrByIdx(m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd); // 匹配方式获取显示表示更改滑动条的值
        }

        // 滑条回调函数
        private void slider_HallLa0_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Each of the nine sliders stores one byte field and then rebuilds the whole curve.
            // The plotted angles are running sums, so changing one sample shifts every later
            // point. LA0 is the sample at 0 percent duty.
            ushort slider_val = (ushort)slider_HallLa0.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA0 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }
        private void slider_HallLa125_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This is the second sample, plotted at 12.5 percent duty.
            ushort slider_val = (ushort)slider_HallLa125.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA125 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }
        private void slider_HallLa250_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort slider_val = (ushort)slider_HallLa250.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA250 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }
        private void slider_HallLa375_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort slider_val = (ushort)slider_HallLa375.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA375 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }
        private void slider_HallLa500_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This is the middle sample, plotted at 50 percent duty.
            ushort slider_val = (ushort)slider_HallLa500.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA500 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }
        private void slider_HallLa625_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort slider_val = (ushort)slider_HallLa625.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA625 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }
        private void slider_HallLa750_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort slider_val = (ushort)slider_HallLa750.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA750 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }
        private void slider_HallLa875_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort slider_val = (ushort)slider_HallLa875.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA875 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }
        private void slider_HallLa999_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This is the last sample, plotted at 100 percent duty.
            ushort slider_val = (ushort)slider_HallLa999.Value;
            m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA999 = (byte)slider_val;

            // 重置波形
            HandleLACurveShow();
        }

        // 角度调整曲线鼠标移动事件回调函数
        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            // 将坐标转为鼠标在image坐标系中的坐标
            if (m_hallLaCurveDpl == null)
                return;

            // The position is taken relative to the control that hosts the curve, so it can be
            // compared with the drawn positions returned by GetCurvePoints.
            Point ptMouse = e.GetPosition(contentCtrl_HallLaCurve);

            // 确定鼠标落在哪个Curve区间，以此确定占空比与角度
            PointCollection lst_PC_DataSource = m_hallLaCurveDpl.GetCurvePoints();
            // Both values stay 0 if the cursor lies left of the first drawn point or right of the
            // last, and the label then reads X: 0.0, Y: 0.000.
            double displayX = 0;
            double displayY = 0;

            // 数据转换处理
            for (int i = 0; i < m_hallLaCurveDataSource.Count - 1; i++)
            {
                // The loop bound comes from the stored data copy, while these points come from the
                // polyline. Both are built from the same nine-point collection in
                // HandleLACurveShow, so index i is the same sample in each.
                Point pt1 = lst_PC_DataSource[i];
                Point pt2 = lst_PC_DataSource[i + 1];

                // An exact hit on either end of a segment shows that sample's data directly,
                // without interpolation.
                if (ptMouse.X == pt1.X)
                {
                    displayX = m_hallLaCurveDataSource[i].X;
                    displayY = m_hallLaCurveDataSource[i].Y;
                    break;
                }
                else if (ptMouse.X == pt2.X)
                {
                    displayX = m_hallLaCurveDataSource[i + 1].X;
                    displayY = m_hallLaCurveDataSource[i + 1].Y;
                    break;
                }
                else if (ptMouse.X > pt1.X && ptMouse.X < pt2.X)
                {
                    // The pixel and data widths of the same segment are used to map the mouse's
                    // horizontal pixel offset into data X. Y is then read off the data segment at
                    // that X.
                    double line = pt2.X - pt1.X;
                    double value = m_hallLaCurveDataSource[i + 1].X - m_hallLaCurveDataSource[i].X;
                    // For a segment drawn from pixel 100 to 150 over data X from 12.5 to 25, a
                    // mouse at pixel 125 gives 25/50 × 12.5 = 6.25, and adding the segment start
                    // gives X = 18.75.
                    displayX = (ptMouse.X - pt1.X) / line * value;
                    displayX = displayX + m_hallLaCurveDataSource[i].X;
                    displayY = PointYAtOneLine(m_hallLaCurveDataSource[i], m_hallLaCurveDataSource[i + 1], displayX);
                    break;
                }
            }

            // 显示鼠标位置对应的曲线值
            textBlock_HallLaCurvePosition.Text = string.Format("X: {0:F1}, Y: {1:F3}", displayX, displayY);
        }

        // 霍尔角度调整的9个参数设置好之后，开始绘制电角度曲线
        private void HandleLACurveShow()
        {
            // A null configuration skips drawing and leaves any earlier curve and data copy in
            // place.
            if (m_sMotorParamCfg == null)
                return;

            // Nine samples cover 0 to 100 percent duty in steps of 12.5 percent.
            int nDutyArrWidth = 9; // 波形列数
            float[] fDutyArr = new float[nDutyArrWidth];
            float[] fLAArr = new float[nDutyArrWidth];
            float[] fStepRecord = new float[nDutyArrWidth];

            // 读取配置的集合
            fLAArr[0] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA0;
            fLAArr[1] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA125;
            fLAArr[2] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA250;
            fLAArr[3] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA375;
            fLAArr[4] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA500;
            fLAArr[5] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA625;
            fLAArr[6] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA750;
            fLAArr[7] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA875;
            fLAArr[8] = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA999;

            // 计算一次查表PWM步进值
            for (int i = 0; i < nDutyArrWidth; i++)
            {
                fDutyArr[i] = (float)(i * 12.5);
                // Each configured byte is scaled by 11.25/16 to an angle increment in degrees: a
                // value of 16 adds 11.25, and 32 adds 22.5.
                fStepRecord[i] = (float)((fLAArr[i] / 16.0) * 11.25);
            }

            // 计算一次查表后的PWM值
            for (int i = 0; i < fLAArr.Length; i++)
            {
                // start point
                if (i != 0)
                    fLAArr[i] = fLAArr[i - 1] + fStepRecord[i];
                else
                    fLAArr[i] = fStepRecord[i];
            }

            // By this point fLAArr holds running sums. The first point is its own increment rather
            // than zero, and each later point adds its increment to the previous total, so nine
            // values of 16 give 11.25, 22.5 and so on up to 101.25 at 100 percent.
            PointCollection laDataPoints = new PointCollection();
            for (int i = 0; i < nDutyArrWidth; i++)
            {
                // X is duty in percent and Y is the accumulated angle in degrees, matching the
                // units given to the plot.
                Point newPoint = new Point(fDutyArr[i], fLAArr[i]);
                laDataPoints.Add(newPoint);
            }

            // 绘图
            m_hallLaCurveDpl = new DrawPolyLine()
            {
                DataSource = laDataPoints,
                XUnit = "%",
                YUnit = "°",
                PolyPen = new Pen(Brushes.Yellow, 1.0),
                DashPen = new Pen(Brushes.LightGray, 1.0),
                AxisPen = new Pen(Brushes.Yellow, 1.0),
                TextColor = Brushes.LightBlue,
            };

            // A new plot object replaces the old one on every change instead of updating it in
            // place.
            contentCtrl_HallLaCurve.Content = m_hallLaCurveDpl;
            // The clone holds data-space coordinates for Grid_MouseMove, while GetCurvePoints on
            // the plot supplies the drawn pixel positions.
            m_hallLaCurveDataSource = laDataPoints.Clone();
        }

        // textBox_MfpEk3_LostFocus
        public void textBox_MfpEk3_LostFocus(object sender, RoutedEventArgs e)
        {
            // This handler validates the text and, on success, also stores fTmp into fMfpEk3.
            int inValidFlag = 0;
            float fTmp = 0;
            string sTmp = textBox_MfpEk3.Text;
            try
            {
                fTmp = float.Parse(sTmp);
                // Both bounds are inclusive: 0.01 and 100.0 pass, while 0 and 100.1 fail.
                if (fTmp>100.0 || fTmp<0.01) // 满足浮点最大最小值
                {
                    MessageBox.Show("invalid value, please input decimal float between 0.01 and 100.0.");
                    inValidFlag = 1;
                }
            }
            catch
            {
                // The bare catch handles any parse failure the same way as an out-of-range value.
                MessageBox.Show("invalid value, please input decimal float between 0.01 and 100.0.");
                inValidFlag = 1;
            }

            // 无效输入则重新设置默认值
            if (inValidFlag != 0)
            {
                if (m_byIsLoadDefault == 1) // 用户运行配置
                    textBox_MfpEk3.Text = m_sMotorParamCfg.m_sHallLAMfpCfg.fMfpEk3.ToString();
                else
                    textBox_MfpEk3.Text = (string)this.FindResource("Cfg_FocMfpEk3");
            }
            else
                m_sMotorParamCfg.m_sHallLAMfpCfg.fMfpEk3 = fTmp;
        }

        // slider_PwrAmpSel_ValueChanged
        private void slider_PwrAmpSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        // slider_LimitSel_ValueChanged
        public void slider_LimitSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated to a byte and stored, with no display update.
            byte limitSel = (byte)slider_LimitSel.Value;
            m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitSel = limitSel;
        }
        // slider_IsdMd2Time
        private void slider_IsdMd2Time_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This handler also runs when the reset mode handler sets the slider to 0, which then
            // clears the stored time.
            ushort wTmpVal = (ushort)slider_IsdMd2Time.Value;
            m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdMd2Time = (byte)wTmpVal;
        }

        // slider_TsdSel_ValueChanged
        private void slider_TsdSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        
        // slider_OvpThr_ValueChanged
        public void slider_OvpThr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is truncated to a ushort and then narrowed to a byte before being stored.
            // The voltage text is then recomputed from the stored code.
            ushort wTmpVal = (ushort)slider_OvpThr.Value;
            m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpThr = (byte)wTmpVal;
            // 显示OVP值
            ShowOvpThrText();
        }
        
        // 显示OVP值
        private void ShowOvpThrText()
        {
            byte byOvpThrVal = m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpThr;
            float fRV = m_sMotorParamCfg.m_sMotorParamHwCfg.fRV;

            // 计算电压值
            float fAdcRefVoltage = GetAdcRefVoltage(m_sMotorParamCfg.m_sExtendCfg.byVRefSel);
            // The multiply by 1024 is done on integers, but dividing by 32768.0 makes the ratio a
            // double, so no fraction is lost to integer division.
            float fVoltage = 0;

            // Code 0 maps to 0 V. Any other code n maps to (n + 1)/32 of the ADC reference times
            // fRV, so code 1 gives 2/32 and code 31 gives 32/32, the full reference.
            if (byOvpThrVal == 0)
                fVoltage = (float)((byOvpThrVal * 1024 / 32768.0) * fAdcRefVoltage * fRV);
            else
                fVoltage = (float)(((byOvpThrVal + 1) * 1024 / 32768.0) * fAdcRefVoltage * fRV);

            // The voltage is always shown with three decimal places, for example 12.500.
            textBox_OvpThr.Text = fVoltage.ToString("0.000");
        }
        
        public void slider_UvpThr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is truncated and narrowed to a byte like the over-voltage slider, then the
            // under-voltage text is recomputed.
            ushort wTmpVal = (ushort)slider_UvpThr.Value;
            m_sMotorParamCfg.m_sOtherParamS5Cfg.byUvpThr = (byte)wTmpVal;
            // 显示UVP值
            ShowUvpThrText();
        }
        
        // 显示UVP值
        private void ShowUvpThrText()
        {
            byte byUvpThrVal = m_sMotorParamCfg.m_sOtherParamS5Cfg.byUvpThr;
            float fRV = m_sMotorParamCfg.m_sMotorParamHwCfg.fRV;

            // 计算电压值
            float fAdcRefVoltage = GetAdcRefVoltage(m_sMotorParamCfg.m_sExtendCfg.byVRefSel);
            // Unlike the over-voltage code, this scale is linear with no offset: code n gives n/32
            // of the reference times fRV. Code 16 with a 5 V reference and fRV of 10 gives 25.000.
            float fVoltage = (float)((byUvpThrVal * 1024 / 32768.0) * fAdcRefVoltage * fRV);

            textBox_UvpThr.Text = fVoltage.ToString("0.000");
        }
        
        // slider_Cmp0CkSel_ValueChanged
        private void slider_Cmp0CkSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        
        // slider_TheCompSel_ValueChanged
        public void slider_TheCompSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is truncated to a ushort, narrowed to a byte and stored, with no display
            // update.
            ushort wTmpVal = (ushort)slider_TheCompSel.Value;
            m_sMotorParamCfg.m_sOtherParamS5Cfg.byTheCompSel = (byte)wTmpVal;
        }
        
        // slider_LimitITrip_ValueChanged
        private void slider_LimitITrip_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The truncated byte is both stored and passed to UpdateLimitItrip, so the limit
            // display uses the same value as the configuration.
            ushort wTmpVal = (ushort)slider_LimitITrip.Value;
            m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip = (byte)wTmpVal;
            // 更新限流值显示
            UpdateLimitItrip((byte)wTmpVal);
        }
    }
}
