using NPOI.HSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Threading;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public bool EnumDevice()
        {
            LogCmdErrorInfo("Enum device.");
            // The native layer must enumerate before the count and serial queries below return
            // current data; if it fails, no list is touched.
            if (false == DllDebuggerAPI.DLL_GPL32DownloaderEnumerateDevices())
            {
                return false;
            }
            int i32DevCount, i, i32NandDeviceCount,i32DevSnLen;
            i32DevCount = DllDebuggerAPI.DLL_GPL32DownloaderGetDeviceCount();
            i32NandDeviceCount =  0;
            // i32DevSnLen is the number of serials recorded by earlier calls, and it is compared
            // with the live count below to detect a removal.
            i32DevSnLen = arrDeviceSN.Count();
            LogCmdErrorInfo("Device count: " + i32DevCount);

            // With flag 1, a device that is already recorded means there is nothing to add. With
            // flag 2, an empty list means there is nothing to remove. Both cases return true
            // without touching the UI.
            if (i32Flag == 1 && i32DevSnLen > 0)
                return true;
            if (i32Flag == 2 && i32DevSnLen <= 0)
                return true;

            //this is important, must allocate memory!!!
            StringBuilder srtSnOutput = new StringBuilder();
            // The same builder is refilled by every GetDeviceSerial call in this method, so its
            // text is always the serial last read.
            srtSnOutput.Capacity = 50;
            // Fewer live devices than recorded serials means at least one device has gone. Each
            // recorded serial that differs from the serial read at index i is moved to
            // arrPulloutDeviceSN.
            if (i32DevCount < i32DevSnLen)
            {
                for (i = 0; i < i32DevSnLen; i++)
                {
                    {
                        i32NandDeviceCount = DllDebuggerAPI.DLL_GPL32DownloaderGetDeviceSerial(i, srtSnOutput);
                        int index = 0;
                        // ToArray iterates over a snapshot, so removing szSn from arrDeviceSN
                        // inside the loop does not break the enumeration.
                        foreach (string szSn in arrDeviceSN.ToArray())
                        {
                            // index counts only the matching serials that were kept, so it stays
                            // the position of szSn in arrPortMapInfo once earlier entries are
                            // removed. Example: recorded [A, B] and live serial A; A matches and
                            // index becomes 1, then B uses port entry 1.
                            if (szSn.CompareTo(srtSnOutput.ToString()) == 0)
                            {
                                index++;
                                continue;
                            }

                            arrPulloutDeviceSN.Add(szSn);
                            arrDeviceSN.Remove(szSn);
                            // The hub and port of the removed serial are kept in fields, because
                            // PulloutUSBDevice reads them from there rather than taking them as
                            // arguments. If several serials are removed, the last one's values
                            // remain.
                            m_wHubIndex = arrPortMapInfo.ElementAt(index).wHubIndex;
                            m_wPortIndex = arrPortMapInfo.ElementAt(index).wPortIndex;
                            // arrPortMapInfo is kept parallel to arrDeviceSN, so its entry is
                            // dropped together with the serial.
                            arrPortMapInfo.RemoveAt(index);

                            LogCmdErrorInfo("New SN: " + szSn);
                        }
                    }
                }
            }

            if (i32Flag == 1)
            {
                for (i = 0; i < i32DevCount; i++)
                {
                    // Entries whose work state is not idle are skipped. The ElementAt(i) check
                    // only reads an entry that m_DevList already holds.
                    if (!(m_DevList.Count > i && m_DevList.ElementAt(i).DevWorkState != CDevListItemData.WORKER_STATE.WS_IDLE))
                    {
                        // One list item is created per device index that is not currently busy.
                        CDevListItemData item = new CDevListItemData();
                        try
                        {
                            i32NandDeviceCount = DllDebuggerAPI.DLL_GPL32DownloaderGetDeviceSerial(i, srtSnOutput);
                            LogCmdErrorInfo("Device plugs in. SN: " + srtSnOutput.ToString());
                            // An empty serial aborts the whole enumeration with false; the devices
                            // handled at earlier indices stay recorded.
                            if (srtSnOutput == null || srtSnOutput.Length == 0)
                                return false;
                        }
                        catch (Exception exp)
                        {
                            // If the native call throws, "fail" is appended to whatever the
                            // builder already holds, and that text is recorded as the serial.
                            srtSnOutput.Append("fail");
                        }

                        // The serial is added to arrDeviceSN and m_DevList at the same time, and
                        // arrPortMapInfo follows below. The removal logic above relies on
                        // arrDeviceSN and arrPortMapInfo sharing positions.
                        item.DevWorkState = CDevListItemData.WORKER_STATE.WS_READY;
                        arrDeviceSN.Add(srtSnOutput.ToString());
                        item.m_strDevSN = srtSnOutput.ToString();
                        m_DevList.Add(item);

                        DllDebuggerAPI.S_DevMapInfo sInfo = new DllDebuggerAPI.S_DevMapInfo();
                        // On failure this returns false after the serial and list item have been
                        // added, but before arrPortMapInfo gets its entry.
                        if (false == DllDebuggerAPI.DLL_GPDwnLibGetUSBPortInfoByIdx(i, ref sInfo))
                            return false;
                        arrPortMapInfo.Add(sInfo);
                        string szSN = new string(sInfo.tszDevSN);
                      
                        //same as plugin
                        if (!this.PluginUSBDevice(srtSnOutput.ToString(), sInfo.wHubIndex, sInfo.wPortIndex))
                            return false;

                        // The status bar is rebuilt from scratch in a fixed order: label, state,
                        // time label, time, ellipse (item 4), message (item 5) and footer (item
                        // 6). timer_Tick addresses items 4 and 5 by these positions.
                        statusBar1.Items.Clear();
                        TextBlock tbFirst = new TextBlock();
                        tbFirst.Text = "Device:";
                        tbFirst.Width = 50;
                        tbFirst.HorizontalAlignment = HorizontalAlignment.Left;
                        statusBar1.Items.Add(tbFirst);

                        TextBlock tbFirst1 = new TextBlock();
                        tbFirst1.Text = "Connected";
                        tbFirst1.Width = 70;
                        tbFirst1.HorizontalAlignment = HorizontalAlignment.Left;
                        tbFirst1.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                        statusBar1.Items.Add(tbFirst1);

                        TextBlock tbSecond = new TextBlock();
                        tbSecond.Text = "Elaps Time:";
                        tbSecond.Width = 80;
                        statusBar1.Items.Add(tbSecond);

                        TextBlock tbSecondVal = new TextBlock();
                        tbSecondVal.Text = "00:00:00";
                        tbSecondVal.Width = 80;
                        statusBar1.Items.Add(tbSecondVal);

                        Ellipse elli = new Ellipse();
                        elli.HorizontalAlignment = HorizontalAlignment.Right;
                        elli.VerticalAlignment = VerticalAlignment.Center;
                        elli.Width = 12;
                        elli.Height = 12;
                        // The status bar ellipse starts with the brush of the main indicator, and
                        // timer_Tick keeps the two in step afterwards.
                        elli.Fill = this.flagEllipse.Fill;
                        statusBar1.Items.Add(elli);
                          
                        TextBlock tbThird = new TextBlock();
                        tbThird.Width = 80;
                        // The message cell starts with the current motor status text, and
                        // timer_Tick rewrites it on every tick.
                        tbThird.Text = this.lblMessage.Content.ToString();
                        statusBar1.Items.Add(tbThird);

                        TextBlock tbLast = new TextBlock();
                        tbLast.Text = "All rights reserved. © 2021 Selmerel Tech.";
                        statusBar1.Items.Add(tbLast);

                        this.btn_ReadID.IsEnabled = true;
                        this.btn_WriteID.IsEnabled = true;
                        // m_bFindDev is read by timer_OnTick and timer_OffTick; while it is false
                        // they end a running on/off test.
                        m_bFindDev = true;
                    }
                }
            }

            if (i32Flag == 2)
            {
                // Each pulled-out serial is matched against m_DevList by exact string comparison.
                if (arrPulloutDeviceSN.Count > 0)
                {
                    i = 0;
                    foreach (string szSn in arrPulloutDeviceSN)
                    {
                        i = 0;
                        for (i = 0; i < m_DevList.Count; i++)
                        {
                            if (m_DevList.ElementAt(i).m_strDevSN.CompareTo(szSn) == 0)
                            {

                                if (m_DevList.ElementAt(i).DevWorkState == CDevListItemData.WORKER_STATE.WS_DOINGTASK)
                                {
                                    //wait until the running task has ended
                                    while (m_DevList.ElementAt(i).DevWorkState != CDevListItemData.WORKER_STATE.WS_ENDEDTASK)
                                    {
                                    }
                                    // The device is released with the hub and port saved during
                                    // detection, and its list item is dropped. In this branch the
                                    // status bar is left as it was.
                                    PulloutUSBDevice(szSn);
                                    m_DevList.RemoveAt(i);
                                    LogCmdErrorInfo("Device pulls out.");
                                }
                                else
                                {
                                    // An idle device is released at once, and the status bar is
                                    // rebuilt with the same seven-item layout so timer_Tick's
                                    // positional reads still hold.
                                    PulloutUSBDevice(szSn);
                                    m_DevList.RemoveAt(i);

                                    //change status bar
                                    statusBar1.Items.Clear();
                                    TextBlock tbFirst = new TextBlock();
                                    tbFirst.Text = "Device:";
                                    tbFirst.Width = 50;
                                    statusBar1.Items.Add(tbFirst);

                                    TextBlock tbFirst1 = new TextBlock();
                                    tbFirst1.Text = "Disconnected";
                                    tbFirst1.Width = 80;
                                    statusBar1.Items.Add(tbFirst1);

                                    TextBlock tbSecond = new TextBlock();
                                    tbSecond.Text = "Elaps Time:";
                                    tbSecond.Width = 80;
                                    statusBar1.Items.Add(tbSecond);

                                    TextBlock tbSecondVal = new TextBlock();
                                    tbSecondVal.Text = "00:00:00";
                                    tbSecondVal.Width = 80;
                                    statusBar1.Items.Add(tbSecondVal);

                                    Ellipse elli = new Ellipse();
                                    elli.HorizontalAlignment = HorizontalAlignment.Right;
                                    elli.VerticalAlignment = VerticalAlignment.Center;
                                    elli.Width = 12;
                                    elli.Height = 12;
                                    // Gray marks the disconnected state, in contrast to the
                                    // yellow, green and red that timer_Tick uses.
                                    elli.Fill = Brushes.Gray;
                                    statusBar1.Items.Add(elli);

                                    // The polled fields are reset so that the next timer_Tick
                                    // shows an idle motor, no fault and 0 rpm instead of the last
                                    // values read from the device.
                                    m_byMotorStatus = (byte)CDevListItemData.MOTOR_STATE.MS_IDLE;
                                    m_byFaultStatus = (byte)DllDebuggerAPI.FAULT_CODE.FAULT_NO_ERROR;
                                    m_wRunningSpeed = 0;
                                    this.flagEllipse.Fill = Brushes.Gray;

                                    TextBlock tbThird = new TextBlock();
                                    tbThird.Width = 80;
                                    // The same hex format as timer_Tick is used, e.g. an idle code
                                    // of 0 shows as "0x00".
                                    this.textBox_MotorStatus.Text = "0x" + m_byMotorStatus.ToString("X2");
                                    StringBuilder output = new StringBuilder();
                                    output.Capacity = 30;
                                    GetMotorStatusByIndex(output, this.m_byMotorStatus);
                                    lblMessage.Content = output.ToString();

                                    tbThird.Text = this.lblMessage.Content.ToString();
                                    statusBar1.Items.Add(tbThird);

                                    TextBlock tbLast = new TextBlock();
                                    tbLast.Text = "All rights reserved. © 2021 Selmerel Tech.";
                                    statusBar1.Items.Add(tbLast);

                                }
                            }
                        }
                    }
                }
                // These controls are disabled and m_bFindDev is cleared whenever flag 2 reaches
                // here, even when no serial matched. Clearing m_bFindDev makes the phase timers
                // end any on/off test.
                this.btnDebug.IsEnabled = false;
                this.btnStop.IsEnabled = false;
                this.btn_ReadID.IsEnabled = false;
                this.btn_WriteID.IsEnabled = false;
                this.btn_OnOffTest.IsEnabled = false;

                m_bFindDev = false;
            }
            return true;
        }

        private bool PluginUSBDevice(string lpszDeviceSN, UInt16 wHubIndex, UInt16 wPortIndex)
        {
            bool bStatus = false;
            // The native layer is pointed at the device by its serial before its configuration is
            // loaded. The first step that fails returns false.
            bStatus = DllDebuggerAPI.DLL_GPL32DownloaderSelectDevice(lpszDeviceSN);
            if (!bStatus)
                return false;
            // The config path is relative; InitUserConfig resolves it.
            string szPath = "\\conf\\ET8132Debugger.conf";
            bStatus = InitUserConfig(szPath);
            if (!bStatus)
                return false;

            return true;
        }

        private bool PulloutUSBDevice(string lpszDeviceSN)
        {
            // The hub and port come from m_wHubIndex and m_wPortIndex, which EnumDevice sets when
            // it detects the removal; only the serial is passed as an argument.
            if (false == DllDebuggerAPI.DLL_GPL32DownloadPlugOutDevice(m_wHubIndex, m_wPortIndex, lpszDeviceSN))
                return false;

            return true;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The motor state code is shown as two hex digits, e.g. 5 becomes "0x05". These fields
            // are written by PollDeviceStatus on the worker thread.
            this.textBox_MotorStatus.Text = "0x" + m_byMotorStatus.ToString("X2");
            StringBuilder statusOutput = new StringBuilder();
            statusOutput.Capacity = 30;
            GetMotorStatusByIndex(statusOutput, this.m_byMotorStatus);
            lblMessage.Content = statusOutput.ToString();

            // Item 5 is updated only when the bar holds at least seven items, which is the layout
            // EnumDevice builds.
            if (statusBar1.Items.Count > 6)
            {
                TextBlock tbTemp = (TextBlock)statusBar1.Items.GetItemAt(5);
                tbTemp.Text = this.lblMessage.Content.ToString();
            }
            statusBar1.Items.Refresh();

            // A fault state turns the indicator red. The fault text goes into output, for use as
            // the failure remark, while the text box shows the code in decimal.
            if (m_byMotorStatus == (byte)CDevListItemData.MOTOR_STATE.MS_FAULT)
            {
                this.flagEllipse.Fill = Brushes.Red;
                StringBuilder output = new StringBuilder();
                output.Capacity = 30;
                GetFaultStringByIndex(output, this.m_byFaultStatus);
                textBox_FaultStatus.Text = m_byFaultStatus.ToString();

                if (m_eBtnOptType == E_BtnOptType.eBtn_OPT_ON_OFF_TEST)
                {
                    if (m_byFaultStatus != (byte)DllDebuggerAPI.FAULT_CODE.FAULT_NO_ERROR)
                    {
                        // A failure is counted once for each distinct fault code. Repeated ticks
                        // with the same code are ignored until m_byOldFaultVal is reset, either
                        // when the fault clears or when timer_OffTick starts a new cycle.
                        if (m_byOldFaultVal != m_byFaultStatus)
                        {
                            // The (ushort) cast wraps the count, so 65535 + 1 becomes 0.
                            m_sMotorParamCfg.m_sOnOffTestCfg.wFailCnt  = (ushort)(m_sMotorParamCfg.m_sOnOffTestCfg.wFailCnt + 0x01);
                            textBox_FailCnt.Text = m_sMotorParamCfg.m_sOnOffTestCfg.wFailCnt.ToString();
                            // The cycle number at the moment of failure is kept for the record
                            // written below.
                            m_wFailRealCnt = m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt;
                            m_byOldFaultVal = m_byFaultStatus;
                            
                            OutputDebugString("old_val"+ m_byOldFaultVal.ToString());
                            
                            // Speed control 0 is written to the device by ExecuteDebugOperation as
                            // soon as a new fault is counted.
                            byte byVal = 0x00;
                            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = byVal;

                            int ret = ExecuteDebugOperation();
                            string szPath = m_strFilePath;
                            m_strFailRemark = output.ToString();
                            OutputDebugString(m_strFailRemark);
                            // One record per counted failure. The write above has cleared
                            // m_byFaultStatus, so the code is taken from m_byOldFaultVal.
                            m_OnOffTestRecordS = new ParamStructureDef.S_OnOffTestRecordCfg();
                            m_OnOffTestRecordS.wExecutedCnt = m_wFailRealCnt;
                            m_OnOffTestRecordS.byFaultCode = m_byOldFaultVal;
                            m_OnOffTestRecordS.strFailRemark = m_strFailRemark;
                            m_OnOffTestRecordS.dtTime = DateTime.Now;
                            m_OnOffTestTotalList.Add(m_OnOffTestRecordS);
                            // The whole record list, including this record, is rewritten to
                            // m_strFilePath on every counted failure.
                            SaveAsExcel(szPath);
                        }
                    }
                    else
                    {
                        // Once the fault code reads as no error, the next fault is counted again,
                        // even if it has the same code.
                        m_byOldFaultVal = (byte)DllDebuggerAPI.FAULT_CODE.FAULT_NO_ERROR;
                        OutputDebugString("clear old_val");
                    }
                }  
            }
            else
            {
                // Without a fault, the indicator turns green only while the motor reports a speed;
                // otherwise it keeps its current colour.
                if (m_wRunningSpeed != 0)
                    this.flagEllipse.Fill = Brushes.YellowGreen;
                StringBuilder output = new StringBuilder();
                output.Capacity = 30;
                GetFaultStringByIndex(output, this.m_byFaultStatus);
                textBox_FaultStatus.Text = m_byFaultStatus.ToString();
            }

            // The raw speed is a fraction of 32768 scaled by m_fMotorSpeedBase and truncated.
            // Example: a speed of 16384 with a base of 3000 gives 0.5 × 3000 = 1500 rpm; 32768
            // gives the base itself.
            UInt32 rpm = (UInt32)(((float)m_wRunningSpeed / (32768.0f)) * m_fMotorSpeedBase);

            if (rpm == 0 && m_byMotorStatus == (byte)CDevListItemData.MOTOR_STATE.MS_IDLE)
            {
                OutputDebugString("timer_spd=0_motorSta=0\r\n");
                /*
                 * FG may be scrambled some times if tick is too late
                 * when the motor is stopped, the fg stops in the 1 second period, which make running speed be zero.
                */
                string fgStatus = "ms" + m_byMotorStatus.ToString();
                string fgSpeed = "rs" + m_wRunningSpeed.ToString();
                string plug = fgStatus + fgSpeed;

                // The countdown runs only while myStoryboard is set. From a count of N it takes N
                // ticks: the tick that finds 1 stops the animation, and the counter is set to 6
                // and then decremented to 5.
                if (myStoryboard != null)
                {
                    if (m_byFlagEllipseStopCnt > 0)
                    {
                        if (1 == m_byFlagEllipseStopCnt)
                        {
                            flagEllipse.Fill = Brushes.Yellow;
                            // Removing the storyboard from the element drops its animated value,
                            // so the Yellow set just above becomes visible. Setting myStoryboard
                            // to null keeps the countdown from running again.
                            myStoryboard.Remove(flagEllipse);
                            myStoryboard = null;
                            m_byFlagEllipseStopCnt = 6;

                            // The status bar copy of the indicator, at item 4, is turned yellow to
                            // match.
                            Ellipse myEllipse = (Ellipse)statusBar1.Items.GetItemAt(4);
                            myEllipse.Fill = Brushes.Yellow;

                            TextBlock tbThird = (TextBlock)statusBar1.Items.GetItemAt(5);
                            tbThird.Text = lblMessage.Content.ToString();
                            statusBar1.Items.Refresh();

                            // After an over-current or invalid-load fault, neither the delay nor
                            // the counter reset below happens.
                            if (m_byPreFaultCode != (byte)DllDebuggerAPI.FAULT_CODE.FAULT_OVER_CURRENT &&
                                m_byPreFaultCode != (byte)DllDebuggerAPI.FAULT_CODE.FAULT_INVALID_LOAD)
                            {
                                // A pending start delay is used up once and blocks the UI thread
                                // for 1.5 s. Otherwise _sTotalStepCnt is reset to 0, which makes
                                // PollDeviceStatus stop reading registers.
                                if (m_byStartTimeDelay != 0)
                                {
                                    m_byStartTimeDelay = 0;
                                    Thread.Sleep(1500);
                                }
                                else
                                    DllDebuggerAPI._sTotalStepCnt = 0;

                                OutputDebugString("timer_totalCnt=0\r\n");
                            }
                        }
                        m_byFlagEllipseStopCnt--;
                    }
                    else
                    {
                        // The counter is at zero while a storyboard is still set; an idle motor
                        // then only turns the fill yellow.
                        if (m_byMotorStatus == (byte)CDevListItemData.MOTOR_STATE.MS_IDLE)
                        {
                            OutputDebugString("timer_motorIdle\r\n");
                           
                            flagEllipse.Fill = Brushes.Yellow;
                        }
                    }
                }
            }
                
            // On every tick the status bar ellipse, which must be an Ellipse at item 4, takes the
            // main indicator's brush, so the two stay in step whatever branch ran above.
            Ellipse myEllipseEnd = (Ellipse)statusBar1.Items.GetItemAt(4);
            myEllipseEnd.Fill = this.flagEllipse.Fill;

            statusBar1.Items.Refresh();
            
            textBox_TargetSpeed.Text = rpm.ToString();

            string szHex;

            // Each register is shown as four uppercase hex digits, e.g. 255 becomes "0x00FF". The
            // values are the ones PollDeviceStatus last decoded.
            szHex = string.Format("0x{0:X4}", this.m_wTheta);
            this.textBox_THETA.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wOmega);
            this.textBox_OMEGA.Text = szHex;


            szHex = string.Format("0x{0:X4}", this.m_wUDCVal);
            textBox_UDC.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wIPDPositionVal);
            this.textBox_IPDPOSITION.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wWOUTVal);
            this.textBox_WOUT.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wUQVal);
            this.textBox_UQ.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wUDVal);
            this.textBox_UD.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wIA_MaxVal);
            textBox_IA_MAX.Text = szHex;
            szHex = string.Format("0x{0:X4}", this.m_wIB_MaxVal);
            this.textBox_IB_MAX.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wIC_MaxVal);
            this.textBox_IC_MAX.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wIA_ARefVal);
            this.textBox_IA_AREF.Text = szHex;


            szHex = string.Format("0x{0:X4}", this.m_wIB_ARefVal);
            this.textBox_IB_AREF.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wIC_ARefVal);
            this.textBox_IC_AREF.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wEmfVal);
            this.textBox_EMF.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wPwmReal);
            this.textBox_PWM_REAL.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wIQFDBVal);
            this.textBox_IQFDB.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wTimArrVal);
            this.textBox_tim_arr.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wTrip);
            this.textBox_ITRIP.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wPower);
            this.textBox_POWER.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wHallOmega);
            this.textBox_HallOmega.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wRsv);
            this.textBox_RSV.Text = szHex;

            szHex = string.Format("0x{0:X4}", this.m_wSpdCtrl);
            this.textBox_StatusReg_SpdCtrl.Text = szHex;
        }

        /// <summary>
        /// Body of timeThread, started by the first on/off test and serving every test after it.
        /// It only watches the flags the test button sets; each new test is handed to
        /// BeginOnOffCycle on the UI thread. It ends once the window is marked closing.
        /// </summary>
        private void DispatcherThread()
        {
            // Volatile reads make the loop see flags set on the UI thread without caching them.
            while (!Volatile.Read(ref m_isWindowClosing))
            {
                if (Volatile.Read(ref m_bStartFlag) && !Volatile.Read(ref m_bFinishedTest)
                    && !Volatile.Read(ref m_bCanceled))
                {
                    // The start flag is cleared before the call is queued, so one press of the
                    // test button yields exactly one BeginOnOffCycle call.
                    m_bStartFlag = false;
                    // BeginInvoke queues the call for the UI thread, where the dispatcher timers
                    // and controls are owned, and does not wait for it to run.
                    Dispatcher.BeginInvoke(new Action(BeginOnOffCycle));
                }
                // The flags are checked every 50 ms, so a test starts up to about 50 ms after the
                // button sets the flag.
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// UI thread. The test button has already written the start duty, so only the timing of
        /// the first ON phase starts here.
        /// </summary>
        private void BeginOnOffCycle()
        {
            // Stop may have come before this call.
            if (m_bCanceled || m_bFinishedTest)
                return;
            // One .xls per test: the records of an earlier test are dropped.
            m_OnOffTestTotalList.Clear();
            // Both phase timers are stopped first, so a phase left over from an earlier test
            // cannot fire into this one.
            OffTimer.Stop();
            OnTimer.Stop();
            // A count that is already complete ends the test without an ON phase. Example: 10 of
            // 10 cycles executed, or a total of 0.
            if (m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt >= m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt)
            {
                EndOnOffTest();
                return;
            }
            OnTimer.Start();
        }

        /// <summary>
        /// The ON phase is over: the stop duty is written and the OFF phase timed. The timer is
        /// stopped first, as a message box in ExecuteDebugOpt keeps the timers ticking.
        /// </summary>
        private void timer_OnTick(object sender, EventArgs e)
        {
            // Stopping the timer makes each ON phase fire once; timer_OffTick starts it again for
            // the next cycle.
            OnTimer.Stop();
            // ExecuteStopOperation and a pulled-out device leave the phase timers running.
            if (m_bCanceled || m_bFinishedTest || !m_bFindDev)
            {
                EndOnOffTest();
                return;
            }
            // A failed write is logged to the CSV by ExecuteDebugOpt; the test goes on.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty;
            ExecuteDebugOperation();
            OffTimer.Start();
        }

        /// <summary>
        /// The OFF phase is over, so one cycle is done. The test ends at the total count;
        /// otherwise the start duty is written and the next ON phase timed.
        /// </summary>
        private void timer_OffTick(object sender, EventArgs e)
        {
            // The cycle counter advances only here, so a cycle is counted when its OFF phase ends.
            OffTimer.Stop();
            if (m_bCanceled || m_bFinishedTest || !m_bFindDev)
            {
                EndOnOffTest();
                return;
            }
            // The (ushort) cast wraps 65535 to 0.
            m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt = (ushort)(m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt + 0x01);
            ushort wVal = m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt;
            textBox_DoneCnt.Text = wVal.ToString();
            // Example: with a total of 3, the third OFF tick brings the count to 3 and ends the
            // test without writing the start duty again.
            if (wVal >= m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt)
            {
                EndOnOffTest();
                return;
            }
            // A new cycle: the same fault code in it counts as a new failure.
            m_byOldFaultVal = (byte)DllDebuggerAPI.FAULT_CODE.FAULT_NO_ERROR;
            // The start duty is written before OnTimer starts, so each ON phase begins with the
            // motor commanded to run.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty;
            ExecuteDebugOperation();
            OnTimer.Start();
        }

        /// <summary>
        /// Stops the phase timers and ends the test the way the Stop button does, unless Stop or
        /// the closing window has already ended it.
        /// </summary>
        private void EndOnOffTest()
        {
            // Both timers are stopped whatever ended the test, so no further phase can fire.
            OnTimer.Stop();
            OffTimer.Stop();
            if (!m_bCanceled && !m_bFinishedTest)
            {
                // Setting the stop type also ends failure counting in timer_Tick, which counts
                // only while the type is the on/off test.
                m_eBtnOptType = E_BtnOptType.eBtn_OPT_STOP;
                ExecuteStopOperation();
            }
            // Marking the test finished makes DispatcherThread, BeginOnOffCycle and the phase
            // ticks ignore it. Repeated calls therefore run ExecuteStopOperation only once.
            m_bFinishedTest = true;
        }

        private void OnOffTimer_Tick(object sender, EventArgs e)
        {
            // Nothing starts OnOffTimer or gives it an interval; the phases run on OnTimer/OffTimer.
        }

        private void readTimer_Tick(object sender, EventArgs e)
        {
            // Nothing starts readTimer; the device status is read by the background worker.
        }

        /// <summary>
        /// Writes the fault records of the current on/off test to the .xls at path, rewriting the
        /// whole file each time (an .xls cannot be appended). A file error, e.g. the file open in
        /// Excel, is logged and the test goes on.
        /// </summary>
        private void SaveAsExcel(string path)
        {
            // Without a path nothing is written, and the records stay in memory.
            if (string.IsNullOrEmpty(path))
                return;
            try
            {
                // Nothing else creates the log folder.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));

                // The columns follow the CSV fault log of RecordOnOffError2CSV.
                HSSFWorkbook workbook = new HSSFWorkbook();
                var sheet = workbook.CreateSheet("OnOffTest");
                var row = sheet.CreateRow(0);
                // Row 0 holds the headers, and record i goes to row i + 1.
                string[] strTitles = { "Time", "ExeCnt", "Desc", "Fault Code" };
                for (int i = 0; i < strTitles.Length; i++)
                {
                    row.CreateCell(i).SetCellValue(strTitles[i]);
                }
                for (int i = 0; i < m_OnOffTestTotalList.Count; i++)
                {
                    ParamStructureDef.S_OnOffTestRecordCfg sRecord = m_OnOffTestTotalList[i];
                    row = sheet.CreateRow(i + 1);
                    // The time is stored as formatted text; the count and fault code become
                    // numeric cells.
                    row.CreateCell(0).SetCellValue(sRecord.dtTime.ToString("yyyy/MM/dd HH:mm:ss"));
                    row.CreateCell(1).SetCellValue(sRecord.wExecutedCnt);
                    row.CreateCell(2).SetCellValue(sRecord.strFailRemark);
                    row.CreateCell(3).SetCellValue(sRecord.byFaultCode);
                }
                // FileMode.Create replaces any existing file, so the sheet always holds exactly
                // the current record list. The using block closes the stream after the workbook is
                // written.
                using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    workbook.Write(fs);
                }
            }
            catch (Exception e)
            {
                // The message is logged and not rethrown, so timer_Tick carries on.
                LogCmdErrorInfo("save excel fail: " + e.Message);
            }
        }

        /// <summary>
        /// Background polling loop. e.Argument must be an int. Returns 2 if
        /// setting the operation type fails, -1 on cancellation, 1 on communication failure, and
        /// otherwise the last status code.
        /// </summary>
        private int PollDeviceStatus(object sender, DoWorkEventArgs e)
        {
            int n = (int)e.Argument;
            int i32Ret = 0;
            byte byVal = 0;
            // The fault marker is reset at the start of each polling run, so a fault from an
            // earlier run does not affect this one.
            m_byFaultCnt = 0;

            DllDebuggerAPI.S_ByteArrayDef sEntity;
            sEntity = new DllDebuggerAPI.S_ByteArrayDef();
            // The 64-byte buffer holds the 44-byte status block read below. The 2-byte read uses
            // the same buffer and is overwritten by it.
            sEntity.byStatusBuf = new byte[64];
            byte byTypeDwn = (byte)DllDebuggerAPI.OPT_TYPE_DWN.DOWNLOAD_FIRMWARE;
            byte byTypeImg = (byte)DllDebuggerAPI.ID_SEL_BIN.SEL_FAAND_BIN;
            // A failure here returns 2 before any register is read.
            bool bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byTypeDwn, byTypeImg);
            if (!bRet)
            {
                i32Ret = 2;
                return i32Ret;
            }

            DllDebuggerAPI.S_PreReg sReg;
            sReg = new DllDebuggerAPI.S_PreReg();
            sReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];

            // The status registers are cleared once, before the first pass.
            ClearStatusReg();

            // The loop has no bound; it ends only through a return on cancellation or a break when
            // communication fails.
            for (int i = 0; ; i++)
            {
                OutputDebugString("While true\r\n");
                try
                {
                    // Cancellation is checked at the start of every pass. Setting e.Cancel marks
                    // the worker's result as cancelled.
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        return -1;
                    }

                    UInt32 wAddr = 64;
                    // The first recorded serial is addressed, or a fixed name when arrDeviceSN is
                    // empty.
                    int i32DevCnt = arrDeviceSN.Count;

                    String szSN;

                    if(0 != i32DevCnt)
                        szSN = arrDeviceSN.First();
                    else
                        szSN = "Selmerel Device1";
                    // Registers are read only while _sTotalStepCnt is positive. While it is zero,
                    // i32Ret stays 0 and the values decoded below come from the last filled buffer.
                    if (DllDebuggerAPI._sTotalStepCnt > 0)
                    {
                        wAddr = 2;
                        i32Ret = DllDebuggerAPI.DLL_GPLB32DownloaderGetNandID(szSN, wAddr, ref sEntity, 2);
                        if (i32Ret == 0)
                        {
                            // The two bytes form a big-endian value, e.g. 0x12 then 0x34 gives
                            // 0x1234. On a failed read m_wSpdCtrl keeps its previous value.
                            m_wSpdCtrl = (UInt16)(sEntity.byStatusBuf[0] << 8);
                            m_wSpdCtrl |= sEntity.byStatusBuf[1];
                        }
                        // Address 64 is used for the 44-byte status block that is decoded below.
                        wAddr = 64;
                        // Up to three read passes. The second pass (j == 1) rescans the I2C
                        // address while the chip reports COMM_FAIL, and leaves with i32Ret = 1.
                        for (int j = 0; j < 3; j++)
                        {
                            i32Ret = DllDebuggerAPI.DLL_GPLB32DownloaderGetNandID(szSN, wAddr, ref sEntity, 44);
                            if (i32Ret != 0)
                            {
                                // RestoreReadThread runs before the message box, and
                                // MessageBox.Show blocks this worker until the user dismisses it.
                                RestoreReadThread();
                                MessageBox.Show("usb communication fail.", "CF");
                                // These breaks leave only the j loop. i32Ret = 1 then makes the outer
                                // check stop polling.
                                i32Ret = 1;
                                break;
                            }

                            // The status is preset to COMM_FAIL, so only a GetCommStatusCmd call
                            // that reports success moves the loop on.
                            m_byCommunicationStatus = (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL;
                            sReg.byRegisterNum = 2;
                            sReg.adwRegVal[0] = 0;
                            sReg.adwRegVal[1] = 1;
                            i32Ret = GetCommStatusCmd();
                            if (i32Ret != 0)
                            {
                                RestoreReadThread();
                                OutputDebugString("While--ret!=0--2\r\n");
                                MessageBox.Show("usb communication fail.", "CF Comm");
                                i32Ret = 1;
                                break;
                            }

                            // A COMM_FAIL status on pass 0 simply reads again. A third pass runs
                            // only after the scan on pass 1 succeeds and the status no longer
                            // reads COMM_FAIL.
                            if (m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)
                            {
                                if (j == 1)
                                {
                                    i32Ret = ScanI2CAddrDevID();
                                    if (i32Ret != 0)
                                    {
                                        // The message box is skipped while m_isCmdOpera is set;
                                        // polling still stops.
                                        if (!m_isCmdOpera)
                                        {
                                            MessageBox.Show("usb communication fail.", "CF Scan");
                                        }

                                        i32Ret = 1;
                                        break;
                                    }

                                    if (m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)
                                    {
                                        // A scan that succeeds while the chip still reports
                                        // COMM_FAIL also sets i32Ret = 1, and that too ends the
                                        // outer loop.
                                        i32Ret = 1;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    // A pass counts as good only when the reads left i32Ret at 0. i32PollOk
                    // records the result for other code, and a failure leaves the loop so the
                    // method returns 1.
                    if (i32Ret == 0)
                    {
                        i32Ret = 0;
                        i32PollOk = 1;
                    }
                    else
                    {

                        OutputDebugString("While--ret!=0--3\r\n");
                        i32Ret = 1;
                        i32PollOk = 0;
                        break;
                    }
                   
                    // Bytes 0 and 1 are the motor state and fault codes. Every later pair is a
                    // big-endian 16-bit value; e.g. bytes 4 and 5 of 0x40 and 0x00 give a speed of
                    // 16384, which timer_Tick shows as half the speed base.
                    this.m_byMotorStatus = sEntity.byStatusBuf[0];
                    this.m_byFaultStatus = sEntity.byStatusBuf[1];

                    this.m_wRunningSpeed = sEntity.byStatusBuf[4];
                    this.m_wRunningSpeed = (UInt16)((this.m_wRunningSpeed << 8) |sEntity.byStatusBuf[5]);
                    // Omega mirrors the running speed and is not read from a separate pair.
                    this.m_wOmega = this.m_wRunningSpeed;

                    this.m_wTheta = sEntity.byStatusBuf[2];
                    this.m_wTheta = (UInt16)((this.m_wTheta << 8) | sEntity.byStatusBuf[3]);

                    this.m_wUDCVal = sEntity.byStatusBuf[6];
                    this.m_wUDCVal = (UInt16)((this.m_wUDCVal << 8) | sEntity.byStatusBuf[7]);

                    this.m_wIPDPositionVal = sEntity.byStatusBuf[8];
                    this.m_wIPDPositionVal = (UInt16)((this.m_wIPDPositionVal << 8) | sEntity.byStatusBuf[9]);

                    this.m_wWOUTVal = sEntity.byStatusBuf[10];
                    this.m_wWOUTVal = (UInt16)((this.m_wWOUTVal << 8) | sEntity.byStatusBuf[11]);

                    this.m_wUQVal = sEntity.byStatusBuf[12];
                    this.m_wUQVal = (UInt16)((this.m_wUQVal << 8) | sEntity.byStatusBuf[13]);

                    this.m_wUDVal = sEntity.byStatusBuf[14];
                    this.m_wUDVal = (UInt16)((this.m_wUDVal << 8) | sEntity.byStatusBuf[15]);

                    this.m_wIA_MaxVal = sEntity.byStatusBuf[16];
                    this.m_wIA_MaxVal = (UInt16)((this.m_wIA_MaxVal << 8) | sEntity.byStatusBuf[17]);

                    this.m_wIB_MaxVal = sEntity.byStatusBuf[18];
                    this.m_wIB_MaxVal = (UInt16)((this.m_wIB_MaxVal << 8) | sEntity.byStatusBuf[19]);

                    this.m_wIC_MaxVal = sEntity.byStatusBuf[20];
                    this.m_wIC_MaxVal = (UInt16)((this.m_wIC_MaxVal << 8) | sEntity.byStatusBuf[21]);

                    this.m_wIA_ARefVal = sEntity.byStatusBuf[22];
                    this.m_wIA_ARefVal = (UInt16)((this.m_wIA_ARefVal << 8) | sEntity.byStatusBuf[23]);

                    this.m_wIB_ARefVal = sEntity.byStatusBuf[24];
                    this.m_wIB_ARefVal = (UInt16)((this.m_wIB_ARefVal << 8) | sEntity.byStatusBuf[25]);

                    this.m_wIC_ARefVal = sEntity.byStatusBuf[26];
                    this.m_wIC_ARefVal = (UInt16)((this.m_wIC_ARefVal << 8) | sEntity.byStatusBuf[27]);

                    this.m_wEmfVal = sEntity.byStatusBuf[28];
                    this.m_wEmfVal = (UInt16)((this.m_wEmfVal << 8) | sEntity.byStatusBuf[29]);

                    this.m_wPwmReal = sEntity.byStatusBuf[30];
                    this.m_wPwmReal = (UInt16)((this.m_wPwmReal << 8) | sEntity.byStatusBuf[31]);

                    this.m_wIQFDBVal = sEntity.byStatusBuf[32];
                    this.m_wIQFDBVal = (UInt16)((this.m_wIQFDBVal << 8) | sEntity.byStatusBuf[33]);

                    this.m_wTimArrVal = sEntity.byStatusBuf[34];
                    this.m_wTimArrVal = (UInt16)((this.m_wTimArrVal << 8) | sEntity.byStatusBuf[35]);

                    this.m_wTrip = sEntity.byStatusBuf[36];
                    this.m_wTrip = (UInt16)((this.m_wTrip << 8) | sEntity.byStatusBuf[37]);

                    this.m_wPower = sEntity.byStatusBuf[38];
                    this.m_wPower = (UInt16)((this.m_wPower << 8) | sEntity.byStatusBuf[39]);

                    this.m_wHallOmega = sEntity.byStatusBuf[40];
                    this.m_wHallOmega = (UInt16)((this.m_wHallOmega << 8) | sEntity.byStatusBuf[41]);

                    this.m_wRsv = sEntity.byStatusBuf[42];
                    // Bytes 42 and 43 are the last pair of the 44 bytes read.
                    this.m_wRsv = (UInt16)((this.m_wRsv << 8) | sEntity.byStatusBuf[43]);

                    // A fault seen on an earlier pass with zero speed now sets i32Ret to 1. The fault
                    // check below resets it to 0 while the motor still reports a fault, and that
                    // value is what the method returns.
                    if (m_byFaultCnt == 1 && m_wRunningSpeed == 0)
                    {
                        OutputDebugString("While--ret!=0--4\r\n");
                        i32Ret = 1;
                    }

                    if (m_byMotorStatus == (byte)CDevListItemData.MOTOR_STATE.MS_FAULT)
                    {
                        OutputDebugString("While--ms fault\r\n");
                        i32Ret = 0;

                        if (m_byFaultStatus == (byte)DllDebuggerAPI.FAULT_CODE.FAULT_INVALID_LOAD ||
                            m_byFaultStatus == (byte)DllDebuggerAPI.FAULT_CODE.FAULT_OVER_CURRENT)
                        {
                            OutputDebugString("While--U/O vol\r\n");
                            // A fault delays the next pass: 800 ms for invalid-load or
                            // over-current faults, 5 s for any other code.
                            Thread.Sleep(800);
                        }
                        else
                        {
                            Thread.Sleep(5000);
                        }

                        // The fault marker feeds the check above on the next pass, and
                        // m_byPreFaultCode is what timer_Tick checks before it resets
                        // _sTotalStepCnt.
                        m_byFaultCnt = 1;
                        m_byPreFaultCode = m_byFaultStatus;
                    }
                }
                catch (Exception)
                {
                }
            }
            // This is reached only through a break from the polling loop; i32Ret is 1 unless a
            // fault pass reset it to 0.
            return i32Ret;
        }
    }
}
