/*
 * Loads a saved parameter file into the window's motor configuration. OpenSpecifyConfig first has
 * commonConfigSetting parse the file. It then rejects the file if its project name, sensor mode or
 * circuit type does not match the running window. Only after those checks does it copy each loaded
 * value into the matching group of m_sMotorParamCfg. The start duty is the one value chosen by
 * rule: it comes from StartCurrentToDuty or from the file, depending on the version stored in the
 * file compared with m_strAppVersion. A second loader, m_clsDlgItemSet45, is then given the same
 * file name, and the method returns 0, 2, 3 or the load step's own nonzero code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace IxbeZo
{
    public partial class MainWindow : Window
    {
        #region 打开指定参数
        /// <summary>
        /// Returns 0 on success. A nonzero code from LoadConfig is passed straight back, 3 means
        /// the file names a different project, and 2 means its sensor mode or circuit type differs
        /// from the window's. Every rejection happens before the first write to m_sMotorParamCfg,
        /// so a rejected file leaves that structure as it was, although commonConfigSetting already
        /// holds the file's values.
        /// </summary>
        public int OpenSpecifyConfig(string filename)
        {
            // i is used only by the zero-padding loop in the version branch.
            int retVal = 0, i;
            // LoadConfig fills the shared commonConfigSetting object, and every later line reads
            // from it, so it must run first.
            retVal = commonConfigSetting.LoadConfig(filename);
            if (retVal != 0)
                return retVal;

            // The name and version are read from the freshly loaded settings, not from the
            // window's own state.
            string swName = commonConfigSetting.m_strSwName;
            string version = commonConfigSetting.m_sAppVersion;
            // Removing the dots turns the version into one string of digits that can be padded and
            // compared; for example "1.2" becomes "12".
            version=version.Replace(".", "");//去除小数点
            // An empty project name is accepted, so files without one pass this check; any other
            // name must equal ET8132 exactly, case included.
            if (swName != "" && !swName.Equals("ET8132"))
            {
                return 3;//当前打开的程序和指定config参数是不同的项目！  
            }


            // Compares the window's current mode and circuit type with the file's values. If
            // either one differs, the file is rejected before any parameter is taken over.
            if (m_i16SensorMode != commonConfigSetting.m_i16SensorMode || m_byCircuitType != commonConfigSetting.m_byCircuitType)
            {
                return 2;//Error : Different Sensor Mode or Circuit Type !  
            }

            // Both checks have passed, so these two writes store values equal to the window's own
            // m_i16SensorMode and m_byCircuitType.
            m_sMotorParamCfg.m_sAppStartupCfg.i16SensorMode = commonConfigSetting.m_i16SensorMode;
            m_sMotorParamCfg.m_sAppStartupCfg.byCircuitType = commonConfigSetting.m_byCircuitType;

            //Motor param
            m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu = commonConfigSetting.m_byPolePairs;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu = commonConfigSetting.m_fRS;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan = commonConfigSetting.m_fLQ;
            // The explicit float casts here and in the run group convert the loaded values to
            // float for the target fields.
            m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi = (float)commonConfigSetting.m_fKe;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu = (float)commonConfigSetting.m_fHwRSHunt;
            m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu = commonConfigSetting.m_byHwAmpGain;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fRV = commonConfigSetting.m_fRV;
            m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj = commonConfigSetting.m_byVdcAdj;

            //FOC param
            m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = commonConfigSetting.m_bySMPMode;
            m_sMotorParamCfg.m_sFocParamCfg.byStaTsam0En = commonConfigSetting.m_byStaTsam0En;
            m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn = commonConfigSetting.m_byPllSmoEn;

            m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn = commonConfigSetting.m_byStaPllEn;
            m_sMotorParamCfg.m_sFocParamCfg.bySeg7En = commonConfigSetting.m_bySeg7En;
            m_sMotorParamCfg.m_sFocParamCfg.bySta7SegEn = commonConfigSetting.m_bySta7SegEn;
            m_sMotorParamCfg.m_sFocParamCfg.byAtanEn = commonConfigSetting.m_byAtanEn;
            m_sMotorParamCfg.m_sFocParamCfg.byStaSin = commonConfigSetting.m_byStaSin;
            m_sMotorParamCfg.m_sFocParamCfg.wFreqBase = commonConfigSetting.m_wFreqBase;
            m_sMotorParamCfg.m_sFocParamCfg.bySampleTime = commonConfigSetting.m_bySampleTime;

            m_sMotorParamCfg.m_sFocParamCfg.bySpdBw = commonConfigSetting.m_bySpdBw;
            m_sMotorParamCfg.m_sFocParamCfg.byEbwMode = commonConfigSetting.m_byEbwMode;
            m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet = commonConfigSetting.m_fLeadAngleSet;
            m_sMotorParamCfg.m_sFocParamCfg.byEkNum = commonConfigSetting.m_byEkNum;
            m_sMotorParamCfg.m_sFocParamCfg.wEbw = commonConfigSetting.m_wEbw;
            m_sMotorParamCfg.m_sFocParamCfg.fAtoBw = commonConfigSetting.m_fAtoBw;
            m_sMotorParamCfg.m_sFocParamCfg.byTSMIN = commonConfigSetting.m_byTSMIN;
            m_sMotorParamCfg.m_sFocParamCfg.fDTSEL = commonConfigSetting.m_fDTSEL;
            m_sMotorParamCfg.m_sFocParamCfg.byKSILDE = commonConfigSetting.m_byKSILDE;


            //IPD alighn param

            m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn = commonConfigSetting.m_byRpdAlignEn;
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = commonConfigSetting.m_byAlignTime;
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = commonConfigSetting.m_byAlignDuty;

            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10 = commonConfigSetting.m_byRPD10;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11 = commonConfigSetting.m_byRPD11;
            // Destination and source names do not always match. byRPD123_2 takes m_byRPD12, and
            // byRvsAlignEn below takes m_byRPDRvsAlignEn, which is a different source from the one
            // the special-register byRvsAlignEn reads later.
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD123_2 = commonConfigSetting.m_byRPD12;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20 = commonConfigSetting.m_byRPD20;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn = commonConfigSetting.m_byRPDRvsAlignEn;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21 = commonConfigSetting.m_byRPD21;


            //Start param
            m_sMotorParamCfg.m_sStartCfg.byControlMode = commonConfigSetting.m_byControlMode;
            m_sMotorParamCfg.m_sStartCfg.fStartCurrent = commonConfigSetting.m_fStartCurrent;
            // The target names carry an x suffix that the source names lack; the values are copied
            // unchanged.
            m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx = commonConfigSetting.m_byFocEfreqAcc;
            m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx = commonConfigSetting.m_fFocEfreqMin;

            m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = commonConfigSetting.m_byFocEfreqHold;
            m_sMotorParamCfg.m_sStartCfg.byCloSpeed = commonConfigSetting.m_byCloSpeed;


            //Run param
            m_sMotorParamCfg.m_sRunCfg.byStaIncTime = commonConfigSetting.m_byStaIncTime;
            m_sMotorParamCfg.m_sRunCfg.byStbInc = commonConfigSetting.m_byStbInc;
            m_sMotorParamCfg.m_sRunCfg.byStaInc = commonConfigSetting.m_byStaInc;
            m_sMotorParamCfg.m_sRunCfg.fDqKp = (float)commonConfigSetting.m_fDqKp;
            m_sMotorParamCfg.m_sRunCfg.fDqKi = (float)commonConfigSetting.m_fDqKi;
            m_sMotorParamCfg.m_sRunCfg.fWKp = (float)commonConfigSetting.m_fWKp;
            m_sMotorParamCfg.m_sRunCfg.fWKi = (float)commonConfigSetting.m_fWKi;
            m_sMotorParamCfg.m_sRunCfg.byWoutMax = commonConfigSetting.m_byWoutMax;
            m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys = commonConfigSetting.m_byPwmOnoffhys;
            m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk = commonConfigSetting.m_byPwmOnoffhysClk;

            //windHandle param
            m_sMotorParamCfg.m_sWindHandleCfg.byRsdEn = commonConfigSetting.m_byRsdEn;
            m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode = commonConfigSetting.m_byRsdMode;
            m_sMotorParamCfg.m_sWindHandleCfg.dStaticSpeed = commonConfigSetting.m_dStaticSpeed;
            m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed = commonConfigSetting.m_byRevBrakeSpeed;
            m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = commonConfigSetting.m_byForwardStaSpeed;
            m_sMotorParamCfg.m_sWindHandleCfg.byRSD230 = commonConfigSetting.m_byRSD230;
            m_sMotorParamCfg.m_sWindHandleCfg.byRSD231 = commonConfigSetting.m_byRSD231;
            m_sMotorParamCfg.m_sWindHandleCfg.byRsdHallFilter = commonConfigSetting.m_byRsdHallFilter;

            //Other param      
            m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = commonConfigSetting.m_bySpdCtrlMd;
            m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = commonConfigSetting.m_byPwmOffDis;
            m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = commonConfigSetting.m_byPwmRevEn;
            m_sMotorParamCfg.m_sOhterCfg.byQuickSta = commonConfigSetting.m_byQuickSta;
            m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = commonConfigSetting.m_byCurveEnSpd;

            m_sMotorParamCfg.m_sOhterCfg.byFgMul = commonConfigSetting.m_byFgMul;
            m_sMotorParamCfg.m_sOhterCfg.byFgRdMd = commonConfigSetting.m_byFgRdMd;
            m_sMotorParamCfg.m_sOhterCfg.byFgDiv = commonConfigSetting.m_byFgDiv;
            m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet = commonConfigSetting.m_byFgIdleSet;
            m_sMotorParamCfg.m_sOhterCfg.byFgSet = commonConfigSetting.m_byFgSet;
            m_sMotorParamCfg.m_sOhterCfg.byFgRd = commonConfigSetting.m_byFgRd;
            m_sMotorParamCfg.m_sOhterCfg.byStartClk = commonConfigSetting.m_byStartClk;

            //Protect param
            m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes = commonConfigSetting.m_byFaultRecovTimes;
            m_sMotorParamCfg.m_sProtectCfg.byLock0 = commonConfigSetting.m_byLock0;
            m_sMotorParamCfg.m_sProtectCfg.byLock1 = commonConfigSetting.m_byLock1;
            m_sMotorParamCfg.m_sProtectCfg.byLock2 = commonConfigSetting.m_byLock2;
            m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn = commonConfigSetting.m_byLossPhaseEn;
            // Explicit ushort casts narrow the lock speed limits to the width of the protect
            // fields.
            m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed = (ushort)commonConfigSetting.m_wLockMinSpeed;
            m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed = (ushort)commonConfigSetting.m_wLocMaxSpeed;
            m_sMotorParamCfg.m_sProtectCfg.byLockEmfThd = commonConfigSetting.m_byLockEmfThd;
            m_sMotorParamCfg.m_sProtectCfg.fLockEmf = commonConfigSetting.m_fLockEmf;
            m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent = commonConfigSetting.m_fLpNorhCurrent;
            // m_byUvloDis is also copied into the special-register group below, so both groups end
            // up holding the same value.
            m_sMotorParamCfg.m_sProtectCfg.byUvloDis = commonConfigSetting.m_byUvloDis;

            //Extend function param
            m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet = commonConfigSetting.m_bySpeedVSet;
            // Set to the constant 1 whatever the file contains.
            m_sMotorParamCfg.m_sExtendCfg.byVRefSel = 1;
            m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = commonConfigSetting.m_byFgTimeSel;

            m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed = commonConfigSetting.m_wLimitSpeed;

            // A file with no version text gets its start duty from StartCurrentToDuty. That call
            // runs after the start fields above, including fStartCurrent, are already filled.
            if (version == "")//早期没加版本信息的情况
            {
                StartCurrentToDuty();
            }
            else
            {
                // Right-pads the file's digit string with zeros up to the digit count of
                // m_strAppVersion. For example, file "1.2" gives "12", app "1.2.3" has 3 digits,
                // so sizeDif is 1 and version becomes "120". A file version with more digits than
                // the app's is left unchanged, because sizeDif is then zero or negative.
                int curVerSize = version.Length;
                int verSize = m_strAppVersion.Replace(".", "").Length;
                int sizeDif;

                sizeDif = verSize - curVerSize;
                if (sizeDif > 0)
                {
                    for (i = 0; i < sizeDif; i++)
                    {
                        version += "0";
                    }
                }

                // Only a result of exactly 1 sends the start duty through StartCurrentToDuty; any
                // other result takes m_byStartDuty30 from the file directly.
                byte tempRet = CompareVersion(version, m_strAppVersion);
                if (tempRet == 1)
                {
                    StartCurrentToDuty();
                }
                else
                {
                    m_sMotorParamCfg.m_sStartCfg.byStartDuty = commonConfigSetting.m_byStartDuty30;
                }
            }
            //Target spd curv param
            m_sMotorParamCfg.m_sTargetSpdCurve.byXON0 = commonConfigSetting.m_byXON0;
            m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON = commonConfigSetting.m_byX_ON;
            m_sMotorParamCfg.m_sTargetSpdCurve.byPreCtrlMode = commonConfigSetting.m_byPreCtrlMode;

            m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed = commonConfigSetting.m_dwMinSpeed;
            m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed = commonConfigSetting.m_dwMaxSpeed;

            // The current and power limits are cast to float as they are stored.
            m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = (float)commonConfigSetting.m_fMinCurrent;
            m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = (float)commonConfigSetting.m_fMaxCurrent;

            m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower = (float)commonConfigSetting.m_fMinPower;
            m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower = (float)commonConfigSetting.m_fMaxPower;



            m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel = commonConfigSetting.m_byYMaxSel;
            m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = commonConfigSetting.m_byPwmX98En;


            m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON = commonConfigSetting.m_byY_ON;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_25 = commonConfigSetting.m_byY_25;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_50 = commonConfigSetting.m_byY_50;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_75 = commonConfigSetting.m_byY_75;


            //user status param
            string strTemp = commonConfigSetting.m_strSlaveId;
            byte bySlaveId = Convert.ToByte(strTemp, 16);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = bySlaveId;

            // UID1 is parsed the same way as the slave id and fails the same way.
            strTemp = commonConfigSetting.m_strUID1;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1 = Convert.ToByte(strTemp, 16);

            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = commonConfigSetting.m_bySpdCtrl;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpiDebug = commonConfigSetting.m_bySpiDebug;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd = commonConfigSetting.m_byDbgMd;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir = commonConfigSetting.m_byMotorDir;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn = commonConfigSetting.m_byPwmEn;

            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0 = commonConfigSetting.m_byFDS0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1 = commonConfigSetting.m_byFDS1;

            //special reg
            m_sMotorParamCfg.m_eSpecialRegCfg.byOcpSel = commonConfigSetting.m_byOcpSel;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdDirRev = commonConfigSetting.m_byIsdDirRev;
            m_sMotorParamCfg.m_eSpecialRegCfg.byOvpSel = commonConfigSetting.m_byOvpSel;
            m_sMotorParamCfg.m_eSpecialRegCfg.byDzSet = commonConfigSetting.m_byDzSet;

            m_sMotorParamCfg.m_eSpecialRegCfg.byDpmDis = commonConfigSetting.m_byDpmDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byUvloDis = commonConfigSetting.m_byUvloDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byOvpDis = commonConfigSetting.m_byOvpDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byOcpDis = commonConfigSetting.m_byOcpDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byTsdDis = commonConfigSetting.m_byTsdDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byFocDis = commonConfigSetting.m_byFocDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byBootMod = commonConfigSetting.m_byBootMod;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdBrakeEn = commonConfigSetting.m_byIsdBrakeEn;
            // The ISD brake flag is written to two groups, the special registers and the
            // wind-handling group, so both hold the same value.
            m_sMotorParamCfg.m_sWindHandleCfg.byIsdBrakeEn = commonConfigSetting.m_byIsdBrakeEn;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn = commonConfigSetting.m_byIdleBrakeEn;
            
            // byTSMin here reads m_byTSMin, while the FOC group's byTSMIN read m_byTSMIN. Those
            // are different source members, because C# names are case-sensitive.
            m_sMotorParamCfg.m_eSpecialRegCfg.byTSMin = commonConfigSetting.m_byTSMin;
            m_sMotorParamCfg.m_eSpecialRegCfg.byRvsAlignEn = commonConfigSetting.m_byRvsAlignEn;
            m_sMotorParamCfg.m_eSpecialRegCfg.byRvsCutSel = commonConfigSetting.m_byRvsCutSel;
            m_sMotorParamCfg.m_eSpecialRegCfg.byNewSingle = commonConfigSetting.m_byNewSingle;

            m_sMotorParamCfg.m_eSpecialRegCfg.byDigTst = commonConfigSetting.m_byDigTst;
            m_sMotorParamCfg.m_eSpecialRegCfg.byDigMoniCt = commonConfigSetting.m_byDigMoniCt;
            m_sMotorParamCfg.m_eSpecialRegCfg.byTestMode = commonConfigSetting.m_byTestMode;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIrefDis = commonConfigSetting.m_byIrefDis;
            // byTsdSel takes its value from m_byS5TsdSel.
            m_sMotorParamCfg.m_eSpecialRegCfg.byTsdSel = commonConfigSetting.m_byS5TsdSel;
            m_sMotorParamCfg.m_eSpecialRegCfg.byHallOvMd = commonConfigSetting.m_byHallOvMd;
            m_sMotorParamCfg.m_eSpecialRegCfg.byHallLttEn = commonConfigSetting.m_byHallLttEn;
            m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstQMax = commonConfigSetting.m_byStallTstQMax;
            m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstInc = commonConfigSetting.m_byStallTstInc;
            m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstEn = commonConfigSetting.m_byStallTstEn;

            m_sMotorParamCfg.m_eSpecialRegCfg.byDrvDisMod = commonConfigSetting.m_byDrvDisMod;
            m_sMotorParamCfg.m_eSpecialRegCfg.byCmp0CkSel = commonConfigSetting.m_byCmp0CkSel;


            m_sMotorParamCfg.m_eSpecialRegCfg.byFlocLdVoltKp = commonConfigSetting.m_byFlocLdVoltKp;
            m_sMotorParamCfg.m_eSpecialRegCfg.byFlocLqVoltKp = commonConfigSetting.m_byFlocLqVoltKp;
            m_sMotorParamCfg.m_eSpecialRegCfg.byFocFluxVoltKp = commonConfigSetting.m_byFocFluxVoltKp;
            m_sMotorParamCfg.m_eSpecialRegCfg.byRestaEn = commonConfigSetting.m_byRestaEn;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdFwMd = commonConfigSetting.m_byIsdFwMd;
            m_sMotorParamCfg.m_eSpecialRegCfg.byLaMd = commonConfigSetting.m_byLaMd;
            m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc = commonConfigSetting.m_byNewFunc;

            //On-off
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = commonConfigSetting.m_byStartOnOffDuty;
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = commonConfigSetting.m_byStartDurationTime;
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = commonConfigSetting.m_byStopDuty;
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = commonConfigSetting.m_byStopDurationTime;
            m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = commonConfigSetting.m_wTotalCnt;



            #region 4.5固件新增UI设置
            // The extra settings loader receives the file name rather than commonConfigSetting,
            // and it runs only after all checks have passed. Whatever it returns does not change
            // retVal.
            m_clsDlgItemSet45.OpenSpecifyConfig(filename);
            #endregion



            //保存页面的基值
            m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Curr_Base = commonConfigSetting.m_strHW_Board_Curr_Base;
            m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Vol_Base2 = commonConfigSetting.m_strHW_Board_Vol_Base2;
            m_sMotorParamCfg.m_sShowBASECfg.strMotor_Power_Base = commonConfigSetting.m_strMotor_Power_Base;

            // retVal is 0 at this point, because any nonzero load result already returned earlier.
            return retVal;
        }
        #endregion


    }
}
