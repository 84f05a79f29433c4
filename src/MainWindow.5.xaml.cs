/*
 * Part of the main window that loads a fixed set of factory defaults into the shared motor
 * parameter structure, compares dotted version strings, and turns the configured start current
 * into a start duty value. Init2DefaultConfig overwrites every parameter group in
 * m_sMotorParamCfg, then hands off to the dialog settings object for its own defaults.
 * StartCurrentToDuty reads three hardware selections from that same structure, caches the values
 * derived from them in the window fields, and writes its result back into the start group. It
 * should therefore run after the defaults or a loaded configuration are in place. CompareVersion
 * is independent of the parameter state.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;


namespace IxbeZo
{
    /// MainWindow.xaml
    public partial class MainWindow : Window
    {
       
        /// <summary>
        /// Shared parameter store read and written by both Init2DefaultConfig and
        /// StartCurrentToDuty. It must hold an object before either method runs, since each
        /// dereferences it on its first statement.
        /// </summary>
        public ParamStructureDef m_sMotorParamCfg { get; set; }
       
        
        /// <summary>
        /// Refreshed by StartCurrentToDuty from the configured shunt resistance, amplifier gain and
        /// ADC reference before the current conversion runs. They hold the values from the most
        /// recent call, not from Init2DefaultConfig.
        /// </summary>
        private float m_fHW_RSHUNT;
        private float m_fHW_AMPGAIN;
        private float m_fHW_ADC_REF;

        /// <summary>
        /// Assigns every parameter group a fixed value, with no reading of the previous state, so
        /// any edited or loaded configuration is lost. It always returns 0.
        /// </summary>
        public  int Init2DefaultConfig()
        {
            m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu = 2;//极对数
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu = 0.37183f;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan = 9.52e-05f;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi = 0.21435f;
            // Shunt resistance read back by StartCurrentToDuty and cached in m_fHW_RSHUNT.
            m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu = 0.1f;
            // This selection is passed to GetAmpGain by StartCurrentToDuty, so changing it changes
            // the computed start duty.
            m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu = 0; //0:0.99  1:4.95
            // This hardware-group fRV is a different field from the special-register fRV further
            // down, which defaults to 10.
            m_sMotorParamCfg.m_sMotorParamHwCfg.fRV = 12.0f;
            m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj = 0;


            /////////////////////////////////////////////////////////////foc 参数
            m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = 3;
            m_sMotorParamCfg.m_sFocParamCfg.byStaTsam0En = 0;

            m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn = 1;
            m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn = 0;
            m_sMotorParamCfg.m_sFocParamCfg.bySeg7En = 1;
            m_sMotorParamCfg.m_sFocParamCfg.bySta7SegEn = 0;
            m_sMotorParamCfg.m_sFocParamCfg.byAtanEn = 1;
            m_sMotorParamCfg.m_sFocParamCfg.byStaSin = 0;
            
            m_sMotorParamCfg.m_sFocParamCfg.wFreqBase = 1600;//PLL 估算切换频率阈值
            m_sMotorParamCfg.m_sFocParamCfg.bySampleTime = 0;

            m_sMotorParamCfg.m_sFocParamCfg.bySpdBw = 2;
            m_sMotorParamCfg.m_sFocParamCfg.byEbwMode = 0;

            m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet = 0.0f;
            m_sMotorParamCfg.m_sFocParamCfg.byEkNum = 0;
            m_sMotorParamCfg.m_sFocParamCfg.wEbw = 3200;
            //b优化算法文档更新程序
            m_sMotorParamCfg.m_sFocParamCfg.fAtoBw = 50;
            m_sMotorParamCfg.m_sFocParamCfg.byTSMIN = 0;
            m_sMotorParamCfg.m_sFocParamCfg.fDTSEL = 0.5f;
            m_sMotorParamCfg.m_sFocParamCfg.byKSILDE = 0;

            /////////////////////////////////////////////////ipdalignCfg
            m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn = 1;//RPDALIGNEN
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = 0;//ALIGNMOD
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = 0;//ALIGNMOD
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10 = 0;// byRPD10
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11 = 0;// byRPD11
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD123_2 = 0;// byRPD12
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20 = 0;// byRPD20
            m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn = 0;//byRVSAlignEn
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21 = 0;// byRPD21



            //////////////////////////////////////////////////////启动参数
            m_sMotorParamCfg.m_sStartCfg.byControlMode = (byte)ControlMode.ControlMode_Speed;//控制模式
            // This start current is the input that StartCurrentToDuty converts into byStartDuty.
            m_sMotorParamCfg.m_sStartCfg.fStartCurrent = 0.393f; //启动电流A
            m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx = 10;//电频率加速因子
            m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx = 0.6f;//最低电频率Hz
            m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 1;//加速结束后电频策略
            m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 0;//进入闭环保持速度
            // Placeholder only: StartCurrentToDuty overwrites this with a value from 0 to 50
            // derived from fStartCurrent.
            m_sMotorParamCfg.m_sStartCfg.byStartDuty = 0;//启动电流调节
            
            ///////////////////////////////////////////////////运行参数配置
            m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 3;
            m_sMotorParamCfg.m_sRunCfg.byStbInc = 4;
            m_sMotorParamCfg.m_sRunCfg.byStaInc = 3;
            m_sMotorParamCfg.m_sRunCfg.fDqKp = 0.999f;
            m_sMotorParamCfg.m_sRunCfg.fDqKi = 0.0035f;
            m_sMotorParamCfg.m_sRunCfg.fWKp = 0.999f;
            m_sMotorParamCfg.m_sRunCfg.fWKi = 0.0035f;
            m_sMotorParamCfg.m_sRunCfg.byWoutMax = 40;
            m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys = 0;
            m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk = 0;
            ////////////////////////////////////////////////风机处理参数
            m_sMotorParamCfg.m_sWindHandleCfg.byRsdEn = 1;//byRSDEn
            m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode = 0;//byRSDMD
            // Unlike the byte and word fields around it, this field is a double.
            m_sMotorParamCfg.m_sWindHandleCfg.dStaticSpeed = 1.0;//byRSDSP
            m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed = 7;//byRSDBKsp
            m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 3;//byRSDBKCONT
            m_sMotorParamCfg.m_sWindHandleCfg.byRSD230 = 0;
            m_sMotorParamCfg.m_sWindHandleCfg.byRSD231 = 0;

            //b优化算法文档更新程序
            //byRsdHallFilter是byGNDNEW0
            //byIsdBrakeEn是byGNDNEW1
            m_sMotorParamCfg.m_sWindHandleCfg.byRsdHallFilter = 0;
            // The special-register group also has a byIsdBrakeEn field, and that one defaults to
            // 1, not 0.
            m_sMotorParamCfg.m_sWindHandleCfg.byIsdBrakeEn = 0;
            /////////////////////////////////////////////////////////////保护参数
            m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes = 0;//byLKSETIMES0

            m_sMotorParamCfg.m_sProtectCfg.byLock0 = 1;// byLOCK0
            m_sMotorParamCfg.m_sProtectCfg.byLock1 = 1;// byLOCK1
            m_sMotorParamCfg.m_sProtectCfg.byLock2 = 1;// byLOCK2
            m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn = 0;// byLOSSPHASE


            // The lock-detection window runs from 200 to 34000.
            m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed = 200;//堵转最小转速
            m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed = 34000;//堵转最大转速
            m_sMotorParamCfg.m_sProtectCfg.byLockEmfThd = 3;//堵转判断EMF幅值阈值
            m_sMotorParamCfg.m_sProtectCfg.fLockEmf = 2.0f;
            m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent = 0.25F;//缺相对值电流
            m_sMotorParamCfg.m_sProtectCfg.byUvloDis = 0;//byUVLODIS


            ///////////////////////////////////////////其他参数
            m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = 2;//byOPENMD

            m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 0;//强制占空比输出低禁能byPWMOFFDIS
            m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 0;//PWM 反向使能byPWMREVEN
            m_sMotorParamCfg.m_sOhterCfg.byQuickSta = 0;//byQUICKSTA
            m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 0;//bySXSS
            m_sMotorParamCfg.m_sOhterCfg.byFgMul = 0; //byFGMUL
            m_sMotorParamCfg.m_sOhterCfg.byFgRdMd = 0;//byFGRDMD
            m_sMotorParamCfg.m_sOhterCfg.byFgDiv = 0;// byFGDIV
            m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet = 0;//byFGIDLESET
            m_sMotorParamCfg.m_sOhterCfg.byFgSet = 1; //byFGSET
            m_sMotorParamCfg.m_sOhterCfg.byFgRd = 0;//byFGRD byStartClk
            m_sMotorParamCfg.m_sOhterCfg.byStartClk = 0;
            //////////////////////////////////////////扩展配置
            m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet = 0;//byCLOMD1
            // This selection is passed to GetAdcRefVoltage by StartCurrentToDuty, and the result
            // is cached in m_fHW_ADC_REF.
            m_sMotorParamCfg.m_sExtendCfg.byVRefSel = 1;//byVREFSEL

            m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 0;//FGTIMESEL
            // The limit speed of 33000 lies between the speed-curve maximum of 32000 and the lock
            // maximum speed of 34000.
            m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed = 33000;//LIMITSPEED
            m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet = 0;//VSPEEDSET
            /////////////////////////////////////用户开机状态信息配置
            string strValue = "0x00";
            byte byHex = System.Convert.ToByte(strValue, 16);
            m_sMotorParamCfg.m_sTargetSpdCurve.byXON0 = 0;
            m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON = 0;
            m_sMotorParamCfg.m_sTargetSpdCurve.byPreCtrlMode = (byte)ControlMode.ControlMode_Speed;
            // The curve minimum of 500 is below the maximum of 32000. The current and power limits
            // below are likewise ordered minimum before maximum.
            m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed = 500;
            m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed = 32000;
            m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = 0.1f;
            m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = 6.0f;
            m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower = 0.1f;
            m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower = 8.0f;
            m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel = 0;
            m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 0;//PWMX98EN
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON = 0;//Y_ON
            // The Y points for 25, 50 and 75 take the values 8, 16 and 16, so the sequence from
            // Y_ON through Y_75 never decreases.
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_25 = 8;//Y_25
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_50 = 16;//Y_50
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_75 = 16; //Y_75

            ////////////////////////////////////////////////////
            //the below is for GUI

            /////////////////////////////////////用户配置信息
            strValue = "0x00";
            // Convert.ToByte with base 16 accepts the 0x prefix, so "0x00" gives 0 and "0xff" on
            // the next lines gives 255. The "50" string is parsed with base 10 and gives 50.
            byHex = System.Convert.ToByte(strValue, 16);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = byHex;
            strValue = "0xff";
            byHex = System.Convert.ToByte(strValue, 16);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1 = byHex;
            strValue = "50";
            byHex = System.Convert.ToByte(strValue, 10);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = byHex;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpiDebug = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0 = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1 = 0;

            //////////////////////////////////////特殊寄存器功能配置
            m_sMotorParamCfg.m_eSpecialRegCfg.byOcpSel = 0; //OCPSEL;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdDirRev = 0; //isddirrev;
            m_sMotorParamCfg.m_eSpecialRegCfg.byOvpSel = 0;//OVPSEL
            m_sMotorParamCfg.m_eSpecialRegCfg.byTsdSel = 0;//TSDSEL
            m_sMotorParamCfg.m_eSpecialRegCfg.byDzSet = 0;//DZSET
            m_sMotorParamCfg.m_eSpecialRegCfg.byDpmDis = 0;//DPMDIS
            m_sMotorParamCfg.m_eSpecialRegCfg.byUvloDis = 0;//UVLODIS
            m_sMotorParamCfg.m_eSpecialRegCfg.byOvpDis = 0;//OVPDIS
            m_sMotorParamCfg.m_eSpecialRegCfg.byOcpDis = 0;//OCPDIS
            m_sMotorParamCfg.m_eSpecialRegCfg.byTsdDis = 0;//TSDDIS
            m_sMotorParamCfg.m_eSpecialRegCfg.byFocDis = 0;//focdis
            m_sMotorParamCfg.m_eSpecialRegCfg.byBootMod = 0;//BOOTMOD 


            // Defaults to 1 here, while the wind-handling group's byIsdBrakeEn defaults to 0.
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdBrakeEn = 1;//buildbrke
            m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn = 0;//idlebrke

            m_sMotorParamCfg.m_eSpecialRegCfg.byTSMin = 0;//TSMIN

            m_sMotorParamCfg.m_eSpecialRegCfg.byRvsAlignEn = 0;//RVSALIGNEN
            m_sMotorParamCfg.m_eSpecialRegCfg.byRvsCutSel = 0;//RVSCUTSEL
            m_sMotorParamCfg.m_eSpecialRegCfg.byNewSingle = 0;//NEWSINGLE
            m_sMotorParamCfg.m_eSpecialRegCfg.byDigTst = 0;//DIGTST
            m_sMotorParamCfg.m_eSpecialRegCfg.byDigMoniCt = 0;//DIGMONICT
            // Distinct from the hardware group's fRV of 12.0. The two are set independently.
            m_sMotorParamCfg.m_eSpecialRegCfg.fRV = 10;//未知，预留参数
            m_sMotorParamCfg.m_eSpecialRegCfg.byTestMode = 0;//未知，预留参数
            m_sMotorParamCfg.m_eSpecialRegCfg.byIrefDis = 0;//IREFDIS
            m_sMotorParamCfg.m_eSpecialRegCfg.byHallOvMd = 0;//HALLOVMD
            m_sMotorParamCfg.m_eSpecialRegCfg.byHallLttEn = 0;//HALLLTTEN
            m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstQMax = 0;//stalltstqmax
            m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstInc = 0;//stalltsteinc
            m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstEn = 0;//stalltsten
            m_sMotorParamCfg.m_eSpecialRegCfg.byDrvDisMod = 0;//drvdisMod
            m_sMotorParamCfg.m_eSpecialRegCfg.byCmp0CkSel = 0;//CMP0CKSEL
            m_sMotorParamCfg.m_eSpecialRegCfg.byFlocLdVoltKp = 0;//floc_ldvoltkp
            m_sMotorParamCfg.m_eSpecialRegCfg.byFlocLqVoltKp = 0;//floc_lqvoltkp
            m_sMotorParamCfg.m_eSpecialRegCfg.byFocFluxVoltKp = 0;//focfluxvoltkp

            m_sMotorParamCfg.m_eSpecialRegCfg.byRestaEn = 0;//RESTAEN
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdFwMd = 0;//ISDFWMD
            m_sMotorParamCfg.m_eSpecialRegCfg.byLaMd = 0;//LAMD
            // The only special-register flag besides byIsdBrakeEn that defaults to 1.
            m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc = 1;//NewFunc  守护进程设置为1


            //////////////////////////////////////////启停连续测试
            m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn = 0;//连续启停测试启停使能
            // Loading defaults disables the on/off test and resets the executed and failure
            // counters to 0, discarding any progress from an earlier run.
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = 100;//启停测试启动占空比
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = 5;//启停测试启动运行时间：100ms
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = 0; //启停测试停止占空比
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = 10;//启停测试停止运行时间：100ms
            // The test is set up for 100 cycles. Each cycle is a 5-unit start at duty 100 followed
            // by a 10-unit stop at duty 0.
            m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = 100;//启动次数：默认100次
            m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt = 0;//已执行次数
            m_sMotorParamCfg.m_sOnOffTestCfg.wFailCnt = 0;//执行失败次数

            // Runs after every motor parameter group has been filled and before the display bases
            // are reset. It throws a NullReferenceException if the dialog settings object has not
            // been assigned.
            m_clsDlgItemSet45.Init2DefaultConfig();
            ///////////硬件参数基准设置
            m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Curr_Base = "0";//GHGui硬件电流A基准
            m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Vol_Base2 = "0"; // 母线电压基准 3项
            m_sMotorParamCfg.m_sShowBASECfg.strMotor_Power_Base = "0";// 系统输出功率基准 1项  机械功率
            
            // No failure path exists, so callers always receive 0.
            return 0;
        }
        /// <summary>
        /// Backing field for commonConfigSetting. Nothing in this method set reads it.
        /// </summary>
        private FileScriptParser m_commonConfigSetting;
        /// <summary>
        /// Plain wrapper around m_commonConfigSetting with no checks, so null can be assigned.
        /// </summary>
        public FileScriptParser commonConfigSetting
        {
            get
            {
                return this.m_commonConfigSetting;
            }
            set
            {
                this.m_commonConfigSetting = value;
            }
        }
        #region  Public Var Def
        private C_DlgItemSetting45 m_dlgItemSet45;
        /// <summary>
        /// Plain wrapper around m_dlgItemSet45. It must be assigned before Init2DefaultConfig runs,
        /// because that method calls into it.
        /// </summary>
        public C_DlgItemSetting45 m_clsDlgItemSet45
        {
            get
            {
                return this.m_dlgItemSet45;
            }
            set
            {
                this.m_dlgItemSet45 = value;
            }
        }
        /// <summary>
        /// Returns 1 only when the file version is numerically lower than the current one,
        /// otherwise 0. The dot-separated parts are compared as integers from left to right, a
        /// missing part counting as 0, so "1.2.10" is lower than "1.3.0".
        /// </summary>
        public byte CompareVersion(string strFileVersion, string strCurVersion)
        {
            // Starts at 0, so equal versions and empty comparisons report "not older".
            byte btCompareResult = 0;//0:filever >= curver 1:filever < curver
            // A null argument makes Split throw a NullReferenceException.
            string[] fileParts = strFileVersion.Split('.');
            string[] curParts = strCurVersion.Split('.');
            int difVal = 0;
            // The loop runs to the longer part count but stops at the first part that differs, so
            // later parts cannot override an earlier difference. For example, "2.0" against "2"
            // compares 2 with 2, then 0 with the padded 0, and yields 0.
            for (int i = 0; i < Math.Max(fileParts.Length, curParts.Length) && difVal == 0; i++)
            {
                // int.Parse throws a FormatException for a non-numeric part, such as one with a
                // letter suffix, and for an empty part, such as one produced by a trailing dot.
                int fileVal = i < fileParts.Length ? int.Parse(fileParts[i]) : 0;
                int curVal = i < curParts.Length ? int.Parse(curParts[i]) : 0;
                // CompareTo returns a negative, zero or positive value. Only its sign is used
                // below.
                difVal = fileVal.CompareTo(curVal);
            }
            if (difVal < 0)
                btCompareResult = 1;
            else
                btCompareResult = 0;
            return btCompareResult;
        }  
        


        /// <summary>
        /// Converts the configured start current into a duty value from 0 to 50. It stores the
        /// result in byStartDuty and also returns it.
        /// </summary>
        public byte StartCurrentToDuty()
        {
            byte byDuty = 0;
            byte byDutyCode = 0;
            byte byFanDaBeiShu = 0;
            float fAmpGain = 0;
            float fCaiYangDDianZu = 0;
            byte byVRef = 0;
            float fAdcRef = 0;


            // Read from the structure on each call rather than cached, so a changed gain selection
            // takes effect on the next call.
            byFanDaBeiShu = m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu;
            fAmpGain = GetAmpGain(byFanDaBeiShu);

            fCaiYangDDianZu = m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu;

            byVRef = m_sMotorParamCfg.m_sExtendCfg.byVRefSel;
            fAdcRef = GetAdcRefVoltage(byVRef);

            // These fields are updated before GetIValue is called, so they already reflect the
            // current configuration while the conversion runs.
            m_fHW_RSHUNT = fCaiYangDDianZu;
            m_fHW_AMPGAIN = fAmpGain;
            m_fHW_ADC_REF = fAdcRef;
            //获取启动电流dStartCurrent

            //换算公式框架
            uint dwStartCurQ15 = GetIValue(m_sMotorParamCfg.m_sStartCfg.fStartCurrent, 15);
            // The mask keeps bits 9 to 14 of the converted value, so byDutyCode is always between 0 and
            // 31. Bits above 14 are dropped rather than saturated, so a larger value wraps instead
            // of clamping to 31.
            byDutyCode = ((byte)((dwStartCurQ15 >> 9) & 0x1F));
            if (byDutyCode > 31)
            {
                byDutyCode = 31;
            }
            // Scales the 0 to 31 range onto 0 to 50. For example, byDutyCode 31 gives 50, byDutyCode 16
            // gives 25.8, which rounds to 26, and byDutyCode 0 gives 0. Because of the odd divisor the
            // quotient never lands exactly on .5, so the rounding mode has no effect here.
            double dVal = Math.Round((byDutyCode * 50 / 31.0), 0);
            // dVal is already a whole number from 0 to 50, so this conversion to byte cannot
            // overflow.
            byDuty = System.Convert.ToByte(dVal);
            // Writing the result back replaces the placeholder 0 set by Init2DefaultConfig, so the
            // structure and the return value stay in agreement.
            m_sMotorParamCfg.m_sStartCfg.byStartDuty = byDuty;
            return byDuty;
        }

    }
}
#endregion
