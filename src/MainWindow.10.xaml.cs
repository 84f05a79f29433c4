/*
 * Loads, saves and displays the motor debugger's parameter settings and live status in the main
 * window. LoadDefaultConfig picks a default .pfd file from the conf folder by sensor mode and
 * circuit type, and menuOpen_Click loads a file the user picks; both go through OpenSpecifyConfig
 * and then refresh the screen with HandleParamDisplay and InitStatusReg. Saving goes the other
 * way: ConverUIToParam and UpdateUIDataToUserCfg gather the UI, then SaveSpecifyConfig writes
 * commonConfigSetting. ClearStatusReg zeroes the cached status fields, and GetFaultStringByIndex
 * and GetMotorStatusByIndex turn raw status bytes into names and lamp colours. The
 * m_byIsLoadDefault flag is shared between the loaders and the slave-ID check, and
 * m_isWindowClosing stops textBox_SlvID_LostFocus once Window_Closing has started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.IO;

using System.Runtime.InteropServices;  //使用DLL包
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;	//使用进程
using System.ComponentModel;

namespace IxbeZo
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Refreshes the parameter panels and status fields from the configuration just loaded. It
        /// sets m_byIsLoadDefault to 1 and leaves it there, unlike LoadDefaultConfig, which resets
        /// it to 0. Later handlers read that value: textBox_SlvID_LostFocus restores a rejected
        /// slave ID from m_sMotorParamCfg only while the flag is 1.
        /// </summary>
        private bool UpdateUserConfigToUI()
        {
            m_byIsLoadDefault = 1;

            HandleParamDisplay();
            InitStatusReg();

            return (true);
        }


        /// <summary>
        /// Zeroes every cached status value that InitStatusReg shows except m_wSpdCtrl, which keeps
        /// its value. Call InitStatusReg afterwards to make the text boxes match. The return value
        /// is always 0.
        /// </summary>
        private int ClearStatusReg()
        {
            m_byMotorStatus = 0;
            m_byFaultStatus = 0;
            m_wRunningSpeed = 0;
            m_wTheta = 0;
            m_wOmega = 0;
            m_wUDCVal = 0;
            m_wWOUTVal = 0;
            m_wUQVal = 0;
            m_wUDVal = 0;
            m_wIA_MaxVal = 0;
            m_wIB_MaxVal = 0;
            m_wIC_MaxVal = 0;
            m_wIA_ARefVal = 0;
            m_wIB_ARefVal = 0;
            m_wIC_ARefVal = 0;
            m_wEmfVal = 0;
            m_wPwmReal = 0;
            m_wIQFDBVal = 0;
            m_wTimArrVal = 0;
            m_wTrip = 0;
            m_wPower = 0;
            m_wHallOmega = 0;
            m_wRsv = 0;
            m_wIPDPositionVal = 0;


            return 0;
        }

        //初始化故障灯颜色
        private void InitStautsDisplay()
        {
            // All eight lamps go back to gray. GetFaultStringByIndex calls this before decoding,
            // so a lamp whose fault bit has since cleared does not stay red.
            ellipse_DuZhan.Fill = Brushes.LightGray;
            ellipse_LossPhase.Fill = Brushes.LightGray;
            ellipse_UnderVoltage.Fill = Brushes.LightGray;
            ellipse_OverVoltage.Fill = Brushes.LightGray;
            ellipse_OverTemp.Fill = Brushes.LightGray;
            ellipse_OverCurrent.Fill = Brushes.LightGray;
            ellipse_IrefErr.Fill = Brushes.LightGray;
            ellipse_HallAbn.Fill = Brushes.LightGray;
        }
        /// <summary>
        /// Decodes the fault_sta byte one bit per fault, lowest bit first. Each set bit appends its
        /// name to strBuildTmp with no separator and turns its lamp red. Example: 0x21 sets bits 0
        /// and 5, so "StallOCP" is appended and the stall and over-current lamps go red. strFaultNames is
        /// only a local copy and is not returned.
        /// </summary>
        private bool GetFaultStringByIndex(StringBuilder strBuildTmp, Byte byFaultSta)
        {
            string strFaultNames = strBuildTmp.ToString();
            int i = 0;
            Byte byBitXVal = 0;

            // The lamps are reset before the zero test, so a status of 0 returns with every lamp
            // gray and nothing appended.
            InitStautsDisplay();
            if (byFaultSta == 0)
                return true;

            //fault_sta[7:0]: 	{...，IREF_ERR，OCP，TSD，UVOL，OVOL, LOSSPHASE，STALL}                  

            for (i = 0; i < 8; i++)
            {
                // This isolates bit i. For i = 7 the mask is 0x80, which still fits in a byte
                // after the cast, so the high fault bit is tested like the others.
                byBitXVal = (byte)(byFaultSta & (1 << i));
                if (byBitXVal <= 0)
                    continue;

                // Names are appended in bit order, lowest first. A status of 0x0C therefore gives
                // "OVOLUVOL" (bit 2, then bit 3).
                switch (i)
                {
                    case 0:
                        {
                            strFaultNames = strFaultNames + "Stall";
                            strBuildTmp.Append("Stall");
                            ellipse_DuZhan.Fill = Brushes.Red;
                        }
                        break;
                    case 1:
                        {
                            strFaultNames = strFaultNames + "LossPhase";
                            strBuildTmp.Append("LossPhase");
                            ellipse_LossPhase.Fill = Brushes.Red;
                        }
                        break;
                    case 2:
                        {
                            strFaultNames = strFaultNames + "OVOL";
                            strBuildTmp.Append("OVOL");
                            ellipse_OverVoltage.Fill = Brushes.Red;
                        }
                        break;
                    case 3:
                        {
                            strFaultNames = strFaultNames + "UVOL";
                            strBuildTmp.Append("UVOL");
                            ellipse_UnderVoltage.Fill = Brushes.Red;
                        }
                        break;
                    case 4:
                        {
                            strFaultNames = strFaultNames + "TSD";
                            strBuildTmp.Append("TSD");
                            ellipse_OverTemp.Fill = Brushes.Red;
                        }
                        break;
                    case 5:
                        {
                            strFaultNames = strFaultNames + "OCP";
                            strBuildTmp.Append("OCP");
                            ellipse_OverCurrent.Fill = Brushes.Red;
                        }
                        break;
                    case 6:
                        {
                            strFaultNames = strFaultNames + "IREF_ERR";
                            strBuildTmp.Append("IREF_ERR");
                            ellipse_IrefErr.Fill = Brushes.Red;

                        }
                        break;
                    case 7:
                        {
                            strFaultNames = strFaultNames + "hall_abn";
                            strBuildTmp.Append("hall_abn");
                            ellipse_HallAbn.Fill = Brushes.Red;
                        }
                        break;
                }
            }

            return true;
        }
        /// <summary>
        /// Replaces the builder's contents with the name of a motor state. Only the low four bits
        /// of byIndex are used, and codes 0 to 9 each map to one name. The method always returns
        /// true.
        /// </summary>
        private bool GetMotorStatusByIndex(StringBuilder strBuildTmp, Byte byIndex)
        {
            string strPrevText = strBuildTmp.ToString();
            string str = strBuildTmp.ToString();

            // Only the low nibble counts. For example 0x24 becomes 4, which is "RUN", and 0x37
            // becomes 7, which is "FAULT".
            byIndex = (byte)(byIndex & 0x0F);

            switch (byIndex)
            {
                case 0:
                    str = "IDLE"; break;
                case 1:
                    str = "INITIAL"; break;
                case 2:
                    str = "RSD"; break;
                case 3:
                    str = "START"; break;
                case 4:
                    str = "RUN"; break;
                case 5:
                    str = "BRAKE"; break;
                case 6:
                    str = "ALIGN"; break;
                case 7:
                    str = "FAULT"; break;
                case 8:
                    str = "SLEEP"; break;
                case 9:
                    str = "RPD"; break;
                // Codes 10 to 15 leave str equal to the builder's previous text. The
                // remove-and-append below then puts back the same text, so the builder is
                // unchanged.
                default:
                    break;
            }

            int iLen = strPrevText.Length;

            // Remove is skipped for an empty builder. With Length 0 there is nothing to clear, and
            // Append alone gives the result.
            if (iLen > 0)
                strBuildTmp.Remove(0, iLen);

            strBuildTmp.Append(str);

            return true;
        }
        /// <summary>
        /// Writes the cached status fields into their text boxes. Motor status is shown as "0x"
        /// plus two hex digits, fault status and running speed in decimal, and the rest as "0x"
        /// plus at least four hex digits. The status label is always given the name for MS_IDLE,
        /// whatever m_byMotorStatus holds.
        /// </summary>
        private void InitStatusReg()
        {
            string str;
            // The X2 format pads to two digits, so a status of 5 appears as "0x05".
            textBox_MotorStatus.Text = "0x" + m_byMotorStatus.ToString("X2");
            textBox_FaultStatus.Text = m_byFaultStatus.ToString();

            //图标指示灯
            StringBuilder strTmp = new StringBuilder();
            strTmp.Capacity = 30;
            // The label gets the name for the constant MS_IDLE, not for m_byMotorStatus, so after
            // any refresh it reads the idle state.
            GetMotorStatusByIndex(strTmp, (byte)CDevListItemData.MOTOR_STATE.MS_IDLE);
            this.lblMessage.Content = strTmp.ToString();

            textBox_TargetSpeed.Text = m_wRunningSpeed.ToString();

            // X4 pads to at least four hex digits; for example 0x1A3 is shown as "0x01A3".
            str = string.Format("0x{0:X4}", m_wTheta);
            textBox_THETA.Text = str;

            str = string.Format("0x{0:X4}", m_wOmega);
            textBox_OMEGA.Text = str;

            str = string.Format("0x{0:X4}", m_wUDCVal);
            textBox_UDC.Text = str;

            str = string.Format("0x{0:X4}", m_wWOUTVal);
            textBox_WOUT.Text = str;

            str = string.Format("0x{0:X4}", m_wUQVal);
            textBox_UQ.Text = str;

            str = string.Format("0x{0:X4}", m_wUDVal);
            textBox_UD.Text = str;

            str = string.Format("0x{0:X4}", m_wIA_MaxVal);
            textBox_IA_MAX.Text = str;

            str = string.Format("0x{0:X4}", m_wIB_MaxVal);
            textBox_IB_MAX.Text = str;

            str = string.Format("0x{0:X4}", m_wIC_MaxVal);
            textBox_IC_MAX.Text = str;

            str = string.Format("0x{0:X4}", m_wIA_ARefVal);
            textBox_IA_AREF.Text = str;

            str = string.Format("0x{0:X4}", m_wIB_ARefVal);
            textBox_IB_AREF.Text = str;

            str = string.Format("0x{0:X4}", m_wIC_ARefVal);
            textBox_IC_AREF.Text = str;

            str = string.Format("0x{0:X4}", m_wEmfVal);
            textBox_EMF.Text = str;

            str = string.Format("0x{0:X4}", m_wPwmReal);
            textBox_PWM_REAL.Text = str;

            str = string.Format("0x{0:X4}", m_wIQFDBVal);
            textBox_IQFDB.Text = str;
            str = string.Format("0x{0:X4}", m_wTimArrVal);
            textBox_tim_arr.Text = str;
            str = string.Format("0x{0:X4}", m_wTrip);
            textBox_ITRIP.Text = str;
            str = string.Format("0x{0:X4}", m_wPower);
            textBox_POWER.Text = str;
            str = string.Format("0x{0:X4}", m_wHallOmega);
            textBox_HallOmega.Text = str;
            str = string.Format("0x{0:X4}", m_wRsv);
            textBox_RSV.Text = str;
            str = string.Format("0x{0:X4}", m_wIPDPositionVal);
            textBox_IPDPOSITION.Text = str;

            // m_wSpdCtrl is not touched by ClearStatusReg, so this box can still show a value
            // after a clear.
            str = string.Format("0x{0:X4}", m_wSpdCtrl);
            textBox_StatusReg_SpdCtrl.Text = str;
        }
        /// <summary>
        /// Loads the default parameter file for the current sensor mode and circuit type. If no
        /// file matches, or no file exists, it falls back to Init2DefaultConfig. m_byIsLoadDefault
        /// starts at 1 and is cleared only by a successful file load or by the fallback. A failed
        /// OpenSpecifyConfig returns false at once, so the display is not refreshed. On success it
        /// refreshes the display and calls ConverUIToParam with m_blIsSave2HallUC set to false.
        /// </summary>
        private bool LoadDefaultConfig() //载入默认配置信息
        {
            int iRet = 0;
            m_byIsLoadDefault = 1;

            if (m_i16SensorMode == (short)E_SensorMode.SENSORMODE_HALLPW)
            {
                string strFilePathDefault = AppDomain.CurrentDomain.BaseDirectory;
                // A circuit type with no case here leaves the path as the bare base directory.
                // File.Exists returns false for a directory, so control drops to the
                // Init2DefaultConfig fallback.
                switch ((int)m_byCircuitType)
                {
                    case (int)E_FT8215_CircutType.CIRCT_HIC_3R_FT8132_S:
                        {
                            strFilePathDefault += "conf\\FT8132_S_No1_3HI_1R.pfd";
                        }
                        break;
                    case (int)E_FT8215_CircutType.CIRCT_HS_3R_FT8132_S:
                        {
                            strFilePathDefault += "conf\\FT8132_S_No2_3HS_1R.pfd";
                        }
                        break;
                    case (int)E_FT8215_CircutType.CIRCT_HS_1R_FT8132_S:
                        {
                            strFilePathDefault += "conf\\FT8132_S_No3_1HS_1R.pfd";
                        }
                        break;
                    case (int)E_FT8215_CircutType.CIRCT_HS_2R_FT8132_S:
                        {
                            strFilePathDefault += "conf\\FT8132_S_No4_2HS_NTC.pfd";
                        }
                        break;
					case (int)E_FT8215_CircutType.CIRCT_HIC_2R_FT8132_S:
                        {
                            strFilePathDefault += "conf\\FT8132_S_No5_3HI_2R.pfd";
                        }
                        break;
				    case (int)E_FT8215_CircutType.CIRCT_HIC_2R_DCW_FT8132_S:
		                {
                            // When App's eArgsLen is above 1, the "_asic" variant of this
                            // circuit's default file is chosen instead of the plain one.
                            if((Application.Current as App).eArgsLen > 1)
                                strFilePathDefault += "conf\\FT8132_S_No6_2HS_2R_asic.pfd"; 
                            else 
                                strFilePathDefault += "conf\\FT8132_S_No6_2HS_2R.pfd"; 
                        }
                        break;
				    case (int)E_FT8215_CircutType.CIRCT_HIC_3R_3RES_FT8132_S:
		                {
                            strFilePathDefault +=  "conf\\FT8132_S_No7_3HI_3R.pfd"; 
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }

                // A missing default file is not an error. The flag stays 1 and the built-in
                // defaults are used below.
                if (File.Exists(strFilePathDefault))
                {
                    iRet = OpenSpecifyConfig(strFilePathDefault);
                    // Any nonzero result stops the load and returns false. Only code 3 shows the
                    // "open the right configuration file" warning; other codes fail silently here.
                    if (0 != iRet)
                    {
                        if (iRet == 3)
                        {
                            MessageBox.Show("Please open the configuration file of ET8132 Debugger!", "Tips", MessageBoxButton.OK, MessageBoxImage.Warning,MessageBoxResult.OK,MessageBoxOptions.ServiceNotification);
                        }

                        return false;
                    }
                    m_byIsLoadDefault = 0;
                }
            }
            else if (m_i16SensorMode == (short)E_SensorMode.SENSORMODE_SPWMPHASE)
            {
                string strFilePathDefault = AppDomain.CurrentDomain.BaseDirectory;
                switch ((int)m_byCircuitType)
                {
                    case (int)E_FT8215_CircutType.CIRCT_DIS_FT8132_SL:
                        {
                            strFilePathDefault += "conf\\FT8132_SL_No1_1R.pfd";
                        }
                        break;
                    case (int)E_FT8215_CircutType.CIRCT_NDIS_FT8132_SL:
                        {
                            strFilePathDefault += "conf\\FT8132_SL_No2_1R.pfd";
                        }
                        break;
                    case (int)E_FT8215_CircutType.CIRCT_DCW_FT8132_SL:
                        {
                            // The same eArgsLen test as the DCW sensor circuit above picks the
                            // "_asic" file for this sensorless circuit.
                            if ((Application.Current as App).eArgsLen > 1)
                                strFilePathDefault +=  "conf\\FT8132_SL_No3_2R_asic.pfd"; 
                            else 
                                strFilePathDefault += "conf\\FT8132_SL_No3_2R.pfd"; 
                        }
                        break;
					case (int)E_FT8215_CircutType.CIRCT_HIC_2R_FT8132_SL:
                        {
                            strFilePathDefault +=  "conf\\FT8132_SL_No4_3R.pfd"; 
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }

                if (File.Exists(strFilePathDefault))
                {
                    iRet = OpenSpecifyConfig(strFilePathDefault);
                    if (0 != iRet)
                    {
                        if (iRet == 3)
                        {
                            MessageBox.Show("Please open the configuration file of ET8132 Debugger!", "Tips", MessageBoxButton.OK, MessageBoxImage.Warning,MessageBoxResult.OK,MessageBoxOptions.ServiceNotification);
                        }

                        return false;
                    }

                    m_byIsLoadDefault = 0;
                }
            }
            else if (m_i16SensorMode == (short)E_SensorMode.SENSORMODE_2HALLIC_COOLFAN)
            {
                string strFilePathDefault = AppDomain.CurrentDomain.BaseDirectory;
                // The cooling-fan mode has two default files, one for each of its two circuit
                // types.
                switch ((int)m_byCircuitType)
                {
                    case (int)E_FT8215_CircutType.CIRCT_HIC_1R_FT2251_COOLFAN:
                        {
                            strFilePathDefault += "conf\\FT8132_2HIC_CoolFan_1R.pfd";
                        }
                        break;
                    case (int)E_FT8215_CircutType.CIRCT_HIC_2R_FT2251_COOLFAN:
                        {
                            strFilePathDefault += "conf\\FT8132_2HIC_CoolFan_2R.pfd";
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }

                if (File.Exists(strFilePathDefault))
                {
                    iRet = OpenSpecifyConfig(strFilePathDefault);
                    if (0 != iRet)
                    {
                        if (iRet == 3)
                        {
                            MessageBox.Show("Please open the configuration file of ET8132 Debugger!", "Tips", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
                        }

                        return false;
                    }

                    m_byIsLoadDefault = 0;
                }
              
            }
            else if (m_i16SensorMode == (short)E_SensorMode.SENSORMODE_SENSORLESS_ROVERCLEANER)
            {
                string strFilePathDefault = AppDomain.CurrentDomain.BaseDirectory;
                // This mode has a single default file, whatever the circuit type.
                strFilePathDefault += "conf\\FT8132_RoboticVacuum.pfd";
                if (File.Exists(strFilePathDefault))
                {
                    iRet = OpenSpecifyConfig(strFilePathDefault);
                    if (0 != iRet)
                    {
                        if (iRet == 3)
                        {
                            MessageBox.Show("Please open the configuration file of ET8132 Debugger!", "Tips", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
                        }

                        return false;
                    }

                    m_byIsLoadDefault = 0;
                }
            }

            // The flag is still 1 only when no file was opened: the mode or circuit type is
            // unknown, or the file is absent. The built-in defaults then fill the parameters.
            if (m_byIsLoadDefault != 0)
            {
                Init2DefaultConfig();
                m_byIsLoadDefault = 0;
            }

            HandleParamDisplay();
            InitStatusReg();

            // The flag is set to false before ConverUIToParam here, while the save and close paths
            // set it to true before the same call.
            m_blIsSave2HallUC = false;
            ConverUIToParam();
            return true;
        }
        /// <summary>
        /// Saves commonConfigSetting to the given file. It returns 1 when there are no settings to
        /// save, otherwise SaveConfig's result, where 0 means success. Window_Closing records the
        /// path as the current configuration only on a 0 result.
        /// </summary>
        public int SaveSpecifyConfig(string filename)//保存选定的配置文件
        {
            int iRet = 0;
            if (commonConfigSetting == null)
                return 1;

            // The version string is taken from the window title, starting one character before its
            // first '.'. For example "Debugger V1.2.3" gives "1.2.3". The title must contain a '.'
            // with at least one character before it, or Substring throws.
            commonConfigSetting.m_sAppVersion = Title.Substring(Title.IndexOf(".")-1);

            iRet = commonConfigSetting.SaveConfig(filename); //保存配置文件			
            if (0 != iRet)
            {
                return iRet;
            }

            return iRet;
        }
        public void SetSensorModeCircuitType(Int16 sensorMode, Byte CircuitType)
        {
            m_i16SensorMode = sensorMode;
            m_byCircuitType = CircuitType;
        }
        /// <summary>
        /// Same as the two-argument overload, but also stores whether the window is running in
        /// command mode.
        /// </summary>
        public void SetSensorModeCircuitType(Int16 sensorMode, Byte CircuitType,bool isInCommand)
        {
            m_i16SensorMode = sensorMode;
            m_byCircuitType = CircuitType;
            m_isInCommand = isInCommand;
        }
      
        public void SetReloadFlag(bool reload)
        {
            m_bReload = reload;
        }
        /// <summary>
        /// On close, it saves the current settings to UserConfigFile\FTClosedConfig.pfd and, if
        /// that succeeds, remembers the path in the application settings. It then stops both timers
        /// and waits for timeThread to finish. This part runs only if the window was initialized,
        /// and any exception in it is swallowed. Whatever happens, the handler then shuts down the
        /// application and ends the process, so a close is never cancelled here.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (m_isInitialized)
                {
                    int iRet = 0;
                    string curDir = AppDomain.CurrentDomain.BaseDirectory;

                    string str = Properties.Settings.Default.CurrentConfig;

                    // The order matters. The UI is first converted into parameters with the save
                    // flag set, then copied into the user config, and only then is the log flag
                    // set from the checkbox and the file written.
                    m_blIsSave2HallUC = true;
                    ConverUIToParam();
                    UpdateUIDataToUserCfg();
                    commonConfigSetting.m_byLogEn = 0;
                    if (true == (bool)checkBox_SimulateComm.IsChecked)
                    {
                        commonConfigSetting.m_byLogEn = 1;
                    }

                    string strFilePath = "";

                    strFilePath = curDir + "\\UserConfigFile\\FTClosedConfig.pfd";

                    iRet = SaveSpecifyConfig(strFilePath);
                    if (0 == iRet)
                    {
                        // CurrentConfig is updated only when the save returned 0, so a failed save
                        // keeps the previous path.
                        Properties.Settings.Default.CurrentConfig = strFilePath;
                        Properties.Settings.Default.Save();
                    }

                    OnTimer.Stop();
                    OffTimer.Stop();

                    // The test is marked finished and the timing loop told to end; it checks
                    // every 50 ms, so the join is short.
                    m_bFinishedTest = true;
                    m_isWindowClosing = true;
                    if (timeThread.IsAlive)
                        timeThread.Join();
                }
            }
            catch
            { }
            // The flag is set again outside the try block. It then holds even when the window was
            // never initialized or an exception skipped the earlier assignment.
            m_isWindowClosing = true;
            Application.Current.Shutdown(); //退出exe,若是其它线程,也会退出
            // Environment.Exit ends the whole process right after Shutdown, including any threads
            // still running.
            Environment.Exit(0x00FF0064);//退出exe，已经线程，过滤dll的影响

        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The handler opens the password dialog (AuthorizeWindow) only while LeftCtrl, F and T are all held down
            // together.
            if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) && Keyboard.IsKeyDown(System.Windows.Input.Key.F) && Keyboard.IsKeyDown(System.Windows.Input.Key.T))
            {
				// ShowDialog blocks until the password dialog is dismissed; Close then releases
				// it.
				AuthorizeWindow lw = new AuthorizeWindow();
				lw.ShowDialog();
				lw.Close();
            }
        }

        /// <summary>
        /// Lets the user pick a .pfd file from UserConfigFile and load it. On success it refreshes
        /// the UI and the log checkbox, then refreshes the panel for the current mode. On failure
        /// it tells apart code 3 (not a configuration file for this tool) from any other nonzero
        /// code, which is reported as a mode or circuit mismatch.
        /// </summary>
        private void menuOpen_Click(object sender, RoutedEventArgs e)
        {
            int iRet = 0;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + @"\UserConfigFile";
            openFileDialog1.Filter = "pfd files(*.Pfd,*.pfd)|*.Pfd;*pfd|All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            bool? blRet = true;

            // ShowDialog returns a nullable bool, so it is compared with a true-valued bool?
            // rather than tested directly. Cancel returns false and nothing is loaded.
            if (openFileDialog1.ShowDialog() == blRet)
            {
                iRet = 0;

                iRet = OpenSpecifyConfig(openFileDialog1.FileName); //加载选中的配置文件

                if (0 != iRet)
                {
                    if (iRet == 3)
                    {
                        MessageBox.Show("Please open the configuration file of ET8132 Debugger!", "Tips", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK,MessageBoxOptions.ServiceNotification);
                    }
                    else
                    {
                        string currDebugMode, currCircutType, openDebugMode, openCircutType;
                        currDebugMode = GetSensorModeText(m_i16SensorMode);
                        currCircutType = GetCircuitTypeText(m_i16SensorMode, m_byCircuitType);

                        // For a mismatch, the mode and circuit type shown as "in config file" are
                        // read from commonConfigSetting, which holds what OpenSpecifyConfig read
                        // from the file.
                        openDebugMode = GetSensorModeText(commonConfigSetting.m_i16SensorMode);
                        openCircutType = GetCircuitTypeText(commonConfigSetting.m_i16SensorMode, commonConfigSetting.m_byCircuitType);

                        string message = "The sensor mode or circuit type is not match!";
                        message += "\r\n\r\n";
                        message += string.Format("Current mode is \"{0:s}\", circuit type is \"{1:s}\".", currDebugMode, currCircutType);
                        message += "\r\n\r\n";
                        message += string.Format("But, in config file, the mode is \"{0:s}\", circuit type is \"{1:s}\".", openDebugMode, openCircutType);


                        MessageBox.Show(message, "NOT MATCH", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                }
                else
                {
                    UpdateUserConfigToUI();
                    checkBox_SimulateComm.IsChecked = false;
                    // The log checkbox is first cleared, then set only when the loaded file's
                    // m_byLogEn is exactly 1.
                    if (commonConfigSetting.m_byLogEn == 1)
                    {
                        checkBox_SimulateComm.IsChecked = true;
                    }

                    // After the shared refresh, the panel for the active sensor mode reloads its
                    // own controls from the new settings. The DCW hall panel does this only if it
                    // has been created.
                    CircuitTypeParamDisplay(m_i16SensorMode, m_byCircuitType);
                    if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_2HALLIC_COOLFAN)
                    {
                        m_uc2HallICCoolFan_s1.MainWinTouc2hallIcCoolFans1();
                        m_uc2HallICCoolFan_s2.MainWinTouc2hallIcCoolFans2();
                    }
                    else if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_SENSORLESS_ROVERCLEANER)
                    {
                        m_SensorlessUC.MainWindowToSaoDiBao();
                    }
                    else if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_HALLPW)
                    {
                        if (m_byCircuitType == (byte)E_FT8215_CircutType.CIRCT_HIC_2R_DCW_FT8132_S && m_2Hall_sensor_2Res_FOC_ASUC != null)
                            m_2Hall_sensor_2Res_FOC_ASUC.InitHallMosel();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the UI and reloads the default configuration. If LoadDefaultConfig fails, the UI
        /// stays cleared and no mode panel is refreshed.
        /// </summary>
        private void MenuLoadDefaultCfg_Click(object sender, RoutedEventArgs e) // 载入默认设置
        {
            bool blRet = true;


            ClearUIContent();

            blRet = LoadDefaultConfig();

            if (false == blRet)
                return;

            if (m_i16SensorMode ==(Int16) E_SensorMode.SENSORMODE_2HALLIC_COOLFAN)
            {
                m_uc2HallICCoolFan_s1.MainWinTouc2hallIcCoolFans1();
                m_uc2HallICCoolFan_s2.MainWinTouc2hallIcCoolFans2();
            }
            else if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_SENSORLESS_ROVERCLEANER)
            {
                m_SensorlessUC.MainWindowToSaoDiBao();
            }
            else if (m_i16SensorMode == (Int16)E_SensorMode.SENSORMODE_HALLPW)
            {
                if (m_byCircuitType == (byte)E_FT8215_CircutType.CIRCT_HIC_2R_DCW_FT8132_S && m_2Hall_sensor_2Res_FOC_ASUC != null)
                {
                    m_2Hall_sensor_2Res_FOC_ASUC.InitHallMosel();

                    // For the DCW circuit, hall modes 0, 1 and 3 are removed from the combo box
                    // before the saved hall mode is selected. The index is set only after the list
                    // has been cut down.
                    comboBox_HallMode.Items.Remove((string)FindResource("Cfg_HallMode0"));   //改变为3霍尔模式
                    comboBox_HallMode.Items.Remove((string)FindResource("Cfg_HallMode1"));   //改变为3霍尔模式
                    comboBox_HallMode.Items.Remove((string)FindResource("Cfg_HallMode3"));   //改变为3霍尔模式

                    SetHallModeSelectedIndex(m_sMotorParamCfg.m_sHallParamCfg.byHallMd);
                }
            }
        }

        //单步调试
        private void MenuDebug_Click(object sender, RoutedEventArgs e)
        {
            int iRet = 0;
            // A disabled Debug button is taken to mean no device is connected, so the menu warns
            // instead of running the debug step.
            if (btnDebug.IsEnabled == false)
            {
                MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }
            else
            {
                // Setting the operation type first matches btnDebug_Click, so the menu and the
                // button take the same path.
                m_eBtnOptType = E_BtnOptType.eBtn_OPT_DEBUG;
                iRet = ExecuteDebugOperation();
            }
        }

        private void MenuStop_Click(object sender, RoutedEventArgs e)
        {
            // A disabled Stop button is taken to mean no device is connected, so the menu warns
            // instead of stopping.
            if (btnStop.IsEnabled == false)
            {
                MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }
            else
            {
                m_eBtnOptType = E_BtnOptType.eBtn_OPT_STOP;
                ExecuteStopOperation();
            }
        }

        private void menuAbout_Click(object sender, RoutedEventArgs e)
        {
            // Each About click first writes a "usb communication fail." record through TestCode,
            // then shows the window title.
            TestCode();
            string strTmp = Title;
            MessageBox.Show(strTmp + "\r\nwww.motordrive.example/global/");
        }

        private void StartExcelProcess()
        {
            // The fixed path is handed to Process.Start.
            string filePath = @"E:\Software\Prod_FT8131Debugger\Src\ExeProject\Prod_FT8131Debugger\bin\Debug\temp\test01.csv";
            Process.Start(filePath);

        }

        //测试代码开始 20161213
        private void TestCode()
        {
            // Sends a fixed message to RecordOnOffError2CSV, so one record is written on each
            // call.
            RecordOnOffError2CSV("usb communication fail.");
        }
        //测试代码结束 20161213

        private void TestStringEmpty(string str)
        {
            if (str == null)
                str = "string is null";
            else if (str == "")
                str = "string is empty";

            string str1 = str;

            return;
        }

        /// <summary>
        /// Saves the current UI to a file the user picks. ConverUIToParam and the log flag update
        /// run before the dialog opens, so commonConfigSetting is updated even if the user cancels.
        /// UpdateUIDataToUserCfg and the write itself happen only after OK.
        /// </summary>
        private void MenuSave_Click(object sender, RoutedEventArgs e) //主menu保存程序
        {
            int iRet = 0;

            int iTmp = 0;

            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.Filter = "pfd files(*.pfd)|*.pfd";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;


            m_blIsSave2HallUC = true;

            ConverUIToParam();

            commonConfigSetting.m_byLogEn = 0;
            if (true == (bool)checkBox_SimulateComm.IsChecked)
            {
                commonConfigSetting.m_byLogEn = 1;
            }

            bool? blRet = true;
            if (saveFileDialog1.ShowDialog() == blRet)
            {
                UpdateUIDataToUserCfg();

                iRet = SaveSpecifyConfig(saveFileDialog1.FileName.ToString());
            }
        }

        private void textBox_SlvID_LostFocus(object sender, RoutedEventArgs e)
        {
            // Once the window is closing, focus leaving this box must not trigger validation or
            // message boxes.
            if (false != m_isWindowClosing)
                return;
            int iRet = 0;
            string str = textBox_SlvID.Text;

            try
            {
                // The text is parsed as hex, with an optional 0x prefix. Text that is not hex, or
                // a value above 0xFF, throws and lands in the catch below.
                byte byValueHexSlvID = Convert.ToByte(str, 16);

                // Accepted values are 0x00 to 0x7F. For example "7f" (127) passes, while "0x80"
                // (128) is rejected.
                if (byValueHexSlvID > 0x7F)
                {
                    System.Windows.MessageBox.Show("invalid value, please input hex format integer between 0x00 and 0x07.");
                    iRet = 1;
                }
                else
                {
                    // A valid ID resets the companion window's function selector to its first
                    // entry.
                    adWindow.comboBox_newFunc.SelectedIndex = 0;
                }
            }
            catch (System.Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input hex format integer between 0x00 and 0x07.");
                iRet = 1;
            }

            if (iRet != 0)
            {
                // A rejected ID is replaced with the slave ID from m_sMotorParamCfg when
                // m_byIsLoadDefault is 1, and otherwise with the Cfg_UserCfgSlvID resource text.
                if (m_byIsLoadDefault == 1)
                {
                    string sValue = string.Format("0x{0:X2}", m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId);
                    textBox_SlvID.Text = sValue;
                }
                else
                    textBox_SlvID.Text = (string)FindResource("Cfg_UserCfgSlvID");
            }
        }

        private void textBox_UID1_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void btnDebug_Click(object sender, RoutedEventArgs e)
        {
            int iRet = 0;
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_DEBUG; //按键操作类型设置为调试			

            iRet = ExecuteDebugOperation();
        }
        /// <summary>
        /// Runs the debug step. Only a 0 result from ExecuteDebugOpt marks the window as in debug
        /// state and, if the log checkbox is checked, writes the register log. A failure leaves
        /// m_byDebugFlag as it was. The result is returned as-is.
        /// </summary>
        private int ExecuteDebugOperation()
        {
            int iRet = 0;
            iRet = ExecuteDebugOpt();

            if (0 == iRet)	//Attension!
            {
                m_byDebugFlag = 1;		//调试执行状态标志, 表示debug状态
                if (true == (bool)checkBox_SimulateComm.IsChecked)
                {
                    //调试操作,将所有调试的数据写入到文件中进行存储 20170223
                    LogWriteDataToTxt();
                }
            }

            return iRet;
        }
        /// <summary>
        /// Copies the first byRegisterNum address/value pairs of sPreReg into a fresh S_PreReg with
        /// new arrays, so the logged copy shares no array storage with sPreReg. It writes the copy
        /// to log\logWriteReg.txt. byRegisterNum must not exceed MAX_REG_NUM, or the copy runs past
        /// the new arrays. It returns true; WriteArrayToTxt's result is not checked.
        /// </summary>
        private bool LogWriteDataToTxt()//写入调试数据
        {
            bool blRet = true;

            DllDebuggerAPI.S_PreReg sPreRegTmp;
            sPreRegTmp = new DllDebuggerAPI.S_PreReg();

            sPreRegTmp.adwRegAdd = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
            sPreRegTmp.adwRegVal = new UInt32[DllDebuggerAPI.MAX_REG_NUM];

            int m = 0;
            sPreRegTmp.byRegisterNum = sPreReg.byRegisterNum;

            for (m = 0; m < sPreReg.byRegisterNum; m++)
            {
                sPreRegTmp.adwRegAdd[m] = sPreReg.adwRegAdd[m];
                sPreRegTmp.adwRegVal[m] = sPreReg.adwRegVal[m];
            }

            string fileName = AppDomain.CurrentDomain.BaseDirectory + @"\log" + @"\logWriteReg.txt";
            WriteArrayToTxt(sPreRegTmp, fileName);

            return blRet;
        }
        /// <summary>
        /// Same snapshot of sPreReg as LogWriteDataToTxt, written to log\logReadReg.txt instead. It
        /// is public so code outside this class can log after a read.
        /// </summary>
        public bool LogReadDataToTxt()//写入调试数据
        {
            bool blRet = true;

            DllDebuggerAPI.S_PreReg sPreRegTmp = new DllDebuggerAPI.S_PreReg();

            sPreRegTmp.adwRegAdd = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
            sPreRegTmp.adwRegVal = new UInt32[DllDebuggerAPI.MAX_REG_NUM];

            int m = 0;
            sPreRegTmp.byRegisterNum = sPreReg.byRegisterNum;

            for (m = 0; m < sPreRegTmp.byRegisterNum; m++)
            {
                sPreRegTmp.adwRegAdd[m] = 0;
                sPreRegTmp.adwRegVal[m] = 0;
                sPreRegTmp.adwRegAdd[m] = sPreReg.adwRegAdd[m];
                sPreRegTmp.adwRegVal[m] = sPreReg.adwRegVal[m];
            }

            string fileName = AppDomain.CurrentDomain.BaseDirectory + @"\log" + @"\logReadReg.txt";
            WriteArrayToTxt(sPreRegTmp, fileName);

            return blRet;
        }
        /// <summary>
        /// Snapshots sPreRReg in the same way and writes it to log\logWriteEfuse.txt.
        /// </summary>
        private bool LogWriteEfuseToTxt()//写入efuse数据
        {
            bool blRet = true;

            DllDebuggerAPI.S_PreReg sPreRegTmp = new DllDebuggerAPI.S_PreReg();

            sPreRegTmp.adwRegAdd = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
            sPreRegTmp.adwRegVal = new UInt32[DllDebuggerAPI.MAX_REG_NUM];

            int m = 0;
            sPreRegTmp.byRegisterNum = sPreRReg.byRegisterNum;

            for (m = 0; m < sPreRReg.byRegisterNum; m++)
            {
                sPreRegTmp.adwRegAdd[m] = sPreRReg.adwRegAdd[m];
                sPreRegTmp.adwRegVal[m] = sPreRReg.adwRegVal[m];
            }

            string fileName = AppDomain.CurrentDomain.BaseDirectory + @"\log" + @"\logWriteEfuse.txt";
            WriteArrayToTxt(sPreRegTmp, fileName);

            return blRet;
        }
        /// <summary>
        /// Addresses come from sPreRReg, but each value comes from m_byREfuseArr at the same index
        /// rather than from sPreRReg.adwRegVal. The result goes to log\logReadEfuse.txt.
        /// </summary>
        private bool LogReadEfueToTxt()//写入efuse数据
        {
            bool blRet = true;

            DllDebuggerAPI.S_PreReg sPreRegTmp = new DllDebuggerAPI.S_PreReg();

            sPreRegTmp.adwRegAdd = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
            sPreRegTmp.adwRegVal = new UInt32[DllDebuggerAPI.MAX_REG_NUM];

            int m = 0;
            sPreRegTmp.byRegisterNum = sPreRReg.byRegisterNum;

            for (m = 0; m < sPreRReg.byRegisterNum; m++)
            {
                sPreRegTmp.adwRegAdd[m] = sPreRReg.adwRegAdd[m];
                sPreRegTmp.adwRegVal[m] = m_byREfuseArr[m];
            }

            string fileName = AppDomain.CurrentDomain.BaseDirectory + @"\log" + @"\logReadEfuse.txt";
            WriteArrayToTxt(sPreRegTmp, fileName);

            return blRet;
        }

        /// <summary>
        /// Joins the strings with '|' and overwrites the file at path with the result; TxtToArray
        /// reverses this. For example, ["a","b"] is written as "a|b". A null argument or any
        /// exception returns false.
        /// </summary>
        private bool ArrayToTxt(string[] array, string path)                   //将string转换成 txt
        {
            if (path == null || array == null)
            {
                return false;
            }

            try
            {
                string str = "";
                foreach (string arr in array)
                {
                    str += arr;
                    str += "|";
                }
                // This drops the trailing '|'. An empty array leaves str empty, so Substring(0,
                // -1) throws, and the catch returns false without writing a file.
                str = str.Substring(0, str.Length - 1);
                // FileMode.Create truncates an existing file, so the previous contents are
                // replaced, not appended to.
                FileStream FileStreamTmp = new FileStream(path, FileMode.Create);
                StreamWriter StreamWriterTmp = new StreamWriter(FileStreamTmp);
                StreamWriterTmp.Write(str);
                StreamWriterTmp.Flush();
                StreamWriterTmp.Close();
                FileStreamTmp.Close();
                return true;

            }
            catch (System.Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads the whole file and splits it on '|', the reverse of ArrayToTxt: "a|b" gives
        /// ["a","b"]. An empty file gives a single empty string. An element that contained '|'
        /// comes back as more than one piece. A null path or a read error returns null.
        /// </summary>
        private string[] TxtToArray(string path)
        {
            if (path == null)
            {
                return null;
            }
            try
            {
                string strFileData = "";
                StreamReader SR = new StreamReader(path);
                strFileData = SR.ReadToEnd();
                SR.Close();
                string[] strArr = strFileData.Split('|');
                return strArr;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
