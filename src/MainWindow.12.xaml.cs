/*
 * Handles part of the main window: three parameter text boxes that reject bad input, two radio
 * buttons that set the supply scale, the on/off test check box, and the button that programs the
 * chip and then verifies it. Chip traffic goes through DllDebuggerAPI: each
 * DLL_FT8215CmdPassThrough call is preceded by DLL_GPLB32SetOptType with a pair of byte codes and
 * moves the registers held in an S_PreReg. For block transfers, adwRegVal[0] holds the length and
 * adwRegVal[1..] the entries. The write handler reads back, erases and rewrites data from one of
 * two buffers chosen by m_byWriteBufSrcMode, and ends by setting m_wDownloadFlag to 1 or 2, which
 * Downloadtimer_Tick polls to show PASS or FAIL. Bit2Byte and Byte2Bit convert between
 * one-entry-per-bit arrays and packed bytes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Threading;
using NPOI.HSSF.UserModel;
using System.Text;
using Microsoft.Win32;

namespace IxbeZo
{
    public partial  class MainWindow : Window
    {
        /// <summary>
        /// Runs when the box loses focus. The text must parse as a float from 0.0000 to 100.0000
        /// inclusive. A parse failure such as "abc" or an empty box, and an out-of-range value such
        /// as "150", both show the same message. Valid text is left as typed; this handler only
        /// checks it.
        /// </summary>
        public void textBox_FanDianDongShi_LostFocus(object sender, RoutedEventArgs e)
        {
            string str = textBox_FanDianDongShi.Text;

            // flag becomes 1 on either kind of rejection, so one restore block below serves both
            // the exception path and the range test.
            int flag = 0;
            float fTemp;
            bool bRet;
            try
            {
                // float.Parse follows the current culture, so the decimal separator it accepts
                // depends on the system settings.
                fTemp = float.Parse(str);
                bRet = (fTemp >= 0.0000) && (fTemp <= 100.0000);
                if (!bRet)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0000 and 100.0000.");
                    flag = 1;
                }
            }
            catch (Exception)
            {

                MessageBox.Show("invalid value, please input float data between 0.0000 and 100.0000.");
                flag = 1;
            }
            bRet = flag == 0;
            if (!bRet)
            {
                // The test is inverted: bRet is false exactly when m_byIsLoadDefault is 1. In that
                // case the box is refilled from the value held in m_sMotorParamCfg; otherwise it
                // is refilled from the string resource named after the box.
                bRet = m_byIsLoadDefault != 1;
                if (!bRet)
                    textBox_FanDianDongShi.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi.ToString();
                else
                    textBox_FanDianDongShi.Text = (string)this.FindResource("TextBox_FanDianDongShi");
            }
        }

        /// <summary>
        /// Follows the same pattern as the previous handler with the range 0.001 to 2.000
        /// inclusive. For example, "0.0005" and "2.5" are both rejected and the box is restored.
        /// </summary>
        public void textBox_CaiYandDianZu_LostFocus(object sender, RoutedEventArgs e)
        {
            string str = textBox_CaiYandDianZu.Text;

            int flag = 0;
            float fTemp;
            bool bRet;
            try
            {
                fTemp = float.Parse(str);
                bRet = (fTemp >= 0.001) && (fTemp <= 2.000);
                if (!bRet)
                {
                    MessageBox.Show("invalid value, please input float data between 0.001 and 2.000.");
                    flag = 1;
                }
            }
            catch (Exception)
            {

                MessageBox.Show("invalid value, please input float data between 0.001 and 2.000.");
                flag = 1;
            }

            bRet = flag == 0;
            if (!bRet)
            {
                // The restore source is fCaiYangDDianZu from the config when m_byIsLoadDefault is
                // 1, and the "TextBox_CaiYandDianZu" resource otherwise.
                bRet = m_byIsLoadDefault != 1;
                if (!bRet)
                    textBox_CaiYandDianZu.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu.ToString();
                else
                    textBox_CaiYandDianZu.Text = (string)this.FindResource("TextBox_CaiYandDianZu");
            }
        }

        /// <summary>
        /// Accepts only a whole number from 1 to 200. int.Parse rejects decimal text, so "6.5"
        /// fails the same way as "abc". "200" passes, while "201" is rejected by the range test.
        /// </summary>
        private void textBox_RV_LostFocus(object sender, RoutedEventArgs e)
        {
            string str = textBox_RV.Text;

            int flag = 0;
            int dwTemp;
            bool bRet;
            try
            {
                dwTemp = int.Parse(str);
                bRet = (dwTemp >= 1) && (dwTemp <= 200);
                if (!bRet)
                {
                    MessageBox.Show("invalid value, please input integer data between 1 and 200.");
                    flag = 1;
                }
            }
            catch (Exception)
            {

                MessageBox.Show("invalid value, please input integer data between 1 and 200.");
                flag = 1;
            }

            bRet = flag == 0;
            if (!bRet)
            {
                // On rejection, fRV is written back through ToString when m_byIsLoadDefault is 1;
                // otherwise the "TextBox_RV" resource is used.
                bRet = m_byIsLoadDefault != 1;
                if (!bRet)
                    textBox_RV.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fRV.ToString();
                else
                    textBox_RV.Text = (string)this.FindResource("TextBox_RV");
            }
        }

        /// <summary>
        /// Selects code 0x00 in byVdcAdj with a scale of 12 in fRV. It then relabels the two OUVP
        /// threshold buttons as fRV times 0.078125 and fRV times 0.15625; with 12, the second label
        /// reads "1.875 V".
        /// </summary>
        private void radioButton_VdcAdj12_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj = 0x00;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fRV = 12;
            // fRV must be updated before these lines and before ShowOvpThrText and ShowUvpThrText
            // run, because every label here is computed from the new fRV.
            radioBtn_OuvpThr0.Content = (0.078125 * m_sMotorParamCfg.m_sMotorParamHwCfg.fRV).ToString("0.000 V");
            radioBtn_OuvpThr1.Content = (0.15625 * m_sMotorParamCfg.m_sMotorParamHwCfg.fRV).ToString("0.000 V");
            ShowOvpThrText();
            ShowUvpThrText();
        }

        /// <summary>
        /// Works like the 12 setting but with code 0x01 and fRV 6.5. The labels become 6.5 ×
        /// 0.078125 = 0.5078125, shown as "0.508 V", and 6.5 × 0.15625 = 1.015625, shown as "1.016
        /// V".
        /// </summary>
        private void radioButton_VdcAdj65_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj = 0x01;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fRV =  (float) 6.5;
            radioBtn_OuvpThr0.Content = (0.078125 * m_sMotorParamCfg.m_sMotorParamHwCfg.fRV).ToString("0.000 V");
            radioBtn_OuvpThr1.Content = (0.15625 * m_sMotorParamCfg.m_sMotorParamHwCfg.fRV).ToString("0.000 V");
            ShowOvpThrText();
            ShowUvpThrText();
        }

        private void checkBox_EnNewOnOffTest_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing it with true treats both unchecked and
            // indeterminate as off. byOnOffTestEn is set to 1 or 0 to match, and InitOnOffConfig
            // receives the same state.
            bool bRet = checkBox_EnNewOnOffTest.IsChecked == true;
            if (bRet)
            {
                m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn= 1;
            }
            else
            {
                m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn = 0;
            }
            InitOnOffConfig(bRet);
        }


      
        //For write efs
        void Downloadtimer_Tick(object sender, EventArgs e)
        {
            // Polled on each tick. m_wDownloadFlag 1, set by btn_WriteEfuse_Click after a CRC
            // match, paints the verify lamp green with "PASS". A value of 2, set after a mismatch,
            // paints it red with "FAIL". Both re-enable btn_Verify. Any other value, such as the 0
            // set when a write starts, makes this handler change nothing.
            bool bRet;
            Color color;
            Brush colorBgImg;
            bRet = m_wDownloadFlag == 1;
            if (bRet)
            {
                OutputDebugString("1");
                color = Color.FromRgb(0, 0xFF, 0);
                colorBgImg = new SolidColorBrush(color);
                ellipse_Verify.Fill = colorBgImg;
                label_VerifyStatus.Content = ("PASS");
                btn_Verify.IsEnabled = true;
            }
            else
            {
                bRet = m_wDownloadFlag == 2;
                if (bRet)
                {
                    OutputDebugString("2");
                    ellipse_Verify.Fill = System.Windows.Media.Brushes.Red;
                    label_VerifyStatus.Content = ("FAIL");
                    btn_Verify.IsEnabled = true;
                }
            }
        }

      

        /// <summary>
        /// Checks whether the connected devices still match the serials in arrDeviceSN, over at
        /// most three rounds: byTryCnt is tested at 3, 2 and 1 before the post-decrement test
        /// fails. It returns 0 when every serial matches or when a rescan after a mismatch
        /// succeeds. It returns 1 if the last round that enumerated found no device, a nonzero
        /// ScanI2CAddrDevID result if the rescan failed, or 0xff if enumeration failed in every
        /// round. i32Flag records the cause: 2 for no device, 1 for a serial mismatch.
        /// </summary>
        int DeviceChangeCheck()
        {
            int varRet = 0xff;
            int i;
            byte byTryCnt = 0x03;    
            int deviceCount;
            bool bRet;
            StringBuilder strBuildSN = new StringBuilder();

            while (byTryCnt-- > 0)
            {
                bRet = DllDebuggerAPI.DLL_GPL32DownloaderEnumerateDevices();
                if (!bRet)
                {
                    // A failed enumeration moves straight to the next round without touching
                    // varRet.
                    continue;
                }

                deviceCount = DllDebuggerAPI.DLL_GPL32DownloaderGetDeviceCount();
                bRet = deviceCount > 0;
                if (!bRet)
                {
                    varRet = 1;
                    i32Flag = 2;
                    LogCmdErrorInfo("Device count is zero. Start enumerating device...");
                    // With no device present, EnumDevice is called and the loop waits one second
                    // before the next round retries.
                    EnumDevice();
                    Thread.Sleep(1000);
                    continue;
                }


                for (i = 0; i < deviceCount; i++)
                {
                    varRet = DllDebuggerAPI.DLL_GPL32DownloaderGetDeviceSerial(i, strBuildSN);
                    // A device index with no stored serial gives an empty SNBefore and counts as a
                    // mismatch, so an extra device also triggers re-enumeration.
                    string SNBefore = arrDeviceSN.Count > i ? arrDeviceSN[i] : string.Empty;
                    string SNAfter = strBuildSN.ToString();

                    // The comparison ignores case, so "ab12" and "AB12" count as the same serial.
                    bRet = (arrDeviceSN.Count > i) && (string.Compare(SNBefore, SNAfter, true) == 0);
                    if (!bRet)
                    {
                        i32Flag = 1;
                        LogCmdErrorInfo("old SN: " + SNBefore + ", new SN: " + SNAfter);
                        LogCmdErrorInfo("Device SN unmatch. Start enumerating device...");
                        // The for loop stops at the first mismatch, and varRet takes the scan
                        // result. A failed scan therefore sends control into the next round, while
                        // a successful one ends the retries.
                        EnumDevice();
                        varRet = ScanI2CAddrDevID();
                        bRet = varRet == 0;
                        if (!bRet)
                        {
                            LogCmdErrorInfo("scan i2c addr fail at device change check. ret: " + varRet);
                        }
                        break;
                    }
                    else
                    {
                        varRet = 0;
                        LogCmdErrorInfo("device not change.");
                        continue;
                    }
                }

                // Only a 0 result ends the retries early; this covers both the all-match path and
                // a successful rescan.
                bRet = varRet == 0;
                if (bRet)
                {
                    break;
                }
            }
            return varRet;
        }


        /// <summary>
        /// Programs the device. It checks that a device is connected and a code file is named, then
        /// stops the motor flow. Next it reads the first 0x6E entries, erases, writes them to the
        /// backup area at 0x380, and writes two 0x176-entry chunks from 0x80. Finally it verifies
        /// by CRC and updates the pass, fail and total counters. Each error path logs its message
        /// and shows a box only when m_isQuietMode is false; either way the method returns at once.
        /// </summary>
        private void btn_WriteEfuse_Click(object sender, RoutedEventArgs e)
        {
            string str;
            int varRet = 0, varLoop, initTryCnt = 2;
            bool bIsFail;
            StringBuilder str1 = new StringBuilder();
            DllDebuggerAPI.S_PreReg sPreReg;
            byte byInCmd, byDataLen;
            TimeSpan ts;

            bool bRet;
            // btn_ReadID being enabled is taken as the sign that a device is connected. Nothing is
            // sent to the chip before this check passes.
            bRet = btn_ReadID.IsEnabled;
            if (!bRet)
            {
                str = "Please connect device...";
                LogCmdErrorInfo(str);
                bRet = m_isQuietMode;
                if (!bRet)
                {
                    MessageBox.Show(str, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else
                {
                    return;
                }
            }
            LogCmdErrorInfo("check device change before prog.");
            varRet = DeviceChangeCheck();

            sPreReg = new DllDebuggerAPI.S_PreReg();
            // The register arrays are sized by MAX_REG_NUM. A block transfer uses entry 0 for the
            // length plus one entry per value, so at least 0x176 + 1 = 375 entries must fit.
            sPreReg.adwRegAdd = new UInt32[DllDebuggerAPI.MAX_REG_NUM];
            sPreReg.adwRegVal = new UInt32[DllDebuggerAPI.MAX_REG_NUM];

            byInCmd = 0x02;
            byDataLen = 0x31;       
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataLen, byInCmd);
            sPreReg.byRegisterNum = 0x01;
            sPreReg.adwRegAdd[0] = 0x0000;
            sPreReg.adwRegVal[0] = 0x00000000;
            // Command 0x07 is sent with one register at address 0 and value 0, after SetOptType
            // with codes 0x31 and 0x02. This happens before the code-file check, so it runs even
            // when the method then stops for an empty path.
            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0x07, ref sPreReg);

            str = textBox_CodeFile.Text;
            // Only the emptiness of the path text is checked here; whether the file exists is not
            // tested in this method.
            bRet = str.Length != 0;
            if (!bRet)
            {
                str = "Code file is empty! Please generate or select a file first.";
                LogCmdErrorInfo(str);
                bRet = m_isQuietMode;
                if (!bRet)
                {
                    MessageBox.Show(str, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else
                {
                    return;
                }
            }

            LogCmdErrorInfo("Write begin.");
            // dwnflag1 is logged before the flag is reset below, so it shows the previous run's
            // result.
            LogCmdErrorInfo("dwnflag1: " + m_wDownloadFlag);

            UInt16 wElfAddr = 0x0080; 
            int i;

            varRet = 0;
            // The read thread is suspended before any programming traffic. When m_isCmdOpera is
            // false, the motor flow is stopped first; if that fails, the read thread is resumed
            // and the method returns.
            SurspendReadThread();

            bRet = m_isCmdOpera;
            if (!bRet)
            {
                varRet = StopMotorFlow();
                bRet = varRet != 0;
                if (bRet)
                {
                    RestoreReadThread();
                    return;
                }
            }
            ClearWriteEfuseStatus();
            // Resetting the flag to 0 keeps Downloadtimer_Tick from repainting the lamp until this
            // run sets 1 or 2.
            m_wDownloadFlag = 0;

            // The status bar is rebuilt with seven items in a fixed order. Later code fetches the
            // elapsed-time text at index 3 and the progress bar at index 6 by position, so adding
            // or reordering items here would break those casts.
            statusBar1.Items.Clear();
            TextBlock tbDevice = new TextBlock();
            tbDevice.Text = "Device:";
            tbDevice.Width = 50;
            tbDevice.HorizontalAlignment = HorizontalAlignment.Left;
            statusBar1.Items.Add(tbDevice);

            TextBlock tbProgramTip = new TextBlock();
            tbProgramTip.Text = "downloading...";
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
            // The lamp and message items copy the flagEllipse fill and lblMessage text as they are
            // at the time of the click; this method does not update them later.
            statusEllipse.Fill = flagEllipse.Fill;
            statusBar1.Items.Add(statusEllipse);

            TextBlock tbLogMessage = new TextBlock();
            tbLogMessage.Text = lblMessage.Content.ToString();
            tbLogMessage.Width = 80;
            statusBar1.Items.Add(tbLogMessage);

            ProgressBar progBar = new ProgressBar();
            progBar.Width = 480;
            progBar.Height = 20;
            Duration duration = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation daStart = new DoubleAnimation(20, duration);
            // Each DoubleAnimation moves the bar to a new value over one second. The bar steps
            // through 20, 60 and 80, and reaches 100 on a CRC match.
            progBar.BeginAnimation(ProgressBar.ValueProperty, daStart);
            ToolTip tip = new ToolTip();
            tip.Content = "write efs: 20%";
            progBar.ToolTip = tip;
            statusBar1.Items.Add(progBar);
            dtBeginTime = DateTime.Now;

            int addrIndex = 0;

            // The loop count comes from the field this.sPreReg, set to 0x22. The entries cleared
            // are entries 0 to 33 of the local sPreReg arrays.
            this.sPreReg.byRegisterNum = 0x22;
            for (addrIndex = 0; addrIndex < this.sPreReg.byRegisterNum; addrIndex++)
            {
                sPreReg.adwRegAdd[addrIndex] = 0;
                sPreReg.adwRegVal[addrIndex] = 0;
            }

            ProgressBar progBarEndValue = (ProgressBar)statusBar1.Items.GetItemAt(6);
            Duration durationEndVal2 = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation daEndVal2 = new DoubleAnimation(60.00, durationEndVal2);
            progBarEndValue.BeginAnimation(ProgressBar.ValueProperty, daEndVal2);
            ToolTip tip2 = new ToolTip();
            tip2.Content = "writing efs:60%";
            progBarEndValue.ToolTip = tip2;
            statusBar1.Items.Refresh();

            LogCmdErrorInfo("comm status before prog: " + m_byCommunicationStatus);

            byInCmd = 0x02;
            byDataLen = 0x01;       
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataLen, byInCmd);       
            sPreReg.byRegisterNum = 0x01;
            // Register 0xF4 is read here and read again before each point where its bit 0x20 may
            // need clearing.
            sPreReg.adwRegAdd[0] = 0x00f4;
            sPreReg.adwRegVal[0] = 00000000;
            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            byte backupf4=(byte) sPreReg.adwRegVal[0];

            byInCmd = 0x05;
            byDataLen = 0x05;       
            // Here the codes go in as 0x05 and 0x05. If SetOptType fails, varRet is set to 2 and
            // the method returns without a message.
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byInCmd, byDataLen);
            if (!bRet)
            {
                varRet = 2;
                return;
            }

            // With wBflashLen 0x6E and wBackflashAdd 0x380, the highest buffer index written below
            // is 0x380 + 0x6E - 1 = 0x3ED. Each buffer must therefore hold at least 1006 entries.
            UInt16 wBflashLen = 0x006E;  
            UInt16 wLenFlash = 0;       
            UInt16 wBackflashAdd = 0x0380;  

            sPreReg.adwRegAdd[0] = 0x0000;
            sPreReg.adwRegVal[0] = wBflashLen;
            // This is a block read of 0x6E (110) entries from address 0. Entry 0 carries the
            // length out, and entries 1 to 110 are copied into the buffer afterwards.
            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            bRet = varRet != 0;
            if (bRet)
            {
                str = "Read bflash Fail...";
                LogCmdErrorInfo(str);
                bRet = m_isQuietMode;
                if (!bRet)
                {
                    MessageBox.Show(str, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    return;
                }
            }

            // m_byWriteBufSrcMode picks the buffer: 1 uses m_byWEfuseBitArr and 2 uses
            // m_byREfuseBitArr. Any other value leaves both buffers alone, and the writes below
            // then send whatever the register arrays still hold.
            bRet = m_byWriteBufSrcMode == 1;
            if (bRet)
            {
                // The first wBflashLen (0x6E = 110) entries read back are stored twice: once at
                // offset 0 and once at offset 0x380. This keeps the two copies in the buffer the
                // same.
                for (i = 0; i < wBflashLen; i++)
                {
                    m_byWEfuseBitArr[i] = (byte)sPreReg.adwRegVal[1 + i];

                    m_byWEfuseBitArr[i + wBackflashAdd] = (byte)sPreReg.adwRegVal[1 + i];

                }
            }
            else
            {
                bRet = m_byWriteBufSrcMode == 2;
                if (bRet)
                {
                    for (i = 0; i < wBflashLen; i++)
                    {
                        m_byREfuseBitArr[i] = (byte)sPreReg.adwRegVal[1 + i];

                        m_byREfuseBitArr[i + wBackflashAdd] = (byte)sPreReg.adwRegVal[1 + i];

                    }
                }
            }
            byInCmd = 0x02;
            byDataLen = 0x01;       
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataLen, byInCmd);
            sPreReg.byRegisterNum = 0x01;
            sPreReg.adwRegAdd[0] = 0x00f4;
            sPreReg.adwRegVal[0] = 00000000;
            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            backupf4 = (byte)sPreReg.adwRegVal[0];
            // Bit 0x20 of register 0xF4 is cleared only when it is set. For example, a read of
            // 0x3F is written back as 0x1F, while a read of 0x1F causes no write.
            bRet = (backupf4 & 0x20) == 0x20 ;
            if (bRet)
            {
                byInCmd = 0x02;
                byDataLen = 0x01;       
                bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataLen, byInCmd);
               
                sPreReg.byRegisterNum = 0x01;
                sPreReg.adwRegAdd[0] = 0x00f4;
                sPreReg.adwRegVal[0] = (byte)((~(0x20)) & backupf4);
                varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            }
            // Codes 0x28 and 0x05 are sent with address 0 and length 0x6E as a write call. A
            // nonzero result is reported as a chip erase failure.
            byInCmd = 0x28;
            byDataLen = 0x05;       
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byInCmd, byDataLen);
            sPreReg.adwRegAdd[0] = 0x0000;
            sPreReg.adwRegVal[0] = wBflashLen;
            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            bRet = varRet != 0;
            if (bRet)
            {
                str = "Chip erase flash Fail...";
                LogCmdErrorInfo(str);
                bRet = m_isQuietMode;
                if (!bRet)
                {
                    MessageBox.Show(str, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    return;
                }
            }

            // After the erase, bit 0x20 of 0xF4 is checked and cleared again in the same way as
            // before it.
            byInCmd = 0x02;
            byDataLen = 0x01;       
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataLen, byInCmd);
            sPreReg.byRegisterNum = 0x01;
            sPreReg.adwRegAdd[0] = 0x00f4;
            sPreReg.adwRegVal[0] = 00000000;
            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            backupf4 = (byte)sPreReg.adwRegVal[0];
            bRet = (backupf4 & 0x20) == 0x20;
            if (bRet)
            {
                byInCmd = 0x02;
                byDataLen = 0x01;       
                bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataLen, byInCmd);

                sPreReg.byRegisterNum = 0x01;
                sPreReg.adwRegAdd[0] = 0x00f4;
                sPreReg.adwRegVal[0] = (byte)((~(0x20)) & backupf4);
                varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            }

            // This is the backup write: buffer entries 0 to 0x6D go to address 0x380, matching the
            // second copy the read step stored at buffer offset 0x380.
            byInCmd = 0x85;
            byDataLen = 0x05;       
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byInCmd, byDataLen);
            sPreReg.adwRegAdd[0] = (UInt32)wBackflashAdd;
            sPreReg.adwRegVal[0] = wBflashLen;

            bRet = m_byWriteBufSrcMode == 1;
            if (bRet)
            {
                for (i = 0; i < wBflashLen; i++)
                {
                    sPreReg.adwRegVal[1 + i] = m_byWEfuseBitArr[i];
                }
            }
            else
            {
                bRet = m_byWriteBufSrcMode == 2;
                if (bRet)
                {
                    for (i = 0; i < wBflashLen; i++)
                    {
                        sPreReg.adwRegVal[1 + i] = m_byREfuseBitArr[i];
                    }
                }
            }
                
            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            bRet = varRet != 0;
            if (bRet)
            {
                str = "Write bkflash Fail...";
                LogCmdErrorInfo(str);
                bRet = m_isQuietMode;
                if (!bRet)
                {
                    MessageBox.Show(str, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    return;
                }
            }

            byInCmd = 0x02;
            byDataLen = 0x01;      
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataLen, byInCmd);
            sPreReg.byRegisterNum = 0x01;
            sPreReg.adwRegAdd[0] = 0x00f4;
            sPreReg.adwRegVal[0] = 00000000;
            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            backupf4 = (byte)sPreReg.adwRegVal[0];
    
            byInCmd = 0x85;
            byDataLen = 0x05;       
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byInCmd, byDataLen);

            sPreReg.adwRegAdd[0] = wElfAddr;
            // 0x176 is 374 entries per chunk. Two chunks starting at wElfAddr 0x80 cover entries
            // 0x80..0x36B. The last one stops just before the copy kept at wBackflashAdd 0x380.
            wLenFlash = 0x176;
            sPreReg.adwRegVal[0] = wLenFlash;
            bRet = m_byWriteBufSrcMode == 1;
            if (bRet)
            {
                for (i = 0; i < wLenFlash; i++)
                {
                    // Buffer entries 0x80 to 0x1F5 fill data slots 1 to 374 of the first chunk.
                    sPreReg.adwRegVal[1 + i] = m_byWEfuseBitArr[i + wElfAddr];
                }
            }
            else
            {
                bRet = m_byWriteBufSrcMode == 2;
                if (bRet)
                {
                    for (i = 0; i < wLenFlash; i++)
                    {
                        sPreReg.adwRegVal[1 + i] = m_byREfuseBitArr[i + wElfAddr];
                    }
                }
            }
            

            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            bRet = varRet != 0;
            if (bRet)
            {
                str = "Write cflash1 Fail...";
                LogCmdErrorInfo(str);
                bRet = m_isQuietMode;
                if (!bRet)
                {
                    MessageBox.Show(str, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    return;
                }
            }

            // The second chunk starts at 0x80 + 0x176 = 0x1F6 and takes buffer entries 0x1F6
            // onward, so the two chunks meet without overlap.
            sPreReg.adwRegAdd[0] = (UInt32)(wElfAddr + wLenFlash);
            sPreReg.adwRegVal[0] = wLenFlash;
            bRet = m_byWriteBufSrcMode == 1;
            if (bRet)
            {
                for (i = 0; i < wLenFlash; i++)
                {
                    sPreReg.adwRegVal[1 + i] = m_byWEfuseBitArr[i + wElfAddr + wLenFlash];
                }
            }
            else
            {
                bRet = m_byWriteBufSrcMode == 2;
                if (bRet)
                {
                    for (i = 0; i < wLenFlash; i++)
                    {
                        sPreReg.adwRegVal[1 + i] = m_byREfuseBitArr[i + wElfAddr + wLenFlash];
                    }
                }
            }

            varRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            bRet = varRet != 0;
            if (bRet)
            {
                str = "Write cflash1 Fail...";
                LogCmdErrorInfo(str);
                bRet = m_isQuietMode;
                if (!bRet)
                {
                    MessageBox.Show(str, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    return;
                }
            }


            // A 10 ms pause follows the last chunk write before any further step.
            Thread.Sleep(10);

            bRet = checkBox_SimulateComm.IsChecked == true;

            // When checkBox_SimulateComm is checked, 58 is set as the register count of sPreRReg.
            // The chosen buffer is then packed into it by Bit2Byte, and LogWriteEfuseToTxt is
            // called.
            if (bRet)
            {
                sPreRReg.byRegisterNum = 0x3A;//58

                bRet = m_byWriteBufSrcMode == 1;
                if (bRet)
                    Bit2Byte(sPreRReg.byRegisterNum, m_byWEfuseBitArr);
                else
                {
                    bRet = m_byWriteBufSrcMode == 2;
                    if (bRet)
                        Bit2Byte(sPreRReg.byRegisterNum, m_byREfuseBitArr);
                }

                LogWriteEfuseToTxt();
            }

            //////////////Display SatusBar Message//////////////
            dtEndTime = DateTime.Now;
            // The elapsed time runs from dtBeginTime, set when the progress bar was built. It
            // covers the register traffic and the simulated log step, but not the checks and the
            // motor stop before it.
            ts = dtEndTime.Subtract(dtBeginTime);

            // The fixed format gives "hh:mm:ss.ff" also for a whole number of seconds. Whole
            // days are not shown.
            string strElapsTime = ts.ToString(@"hh\:mm\:ss\.ff");

            // For example, 75.5 seconds appears in the item at index 3 as "00:01:15.50".
            TextBlock tbProgTime = (TextBlock)statusBar1.Items.GetItemAt(3);
            tbProgTime.Text = strElapsTime;
            statusBar1.Items.Refresh();
            ProgressBar progBarEndValue4 = (ProgressBar)statusBar1.Items.GetItemAt(6);
            Duration durationEndVal4 = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation daEndVal4 = new DoubleAnimation(80.00, durationEndVal4);
            progBarEndValue4.BeginAnimation(ProgressBar.ValueProperty, daEndVal4);
            ToolTip tip4 = new ToolTip();
            tip4.Content = "downloading:80%";
            progBarEndValue4.ToolTip = tip4;
            statusBar1.Items.Refresh();

            ////////////////Verify Write result//////////////////
            varRet = HandleVerifyFlow();
            // A failure in HandleVerifyFlow returns before the counters change. m_wDownloadFlag
            // then stays 0, so the timer shows neither PASS nor FAIL for this run.
            bRet = varRet != 0;
            if (bRet)
            {
                str = "Read efuse fail";
                LogCmdErrorInfo(str);
                bRet = m_isQuietMode;
                if (!bRet)
                {
                    MessageBox.Show(str, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    return;
                }
            }
            // A nonzero result from CompreCrcVal against m_wTgtSrcVal counts as a failed write and
            // sets the flag to 2. Zero counts as a pass, sets the flag to 1 and drives the bar to
            // 100%.
            varRet=CompreCrcVal(m_wTgtSrcVal);
            bRet = varRet != 0;
            if (bRet)
            {
                m_dwFailCnt++;
                textBox_FailedCnt.Text = m_dwFailCnt.ToString();
                m_wDownloadFlag = 2;
               
            }
            else
            {
                m_dwPassCnt++;
                m_wDownloadFlag = 1;
                textBox_PassedCnt.Text = m_dwPassCnt.ToString();
                ProgressBar progBarEndValue3 = (ProgressBar)statusBar1.Items.GetItemAt(6);
                Duration durationEndVal3 = new Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation daEndVal3 = new DoubleAnimation(100.00, durationEndVal3);
                progBarEndValue3.BeginAnimation(ProgressBar.ValueProperty, daEndVal3);
                ToolTip tip3 = new ToolTip();
                tip3.Content = "downloading:100%";
                progBarEndValue3.ToolTip = tip3;
                statusBar1.Items.Refresh();
            }
            // The total is recomputed from the two counters on each run, so 7 passes and 2
            // failures show as 9.
            m_dwTotalCnt = m_dwPassCnt + m_dwFailCnt;
            textBox_TotalCnt.Text = m_dwTotalCnt.ToString();

            byInCmd = 0x05;
            byDataLen = 0x01;       
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byDataLen, byInCmd);  
            sPreReg.byRegisterNum = 0x01;
            sPreReg.adwRegAdd[0] = 0x0000;
            sPreReg.adwRegVal[0] = 00000000;

            // dwnflag2 shows this run's result: 1 for a pass, 2 for a CRC mismatch.
            LogCmdErrorInfo("dwnflag2: " + m_wDownloadFlag);
            LogCmdErrorInfo("Write end.");
        }


        /// <summary>
        /// Packs one-entry-per-bit data into 40 bytes of sPreRReg. The first 8 registers, at
        /// addresses 0x80 to 0x87, come from byDataBuf starting at 0; the next 32, at 0x88 to 0xA7,
        /// come from byDataBuf starting at 128. Entries are taken least significant bit first, so
        /// 1,0,1,1,0,0,0,0 packs to 0x0D. The method returns 0.
        /// </summary>
        private int Bit2Byte(UInt16 wByteNum, byte[] byDataBuf)
        {
            byte byDec = 0x08;
            byte byByte = 0x20;
            int addrIndex = 0;
            int regIndex = 0;
            int bitIndex = 0;
            for (addrIndex = 0; addrIndex < byDec; addrIndex++)
            {
                sPreRReg.adwRegVal[addrIndex] = 0;
                sPreRReg.adwRegAdd[addrIndex] = 0;
                // regIndex skips six entries after every pair of bytes: addrIndex 0, 1, 2, 3 and 4
                // start at 0, 8, 22, 30 and 44, so each 22-entry group yields 16 bits. In the
                // second loop, the last byte (addrIndex 31) reads entries 128 + 338 to 128 + 345,
                // so byDataBuf must hold at least 474 entries.
                regIndex = addrIndex * 8 + 6 * (addrIndex / 2);
                for (bitIndex = 0; bitIndex < byDec; bitIndex++)
                {
                    // The shifted value is cast to byte, so the packed byte is a plain bit pattern
                    // only when every entry is 0 or 1.
                    sPreRReg.adwRegVal[addrIndex] |= (byte)(byDataBuf[regIndex + bitIndex] << bitIndex);
                }
                sPreRReg.adwRegAdd[addrIndex] = (byte)(0x80 + addrIndex);
            }
            for (addrIndex = 0; addrIndex < byByte; addrIndex++)
            {
                sPreRReg.adwRegVal[addrIndex + byDec] = 0;
                sPreRReg.adwRegAdd[addrIndex + byDec] = 0;
                regIndex = addrIndex * 8 + 6 * (addrIndex / 2);
                for (bitIndex = 0; bitIndex < byDec; bitIndex++)
                {
                    sPreRReg.adwRegVal[addrIndex + byDec] |= (byte)(byDataBuf[128 + regIndex + bitIndex] << bitIndex);
                }
                sPreRReg.adwRegAdd[addrIndex + byDec] = (byte)(0x08  + 0x80 + addrIndex);
            }
            return 0;
        }

        /// <summary>
        /// Splits wBitNum bytes of byDataBuf into m_byAdminREfuseBitArr, eight entries per byte,
        /// least significant bit first. A byte of 0x0D at index i fills entries i*8 to i*8+7 with
        /// 1,0,1,1,0,0,0,0. It uses a plain i*8 layout without the six-entry gaps of Bit2Byte, and
        /// the target must hold at least wBitNum × 8 entries. It returns 0.
        /// </summary>
        private int Byte2Bit(UInt16 wBitNum, byte[] byDataBuf)
        {
            /*store frt in byAdminREfuseBitArr*/
            int i = 0; /*addrIndex*/
            for (; i < wBitNum; i++)
            {
                int j = 0; /*bitIndex*/
                for (; j < 8; j++)
                {
                    m_byAdminREfuseBitArr[i * 8 + j] = (byte)((byDataBuf[i] >> j) & 0x01);
                }
            }
            return 0;
        }
    }
}
