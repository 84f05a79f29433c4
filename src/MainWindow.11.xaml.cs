/*
 * Runs a register-level debug session for the device from the main window and handles the controls
 * around it. InitParamBeforeDebug turns the UI fields into the shared sPreReg table.
 * ExecuteDebugOpt calls it, then pushes the table to the device through the pass-through calls,
 * moves a progress bar in statusBar1, and starts the background worker, timer and blinking
 * animations; CancelBackWorker stops the worker and timer. Stop and on/off-test handlers change
 * the speed setting and button states around ExecuteDebugOperation. The remaining helpers save a
 * register table to text, split a text file on '|', and check numeric text boxes, restoring a
 * configured or resource value on bad input.
 */
using NPOI.SS.Formula.Functions;
using NPOI.SS.Formula.PTG;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Writes a fixed header, then one line per register in the form "   Reg[0xAA] =  0xVV".
        /// Returns false for a null path or any exception, and true once the file has been written.
        /// </summary>
        private bool WriteArrayToTxt(DllDebuggerAPI.S_PreReg sPregParm, string path)
        {
            uint dwRegAddr = 0;
            uint dwRegVal = 0;

            string strLineMsg = "";
            string strReg = "", strVal = "";
            bool bFirstLine = true;
            bool blContinue = true;

            // A null path returns false before any text is built or any file is touched.
            blContinue = (path == null) ? false : true;
            if (!blContinue)
            {
                return false;
            }
            try
            {
                dwRegAddr = 0;
                dwRegVal = 0;
                strLineMsg = "";
                strReg = "";
                strVal = "";
                bFirstLine = true;

                // bFirstLine was set true just above, so the header block is always written, once,
                // before the register lines.
                blContinue = (bFirstLine == false) ? false : true;
                if (blContinue)
                {
                    strLineMsg += "        SelroTec  ET8132  Debugger    \r\n";
                    strLineMsg += "----------------------------------------------------------------\r\n";
                    strLineMsg += "      Type      Value";
                    strLineMsg += "\r\n";
                    strLineMsg += "----------------------------------------------------------------\r\n";
                    bFirstLine = false;
                }
                // Reads byRegisterNum entries from both arrays. If either array is shorter, the
                // index exception is caught below and the method returns false.
                for (int i = 0; i < sPregParm.byRegisterNum; i++)
                {
                    byte byWriteData = 0;
                    dwRegAddr = sPregParm.adwRegAdd[i];
                    dwRegVal = sPregParm.adwRegVal[i];

                    // The casts keep only the low byte, so address 0x186 with value 0x1FF is
                    // written as "   Reg[0x86] =  0xFF".
                    byWriteData = (byte)(dwRegAddr);
                    strReg = String.Format("   Reg[0x{0:X2}]", byWriteData);

                    byWriteData = (byte)(dwRegVal);
                    strVal = String.Format(" 0x{0:X2}", byWriteData);

                    strLineMsg += strReg;
                    strLineMsg += " = ";
                    strLineMsg += strVal;
                    strLineMsg += "\r\n";
                }
                // Drops only the last character, the '\n' of the final "\r\n", so the text ends in
                // '\r'. With zero registers, that '\n' belongs to the header's closing dashes
                // line.
                strLineMsg = strLineMsg.Substring(0, strLineMsg.Length - 1);
                // FileMode.Create replaces any existing file at this path. Open or write errors
                // land in the catch and give false.
                FileStream fs1 = new FileStream(path, FileMode.Create);
                StreamWriter sw1 = new StreamWriter(fs1);
                sw1.Write(strLineMsg);
                sw1.Flush();
                sw1.Close();
                fs1.Close();
                return true;
            }
            catch (Exception ex1)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the whole file and returns its pieces between '|' characters. Returns null for a
        /// null path or any read error.
        /// </summary>
        private string[] ReadTxtToArray(string path)
        {
            if (null == path)
            {
                return null;
            }
            try
            {
                string strFileData = "";
                StreamReader srFile = new StreamReader(path);
                strFileData = srFile.ReadToEnd();
                srFile.Close();
                string strTemp = strFileData;
                // Split keeps empty pieces, so an empty file gives a one-element array holding "",
                // and "a||b" gives three elements.
                string[] sArray = strTemp.Split('|');
                return sArray;
            }
            catch (Exception ex1)
            {
                return null;
            }
        }

        /******************************************************************************
        * 函数名  : InitParamBeforeDebug()
        * 描述    : Debug之前初始化参数
        * 输出    : 成功返回0,失败返回1
        *************************************************************************/
        private int InitParamBeforeDebug()
        {
            // The speed setting and motor direction are kept here so the branch below can put them
            // back after ConverUIToParam.
            byte bySavedSpdCtrl = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl;
            byte bySavedMotorDir = m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir;

            // A slave ID or UID1 text that is not a hex byte would throw in ConverUIToParam, so
            // it fails here before anything is read.
            byte byHexCheck;
            if (!TryHexToByte(textBox_SlvID.Text, out byHexCheck) || !TryHexToByte(textBox_UID1.Text, out byHexCheck))
                return 1;

            m_blIsSave2HallUC = true;

            ConverUIToParam();

            // The slave ID box is parsed as hex, so "7F" gives 127 and selects the new-function
            // mode. The text was checked above, so this cannot throw.
            byte bySlveID = Convert.ToByte(textBox_SlvID.Text, 16);
            if (bySlveID == 127)
            {
                adWindow.comboBox_newFunc.SelectedIndex = 1;
                m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc = 1;
            }
            else
            {
                adWindow.comboBox_newFunc.SelectedIndex = 0;
                m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc = 0;
            }
            // During an on/off test or a stop, the speed value set by the caller is kept rather
            // than the UI-derived one. For example, ExecuteStopOperation sets 0 and the on/off
            // test sets the start duty. The direction is restored only when the direction-switch
            // box is checked.
            if (m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn == 1 || m_eBtnOptType == E_BtnOptType.eBtn_OPT_STOP)
            {
                m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = bySavedSpdCtrl;
                if (true == checkBox_DirSwitch.IsChecked)
                    m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir = bySavedMotorDir;
            }
            bool bRet = false;
            // When CalculateParam fails, the method returns 1 before sPreReg is touched.
            bRet = CalculateParam();
            if (bRet == false)
                return 1;
            //translate register
            sPreReg.byRegisterNum = 57;
            // Fills 57 entries. Entries 0..51 go to consecutive addresses from 134 (0x86) to 185
            // (0xB9); for example, entry 10 goes to address 144 (0x90). Entries 52..56 go to the
            // special addresses listed below. Every value is taken from m_byEfuseArr at the same
            // index.
            for (int i = 0, iSpecialRegAddr = 0; i < sPreReg.byRegisterNum; i++)
            {
                // The special entries map in order: 52 to address 4, 53 to 6, 54 to 2, 55 to 3 and
                // 56 to 0xF2.
                if (i > 51)
                {
                    if (i == 52)
                        iSpecialRegAddr = 4;
                    else if (i == 53)
                        iSpecialRegAddr = 6;
                    else if (i == 54)
                        iSpecialRegAddr = 2;
                    else if (i == 55)
                        iSpecialRegAddr = 3;
                    else
                        iSpecialRegAddr = 0xF2;
                    sPreReg.adwRegAdd[i] = (uint)iSpecialRegAddr;
                    sPreReg.adwRegVal[i] = m_byEfuseArr[i];
                    continue;
                }
                sPreReg.adwRegAdd[i] = (uint)(i + 134);
                sPreReg.adwRegVal[i] = m_byEfuseArr[i];
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 on success. It returns 1 when parameter setup fails or a device is not ready,
        /// 2 when a mode-set or special-register call fails, and otherwise the nonzero
        /// communication result. It relies on the sPreReg layout built by InitParamBeforeDebug: 52
        /// block registers first, then 5 special ones.
        /// </summary>
        private int ExecuteDebugOpt()
        {
            int ret = 1;
            bool bFlags = false;
            string strMessage = "";
            ret = InitParamBeforeDebug();
            if (ret != 0)
                return ret;
            // Setup succeeded, so ret is reset before the device work. From here on it carries the
            // device result.
            ret = 0;

            //Set status bar display
            statusBar1.Items.Clear();
            //add new item
            TextBlock tbDevice = new TextBlock();
            tbDevice.Text = "Device:";
            tbDevice.Width = 50;
            tbDevice.HorizontalAlignment = HorizontalAlignment.Left;
            statusBar1.Items.Add(tbDevice);

            TextBlock tbProgramTip = new TextBlock();
            tbProgramTip.Text = "Debugging...";
            tbProgramTip.Width = 80;
            tbProgramTip.HorizontalAlignment = HorizontalAlignment.Left;
            tbProgramTip.VerticalAlignment = VerticalAlignment.Stretch;
            statusBar1.Items.Add(tbProgramTip);

            TextBlock tbElapsTip = new TextBlock();
            tbElapsTip.Text = "Elaps Time:";
            tbElapsTip.Width = 80;
            statusBar1.Items.Add(tbElapsTip);

            TextBlock tbElapsTime = new TextBlock();
            tbElapsTime.Text = "00:00:00";
            tbElapsTime.Width = 80;
            statusBar1.Items.Add(tbElapsTime);

            Ellipse statusEllipse = new Ellipse();
            statusEllipse.HorizontalAlignment = HorizontalAlignment.Right;
            statusEllipse.VerticalAlignment = VerticalAlignment.Center;
            statusEllipse.Width = 12;
            statusEllipse.Height = 12;
            statusEllipse.Fill = System.Windows.Media.Brushes.YellowGreen;

            statusBar1.Items.Add(statusEllipse);

            TextBlock tbStatusMessage = new TextBlock();
            StringBuilder strBus = new StringBuilder();
            strBus.Capacity = 30;
            GetMotorStatusByIndex(strBus, (byte)CDevListItemData.MOTOR_STATE.MS_RUN);
            tbStatusMessage.Text = strBus.ToString();
            tbStatusMessage.Width = 80;
            statusBar1.Items.Add(tbStatusMessage);

            // The status bar items are added in a fixed order: device label 0, tip 1, elapsed
            // label 2, elapsed time 3, ellipse 4, status message 5, progress bar 6. The later
            // GetItemAt(6) casts to ProgressBar depend on this order.
            ProgressBar progBar = new ProgressBar();
            progBar.Width = 480;
            progBar.Height = 20;
            // The bar animates to 20 over one second. Later steps move it to 70, 90 and 100 as
            // each write stage succeeds.
            Duration duration = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation daStart = new DoubleAnimation(20, duration);
            progBar.BeginAnimation(ProgressBar.ValueProperty, daStart);
            ToolTip toolTip = new ToolTip();
            toolTip.Content = "downloading: 20%";
            progBar.ToolTip = toolTip;
            statusBar1.Items.Add(progBar);

            // The fault status is cleared and shown as 0 before the session starts.
            m_byFaultStatus = 0;
            textBox_FaultStatus.Text = m_byFaultStatus.ToString();
            GetFaultStringByIndex(strBus, m_byFaultStatus);
            // Background reads are suspended before the pass-through calls below use the device.
            SurspendReadThread();
            i32OptVal = 0;
            for (Int32 i = 0; i < m_DevList.Count; i++)
            {
                string strFindDevSN = m_DevList.ElementAt(i).m_strDevSN;
                bool bRetCode = false;

                // A device that finished its last task is reset to ready. Any other non-ready
                // state returns 1, after the status bar has already been rebuilt.
                if (m_DevList.ElementAt(i).DevWorkState == CDevListItemData.WORKER_STATE.WS_ENDEDTASK)
                    m_DevList.ElementAt(i).DevWorkState = CDevListItemData.WORKER_STATE.WS_READY;

                if (m_DevList.ElementAt(i).DevWorkState != CDevListItemData.WORKER_STATE.WS_READY)
                    return 1;

                // m_dwOkFailFlag is cleared for each device.
                m_dwOkFailFlag = 0;

                // calculate time.
                dtBeginTime = DateTime.Now;

                // executive 7-bit addr byte write and read operation.
                byte byAddrLen = 4;
                // Sets address length 4 and operation type 0x13 for the read and the block write
                // below. The special registers later switch to length 1 and type 0x2.
                byte byOptType = 0x13;
                bRetCode = DllDebuggerAPI.DLL_GPLB32SetOptType(byAddrLen, byOptType);
                if (!bRetCode)
                {
                    ret = 2;
                    break;
                }

                // Copies the first two addresses (0x86 and 0x87) with zeroed values. The call with
                // first argument 0 then fills adwRegVal from the device, as the masking below
                // shows.
                sPreCcfgReg.byRegisterNum = 2;
                for (i = 0; i < sPreCcfgReg.byRegisterNum; ++i)
                {
                    sPreCcfgReg.adwRegAdd[i] = sPreReg.adwRegAdd[i];
                    sPreCcfgReg.adwRegVal[i] = 0;
                }
                ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreCcfgReg);
                if (0 != ret)
                {
                    ret = 2;
                    break;
                }
                // Merges the device bits into the computed values. The low byte of the computed
                // value is ORed with the device value masked by 0xB6 (first register) or 0x9F
                // (second). For example, computed 0x01 and device 0xFF give 0x01 | 0xB6 = 0xB7.
                byte byTemp = (byte)sPreCcfgReg.adwRegVal[0];
                byTemp = (byte)(byTemp & 0xB6);
                sPreReg.adwRegVal[0] = (uint)((sPreReg.adwRegVal[0] & 0xFF) | byTemp);
                byTemp = (byte)sPreCcfgReg.adwRegVal[1];
                byTemp = (byte)(byTemp & 0x9F);
                sPreReg.adwRegVal[1] = (uint)((sPreReg.adwRegVal[1] & 0xFF) | byTemp);

                // sart to write command.
                sPreReg.byRegisterNum = 52;
                // Writes only the 52 block registers, with up to three attempts. Any nonzero call
                // or status result returns at once, after a message unless quiet mode is on. A
                // COMM_FAIL status leads to another attempt.
                for (i = 0; i < 3; ++i)
                {
                    ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
                    ret |= GetCommStatus();
                    if (ret != 0)
                    {
                        strMessage = "usb communication fail";
                        RecordOnOffError2CSV(strMessage);
                        LogCmdErrorInfo(strMessage + " at ExecuteDebugOpt.");
                        if (!m_isQuietMode)
                        {
                            MessageBox.Show(strMessage, "EDO", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        return ret;
                    }
                    // On the second failed attempt (i == 1), the I2C address is rescanned. A
                    // failed scan re-enumerates devices and returns the scan result. A successful
                    // scan that still leaves COMM_FAIL returns ret, which holds the scan result. A
                    // scan that clears the failure lets the third attempt write again.
                    if (m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)
                    {
                        LogCmdErrorInfo(@"get comm status fail after reading breg.");
                        // scan
                        if (i == 1)
                        {
                            ret = ScanI2CAddrDevID();
                            if (ret != 0)
                            {
                                LogCmdErrorInfo(@"scan i2c addr fail.");
                                ReEnumDevSN();
                                strMessage = "usb communication fail at execute debug opt.";
                                RecordOnOffError2CSV(strMessage);
                                if (!m_isCmdOpera)
                                {
                                    if (!m_isQuietMode)
                                    {
                                        MessageBox.Show(strMessage, "EDO Scan", MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                }
                                return ret;
                            }
                            else
                            {
                                if (m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)
                                {
                                    return ret;
                                }
                            }
                        }
                    }
                    else
                        break;
                }
                // after success to connect to ic.

                ProgressBar progBarEndValue = (ProgressBar)statusBar1.Items.GetItemAt(6);
                // After the block write the bar moves to 70%. Items.Refresh redraws the status bar
                // with the new tooltip.
                Duration durationEndVal1 = new Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation daEndVal1 = new DoubleAnimation(70, durationEndVal1);
                progBarEndValue.BeginAnimation(ProgressBar.ValueProperty, daEndVal1);
                ToolTip toolTip1 = new ToolTip();
                toolTip1.Content = "downloading:70%";
                progBarEndValue.ToolTip = toolTip1;
                statusBar1.Items.Refresh();
                // Moves the five special entries (indexes 52..56) into sPreCcfgReg.
                // sPreReg.byRegisterNum becomes 57 again.
                sPreCcfgReg.byRegisterNum = 5;
                sPreReg.byRegisterNum = 52;
                sPreReg.byRegisterNum += sPreCcfgReg.byRegisterNum;
                int wload = 0;
                for (i = 0; i < sPreCcfgReg.byRegisterNum; ++i)
                {
                    sPreCcfgReg.adwRegAdd[i] = sPreReg.adwRegAdd[52 + i];
                    sPreCcfgReg.adwRegVal[i] = sPreReg.adwRegVal[52 + i];
                }
                // The special registers use address length 1 and type 0x2. A failed mode set stops
                // the device loop with ret = 2.
                byAddrLen = 1;
                byOptType = 0x2;
                bRetCode = DllDebuggerAPI.DLL_GPLB32SetOptType(byAddrLen, byOptType);
                if (!bRetCode)
                {
                    ret = 2;
                    break;
                }
                // When the worker is already running, the shared step counter is set to 0 and the
                // thread sleeps 10 ms before the write. The counter is set back to 1 before the
                // worker would be restarted below.
                if (!bw.IsBusy)
                {
                    ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
                }
                else
                {
                    DllDebuggerAPI._sTotalStepCnt = 0;
                    Thread.Sleep(10);
                    ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
                }
                // A failed special-register write leaves the device loop with that nonzero result.
                if (ret != 0)
                    break;

                ProgressBar progBarEndValue1 = (ProgressBar)statusBar1.Items.GetItemAt(6);
                Duration durationEndVal2 = new Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation daEndVal2 = new DoubleAnimation(90, durationEndVal2);
                progBarEndValue1.BeginAnimation(ProgressBar.ValueProperty, daEndVal2);
                ToolTip toolTip2 = new ToolTip();
                toolTip2.Content = "downloading:90%";
                progBarEndValue1.ToolTip = toolTip2;
                statusBar1.Items.Refresh();
                byte status = 1;
                byte bySpdCtrlMd = m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd;
                // Unless speed control mode is 2, register 0x04 is read, its bit 0 cleared and the
                // result written back. For example, a read of 0x07 is written as 0x06.
                if (bySpdCtrlMd != 0x02)
                {
                    //clear bit[0] of reg[0x04]=0
                    sPreCcfgReg.byRegisterNum = 1;
                    sPreCcfgReg.adwRegAdd[0] = 0x04;
                    sPreCcfgReg.adwRegVal[0] = 0;
                    status = 0;
                    byAddrLen = 1;
                    byOptType = 0x2;
                    bRetCode = DllDebuggerAPI.DLL_GPLB32SetOptType(byAddrLen, byOptType);

                    // If the mode set fails, ret is 2 and no read happens. The write below is then
                    // skipped, and the method returns 2 after the message.
                    ret = bRetCode ? DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreCcfgReg) : 2;

                    status = (byte)(sPreCcfgReg.adwRegVal[0]);
                    sPreCcfgReg.adwRegVal[0] = (uint)(status & 0xFE);

                    if (ret == 0)
                        ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
                    if (ret != 0)
                    {
                        strMessage = "clear override fail..";
                        LogCmdErrorInfo(strMessage);
                        if (!m_isQuietMode)
                        {
                            MessageBox.Show(strMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        return 2;
                    }
                }

                // All writes have succeeded, so the bar moves to 100%.
                ProgressBar progBarEndValue2 = (ProgressBar)statusBar1.Items.GetItemAt(6);
                Duration durationEndVal3 = new Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation daEndVal3 = new DoubleAnimation(100, durationEndVal3);
                progBarEndValue2.BeginAnimation(ProgressBar.ValueProperty, daEndVal3);
                ToolTip toolTip3 = new ToolTip();
                toolTip3.Content = "100%, write register completely";
                progBarEndValue2.ToolTip = toolTip3;
                statusBar1.Items.Refresh();

                m_byFaultStatus = 0;

                // The step counter is set to 1. The timer starts and the worker gets i32OptVal (0
                // here) only if the worker is not already busy, since RunWorkerAsync on a busy
                // worker throws.
                DllDebuggerAPI._sTotalStepCnt = 1;
                if (!bw.IsBusy)
                {
                    timer.Start();
                    bw.RunWorkerAsync(i32OptVal);
                }
                //execute debugging operations.
                flagEllipse.Fill = System.Windows.Media.Brushes.YellowGreen;
                lblMessage.Content = "Running...";
                // A nonzero idle time sets the start-delay flag.
                if (m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime != 0)
                    m_byStartTimeDelay = 1;
                // Fades opacity from 1 to 0 in 0.5 s, then back, forever, giving a one-second
                // blink. Begin is called with isControllable true so the storyboard can be
                // controlled later.
                daFlagEllipse = new DoubleAnimation(1.0, 0.0, new Duration(TimeSpan.FromSeconds(0.5)));
                daFlagEllipse.Name = "ani";
                daFlagEllipse.AutoReverse = true;
                daFlagEllipse.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
                myStoryboard = new System.Windows.Media.Animation.Storyboard();
                myStoryboard.Children.Add(daFlagEllipse);
                System.Windows.Media.Animation.Storyboard.SetTargetName(daFlagEllipse, flagEllipse.Name);
                System.Windows.Media.Animation.Storyboard.SetTargetProperty(daFlagEllipse,
                       new PropertyPath(System.Windows.Shapes.Ellipse.OpacityProperty));
                myStoryboard.Begin(flagEllipse, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace, true);

                // A second blinking storyboard, started on the ellipse created in the status bar
                // above.
                daStatusLed = new DoubleAnimation(1.0, 0.0, new Duration(TimeSpan.FromSeconds(0.5)));
                daStatusLed.Name = "ani";
                daStatusLed.AutoReverse = true;
                daStatusLed.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
                myStaustStoryboard = new System.Windows.Media.Animation.Storyboard();
                myStaustStoryboard.Children.Add(daStatusLed);
                System.Windows.Media.Animation.Storyboard.SetTargetName(daStatusLed, StatusLed.Name);
                System.Windows.Media.Animation.Storyboard.SetTargetProperty(daStatusLed,
                       new PropertyPath(System.Windows.Shapes.Ellipse.OpacityProperty));
                myStaustStoryboard.Begin(statusEllipse, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace, true);

            }
            // The result of the last device pass; 0 when the device list is empty.
            return ret;
        }

        /// <summary>
        /// Zeroes the shared step counter, requests worker cancellation and stops the timer.
        /// CancelAsync only sets CancellationPending, so the worker may still be running when this
        /// returns.
        /// </summary>
        private void CancelBackWorker()
        {
            DllDebuggerAPI._sTotalStepCnt = 0;
            bw.CancelAsync();
            timer.Stop();
        }
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on a thread-pool thread. PollDeviceStatus's return value becomes e.Result for the
        /// completion handler.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            var backgroundWorker = sender as BackgroundWorker;
            e.Result = PollDeviceStatus(backgroundWorker, e);
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_STOP;
            ExecuteStopOperation();
        }

        /// <summary>
        /// Sets speed 0 before running ExecuteDebugOperation, then stops the worker and timer. The
        /// operation's result is not checked, and the method returns true.
        /// </summary>
        private bool ExecuteStopOperation()
        {
            byte byTemp = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = byTemp;
            int ret = ExecuteDebugOperation();
            DllDebuggerAPI._sTotalStepCnt = 0;
            CancelBackWorker();
            timer.Stop();
            bool bFlags = true;
            byTemp = m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn;
            // With the on/off test enabled, HandleOnoffDisplay(true) restores the idle test
            // controls and Debug stays disabled. Otherwise Debug and Stop are enabled and the
            // on/off test button is disabled.
            if (byTemp == 0x01)
            {
                HandleOnoffDisplay(bFlags);
                btnDebug.IsEnabled = !bFlags;
            }
            else
            {
                btn_OnOffTest.IsEnabled = !bFlags;
                btnDebug.IsEnabled = bFlags;
                btnStop.IsEnabled = bFlags;
            }

            // Clears the run flags to mark the test as cancelled and not running.
            m_bCanceled = true;
            m_bStartFlag = false;
            m_bStopFlag = false;
            return true;
        }
        /// <summary>
        /// Enables or disables the on/off test fields and sets byOnOffTestEn to 1 or 0 from the
        /// checkbox.
        /// </summary>
        private void checkBox_EnOnOffTest_Click(object sender, RoutedEventArgs e)
        {
            bool flags;
            flags = checkBox_EnNewOnOffTest.IsChecked == true;
            InitOnOffConfig(flags);
            if (flags)
                m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn = 0x01;
            else
                m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn = 0x00;
        }

        /// <summary>
        /// When a device is found and the test is checked, only the on/off test button is enabled.
        /// Otherwise that button is disabled, and Debug and Stop follow m_bFindDev. Always returns
        /// true.
        /// </summary>
        private bool InitOnOffConfig(bool bChecked)
        {
            textBox_StartDuty.IsEnabled = bChecked;
            textBox_StopDuty.IsEnabled = bChecked;
            textBox_StartDurationTime.IsEnabled = bChecked;
            textBox_StopDurationTime.IsEnabled = bChecked;
            textBox_TotalOnOffCnt.IsEnabled = bChecked;
            if (m_bFindDev == true && bChecked)
            {
                btn_OnOffTest.IsEnabled = true;
                btnDebug.IsEnabled = false;
                btnStop.IsEnabled = false;
            }
            else
            {
                btn_OnOffTest.IsEnabled = false;
                btnDebug.IsEnabled = m_bFindDev;
                btnStop.IsEnabled = m_bFindDev;
            }
            return true;
        }

        /// <summary>
        /// True restores the idle state and false sets the running state. With the test enabled,
        /// Stop is the opposite of the flag: false enables Stop and disables Debug. Always returns
        /// true.
        /// </summary>
        private bool HandleOnoffDisplay(bool bCtrlShow)
        {
            byte byOnOffTestEn = 0;
            if (checkBox_EnNewOnOffTest.IsChecked == true)
            {
                InitOnOffConfig(bCtrlShow);
            }
            checkBox_EnNewOnOffTest.IsEnabled = bCtrlShow;
            byOnOffTestEn = m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn;
            if (byOnOffTestEn == 0x01)
            {
                btnStop.IsEnabled = !bCtrlShow;
                btnDebug.IsEnabled = bCtrlShow;
            }
            return true;
        }

        private void btn_OnOffTest_Click(object sender, RoutedEventArgs e)
        {
            if (checkBox_EnNewOnOffTest.IsChecked == true)
                btn_OnOffTest_Display_Click(sender, e);
        }

        /// <summary>
        /// Reads the test settings, resets the counters, sets the on/off timer intervals, applies
        /// the start duty as speed, runs ExecuteDebugOperation, and marks the test started for the
        /// time thread.
        /// </summary>
        private void btn_OnOffTest_Display_Click(object sender, RoutedEventArgs e)
        {
            byte bySpdCtrlTemp = 0;
            bySpdCtrlTemp    = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl;
            //Log文件夹必须存在

            DateTime dt = DateTime.Now;
            int hour = 0;
            // The timestamp has one-second resolution, so two runs started in the same second get
            // the same log name.
            String file_name = dt.ToString("yyyy_MM_dd_HH_mm_ss");
            m_strFilePath = Environment.CurrentDirectory +  "\\log\\ET8132_"+file_name+".xls";
            bool bFlags = false;
            byte byTempVal = 0;
            String txt_temp = textBox_StartDuty.Text;
            // Each field is parsed as a decimal byte, so durations and duties must be 0..255.
            // Non-numeric or out-of-range text throws and the test never starts; the controls are
            // disabled only after every field has been read.
            byTempVal = Convert.ToByte(txt_temp, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = byTempVal;
            txt_temp = textBox_StopDuty.Text;
            byTempVal = Convert.ToByte(txt_temp, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = byTempVal;
            txt_temp = textBox_StartDurationTime.Text;
            byTempVal = Convert.ToByte(txt_temp, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = byTempVal;
            txt_temp = textBox_StopDurationTime.Text;
            byTempVal = Convert.ToByte(txt_temp, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = byTempVal;
            txt_temp = textBox_TotalOnOffCnt.Text;
            // The total count is parsed as a decimal UInt16, so it must be 0..65535 or the handler
            // throws here.
            UInt16 uhwTempVal = Convert.ToUInt16(txt_temp, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = uhwTempVal;
            // False switches the controls to the running state: the fields are disabled and, with
            // the test enabled, Stop is enabled.
            HandleOnoffDisplay(bFlags);
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_ON_OFF_TEST;
            // The executed and failed counts start at 0 and are shown in their boxes.
            m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt = 0;
            m_sMotorParamCfg.m_sOnOffTestCfg.wFailCnt = 0;
            uhwTempVal = m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt;
            textBox_DoneCnt.Text = uhwTempVal.ToString();
            uhwTempVal = m_sMotorParamCfg.m_sOnOffTestCfg.wFailCnt;
            textBox_FailCnt.Text = uhwTempVal.ToString();


            byte byStartDurationTime = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration;
            byte byStopDurationTime = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration;
            // The durations are whole seconds from 0 to 255. A duration of 0 gives a zero
            // interval.
            OnTimer.Interval = TimeSpan.FromSeconds(byStartDurationTime);
            OffTimer.Interval = TimeSpan.FromSeconds(byStopDurationTime);
            int online_num = 0;
            int iRet = 0;
            byTempVal = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty;
            // The start duty becomes the speed setting before the debug operation runs.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = byTempVal;

            iRet = ExecuteDebugOperation();
            if (true == checkBox_SimulateComm.IsChecked)
            {
                LogWriteDataToTxt();
            }
            int k = 0, j1 = 0;
            OutputDebugString("begin onoff test..\r\n");
            m_bFinishedTest = false;
            m_bCanceled = false;
            m_bStartFlag = true;
            m_bStopFlag = false;
            // The time thread is started only on the first run, because Thread.Start on a started
            // thread throws. Later runs depend on the flags set just above.
            if (timeThread.ThreadState == System.Threading.ThreadState.Unstarted)
                    timeThread.Start();

        }

        /// <summary>
        /// Returns 0 for a decimal value from 1 to 20 and 1 otherwise. On failure the box is reset
        /// to the configured value when m_byIsLoadDefault is 1, or else to the "TextBox_JiDuiShu"
        /// resource string.
        /// </summary>
        private int CheckJiDuiShuValidation()
        {
            int ret = 0;
            string txtJiduishu = textBox_JiDuiShu.Text;
            byte byJiDuiShu;
            try
            {
                // byte.Parse throws for text outside 0..255. "300" reaches the catch, while "25"
                // parses and fails the range test; both show the same message.
                byJiDuiShu = byte.Parse(txtJiduishu);
                if ((byJiDuiShu < 1) || (byJiDuiShu > 20))
                {
                    MessageBox.Show("invalid value, please input decimal integer between 1 and 20.");
                    ret = 1;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("invalid value, please input decimal integer between 1 and 20.");
                ret = 1;
            }
            if (ret != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_JiDuiShu.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu.ToString();
                else
                    textBox_JiDuiShu.Text = (string)FindResource("TextBox_JiDuiShu");
            }
            return ret;
        }

        /// <summary>
        /// Only the Enter key triggers validation and the updates. Invalid text stops the handler
        /// after the box has been reset.
        /// </summary>
        public void textBox_JiDuiShu_KeyDown(object sender, KeyEventArgs e)
        {
            int ret = 0;
            if (e.Key == Key.Return)
            {
                ret = 0;
                ret = CheckJiDuiShuValidation();
                if (ret != 0)
                    return;
                HandleJiDuiShuShow();
                if (textBox_LockMinSpeed.IsEnabled == false)
                    ShowLockMinSpeedValue();
                DisplayReverseBrakeSpeedText();
            }
        }

        /// <summary>
        /// Validates, then stores the parsed value in the configuration and refreshes the dependent
        /// speed displays.
        /// </summary>
        public void textBox_JiDuiShu_LostFocus(object sender, RoutedEventArgs e)
        {
            UInt32 dwVal = 0;
            int ret = 0;
            ret = CheckJiDuiShuValidation();
            if (ret != 0)
                return;
            bool flags = false;
            if (m_byIsLoadDefault == 1)
                flags = false;
            else
                flags = true;
            // This parse cannot throw, because validation has just confirmed the text as 1..20.
            byte byVal = byte.Parse(textBox_JiDuiShu.Text);
            m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu = byVal;
            if (textBox_LockMinSpeed.IsEnabled == false)
                ShowLockMinSpeedValue();
            DisplayReverseBrakeSpeedText();
        }

        /// <summary>
        /// Parses the box into the configuration and always returns 0. Callers must validate first,
        /// since invalid text throws here.
        /// </summary>
        private int HandleJiDuiShuShow()
        {
            bool flags = false;
            UInt32 dwVal = 0;
            if (m_byIsLoadDefault == 1)
                flags = false;
            else
                flags = true;
            byte byVal = byte.Parse(textBox_JiDuiShu.Text);
            m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu = byVal;
            return 0;
        }

        /// <summary>
        /// Validates only: text accepted here is not written to the configuration. Bad text is
        /// reset as in CheckJiDuiShuValidation.
        /// </summary>
        public void textBox_DianZu_LostFocus(object sender, RoutedEventArgs e)
        {
            int ret = 0;
            string txtDianzu = textBox_DianZu.Text;
            float fDianZu;
            try
            {
                // float.Parse uses the current culture, so the decimal separator follows the
                // system settings.
                fDianZu = float.Parse(txtDianzu);
                // Both ends are allowed, so 0 and 200 pass while 200.01 fails.
                if ((fDianZu > 200.000) || (fDianZu < 0))
                {
                    MessageBox.Show("invalid value, please input float between 0.0 and 200.00");
                    ret = 1;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show("invalid value, please input float between 0.0 and 200.00.");
                ret = 1;
            }
            if (ret != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_DianZu.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu.ToString();
                else
                    textBox_DianZu.Text = (string)FindResource("TextBox_DianZu");
            }
        }

        /// <summary>
        /// Same check as the handler above, with an inclusive range of 0 to 1, so "1" passes and
        /// "1.5" is reset.
        /// </summary>
        public void textBox_DianGan_LostFocus(object sender, RoutedEventArgs e)
        {
            string txtDiangan = textBox_DianGan.Text;
            int ret = 0;
            float fDianGan;
            try
            {
                fDianGan = float.Parse(txtDiangan);
                if ((fDianGan > 1) || (fDianGan < 0))
                {
                    MessageBox.Show("invalid value, please input float data between 0.00000 and 1.00000.");
                    ret = 1;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show("invalid value, please input float data between 0.00000 and 1.00000.");
                ret = 1;
            }
            if (ret != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_DianGan.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan.ToString();
                else
                    textBox_DianGan.Text = (string)FindResource("TextBox_DianGan");
            }
        }



    }
}
