/*
 * Builds a one-bit-per-byte eFuse image from the register values and saves it as a .bin file, and
 * keeps the motor configuration in step with the window's sliders and combo boxes.
 * btn_Generate_Click drives the build. It clears m_byWEfuseBitArr, refreshes the slave ID and UID1
 * through CreateDebugOrDwnFile, spreads 50 register bytes into 22-bit groups with
 * ConvertRegByte2MtpBitBuf, stores a CRC, fills the check bits with calcECC and writes the array
 * through WriteEfuse2Bin. The slider and combo box handlers store each selection in
 * m_sMotorParamCfg and refresh the matching text, and some of them prune or re-read other lists. A
 * window hook reacts to device-change messages by enumerating devices again through
 * DllDebuggerAPI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.IO.Ports;
using System.Timers;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.DDF;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns 0 on success and 1 on an exception or a null write buffer. In read mode it
        /// returns 2 when the file is not exactly 1024 bytes. Errors are always logged, and they
        /// are shown in a message box only when m_isQuietMode is false. In read mode pbyDataBuf
        /// must already hold at least 1024 bytes, because the file is read straight into it.
        /// </summary>
        int WriteEfuse2Bin(bool bWriteFlag, byte[] pbyDataBuf, string strFilePath)
        {
            int ret = 0;
            string szFileName = strFilePath;
            string szErrMsg = "";
            if (bWriteFlag)
            {
                FileStream fs;
                BinaryWriter bwriter;
                try
                {
                    // OpenOrCreate does not truncate an existing file. A file longer than
                    // pbyDataBuf keeps its bytes past the buffer's length.
                    fs = new FileStream(szFileName, FileMode.OpenOrCreate);
                    bwriter = new BinaryWriter(fs);
                    if (pbyDataBuf == null)
                    {
                        // This message is shown even in quiet mode, unlike the exception path
                        // below.
                        MessageBox.Show("write buffer invalid.");
                        return 1;
                    }
                    bwriter.Write(pbyDataBuf);

                    bwriter.Close();
                    fs.Close();
                    ret = 0;
                }
                catch (Exception ex)
                {
                    szErrMsg = ex.Message;
                    LogCmdErrorInfo(szErrMsg);
                    if (!m_isQuietMode)
                        MessageBox.Show(szErrMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    ret = 1;
                }
            }
            else//read file
            {
                try
                {
                    // GetAttributes(...).ToString() gives the flag names joined by commas, such as
                    // "ReadOnly, Archive", so a name search finds the flag. Setting Normal clears
                    // every other attribute as well.
                    string strAttributes = File.GetAttributes(szFileName).ToString();
                    if (strAttributes.IndexOf("ReadOnly") != -1)
                        File.SetAttributes(szFileName, FileAttributes.Normal);
                    FileStream fs = new FileStream(szFileName, FileMode.Open);
                    BinaryReader breader = new BinaryReader(fs);
                    // Only an image of exactly 1024 bytes is accepted. On any other length
                    // pbyDataBuf is left untouched and the caller gets 2.
                    if (fs.Length == 1024)
                    {
                        breader.Read(pbyDataBuf, 0, (int)fs.Length);
                        ret = 0;
                    }
                    else
                    {
                        ret = 2;
                    }

                    breader.Close();
                    fs.Close();
                }
                catch (Exception ex)
                {
                    szErrMsg = ex.Message;
                    LogCmdErrorInfo(szErrMsg);
                    if (!m_isQuietMode)
                        MessageBox.Show(szErrMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    ret = 1;
                }


            }
            return ret;
        }

        /// <summary>
        /// Copies the slave ID and UID1 from their text boxes into the config. It returns 1 when
        /// either text cannot be parsed, otherwise whatever InitParamBeforeDebug returned.
        /// </summary>
        int CreateDebugOrDwnFile(byte byDebugMode)
        {
            int ret = 0;
            // The result of InitParamBeforeDebug is held until the end. A parse failure below
            // returns 1 before it is checked.
            ret = InitParamBeforeDebug();
            string txtContent = textBox_SlvID.Text;
            // The text is parsed as hex, for example "5A" gives 0x5A. Text that is empty, not hex,
            // or above FF makes this return 1.
            byte nval;
            if (!TryHexToByte(txtContent, out nval))
                return 1;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = nval;
            byte i8vSlaveId = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
            byte nDisUvlo = m_sMotorParamCfg.m_sProtectCfg.byUvloDis;
            txtContent = textBox_UID1.Text;
            if (!TryHexToByte(txtContent, out nval))
                return 1;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1 = nval;
            int iSize = 0;
            int nFileRealSize = 0;
            iSize = 32;
            if (ret != 0)
                return ret;
            return ret;

        }

        /// <summary>
        /// Fills the six check bits of each 22-bit group in place and always returns 0. The data
        /// bits are not changed.
        /// </summary>
        ushort calcECC(byte[] pbyBitBuf, UInt16 wLen)
        {
            int i = 128;
            // The image is handled in 22-bit groups starting at bit 128. Each group has 16 data
            // bits at offsets 0..15 and 6 check bits at offsets 16..21. With wLen 748 that makes
            // 34 groups, so i runs 128, 150, …, 854 and the last write lands at index 875. The
            // buffer must be at least that long. Every element must already be 0 or 1, because
            // only bit 0 of each XOR is kept.
            for (i = 128; i < wLen + 128; i += 22)
            {
                pbyBitBuf[16 + i] = (byte)((pbyBitBuf[1 + i] ^ pbyBitBuf[2 + i] ^ pbyBitBuf[3 + i] ^ pbyBitBuf[5 + i] ^ pbyBitBuf[8 + i] ^ pbyBitBuf[9 + i] ^ pbyBitBuf[11 + i] ^ pbyBitBuf[14 + i]) & (byte)1);
                pbyBitBuf[17 + i] = (byte)((pbyBitBuf[i] ^ pbyBitBuf[1 + i] ^ pbyBitBuf[2 + i] ^ pbyBitBuf[4 + i] ^ pbyBitBuf[6 + i] ^ pbyBitBuf[8 + i] ^ pbyBitBuf[10 + i] ^ pbyBitBuf[12 + i]) & (byte)1);
                // Check bits 18 and 19 take the inverted parity (~ before & 1). If all 16 data
                // bits of a group are 0, bits 16, 17, 20 and 21 become 0 while bits 18 and 19
                // become 1.
                pbyBitBuf[18 + i] = (byte)(~(pbyBitBuf[i] ^ pbyBitBuf[3 + i] ^ pbyBitBuf[4 + i] ^ pbyBitBuf[7 + i] ^ pbyBitBuf[9 + i] ^ pbyBitBuf[10 + i] ^ pbyBitBuf[13 + i] ^ pbyBitBuf[15 + i]) & (byte)1);
                pbyBitBuf[19 + i] = (byte)(~(pbyBitBuf[i] ^ pbyBitBuf[1 + i] ^ pbyBitBuf[5 + i] ^ pbyBitBuf[6 + i] ^ pbyBitBuf[7 + i] ^ pbyBitBuf[11 + i] ^ pbyBitBuf[12 + i] ^ pbyBitBuf[13 + i]) & (byte)1);
                pbyBitBuf[20 + i] = (byte)((pbyBitBuf[2 + i] ^ pbyBitBuf[3 + i] ^ pbyBitBuf[4 + i] ^ pbyBitBuf[5 + i] ^ pbyBitBuf[6 + i] ^ pbyBitBuf[7 + i] ^ pbyBitBuf[14 + i] ^ pbyBitBuf[15 + i]) & (byte)1);
                pbyBitBuf[21 + i] = (byte)((pbyBitBuf[8 + i] ^ pbyBitBuf[9 + i] ^ pbyBitBuf[10 + i] ^ pbyBitBuf[11 + i] ^ pbyBitBuf[12 + i] ^ pbyBitBuf[13 + i] ^ pbyBitBuf[14 + i] ^ pbyBitBuf[15 + i]) & (byte)1);
            }
            return 0;
        }
        /// <summary>
        /// Spreads the low 8 bits of byByteNum register values, starting at adwRegVal[2], into
        /// m_byWEfuseBitArr from index 128, with one array element per bit and the least
        /// significant bit first. It always returns 0.
        /// </summary>
        int ConvertRegByte2MtpBitBuf(byte byByteNum, DllDebuggerAPI.S_PreReg psPreReg)
        {
            int i = 0, j = 0;
            int k = 0;
            byte byEfuseAddrStart = 128;
            byte byRegStart = 2;

            for (i = 0; i < byByteNum; i++)
            {
                // Each pair of bytes fills the 16 data bits of one 22-bit group, and 6 slots are
                // skipped for the check bits that calcECC writes. For i = 0, 1, 2, 3, j is 0, 8,
                // 22 and 30. With 50 bytes the last byte has j = 392 + 144 = 536, so the data ends
                // at index 128 + 536 + 7 = 671, inside group 24.
                j = i * 8 + 6 * (i / 2);
                for (k = 0; k < 8; k++)
                {
                    m_byWEfuseBitArr[byEfuseAddrStart + j + k] = (byte)((psPreReg.adwRegVal[byRegStart + i] >> k) & (uint)1);
                }
            }
            return 0;

        }
        private void btn_Generate_Click(object sender, RoutedEventArgs e)
        {
            // selIndex is fixed at 7, so a new timestamped file name is always built here.
            byte selIndex = 7;
            string curTime = string.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now);
            string szNewBinFile;
            int ret, i;
            if (selIndex == 7)
            {
                if (!m_isInCommand)
                    szNewBinFile = Environment.CurrentDirectory + "\\UserConfigFile\\ET8132_" + curTime + ".bin";
                else
                {
                    string tempUserConfigPath = System.AppDomain.CurrentDomain.BaseDirectory + "\\GenerateBIN";
                    // The loop runs twice. The first pass makes sure GenerateBIN exists and
                    // appends \ET8132. The second pass makes sure GenerateBIN\ET8132 exists and
                    // appends \ET8132 again. The result is
                    // GenerateBIN\ET8132\ET8132_<yyyyMMdd_HHmmss>.bin.
                    for (i = 0; i < 2; i++)
                    {
                        if (!Directory.Exists(tempUserConfigPath))
                        {
                            Directory.CreateDirectory(tempUserConfigPath);
                        }
                        tempUserConfigPath += "\\ET8132";
                    }
                    szNewBinFile = tempUserConfigPath + "_" + curTime + ".bin";
                }
                m_strWriteBinFile = szNewBinFile;
                textBox_CodeFile.Text = m_strWriteBinFile;
            }

            byte byDebugMode = 0;
            ret = 0;
            // Clearing the array first keeps bits from an earlier generation out of the data, CRC
            // and check-bit slots.
            Array.Clear(m_byWEfuseBitArr, 0, m_byWEfuseBitArr.Length);
            ret = CreateDebugOrDwnFile(byDebugMode);
            if (ret != 0)
            {
                MessageBox.Show("create bin file failed..");
            }
            else
            {
                // The byte array is zeroed so that the positions past the 50 register bytes are 0
                // when the 66-byte CRC below is taken.
                for (i = 0; i < m_byEfuseArr.Length; i++)
                    m_byEfuseArr[i] = 0x00;

                byte byRegNum = 50;

                // Only the low 8 bits of each register are kept. The copy starts at adwRegVal[2],
                // the same start that ConvertRegByte2MtpBitBuf uses.
                for (i = 0; i < byRegNum; i++)
                    m_byEfuseArr[i] = (byte)sPreReg.adwRegVal[2 + i];

                ushort crcVal = 0;
                // The CRC covers the 50 register bytes plus 16 zero bytes. m_byEfuseArr must be at
                // least 66 long.
                crcVal = crc16(m_byEfuseArr, 0, 66, CRC_SEED);
                byte sImageCrcStart = 128;
                ConvertRegByte2MtpBitBuf(byRegNum, sPreReg);
                // The 16 CRC bits are stored least significant bit first at indexes 854..869. 854
                // = 128 + 33 × 22, so they fill the data bits of group 33, the last group that
                // calcECC protects.
                for (i = 0; i < 16; i++)
                {
                    m_byWEfuseBitArr[sImageCrcStart + 726 + i] = (byte)((crcVal >> i) & 0x1);
                }
                ushort wImageBitLen = 748;
                // The check bits must be computed after the CRC bits are in place, or group 33
                // would carry check bits for zeros.
                calcECC(m_byWEfuseBitArr, wImageBitLen);
                // This second CRC runs over the 748 bit elements from index 128, check bits
                // included. It is only shown in label_SrcCrc.
                crcVal = crc16(m_byWEfuseBitArr, sImageCrcStart, wImageBitLen, CRC_SEED);
                string strHexText = string.Format("0x{0:X4}", crcVal);
                string tempFilePath = textBox_CodeFile.Text;
                // Only the label assignment depends on the path length. The braced block below is
                // a plain scope and always runs.
                if (tempFilePath.Length > 0)
                    label_SrcCrc.Content = strHexText;
                {
                    bool isWriteFlag = true;
                    // The whole bit array is written, so the file holds one byte per bit and its
                    // length equals the array's length. On a write failure the method returns
                    // before the timer starts.
                    ret = WriteEfuse2Bin(isWriteFlag, m_byWEfuseBitArr, m_strWriteBinFile);
                    if (ret != 0)
                        return;
                    byte addrStart = sImageCrcStart;
                    // This takes bits 129..131, which are bits 1..3 of the first register byte, as
                    // a 3-bit value. For example, bits 129 = 1, 130 = 0 and 131 = 1 give 2 + 0 + 8
                    // = 10, and 10 >> 1 = 5 is shown as "0x05".
                    byte tempVal = (byte)((m_byWEfuseBitArr[addrStart + 3] << 3)
                        + (m_byWEfuseBitArr[addrStart + 2] << 2)
                        + (m_byWEfuseBitArr[addrStart + 1] << 1)
                        );
                    strHexText = string.Format("0x{0:X2}", tempVal >> 1);
                    label_Bin_I2CAddr.Content = strHexText;
                }
                {
                    if (checkBox_SimulateComm.IsChecked == true)
                    {
                        // In simulate mode the register count is set to 57 before the register
                        // data is logged to text.
                        sPreReg.byRegisterNum = 57;
                        LogWriteDataToTxt();
                    }
                }
                // The timer is started and the write source mode is set only after a file has been
                // generated and written.
                Downloadtimer.Start();
                m_byWriteBufSrcMode = 0x01;
            }
        }

        private void textBox_FailedCnt_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void textBox_PassedCnt_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        public void slider_WOutMax_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The double is cast to UInt16, which drops any fraction. The same value is passed on
            // as a byte, which keeps only the low 8 bits.
            UInt16 wWOutMaxVal = (UInt16)slider_WOutMax.Value;
            HandleWOutMaxDisplay(wWOutMaxVal);
            UpdateWOutMaxDict((byte)wWOutMaxVal);
        }

        private void UpdateWOutMaxDict(byte value)
        {
            // The dictionary is touched only in Hall sensor mode. On the first call the key is
            // added with the configured byWoutMax rather than the slider value. After that it
            // follows the slider only while radioBtn_HallSvMdDis is checked.
            if (m_i16SensorMode == (byte)FocSensorMode.FocSensorMode_Hall)
            {
                if (m_nPreviousValueDict.Keys.Contains("WOutMax_FOC"))
                {
                    if (radioBtn_HallSvMdDis.IsChecked == true)
                        m_nPreviousValueDict["WOutMax_FOC"] = value;
                }
                else
                {
                    m_nPreviousValueDict.Add("WOutMax_FOC", m_sMotorParamCfg.m_sRunCfg.byWoutMax);
                }
            }
        }

        int HandleWOutMaxDisplay(ushort wWOutMaxVal)
        {
            // Displays value × 50 / 63 with three decimals: 63 shows "50.000" and 32 shows
            // "25.397".
            double dScale = 50.0 / 63;
            double dShowVal = dScale * wWOutMaxVal;
            textBlock_WOutMax.Text = string.Format("{0:F3}", dShowVal);
            return 0;
        }

        int HandleAlignDutyDisplay(byte byAlignDuty)
        {
            // Displays 1.5 × (value + 1): 0 shows 1.5 and 3 shows 6. ToString uses the current
            // culture and no fixed number of decimals.
            float fVal = (float)(1.5 * (byAlignDuty + 1));
            textBlock_AlignDuty.Text = fVal.ToString();
            return 0;
        }
        int HandleAlignTimeDisplay(byte byAlignTime)
        {
            // Displays 0.1 × (value + 1), so 4 shows 0.5.
            float fVal = (float)(0.1 * (byAlignTime + 1));
            textBlock_AlignTime.Text = fVal.ToString();
            return 0;
        }

        private void slider_YMaxSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UInt16 wVal = (UInt16)slider_YMaxSel.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel = (byte)wVal;
            // Shows 100 − 1.5 × value as a percentage, so 10 shows "85%". The curve is then
            // redrawn from the updated configuration.
            textBlock_YMaxSel.Text = (100 - 1.5 * m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel).ToString() + "%";
            HandleCtrlModeCurveShow();
        }

        private void slider_XON0_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UInt16 wVal = (UInt16)slider_XON0.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byXON0 = (byte)wVal;
            // The scale for XON0 is 25/32, for XON 50/64 and for the Y points 100/127. The stored
            // byte is the raw slider value, not the scaled one.
            HandleTxtBlkCurveDisplay(textBlock_XON0, wVal, 25, 32);
        }

        private void slider_XON_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UInt16 wVal = (UInt16)slider_XON.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON = (byte)wVal;
            HandleTxtBlkCurveDisplay(textBlock_XON, wVal, 50, 64);

        }

        private void slider_YON_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UInt16 wVal = (UInt16)slider_YON.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON = (byte)wVal;
            HandleTxtBlkCurveDisplay(textBlock_YON, wVal, 100, 127);
        }

        private void slider_Y25_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UInt16 wVal = (UInt16)slider_Y25.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_25 = (byte)wVal;
            HandleTxtBlkCurveDisplay(textBlock_Y25, wVal, 100, 127);
        }

        private void slider_Y50_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UInt16 wVal = (UInt16)slider_Y50.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_50 = (byte)wVal;
            HandleTxtBlkCurveDisplay(textBlock_Y50, wVal, 100, 127);
        }

        private void slider_Y75_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UInt16 wVal = (UInt16)slider_Y75.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_75 = (byte)wVal;
            HandleTxtBlkCurveDisplay(textBlock_Y75, wVal, 100, 127);
        }
        /// <summary>
        /// Shows wSliderVal * wFactor1 / wFactor2 with three decimals. For example, 127 with
        /// factors 100 and 127 shows "100.000", and 32 with 25 and 32 shows "25.000". It is used
        /// for every curve slider.
        /// </summary>
        int HandleTxtBlkCurveDisplay(TextBlock txbBlk, UInt16 wSliderVal, UInt16 wFactor1, UInt16 wFactor2)
        {
            float fDivisor = (float)wFactor2;
            float fScale = wFactor1 / fDivisor;
            float fShowVal = fScale * wSliderVal;
            txbBlk.Text = string.Format("{0:F3}", fShowVal);
            // The curve is redrawn after every text update, so each curve slider change also
            // refreshes the curve from m_sMotorParamCfg.
            HandleCtrlModeCurveShow();
            return 0;
        }

        public void comboBox_FanDaBeiShu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is −1 when nothing is selected. The guard keeps that from being stored
            // as 255.
            if (comboBox_FanDaBeiShu.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu = (byte)(comboBox_FanDaBeiShu.SelectedIndex);
        }

        private void comboBox_SMPMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            byte bSMPMode_Sel = 0;
            if (comboBox_SMPMode.SelectedValue == null) return;
            string strSMP_Mode_Item = comboBox_SMPMode.SelectedValue.ToString();

            if (m_i16SensorMode == (byte)FocSensorMode.FocSensorMode_Hall || m_i16SensorMode == (byte)FocSensorMode.FocSensorMode_BackEmf)
            {
                for (int i = 0; i < 4; i++)
                {
                    // In Hall or BackEmf mode the item text is matched against the resources
                    // Cfg_FocSmpMode0..3, and the resource number becomes the mode. Text that
                    // matches none of them leaves the mode at 0.
                    string strSMP_Mode = (string)FindResource("Cfg_FocSmpMode" + i.ToString());
                    if (strSMP_Mode_Item == strSMP_Mode)
                    {
                        bSMPMode_Sel = (byte)i; break;
                    }
                }
                if (bSMPMode_Sel == (byte)FocSmpMode.FocSmpMode_7Seg || bSMPMode_Sel == (byte)FocSmpMode.FocSmpMode_6Seg)
                    radioBtn_OcpMod2.Visibility = Visibility.Hidden;
                else
                    radioBtn_OcpMod2.Visibility = Visibility.Visible;
            }
            else
            {
                bSMPMode_Sel = (byte)comboBox_SMPMode.SelectedIndex;
            }

            // The six-segment selection is stored one higher than its index. Every other selection
            // is stored as it is.
            if (bSMPMode_Sel == (byte)FocSmpMode.FocSmpMode_SixSeg)
                m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = (byte)(bSMPMode_Sel + 1);
            else
                m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = bSMPMode_Sel;
            // Selection 0 forces AmpFs0 and disables those choices. Any other selection enables
            // them again.
            if (bSMPMode_Sel == 0)//BLDC Mode
            {
                radioBtn_AmpFs0.IsChecked = true;
                EnableAmpFs(false);
            }
            else
            {
                EnableAmpFs(true);
            }
        }

        public void comboBox_Seg7En_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sFocParamCfg.bySeg7En = (byte)comboBox_Seg7En.SelectedIndex;
        }

        public void slider_BaseFreq_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            string szFreqBase = txtBlock_BaseFreq.Text;
            m_sMotorParamCfg.m_sFocParamCfg.wFreqBase = (UInt16)slider_BaseFreq.Value;
            if (false == textBox_LockMinSpeed.IsEnabled)
                ShowLockMinSpeedValue();
            DisplayReverseBrakeSpeedText();

            byte byBaseLevel = GetFreqBaseLevel();
            UpdateStatisSpeedTextBlock(byBaseLevel, (byte)slider_StaticSpeed.Value);
        }


        public void comboBox_ContrlMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_ContrlMode.SelectedValue == null) return;
            string strCM = comboBox_ContrlMode.SelectedValue.ToString();
            if (m_i16SensorMode == (byte)FocSensorMode.FocSensorMode_Hall && radioBtn_HallSvMdEn.IsChecked == true)
            {
                // When no resource text matches, byControlMode keeps its previous value.
                for (int i = 0; i < 4; i++)
                {
                    string strControlMode = (string)FindResource("Cfg_RunControlMode" + i.ToString());
                    if (strCM == strControlMode)
                    {
                        m_sMotorParamCfg.m_sStartCfg.byControlMode = (byte)i; break;
                    }
                }
            }
            else
            {
                m_sMotorParamCfg.m_sStartCfg.byControlMode = (byte)comboBox_ContrlMode.SelectedIndex;
            }

            if (m_sMotorParamCfg.m_sStartCfg.byControlMode == (byte)ControlMode.ControlMode_Power)
            {
                // Removing the first speed-control item leaves fewer than 4 items.
                // comboBox_SpdCtrlMD_SelectionChanged then maps selections by text, because the
                // indexes no longer equal the mode codes.
                comboBox_SpdCtrlMD.Items.Remove((string)FindResource("Cfg_OtherSpdCtrlMD0"));
                SetSpdCtrlModeSelectedIndex(m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd);
            }
            else
            {
                AddSpdCtrlModeAllItems();
            }
            HandleSpdCtrlShow(m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd);
            HandleCurveCfgSpeedDisplay(m_sMotorParamCfg.m_sStartCfg.byControlMode);
            // This compares against the literal "SpeedLoop" rather than a resource string.
            if (strCM == "SpeedLoop" && radioBtn_HallSvMdEn.IsChecked == true)
            {
                CheckedeCurveSpdDis(0);
                EnableCurveSpdDis(false);
            }
            else
            {
                EnableCurveSpdDis(true);
            }
        }

        public void comboBox_RPDAlign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_RPDAlign.SelectedValue == null) return;
            if (m_i16SensorMode == (byte)FocSensorMode.FocSensorMode_Hall || m_i16SensorMode == (byte)FocSensorMode.FocSensorMode_BackEmf)
            {
                string strValue = comboBox_RPDAlign.SelectedValue.ToString();
                // The item text is matched against Cfg_AlignIPDEn0..4. With no match, byRpdAlignEn
                // keeps its previous value.
                for (int i = 0; i < 5; i++)
                {
                    string strRpdAlign = (string)FindResource("Cfg_AlignIPDEn" + i.ToString());
                    if (strValue == strRpdAlign)
                    {
                        m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn = (byte)i; break;
                    }
                }
            }
            else
            {
                m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn = (byte)comboBox_RPDAlign.SelectedIndex;
            }
            HandleAlignDisplay(m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn);
        }

        public void comboBox_FaultRestoreTimes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_FaultRestoreTimes.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes = (byte)comboBox_FaultRestoreTimes.SelectedIndex;
        }
        public void comboBox_SpdCtrlMD_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_SpdCtrlMD.SelectedIndex < 0) return;
            // With all 4 items present the index is the mode code. When the list has been pruned,
            // the text is matched against Cfg_OtherSpdCtrlMD0..3 instead. For example, once item 0
            // has been removed, the item at index 1 maps to whichever resource has its text, such
            // as 2.
            if (comboBox_SpdCtrlMD.Items.Count != 4)
            {
                if (comboBox_SpdCtrlMD.SelectedValue == null) return;
                string strValue = comboBox_SpdCtrlMD.SelectedValue.ToString();
                for (int i = 0; i < 4; i++)
                {
                    string strName = (string)FindResource("Cfg_OtherSpdCtrlMD" + i.ToString());
                    if (strValue == strName)
                    {
                        m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = (byte)i; break;
                    }
                }
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = (byte)comboBox_SpdCtrlMD.SelectedIndex;
            }
            HandleSpdCtrlShow(m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd);
        }

        private void comboBox_StartClk_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_StartClk.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sOhterCfg.byStartClk = (byte)comboBox_StartClk.SelectedIndex;
        }
        private void comboBox_RsdBrakeEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_RsdBrakeEn.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sWindHandleCfg.byIsdBrakeEn = (byte)comboBox_RsdBrakeEn.SelectedIndex;
        }
        public void comboBox_FgDiv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_FgDiv.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sOhterCfg.byFgDiv = (byte)comboBox_FgDiv.SelectedIndex;
        }

        public void comboBox_FgMul_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_FgMul.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sOhterCfg.byFgMul = (byte)comboBox_FgMul.SelectedIndex;
        }

        public void comboBox_FgRdMd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_FgRdMd.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sOhterCfg.byFgRdMd = (byte)comboBox_FgRdMd.SelectedIndex;
        }

        private void comboBox_FocDebug12_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_FocDebug12.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0 = (byte)comboBox_FocDebug12.SelectedIndex;
        }

        private void comboBox_FocDebug34_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_FocDebug34.SelectedIndex < 0)
                return;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1 = (byte)comboBox_FocDebug34.SelectedIndex;
        }

        int HandleSpdCtrlShow(byte bySpdCtrlMd)
        {
            string strLabelPwm = "";
            string strLabelRpm = "";
            byte byStartCtrl = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            // The two hysteresis choices read as PWM duty steps or as clock frequencies, depending
            // on the speed-control mode.
            if (bySpdCtrlMd == (byte)SpdCtrlMode.BindPinControlMode || bySpdCtrlMd == (byte)SpdCtrlMode.PwmSpdCtrlMode)
            {
                radioButton_PwmOnOffhys0.Content = "0.8%";
                radioButton_PwmOnOffhys1.Content = "1.6%";
                strLabelPwm = "PWM:";
            }
            else if (bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
            {
                radioButton_PwmOnOffhys0.Content = "8 Hz";
                radioButton_PwmOnOffhys1.Content = "20 Hz";
                strLabelPwm = "CLOCK:";
            }
            else //PWM_CLK  PWM --> CLK
            {
                // Only the remaining mode enables the motor direction buttons here. The other
                // branches leave them as they are.
                radioBtn_MotorDirDis.IsEnabled = true;
                radioBtn_MotorDirEn.IsEnabled = true;
                radioButton_PwmOnOffhys0.Content = "0.8%";
                radioButton_PwmOnOffhys1.Content = "1.6%";
                strLabelPwm = "PWM:";
            }

            // When the control mode matches none of the four cases, labelRPM is set to an empty
            // string.
            if (byStartCtrl == (byte)ControlMode.ControlMode_OutDuty)
                strLabelRpm = "OutDuty:";
            else if (byStartCtrl == (byte)ControlMode.ControlMode_Curr)
                strLabelRpm = "CUR:";
            else if (byStartCtrl == (byte)ControlMode.ControlMode_Speed)
                strLabelRpm = "RPM:";
            else if (byStartCtrl == (byte)ControlMode.ControlMode_Power)
                strLabelRpm = "POWER:";

            labelPWM.Content = strLabelPwm;
            labelRPM.Content = strLabelRpm;
            return 0;
        }
        private void radioBtn_SPIDebugDis_Checked(object sender, RoutedEventArgs e)
        {
            bool? ubTool_SPIEnable = false;
            if (ubTool_SPIEnable == true)
                HandleSpiDebug(1);
        }

        private void radioBtn_SPIDebugEn_Checked(object sender, RoutedEventArgs e)
        {

            bool? ubTool_SPIEnable = false;
            if (ubTool_SPIEnable == true)
                HandleSpiDebug(0);
        }
        int HandleSpiDebug(byte bySpiDebug)
        {
            return 0;
        }


        public bool InitUserConfig(string strConfigFile)
        {
            try
            {
                if (_strCurPath != null)
                {
                }
                // The .ini path and the .xls log path come from the current directory. The MTP
                // file path is BaseDirectory with strConfigFile appended, with no separator added.
                string strIniFile = Environment.CurrentDirectory + "\\conf\\ET8132Debugger.ini";
                m_strFilePath = Environment.CurrentDirectory + "\\log\\ET8132OnoffTest.xls";
                string strMtpFile = System.AppDomain.CurrentDomain.BaseDirectory + strConfigFile;
                bool ret = DllDebuggerAPI.DLL_GPL32DownloaderInitialize(strIniFile, strMtpFile, pfnStatusCallback);
                // When the DLL initialization reports false, the method returns false and
                // _strCurPath keeps its previous value.
                if (ret == false)
                    return false;
                _strCurPath = strConfigFile;
            }
            catch (Exception ex)
            {
                // An exception is reported in two message boxes. The method then falls through and
                // returns true, with _strCurPath unchanged.
                MessageBox.Show(ex.Message);
                MessageBox.Show("load dll failed.");
            }
            finally
            {
            }

            return true;
        }

        private void win_SourceInitialized(object sender, EventArgs e)
        {
            //获得窗体的句柄
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            // SourceInitialized is the first point where the window has a handle, so WndProc is
            // hooked here.
            if (source != null)
            {
                //添加处理程序
                source.AddHook(WndProc);
            }
        }

        // 捕获USB设备拔出
        protected virtual IntPtr WndProc(
            IntPtr hwnd,
            int msg,
            IntPtr wParam,
            IntPtr lParam,
            ref bool handled
            )
        {
            try
            {
                // Only device-change messages are handled. handled is never set, so every message
                // also goes on to normal processing.
                if (WM_DEVICE_CHANGE == msg)
                {
                    LogCmdErrorInfo("Device change.");
                    int nParam = wParam.ToInt32();
                    OutputDebugString(nParam.ToString());
                    // i32Flag is set from the event, 1 for an arrival with a removable drive or 2
                    // for a completed removal. It is then overwritten by the device count, so it
                    // is 1 or 2 while EnumDevice runs and back to 0 afterwards.
                    i32Flag = 0;
                    switch (nParam)
                    {
                        case DBT_DEVICEARRIVAL:
                            DriveInfo[] allDrives = DriveInfo.GetDrives();
                            foreach (DriveInfo d in allDrives)
                            {
                                if (d.DriveType == DriveType.Removable)
                                {
                                    i32Flag = 1;
                                    break;
                                }
                            }
                            break;
                        case DBT_DEVICEREMOVECOMPLETE:
                            i32Flag = 2;
                            break;
                    }

                    bool ret = DllDebuggerAPI.DLL_GPL32DownloaderEnumerateDevices();
                    // If enumeration fails, the method returns early and i32Flag keeps the value
                    // set by the switch.
                    if (ret == false)
                        return IntPtr.Zero;
                    int i32Count = DllDebuggerAPI.DLL_GPL32DownloaderGetDeviceCount();
                    if (i32Count > 0)
                        i32Flag = 1;
                    else
                        i32Flag = 2;
                    // This sleep blocks the UI thread for 40 ms on each device-change message.
                    System.Threading.Thread.Sleep(40);

                    EnumDevice();
                    i32Flag = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return IntPtr.Zero;
        }
    }
}
