/*
 * Runs the window's device-side work over the debugger DLL: finishing a background run and
 * rebuilding the status bar, reading and writing the chip's I2C slave address and chip ID, probing
 * communication status, and stopping the motor. Most device calls follow one pattern: choose an
 * operation type with DLL_GPLB32SetOptType, fill an S_PreReg with register addresses and values,
 * then send a pass-through command whose result 0 means success and whose replies come back in the
 * same S_PreReg. The probing methods write window fields such as m_byCommunicationStatus,
 * m_bySlaveId, m_byREfuseArr and m_sMotorParamCfg, and the display methods read them.
 * SurspendReadThread and RestoreReadThread bracket device access by clearing and resetting
 * DllDebuggerAPI._sTotalStepCnt. Helpers at the end turn physical values into fixed-point numbers
 * and register indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.ComponentModel;


namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Kind of operation kept in m_eBtnOptType. StopMotorFlow skips its confirmation prompt
        /// only for eBtn_OPT_ON_OFF_TEST, and btn_ReadID_Click sets eBtn_OPT_STOP before
        /// ExecuteStopOperation. Values count up from 1, so eBtn_OPT_DURA_TEST is 5.
        /// </summary>
        private enum E_BtnOptType
        {
            eBtn_OPT_DEBUG = 1,            //debug模式

            eBtn_OPT_ON_OFF_TEST,                       //上下电
            eBtn_OPT_START,                       //启动
            eBtn_OPT_STOP,                       //停止
            eBtn_OPT_DURA_TEST,                       //耐久
        }

        /// <summary>
        /// Values of m_i16SensorMode (0 = Full, 自动识别).
        /// </summary>
        private enum E_SensorMode
        {
            SENSORMODE_HALLPW = 1,                      //Sensor
            SENSORMODE_SPWMPHASE = 2,                   //Sensorless
            SENSORMODE_2HALLIC_COOLFAN = 3,             //2 HALL IC Cool Fan
            SENSORMODE_SENSORLESS_ROVERCLEANER = 4,     //Robotic Vacuum
        }

        /// <summary>
        /// Values of m_byCircuitType: the index in the circuit-type list of each sensor mode, so the
        /// values repeat from one mode to the next.
        /// </summary>
        private enum E_FT8215_CircutType
        {
            CIRCT_HIC_3R_FT8132_S = 0,
            CIRCT_HS_3R_FT8132_S = 1,
            CIRCT_HS_1R_FT8132_S = 2,
            CIRCT_HS_2R_FT8132_S = 3,
            CIRCT_HIC_2R_FT8132_S = 4,
            CIRCT_HIC_2R_DCW_FT8132_S = 5,
            CIRCT_HIC_3R_3RES_FT8132_S = 6,

            /// <summary>
            /// The sensorless list starts again at 0, so these names share values with the sensor
            /// names above. A circuit-type value means something only together with the sensor mode
            /// it was picked under.
            /// </summary>
            CIRCT_DIS_FT8132_SL = 0,
            CIRCT_NDIS_FT8132_SL = 1,
            CIRCT_DCW_FT8132_SL = 2,
            CIRCT_HIC_2R_FT8132_SL = 3,

            /// <summary>
            /// The cool-fan list also starts at 0, so CIRCT_HIC_1R_FT2251_COOLFAN equals both
            /// CIRCT_HIC_3R_FT8132_S and CIRCT_DIS_FT8132_SL.
            /// </summary>
            CIRCT_HIC_1R_FT2251_COOLFAN = 0,
            CIRCT_HIC_2R_FT2251_COOLFAN = 1,
        }

        private enum FocSensorMode
        {
            FocSensorMode_Hall = 1,
            FocSensorMode_BackEmf = 2,
        }

        private enum FocSmpMode
        {
            FocSmpMode_7Seg = 0,
            FocSmpMode_6Seg = 1,
            FocSmpMode_SixSeg = 2,
        }

        /// <summary>
        /// Values of m_sStartCfg.byControlMode.
        /// </summary>
        private enum ControlMode
        {
            ControlMode_OutDuty = 0,
            ControlMode_Curr = 1,
            ControlMode_Speed = 2,
            ControlMode_Power = 3,
        }

        /// <summary>
        /// Values of m_sOhterCfg.bySpdCtrlMd; 2 is the I2C mode.
        /// </summary>
        private enum SpdCtrlMode
        {
            /// <summary>
            /// StopMotorFlow compares bySpdCtrlMd with its own constant 2, and btn_ReadID_Click
            /// writes the literal 2. These numbers must stay in step with the members here.
            /// </summary>
            BindPinControlMode = 0,
            PwmSpdCtrlMode = 1,
            ClkSpdCtrlMode = 3,
        }
        #region 初始化

        #endregion
        #region btn worker

        #endregion

        #region //底层通信接口的处理

        #region 关闭worker线程

        #endregion
        #region //function

        #region //打印信息相关的

        #endregion

        #region worker complete widget
        /// <summary>
        /// BackgroundWorker completion handler with three outcomes: error, cancelled, or finished
        /// with an int result. It reads dtBeginTime, so that field must be set before the worker
        /// starts. The error outcome leaves the status bar and the counters as they are.
        /// </summary>
        public void CompleteWork(object sender, RunWorkerCompletedEventArgs e)
        {
            dtEndTime = DateTime.Now;
            TimeSpan tsElapsed = dtEndTime.Subtract(dtBeginTime);
            // Example: 65.1234567 s prints as "00:01:05.1234567", and the cut below keeps
            // "00:01:05.12".
            string strElapsed = tsElapsed.ToString();
            // TimeSpan.ToString gives "hh:mm:ss" plus ".fffffff" only when fractional seconds are
            // non-zero, so the length is capped at the string's length for an exact
            // whole-second elapsed time (8 chars). It also drops the day part's alignment when the
            // run exceeds a day, since "d.hh:mm:ss..." shifts the fields.
            string strTime = strElapsed.Substring(0, Math.Min(11, strElapsed.Length));

            // On error only the label, the flag colour and a message box change. Counters and
            // storyboards are left alone.
            if (e.Error != null)
            {
                lblMessage.Content = "ERROR";
                flagEllipse.Fill = Brushes.Red;
                string strMsg = string.Format("An error occurred: {0}", e.Error.Message);
                MessageBox.Show(strMsg);
            }
            else if (e.Cancelled)
            {
                // A cancelled run turns the flag blue and stops its blinking storyboard. It does
                // not touch the success or failure counters or the status-LED storyboard.
                lblMessage.Content = "PAUSE";
                flagEllipse.Fill = Brushes.Blue;
                if (myStoryboard != null)
                {
                    myStoryboard.Remove(flagEllipse);
                    myStoryboard = null;
                }
                // The status bar is cleared and rebuilt each time. Items appear in the order they
                // are added: device title, state, elapsed title, elapsed value, a 12-pixel dot,
                // and the message text.
                statusBar1.Items.Clear();
                TextBlock txtDevice = new TextBlock();
                txtDevice.Text = "Device:";
                txtDevice.Width = 50;
                statusBar1.Items.Add(txtDevice);
                TextBlock txtState = new TextBlock();
                txtState.Text = "Pause...";
                txtState.Width = 70;
                statusBar1.Items.Add(txtState);
                TextBlock txtElapsTitle = new TextBlock();
                txtElapsTitle.Text = "Elaps Time:";
                txtElapsTitle.Width = 80;
                statusBar1.Items.Add(txtElapsTitle);
                TextBlock txtElaps = new TextBlock();
                txtElaps.Text = strTime;
                txtElaps.Width = 80;
                statusBar1.Items.Add(txtElaps);
                Ellipse ellFlag = new Ellipse();
                ellFlag.HorizontalAlignment = HorizontalAlignment.Right;
                ellFlag.VerticalAlignment = VerticalAlignment.Center;
                ellFlag.Width = 12;
                ellFlag.Height = 12;
                // The dot copies flagEllipse.Fill after it was set above, so the bar shows the
                // same colour as the main flag.
                ellFlag.Fill = flagEllipse.Fill;
                daFlagEllipse.AutoReverse = false;
                statusBar1.Items.Add(ellFlag);
                TextBlock txtMessage = new TextBlock();
                txtMessage.Text = lblMessage.Content.ToString();
                statusBar1.Items.Add(txtMessage);
            }
            else
            {
                // The worker's Result must be a boxed int. Unboxing anything else throws here. 0
                // counts as a pass and any other value as a fail.
                if (0 == (int)e.Result)
                {
                    daFlagEllipse.AutoReverse = false;
                    Color clrOk = Color.FromRgb(0, 255, 0);
                    Brush brOk = new SolidColorBrush(clrOk);
                    flagEllipse.Fill = brOk;
                    m_i32SuccCnt++;
                    // m_dwOkFailFlag is 0 after a pass and 1 after a fail. m_i32SuccCnt and
                    // m_i32FailCnt keep running totals across runs.
                    m_dwOkFailFlag = 0;
                }
                else
                {
                    flagEllipse.Fill = Brushes.Red;
                    m_i32FailCnt++;
                    m_dwOkFailFlag = 1;
                }
                // This rebuild matches the cancelled branch except for the "Stop..." state text
                // and a few extra alignment and width settings.
                statusBar1.Items.Clear();
                TextBlock txtDevice = new TextBlock();
                txtDevice.Text = "Device:";
                txtDevice.Width = 50;
                txtDevice.HorizontalAlignment = HorizontalAlignment.Left;
                statusBar1.Items.Add(txtDevice);
                TextBlock txtState = new TextBlock();
                txtState.Text = "Stop...";
                txtState.Width = 70;
                txtState.HorizontalAlignment = HorizontalAlignment.Left;
                txtState.VerticalAlignment = VerticalAlignment.Stretch;
                statusBar1.Items.Add(txtState);
                TextBlock txtElapsTitle = new TextBlock();
                txtElapsTitle.Text = "Elaps Time:";
                txtElapsTitle.Width = 80;
                statusBar1.Items.Add(txtElapsTitle);
                TextBlock txtElaps = new TextBlock();
                txtElaps.Text = strTime;
                txtElaps.Width = 80;
                statusBar1.Items.Add(txtElaps);
                Ellipse ellFlag = new Ellipse();
                ellFlag.HorizontalAlignment = HorizontalAlignment.Right;
                ellFlag.VerticalAlignment = VerticalAlignment.Center;
                ellFlag.Width = 12;
                ellFlag.Height = 12;
                ellFlag.Fill = flagEllipse.Fill;
                daFlagEllipse.AutoReverse = false;
                statusBar1.Items.Add(ellFlag);
                TextBlock txtMessage = new TextBlock();
                txtMessage.Width = 80;
                txtMessage.Text = lblMessage.Content.ToString();
                statusBar1.Items.Add(txtMessage);
                if (myStoryboard != null)
                {
                    myStoryboard.Remove(flagEllipse);
                    myStoryboard = null;
                }
                // This storyboard is not null-checked, so a normal completion expects the
                // status-LED storyboard to exist. It is cleared right after, so it must be created
                // again before the next run completes.
                myStaustStoryboard.Remove(StatusLed);
                myStaustStoryboard = null;
            }
        }
        #endregion

        #region //EEPROM 相关的初始化的函数
        /// <summary>
        /// Reads hex text such as "5A" or "0x5A" into a byte. Text that is empty, not hex or above
        /// FF gives false and 0.
        /// </summary>
        internal static bool TryHexToByte(string strText, out byte byVal)
        {
            // Set before the try so every false return yields 0. When Convert throws, the
            // assignment inside the try never happens.
            byVal = 0;
            try
            {
                // Base-16 parsing accepts an optional "0x" prefix. For example, "0x5A" gives 90,
                // while "1FF" overflows a byte and is caught below.
                byVal = Convert.ToByte(strText, 16);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        //写I2C 地址的值
        private int WriteChipIDReg()
        {
            // Writes one register, 0x88, built from the slave ID typed in textBox_SlvID and the
            // low bit of byUvloDis, and stores the new ID in the config. Returns 1 for bad text,
            // otherwise the pass-through result.
            int i32Ret = 0;
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];

            //写入个数
            sPreReg.byRegisterNum = 1;                                               //reg num
            string strTemp = textBox_SlvID.Text;
            // Convert.ToByte with base 16 throws FormatException on non-hex text and
            // OverflowException above 0xFF; such text is rejected before use.
            byte bySlvId;
            if (!TryHexToByte(strTemp, out bySlvId))
            {
                LogCmdErrorInfo("slvid invalid.");
                return 1;
            }
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = bySlvId;

            byte bySlveId = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
            byte byUvloDis = m_sMotorParamCfg.m_sProtectCfg.byUvloDis;
            // Worked example: slave ID 0x64 and byUvloDis 1 give (0x64<<1)+1 = 0xC9. The byte cast
            // drops the ID's top bit, so 0x80 would shift to 0x100 and be written as 0x00.
            sPreReg.adwRegVal[0] = (byte)((bySlveId<<1) + (byUvloDis&0x01));                  //0xc9
            sPreReg.adwRegAdd[0] = 0x88;                           //enter I2C address

            // The same byte goes into m_byREfuseArr[38]. btn_ReadID_Click refills that slot and
            // ShowChipIDInfo shifts it back.
            m_byREfuseArr[38] = (byte)sPreReg.adwRegVal[0];

            // Slot 0 carries the single register named by byRegisterNum.
            i32Ret = DllDebuggerAPI.DLL_GPLB32CmdPassThrough(1, ref sPreReg);
            // Both paths return i32Ret, so a nonzero DLL code reaches the caller unchanged.
            if (0 != i32Ret)
            {
                return i32Ret;
            }

            return i32Ret;
        }
        /// <summary>
        /// set devid
        /// </summary>
        /// <returns></returns>
        private int SetCurrentDevID()
        {
            // Sends two registers with command 4: 0x36 gets the new slave ID from
            // textBox_SetI2CAddr, and 0x37 gets 0x05. Returns 1 for empty or bad text, 2 if the
            // operation type (4, 5) is refused, otherwise the DLL result.
            int i32Ret = 0;
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];

            sPreReg.byRegisterNum = 2;                     //reg num
            sPreReg.adwRegAdd[0] = 0x36;
            string strSlvAddr = textBox_SetI2CAddr.Text;
            // An empty box is rejected before Convert.ToByte, which would otherwise throw;
            // whitespace-only or non-hex text is rejected at the conversion.
            if ("" == strSlvAddr)
            {
                LogCmdErrorInfo("slvid empty.");
                return 1;
            }
            // The raw text is logged before it is checked, so invalid entries also appear in the
            // log.
            LogCmdErrorInfo("slvid: " + strSlvAddr);
            byte bySlvId;
            if (!TryHexToByte(strSlvAddr, out bySlvId))
            {
                LogCmdErrorInfo("slvid invalid.");
                return 1;
            }
            sPreReg.adwRegVal[0] = bySlvId;                    //ID
            sPreReg.adwRegAdd[1] = 0x37;                     //set slvid
            sPreReg.adwRegVal[1] = 0x05;                    //enter debug mode
            byte byNeedI2Cdis = 4;
            byte byVoltSel = 5;
            bool bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byVoltSel);
            if (!bValTmp)
            {
                i32Ret = 2;
                return i32Ret;
            }
            i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(4, ref sPreReg);   //SRAM

            if (0 != i32Ret)
            {
                return i32Ret;
            }
            return i32Ret;

        }
        /// <summary>
        /// get dev status
        /// </summary>
        /// <returns></returns>
        private int GetCommStatusCmd()
        {
            // Marks the status as COMM_FAIL first, so every early return leaves it failed. Command
            // 3 is sent with values 0x04 and 0x01. Returns 2 if the operation type is refused,
            // otherwise the DLL result.
            int i32Ret = 0;
            m_byCommunicationStatus = (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL;
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];

            sPreReg.byRegisterNum = 2;                     //reg num
            byte byNeedI2Cdis = 4;
            byte byVoltSel = 5;
            bool bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byVoltSel);
            if (!bValTmp)
            {
                i32Ret = 2;
                return i32Ret;
            }
            sPreReg.adwRegVal[0] = 0x04;
            sPreReg.adwRegVal[1] = 0x01;
            i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(3, ref sPreReg);
            if (0 != i32Ret)
            {
                return i32Ret;
            }
            // The reply reuses the request's value slots: slot 0 returns the slave ID and slot 1
            // the communication status.
            m_bySlaveId = (byte)sPreReg.adwRegVal[0];
            m_byCommunicationStatus = (byte)sPreReg.adwRegVal[1];
            return i32Ret;
        }
        /// <summary>
        /// get dev status
        /// </summary>
        /// <returns></returns>
        private int GetCommStatus()
        {
            int i32Ret = 0;

            // Set here as well as inside GetCommStatusCmd, so the status is failed even if that
            // call returns before reaching the device.
            m_byCommunicationStatus = (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL;
            i32Ret = GetCommStatusCmd();
            if (0 != i32Ret)
            {
                LogCmdErrorInfo("get comm status: " + m_byCommunicationStatus);
                return i32Ret;
            }
            LogCmdErrorInfo("get comm status fail: " + m_byCommunicationStatus);
            // Status 0 counts as communicating. Only then is the device's slave ID copied into the
            // config and shown, for example m_bySlaveId 0x64 appears as "0x64".
            if (0 == m_byCommunicationStatus)
            {
                UInt32 dwSlaveId = m_bySlaveId;
                m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = (byte)(dwSlaveId & 0xff);
                string strText = string.Format("0x{0:X2}", m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId);
                textBox_SetI2CAddr.Text = strText;
            }

            return i32Ret;
        }
        private int SetVoltage55V(byte byVal)
        {
            // The caller picks the first operation-type argument, while the second stays 5.
            // Command 4 is then sent with values 0x04 and 0x00. Returns 2 if the type is refused,
            // otherwise the DLL result.
            int i32Ret = 0;
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.byRegisterNum = 2;                     //reg num
            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];
            byte byNeedI2Cdis = byVal;
            byte byVoltSel = 5;
            bool bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byVoltSel);
            if (!bValTmp)
            {
                i32Ret = 2;
                return i32Ret;
            }
            sPreReg.adwRegVal[0] = 0x04;
            sPreReg.adwRegVal[1] = 0x00;
            i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(4, ref sPreReg);
            if (0 != i32Ret)
            {
                return i32Ret;
            }
            return i32Ret;

        }
        private int ScanI2CAddrDevID()
        {
            // Polls communication status with command 3, at most twice. Returns 1 if the operation
            // type is refused, 2 if the last attempt failed, 3 if the status is COMM_FAIL (with a
            // message box unless m_isCmdOpera), and 0 otherwise.
            int i32Ret = 0;
            LogCmdErrorInfo("scan i2c addr and id.");
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.byRegisterNum = 2;                     //reg num
            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];
            byte byNeedI2Cdis = 4;
            byte byVoltSel = 5;
            bool bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byVoltSel);
            if (!bValTmp)
            {
                i32Ret = 1;
                return i32Ret;
            }

            byte byNandIDIndex = 0;
            byte byCnt = 2;
            // byCnt-- > 0 is true for 2 and 1 and false at 0, so the loop runs exactly twice
            // unless status 0 breaks it early.
            while (byCnt-- > 0)
            {
                // Values are refilled on every attempt because the previous reply overwrote these
                // slots.
                sPreReg.adwRegVal[0] = 0x04;
                sPreReg.adwRegVal[1] = 0x00;

                i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(3, ref sPreReg);
                if (i32Ret == 0)
                {
                    m_byCommunicationStatus = (byte)sPreReg.adwRegVal[1];
                    if (m_byCommunicationStatus == 0)
                        break;
                }
                // Any attempt that does not break sleeps 1 s, so a scan that fails twice takes
                // about 2 s.
                Thread.Sleep(1000);
            }
            // Only the last attempt's result counts. A failed first attempt followed by a good
            // second one returns 0.
            if (i32Ret != 0)
            {
                i32Ret = 2;
                return i32Ret;
            }
            // A status that is neither 0 nor COMM_FAIL passes through as success.
            if (m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)
            {
                i32Ret = 3;
                if (!m_isCmdOpera)
                {
                    MessageBox.Show("Communication fail, Are you sure to connect the target?");
                }
                return i32Ret;
            }
            byNandIDIndex = (byte)sPreReg.adwRegVal[0];

            return i32Ret;
        }

        /// <summary>
        /// 重新枚举设备序列号
        /// </summary>
        /// <returns></returns>
        private void ReEnumDevSN()
        {
            // Asks the DLL to enumerate devices and logs each serial number. If enumeration fails,
            // it returns without logging.
            int i32Ret = 0;
            if (!DllDebuggerAPI.DLL_GPL32DownloaderEnumerateDevices())
                return;
            StringBuilder strDevSN = new StringBuilder();
            int i32DevCount = DllDebuggerAPI.DLL_GPL32DownloaderGetDeviceCount();
            for (int i = 0; i < i32DevCount; i++)
            {
                // One StringBuilder is passed to the DLL for every device in turn.
                i32Ret = DllDebuggerAPI.DLL_GPL32DownloaderGetDeviceSerial(i, strDevSN);
                LogCmdErrorInfo("reenum device SN: " + strDevSN.ToString());
            }
        }

        #region 读写EEPROM
        private void btn_WriteID_Click(object sender, RoutedEventArgs e)
        {
            // Sends command 4 after selecting operation type (5, 5), then reads the status. If the
            // target answers, it disables the debug and stop buttons, sends command 7 under type
            // (1, 5), and writes the slave-ID register through WriteChipIDReg.
            int i32Ret = 0;
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.byRegisterNum = 1;                     //reg num
            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];
            byte byNeedI2Cdis = 5;
            byte byVoltSel = 5;
            bool bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byVoltSel);
            if (!bValTmp)
            {
                i32Ret = 2;
                return;
            }
            // Status is set to 1 and then refreshed from the device by GetCommStatusCmd, which
            // leaves it at 1 on failure.
            m_byCommunicationStatus = (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL;
            i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(4, ref sPreReg);
            if (0 != i32Ret)
            {
                m_byCommunicationStatus = (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL;
                return;
            }
            i32Ret = GetCommStatusCmd();

            byte byNeedWriteReg = 0;
            if (m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)
            {
                MessageBox.Show("Communication fail, Are you sure to connect the target?");
                return;

            }
            else
            {//写操作
                byNeedWriteReg = 0xff;
                //写EEPROM
                InitAllBtnDisplay(false);
                // Only the first operation-type argument changes before command 7. byVoltSel stays
                // 5.
                byNeedI2Cdis = 1;
                bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byVoltSel);
                ushort wRegCnt = 0;
                sPreReg.byRegisterNum = 1;                     //reg num
                sPreReg.adwRegAdd[0] = wRegCnt;
                sPreReg.adwRegVal[0] = 0;
                i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(7, ref sPreReg);
                i32Ret = WriteChipIDReg();
            }
        }

        private int SurspendReadThread()
        {
            // Acts only when _sTotalStepCnt is 1: it clears the count, sets m_wMotorFlag, and
            // waits 20 ms. A second call sees 0 and does nothing. Always returns 0.
            if (DllDebuggerAPI._sTotalStepCnt == 1)
            {
                DllDebuggerAPI._sTotalStepCnt = 0;
                m_wMotorFlag = 0x01;
                Thread.Sleep(20);

            }
            return 0;
        }
        private int RestoreReadThread()
        {
            // m_wMotorFlag is set in SurspendReadThread and not cleared in either method, so after
            // the first suspension every call here sets _sTotalStepCnt back to 1.
            if (m_wMotorFlag != 0)
                DllDebuggerAPI._sTotalStepCnt = 1;
            return 0;
        }

        private void btn_ReadID_Click(object sender, RoutedEventArgs e)
        {
            // Reads the slave address and chip ID from the target and shows them. Steps run in
            // order: wake with command 7, scan status, check register 0x01, read register 0x88,
            // check command 0 with 0x80, then display and stop the motor.
            int i32Ret = 0;
            int i32CrcResult = 0;
            int i32CommunicationResult = 0;
            string strMsg = "";

            // The handler checks its own button, so a call while the button is disabled only
            // warns. Quiet mode logs without a box.
            if (!btn_ReadID.IsEnabled)
            {
                strMsg = "Please connect device...";
                LogCmdErrorInfo(strMsg);
                if (!m_isQuietMode)
                {
                    MessageBox.Show(strMsg, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                return;
            }
            // Every return after this point calls RestoreReadThread first.
            SurspendReadThread();

            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];
            byte byNeedVoltage = 2;
            byte byNeedI2Cdis = 49;
            bool bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byNeedVoltage);
            {

                sPreReg.byRegisterNum = 1;                     //reg num
                sPreReg.adwRegAdd[0] = 0;
                sPreReg.adwRegVal[0] = 0;
                i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(7, ref sPreReg);
            }
            // A 50 ms pause separates command 7 from the status scan.
            Thread.Sleep(TimeSpan.FromMilliseconds(50));
            i32CommunicationResult = ScanI2CAddrDevID();

            // Scan codes 1, 2 and 3 all end here. The code is logged and devices are enumerated
            // again. A box appears only when neither m_isCmdOpera nor m_isQuietMode is set.
            if (0 != i32CommunicationResult)
            {
                RestoreReadThread();
                strMsg = "USB communication fail at readid_click. Ret: " + i32CommunicationResult;
                LogCmdErrorInfo(strMsg);
                ReEnumDevSN();
                if (!m_isCmdOpera)
                {
                    if (!m_isQuietMode)
                    {
                        MessageBox.Show(strMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                return;
            }

            if ((byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL == m_byCommunicationStatus)
            {
                RestoreReadThread();
                return;

            }
            byNeedVoltage = 19;
            byNeedI2Cdis = 19;
            bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byNeedVoltage);
            sPreReg.byRegisterNum = 1;                     //reg num
            sPreReg.adwRegAdd[0] = 0x01;                                 //OTP PWD
            sPreReg.adwRegVal[0] = 0x00;
            // Register 0x01 must read exactly 2, otherwise the handler returns silently.
            i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if ((0 != i32Ret) || (2 != (byte)sPreReg.adwRegVal[0]))
            {
                RestoreReadThread();
                return;
            }
            // Because only 2 gets past the check above, slot 39 always holds 2 here, and
            // ShowChipIDInfo shows the chip ID as "0x02".
            m_byREfuseArr[39] = (byte)sPreReg.adwRegVal[0];


            byNeedVoltage = 19;
            byNeedI2Cdis = 19;
            bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byNeedVoltage);
            if (!bValTmp)
            {
                RestoreReadThread();
                i32Ret = 2;
                return;
            }

            sPreReg.byRegisterNum = 1;                     //reg num
            // 0x88 is the register WriteChipIDReg writes, so this reads back the stored slave
            // address byte.
            sPreReg.adwRegAdd[0] = 0x88;                                 //write addr

            i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (0 != i32Ret)
            {
                strMsg = "USB communication fail.";
                LogCmdErrorInfo(strMsg);
                if (!m_isQuietMode)
                {
                    MessageBox.Show(strMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                RestoreReadThread();
                return;
            }
            byte byI2CAddr = (byte)sPreReg.adwRegVal[0];
            ushort wTemp2 = 0x80;

            byNeedVoltage = 5;
            byNeedI2Cdis = 5;
            bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedI2Cdis, byNeedVoltage);
            // This early return and the two after it call RestoreReadThread first, so polling
            // resumes.
            if (!bValTmp)
            {
                RestoreReadThread();
                i32Ret = 2;
                return;
            }
            wTemp2 = 0x80;
            sPreReg.adwRegAdd[0] = 0x00;
            sPreReg.adwRegVal[0] = wTemp2;

            i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (0 != i32Ret)
            {
                MessageBox.Show("read bflash Fail...");
                RestoreReadThread();
                return;
            }

            // A reply of 0x80 in slot 0 together with a nonzero slot 111 is reported as a failure
            // to enter I2C.
            if (((byte)sPreReg.adwRegVal[0] == 0x80) && ((byte)sPreReg.adwRegVal[111] != 0))
            {
                strMsg = "Failed to enter I2C! len:" + sPreReg.adwRegVal[0] + ", snid:" + sPreReg.adwRegVal[111] + ".";
                MessageBox.Show(strMsg);
                RestoreReadThread();
                return;
            }

            UInt32 dwFlashCrcValue = 0;
            // Four selections in adWindow are reset to their first item before the ID is shown.
            adWindow.comboBox_newFunc.SelectedIndex = 0;
            adWindow.comboBox_restaEn.SelectedIndex = 0;
            adWindow.comboBox_lamd.SelectedIndex = 0;
            adWindow.comboBox_IsdFwMd.SelectedIndex = 0;

            // Only bits 1 to 3 survive. Example: 0xC9 & 0x0E = 0x08, which ShowChipIDInfo shifts
            // to slave ID 0x04, so shown IDs range from 0 to 7.
            byI2CAddr &= 0x0e;
            m_byREfuseArr[38] = byI2CAddr;
            ShowChipIDInfo(m_byREfuseArr[38], m_byREfuseArr[39]);

            // The debug and stop buttons follow m_bFindDev again, undoing btn_WriteID_Click's
            // disable.
            InitAllBtnDisplay(m_bFindDev);

            RestoreReadThread();

            if (!m_isCmdOpera)
            {// 被 debug界面 调用， 不要重复停机， 以免死循环。
                // bySpdCtrlMd is forced to 2 only while ExecuteStopOperation runs, then restored.
                // StopMotorFlow here asks the user to stop by hand when the mode is not 2.
                byte bySpdCtrlMd = m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd;
                m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = 2;
                m_eBtnOptType = E_BtnOptType.eBtn_OPT_STOP;
                ExecuteStopOperation();
                m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = bySpdCtrlMd;
            }



        }
        private int InitAllBtnDisplay(bool bParamEn)
        {
            // Enables or disables the debug and stop buttons together. Always returns 0.
            bool bEn = bParamEn;
            btnDebug.IsEnabled = bEn;
            btnStop.IsEnabled = bEn;

            return 0;
        }
        private int ShowChipIDInfo(byte bySlaveId, byte byChipId)
        {
            int i32Ret = 0;
            // Shifting right by one drops bit 0, the bit WriteChipIDReg fills from byUvloDis. For
            // example, 0x08 becomes 0x04 and is shown as "0x04" in both address boxes. A chip ID
            // of 0 leaves textBox_SetChipID unchanged.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = (byte)((bySlaveId >> 1) & 0xff);
            string strText = string.Format("0x{0:X2}", m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId);
            textBox_SetI2CAddr.Text = strText;
            textBox_SlvID.Text = strText;
            if (byChipId != 0)
            {
                string strChipId = string.Format("0x{0:X2}", byChipId);
                textBox_SetChipID.Text = strChipId;
            }
            return i32Ret;
        }
        #endregion
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that bubbles up from selectors inside the tabs,
            // such as combo boxes. Only a TabControl source re-initialises the tab. Other sources
            // are marked handled so they stop bubbling here.
            if (e.Source.GetType() == typeof(TabControl))
            {
                int iSelInx = tabControl1.SelectedIndex;
                InitTabControl((byte)iSelInx);
            }
            else
            {
                e.Handled = true;
            }


        }

        private int InitTabControl(byte byTabIndex)
        {
            // Restores the default look on every call, then applies the single special case. Index
            // 6 sets m_byTabIndex to 5, and every other index sets it to 0. SelectedIndex -1 casts
            // to 255 and gets the default.
            int i32Ret = 0;
            btnDebug.Visibility = Visibility.Visible;
            btnStop.Visibility = Visibility.Visible;
            textBox_SlvID.IsEnabled = true;
            textBox_UID1.IsEnabled = true;
            // The write button follows the read button, so writing is offered only when reading
            // is.
            btn_WriteID.IsEnabled = btn_ReadID.IsEnabled;
            m_byTabIndex = 0;
            if (byTabIndex == 6)
            {
                btnDebug.Visibility = Visibility.Hidden;
                btnStop.Visibility = Visibility.Hidden;
                textBox_SlvID.IsEnabled = false;
                textBox_UID1.IsEnabled = false;
                btn_WriteID.IsEnabled = false;
                m_byTabIndex = 5;

            }

            return i32Ret;
        }
        #endregion
        #endregion
        /// <summary>
        /// 停止电机过程
        /// </summary>
        ///
        private int StopMotor()
        {
            // Does nothing when m_wRunningSpeed is already 0. Otherwise it writes 0 to registers
            // 0x02 and 0x03 with command 1 while polling is suspended, then waits for the speed to
            // reach 0. Returns 2 if the operation type is refused, otherwise the DLL result.
            int i32Ret = 0;
            bool bValTmp = false;
            DllDebuggerAPI.S_PreReg sPreReg;

            if (m_wRunningSpeed != 0)
            {
                sPreReg = new DllDebuggerAPI.S_PreReg();
                sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
                sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];
                sPreReg.byRegisterNum = 2;                     //reg寄存器数
                sPreReg.adwRegAdd[0] = 0x02;                     //是否启动电机
                sPreReg.adwRegVal[0] = 0;
                sPreReg.adwRegAdd[1] = 0x03;                     //stop flow
                sPreReg.adwRegVal[1] = 0;

                byte byNeedVoltage = 1;
                byte byNeedI2Cdis = 2;

                bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedVoltage, byNeedI2Cdis);
                if (!bValTmp)
                {
                    i32Ret = 2;
                    return i32Ret;
                }
                SurspendReadThread();
                i32Ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
                if (0 != i32Ret)
                {
                    RestoreReadThread();
                    return i32Ret;
                }
                // m_wRunningSpeed is not changed in this method, so the wait below ends only when
                // other code sets it to 0. The loop has no time limit.
                RestoreReadThread();
                while (m_wRunningSpeed != 0)
                {
                    Thread.Sleep(20);
                    if (m_wRunningSpeed == 0) // 0:not start
                    {
                        // Once the speed reads 0, polling is suspended again and the method waits
                        // 150 ms plus 50 ms. On the stop path it returns with polling still
                        // suspended.
                        SurspendReadThread();
                        Thread.Sleep(150);
                        break;
                    }
                }
                Thread.Sleep(50);
                SurspendReadThread();
            }

            return i32Ret;
        }
        /// <summary>
        /// 停机操作
        /// </summary>
        /// <returns></returns>
        private int StopMotorFlow()
        {
            // Selects the firmware-download operation type, then reads a 64-byte status block for
            // the first device in m_DevList and checks communication, up to three rounds.
            // m_DevList must not be empty, or ElementAt throws.
            int i32Ret = 0;
            DllDebuggerAPI.S_ByteArrayDef sByteAry = new DllDebuggerAPI.S_ByteArrayDef();
            sByteAry.byStatusBuf = new byte[64];

            byte byNeedVoltage = (byte)DllDebuggerAPI.OPT_TYPE_DWN.DOWNLOAD_FIRMWARE;
            byte byNeedI2Cdis = (byte)DllDebuggerAPI.ID_SEL_BIN.SEL_FAAND_BIN;
            bool bValTmp = DllDebuggerAPI.DLL_GPLB32SetOptType(byNeedVoltage, byNeedI2Cdis);
            UInt32 dwStartAddr = 64;
            string strDevSN = m_DevList.ElementAt<CDevListItemData>(0).m_strDevSN;
            int i32Idx = 0;
            // Round 1 (index 1, the second round) rescans the I2C address when the status still
            // fails. A good status in any round breaks the loop. If all three rounds fail, the
            // code still goes on to read the buffer.
            for (i32Idx = 0; i32Idx < 3; i32Idx++)
            {
                i32Ret = DllDebuggerAPI.DLL_GPLB32DownloaderGetNandID(strDevSN, dwStartAddr, ref sByteAry, 1);
                LogCmdErrorInfo("scani2caddr: " + i32Ret);
                // A nonzero GetCommStatus result stops the flow at once and is returned to the
                // caller.
                i32Ret = GetCommStatus();
                if (0 != i32Ret)
                {
                    LogCmdErrorInfo("get comm status fail: " + i32Ret);
                    if (!m_isCmdOpera)
                        MessageBox.Show("usb communication fail.", "SMF");
                    return i32Ret;
                }
                if ((byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL == m_byCommunicationStatus)
                {
                    LogCmdErrorInfo("comm status fail: " + m_byCommunicationStatus);
                    if (1 == i32Idx)
                    {
                        LogCmdErrorInfo("scan i2c addr at StopMotorFlow.");
                        i32Ret = ScanI2CAddrDevID();
                        if (0 != i32Ret)
                        {
                            ReEnumDevSN();
                            if (!m_isCmdOpera)
                            {
                                MessageBox.Show("usb communication fail at stop motor flow.", "SMF Scan");
                            }
                            return i32Ret;
                        }
                        if ((byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL == m_byCommunicationStatus)
                        {
                            LogCmdErrorInfo("scan i2c addr fail again: " + m_byCommunicationStatus);
                            return i32Ret;
                        }
                        LogCmdErrorInfo("scan i2c addr success: " + m_byCommunicationStatus);

                    }
                }
                else
                {
                    LogCmdErrorInfo("scan i2c addr success: " + m_byCommunicationStatus);
                    break;
                }
            }
            // The first byte of the status block is taken as the motor state. States 0, 7 and 8
            // count as already stopped and return 0.
            m_byMotorStatus = sByteAry.byStatusBuf[0];

            const byte byMotorIdle = 0;
            const byte byMotorStop = 7;     // 动态停机
            const byte byFauildWaitRst = 8;   // 错误保护停机,等待复位。
            const byte bySpdCtrlIPD = 2;//一定电流控速 2

            i32Idx = 0;
            if ((byMotorIdle == m_byMotorStatus) ||
                (byMotorStop == m_byMotorStatus) ||
                (byFauildWaitRst == m_byMotorStatus))
            {
                i32Ret = 0;//m_byMotorStatus == 0 表示已经停机
            }
            else
            {
                // Outside mode 2 the user must stop the motor by hand, and the caller stops.
                if (m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd != bySpdCtrlIPD)
                {
                    MessageBoxResult result = MessageBox.Show("Please stop motor first and try again.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    return 1;
                }

                // The confirmation box is skipped only for the on-off test. Cancel returns 1
                // without stopping anything.
                if (m_eBtnOptType != MainWindow.E_BtnOptType.eBtn_OPT_ON_OFF_TEST)
                {
                    MessageBoxResult result = MessageBox.Show("Do you want to execute this operation? It will stop motor if you do", "Warning", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK);
                    if (result == MessageBoxResult.Cancel)
                    {
                        return 1;
                    }
                }
                i32Ret = 0;
                i32Ret = StopMotor();
                if (0 != i32Ret)
                {
                    return i32Ret;
                }
                // After the device stops, the background worker is cancelled and the method waits
                // 20 ms.
                CancelBackWorker();
                Thread.Sleep(20);
            }
            return i32Ret;
        }
        #region 工具相关的函数

        /// <summary>
        /// 获取QA值
        /// </summary>
        /// <param name="fVal"></param>
        /// <param name="wFormatCnt"></param>
        /// <returns></returns>
        private UInt32 GetQFamatVal(double fVal, UInt16 wFormatCnt)
        {
            // Converts to fixed point by multiplying by 2 to the power wFormatCnt and truncating
            // through the cast. For example, 0.5 in format 12 gives 2048. Format 16 ignores fVal
            // and returns 0xFFFF. Format 17 multiplies by 65535. Unlisted counts such as 9 or 14
            // return 0.
            UInt32 dwVal = 0;
            switch (wFormatCnt)
            {
                case 8:
                    dwVal = (UInt32)(fVal * 256);
                    break;
                case 10:
                    dwVal = (UInt32)(fVal * 1024);
                    break;
                case 11:
                    dwVal = (UInt32)(fVal * 2048);
                    break;
                case 12:
                    dwVal = (UInt32)(fVal * 4096);
                    break;
                case 13:
                    dwVal = (UInt32)(fVal * 8192);
                    break;
                case 15:
                    dwVal = (UInt32)(fVal * 32768);
                    break;

                case 16:
                    dwVal = 0xFFFF;
                    break;
                case 17:
                    dwVal = (UInt32)(fVal * 65535);
                    break;
            }

            return dwVal;
        }

        private UInt16 GetPowerExponent(UInt16 wPowerTmp)
        {

            // Returns a power of four picked by range and sets m_byPowerSel to its index from 0 to
            // 7. For example, 100 falls in 65 to 256 and gives 64 with selection 3. Values up to 2
            // show a message box and return 0. Both 0 to 2 and 3 to 4 set selection 0.
            UInt16 wVal = 0;
            if (wPowerTmp <= 2)
            {
                m_byPowerSel = 0;
                wVal = 0;
                MessageBox.Show("PowerExponent err");
            }
            else if (wPowerTmp <= 4)
            {//此处存在死区
                wVal = 2;//1 //2
                m_byPowerSel = 0;
            }
            else if (wPowerTmp <= 16)
            {//此处存在死区
                wVal = 4;//2 //4
                m_byPowerSel = 1;
            }
            else if (wPowerTmp <= 64)
            {//此处存在死区
                wVal = 16;//4 //16
                m_byPowerSel = 2;
            }
            else if (wPowerTmp <= 256)
            {//此处存在死区
                wVal = 64;//6 //64
                m_byPowerSel = 3;
            }
            else if (wPowerTmp <= 1024)
            {//此处存在死区
                wVal = 256;//8 //256
                m_byPowerSel = 4;
            }
            else if (wPowerTmp <= 4096)
            {//此处存在死区
                wVal = 1024;//10 //1024
                m_byPowerSel = 5;
            }
            else if (wPowerTmp <= 16384)
            {//此处存在死区
                wVal = 4096; //12 //4096
                m_byPowerSel = 6;
            }
            else
            {
                wVal = 16384;//14 16384
                m_byPowerSel = 7;
            }

            return wVal;
        }


        private UInt32 GetIValue(float fCurr_Value, UInt16 wFormatCnt)
        {
            // Turns a current into a fraction of the ADC reference, then into fixed point.
            // Example: 2 × 0.05 Ω × gain 8 / 5.0 = 0.16, which in format 12 gives 655.
            float fIValue = fCurr_Value * m_fHW_RSHUNT * m_fHW_AMPGAIN / m_fHW_ADC_REF;
            return GetQFamatVal(fIValue, wFormatCnt);
        }


        private float GetAdcRefVoltage(byte byAdcIndex)
        {
            // Indexes 0 to 3 map to 4.5, 5.0, 3.0 and 4.0. Any other index keeps 4.5, the same as
            // index 0.
            float fAdcRefVlue = 4.5f;
            switch (byAdcIndex)
            {
                case 0:
                    fAdcRefVlue = 4.5f;
                    break;
                case 1:
                    fAdcRefVlue = 5.0f;
                    break;
                case 2:
                    fAdcRefVlue = 3.0f;
                    break;
                case 3:
                    fAdcRefVlue = 4.0f;
                    break;
                default:
                    break;
            }
            return fAdcRefVlue;
        }


        private float GetAmpGain(byte byApmIndex)
        {
            // Indexes 0 to 3 map to gains 4, 8, 12 and 16. Any other index keeps 2, a value none
            // of the listed indexes gives.
            float fAmpGain = 2;
            switch (byApmIndex)
            {
                case 0:
                    fAmpGain = 4;
                    break;
                case 1:
                    fAmpGain = 8;
                    break;
                case 2:
                    fAmpGain = 12;
                    break;
                case 3:
                    fAmpGain = 16;
                    break;
                default:
                    break;
            }
            return fAmpGain;
        }

        private UInt16 GetFreqBaseIdx(UInt16 wFreqBase)
        {

            // The sixteen listed bases from 100 to 4000 map in ascending order to indexes 0 to 15.
            // Any unlisted value, such as 1500, gets 11, the same as 1600.
            UInt16 wVal = 11;//默认为1600
            switch (wFreqBase)
            {
                case 100:
                    wVal = 0;
                    break;
                case 160:
                    wVal = 1;
                    break;
                case 200:
                    wVal = 2;
                    break;
                case 250:
                    wVal = 3;
                    break;
                case 320:
                    wVal = 4;
                    break;
                case 400:
                    wVal = 5;
                    break;
                case 500:
                    wVal = 6;
                    break;
                case 640:
                    wVal = 7;
                    break;
                case 800:
                    wVal = 8;
                    break;
                case 1000:
                    wVal = 9;
                    break;
                case 1280:
                    wVal = 10;
                    break;
                case 1600:
                    wVal = 11;
                    break;
                case 2000:
                    wVal = 12;
                    break;
                case 2560:
                    wVal = 13;
                    break;
                case 3200:
                    wVal = 14;
                    break;
                case 4000:
                    wVal = 15;
                    break;
                default:
                    break;
            }
            return wVal;
        }

        #endregion
        #endregion

    }
}
