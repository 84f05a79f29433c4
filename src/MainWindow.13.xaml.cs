/*
 * Runs the verify, erase and open actions of the main window against a device reached through
 * DllDebuggerAPI. Each device step sets a mode with DLL_GPLB32SetOptType and then sends
 * DLL_FT8215CmdPassThrough with a command code and an S_PreReg block. Opening a bin file loads it
 * into m_byREfuseBitArr, computes crc16 over bytes 128 to 875 and shows the result in
 * label_SrcCrc. Verify reads that same range back from the device in HandleVerifyFlow, stores its
 * crc16 in m_wTgtSrcVal and lets CompreCrcVal compare the two values. Erase clears the 748-byte
 * range through ChipErase1. m_wDownloadFlag records each outcome (0 reset, 1 success, 2 mismatch
 * or erase failure), and every action rebuilds the status bar from scratch.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Threading;




namespace IxbeZo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        ///////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// btn Verify Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Verify_Click(object sender, RoutedEventArgs e)
        {
            // i is shared by the clearing loop and both buffer-copy loops below. nRst carries each
            // device call's result, and a nonzero value ends the verify.
            int i = 0;
            int nRst;
            // A disabled Read ID button is treated as "no device connected", so nothing is sent
            // and m_wDownloadFlag keeps its previous value.
            if (btn_ReadID.IsEnabled == false)
            {
                string strTmp = "Please connect device...";
                LogCmdErrorInfo(strTmp);
                // In quiet mode the warning goes only to the log, so automated runs are not
                // blocked by a dialog.
                if (m_isQuietMode == false)
                {
                    MessageBox.Show(strTmp, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                // Both arrays are sized to MAX_REG_NUM because later steps index them by the
                // register count and by offsets up to 1 + 110.
                DllDebuggerAPI.S_PreReg sPreReg;
                sPreReg = new DllDebuggerAPI.S_PreReg();
                sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
                sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];

                /////device exit read mode
                byte byDataType = 2;
                byte byAdminStart = 49;
                bool bCmdSucceed = false;
                // Sets mode 49 with data type 2, then sends pass-through command 7 with one zero
                // register. The flow goes on whatever this step returns, because bCmdSucceed and
                // nRst are both reassigned further down.
                bCmdSucceed = DllDebuggerAPI.DLL_GPLB32SetOptType(byAdminStart, byDataType);
                sPreReg.byRegisterNum = 1;
                sPreReg.adwRegAdd[0] = 0;
                sPreReg.adwRegVal[0] = 0;
                nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(7, ref sPreReg);

                /////////////////////////////////////////////////////////////////////////////////////
                //check code file is empty or not
                string strfilepath = textBox_CodeFile.Text;
                // Only an empty path stops the verify here. The path is not read again, because
                // the reference CRC was already taken from the file when it was opened.
                if (strfilepath.Length == 0)
                {
                    string strTmp = "Code file is empty. Please generate or open a file first.";
                    LogCmdErrorInfo(strTmp);
                    if (m_isQuietMode == false)
                    {
                        MessageBox.Show(strTmp, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    return;
                }

                LogCmdErrorInfo("Verify begin.");
                LogCmdErrorInfo("dwnflag1: " + m_wDownloadFlag);
                ////////////////////////////////////////////////////////////////////////////////////////
                //enter read flash admin read mode
                nRst = 0;
                OutputDebugString("38");

                SurspendReadThread();

                // A nonzero result from StopMotorFlow ends the verify with no message from this
                // method. m_wDownloadFlag is not reset yet, so it keeps the value from the
                // previous action.
                nRst = StopMotorFlow();
                if (nRst != 0)
                {
                    return;
                }

                ClearWriteEfuseStatus();
                // The flag is reset to 0 before any read, so every failed read below leaves it at
                // 0. Only the CRC comparison sets it to 1 (match) or 2 (mismatch).
                m_wDownloadFlag = 0;
                System.Threading.Thread.Sleep(50);
                /*****************StatusBar begin*****************/
                statusBar1.Items.Clear();

                // 添加工作状态到状态栏
                TextBlock textBlockWkStatus = new TextBlock();
                textBlockWkStatus.Text = "Device:";
                textBlockWkStatus.Width = 50;
                textBlockWkStatus.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                statusBar1.Items.Add(textBlockWkStatus);

                // 添加update状态到状态栏
                TextBlock textBlockUpdateSts = new TextBlock();
                textBlockUpdateSts.Text = "reading efuse...";
                textBlockUpdateSts.Width = 80;
                textBlockUpdateSts.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textBlockUpdateSts.VerticalAlignment = VerticalAlignment.Stretch;
                statusBar1.Items.Add(textBlockUpdateSts);

                // 添加计时器到状态栏
                TextBlock textBlockTime = new TextBlock();
                textBlockTime.Text = "Elaps Time:";
                textBlockTime.Width = 80;
                statusBar1.Items.Add(textBlockTime);

                TextBlock textTimer = new TextBlock();
                textTimer.Text = "00:00:00";
                textTimer.Width = 80;
                statusBar1.Items.Add(textTimer);

                // 添加灯图标到状态栏
                Ellipse ellipseStatus = new Ellipse();
                ellipseStatus.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                ellipseStatus.VerticalAlignment = VerticalAlignment.Center;
                ellipseStatus.Width = 12;
                ellipseStatus.Height = 12;
                // The light copies the current fill of flagEllipse, so it starts in whatever
                // colour that indicator already shows.
                ellipseStatus.Fill = flagEllipse.Fill;
                statusBar1.Items.Add(ellipseStatus);

                // 添加Motor状态到状态栏
                TextBlock textBlockMotorStatus = new TextBlock();
                textBlockMotorStatus.Text = lblMessage.Content.ToString();
                textBlockMotorStatus.Width = 80;
                statusBar1.Items.Add(textBlockMotorStatus);

                // 添加滑动条到状态栏
                ProgressBar progressBarUpdateStatus = new ProgressBar();
                progressBarUpdateStatus.Width = 480;
                progressBarUpdateStatus.Height = 20;
                Duration duration1 = new Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation animation = new DoubleAnimation(20, duration1);
                // The bar animates from its current value to 20 over one second.
                progressBarUpdateStatus.BeginAnimation(ProgressBar.ValueProperty, animation);

                ToolTip toolTip1 = new ToolTip();
                toolTip1.Content = "reading: 20%";
                progressBarUpdateStatus.ToolTip = toolTip1;

                statusBar1.Items.Add(progressBarUpdateStatus);
                dtBeginTime = DateTime.Now;

                //Update Status
                // Index 6 is the progress bar because of the order the items were added above: 0
                // device label, 1 state, 2 time label, 3 timer, 4 light, 5 motor text, 6 progress
                // bar. Reordering those additions breaks this cast and the ones below.
                ProgressBar progressBarx = (ProgressBar)statusBar1.Items.GetItemAt(6);
                Duration duration2 = new Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation animation2 = new DoubleAnimation(40, duration2);
                // A new BeginAnimation on the same property replaces the running one, so the bar
                // moves on toward 40 from wherever the first animation had got to.
                progressBarx.BeginAnimation(ProgressBar.ValueProperty, animation2);

                ToolTip toolTip2 = new ToolTip();
                toolTip2.Content = "reading efs:60%";
                progressBarx.ToolTip = toolTip2;

                statusBar1.Items.Refresh();

                ////////////////////////////////////////////////////////////////////////////
                // read admin flash cfs p40-p81--106byte
                this.sPreReg.byRegisterNum = 50;/////106
                for (i = 0; i < this.sPreReg.byRegisterNum; i++)
                {
                    sPreReg.adwRegAdd[i] = 0;
                    sPreReg.adwRegVal[i] = 0;
                }

                ////device exit blash reading mode
                byDataType = 2;
                byAdminStart = 1;
                // Sets mode 1 with data type 2 and reads the single register at 0xF4 with
                // pass-through command 0. Only the low byte of the returned word is kept.
                bCmdSucceed = DllDebuggerAPI.DLL_GPLB32SetOptType(byAdminStart, byDataType);
                sPreReg.byRegisterNum = 1;
                sPreReg.adwRegAdd[0] = 0xF4;/////0xF4--cfs; 0xF6--calw; 0xF8---CRC
                sPreReg.adwRegVal[0] = 0;
                nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
                byte byBackupF4 = (byte)(sPreReg.adwRegVal[0]);

                //device enter admin read mode
                byDataType = 5;
                byAdminStart = 5;
                // Mode 5 with data type 5 is the same setting HandleVerifyFlow uses before its
                // first read.
                bCmdSucceed = DllDebuggerAPI.DLL_GPLB32SetOptType(byAdminStart, byDataType);

                if (bCmdSucceed == false)
                {
                    // When the mode switch fails, the whole read branch is skipped and the handler
                    // ends silently with m_wDownloadFlag at 0.
                    nRst = 2;///
                }
                else
                {
                    // 110 bytes are read from address 0, and a second copy of them is kept at
                    // offset 896. This matches the layout HandleVerifyFlow builds.
                    UInt16 wBflashLen = 110;///
                    UInt16 wBflashAddMsw = 0;
                    UInt16 wBackflashAdd = 896;///b08(224+108)--2K
                    ////send cmd--read bflash
                    sPreReg.adwRegAdd[0] = 0;
                    // The request word packs the high address word above the length. With
                    // wBflashAddMsw = 0 and wBflashLen = 110 it is (0 << 16) + 110 = 110.
                    sPreReg.adwRegVal[0] = (uint)((wBflashAddMsw << 16) + wBflashLen);
                    nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
                    if (nRst != 0)
                    {
                        string strErrMsg = "Read bflash Fail...";
                        LogCmdErrorInfo(strErrMsg);
                        if (m_isQuietMode == false)
                        {
                            MessageBox.Show(strErrMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        return;
                    }

                    // The returned data starts at adwRegVal[1], because index 0 held the request.
                    // Mode 1 fills m_byWEfuseBitArr and mode 2 (set when a file is opened) fills
                    // m_byREfuseBitArr. Any other mode copies nothing.
                    if (m_byWriteBufSrcMode == 1)
                    {
                        for (i = 0; i < wBflashLen; i++)
                        {
                            this.m_byWEfuseBitArr[i] = (byte)(sPreReg.adwRegVal[i + 1]);
                            this.m_byWEfuseBitArr[i + wBackflashAdd] = (byte)(sPreReg.adwRegVal[i + 1]);
                        }
                    }
                    else if (m_byWriteBufSrcMode == 2)
                    {
                        for (i = 0; i < wBflashLen; i++)
                        {
                            this.m_byREfuseBitArr[i] = (byte)(sPreReg.adwRegVal[i + 1]);
                            this.m_byREfuseBitArr[i + wBackflashAdd] = (byte)(sPreReg.adwRegVal[i + 1]);
                        }
                    }

                    // HandleVerifyFlow issues its own reads and leaves the read-back CRC in
                    // m_wTgtSrcVal for the comparison below.
                    nRst = HandleVerifyFlow();

                    if (nRst != 0)
                    {
                        string strErrMsg = "Read efuse fail";
                        LogCmdErrorInfo(strErrMsg);
                        if (m_isQuietMode == false)
                        {
                            MessageBox.Show(strErrMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        return;
                    }
                    else
                    {
                        ////////////////////////////////////////////////////
                        nRst = CompreCrcVal(m_wTgtSrcVal);
                        // On a CRC mismatch the flag becomes 2 and the method returns with no
                        // dialog. The status bar stays at 40%, while CompreCrcVal has already
                        // shown the target CRC and logged both values.
                        if (nRst != 0)
                        {
                            this.m_wDownloadFlag = 2;

                            LogCmdErrorInfo("dwnflag1-2: " + m_wDownloadFlag);
                            LogCmdErrorInfo("Verify end.");
                            return;
                        }
                        // A match sets the flag to 1 before the elapsed time and the 100% progress
                        // are shown.
                        this.m_wDownloadFlag = 1;
                        System.Threading.Thread.Sleep(10);

                        dtEndTime = DateTime.Now;
                        TimeSpan ts = dtEndTime.Subtract(dtBeginTime);
                        // The fixed format gives for example "00:00:01.23", also for a whole
                        // number of seconds.
                        string strElapsTime = ts.ToString(@"hh\:mm\:ss\.ff");

                        // Index 3 is the timer text block added above, so only that existing item
                        // is updated.
                        TextBlock textBlockTimer = (TextBlock)statusBar1.Items.GetItemAt(3);
                        textBlockTimer.Text = strElapsTime;
                        statusBar1.Items.Refresh();

                        //Reading efuse Status
                        ProgressBar progressBarx1 = (ProgressBar)statusBar1.Items.GetItemAt(6);
                        Duration duration3 = new Duration(TimeSpan.FromSeconds(1));
                        DoubleAnimation animation3 = new DoubleAnimation(100, duration3);
                        progressBarx1.BeginAnimation(ProgressBar.ValueProperty, animation3);

                        ToolTip toolTip3 = new ToolTip();
                        toolTip3.Content = "100%, read efuse completely";
                        progressBarx1.ToolTip = toolTip3;

                        statusBar1.Items.Refresh();
                        /*****************StatusBar end*****************/

                        System.Threading.Thread.Sleep(100);
                        LogCmdErrorInfo("dwnflag2: " + m_wDownloadFlag);
                        LogCmdErrorInfo("Verify end.");
                    }
                }
            }
        }
        /// <summary>
        /// read admin flash area, then blash area
        /// verify it
        /// </summary>
        public int HandleVerifyFlow() ///should be fast
        {
            int nRst = 0;
            // m_wTgtSrcVal is cleared first, so any early return leaves 0 rather than the CRC from
            // an earlier run.
            this.m_wTgtSrcVal = 0;
            DllDebuggerAPI.S_PreReg sPreReg;
            sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];

            byte byDataType;
            byte byAdminStart;
            bool bCmdSucceed;
            int i, j;

            ////read admin flash area---104 /////all exchanged in c code
            sPreReg.byRegisterNum = 68;

            for (i = 0; i < sPreReg.byRegisterNum; i++)
            {
                sPreReg.adwRegAdd[i] = 0;
                sPreReg.adwRegVal[i] = 0;
            }

            // All 1024 entries are zeroed, so the gaps no read fills (110–127, 876–895 and
            // 1006–1023) are zero when LogEfuse2Bin writes this image to a file.
            for (i = 0; i < 1024; i++)
            {
                m_byAdminREfuseBitArr[i] = 0;
            }

            UInt16 wSrcVal = CRC_SEED;////65535
            UInt16 wBlashAdd = 128;
            UInt16 wBlashLen = 748;
            UInt16 wBflashLen = 110;///110
            UInt16 wAbflashAdd = 0;///68--43+8
            UInt16 wBackflashAdd = 896;///b08(224+108)--2K
            byDataType = 5;
            byAdminStart = 5;
            // Both arguments are 5 here, so their order gives the same setting as the "admin read
            // mode" call in btn_Verify_Click.
            bCmdSucceed = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataType, byAdminStart);

            /////send cmd--read abflash
            sPreReg.adwRegAdd[0] = 0;
            sPreReg.adwRegVal[0] = wBflashLen;
            nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (nRst != 0)
            {
                MessageBox.Show("read abflash fail...");
                LogCmdErrorInfo("read abflash fail...");
                return nRst;
            }
            // Bytes are taken from adwRegVal[1] onward, because index 0 carried the length
            // request. Each 32-bit value is cut to its low byte.
            for (j = 0; j < wBflashLen; j++)
            {
                m_byAdminREfuseBitArr[j] = (byte)(sPreReg.adwRegVal[j + 1]);
            }

            ////send cmd--read bkflash
            sPreReg.adwRegAdd[0] = wBackflashAdd;
            sPreReg.adwRegVal[0] = wBflashLen;
            nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (nRst != 0)
            {
                MessageBox.Show("read bkflash Fail...");
                LogCmdErrorInfo("read bkflash Fail...");
                return nRst;
            }

            if (m_byWriteBufSrcMode == 1)
            {
                for (j = 0; j < wBflashLen; j++)
                {
                    if (m_byWEfuseBitArr[wAbflashAdd + j] != sPreReg.adwRegVal[1 + j])
                    {
                        string strTmpx = "rbkgloc:" + j + "gsrc:" + m_byWEfuseBitArr[wAbflashAdd + j] + "gtgt:" + sPreReg.adwRegVal[1 + j];
                    }
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (j = 0; j < wBflashLen; j++)
                {
                    if (m_byREfuseBitArr[wAbflashAdd + j] != sPreReg.adwRegVal[1 + j])
                    {
                        string strTmpx = "rbkoloc:" + j + "osrc:" + m_byREfuseBitArr[wAbflashAdd + j] + "otgt:" + sPreReg.adwRegVal[1 + j];
                    }
                }
            }


            for (j = 0; j < wBflashLen; j++)
            {
                // The backup read lands at offset 896 of the image, mirroring where
                // btn_Verify_Click places its copy.
                m_byAdminREfuseBitArr[wBackflashAdd + j] = (byte)(sPreReg.adwRegVal[j + 1]);
            }

            ///read flash parts
            byDataType = 6;
            byAdminStart = 5;
            // Mode 6 (first argument) with 5 (second argument) is set before the 748-byte region
            // is read.
            bCmdSucceed = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataType, byAdminStart);

            sPreReg.adwRegAdd[0] = wBlashAdd;
            // The region is read in two requests of 374 bytes. The first covers addresses 128 to
            // 501.
            UInt16 wLenFlash = 374;////374
            sPreReg.adwRegVal[0] = wLenFlash;
            nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (nRst != 0)
            {
                MessageBox.Show("read flash fail...");
                LogCmdErrorInfo("read flash fail...");
                return nRst;
            }
            for (j = 0; j < wLenFlash; j++)
            {
                m_byAdminREfuseBitArr[wBlashAdd + j] = (byte)(sPreReg.adwRegVal[j + 1]);
            }

            if (m_byWriteBufSrcMode == 1)
            {
                for (j = 0; j < wLenFlash; j++)
                {
                    if (m_byWEfuseBitArr[wBlashAdd + j] != sPreReg.adwRegVal[1 + j])
                    {
                        string strTmpx = "rcgloc:" + j + "gsrc:" + m_byWEfuseBitArr[wBlashAdd + j] + "gtgt:" + sPreReg.adwRegVal[1 + j];
                    }
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (j = 0; j < wLenFlash; j++)
                {
                    if (m_byREfuseBitArr[wBlashAdd + j] != sPreReg.adwRegVal[1 + j])
                    {
                        string strTmpx = "roloc:" + j + "osrc:" + m_byREfuseBitArr[wBlashAdd + j] + "otgt:" + sPreReg.adwRegVal[1 + j];
                    }
                }
            }

            ///read flash parts 2
            sPreReg.adwRegAdd[0] = (uint)(wBlashAdd + wLenFlash);
            // The second request starts at 128 + 374 = 502 and asks for 748 − 374 = 374 bytes, so
            // together the two requests cover 128 to 875.
            UInt16 wLenFlash1 = (UInt16)(wBlashLen - wLenFlash);//374--768
            sPreReg.adwRegVal[0] = wLenFlash1;
            nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (nRst != 0)
            {
                MessageBox.Show("read flash Fail...");
                LogCmdErrorInfo("read flash Fail...");
                return nRst;
            }
            for (j = 0; j < wLenFlash1; j++)
            {
                // The second half is stored right after the first, at image offsets 502 to 875, so
                // the CRC input has no gap.
                m_byAdminREfuseBitArr[wBlashAdd + wLenFlash + j] = (byte)(sPreReg.adwRegVal[j + 1]);
            }

            if (m_byWriteBufSrcMode == 1)////local verify if it is correct
            {
                for (j = 0; j < wLenFlash1; j++)
                {
                    if (m_byWEfuseBitArr[wBlashAdd + wLenFlash + j] != sPreReg.adwRegVal[1 + j])
                    {
                        string strTmpx = "rcgloc:" + j + "gsrc:" + m_byWEfuseBitArr[wBlashAdd + j] + "gtgt:" + sPreReg.adwRegVal[1 + j];
                    }
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (j = 0; j < wLenFlash1; j++)
                {
                    if (m_byREfuseBitArr[wBlashAdd + wLenFlash + j] != sPreReg.adwRegVal[1 + j])
                    {
                        string strTmpx = "roloc:" + j + "osrc:" + m_byREfuseBitArr[wBlashAdd + j] + "otgt:" + sPreReg.adwRegVal[1 + j];
                    }
                }
            }

            /////show the CRC,the first is right
            this.m_wTgtSrcVal = crc16(m_byAdminREfuseBitArr, wBlashAdd, wBlashLen, wSrcVal);
            // nRst is 0 at this point, because every failed read has already returned.
            return nRst;
        }
        /// <summary>
        /// Erase operation respond btn action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Erase_Click(object sender, RoutedEventArgs e)
        {
            // The flag is reset before the connection check, so even a "not connected" click
            // leaves it at 0.
            m_wDownloadFlag = 0;

            if (btn_ReadID.IsEnabled == false)
            {
                string strTmp = "Please connect device.";
                LogCmdErrorInfo(strTmp);
                if (m_isQuietMode == false)
                {
                    MessageBox.Show(strTmp, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                DllDebuggerAPI.S_PreReg sPreReg;
                sPreReg = new DllDebuggerAPI.S_PreReg();
                sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
                sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];

                //device exit read admin mode
                byte byDataType = 2;
                byte byAdminStart = 49;
                bool bCmdSucceed;
                // Sends the same exit-read-mode sequence as btn_Verify_Click (mode 49, data type
                // 2, command 7). Its results are replaced by the ChipErase1 result below.
                bCmdSucceed = DllDebuggerAPI.DLL_GPLB32SetOptType(byAdminStart, byDataType);
                sPreReg.byRegisterNum = 1;
                sPreReg.adwRegAdd[0] = 0;
                sPreReg.adwRegVal[0] = 0;
                int nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(7, ref sPreReg);

                LogCmdErrorInfo("Erase begin.");
                LogCmdErrorInfo("dwnflag1: " + m_wDownloadFlag);
                ClearWriteEfuseStatus();
                ////
                dtBeginTime = DateTime.Now;

                // ChipErase1 suspends the read thread and stops the motor itself, so this handler
                // does neither before calling it.
                nRst = ChipErase1();
                if (nRst == 0)
                {
                    m_wDownloadFlag = 1;
                    //★=============添加更新进度状态条===============★
                    ellipse_Verify.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)0x00, (byte)0xFF, (byte)0x00));

                    StatusBarInfo stBar = new StatusBarInfo();
                    stBar.DeviceStatus = "Erase";
                    // TimeSpan.ToString() with no format gives the constant form, for example
                    // "00:00:01.2345678". This differs from the "hh:mm:ss.ff" form used by verify.
                    stBar.Time = DateTime.Now.Subtract(dtBeginTime).ToString();
                    stBar.StatusLight = Brushes.Green;
                    stBar.MotorStatus = "Success";
                    stBar.Progress = 100;
                    UpdateStatusBar(stBar);
                }
                else
                {
                    m_wDownloadFlag = 2;
                    //改flag灯颜色为红色
                    ellipse_Verify.Fill = Brushes.Red;

                    StatusBarInfo stBar = new StatusBarInfo();
                    stBar.DeviceStatus = "Erase";
                    stBar.Time = DateTime.Now.Subtract(dtBeginTime).ToString();
                    stBar.StatusLight = Brushes.Red;
                    stBar.MotorStatus = "Fail";
                    // A failed erase shows the bar at 50% with a red light and sets the flag to 2.
                    stBar.Progress = 50;
                    UpdateStatusBar(stBar);
                }
                LogCmdErrorInfo("dwnflag2: " + m_wDownloadFlag);
                LogCmdErrorInfo("Erase end.");
            }
        }
        /// <summary>
        /// Erases the device bytes at addresses 128 to 875, the same range that is read back and
        /// covered by the CRC. It returns 0 on success, 1 when StopMotorFlow fails and 2 when the
        /// erase command fails. The erase failure shows a message box regardless of quiet mode.
        /// </summary>
        private int ChipErase1()
        {
            int nRst = 0;
            bool bCmdSucceed = false;
            byte byDataType = 0;
            byte byAdminStart = 0;

            UInt16 wBlashAdd = 128;
            UInt16 wBlashLen = 748;

            DllDebuggerAPI.S_PreReg sPreReg;
            sPreReg = new DllDebuggerAPI.S_PreReg();

            SurspendReadThread();
            nRst = StopMotorFlow();
            if (nRst != 0)
            {
                return 1;
            }

            sPreReg.adwRegAdd = new uint[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllDebuggerAPI.MAX_REG_NUM];

            byDataType = 40;
            byAdminStart = 5;
            // Sets mode 40 with data type 5 before the erase. The pass-through below uses command
            // code 1 rather than the read code 0.
            bCmdSucceed = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataType, byAdminStart);

            /////send cmd--erase flash
            sPreReg.adwRegAdd[0] = wBlashAdd;
            sPreReg.adwRegVal[0] = wBlashLen;
            nRst = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            if (nRst != 0)
            {
                MessageBox.Show("chip erase flash Fail...");
                LogCmdErrorInfo("chip erase flash fail...");
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Clears the status bar and rebuilds it with five items: device text, elapsed time, light,
        /// motor text and progress bar. Verify builds seven items and reads indices 3 and 6, so
        /// that layout exists only after btn_Verify_Click has rebuilt the bar itself.
        /// </summary>
        private void UpdateStatusBar(StatusBarInfo info)
        {

            statusBar1.Items.Clear();

            // 添加device到状态栏
            TextBlock textDeviceStatus = new TextBlock();
            textDeviceStatus.Text = "Device: " + info.DeviceStatus;
            statusBar1.Items.Add(textDeviceStatus);



            // 添加Timer状态到状态栏
            TextBlock textBlockTime = new TextBlock();
            textBlockTime.Text = "Elaps Time: " + info.Time;
            textBlockTime.Margin = new Thickness(20, 0, 0, 0);
            statusBar1.Items.Add(textBlockTime);

            // 添加状态灯到状态栏
            Ellipse ellipseStatus = new Ellipse();
            ellipseStatus.Width = 12;
            ellipseStatus.Height = 12;
            ellipseStatus.Fill = info.StatusLight;
            ellipseStatus.Margin = new Thickness(20, 0, 0, 0);
            statusBar1.Items.Add(ellipseStatus);

            // 添加Motor状态到状态栏
            TextBlock textBlockMotorStatus = new TextBlock();
            textBlockMotorStatus.Text = info.MotorStatus;
            statusBar1.Items.Add(textBlockMotorStatus);

            // 添加滑动条到状态栏
            ProgressBar progressBarUpdateStatus = new ProgressBar();
            progressBarUpdateStatus.Width = 480;
            progressBarUpdateStatus.Height = 20;
            Duration duration1 = new Duration(TimeSpan.FromSeconds(1));
            // The bar animates to info.Progress over one second, and the tooltip shows the same
            // number, for example "Erase: 100%".
            DoubleAnimation animation = new DoubleAnimation(info.Progress, duration1);
            ToolTip toolTip1 = new ToolTip();
            toolTip1.Content = info.DeviceStatus + ": " + info.Progress + "%";
            progressBarUpdateStatus.ToolTip = toolTip1;
            progressBarUpdateStatus.Margin = new Thickness(20, 0, 0, 0);
            progressBarUpdateStatus.BeginAnimation(ProgressBar.ValueProperty, animation);
            statusBar1.Items.Add(progressBarUpdateStatus);

            statusBar1.Items.Refresh();
        }

        /// <summary>
        /// Writes m_byAdminREfuseBitArr, the image HandleVerifyFlow assembled from the device, to
        /// the given path using WriteEfuse2Bin with true, then calls LogReadEfueToTxt. Only
        /// WriteEfuse2Bin's result is returned.
        /// </summary>
        public int LogEfuse2Bin(string strUserFilePath)
        {
            int nRst = 0;
            UInt16 wSrcVal = 0;
            wSrcVal = m_wTgtSrcVal;
            nRst = WriteEfuse2Bin(true, m_byAdminREfuseBitArr, strUserFilePath);
            LogReadEfueToTxt();
            return nRst;
        }
        /// <summary>
        /// Resets the verify light to light gray, empties the status label and shows the target CRC
        /// as "0x0000". It always returns 0.
        /// </summary>
        private int ClearWriteEfuseStatus()
        {
            ellipse_Verify.Fill = Brushes.LightGray;
            label_VerifyStatus.Content = "";
            ////
            UInt16 wSrcVal = 0;
            string strhexval = String.Format("0x{0:X4}", (int)(wSrcVal));
            label_TargetCrc.Content = strhexval;
            return 0;
        }
        /// <summary>
        /// this new function is used to compare the CRC value
        /// </summary>
        /// <param name="wCrcVal"></param>
        /// <returns></returns>
        private int CompreCrcVal(UInt16 wCrcVal)
        {
            int nRst = 0;
            String strSrcVal = (label_SrcCrc.Content.ToString());
            UInt16 wSrcVal = Convert.ToUInt16(strSrcVal, 16);
            if (wSrcVal == wCrcVal)
            {
                nRst = 0;
            }
            else///show the different crc
            {
                nRst = 1;

                // "X" has no padding, so a CRC of 0x0A1B is logged as "A1B", while the label below
                // shows "0x0A1B".
                LogCmdErrorInfo("srccrc: " + wSrcVal.ToString("X") + ", tgtcrc: " + wCrcVal.ToString("X"));
            }

            string strhexval = String.Format("0x{0:X4}", (int)(wCrcVal));
            label_TargetCrc.Content = strhexval;

            return nRst;
        }
        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            int nRst = 0;
            OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();
            open.InitialDirectory = System.AppDomain.CurrentDomain.BaseDirectory + "\\UserConfigFile";
            open.Filter = "Bin files(*.Bin,*.bin)|*.Bin;*bin|All files (*.*)|*.*";
            open.FilterIndex = 1;
            open.RestoreDirectory = true;

            // ShowDialog returns bool?, and only true (the user picked a file) leads to loading.
            // The result of DoOpenOperation is not used here.
            if (open.ShowDialog() == true)
            {
                string strTmp = open.FileName;
                DoOpenOperation(strTmp);
            }
        }
        private int DoOpenOperation(string strTmp)
        {
            UInt16 wSrcCrcVal = 0;
            int nRst = 0;
            string filepath = strTmp;

            // Called with false, WriteEfuse2Bin fills m_byREfuseBitArr from the file. The result
            // decides what happens next: 0 loads the file, 2 reports a bad length, and any other
            // value is returned with no message.
            nRst = WriteEfuse2Bin(false, m_byREfuseBitArr, filepath);
            if (nRst == 0) ////read file succeed
            {
                textBox_CodeFile.Text = filepath;
                textBox_CodeFile.ToolTip = filepath;
                m_strWriteBinFile = filepath;

                // byUserType is fixed at 7, so the CRC and I2C-address block always runs.
                byte byUserType = 7;

                if (byUserType == 7) ///write efuse fcfg&rcfg&cal by binfiles
                {
                    UInt16 wsrcVal = CRC_SEED;////65535
                    UInt16 wBlashAdd = 128;
                    UInt16 wBlashLen = 748;

                    // The reference CRC covers the same 748 bytes from offset 128 that
                    // HandleVerifyFlow later reads from the device, so the two values can be
                    // compared.
                    wSrcCrcVal = crc16(m_byREfuseBitArr, wBlashAdd, wBlashLen, wsrcVal);

                    UInt16 wOffsetTemp = wBlashAdd;
                    // Bytes 129, 130 and 131 are shifted by 1, 2 and 3 and summed, the sum is cut
                    // to a byte, and the result is shifted right by one for display. For example,
                    // bytes 1, 0, 1 give 2 + 0 + 8 = 10, and 10 >> 1 = 5, shown as "0x05".
                    byte byBinI2CAddr = (byte)(((m_byREfuseBitArr[wOffsetTemp + 3] << 3) + (m_byREfuseBitArr[wOffsetTemp + 2] << 2) +
                                        (m_byREfuseBitArr[wOffsetTemp + 1] << 1)));
                    string strBinI2CAddr = String.Format("0x{0:X2}", (int)(byBinI2CAddr >> 1));
                    label_Bin_I2CAddr.Content = strBinI2CAddr;
                }

                string strTmpxx = String.Format("0x{0:X4}", (int)(wSrcCrcVal));
                label_SrcCrc.Content = strTmpxx;



                // Mode 2 makes a later verify copy the device's read-back bytes into
                // m_byREfuseBitArr.
                m_byWriteBufSrcMode = 2;

                Downloadtimer.Start();
            }
            else if (nRst == 2)
            {
                Downloadtimer.Stop();
                string strTmp1 = "Invalid file length.";
                LogCmdErrorInfo(strTmp1);
                if (m_isQuietMode == false)
                {
                    MessageBox.Show(strTmp1, "FILE IO ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            return nRst;
        }
        /// <summary>
        /// Empty handler. The key is not marked handled, so the text box processes it as usual.
        /// </summary>
        private void textBox_FailedCnt_KeyDown(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// Empty handler. The key is not marked handled, so the text box processes it as usual.
        /// </summary>
        private void textBox_PassedCnt_KeyDown(object sender, KeyEventArgs e)
        {

        }
        private void checkBox_EnableWritingMode_Click(object sender, RoutedEventArgs e)
        {
            bool? bChecked = checkBox_EnableWritingMode.IsChecked;
            // A null IsChecked (the indeterminate state) is ignored and the controls keep their
            // state.
            if (bChecked != null)
            {
                bool is_checked = (bool)bChecked;
                InitDownloadHShow(is_checked);
            }
        }
        /// <summary>
        /// Enables or disables the write, erase and verify buttons and the three count boxes
        /// together. It always returns 0.
        /// </summary>
        private int InitDownloadHShow(bool bChecked)
        {

            btn_WriteEfuse.IsEnabled = bChecked;
            btn_Erase.IsEnabled = bChecked;
            btn_Verify.IsEnabled = bChecked;

            textBox_TotalCnt.IsEnabled = bChecked;
            textBox_PassedCnt.IsEnabled = bChecked;
            textBox_FailedCnt.IsEnabled = bChecked;
            return 0;
        }
        /// <summary>
        /// CRC-16 with polynomial 0x1021, processed most-significant bit first, with wCrcInit as
        /// the starting value. It reads length bytes from buf beginning at wStartAddr, so buf must
        /// hold at least wStartAddr + length bytes. For the calls here that is 128 + 748 = 876
        /// bytes.
        /// </summary>
        private UInt16 crc16(byte[] buf, UInt16 wStartAddr, UInt16 length, UInt16 wCrcInit)
        {
            UInt16 wCrc;
            UInt16 tmp;
            UInt16 short_c = 0;
            int i = wStartAddr;
            wCrc = wCrcInit;
            // The loop runs once per bit. For 748 bytes that is 5984 steps, reading buffer indices
            // 128 to 875. A length of 0 returns wCrcInit unchanged.
            for (int p = 0; p < length * 8; p++)
            {
                if ((p % 8 == 0))
                    short_c = (UInt16)(buf[i++] << 8);

                // Bit 15 of tmp is the current CRC top bit XORed with the current data bit. When
                // it is set, the shifted CRC is XORed with the polynomial.
                tmp = (UInt16)(wCrc ^ short_c);
                wCrc = (UInt16)(wCrc << 1);
                short_c = (UInt16)(short_c << 1);
                if ((tmp & 0x8000) != 0)
                    wCrc = (UInt16)(wCrc ^ POLY16);
            }
            return wCrc;
        }

    }
}
