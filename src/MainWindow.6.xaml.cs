/*
 * Copies the motor parameter configuration held in m_sMotorParamCfg, plus three values kept on the
 * window itself, into commonConfigSetting one field at a time. The copy is grouped by
 * sub-structure: hardware, FOC, alignment, start, run, wind handling, other, protection, extend,
 * target speed curve, user status, special registers and on-off test. Two byte values are turned
 * into hexadecimal text; all other values are assigned directly. The method stops early and
 * returns false if either object is null. After its own copy it calls
 * m_clsDlgItemSet45.UpdateUIDataToUserCfg, so that object runs after commonConfigSetting has been
 * filled.
 */
using System;
using System.Data.SqlTypes;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

using System.IO.Pipes;
using System.Xml.Schema;
using System.Security.Cryptography;

namespace IxbeZo
{
	/// <summary>
	/// MainWindow.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class MainWindow : Window
	{
		private bool UpdateUIDataToUserCfg()
		{
			// Both objects are dereferenced on nearly every line below, so this check must come
			// first. If either is null, false is returned before any assignment, so
			// commonConfigSetting keeps its old values and m_clsDlgItemSet45 is not called.
			if (commonConfigSetting == null || m_sMotorParamCfg == null)
			{
				return false;
			}


			// These three values come from the window's own fields rather than from
			// m_sMotorParamCfg, so they hold whatever the window currently stores.
			commonConfigSetting.m_strSwName = m_strSwName;
			commonConfigSetting.m_i16SensorMode = m_i16SensorMode;
			commonConfigSetting.m_byCircuitType = m_byCircuitType;
			// Each field of m_sMotorParamHwCfg maps to one field of commonConfigSetting under a
			// different name. Nothing maps names automatically, so a new field must be added by
			// hand on both sides and here.
			commonConfigSetting.m_byPolePairs = m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
			commonConfigSetting.m_fRS = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu;
			commonConfigSetting.m_fLQ = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan;
			commonConfigSetting.m_fKe = m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi;
			commonConfigSetting.m_fHwRSHunt = m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu;
			commonConfigSetting.m_byHwAmpGain = m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu;
			commonConfigSetting.m_fRV = m_sMotorParamCfg.m_sMotorParamHwCfg.fRV;
			commonConfigSetting.m_byVdcAdj = m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj;


			// FOC values are assigned with no range check, clamping or scaling, so whatever
			// m_sFocParamCfg holds is stored as it is, in range or not.
			commonConfigSetting.m_bySMPMode = m_sMotorParamCfg.m_sFocParamCfg.bySMPMode;
			commonConfigSetting.m_byStaTsam0En = m_sMotorParamCfg.m_sFocParamCfg.byStaTsam0En;
			commonConfigSetting.m_byPllSmoEn = m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn;
			commonConfigSetting.m_byStaPllEn = m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn;
			commonConfigSetting.m_bySeg7En = m_sMotorParamCfg.m_sFocParamCfg.bySeg7En;
			commonConfigSetting.m_bySta7SegEn = m_sMotorParamCfg.m_sFocParamCfg.bySta7SegEn;
			commonConfigSetting.m_byAtanEn = m_sMotorParamCfg.m_sFocParamCfg.byAtanEn;
			commonConfigSetting.m_byStaSin = m_sMotorParamCfg.m_sFocParamCfg.byStaSin;
			commonConfigSetting.m_wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;
			commonConfigSetting.m_bySampleTime = m_sMotorParamCfg.m_sFocParamCfg.bySampleTime;
			commonConfigSetting.m_bySpdBw = m_sMotorParamCfg.m_sFocParamCfg.bySpdBw;
			commonConfigSetting.m_byEbwMode = m_sMotorParamCfg.m_sFocParamCfg.byEbwMode;
			commonConfigSetting.m_fLeadAngleSet = m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet;
			commonConfigSetting.m_byEkNum = m_sMotorParamCfg.m_sFocParamCfg.byEkNum;
			commonConfigSetting.m_wEbw = m_sMotorParamCfg.m_sFocParamCfg.wEbw;
			commonConfigSetting.m_fAtoBw = m_sMotorParamCfg.m_sFocParamCfg.fAtoBw;
			commonConfigSetting.m_byTSMIN = m_sMotorParamCfg.m_sFocParamCfg.byTSMIN;
			commonConfigSetting.m_fDTSEL = m_sMotorParamCfg.m_sFocParamCfg.fDTSEL;
			commonConfigSetting.m_byKSILDE = m_sMotorParamCfg.m_sFocParamCfg.byKSILDE;


			// A few source and target names differ here: byRPD123_2 feeds m_byRPD12 and
			// byRvsAlignEn feeds m_byRPDRvsAlignEn. A search by the target name alone will not
			// find the source field.
			commonConfigSetting.m_byRpdAlignEn = m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn;
			commonConfigSetting.m_byAlignTime = m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime;
			commonConfigSetting.m_byAlignDuty = m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty;
			commonConfigSetting.m_byRPD10 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10;
			commonConfigSetting.m_byRPD11 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11;
			commonConfigSetting.m_byRPD12 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD123_2;
			commonConfigSetting.m_byRPD20 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20;
			commonConfigSetting.m_byRPDRvsAlignEn = m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn;
			commonConfigSetting.m_byRPD21 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21;


			// byFocEfreqAccx and fFocEfreqMinx carry a trailing x that their targets lack, and
			// byStartDuty lands in m_byStartDuty30. That keeps it apart from m_byStartOnOffDuty,
			// which the on-off test block fills further down.
			commonConfigSetting.m_byControlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
			commonConfigSetting.m_fStartCurrent = m_sMotorParamCfg.m_sStartCfg.fStartCurrent;
			commonConfigSetting.m_byFocEfreqAcc = m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx;
			commonConfigSetting.m_fFocEfreqMin = m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx;
			commonConfigSetting.m_byFocEfreqHold = m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold;
			commonConfigSetting.m_byCloSpeed = m_sMotorParamCfg.m_sStartCfg.byCloSpeed;
			commonConfigSetting.m_byStartDuty30 = m_sMotorParamCfg.m_sStartCfg.byStartDuty;

			// Run settings, including the fDqKp/fDqKi and fWKp/fWKi pairs, are copied straight
			// across with no conversion.
			commonConfigSetting.m_byStaIncTime = m_sMotorParamCfg.m_sRunCfg.byStaIncTime;
			commonConfigSetting.m_byStbInc = m_sMotorParamCfg.m_sRunCfg.byStbInc;
			commonConfigSetting.m_byStaInc = m_sMotorParamCfg.m_sRunCfg.byStaInc;
			commonConfigSetting.m_fDqKp = m_sMotorParamCfg.m_sRunCfg.fDqKp;
			commonConfigSetting.m_fDqKi = m_sMotorParamCfg.m_sRunCfg.fDqKi;
			commonConfigSetting.m_fWKp = m_sMotorParamCfg.m_sRunCfg.fWKp;
			commonConfigSetting.m_fWKi = m_sMotorParamCfg.m_sRunCfg.fWKi;
			commonConfigSetting.m_byWoutMax = m_sMotorParamCfg.m_sRunCfg.byWoutMax;
			commonConfigSetting.m_byPwmOnoffhys = m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys;
			commonConfigSetting.m_byPwmOnoffhysClk = m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk;

			// Wind handling values, among them dStaticSpeed and the two RSD23x bytes, are copied
			// one to one in the same order as the source structure's names suggest.
			commonConfigSetting.m_byRsdEn = m_sMotorParamCfg.m_sWindHandleCfg.byRsdEn;
			commonConfigSetting.m_byRsdMode = m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode;
			commonConfigSetting.m_dStaticSpeed = m_sMotorParamCfg.m_sWindHandleCfg.dStaticSpeed;
			commonConfigSetting.m_byRevBrakeSpeed = m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed;
			commonConfigSetting.m_byForwardStaSpeed = m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed;
			commonConfigSetting.m_byRSD230 = m_sMotorParamCfg.m_sWindHandleCfg.byRSD230;
			commonConfigSetting.m_byRSD231 = m_sMotorParamCfg.m_sWindHandleCfg.byRSD231;
			commonConfigSetting.m_byRsdHallFilter = m_sMotorParamCfg.m_sWindHandleCfg.byRsdHallFilter;


			// m_sOhterCfg is spelled this way on the source side. All twelve assignments in this
			// group are direct copies into same-named targets with the m_ prefix.
			commonConfigSetting.m_bySpdCtrlMd = m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd;
			commonConfigSetting.m_byPwmOffDis = m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis;
			commonConfigSetting.m_byPwmRevEn = m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn;
			commonConfigSetting.m_byQuickSta = m_sMotorParamCfg.m_sOhterCfg.byQuickSta;
			commonConfigSetting.m_byCurveEnSpd = m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd;
			commonConfigSetting.m_byFgMul = m_sMotorParamCfg.m_sOhterCfg.byFgMul;
			commonConfigSetting.m_byFgRdMd = m_sMotorParamCfg.m_sOhterCfg.byFgRdMd;
			commonConfigSetting.m_byFgDiv = m_sMotorParamCfg.m_sOhterCfg.byFgDiv;
			commonConfigSetting.m_byFgIdleSet = m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet;
			commonConfigSetting.m_byFgSet = m_sMotorParamCfg.m_sOhterCfg.byFgSet;
			commonConfigSetting.m_byFgRd = m_sMotorParamCfg.m_sOhterCfg.byFgRd;
			commonConfigSetting.m_byStartClk = m_sMotorParamCfg.m_sOhterCfg.byStartClk;

			// Protection settings, including the lock speed window (wLockMinSpeed, wLocMaxSpeed)
			// and the lock EMF threshold, are stored unchanged. The two speed bounds are not
			// compared with each other here.
			commonConfigSetting.m_byFaultRecovTimes = m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes;
			commonConfigSetting.m_byLock0 = m_sMotorParamCfg.m_sProtectCfg.byLock0;
			commonConfigSetting.m_byLock1 = m_sMotorParamCfg.m_sProtectCfg.byLock1;
			commonConfigSetting.m_byLock2 = m_sMotorParamCfg.m_sProtectCfg.byLock2;
			commonConfigSetting.m_byLossPhaseEn = m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn;
			commonConfigSetting.m_wLockMinSpeed = m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed;
			commonConfigSetting.m_wLocMaxSpeed = m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed;
			commonConfigSetting.m_byLockEmfThd = m_sMotorParamCfg.m_sProtectCfg.byLockEmfThd;
			commonConfigSetting.m_fLockEmf = m_sMotorParamCfg.m_sProtectCfg.fLockEmf;
			commonConfigSetting.m_fLpNorhCurrent = m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent;
			commonConfigSetting.m_byUvloDis = m_sMotorParamCfg.m_sProtectCfg.byUvloDis;
			
			// Four extend values, among them wLimitSpeed, are copied without any check.
			commonConfigSetting.m_bySpeedVSet = m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet;
			commonConfigSetting.m_byVRefSel = m_sMotorParamCfg.m_sExtendCfg.byVRefSel;
			commonConfigSetting.m_byFgTimeSel = m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel;
			commonConfigSetting.m_wLimitSpeed = m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed;

			// The target speed curve is copied point by point: the on thresholds, the speed,
			// current and power bounds and the Y points at 25, 50 and 75. No ordering between
			// minimum and maximum, or between the Y points, is checked here.
			commonConfigSetting.m_byXON0 = m_sMotorParamCfg.m_sTargetSpdCurve.byXON0;
			commonConfigSetting.m_byX_ON = m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON;
			commonConfigSetting.m_byPreCtrlMode = m_sMotorParamCfg.m_sTargetSpdCurve.byPreCtrlMode;
			commonConfigSetting.m_dwMinSpeed = m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed;
			commonConfigSetting.m_dwMaxSpeed = m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed;
			commonConfigSetting.m_fMinCurrent = m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent;
			commonConfigSetting.m_fMaxCurrent = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent;
			commonConfigSetting.m_fMinPower = m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower;
			commonConfigSetting.m_fMaxPower = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower;
			commonConfigSetting.m_byYMaxSel = m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel;
			commonConfigSetting.m_byPwmX98En = m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En;
			commonConfigSetting.m_byY_ON = m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON;
			commonConfigSetting.m_byY_25 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_25;
			commonConfigSetting.m_byY_50 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_50;
			commonConfigSetting.m_byY_75 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_75;

			// Slave id and UID1 are stored in commonConfigSetting as text, not as bytes. Each is
			// formatted as 0x followed by exactly two uppercase hex digits.
			byte byTempValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;

			// The X2 format pads to two digits, so 10 becomes "0x0A", 255 becomes "0xFF" and 0
			// becomes "0x00".
			string s = String.Format("0x{0:X2}", byTempValue);
			commonConfigSetting.m_strSlaveId = s;

			// byTempValue is reused for UID1. Because UID1 is assigned to a byte variable, it goes
			// through the same two-digit rule and yields, for example, "0x1F" for 31.
			byTempValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1;

			s = String.Format("0x{0:X2}", byTempValue);
			commonConfigSetting.m_strUID1 = s;

			// The remaining user status fields are copied as raw values, without the hex
			// formatting applied to the two values above.
			commonConfigSetting.m_bySpdCtrl = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl;
			commonConfigSetting.m_bySpiDebug = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpiDebug;
			commonConfigSetting.m_byDbgMd = m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd;
			commonConfigSetting.m_byMotorDir = m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir;
			commonConfigSetting.m_byPwmEn = m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn;
			commonConfigSetting.m_byFDS0 = m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0;
			commonConfigSetting.m_byFDS1 = m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1;


			// Special register fields are mostly copied under matching names. byTsdSel is the
			// exception: it is stored in m_byS5TsdSel.
			commonConfigSetting.m_byOcpSel = m_sMotorParamCfg.m_eSpecialRegCfg.byOcpSel;
			commonConfigSetting.m_byIsdDirRev = m_sMotorParamCfg.m_eSpecialRegCfg.byIsdDirRev;
			commonConfigSetting.m_byOvpSel = m_sMotorParamCfg.m_eSpecialRegCfg.byOvpSel;
			commonConfigSetting.m_byDzSet = m_sMotorParamCfg.m_eSpecialRegCfg.byDzSet;
			commonConfigSetting.m_byDpmDis = m_sMotorParamCfg.m_eSpecialRegCfg.byDpmDis;
			commonConfigSetting.m_byUvloDis = m_sMotorParamCfg.m_eSpecialRegCfg.byUvloDis;
			commonConfigSetting.m_byOvpDis = m_sMotorParamCfg.m_eSpecialRegCfg.byOvpDis;
			commonConfigSetting.m_byOcpDis = m_sMotorParamCfg.m_eSpecialRegCfg.byOcpDis;
			commonConfigSetting.m_byTsdDis = m_sMotorParamCfg.m_eSpecialRegCfg.byTsdDis;
			commonConfigSetting.m_byFocDis = m_sMotorParamCfg.m_eSpecialRegCfg.byFocDis;
			commonConfigSetting.m_byBootMod = m_sMotorParamCfg.m_eSpecialRegCfg.byBootMod;
			commonConfigSetting.m_byIsdBrakeEn = m_sMotorParamCfg.m_eSpecialRegCfg.byIsdBrakeEn;
			commonConfigSetting.m_byIsdBrakeEn = m_sMotorParamCfg.m_sWindHandleCfg.byIsdBrakeEn;
			commonConfigSetting.m_byIdleBrakeEn = m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn;
			commonConfigSetting.m_byTSMin = m_sMotorParamCfg.m_eSpecialRegCfg.byTSMin;
			commonConfigSetting.m_byRvsAlignEn = m_sMotorParamCfg.m_eSpecialRegCfg.byRvsAlignEn;
			commonConfigSetting.m_byRvsCutSel = m_sMotorParamCfg.m_eSpecialRegCfg.byRvsCutSel;
			commonConfigSetting.m_byNewSingle = m_sMotorParamCfg.m_eSpecialRegCfg.byNewSingle;
			commonConfigSetting.m_byDigTst = m_sMotorParamCfg.m_eSpecialRegCfg.byDigTst;
			commonConfigSetting.m_byDigMoniCt = m_sMotorParamCfg.m_eSpecialRegCfg.byDigMoniCt;
			commonConfigSetting.m_byTestMode = m_sMotorParamCfg.m_eSpecialRegCfg.byTestMode;
			commonConfigSetting.m_byIrefDis = m_sMotorParamCfg.m_eSpecialRegCfg.byIrefDis;
			commonConfigSetting.m_byS5TsdSel = m_sMotorParamCfg.m_eSpecialRegCfg.byTsdSel;
			commonConfigSetting.m_byHallOvMd = m_sMotorParamCfg.m_eSpecialRegCfg.byHallOvMd;
			commonConfigSetting.m_byHallLttEn = m_sMotorParamCfg.m_eSpecialRegCfg.byHallLttEn;
			commonConfigSetting.m_byStallTstQMax = m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstQMax;
			commonConfigSetting.m_byStallTstInc = m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstInc;
			commonConfigSetting.m_byStallTstEn = m_sMotorParamCfg.m_eSpecialRegCfg.byStallTstEn;
			commonConfigSetting.m_byDrvDisMod = m_sMotorParamCfg.m_eSpecialRegCfg.byDrvDisMod;
			commonConfigSetting.m_byCmp0CkSel = m_sMotorParamCfg.m_eSpecialRegCfg.byCmp0CkSel;
			commonConfigSetting.m_byFlocLdVoltKp = m_sMotorParamCfg.m_eSpecialRegCfg.byFlocLdVoltKp;
			commonConfigSetting.m_byFlocLqVoltKp = m_sMotorParamCfg.m_eSpecialRegCfg.byFlocLqVoltKp;
			commonConfigSetting.m_byFocFluxVoltKp = m_sMotorParamCfg.m_eSpecialRegCfg.byFocFluxVoltKp;
			commonConfigSetting.m_byRestaEn = m_sMotorParamCfg.m_eSpecialRegCfg.byRestaEn;
			commonConfigSetting.m_byIsdFwMd = m_sMotorParamCfg.m_eSpecialRegCfg.byIsdFwMd;
			commonConfigSetting.m_byLaMd = m_sMotorParamCfg.m_eSpecialRegCfg.byLaMd;
			commonConfigSetting.m_byNewFunc = m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc;

			// On-off test targets get different names so they do not collide with start and run
			// fields: byStartDuty goes to m_byStartOnOffDuty, the durations gain a Time suffix,
			// and wTotalSetCnt goes to m_wTotalCnt.
			commonConfigSetting.m_byStartOnOffDuty = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty;
			commonConfigSetting.m_byStartDurationTime = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration;
			commonConfigSetting.m_byStopDuty = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty;
			commonConfigSetting.m_byStopDurationTime = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration;
			commonConfigSetting.m_wTotalCnt = m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt;


			// This call runs only after every assignment above has completed, so it sees
			// commonConfigSetting already filled. Whatever it returns is not used, and true is
			// returned in any case.
			m_clsDlgItemSet45.UpdateUIDataToUserCfg();
			return true;
		}
	}
}
