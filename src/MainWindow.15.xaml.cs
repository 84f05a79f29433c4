/*
 * Turns the settings in m_sMotorParamCfg, plus the slave ID text and two radio buttons, into a
 * packed byte image in m_byEfuseArr. It first derives scaling bases from the board settings:
 * fAdcRefVoltage, fAmpGain, fNorhmalCurre, fWindingEffectiveVol and a speed base. Settings are
 * then divided by those bases, converted through helpers such as GetQFamatVal and GetIValue, and
 * compressed into short codes. Each code is cut into bit slices that are added into consecutive
 * slots, and a field too wide for one slot continues in the next. byHallMd, byHallSvMd, byMfpEn
 * and byControlMode choose which of several layouts a slot uses, and the bases, speed base, slave
 * ID, power selection and three display texts are written back to shared state.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace IxbeZo
{
    public partial class MainWindow: Window
    {
        /// <summary>
        /// Writes m_byEfuseArr[0] through m_byEfuseArr[56], since the last write is nIdx + 54 with
        /// nIdx = 2, so the array must hold at least 57 bytes. It reads textBox_SlvID and sets
        /// three text blocks, so under WPF it has to run on the UI thread. Its only return
        /// statement yields true. Bad slave ID text or a zero byJiDuiShu instead ends it with an
        /// exception, which leaves the array partly rewritten.
        /// </summary>
        bool CalculateParam()
        {
            // Every setting is copied into a local first. bySeg7En, bySta7SegEn, bySMPMode and
            // byVdcAdj are rewritten further down before packing, and those changes stay local and
            // never reach m_sMotorParamCfg.
            byte bySeg7En = m_sMotorParamCfg.m_sFocParamCfg.bySeg7En;
            byte bySta7SegEn = m_sMotorParamCfg.m_sFocParamCfg.bySta7SegEn;
            byte byStaPllEn = m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn;
            byte byStaTsam0En = m_sMotorParamCfg.m_sFocParamCfg.byStaTsam0En;
            byte byPllSmoEn = m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn;
            byte bySMPMode = m_sMotorParamCfg.m_sFocParamCfg.bySMPMode;
            byte byRpdAlignEn = m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn;
            byte byControlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            byte bySpdCtrlMd = m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd;
            byte byFaultRecovTimes = m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes;
            byte byLossPhaseEn = m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn;
            byte byLock0 = m_sMotorParamCfg.m_sProtectCfg.byLock0;
            byte byLock1 = m_sMotorParamCfg.m_sProtectCfg.byLock1;
            byte byLock2 = m_sMotorParamCfg.m_sProtectCfg.byLock2;
            byte byRsdEn = m_sMotorParamCfg.m_sWindHandleCfg.byRsdEn;
            byte byOcpSel = m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel;
            byte bySlpDis = m_sMotorParamCfg.m_sOtherParamS5Cfg.bySlpDis;
            byte byOvpSel = m_sMotorParamCfg.m_eSpecialRegCfg.byOvpSel;
            byte byTsdSel = m_sMotorParamCfg.m_eSpecialRegCfg.byTsdSel;
            byte byDzSet = m_sMotorParamCfg.m_eSpecialRegCfg.byDzSet;
            byte byDpmDis = m_sMotorParamCfg.m_eSpecialRegCfg.byDpmDis;
            byte byOvpDis = m_sMotorParamCfg.m_eSpecialRegCfg.byOvpDis;
            byte byOcpDis = m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDis;
            byte byTsdDis = m_sMotorParamCfg.m_eSpecialRegCfg.byTsdDis;
            byte byFocDis = m_sMotorParamCfg.m_eSpecialRegCfg.byFocDis;
            byte byBootMod = m_sMotorParamCfg.m_eSpecialRegCfg.byBootMod;
            byte byUvloDis = m_sMotorParamCfg.m_eSpecialRegCfg.byUvloDis;
            byte byNewFunc = m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc;
            byte byLaMd = m_sMotorParamCfg.m_eSpecialRegCfg.byLaMd;
            byte byIsdFwMd = m_sMotorParamCfg.m_eSpecialRegCfg.byIsdFwMd;
            byte byRestaEn = m_sMotorParamCfg.m_eSpecialRegCfg.byRestaEn;
            byte byIdleBrakeEn = m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn;
            byte byIsdBrakeEn = m_sMotorParamCfg.m_sWindHandleCfg.byIsdBrakeEn;
            byte byTSMIN = m_sMotorParamCfg.m_sFocParamCfg.byTSMIN;
            // byCarrierSel maps to one of four values: 0 gives 25000, 1 gives 42000, 2 gives 16000
            // and any other value gives 20000. fPwmTime below is the reciprocal, so selector 0
            // gives 0.00004. The image stores the raw byCarrierSel, not this mapped value.
            UInt16 wMfpCarrierDiv = m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel;
            if (wMfpCarrierDiv == 0)
                wMfpCarrierDiv = (UInt16)(25000);
            else if (wMfpCarrierDiv == 1)
                wMfpCarrierDiv = (UInt16)(42000);
            else if (wMfpCarrierDiv == 2)
                wMfpCarrierDiv = (UInt16)(16000);
            else
                wMfpCarrierDiv = (UInt16)(20000);

            byte byRvsAlignEn = m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn;
            byte byRvsCutSel = m_sMotorParamCfg.m_eSpecialRegCfg.byRvsCutSel;
            byte byNewSingle = m_sMotorParamCfg.m_eSpecialRegCfg.byNewSingle;
            byte byDigTst = m_sMotorParamCfg.m_eSpecialRegCfg.byDigTst;
            float fRV = m_sMotorParamCfg.m_sMotorParamHwCfg.fRV;
            byte byCurveEnSpd = m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd;
            byte byFgMul = m_sMotorParamCfg.m_sOhterCfg.byFgMul;
            byte byFgDiv = m_sMotorParamCfg.m_sOhterCfg.byFgDiv;
            byte byFgIdleSet = m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet;
            byte byFgSet = m_sMotorParamCfg.m_sOhterCfg.byFgSet;
            byte byFgRd = m_sMotorParamCfg.m_sOhterCfg.byFgRd;
            byte byVRefSel = m_sMotorParamCfg.m_sExtendCfg.byVRefSel;
            float fAdcRefVoltage = GetAdcRefVoltage(byVRefSel);
            // fWindingEffectiveVol is the voltage base for the back-EMF and SMC terms below; it is
            // the reference voltage times fRV, divided by 1.732.
            float fWindingEffectiveVol = (float)(fAdcRefVoltage * fRV / 1.732);
            byte byFanDaBeiShu = m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu;
            float fAmpGain = GetAmpGain(byFanDaBeiShu);
            float fCaiYangDDianZu = m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu;
            // fNorhmalCurre is the current base for every later current ratio: reference / gain /
            // fCaiYangDDianZu. For example, 5 / 10 / 0.1 gives 5. A zero gain or zero
            // fCaiYangDDianZu makes it infinite under float rules rather than throwing.
            float fNorhmalCurre = fAdcRefVoltage / fAmpGain / fCaiYangDDianZu;
            // The three bases are published to fields so other code sees the values of the last
            // calculation; each call overwrites them.
            m_fHW_RSHUNT = fCaiYangDDianZu;
            m_fHW_AMPGAIN = fAmpGain;
            m_fHW_ADC_REF = fAdcRefVoltage;
            // Slots are built by adding shifted fields, not OR-ing them, which gives the same bits
            // only while each field fits its width. An unmasked field such as byDpmDis must stay
            // within 0..7 here, or it carries into byOvpSel's bits. The byte cast drops anything
            // shifted past bit 7, so byOvpSel keeps only its low two bits.
            m_byEfuseArr[0] = (byte)((byOvpSel << 6) + (byDpmDis << 3) + (byTsdDis & 0x01));
            m_byEfuseArr[1] = (byte)((byFocDis << 6) + (byBootMod << 5));
            // nIdx = 2 is the base for every later slot, so nIdx + k is array index k + 2.
            int nIdx = 2;
            string strSlvId = textBox_SlvID.Text;
            // Convert.ToByte with base 16 reads text such as 0A as 10. Non-hex text or a value
            // above FF throws before any slot from nIdx on is written.
            byte bySlaveId = Convert.ToByte(strSlvId, 16);

            // The parsed ID is stored back into the configuration, so the saved settings follow
            // the text box. Only its low three bits reach the image: 0A (10) keeps 2, which
            // becomes 4 once shifted into bits 3..1.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = bySlaveId;
            bySlaveId = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;

            m_byEfuseArr[nIdx] = (byte)((byRestaEn << 7) + (byIsdFwMd << 6) + (byLaMd << 5) + ((bySlaveId & 0x07) << 1) + (byUvloDis & 0x01));
            byte byStaSin = m_sMotorParamCfg.m_sFocParamCfg.byStaSin;
            byte byAtanEn = m_sMotorParamCfg.m_sFocParamCfg.byAtanEn;
            byte bySpeedVSet = m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet;
            byte byIrefDis = m_sMotorParamCfg.m_eSpecialRegCfg.byIrefDis;
            // byFanDaBeiShu is the same selector that chose fAmpGain above; only its low two bits
            // are stored, at bits 3..2. bySlpDis and byIrefDis are unmasked, so they must be 0 or
            // 1 to keep bits 1 and 0 apart.
            m_byEfuseArr[nIdx + 1] = (byte)((byStaSin << 7) + (byAtanEn << 6) + ((bySpeedVSet & 3) << 4) + ((byFanDaBeiShu & 3) << 2) + (bySlpDis << 1) + byIrefDis);
            byte byCarrierSel = m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel;
            byte byRsdMode = m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode;
            // Only the low two bits of byCarrierSel are kept, at bits 7..6. The mapped carrier
            // value that feeds fPwmTime is not stored anywhere in the image.
            m_byEfuseArr[nIdx + 2] = (byte)((byCarrierSel << 6) + ((byRsdMode & 3) << 4) + ((byControlMode & 3) << 2) + ((bySpdCtrlMd & 3) << 0));
            // byNewSingle set to 1 forces SMP mode 2 into the low bits of nIdx + 3, whatever the
            // configured bySMPMode holds.
            if (byNewSingle == 1)
                bySMPMode = 2;
            // The configured bySeg7En is a two-bit selector split into two flags: its bit 1
            // becomes bySta7SegEn and its bit 0 becomes bySeg7En, so 2 gives 1 and 0. For values
            // above 3 no case matches, and both locals keep what was read from the configuration.
            switch (bySeg7En)
            {
                case 0:
                    bySta7SegEn = 0;
                    bySeg7En = 0;
                    break;
                case 1:
                    bySta7SegEn = 0;
                    bySeg7En = 1;
                    break;
                case 2:
                    bySta7SegEn = 1;
                    bySeg7En = 0;
                    break;
                case 3:
                    bySta7SegEn = 1;
                    bySeg7En = 1;
                    break;
            }
            m_byEfuseArr[nIdx + 3] = (byte)((bySta7SegEn << 7) + (byStaPllEn << 6) + (byIsdBrakeEn << 5) + (byIdleBrakeEn << 4) + (bySeg7En << 3) + (byPllSmoEn << 2) + (bySMPMode & 0x03));
            float fLeadAngleSet = m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet;
            // The lead-angle code is three bits split across two slots. Bits 1..0 go to bits 7..6
            // here and bit 2 becomes bit 0 of nIdx + 5, so a code of 5 (101b) puts 01 here and 1
            // there.
            byte byLeadangle = GetLeadAnglebyValue(fLeadAngleSet);
            m_byEfuseArr[nIdx + 4] = (byte)(((byLeadangle & 0x03) << 6) + ((byFaultRecovTimes & 0x03) << 4) + (byLossPhaseEn << 3) + (byLock2 << 2) + (byLock1 << 1) + (byLock0));
            byte byFgRdMd = m_sMotorParamCfg.m_sOhterCfg.byFgRdMd;
            // byFgRdMd is shifted to bit 1 without a mask, so it must stay within 0..3 to keep out
            // of byFgIdleSet at bit 3. Bit 0 belongs to the lead-angle code.
            m_byEfuseArr[nIdx + 5] = (byte)(((byFgDiv & 0x03) << 6) + ((byFgMul & 0x03) << 4) + (byFgIdleSet << 3) + (byFgRdMd << 1) + ((byLeadangle & 0x07) >> 2));
            byte byPwmRevEn = m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn;
            byte byPwmOffDis = m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis;
            byte byQuickSta = m_sMotorParamCfg.m_sOhterCfg.byQuickSta;
            byte byStaIncTime = m_sMotorParamCfg.m_sRunCfg.byStaIncTime;
            byte byFgTimeSel = m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel;
            // byStaIncTime is unmasked at bits 3..2, so values above 3 spill into byQuickSta's
            // bit. byFgTimeSel keeps two bits.
            m_byEfuseArr[nIdx + 6] = (byte)((byCurveEnSpd << 7) + (byPwmRevEn << 6) + (byPwmOffDis << 5) + (byQuickSta << 4) + (byStaIncTime << 2) + (byFgTimeSel & 3));
            byte byForwardStaSpeed = m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed;
            byte byRevBrakeSpeed = m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed;
            // byRevBrakeSpeed is read here but packed later, into the low nibble of nIdx + 8. In
            // nIdx + 7, byForwardStaSpeed keeps two bits, byIsdMd2Time three and byStaticSpeed
            // three.
            byte byStaticSpeed = GetStaticSpeed(m_sMotorParamCfg.m_sWindHandleCfg.dStaticSpeed);
            byte byIsdMd2Time = m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdMd2Time;
            m_byEfuseArr[nIdx + 7] = (byte)(((byForwardStaSpeed & 0x03) << 6) + ((byIsdMd2Time & 0x07) << 3) + (byStaticSpeed & 0x07));
            byte byStartDuty = 0;

            // With either of these two Hall radio buttons checked, byStartDuty is read on a 0 to
            // 50 scale and rescaled to 0 to 31. Math.Round rounds half to even by default, so 25
            // gives 15.5 and then 16, while 50 gives 31. Inputs above 50 give results over 31 that
            // the 0x1F mask wraps: 60 gives 37 and then 5.
            if (radioBtn_HallStaOpEn.IsChecked == true || radioBtn_HallSvMdEn.IsChecked == true)
            {
                byStartDuty = m_sMotorParamCfg.m_sStartCfg.byStartDuty;
                double fTemp = Math.Round((double)byStartDuty / 50.0 * 31, 0);
                int nShortTemp = Convert.ToInt16(fTemp);
                byStartDuty = (byte)(nShortTemp & 0x1F);
            }
            else
            {
                // In other modes the start code comes from fStartCurrent. GetIValue returns a
                // value for it with 15, and bits 13..9 of that value form the 5-bit code, so a
                // returned 4096 gives 8.
                float fStartCurrent = m_sMotorParamCfg.m_sStartCfg.fStartCurrent;
                float fTempVa = fStartCurrent * fCaiYangDDianZu * fAmpGain / fAdcRefVoltage * 2.0f;
                uint wTempVa = GetQFamatVal(fTempVa, 15);
                uint wTempIVa = GetIValue(fStartCurrent, 15);
                byStartDuty = (byte)((wTempIVa >> 9) & 0x1F);
            }
            if (byStartDuty > 31)
            {
                byStartDuty = 31;
            }
            byte byAlignDuty = m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty;
            byte byAlignTime = m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime;
            byte byRPD10 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10;
            byte byRPD11 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11;
            byte byRPD12 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD12;
            byte byRPD20 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20;
            byte byRPD21 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21;
            byte byNewRpdAlignSel = 0;

            if (m_byPreRpdAlignSel == 0 && byRpdAlignEn == 0)
                byNewRpdAlignSel = 0;
            else if (m_byPreRpdAlignSel != 0 && byRpdAlignEn == 0)
                byNewRpdAlignSel = m_byPreRpdAlignSel;
            else
                byNewRpdAlignSel = byRpdAlignEn;
            // The 5-bit start code is split: bits 3..0 fill the high nibble here and bit 4 becomes
            // bit 0 of nIdx + 9. A code of 16 therefore leaves this nibble 0 and sets only that
            // one bit.
            m_byEfuseArr[nIdx + 8] = (byte)(((byStartDuty & 0x0F) << 4) + ((byRevBrakeSpeed & 0x0F) << 0));
            byte byFocEfreqAccx = m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx;
            byte byStbInc = m_sMotorParamCfg.m_sRunCfg.byStbInc;
            byte byStaInc = m_sMotorParamCfg.m_sRunCfg.byStaInc;
            // byFocEfreqAccx is a 5-bit field split across two slots: bit 0 goes to bit 7 here and
            // bits 4..1 go to the low nibble of nIdx + 10.
            m_byEfuseArr[nIdx + 9] = (byte)(((byFocEfreqAccx & 1) << 7) + ((byStbInc & 7) << 4) + ((byStaInc & 7) << 1) + ((byStartDuty & 0x10) >> 4));
            float fFocEfreqMinx = m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx;
            byte byFocEfreqMin = GetFocEFreqMinVal(fFocEfreqMinx);
            // In byFocEfreqAccx >> 1 & 0x0F the shift binds tighter than the AND, so this takes
            // bits 4..1 of the value; 0x13 gives 9.
            m_byEfuseArr[nIdx + 10] = (byte)(((byFocEfreqMin & 0x0F) << 4) + (byFocEfreqAccx >> 1 & 0x0F));
            UInt16 wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;
            // Only four bits of the index from GetFreqBaseIdx are stored. The raw wFreqBase is
            // still what feeds the speed base and the bandwidth formulas below.
            byte byFreqBase = (byte)(GetFreqBaseIdx(wFreqBase));
            byte byCloSpeed = m_sMotorParamCfg.m_sStartCfg.byCloSpeed;
            byte byFocEfreqHold = m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold;
            m_byEfuseArr[nIdx + 11] = (byte)(((byFreqBase & 0x0F) << 4) + ((byCloSpeed & 3) << 2) + ((byFocEfreqHold & 3) << 0));
            byte byJiDuiShu = m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
            // 60 * wFreqBase / byJiDuiShu runs in int arithmetic and is truncated before it
            // becomes a float: 200 and 4 give 3000, 200 and 7 give 1714. A zero byJiDuiShu throws
            // DivideByZeroException. The result is kept in m_fMotorSpeedBase and scales the lock
            // speeds, limit speed and speed curve below.
            float fMotorSpeedDiv = (60 * wFreqBase) / byJiDuiShu;
            m_fMotorSpeedBase = fMotorSpeedDiv;
            // Lock speeds are divided by the speed base and passed through GetQFamatVal with 15.
            // The minimum keeps bits 14..9 of the result, clamped to 15. A returned 3276 gives 6,
            // and any result from 7680 to 32767 gives 15.
            float fLockMinSpeedVal = m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed / m_fMotorSpeedBase;
            uint wLockMinSpeedVal = GetQFamatVal(fLockMinSpeedVal, 15);
            byte bLockMinSpeedVal = (byte)((wLockMinSpeedVal >> 9) & 0x3F);
            if (bLockMinSpeedVal >= 15)
            {
                bLockMinSpeedVal = 15;
            }
            float fLockMaxSpeedVal = m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed / m_fMotorSpeedBase;
            uint wLockMaxSpeedVal = GetQFamatVal(fLockMaxSpeedVal, 15);
            // The maximum keeps seven bits, 14..8. In the layout for byHallMd 0 they are
            // scattered: bits 5..2 go to the high nibble of nIdx + 12, bit 6 to bit 3 of nIdx +
            // 13, and bits 1..0 to bits 2..1 of nIdx + 13.
            byte bLockMaxSpeedVal = (byte)((wLockMaxSpeedVal >> 8) & 0x7F);
            if (bLockMaxSpeedVal >= 127)
            {
                bLockMaxSpeedVal = 127;
            }
            byte byHallMd = m_sMotorParamCfg.m_sHallParamCfg.byHallMd;
            // Only the low three bits of byHallMd count. Zero selects the layouts without Hall
            // fields in nIdx + 12 to nIdx + 14 and nIdx + 37 to nIdx + 38, and any other value
            // packs Hall settings into those same slots.
            byHallMd &= 0x07;
            byte byAddr94 = m_sMotorParamCfg.m_sExtendCfg.byAddr_94;
            byte byHallFgMd = m_sMotorParamCfg.m_sHallParamCfg.byHallFgMd;
            byte byHallForMd = m_sMotorParamCfg.m_sHallParamCfg.byHallForMd;
            byte byHallStaMd = m_sMotorParamCfg.m_sHallParamCfg.byHallStaMd;
            byte byHallCorMd = m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd;
            // fHallLockSel is turned into a selector by m_clsDlgItemSet45. Three bits of that
            // selector are used, in the Hall layout of nIdx + 12 only.
            byte byHallLockSel = m_clsDlgItemSet45.GetHallLockSelByIdx(m_sMotorParamCfg.m_sHallParamCfg.fHallLockSel);
            if (byHallMd == 0)
                m_byEfuseArr[nIdx + 12] = (byte)(((bLockMaxSpeedVal >> 2 & 0x0F) << 4) + (bLockMinSpeedVal & 0x0F));
            else
                m_byEfuseArr[nIdx + 12] = (byte)(((byHallFgMd & 0x03) << 6) + ((byHallForMd & 0x01) << 5)
                    + ((byHallStaMd & 0x01) << 4) + ((byHallCorMd & 0x01) << 3) + (byHallLockSel & 0x07));
            float fPrLockCurVal = m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent;
            uint wPrLockCurVal = GetIValue(fPrLockCurVal, 15);
            byte byPrLockCurVal = 0;
            // The lock current code is a piecewise 4-bit scale over the value GetIValue returns.
            // Below 1024 the code is bits 9..7, in steps of 128. From 1024 to 8191 it is 8 plus
            // bits 12..10, which gives 9 to 15. From 8192 up it saturates at 15. For example, 500
            // gives 3 and 3000 gives 10.
            if (wPrLockCurVal >= 1024 * 8)
            {
                byPrLockCurVal = (byte)0x0F;
            }
            else if (wPrLockCurVal >= 1024)
            {
                byPrLockCurVal = (byte)(8 + ((wPrLockCurVal >> 10) & 0x07));
            }
            else
            {
                byPrLockCurVal = (byte)(((wPrLockCurVal >> 7) & 0x07));
            }
            uint uIprLimlockCur = wPrLockCurVal;
            byte byLockEmfThd = m_sMotorParamCfg.m_sProtectCfg.byLockEmfThd;
            float fLockEmf = m_sMotorParamCfg.m_sProtectCfg.fLockEmf;
            // In the layout for byHallMd 0, byLockEmfVal spans two slots. Its bits above 1 go
            // unmasked into bit 0 of nIdx + 13, and its bits 1..0 go into bits 1..0 of nIdx + 14,
            // so a value of 5 puts a 1 in each place. The Hall layouts do not store it.
            byte byLockEmfVal = GetLockEmfVal(fLockEmf);
            byte byHallOvMd = m_sMotorParamCfg.m_eSpecialRegCfg.byHallOvMd;
            byte byHallPu = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallPu;
            byte byHallPllEn = m_sMotorParamCfg.m_sHallParamCfg.byHallPllEn;
            byte byHallLockSwi = m_sMotorParamCfg.m_sHallParamCfg.byHallLockSwi;
            // Both layouts keep the lock current code in the high nibble; only the low nibble
            // changes with byHallMd.
            if (byHallMd == 0)
                m_byEfuseArr[nIdx + 13] = (byte)((byPrLockCurVal << 4) + (((bLockMaxSpeedVal >> 6) & 1) << 3) + ((bLockMaxSpeedVal & 3) << 1) + (byLockEmfVal >> 2));
            else
                m_byEfuseArr[nIdx + 13] = (byte)((byPrLockCurVal << 4) + ((byHallOvMd & 0x01) << 3)
                    + ((byHallPu & 0x01) << 2) + ((byHallPllEn & 0x01) << 1) + (byHallLockSwi & 0x01));

            byte bySpdBw = m_sMotorParamCfg.m_sFocParamCfg.bySpdBw;
            byte byEbwMode = m_sMotorParamCfg.m_sFocParamCfg.byEbwMode;
            byte byEkNum = m_sMotorParamCfg.m_sFocParamCfg.byEkNum;
            byte byHallLockExt = m_sMotorParamCfg.m_sHallParamCfg.byHallLockExt;
            byte byHallLttEn = m_sMotorParamCfg.m_eSpecialRegCfg.byHallLttEn;
            // bySpdBw, byEbwMode and byEkNum are shifted without masks, so each must fit two bits
            // to stay out of its neighbour's field.
            if (byHallMd == 0)
                m_byEfuseArr[nIdx + 14] = (byte)((bySpdBw << 6) + (byEbwMode << 4) + ((byEkNum << 2)) + (byLockEmfVal & 0x03));
            else
                m_byEfuseArr[nIdx + 14] = (byte)((bySpdBw << 6) + (byEbwMode << 4) + ((byEkNum << 2))
                    + ((byHallLockExt & 0x01) << 1) + (byHallLttEn & 0x01));
            byte byMfpEn = m_sMotorParamCfg.m_sHallLAMfpCfg.byMfpEn;
            byte byHallSvMd = m_sMotorParamCfg.m_sHallParamCfg.byHallSvMd;
            // Three fixed-point back-EMF coefficients are derived here. byMfpEn picks one of two
            // formulas for each, and each result is clamped to 16..32767 so it fits 15 bits. With
            // byMfpEn 0, the first is fDianGan / (fDianGan + fDianZu * fPwmTime). For example,
            // 0.001 and 1 at fPwmTime 0.00004 give about 0.9615.
            uint BEMF_Q12 = 0;
            float fEmf_K1;
            float fEmf_K2;
            float fDianGan = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan;
            float fDianZu = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu;
            float fPwmTime = (float)(1.0 / wMfpCarrierDiv);
            if (byMfpEn == 0)
            {
                float fTag = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan /
                    (m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan + m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu * fPwmTime);
                fEmf_K1 = fTag;
                BEMF_Q12 = GetQFamatVal(fEmf_K1, 15);
            }
            else
            {
                // With byMfpEn set, the first coefficient is 0.024 * fDianGan / fPwmTime times
                // fNorhmalCurre / fWindingEffectiveVol, and GetQFamatVal is called with 13 instead
                // of 15.
                fEmf_K1 = (float)(0.024 * (m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan / fPwmTime)
                    * (fNorhmalCurre / fWindingEffectiveVol));
                BEMF_Q12 = GetQFamatVal(fEmf_K1, 13);
            }
            // The clamp keeps bit 15 clear, since later packing takes bits no higher than 14. A
            // result above 32767 becomes 32767 instead of losing its top bit.
            if (BEMF_Q12 < 16)
            {
                BEMF_Q12 = 16;
            }
            if (BEMF_Q12 > 32767)
            {
                BEMF_Q12 = 32767;
            }
            uint BEMF_DIV_Q11 = 0;
            // The second coefficient, without MFP, is fPwmTime / (fDianGan + fDianZu * fPwmTime)
            // times fWindingEffectiveVol / fNorhmalCurre, converted with 13. With MFP it is
            // fDianZu * fNorhmalCurre / fWindingEffectiveVol, converted with 11. It gets the same
            // 16..32767 clamp.
            if (byMfpEn == 0)
            {
                fEmf_K2 = (fPwmTime / (
                    m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan
                    + m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu * fPwmTime
                    )) * (fWindingEffectiveVol / fNorhmalCurre);
                BEMF_DIV_Q11 = GetQFamatVal(fEmf_K2, 13);
            }
            else
            {
                fEmf_K2 = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu * fNorhmalCurre / fWindingEffectiveVol;
                BEMF_DIV_Q11 = GetQFamatVal(fEmf_K2, 11);
            }
            if (BEMF_DIV_Q11 < 16)
            {
                BEMF_DIV_Q11 = 16;
            }
            if (BEMF_DIV_Q11 > 32767)
            {
                BEMF_DIV_Q11 = 32767;
            }
            float fFanDianDongShi = m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi;
            // fMotorFanDianJi is the speed base times fFanDianDongShi, divided by 1000; a base of
            // 3000 and fFanDianDongShi of 5 give 15.
            float fMotorFanDianJi = fMotorSpeedDiv * fFanDianDongShi / 1000;
            uint BEMF_Idx_Q12 = 0;
            // The third coefficient reuses fEmf_K2 as scratch. Without MFP it is the same fraction
            // as the second coefficient, times fMotorFanDianJi / fNorhmalCurre, converted with 15.
            // With MFP it is the configured fMfpEk3, converted with 8.
            if (byMfpEn == 0)
            {
                fEmf_K2 = (fPwmTime / (
                    m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan
                    + m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu * fPwmTime
                    )) * (fMotorFanDianJi / fNorhmalCurre);
                BEMF_Idx_Q12 = GetQFamatVal(fEmf_K2, 15);
            }
            else
            {
                fEmf_K2 = m_sMotorParamCfg.m_sHallLAMfpCfg.fMfpEk3;
                BEMF_Idx_Q12 = GetQFamatVal(fEmf_K2, 8);
            }
            if (BEMF_Idx_Q12 < 16)
            {
                BEMF_Idx_Q12 = 16;
            }
            if (BEMF_Idx_Q12 > 32767)
            {
                BEMF_Idx_Q12 = 32767;
            }
            byte bySampleTime = m_sMotorParamCfg.m_sFocParamCfg.bySampleTime;
            byte byPwmOnoffhysClk = 0;
            // Clock speed control takes byPwmOnoffhysClk and every other mode takes byPwmOnoffhys.
            // The value lands unmasked at bit 4, so only 0 or 1 leaves bits 7..5 of nIdx + 15
            // untouched.
            if (bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
                byPwmOnoffhysClk = m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk;
            else
                byPwmOnoffhysClk = m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys;
            byte byRdsPu = m_sMotorParamCfg.m_sHallLAMfpCfg.byRdsPu;
            byte byHallLA0 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA0;
            byte byHallLA125 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA125;
            byte byHallLA250 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA250;
            byte byHallLA375 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA375;
            // byHallSvMd 1 turns nIdx + 15 to nIdx + 17 into a table of Hall lead-angle entries,
            // two 4-bit entries per slot with the lower one in the low nibble; otherwise these
            // slots carry slices of the three back-EMF coefficients. nIdx + 15 keeps the
            // hysteresis, sample time and byRdsPu in both layouts, and only its bits 7..5 differ.
            if (byHallSvMd == 1)
            {
                m_byEfuseArr[nIdx + 15] = (byte)((byPwmOnoffhysClk << 4) + ((bySampleTime & 0x07) << 1) + byRdsPu);
                m_byEfuseArr[nIdx + 16] = (byte)((byHallLA125 << 4) + (byHallLA0 & 0x0F));
                m_byEfuseArr[nIdx + 17] = (byte)((byHallLA375 << 4) + (byHallLA250 & 0x0F));
            }
            else
            {
                // The coefficients are sliced as follows. BEMF_Q12 bits 10..8 go to bits 7..5 of
                // nIdx + 15, and its bits 14..11 to the low nibble of nIdx + 16. BEMF_DIV_Q11 bits
                // 9..6 go to the high nibble of nIdx + 16, and its bits 14..10 to the low five
                // bits of nIdx + 17. BEMF_Idx_Q12 bits 8..6 go to the top of nIdx + 17. Their
                // lower bits land in nIdx + 18, + 25, + 26 and + 36, depending on the mode.
                if (byMfpEn == 0)
                {
                    m_byEfuseArr[nIdx + 15] = (byte)((((BEMF_Q12 >> 8) & 0x07) << 5) + (byPwmOnoffhysClk << 4) + ((bySampleTime & 0x07) << 1) + byRdsPu);
                    m_byEfuseArr[nIdx + 16] = (byte)((((BEMF_DIV_Q11 >> 6) & 0x0F) << 4) + ((BEMF_Q12 >> 11) & 0x0F));
                    m_byEfuseArr[nIdx + 17] = (byte)((((BEMF_Idx_Q12 >> 6) & 0x07) << 5) + ((BEMF_DIV_Q11 >> 10) & 0x1F));
                }
                else
                {
                    m_byEfuseArr[nIdx + 15] = (byte)((((BEMF_Q12 >> 8) & 0x07) << 5) + (byPwmOnoffhysClk << 4)
                        + ((bySampleTime & 0x07) << 1) + byRdsPu);
                    m_byEfuseArr[nIdx + 16] = (byte)((((BEMF_DIV_Q11 >> 6) & 0x0F) << 4) + ((BEMF_Q12 >> 11) & 0x0F));
                    m_byEfuseArr[nIdx + 17] = (byte)((((BEMF_Idx_Q12 >> 6) & 0x07) << 5) + ((BEMF_DIV_Q11 >> 10) & 0x1F));
                }
            }

            // fDqKp is converted with 12 and compressed to a 5-bit code. 0x40 or less gives 0,
            // below 0x400 the code is bits 9..6 (steps of 64), exactly 0x400 gives 16, and below
            // 0x4000 it is 16 plus bits 13..10 (steps of 1024). Higher values saturate at 31. For
            // example, 0x300 gives 12 and 0x2000 gives 24.
            float fDqKp = m_sMotorParamCfg.m_sRunCfg.fDqKp;
            uint wDqKp = GetQFamatVal(fDqKp, 12);
            byte bDqKp = 0;
            if (wDqKp <= 0x40)
            {
                bDqKp = (byte)(0);
            }
            else if (wDqKp < 0x400)
            {
                bDqKp = (byte)((wDqKp >> 6) & 15);
            }
            else if (wDqKp == 0x400)
            {
                bDqKp = (byte)(16);
            }
            else if (wDqKp < 0x4000)
            {
                bDqKp = (byte)(16 + ((wDqKp >> 10) & 15));
            }
            else
            {
                bDqKp = (byte)(31);
            }

            // fDqKi is converted with 15 and compressed to 5 bits over four ranges. Up to 1 gives
            // 0, below 0x10 the code is bits 3..1, below 0x80 it is 8 plus bits 6..4, below 0x400
            // it is 16 plus bits 9..7, and below 0x2000 it is 24 plus bits 12..10. Anything else
            // gives 31. For example, 0x50 gives 13 and 0x300 gives 22.
            float fDqKi = m_sMotorParamCfg.m_sRunCfg.fDqKi;
            uint wDqKi = GetQFamatVal(fDqKi, 15);
            byte bDqKi = 0;
            if (wDqKi <= 0x01)
            {
                bDqKi = (byte)(0);
            }
            else if (wDqKi < 0x10)
            {
                bDqKi = (byte)((wDqKi >> 1) & 0x7);
            }
            else if (wDqKi < 0x80)
            {
                bDqKi = (byte)(8 + ((wDqKi >> 4) & 0x07));
            }
            else if (wDqKi < 0x400)
            {
                bDqKi = (byte)(16 + ((wDqKi >> 7) & 0x07));
            }
            else if (wDqKi < 0x2000)
            {
                bDqKi = (byte)(24 + ((wDqKi >> 10) & 0x07));
            }
            else
            {
                bDqKi = (byte)(31);
            }
            byte byHallLimSel = m_sMotorParamCfg.m_sHallParamCfg.byHallLimSel;
            byte byHallRsv1 = m_sMotorParamCfg.m_sHallParamCfg.byHallRsv1;
            byte byHallLA500 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA500;
            // The 5-bit DqKp code is split: bits 1..0 go to bits 7..6 of nIdx + 18, and bits 4..2
            // to bits 2..0 of nIdx + 19, under the full DqKi code. In the Hall SV layout the low
            // six bits of nIdx + 18 hold Hall flags and a lead-angle entry instead of BEMF_Idx_Q12
            // bits 14..9.
            if (byHallSvMd == 1)
            {
                m_byEfuseArr[nIdx + 18] = (byte)((((bDqKp >> 0) & 3) << 6) + (byHallRsv1 << 5) + (byHallLimSel << 4) + (byHallLA500 & 0x0F));
            }
            else
            {
                m_byEfuseArr[nIdx + 18] = (byte)((((bDqKp >> 0) & 3) << 6) + ((BEMF_Idx_Q12 >> 9) & 0x3F));
            }
            m_byEfuseArr[nIdx + 19] = (byte)(((bDqKi & 31) << 3) + ((bDqKp >> 2) & 7));

            // fWKp and fWKi use the same breakpoints, steps and GetQFamatVal arguments (12 and 15)
            // as the fDqKp and fDqKi encoders above.
            float fWKp = m_sMotorParamCfg.m_sRunCfg.fWKp;
            uint wWKp = GetQFamatVal(fWKp, 12);
            byte bWKp = 0;
            if (wWKp <= 0x40)
            {
                bWKp = (byte)(0);
            }
            else if (wWKp < 0x400)
            {
                bWKp = (byte)((wWKp >> 6) & 15);
            }
            else if (wWKp == 0x400)
            {
                bWKp = (byte)(16);
            }
            else if (wWKp < 0x4000)
            {
                bWKp = (byte)(16 + ((wWKp >> 10) & 15));
            }
            else
            {
                bWKp = (byte)(31);
            }
            float fWKi = m_sMotorParamCfg.m_sRunCfg.fWKi;
            uint wWKi = GetQFamatVal(fWKi, 15);
            byte bWKi = 0;
            if (wWKi <= 0x01)
            {
                bWKi = (byte)(0);
            }
            else if (wWKi < 0x10)
            {
                bWKi = (byte)((wWKi >> 1) & 0x7);
            }
            else if (wWKi < 0x80)
            {
                bWKi = (byte)(8 + ((wWKi >> 4) & 0x07));
            }
            else if (wWKi < 0x400)
            {
                bWKi = (byte)(16 + ((wWKi >> 7) & 0x07));
            }
            else if (wWKi < 0x2000)
            {
                bWKi = (byte)(24 + ((wWKi >> 10) & 0x07));
            }
            else
            {
                bWKi = (byte)(31);
            }
            // bWKp fills the low five bits whole. The 5-bit bWKi code is split: bits 2..0 go to
            // the top of this slot, and bits 4..3 to bits 1..0 of nIdx + 21, below six bits of
            // byWoutMax.
            m_byEfuseArr[nIdx + 20] = (byte)((((bWKi >> 0) & 7) << 5) + bWKp);

            byte byWoutMax = m_sMotorParamCfg.m_sRunCfg.byWoutMax;
            m_byEfuseArr[nIdx + 21] = (byte)(((byWoutMax & 63) << 2) + ((bWKi >> 3) & 3));

            // The limit speed is kept below the speed base and scaled to a byte as 256 * speed /
            // base: 1500 of 3000 gives 128. Anything at or above the base becomes base - 1; with a
            // base of 3000 that is 2999, which gives 255 instead of wrapping to 0.
            UInt32 wLimitSpeed = m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed;
            if (wLimitSpeed >= fMotorSpeedDiv)
                wLimitSpeed = (UInt32)(fMotorSpeedDiv - 1);
            byte bLimitSpeed = (byte)(256 * ((float)(wLimitSpeed) / fMotorSpeedDiv));
            m_byEfuseArr[nIdx + 22] = bLimitSpeed;

            float fAtoBw = m_sMotorParamCfg.m_sFocParamCfg.fAtoBw;
            // The bandwidth code uses a float-like scale. Values 0 to 63 are kept as is, and each
            // higher range adds 64 with a coarser step of 8, 64 or 512. The minimum is 1 and the
            // maximum is 255. The same scheme is used for bSmcGain, bSmcEk0 and bSmcSpdSlp.
            uint wAModeEctrlBw = (uint)(43751.073828125 * fAtoBw / wFreqBase);
            byte bAModeEctrlBw = 0;
            if (wAModeEctrlBw <= 1)
            {
                bAModeEctrlBw = (byte)1;
            }
            else if (wAModeEctrlBw < 64)
            {
                bAModeEctrlBw = (byte)(wAModeEctrlBw);
            }
            else if (wAModeEctrlBw < 0x200)
            {
                bAModeEctrlBw = (byte)(64 + ((wAModeEctrlBw >> 3) & 0x3F));
            }
            else if (wAModeEctrlBw < 0x1000)
            {
                bAModeEctrlBw = (byte)(128 + ((wAModeEctrlBw >> 6) & 0x3F));
            }
            else if (wAModeEctrlBw < 32768)
            {
                bAModeEctrlBw = (byte)(192 + ((wAModeEctrlBw >> 9) & 0x3F));
            }
            else
            {
                bAModeEctrlBw = (byte)(255);
            }
            // fSmcTemp is cst_2PI * fAtoBw squared * fPwmTime / wFreqBase. It is converted with 15
            // and compressed into bSmcGain by the scheme described above.
            float fSmcTemp = cst_2PI * fAtoBw * fAtoBw * fPwmTime / wFreqBase;

            uint wSmcGain = GetQFamatVal(fSmcTemp, 15);
            byte bSmcGain = 0;
            if (wSmcGain <= 1)
            {
                bSmcGain = (byte)1;
            }
            else if (wSmcGain < 64)
            {
                bSmcGain = (byte)(wSmcGain);
            }
            else if (wSmcGain < 0x200)
            {
                bSmcGain = (byte)(64 + ((wSmcGain >> 3) & 0x3F));
            }
            else if (wSmcGain < 0x1000)
            {
                bSmcGain = (byte)(128 + ((wSmcGain >> 6) & 0x3F));
            }
            else if (wSmcGain < 32768)
            {
                bSmcGain = (byte)(192 + ((wSmcGain >> 9) & 0x3F));
            }
            else
            {
                bSmcGain = (byte)(255);
            }

            // Both bandwidth codes are written in every mode, unlike the EK0 and slope codes.
            m_byEfuseArr[nIdx + 23] = bAModeEctrlBw;
            m_byEfuseArr[nIdx + 24] = bSmcGain;

            UInt16 wEbw = m_sMotorParamCfg.m_sFocParamCfg.wEbw;
            // fSmcEk0 is 10.68141450881958 * wEbw * fDianGan, minus fDianZu, scaled by
            // fNorhmalCurre / fWindingEffectiveVol. fSmcSpdSlp is cst_2PI * wEbw squared times
            // fDianGan * fPwmTime, scaled by the same ratio. Both are converted with 11.
            float fSmcEk0 = (float)((10.68141450881958 * wEbw * fDianGan - fDianZu) * fNorhmalCurre / fWindingEffectiveVol);
            uint wMI_SMC_EK0 = GetQFamatVal(fSmcEk0, 11);

            float fSmcSpdSlp = cst_2PI * wEbw * cst_2PI * wEbw * fDianGan * fPwmTime * fNorhmalCurre / fWindingEffectiveVol;
            uint wMI_SMC_SPD_SLP = GetQFamatVal(fSmcSpdSlp, 11);

            // bSmcEk0 and bSmcSpdSlp hold the encoded SMC EK0 and speed
            // slope values. They are written to nIdx+25 and nIdx+26 only in the non-Hall, non-MFP
            // case.
            byte bSmcEk0 = 0;
            // A zero result still maps to code 1, so neither SMC code is ever 0.
            if (wMI_SMC_EK0 < 1)
            {
                bSmcEk0 = (byte)1;
            }
            else if (wMI_SMC_EK0 < 64)
            {
                bSmcEk0 = (byte)(wMI_SMC_EK0 & 0x3F);
            }
            else if (wMI_SMC_EK0 < 0x200)
            {
                bSmcEk0 = (byte)(64 + ((wMI_SMC_EK0 >> 3) & 0x3F));
            }
            else if (wMI_SMC_EK0 < 0x1000)
            {
                bSmcEk0 = (byte)(128 + ((wMI_SMC_EK0 >> 6) & 0x3F));
            }
            else if (wMI_SMC_EK0 < 32768)
            {
                bSmcEk0 = (byte)(192 + ((wMI_SMC_EK0 >> 9) & 0x3F));
            }
            else
            {
                bSmcEk0 = (byte)(255);
            }
            byte bSmcSpdSlp = 0;
            if (wMI_SMC_SPD_SLP < 1)
            {
                bSmcSpdSlp = (byte)1;
            }
            else if (wMI_SMC_SPD_SLP < 64)
            {
                bSmcSpdSlp = (byte)(wMI_SMC_SPD_SLP & 0x3F);
            }
            else if (wMI_SMC_SPD_SLP < 0x200)
            {
                bSmcSpdSlp = (byte)(64 + ((wMI_SMC_SPD_SLP >> 3) & 0x3F));
            }
            else if (wMI_SMC_SPD_SLP < 0x1000)
            {
                bSmcSpdSlp = (byte)(128 + ((wMI_SMC_SPD_SLP >> 6) & 0x3F));
            }
            else if (wMI_SMC_SPD_SLP < 32768)
            {
                bSmcSpdSlp = (byte)(192 + ((wMI_SMC_SPD_SLP >> 9) & 0x3F));
            }
            else
            {
                bSmcSpdSlp = (byte)(255);
            }
            byte byHallLA625 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA625;
            byte byHallLA750 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA750;
            byte byHallLA875 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA875;
            byte byHallLA999 = m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA999;
            // byHallSvMd 1 stores four more lead-angle entries here. Otherwise, without MFP these
            // slots take the two SMC codes. With MFP they take the low byte of BEMF_Q12, then
            // BEMF_Idx_Q12 bits 2..1 above BEMF_DIV_Q11 bits 5..0.
            if (byHallSvMd == 1)
            {
                m_byEfuseArr[nIdx + 25] = (byte)((byHallLA750 << 4) + (byHallLA625 & 0x0F));
                m_byEfuseArr[nIdx + 26] = (byte)((byHallLA999 << 4) + (byHallLA875 & 0x0F));
            }
            else
            {
                if (byMfpEn == 0)
                {
                    m_byEfuseArr[nIdx + 25] = bSmcEk0;
                    m_byEfuseArr[nIdx + 26] = bSmcSpdSlp;
                }
                else
                {
                    m_byEfuseArr[nIdx + 25] = (byte)(((BEMF_Q12 >> 0) & 0xFF) << 0);
                    m_byEfuseArr[nIdx + 26] = (byte)((((BEMF_Idx_Q12 >> 1) & 3) << 6) + (BEMF_DIV_Q11 & 0x3F));
                }
            }

            byte byX_ON = m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON;
            byte byXON0 = m_sMotorParamCfg.m_sTargetSpdCurve.byXON0;
            uint wMinSpeed = m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed;
            uint wMaxSpeed = m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed;
            float fMinCurrent = m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent;
            // Speed-curve currents go through GetIValue with 17 rather than 15, and current mode
            // below measures them against 32767.
            uint wMinCurrent = GetIValue(fMinCurrent, 17);

            float fMaxCurrent = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent;
            uint wMaxCurrent = GetIValue(fMaxCurrent, 17);
            float fMinPower = 0;
            float fMaxPower = 0;
            float fIqPu = 0;
            ushort wPowerBase = 0;
            ushort wWoutMax = 0;
            float fPowerBase = 0;
            float fUqRef = 0;
            // Only power mode fills the power bases. fUqRef is fAdcRefVoltage * fRV, fIqPu is
            // fNorhmalCurre * 2 * fUqRef, and wPowerBase is fIqPu / fMaxPower truncated.
            // GetPowerExponent turns wPowerBase into wWoutMax, and fIqPu / wWoutMax becomes
            // fPowerBase, the scale for the power curve.
            if (byControlMode == (byte)ControlMode.ControlMode_Power)
            {
                fMinPower = m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower;
                fMaxPower = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower;
                fUqRef = fAdcRefVoltage * fRV;
                fIqPu = fNorhmalCurre * 2.0f * fUqRef;
                wPowerBase = (ushort)(fIqPu / fMaxPower);
                wWoutMax = GetPowerExponent(wPowerBase);
                fPowerBase = fIqPu / wWoutMax;
            }
            // The display strings are refreshed on every call. Outside power mode the voltage and
            // power bases therefore show 0, even after an earlier call showed other values.
            m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Curr_Base = fNorhmalCurre.ToString();
            m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Vol_Base2 = fUqRef.ToString();
            m_sMotorParamCfg.m_sShowBASECfg.strMotor_Power_Base = fPowerBase.ToString();
            textblock_BoardCurrBase.Text = m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Curr_Base;
            textblock_BoardVolBase2.Text = m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Vol_Base2;
            textblock_MotorPowerBase.Text = m_sMotorParamCfg.m_sShowBASECfg.strMotor_Power_Base;
            byte byYMaxSel = m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel;
            byte byPwmX98En = m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En;
            byte byY_ON = m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON;
            byte byY_25 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_25;
            byte byY_50 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_50;
            byte byY_75 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_75;
            // byX_ON is split: bits 1..0 go to bits 7..6 here, since the byte cast drops the rest,
            // and bits 5..2 go to the low nibble of nIdx + 28. byYMaxSel keeps bits 2..0 here, and
            // its bits 4..3 go into nIdx + 49.
            m_byEfuseArr[nIdx + 27] = (byte)((byX_ON << 6) + ((byYMaxSel & 0x07) << 3) + (byPwmX98En << 2) + (byRvsAlignEn << 1) + (byRvsCutSel << 0));
            ushort wMaxValue = 0;
            ushort wMinValue = 0;
            // Duty mode chains four 7-bit curve points through nIdx + 28 to nIdx + 31, each
            // continuing where the previous ends. byY_ON bits 3..0 then 6..4, byY_25 bits 4..0
            // then 6..5, byY_50 bits 5..0 then bit 6, and byY_75 bits 6..0 at the top of nIdx +
            // 31. A control mode matching none of the four branches leaves these four slots as
            // they were.
            if (byControlMode == (byte)ControlMode.ControlMode_OutDuty)
            {
                m_byEfuseArr[nIdx + 28] = (byte)((byY_ON << 4) + ((byX_ON >> 2) & 15));
                m_byEfuseArr[nIdx + 29] = (byte)((byY_25 << 3) + ((byY_ON >> 4) & 7));
                m_byEfuseArr[nIdx + 30] = (byte)((byY_50 << 2) + ((byY_25 >> 5) & 3));
                m_byEfuseArr[nIdx + 31] = (byte)((byY_75 << 1) + ((byY_50 >> 6) & 1));
            }
            else if (byControlMode == (byte)ControlMode.ControlMode_Speed || byControlMode == (byte)ControlMode.ControlMode_Power)
            {
                if (byControlMode == (byte)ControlMode.ControlMode_Speed)
                {
                    // Speed limits are scaled to 4095 times the fraction of the speed base: a
                    // maximum of 2400 with base 3000 gives 3276, and a minimum of 600 gives 819.
                    // The maximum saturates at 4095 and the minimum at 2047, the most its 11
                    // packed bits can hold.
                    wMaxValue = (ushort)(4095 * ((float)(wMaxSpeed) / fMotorSpeedDiv));
                    if (wMaxValue > 4095)
                    {
                        wMaxValue = (ushort)4095;
                    }
                    wMinValue = (ushort)(4095 * ((float)(wMinSpeed) / fMotorSpeedDiv));
                    if (wMinValue > 2047)
                    {
                        wMinValue = (ushort)2047;
                    }
                }
                else
                {
                    // Power mode scales the same way against fPowerBase, which only this mode
                    // computes, with the same 4095 and 2047 ceilings.
                    wMaxValue = (ushort)(4095 * (fMaxPower / fPowerBase));
                    if (wMaxValue > 4095)
                    {
                        wMaxValue = (ushort)4095;
                    }
                    wMinValue = (ushort)(4095 * (fMinPower / fPowerBase));
                    if (wMinValue > 2047)
                    {
                        wMinValue = (ushort)2047;
                    }
                }
                byte byStartClk = m_sMotorParamCfg.m_sOhterCfg.byStartClk;
                byte byYMin = 10;
                // In clock speed control, nIdx + 28 holds two bits of byStartClk over a fixed
                // byYMin of 10 instead of byXON0 and byX_ON bits 5..2.
                if (bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
                    m_byEfuseArr[nIdx + 28] = (byte)(((byStartClk & 3) << 6) + (byYMin & 0x3F));
                else
                    m_byEfuseArr[nIdx + 28] = (byte)((byXON0 << 4) + ((byX_ON >> 2) & 15));

                // The 11-bit minimum and 12-bit maximum share three slots. Minimum bits 6..0 sit
                // above byXON0 bit 4, then maximum bits 3..0 sit over minimum bits 10..7, then
                // maximum bits 11..4 fill the last slot. With 819 and 3276 this gives 0x66 plus
                // the byXON0 bit, then 0xC6, then 0xCC.
                m_byEfuseArr[nIdx + 29] = (byte)((wMinValue << 1) + ((byXON0 >> 4) & 1));
                m_byEfuseArr[nIdx + 30] = (byte)((wMaxValue << 4) + ((wMinValue >> 7) & 15));
                m_byEfuseArr[nIdx + 31] = (byte)((wMaxValue >> 4) & 0xFF);
            }
            else if (byControlMode == (byte)ControlMode.ControlMode_Curr)
            {
                // Current mode measures the GetIValue results against 32767 in double arithmetic.
                // It packs the pair exactly as the speed and power modes do, with no clock-mode
                // variant for nIdx + 28.
                wMaxValue = (ushort)(4095 * (float)(wMaxCurrent / 32767.0));
                if (wMaxValue > 4095)
                {
                    wMaxValue = (ushort)4095;
                }
                wMinValue = (ushort)(4094 * (float)(wMinCurrent / 32767.0));
                if (wMinValue > 2047)
                {
                    wMinValue = (ushort)2047;
                }
                m_byEfuseArr[nIdx + 28] = (byte)((byXON0 << 4) + ((byX_ON >> 2) & 15));
                m_byEfuseArr[nIdx + 29] = (byte)((wMinValue << 1) + ((byXON0 >> 4) & 1));
                m_byEfuseArr[nIdx + 30] = (byte)((wMaxValue << 4) + ((wMinValue >> 7) & 15));
                m_byEfuseArr[nIdx + 31] = (byte)((wMaxValue >> 4) & 0xFF);
            }
            byte byMcOffSel = m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel;
            byte byVdcAdj = m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj;
            byte byOvpThr = m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpThr;
            // m_blIsChangeVdc flips the one-bit adjust flag for the image only: 0 becomes 1 and
            // any other value becomes 0. The stored byVdcAdj stays as configured.
            if (m_blIsChangeVdc)
            {
                if (byVdcAdj == 0)
                    byVdcAdj = 1;
                else
                    byVdcAdj = 0;
            }
            m_byEfuseArr[nIdx + 32] = (byte)((byMcOffSel << 6) + ((byVdcAdj & 0x01) << 5) + (byOvpThr & 0x1F));
            byte byIdleTime = m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime;
            byte byDtSel = GetDtSelByValue(m_sMotorParamCfg.m_sFocParamCfg.fDTSEL);
            // m_byPowerSel is copied into the configuration before packing, so it replaces
            // whatever byPwrAmpSel held.
            m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrAmpSel = m_byPowerSel;
            byte byPwrAmpSel = m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrAmpSel;
            m_byEfuseArr[nIdx + 33] = (byte)((byIdleTime << 6) + ((byDtSel & 0x07) << 3) + ((byPwrAmpSel & 0x07) << 0));
            byte byITripEn = m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripEn;
            byte byLimitITrip = m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip;
            // Bit 0 of byMfpEn is also recorded here, between byITripEn and six bits of
            // byLimitITrip.
            m_byEfuseArr[nIdx + 34] = (byte)((byITripEn << 7) + ((byMfpEn & 0x01) << 6) + ((byLimitITrip & 0x3F) << 0));
            byte byIsdFltSel = m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel;
            byte byITripRe = m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripRe;
            byte byRSD230 = m_sMotorParamCfg.m_sWindHandleCfg.byRSD230;
            // byTSMIN is unmasked in the high nibble, so it must fit four bits.
            m_byEfuseArr[nIdx + 35] = (byte)((byTSMIN << 4) + ((byIsdFltSel & 0x03) << 2) + ((byITripRe & 0x01) << 1) + (byRSD230 & 0x01));
            byte byKSILDE = m_sMotorParamCfg.m_sFocParamCfg.byKSILDE;
            byte byUvpThr = m_sMotorParamCfg.m_sOtherParamS5Cfg.byUvpThr;
            // With MFP enabled byKSILDE is not stored; its three bits carry BEMF_Idx_Q12 bits 5..3
            // instead.
            if (byMfpEn == 0)
                m_byEfuseArr[nIdx + 36] = (byte)((byKSILDE << 5) + ((byUvpThr & 0x1F) << 0));
            else
                m_byEfuseArr[nIdx + 36] = (byte)((((BEMF_Idx_Q12 >> 3) & 7) << 5) + (byUvpThr & 0x1F));

            byte byPwrFltSel = m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel;
            // For byHallMd 0, byRpdAlignEn decides what shares nIdx + 37 with its own bits 5..3
            // and the Hall mode. Modes 2 and 3 add byRPD10 and byRPD11 bits, mode 4 adds two bits
            // of byRPD21, and other modes add byAlignTime bits 1..0. In nIdx + 38, modes 2 to 4
            // store six bits of byRPD123_2, and the rest store byAlignDuty and byAlignTime bits
            // 3..2, so byAlignTime spans both slots.
            if ((byHallMd & 0x07) == (byte)(0x00))
            {
                if (byRpdAlignEn == 2 || byRpdAlignEn == 3)
                {
                    m_byEfuseArr[nIdx + 37] = (byte)(((byRPD10 & 0x01) << 7)
                        + ((byRPD11 & 0x01) << 6) + ((byRpdAlignEn & 0x07) << 3) + ((byHallMd & 0x07) << 0));
                }
                else if (byRpdAlignEn == 4)
                {
                    m_byEfuseArr[nIdx + 37] = (byte)(((byRPD21 & 0x03) << 6)
                        + ((byRpdAlignEn & 0x07) << 3) + ((byHallMd & 0x07) << 0));
                }
                else
                {
                    m_byEfuseArr[nIdx + 37] = (byte)(((byAlignTime & 0x03) << 6)
                        + ((byRpdAlignEn & 0x07) << 3) + ((byHallMd & 0x07) << 0));
                }
                if (byRpdAlignEn == 2 || byRpdAlignEn == 3 || byRpdAlignEn == 4)
                {
                    byte byRPD123_2 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD123_2;
                    m_byEfuseArr[nIdx + 38] = (byte)((byPwrFltSel << 6) + (byRPD123_2 & 0x3F));
                }
                else
                {
                    m_byEfuseArr[nIdx + 38] = (byte)((byPwrFltSel << 6) + ((byAlignDuty & 0x0F) << 2) + ((byAlignTime >> 2) & 0x03));
                }
            }
            else
            {
                // Hall mode stores byHallComMd, three reverse-enable flags and the Hall mode in
                // nIdx + 37. nIdx + 38 gets the start, switch and calibration options plus
                // byHallSvMd, with byPwrFltSel keeping bits 7..6 in both layouts.
                byte byHallComMd = m_sMotorParamCfg.m_sHallParamCfg.byHallComMd;
                byte byHall2RevEn = m_sMotorParamCfg.m_sHallParamCfg.byHall2RevEn;
                byte byHall1RevEn = m_sMotorParamCfg.m_sHallParamCfg.byHall1RevEn;
                byte byHall0RevEn = m_sMotorParamCfg.m_sHallParamCfg.byHall0RevEn;
                m_byEfuseArr[nIdx + 37] = (byte)(((byHallComMd & 0x03) << 6) +
                    ((byHall2RevEn & 0x01) << 5) + ((byHall1RevEn & 0x01) << 4) + ((byHall0RevEn & 0x01) << 3) + (byHallMd & 0x07));
                byte byHallStaOp = m_sMotorParamCfg.m_sHallParamCfg.byHallStaOp;
                byte byHallSwiMd = m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd;
                byte byHallCalMd = m_sMotorParamCfg.m_sHallParamCfg.byHallCalMd;
                byte byHallsvMd = m_sMotorParamCfg.m_sHallParamCfg.byHallSvMd;
                m_byEfuseArr[nIdx + 38] = (byte)((byPwrFltSel << 6) +
                    ((byHallStaOp & 0x01) << 5) + ((byHallSwiMd & 0x07) << 2) + ((byHallCalMd & 0x01) << 1) + (byHallsvMd & 0x01));
            }
            byte byFlocLdVoltKp = m_sMotorParamCfg.m_eSpecialRegCfg.byFlocLdVoltKp;
            byte byFlocLqVoltKp = m_sMotorParamCfg.m_eSpecialRegCfg.byFlocLqVoltKp;
            byte byFocFluxVoltKp = m_sMotorParamCfg.m_eSpecialRegCfg.byFocFluxVoltKp;
            byte byDrvDisMod = m_sMotorParamCfg.m_eSpecialRegCfg.byDrvDisMod;
            // Hall SV mode stores byHaDu and a 5-bit byHaTi. Bits 2..0 of byHaTi go to the top of
            // nIdx + 39 and bits 4..3 to the bottom of nIdx + 40. Otherwise byFlocLqVoltKp is
            // split the same way, beside byFlocLdVoltKp and byFocFluxVoltKp. byDrvDisMod holds bit
            // 7 of nIdx + 40 in both layouts.
            if (byHallSvMd == 1)
            {
                byte byHaDu = m_sMotorParamCfg.m_sHallParamCfg.byHaDu;
                byte byHaTi = m_sMotorParamCfg.m_sHallParamCfg.byHaTi;
                byte byHallAlignSpeed = m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed;
                m_byEfuseArr[nIdx + 39] = (byte)((byHaTi << 5) + (byHaDu & 0x1F));
                m_byEfuseArr[nIdx + 40] = (byte)((byDrvDisMod << 7) + ((byHallAlignSpeed & 0x1F) << 2) + ((byHaTi >> 3) & 0x03));
            }
            else
            {
                byte byTmp1 = byFlocLqVoltKp;
                byte byTmp0 = byFlocLdVoltKp;
                m_byEfuseArr[nIdx + 39] = (byte)((byTmp1 << 5) + (byTmp0 & 0x1F));
                byte byTmp2 = byFocFluxVoltKp;
                m_byEfuseArr[nIdx + 40] = (byte)((byDrvDisMod << 7) + ((byTmp2 & 0x1F) << 2) + ((byTmp1 >> 3) & 0x03));
            }
            // Only the low byte of each speed block value is kept, so 300 is stored as 44.
            m_byEfuseArr[nIdx + 41] = (byte)(m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0);
            m_byEfuseArr[nIdx + 42] = (byte)(m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1);
            m_byEfuseArr[nIdx + 43] = (byte)(m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2);

            byte byTheCompSel = m_sMotorParamCfg.m_sOtherParamS5Cfg.byTheCompSel;
            byte byHal0WidCt = (byte)(m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid);
            m_byEfuseArr[nIdx + 44] = (byte)((byTheCompSel << 4) + ((byHal0WidCt & 0x0F) << 0));
            // byCmp0ModSel holds two fields: bits 1..0 become the mode and bits 3..2 the
            // hysteresis. The value read from byCmp0Hys supplies the two-bit tune field.
            byte byCmp0ModSel = (byte)(m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel & 0x03);
            byte byCmp0Hyst = (byte)((m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel & 0x0C) >> 2);
            byte byTsam0Tune = m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys;
            byte byCmp0CkSel = m_sMotorParamCfg.m_eSpecialRegCfg.byCmp0CkSel;
            m_byEfuseArr[nIdx + 45] = (byte)((byCmp0ModSel << 6) + (byCmp0Hyst << 4) + ((byTsam0Tune & 0x03) << 2) + (byCmp0CkSel & 0x03));
            m_byEfuseArr[nIdx + 46] = (byte)(m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa << 0);
            byte byAmpSingle = m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpSingle;
            byte byAmphFs = m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpFs;
            byte byOcpMod = m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpMod;
            m_byEfuseArr[nIdx + 47] = (byte)(((byAmpSingle & 0x01) << 7) + ((byAmphFs & 0x01) << 6) + ((byOvpDis & 0x01) << 5) + ((byOcpDis & 0x01) << 4) + ((byOcpSel & 0x03) << 2) + (byOcpMod & 0x03));
            byte byEtcEn = m_sMotorParamCfg.m_sOtherParamS5Cfg.byEtcEn;
            byte byOuvpThr = m_sMotorParamCfg.m_sHallLAMfpCfg.byOuvpThr;
            byte byStallTstQMax = m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstQMax;
            byte byStallTstInc = m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstInc;
            byte byStallTstEn = m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstEn;
            byte byDirInv = m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirInv;
            byte byDirEn1 = m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn1;
            byte byDirEn0 = m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn0;
            m_byEfuseArr[nIdx + 48] = (byte)((byEtcEn << 7) + ((byOuvpThr & 0x01) << 6) + ((byStallTstQMax & 0x01) << 5) +
                ((byStallTstInc & 0x01) << 4) + ((byStallTstEn & 0x01) << 3) + ((byDirInv & 0x01) << 2) + ((byDirEn1 & 0x01) << 1) + ((byDirEn0 & 0x01) << 0));
            byte byLimitSel = m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitSel;
            // This completes byYMaxSel with its bits 4..3; its bits 2..0 went into nIdx + 27.
            m_byEfuseArr[nIdx + 49] = (byte)((((byYMaxSel >> 3) & 0x03) << 6) + ((byLimitSel & 0x03) << 4) + (byTsdSel & 0x0F));
            byte byUserSetBit = 0;
            byte byMotorDir = m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir;
            byte byPwmEn = m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn;
            byte byTestMode = m_sMotorParamCfg.m_eSpecialRegCfg.byTestMode;
            byte byDbgMd = m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd;
            // byNSET is fixed at 1 and byUserSetBit at 0, and bit 5 is left clear, so these bits
            // do not follow any configuration field.
            byte byNSET = 1;
            m_byEfuseArr[nIdx + 50] = (byte)(((byDbgMd & 0x03) << 6) + ((byPwmEn & 0x01) << 4) + ((byTestMode & 0x01) << 3) + ((byUserSetBit & 0x01) << 2) + ((byMotorDir & 0x01) << 1) + ((byNSET & 0x01) << 0));
            byte byFDS0 = m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0;
            byte byFDS1 = m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1;
            // The two FDS values share one slot as nibbles, byFDS1 high and byFDS0 low; byFDS0 3
            // and byFDS1 10 give 0xA3.
            byte byBufFDS = (byte)(((byFDS1 & 0x0F) << 4) + (byFDS0 & 0x0F));
            m_byEfuseArr[nIdx + 51] = byBufFDS;
            float fSpdCtrl = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl;

            float temp = (float)40.96;
            // The speed command is scaled by 40.96, so 100 becomes 4096, held at 4095 to fit 12
            // bits, then shifted left by 4. For example, 50 gives 2048, then 0x8000, stored high
            // byte first. Values above 100 overflow the ushort and wrap.
            ushort wSpdCtrl = (ushort)(temp * fSpdCtrl);
            if (wSpdCtrl == 4096)
                wSpdCtrl = 4095;

            wSpdCtrl = (ushort)(wSpdCtrl << 4);
            m_byEfuseArr[nIdx + 52] = (byte)(((wSpdCtrl) >> 8) & 0xFF);
            m_byEfuseArr[nIdx + 53] = (byte)(((wSpdCtrl) & 0xFF));
            byte byDigMoniCt = m_sMotorParamCfg.m_eSpecialRegCfg.byDigMoniCt;
            // This is the last slot, index 56. Only bits 4..0 of byDigTst and bits 1..0 of
            // byDigMoniCt are kept, and bit 5 stays clear.
            m_byEfuseArr[nIdx + 54] = (byte)(((byDigMoniCt & 0x03) << 6) + ((byDigTst & 0x1F) << 0));
            // No check returns false here; true comes back whenever packing reaches the end.
            return true;
        }
    }

}
