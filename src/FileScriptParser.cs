using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace IxbeZo
{
    /// <summary>
    /// The contents of a .pfd parameter file. MainWindow copies ParamStructureDef into these
    /// fields before SaveConfig, and out of them after LoadConfig. The file is this object written
    /// as XML by XmlSerializer, one element per public field.
    /// </summary>
    public class FileScriptParser
    {
        // Which program, sensor mode and circuit type the file belongs to
        public string m_strSwName = "";
        public short m_i16SensorMode;
        public byte m_byCircuitType;

        // Motor and board hardware
        public byte m_byPolePairs;
        public float m_fRS;
        public float m_fLQ;
        public double m_fKe;
        public double m_fHwRSHunt;
        public byte m_byHwAmpGain;
        public float m_fRV;
        public byte m_byVdcAdj;

        // FOC control
        public byte m_bySMPMode;
        public byte m_byStaTsam0En;
        public byte m_byPllSmoEn;
        public byte m_byStaPllEn;
        public byte m_bySeg7En;
        public byte m_bySta7SegEn;
        public byte m_byAtanEn;
        public byte m_byStaSin;
        public ushort m_wFreqBase;
        public byte m_bySampleTime;
        public byte m_bySpdBw;
        public byte m_byEbwMode;
        public float m_fLeadAngleSet;
        public byte m_byEkNum;
        public ushort m_wEbw;
        public float m_fAtoBw;
        public byte m_byTSMIN;
        public float m_fDTSEL;
        public byte m_byKSILDE;

        // RPD and align
        public byte m_byRpdAlignEn;
        public byte m_byAlignTime;
        public byte m_byAlignDuty;
        public byte m_byRPD10;
        public byte m_byRPD11;
        public byte m_byRPD12;
        public byte m_byRPD20;
        public byte m_byRPDRvsAlignEn;
        public byte m_byRPD21;

        // Start-up
        public byte m_byControlMode;
        public float m_fStartCurrent;
        public byte m_byFocEfreqAcc;
        public float m_fFocEfreqMin;
        public byte m_byFocEfreqHold;
        public byte m_byCloSpeed;
        public byte m_byStartDuty30;

        // Run
        public byte m_byStaIncTime;
        public byte m_byStbInc;
        public byte m_byStaInc;
        public double m_fDqKp;
        public double m_fDqKi;
        public double m_fWKp;
        public double m_fWKi;
        public byte m_byWoutMax;
        public byte m_byPwmOnoffhys;
        public byte m_byPwmOnoffhysClk;

        // Wind handling (RSD)
        public byte m_byRsdEn;
        public byte m_byRsdMode;
        public double m_dStaticSpeed;
        public byte m_byRevBrakeSpeed;
        public byte m_byForwardStaSpeed;
        public byte m_byRSD230;
        public byte m_byRSD231;
        public byte m_byRsdHallFilter;

        // Speed control, PWM and FG/RD
        public byte m_bySpdCtrlMd;
        public byte m_byPwmOffDis;
        public byte m_byPwmRevEn;
        public byte m_byQuickSta;
        public byte m_byCurveEnSpd;
        public byte m_byFgMul;
        public byte m_byFgRdMd;
        public byte m_byFgDiv;
        public byte m_byFgIdleSet;
        public byte m_byFgSet;
        public byte m_byFgRd;
        public byte m_byStartClk;

        // Protection
        public byte m_byFaultRecovTimes;
        public byte m_byLock0;
        public byte m_byLock1;
        public byte m_byLock2;
        public byte m_byLossPhaseEn;
        public uint m_wLockMinSpeed;
        public uint m_wLocMaxSpeed;
        public byte m_byLockEmfThd;
        public float m_fLockEmf;
        public float m_fLpNorhCurrent;
        public byte m_byUvloDis;

        // Extended settings
        public byte m_bySpeedVSet;
        public byte m_byVRefSel;
        public byte m_byFgTimeSel;
        public uint m_wLimitSpeed;

        // Target speed curve
        public byte m_byXON0;
        public byte m_byX_ON;
        public byte m_byPreCtrlMode;
        public uint m_dwMinSpeed;
        public uint m_dwMaxSpeed;
        public double m_fMinCurrent;
        public double m_fMaxCurrent;
        public double m_fMinPower;
        public double m_fMaxPower;
        public byte m_byYMaxSel;
        public byte m_byPwmX98En;
        public byte m_byY_ON;
        public byte m_byY_25;
        public byte m_byY_50;
        public byte m_byY_75;

        // User status (slave ID and UID1 as hex text, e.g. "0x05")
        public string m_strSlaveId = "";
        public string m_strUID1 = "";
        public byte m_bySpdCtrl;
        public byte m_bySpiDebug;
        public byte m_byDbgMd;
        public byte m_byMotorDir;
        public byte m_byPwmEn;
        public byte m_byFDS0;
        public byte m_byFDS1;

        // Special registers
        public byte m_byIsdDirRev;
        public byte m_byOvpSel;
        public byte m_byDzSet;
        public byte m_byDpmDis;
        public byte m_byTsdDis;
        public byte m_byFocDis;
        public byte m_byBootMod;
        public byte m_byIsdBrakeEn;
        public byte m_byIdleBrakeEn;
        public byte m_byTSMin;
        public byte m_byRvsAlignEn;
        public byte m_byRvsCutSel;
        public byte m_byNewSingle;
        public byte m_byDigTst;
        public byte m_byDigMoniCt;
        public byte m_byTestMode;
        public byte m_byIrefDis;
        public byte m_byS5TsdSel;
        public byte m_byHallOvMd;
        public byte m_byHallLttEn;
        public byte m_byStallTstQMax;
        public byte m_byStallTstInc;
        public byte m_byStallTstEn;
        public byte m_byDrvDisMod;
        public byte m_byCmp0CkSel;
        public byte m_byFlocLdVoltKp;
        public byte m_byFlocLqVoltKp;
        public byte m_byFocFluxVoltKp;
        public byte m_byRestaEn;
        public byte m_byIsdFwMd;
        public byte m_byLaMd;
        public byte m_byNewFunc;

        // On/off test
        public byte m_byStartOnOffDuty;
        public byte m_byStartDurationTime;
        public byte m_byStopDuty;
        public byte m_byStopDurationTime;
        public ushort m_wTotalCnt;

        // Hall sensor
        public byte m_byHallMd;
        public byte m_byHallComMd;
        public byte m_byHall0RevEn;
        public byte m_byHall1RevEn;
        public byte m_byHall2RevEn;
        public byte m_byHallFgMd;
        public byte m_byHallForMd;
        public byte m_byHallStaMd;
        public byte m_byHallCorMd;
        public float m_fHallLockSel;
        public byte m_byHallPllEn;
        public byte m_byHallLockSwi;
        public byte m_byHallStaOp;
        public byte m_byHallSwiMd;
        public byte m_byHallCalMd;
        public byte m_byHallSvMd;
        public byte m_byHallLockExt;
        public byte m_byHallLimSel;
        public byte m_byHallRsv1;
        public byte m_byHaDu;
        public byte m_byHaTi;
        public byte m_byHallAlignSpeed;
        public byte m_byHallModsel;

        // Hall lead angle and MFP
        public byte m_byHallLA0;
        public byte m_byHallLA125;
        public byte m_byHallLA250;
        public byte m_byHallLA375;
        public byte m_byHallLA500;
        public byte m_byHallLA625;
        public byte m_byHallLA750;
        public byte m_byHallLA875;
        public byte m_byHallLA999;
        public byte m_byMfpEn;
        public float m_fMfpEk3;
        public byte m_byCarrierSel;
        public byte m_byRdsPu;
        public byte m_byHallPu;
        public byte m_byOuvpThr;

        // Protection, speed blocks and comparator (4.5 firmware)
        public byte m_byMcOffSel;
        public byte m_byIdleTime;
        public byte m_byOvpThr;
        public byte m_byPwrFltSel;
        public byte m_byEtcEn;
        public byte m_byPwrAmpSel;
        public byte m_byLimitSel;
        public byte m_byITripEn;
        public byte m_byLimitITrip;
        public byte m_byIsdMd2Time;
        public byte m_byIsdFltSel;
        public byte m_byIsdThr;
        public byte m_byITripRe;
        public byte m_byUvpThr;
        public ushort m_wSpdBlk0;
        public ushort m_wSpdBlk1;
        public ushort m_wSpdBlk2;
        public ushort m_wSpdBlkWid;
        public byte m_byTheCompSel;
        public byte m_byOcpDa;
        public byte m_byCmp0ModSel;
        public byte m_byCmp0Hys;
        public byte m_byAmpSingle;
        public byte m_byAmpFs;
        public byte m_byOvpDis;
        public byte m_byOcpDis;
        public byte m_byOcpSel;
        public byte m_byOcpMod;
        public byte m_bySlpDis;
        public byte m_byDirInv;
        public byte m_byDirEn0;
        public byte m_byDirEn1;

        // Program version that saved the file, and the log checkbox
        public string m_sAppVersion = "";
        public byte m_byLogEn;

        // Base values shown as text
        public string m_strHW_Board_Curr_Base = "";
        public string m_strHW_Board_Vol_Base2 = "";
        public string m_strMotor_Power_Base = "";

        /// <summary>
        /// Writes every public field to the file, replacing it. Returns 0, or 1 when the file
        /// cannot be written.
        /// </summary>
        public int SaveConfig(string path)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(FileScriptParser));
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    xmlSerializer.Serialize(fs, this);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException
                                       || ex is InvalidOperationException)
            {
                // Serialize reports a failed write as InvalidOperationException.
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Reads a file that SaveConfig wrote back into the fields. Returns 0; 1 when the file
        /// does not exist; 4 when it cannot be read or is not such a file (2 and 3 are
        /// OpenSpecifyConfig's own codes). On failure no field is changed.
        /// </summary>
        public int LoadConfig(string path)
        {
            if (!File.Exists(path))
            {
                return 1;
            }

            // The file goes into a fresh object first, so a bad file leaves this one as it was.
            FileScriptParser loadedConfig;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(FileScriptParser));
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    loadedConfig = (FileScriptParser)xmlSerializer.Deserialize(fs);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException
                                       || ex is InvalidOperationException)
            {
                return 4;
            }

            foreach (FieldInfo fieldInfo in typeof(FileScriptParser).GetFields())
            {
                fieldInfo.SetValue(this, fieldInfo.GetValue(loadedConfig));
            }
            return 0;
        }
    }
}
