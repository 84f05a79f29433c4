/*
 * Groups the parameters of one motor setup into eighteen group fields, each typed by a nested
 * class of plain public fields with no logic. The constructor gives every group its own fresh
 * instance. Numbers therefore start at zero and strings at null until something fills them. Some
 * settings appear in two groups, and some types differ from their FileScriptParser counterparts;
 * the fields below note these cases. The nineteenth nested class, S_OnOffTestRecordCfg, is
 * declared here, but no field of this class holds one.
 */
using System;

namespace IxbeZo
{
    /// <summary>
    /// The parameter set of one motor setup, in groups. The window fills it from the pages, the
    /// .pfd file (through FileScriptParser) or the defaults, and packs it into chip registers.
    /// </summary>
    public class ParamStructureDef
    {
        public S_MotorParamHwCfg m_sMotorParamHwCfg;
        public S_FocParamCfg m_sFocParamCfg;
        public S_IpdAlignCfg m_sIpdAlignCfg;
        public S_StartCfg m_sStartCfg;
        public S_RunCfg m_sRunCfg;
        public S_WindHandleCfg m_sWindHandleCfg;
        public S_OtherCfg m_sOhterCfg;
        public S_ProtectCfg m_sProtectCfg;
        public S_ExtendCfg m_sExtendCfg;
        public S_TargetSpdCurveCfg m_sTargetSpdCurve;
        public S_UserStatusInfoCfg m_sUserStatusInfoCfg;
        public S_SpecialRegCfg m_eSpecialRegCfg;
        public S_OnOffTestCfg m_sOnOffTestCfg;
        public S_HallParamCfg m_sHallParamCfg;
        public S_HallLAMfpCfg m_sHallLAMfpCfg;
        public S_OtherParamS5Cfg m_sOtherParamS5Cfg;
        public S_ShowBASECfg m_sShowBASECfg;
        public S_AppStartupCfg m_sAppStartupCfg;

        /// <summary>
        /// After construction no group field is null, so code can write, for example,
        /// m_sRunCfg.fDqKp directly. A group replaced later by assignment loses its earlier values.
        /// </summary>
        public ParamStructureDef()
        {
            m_sMotorParamHwCfg = new S_MotorParamHwCfg();
            m_sFocParamCfg = new S_FocParamCfg();
            m_sIpdAlignCfg = new S_IpdAlignCfg();
            m_sStartCfg = new S_StartCfg();
            m_sRunCfg = new S_RunCfg();
            m_sWindHandleCfg = new S_WindHandleCfg();
            m_sOhterCfg = new S_OtherCfg();
            m_sProtectCfg = new S_ProtectCfg();
            m_sExtendCfg = new S_ExtendCfg();
            m_sTargetSpdCurve = new S_TargetSpdCurveCfg();
            m_sUserStatusInfoCfg = new S_UserStatusInfoCfg();
            m_eSpecialRegCfg = new S_SpecialRegCfg();
            m_sOnOffTestCfg = new S_OnOffTestCfg();
            m_sHallParamCfg = new S_HallParamCfg();
            m_sHallLAMfpCfg = new S_HallLAMfpCfg();
            m_sOtherParamS5Cfg = new S_OtherParamS5Cfg();
            m_sShowBASECfg = new S_ShowBASECfg();
            m_sAppStartupCfg = new S_AppStartupCfg();
        }

        /// <summary>
        /// Motor and board hardware: pole pairs, resistance, inductance, back-EMF, shunt, amplifier
        /// gain and supply voltage.
        /// </summary>
        public class S_MotorParamHwCfg
        {
            public byte byJiDuiShu;
            public float fDianZu;
            public float fDianGan;
            public float fFanDianDongShi;
            public float fCaiYangDDianZu;
            public byte byFanDaBeiShu;
            /// <summary>
            /// S_SpecialRegCfg also has an fRV, but FileScriptParser has a single m_fRV, so a .pfd
            /// file carries only one value for the two.
            /// </summary>
            public float fRV;
            public byte byVdcAdj;
        }

        /// <summary>
        /// FOC control settings.
        /// </summary>
        public class S_FocParamCfg
        {
            public byte bySMPMode;
            public byte byStaTsam0En;
            public byte byPllSmoEn;
            public byte byStaPllEn;
            public byte bySeg7En;
            public byte bySta7SegEn;
            public byte byAtanEn;
            public byte byStaSin;
            public ushort wFreqBase;
            public byte bySampleTime;
            public byte bySpdBw;
            public byte byEbwMode;
            public float fLeadAngleSet;
            public byte byEkNum;
            public ushort wEbw;
            public float fAtoBw;
            public byte byTSMIN;
            public float fDTSEL;
            public byte byKSILDE;
        }

        /// <summary>
        /// RPD and align settings.
        /// </summary>
        public class S_IpdAlignCfg
        {
            public byte byRpdAlignEn;
            public byte byAlignTime;
            public byte byAlignDuty;
            public byte byRPD10;
            public byte byRPD11;
            public byte byRPD123_2;
            public byte byRPD20;
            /// <summary>
            /// S_SpecialRegCfg has its own byRvsAlignEn. FileScriptParser likewise keeps two
            /// fields, m_byRPDRvsAlignEn and m_byRvsAlignEn.
            /// </summary>
            public byte byRvsAlignEn;
            public byte byRPD21;
            // Read only into an unused local; the RPD12 setting itself is byRPD123_2.
            public byte byRPD12;
        }

        /// <summary>
        /// Start-up settings.
        /// </summary>
        public class S_StartCfg
        {
            public byte byControlMode;
            public float fStartCurrent;
            public byte byFocEfreqAccx;
            public float fFocEfreqMinx;
            public byte byFocEfreqHold;
            public byte byCloSpeed;
            public byte byStartDuty;
        }

        /// <summary>
        /// Run settings: loop gains, output limit and PWM on/off hysteresis.
        /// </summary>
        public class S_RunCfg
        {
            public byte byStaIncTime;
            public byte byStbInc;
            public byte byStaInc;
            /// <summary>
            /// These four gains are float, while FileScriptParser's m_fDqKp, m_fDqKi, m_fWKp and
            /// m_fWKi are double. Moving a file value in here needs an explicit cast and keeps only
            /// float precision, about seven significant digits.
            /// </summary>
            public float fDqKp;
            public float fDqKi;
            public float fWKp;
            public float fWKi;
            public byte byWoutMax;
            public byte byPwmOnoffhys;
            public byte byPwmOnoffhysClk;
        }

        /// <summary>
        /// Handling of a motor that already turns before start (RSD).
        /// </summary>
        public class S_WindHandleCfg
        {
            public byte byRsdEn;
            public byte byRsdMode;
            public double dStaticSpeed;
            public byte byRevBrakeSpeed;
            public byte byForwardStaSpeed;
            public byte byRSD230;
            public byte byRSD231;
            public byte byRsdHallFilter;
            /// <summary>
            /// byIsdBrakeEn also exists in S_SpecialRegCfg. FileScriptParser has a single
            /// m_byIsdBrakeEn, listed with the special registers.
            /// </summary>
            public byte byIsdBrakeEn;
        }

        /// <summary>
        /// Speed control mode, PWM and FG/RD output settings.
        /// </summary>
        public class S_OtherCfg
        {
            public byte bySpdCtrlMd;
            public byte byPwmOffDis;
            public byte byPwmRevEn;
            public byte byQuickSta;
            public byte byCurveEnSpd;
            public byte byFgMul;
            public byte byFgRdMd;
            public byte byFgDiv;
            public byte byFgIdleSet;
            public byte byFgSet;
            public byte byFgRd;
            public byte byStartClk;
        }

        /// <summary>
        /// Protection settings.
        /// </summary>
        public class S_ProtectCfg
        {
            public byte byFaultRecovTimes;
            public byte byLock0;
            public byte byLock1;
            public byte byLock2;
            public byte byLossPhaseEn;
            public uint wLockMinSpeed;
            public uint wLocMaxSpeed;
            public byte byLockEmfThd;
            public float fLockEmf;
            public float fLpNorhCurrent;
            /// <summary>
            /// S_SpecialRegCfg repeats byUvloDis, while FileScriptParser has a single m_byUvloDis,
            /// in its protection group.
            /// </summary>
            public byte byUvloDis;
        }

        /// <summary>
        /// Extended settings: speed input, ADC reference, FG timing and speed limit.
        /// </summary>
        public class S_ExtendCfg
        {
            public byte bySpeedVSet;
            public byte byVRefSel;
            public byte byFgTimeSel;
            public uint wLimitSpeed;
            public byte byAddr_94;
        }

        /// <summary>
        /// Points and limits of the target speed curve.
        /// </summary>
        public class S_TargetSpdCurveCfg
        {
            public byte byXON0;
            public byte byX_ON;
            public byte byPreCtrlMode;
            public uint dwMinSpeed;
            public uint dwMaxSpeed;
            /// <summary>
            /// These four limits are float, while FileScriptParser stores m_fMinCurrent,
            /// m_fMaxCurrent, m_fMinPower and m_fMaxPower as double. Values copied in from a file
            /// are rounded to float.
            /// </summary>
            public float fMinCurrent;
            public float fMaxCurrent;
            public float fMinPower;
            public float fMaxPower;
            public byte byYMaxSel;
            public byte byPwmX98En;
            public byte byY_ON;
            public byte byY_25;
            public byte byY_50;
            public byte byY_75;
        }

        /// <summary>
        /// Slave ID, UID1, speed command and debug settings.
        /// </summary>
        public class S_UserStatusInfoCfg
        {
            /// <summary>
            /// Both are bytes here, while FileScriptParser keeps m_strSlaveId and m_strUID1 as hex
            /// text. A slave ID of 5 is therefore 5 here and "0x05" in the file, and moving between
            /// them needs a hex format or parse.
            /// </summary>
            public byte bySlaveId;
            public byte UID1;
            public byte bySpdCtrl;
            public byte bySpiDebug;
            public byte byDbgMd;
            public byte byMotorDir;
            public byte byPwmEn;
            public byte byFDS0;
            public byte byFDS1;
        }

        /// <summary>
        /// Special register settings.
        /// </summary>
        public class S_SpecialRegCfg
        {
            /// <summary>
            /// byOcpSel, byOvpDis and byOcpDis also appear in S_OtherParamS5Cfg. FileScriptParser
            /// has one each of m_byOcpSel, m_byOvpDis and m_byOcpDis, listed with its 4.5 firmware
            /// group.
            /// </summary>
            public byte byOcpSel;
            public byte byIsdDirRev;
            public byte byOvpSel;
            public byte byTsdSel;
            public byte byDzSet;
            public byte byDpmDis;
            public byte byOvpDis;
            public byte byOcpDis;
            public byte byTsdDis;
            public byte byFocDis;
            public byte byBootMod;
            public byte byIsdBrakeEn;
            public byte byIdleBrakeEn;
            public byte byTSMin;
            public byte byRvsAlignEn;
            public byte byRvsCutSel;
            public byte byNewSingle;
            public byte byDigTst;
            public byte byDigMoniCt;
            public float fRV;
            public byte byTestMode;
            public byte byIrefDis;
            public byte byHallOvMd;
            public byte byHallLttEn;
            public byte byStallTstQMax;
            public byte byStallTstInc;
            public byte byStallTstEn;
            public byte byDrvDisMod;
            public byte byCmp0CkSel;
            public byte byUvloDis;
            public byte byFlocLdVoltKp;
            public byte byFlocLqVoltKp;
            public byte byFocFluxVoltKp;
            public byte byRestaEn;
            public byte byIsdFwMd;
            public byte byLaMd;
            public byte byNewFunc;
        }

        /// <summary>
        /// On/off (power-cycle) test settings and counters.
        /// </summary>
        public class S_OnOffTestCfg
        {
            /// <summary>
            /// This group has nine fields, while FileScriptParser's on/off group has five.
            /// byOnOffTestEn, wExecutedCnt, wFailCnt and byDirSwitch have no like-named field
            /// there.
            /// </summary>
            public byte byOnOffTestEn;
            public byte byStartDuty;
            public byte byStartDuration;
            public byte byStopDuty;
            public byte byStopDuration;
            /// <summary>
            /// As ushort, each count holds 0 to 65535, and unchecked arithmetic wraps past that to
            /// 0.
            /// </summary>
            public ushort wTotalSetCnt;
            public ushort wExecutedCnt;
            public ushort wFailCnt;
            public byte byDirSwitch;
        }

        /// <summary>
        /// Hall sensor settings.
        /// </summary>
        public class S_HallParamCfg
        {
            public byte byHallMd;
            public byte byHallComMd;
            public byte byHall0RevEn;
            public byte byHall1RevEn;
            public byte byHall2RevEn;
            public byte byHallFgMd;
            public byte byHallForMd;
            public byte byHallStaMd;
            public byte byHallCorMd;
            public float fHallLockSel;
            public byte byHallPllEn;
            public byte byHallLockSwi;
            public byte byHallStaOp;
            public byte byHallSwiMd;
            public byte byHallCalMd;
            public byte byHallSvMd;
            public byte byHallLockExt;
            public byte byHallLimSel;
            public byte byHallRsv1;
            public byte byHaDu;
            public byte byHaTi;
            public byte byHallAlignSpeed;
            public byte byHallModsel;
        }

        /// <summary>
        /// Hall lead-angle table and MFP settings.
        /// </summary>
        public class S_HallLAMfpCfg
        {
            public byte byHallLA0;
            public byte byHallLA125;
            public byte byHallLA250;
            public byte byHallLA375;
            public byte byHallLA500;
            public byte byHallLA625;
            public byte byHallLA750;
            public byte byHallLA875;
            public byte byHallLA999;
            public byte byMfpEn;
            public float fMfpEk3;
            public byte byCarrierSel;
            public byte byRdsPu;
            public byte byHallPu;
            public byte byOuvpThr;
        }

        /// <summary>
        /// Protection, speed-block and comparator settings of the 4.5 firmware.
        /// </summary>
        public class S_OtherParamS5Cfg
        {
            public byte byMcOffSel;
            public byte byIdleTime;
            public byte byOvpThr;
            public byte byPwrFltSel;
            public byte byEtcEn;
            public byte byPwrAmpSel;
            public byte byLimitSel;
            public byte byITripEn;
            public byte byLimitITrip;
            public byte byIsdMd2Time;
            public byte byIsdFltSel;
            public byte byIsdThr;
            public byte byITripRe;
            public byte byUvpThr;
            /// <summary>
            /// These three sit beside the byte fields byFlocLdVoltKp, byFlocLqVoltKp and
            /// byFocFluxVoltKp of S_SpecialRegCfg. FileScriptParser holds only the byte forms
            /// m_byFlocLdVoltKp, m_byFlocLqVoltKp and m_byFocFluxVoltKp.
            /// </summary>
            public float fFlocLdqVoltKp;
            public float fFlocLqVoltKp;
            public ushort wFocFluxVoltKp;
            public ushort wSpdBlk0;
            public ushort wSpdBlk1;
            public ushort wSpdBlk2;
            public ushort wSpdBlkWid;
            public byte byTheCompSel;
            public byte byOcpDa;
            public byte byCmp0ModSel;
            public byte byCmp0Hys;
            public byte byAmpSingle;
            public byte byAmpFs;
            public byte byOvpDis;
            public byte byOcpDis;
            public byte byOcpSel;
            public byte byOcpMod;
            public byte bySlpDis;
            public byte byDirInv;
            public byte byDirEn0;
            public byte byDirEn1;
        }

        /// <summary>
        /// Board current, bus voltage and power base values, as the text shown for them.
        /// </summary>
        public class S_ShowBASECfg
        {
            /// <summary>
            /// These start as null, while FileScriptParser's m_strHW_Board_Curr_Base,
            /// m_strHW_Board_Vol_Base2 and m_strMotor_Power_Base start as empty strings. Code
            /// reading these before they are set must allow for null.
            /// </summary>
            public string strHW_Board_Curr_Base;
            public string strHW_Board_Vol_Base2;
            public string strMotor_Power_Base;
        }

        /// <summary>
        /// Sensor mode and circuit type the parameter set belongs to.
        /// </summary>
        public class S_AppStartupCfg
        {
            /// <summary>
            /// Same types as FileScriptParser's m_i16SensorMode and m_byCircuitType. The file also
            /// records m_strSwName, which has no field in this class.
            /// </summary>
            public short i16SensorMode;
            public byte byCircuitType;
        }

        /// <summary>
        /// One fault record of the on/off test.
        /// </summary>
        public class S_OnOffTestRecordCfg
        {
            /// <summary>
            /// Holds one value for each field: wExecutedCnt uses the same ushort range as
            /// S_OnOffTestCfg.wExecutedCnt. Until set, strFailRemark is null and dtTime is
            /// DateTime.MinValue.
            /// </summary>
            public ushort wExecutedCnt;
            public byte byFaultCode;
            public string strFailRemark;
            public DateTime dtTime;
        }
    }
}
