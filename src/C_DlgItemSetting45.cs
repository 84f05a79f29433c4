/*
 * Moves a motor drive's hall, protection, speed-block and comparator parameters between three
 * places reached through the application's MainWindow: the settings object commonConfigSetting,
 * the parameter set m_sMotorParamCfg, and the WPF controls on the window. Init2DefaultConfig fills
 * m_sMotorParamCfg from fixed defaults, and OpenSpecifyConfig fills it from commonConfigSetting.
 * HandleParamDisplay pushes m_sMotorParamCfg into the controls, ConverUIToParam reads the controls
 * back into it, and UpdateUIDataToUserCfg copies it into commonConfigSetting. m_sMotorParamCfg is
 * the hub every method reads or writes, so a value reaches the controls or the settings only by
 * passing through it. HandleParamDisplay appends combo-box items on every call, so ClearUIContent
 * has to run before it is called again or the lists repeat.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace IxbeZo
{
    /// <summary>
    /// Holds no parameter data of its own. Every method works on state owned by the MainWindow it
    /// captures at construction, so two instances built against the same window read and write the
    /// same objects.
    /// </summary>
    public class C_DlgItemSetting45
    {
        /// <summary>
        /// Backing field for mainWindow. Every method in the class dereferences it without a null
        /// check, so it must point at a live MainWindow before any of them runs.
        /// </summary>
        MainWindow m_mainWindow;
        /// <summary>
        /// Plain read/write wrapper over m_mainWindow. Callers may swap in a different window after
        /// construction, and every later call then works on that window's parameter objects and
        /// controls.
        /// </summary>
        public MainWindow mainWindow
        {
            get
            {
                return m_mainWindow;
            }
            set
            {
                m_mainWindow = value;
            }
        }
        /// <summary>
        /// Captures the application's current main window. The explicit cast throws
        /// InvalidCastException if that window is not a MainWindow. If Application.Current is null,
        /// as outside a running WPF application, the member access throws NullReferenceException,
        /// so the instance has to be created after the main window has been assigned.
        /// </summary>
        public C_DlgItemSetting45()
        {
            mainWindow = (MainWindow)Application.Current.MainWindow;
        }

        /// <summary>
        /// Resets the hall, hall-LA/MFP and "S5" parameter groups of m_sMotorParamCfg to defaults
        /// without touching any control. Call HandleParamDisplay afterwards to show them. Most
        /// fields become zero. The exceptions are fMfpEk3 at 2.5, the two Floc voltage gains at 15
        /// and wFocFluxVoltKp at 10000. Other groups of m_sMotorParamCfg, such as the start and FOC
        /// settings that HandleParamDisplay also reads, are left as they are.
        /// </summary>
        public int Init2DefaultConfig()
        {
            // Never changes, so the method always returns 0. Callers cannot use the return value
            // to detect a failure.
            int nRetVal = 0;

            #region 控件更新
            //基本参数
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallMd = 0;
            // Zero here also selects the first hall-mode combo entry on display, because
            // HandleParamDisplay computes the index as (byHallMd+1)/2 = (0+1)/2 = 0.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallComMd = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall0RevEn = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall1RevEn = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall2RevEn = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallFgMd = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallForMd = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaMd = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd = 0;
            // A lock-select value of 0 maps to index 0 in GetHallLockSelByIdx. It is displayed as
            // "0" in textBlock_HallLockSel.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.fHallLockSel = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallPllEn = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockSwi = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaOp = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCalMd = 0;
            // With byHallSvMd and byHallStaOp both zero, HandleParamDisplay shows the
            // start-current box and hides the start-duty box.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSvMd = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockExt = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLimSel = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallRsv1 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaDu = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaTi = 0;
            // byHallModsel and byPwrAmpSel are reset here and copied by the two transfer methods,
            // but no control in this class reads or writes them. After a default reset they stay
            // zero until commonConfigSetting supplies other values.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed = 0;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel = 0;

            //15A参数
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA0 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA125 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA250 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA375 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA500 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA625 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA750 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA875 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA999 = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byMfpEn = 0;
            // This is the only non-zero default in this group. HandleParamDisplay writes it to
            // textBox_MfpEk3 with float.ToString, and ConverUIToParam reads it back with
            // float.Parse, both in the current culture.
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.fMfpEk3 = 2.5f;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byRdsPu = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallPu = 0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byOuvpThr = 0;

            //5.3保护参数
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel = 0;
            // Zero in each of these four-way selectors checks the "0" radio button on display.
            // Zero in each two-way flag checks the "0" or "Dis" button.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpThr = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byEtcEn = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrAmpSel = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitSel = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripEn = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdMd2Time = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdThr = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripRe = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byUvpThr = 0;

            //5.4控制参数
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.fFlocLdqVoltKp = 15f;
            // These three control gains are assigned only here among this class's methods.
            // OpenSpecifyConfig, ConverUIToParam and UpdateUIDataToUserCfg leave them untouched,
            // so loaded or edited settings never overwrite the values set at this point.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.fFlocLqVoltKp = 15f;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wFocFluxVoltKp = 10000;

            //5.5速度区间及MODE SEL
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0 = 0;
            // Zeroed speed-block values are shown as "0" in the four speed-block text boxes.
            // ushort.Parse then accepts them unchanged on the way back.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1 = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2 = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid = 0;

            //5.6设置比较器参数
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byTheCompSel = 0;
            // A zero byCmp0ModSel selects the first of the sixteen comparator-mode combo entries
            // that HandleParamDisplay builds.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpSingle = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpFs = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpDis = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDis = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpMod = 0;

            // Sleep-disable and the three direction flags are two-way switches. Zero checks their
            // "0" buttons on display.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.bySlpDis = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirInv = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn0 = 0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn1 = 0;
            #endregion
            // Always 0. See the note at the start of the method.
            return nRetVal;
        }

        /// <summary>
        /// Loads the same fields that Init2DefaultConfig resets, except the three control gains,
        /// from commonConfigSetting into m_sMotorParamCfg. It is a pure field copy: no file is
        /// opened from within this method. HandleParamDisplay must run afterwards for the controls
        /// to reflect the result.
        /// </summary>
        public int OpenSpecifyConfig(string filename)
        {
            // Never changes, so the method always returns 0.
            int nRetVal = 0;
            #region 控件更新

            // Unlike UpdateUIDataToUserCfg, this copy has no null guard. A null
            // commonConfigSetting or m_sMotorParamCfg makes the first assignment throw
            // NullReferenceException before any field changes.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallMd = mainWindow.commonConfigSetting.m_byHallMd;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallComMd = mainWindow.commonConfigSetting.m_byHallComMd;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall0RevEn = mainWindow.commonConfigSetting.m_byHall0RevEn;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall1RevEn = mainWindow.commonConfigSetting.m_byHall1RevEn;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall2RevEn = mainWindow.commonConfigSetting.m_byHall2RevEn;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallFgMd = mainWindow.commonConfigSetting.m_byHallFgMd;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallForMd = mainWindow.commonConfigSetting.m_byHallForMd;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaMd = mainWindow.commonConfigSetting.m_byHallStaMd;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd = mainWindow.commonConfigSetting.m_byHallCorMd;
            // fHallLockSel is carried as a float end to end. Its exact value matters because
            // GetHallLockSelByIdx compares it for exact equality.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.fHallLockSel = mainWindow.commonConfigSetting.m_fHallLockSel;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallPllEn = mainWindow.commonConfigSetting.m_byHallPllEn;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockSwi = mainWindow.commonConfigSetting.m_byHallLockSwi;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaOp = mainWindow.commonConfigSetting.m_byHallStaOp;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd = mainWindow.commonConfigSetting.m_byHallSwiMd;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCalMd = mainWindow.commonConfigSetting.m_byHallCalMd;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSvMd = mainWindow.commonConfigSetting.m_byHallSvMd;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockExt = mainWindow.commonConfigSetting.m_byHallLockExt;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLimSel = mainWindow.commonConfigSetting.m_byHallLimSel;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallRsv1 = mainWindow.commonConfigSetting.m_byHallRsv1;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaDu = mainWindow.commonConfigSetting.m_byHaDu;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaTi = mainWindow.commonConfigSetting.m_byHaTi;
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed = mainWindow.commonConfigSetting.m_byHallAlignSpeed;
            // byHallModsel is transferred here but has no control in this class, so it passes
            // straight from the settings into m_sMotorParamCfg.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel = mainWindow.commonConfigSetting.m_byHallModsel;

            //15A参数
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA0 = mainWindow.commonConfigSetting.m_byHallLA0;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA125 = mainWindow.commonConfigSetting.m_byHallLA125;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA250 = mainWindow.commonConfigSetting.m_byHallLA250;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA375 = mainWindow.commonConfigSetting.m_byHallLA375;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA500 = mainWindow.commonConfigSetting.m_byHallLA500;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA625 = mainWindow.commonConfigSetting.m_byHallLA625;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA750 = mainWindow.commonConfigSetting.m_byHallLA750;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA875 = mainWindow.commonConfigSetting.m_byHallLA875;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA999 = mainWindow.commonConfigSetting.m_byHallLA999;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byMfpEn = mainWindow.commonConfigSetting.m_byMfpEn;
            // Copies the float MFP coefficient, whose default is 2.5, with no range check.
            // Whatever the settings hold is shown as-is in textBox_MfpEk3.
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.fMfpEk3 = mainWindow.commonConfigSetting.m_fMfpEk3;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel = mainWindow.commonConfigSetting.m_byCarrierSel;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byRdsPu = mainWindow.commonConfigSetting.m_byRdsPu;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallPu = mainWindow.commonConfigSetting.m_byHallPu;
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byOuvpThr = mainWindow.commonConfigSetting.m_byOuvpThr;

            //5.3保护参数
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel = mainWindow.commonConfigSetting.m_byMcOffSel;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime = mainWindow.commonConfigSetting.m_byIdleTime;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpThr = mainWindow.commonConfigSetting.m_byOvpThr;
            // The order of these two assignments differs from UpdateUIDataToUserCfg. Each
            // assignment is independent, so the order has no effect.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byEtcEn = mainWindow.commonConfigSetting.m_byEtcEn;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel = mainWindow.commonConfigSetting.m_byPwrFltSel;
            // byPwrAmpSel travels between the settings and m_sMotorParamCfg, but ConverUIToParam
            // and HandleParamDisplay never touch it. User edits cannot change it through this
            // class.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrAmpSel = mainWindow.commonConfigSetting.m_byPwrAmpSel;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitSel = mainWindow.commonConfigSetting.m_byLimitSel;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripEn = mainWindow.commonConfigSetting.m_byITripEn;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip = mainWindow.commonConfigSetting.m_byLimitITrip;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdMd2Time = mainWindow.commonConfigSetting.m_byIsdMd2Time;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel = mainWindow.commonConfigSetting.m_byIsdFltSel;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdThr = mainWindow.commonConfigSetting.m_byIsdThr;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripRe = mainWindow.commonConfigSetting.m_byITripRe;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byUvpThr = mainWindow.commonConfigSetting.m_byUvpThr;

            //5.5速度区间及MODE SEL
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0 = mainWindow.commonConfigSetting.m_wSpdBlk0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1 = mainWindow.commonConfigSetting.m_wSpdBlk1;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2 = mainWindow.commonConfigSetting.m_wSpdBlk2;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid = mainWindow.commonConfigSetting.m_wSpdBlkWid;

            //5.6设置比较器参数
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byTheCompSel = mainWindow.commonConfigSetting.m_byTheCompSel;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = mainWindow.commonConfigSetting.m_byOcpDa;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel = mainWindow.commonConfigSetting.m_byCmp0ModSel;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys = mainWindow.commonConfigSetting.m_byCmp0Hys;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpSingle = mainWindow.commonConfigSetting.m_byAmpSingle;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpFs = mainWindow.commonConfigSetting.m_byAmpFs;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpDis = mainWindow.commonConfigSetting.m_byOvpDis;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDis = mainWindow.commonConfigSetting.m_byOcpDis;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel = mainWindow.commonConfigSetting.m_byOcpSel;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpMod = mainWindow.commonConfigSetting.m_byOcpMod;

            // Last group copied. The set of fields here matches UpdateUIDataToUserCfg, so a load
            // followed by a save round-trips every listed field unchanged.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.bySlpDis = mainWindow.commonConfigSetting.m_bySlpDis;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirInv = mainWindow.commonConfigSetting.m_byDirInv;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn0 = mainWindow.commonConfigSetting.m_byDirEn0;
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn1 = mainWindow.commonConfigSetting.m_byDirEn1;

            #endregion
            // Always 0, including when nothing in commonConfigSetting differs from
            // m_sMotorParamCfg.
            return nRetVal;
        }


        /// <summary>
        /// Reverse of OpenSpecifyConfig: copies every hall, hall-LA/MFP and "S5" field from
        /// m_sMotorParamCfg into commonConfigSetting. Run ConverUIToParam first if the controls'
        /// current state should be included, because this method reads only m_sMotorParamCfg and
        /// never the controls. Returns false without copying anything if either object is null, and
        /// true once every field is written.
        /// </summary>
        public bool UpdateUIDataToUserCfg()
        {
            #region 异常

            // Both references are checked up front, so a missing object yields false rather than
            // leaving commonConfigSetting half updated.
            if ((mainWindow.commonConfigSetting == null) || (mainWindow.m_sMotorParamCfg == null))
            {
                return false;
            }

            #endregion

            // From here on each destination field takes the source value unchanged. No range
            // checks or conversions are applied, so any value m_sMotorParamCfg holds, including
            // out-of-range indices, is stored as it is.
            mainWindow.commonConfigSetting.m_byHallMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallMd;
            mainWindow.commonConfigSetting.m_byHallComMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallComMd;
            mainWindow.commonConfigSetting.m_byHall0RevEn = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall0RevEn;
            mainWindow.commonConfigSetting.m_byHall1RevEn = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall1RevEn;
            mainWindow.commonConfigSetting.m_byHall2RevEn = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall2RevEn;
            mainWindow.commonConfigSetting.m_byHallFgMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallFgMd;
            mainWindow.commonConfigSetting.m_byHallForMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallForMd;
            mainWindow.commonConfigSetting.m_byHallStaMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaMd;
            mainWindow.commonConfigSetting.m_byHallCorMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd;
            // The lock-select float is stored as a float. Its text form only exists in the
            // controls.
            mainWindow.commonConfigSetting.m_fHallLockSel = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.fHallLockSel;
            mainWindow.commonConfigSetting.m_byHallPllEn = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallPllEn;
            mainWindow.commonConfigSetting.m_byHallLockSwi = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockSwi;
            mainWindow.commonConfigSetting.m_byHallStaOp = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaOp;
            mainWindow.commonConfigSetting.m_byHallSwiMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd;
            mainWindow.commonConfigSetting.m_byHallCalMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCalMd;
            mainWindow.commonConfigSetting.m_byHallSvMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSvMd;
            mainWindow.commonConfigSetting.m_byHallLockExt = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockExt;
            mainWindow.commonConfigSetting.m_byHallLimSel = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLimSel;
            mainWindow.commonConfigSetting.m_byHallRsv1 = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallRsv1;
            mainWindow.commonConfigSetting.m_byHaDu = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaDu;
            mainWindow.commonConfigSetting.m_byHaTi = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaTi;
            mainWindow.commonConfigSetting.m_byHallAlignSpeed = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed;
            mainWindow.commonConfigSetting.m_byHallModsel = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel;

            mainWindow.commonConfigSetting.m_byHallLA0 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA0;
            mainWindow.commonConfigSetting.m_byHallLA125 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA125;
            mainWindow.commonConfigSetting.m_byHallLA250 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA250;
            mainWindow.commonConfigSetting.m_byHallLA375 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA375;
            mainWindow.commonConfigSetting.m_byHallLA500 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA500;
            mainWindow.commonConfigSetting.m_byHallLA625 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA625;
            mainWindow.commonConfigSetting.m_byHallLA750 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA750;
            mainWindow.commonConfigSetting.m_byHallLA875 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA875;
            mainWindow.commonConfigSetting.m_byHallLA999 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA999;
            mainWindow.commonConfigSetting.m_byMfpEn = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byMfpEn;
            // Copies the float coefficient. If the last ConverUIToParam parsed it from text, it
            // holds exactly what float.Parse produced.
            mainWindow.commonConfigSetting.m_fMfpEk3 = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.fMfpEk3;
            mainWindow.commonConfigSetting.m_byCarrierSel = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel;
            mainWindow.commonConfigSetting.m_byRdsPu = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byRdsPu;
            mainWindow.commonConfigSetting.m_byHallPu = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallPu;
            mainWindow.commonConfigSetting.m_byOuvpThr = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byOuvpThr;

            // The protection selectors are stored as raw bytes. Four-way fields that came through
            // ConverUIToParam hold 0–3.
            mainWindow.commonConfigSetting.m_byMcOffSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel;
            mainWindow.commonConfigSetting.m_byIdleTime = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime;
            mainWindow.commonConfigSetting.m_byOvpThr = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpThr;
            mainWindow.commonConfigSetting.m_byPwrFltSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel;
            mainWindow.commonConfigSetting.m_byEtcEn = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byEtcEn;
            mainWindow.commonConfigSetting.m_byPwrAmpSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrAmpSel;
            mainWindow.commonConfigSetting.m_byLimitSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitSel;
            mainWindow.commonConfigSetting.m_byITripEn = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripEn;
            mainWindow.commonConfigSetting.m_byLimitITrip = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip;
            mainWindow.commonConfigSetting.m_byIsdMd2Time = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdMd2Time;
            mainWindow.commonConfigSetting.m_byIsdFltSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel;
            mainWindow.commonConfigSetting.m_byIsdThr = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdThr;
            mainWindow.commonConfigSetting.m_byITripRe = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripRe;
            mainWindow.commonConfigSetting.m_byUvpThr = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byUvpThr;

            // The four speed-block words are copied as ushort values.
            mainWindow.commonConfigSetting.m_wSpdBlk0 = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0;
            mainWindow.commonConfigSetting.m_wSpdBlk1 = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1;
            mainWindow.commonConfigSetting.m_wSpdBlk2 = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2;
            mainWindow.commonConfigSetting.m_wSpdBlkWid = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid;


            mainWindow.commonConfigSetting.m_byTheCompSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byTheCompSel;
            mainWindow.commonConfigSetting.m_byOcpDa = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa;
            mainWindow.commonConfigSetting.m_byCmp0ModSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel;
            mainWindow.commonConfigSetting.m_byCmp0Hys = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys;
            mainWindow.commonConfigSetting.m_byAmpSingle = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpSingle;
            mainWindow.commonConfigSetting.m_byAmpFs = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpFs;
            mainWindow.commonConfigSetting.m_byOvpDis = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpDis;
            mainWindow.commonConfigSetting.m_byOcpDis = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDis;
            mainWindow.commonConfigSetting.m_byOcpSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel;
            mainWindow.commonConfigSetting.m_byOcpMod = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpMod;

            // Sleep-disable and the direction flags end the copy. The three control gains set in
            // Init2DefaultConfig are not part of it.
            mainWindow.commonConfigSetting.m_bySlpDis = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.bySlpDis;
            mainWindow.commonConfigSetting.m_byDirInv = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirInv;
            mainWindow.commonConfigSetting.m_byDirEn0 = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn0;
            mainWindow.commonConfigSetting.m_byDirEn1 = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn1;
            // Reached only when both objects exist. Every field listed above has then been
            // written.
            return true;
        }

        /// <summary>
        /// Empties the three combo boxes that HandleParamDisplay fills by appending. Without this
        /// call a second display would add 5, 4 and 16 more entries to those lists. The saved
        /// SelectedIndex would then point into the first copy of the list, while the user sees
        /// duplicated entries. It always returns true.
        /// </summary>
        public bool ClearUIContent()
        {
            // Clearing items also drops the current selection. The values stay in
            // m_sMotorParamCfg, so they are lost only if ConverUIToParam runs before the lists are
            // rebuilt: SelectedIndex -1 then becomes 255 in the byte fields.
            mainWindow.comboBox_HallMode.Items.Clear();
            mainWindow.comboBox_HallFgMd.Items.Clear();
            mainWindow.comboBox_CmpModeSel.Items.Clear();
            return true;
        }

        /// <summary>
        /// Reads the window's controls into m_sMotorParamCfg and returns true, or false if
        /// m_sMotorParamCfg is null. Radio pairs map a checked "0"/"Dis" button to 0 and anything
        /// else, including an indeterminate state, to 1. Combo boxes store (byte)SelectedIndex, so
        /// an empty selection of -1 becomes 255 in the default unchecked context. Text fields go
        /// through byte, ushort or float Parse, which throw on bad text and abort the method with
        /// earlier fields already written. byHallMd, byHallModsel and byPwrAmpSel are not assigned
        /// here and keep their previous values.
        /// </summary>
        public bool ConverUIToParam()
        {
            // Only this reference is checked. A null control on the window would still throw
            // further down.
            if (mainWindow.m_sMotorParamCfg == null)
            {
                return false;
            }
            #region 参数确定
            // Four-way radio groups use independent ifs with no else. If no button in the group is
            // checked, the field keeps its previous value. If several were checked, the last
            // matching if would win, for example 3 over 1.
            if (mainWindow.radioBtn_HallComMd0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallComMd = 0;
            }

            if (mainWindow.radioBtn_HallComMd1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallComMd = 1;
            }
            if (mainWindow.radioBtn_HallComMd2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallComMd = 2;
            }
            if (mainWindow.radioBtn_HallComMd3.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallComMd = 3;
            }

            // Two-way groups test only the "Dis" or "0" button. An unchecked state (false) and an
            // indeterminate state (null) both fall into the else branch and store 1.
            if (mainWindow.radioBtn_Hall0RevDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall0RevEn = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall0RevEn = 1;
            }
            if (mainWindow.radioBtn_Hall1RevDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall1RevEn = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall1RevEn = 1;
            }
            if (mainWindow.radioBtn_Hall2RevDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall2RevEn = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall2RevEn = 1;
            }

            //只有一个sel
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallFgMd = (byte)(mainWindow.comboBox_HallFgMd.SelectedIndex);

            // Form-mode, start-mode, correction and PLL flags follow the same two-way rule: a
            // checked "Dis" button stores 0, and every other state stores 1.
            if (mainWindow.radioBtn_HallForMdDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallForMd = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallForMd = 1;
            }

            if (mainWindow.radioBtn_HallStaMdDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaMd = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaMd = 1;
            }

            if (mainWindow.radioBtn_HallCorMdDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd = 1;
            }

            if (mainWindow.radioBtn_HallPllDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallPllEn = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallPllEn = 1;
            }

            if (mainWindow.radioBtn_HallLockSwiDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockSwi = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockSwi = 1;
            }
            // byHallStaOp is written from the radio button here. HandleParamDisplay later uses the
            // same button, together with the SV-mode button, to choose whether start current or
            // start duty is shown.
            if (mainWindow.radioBtn_HallStaOpDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaOp = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaOp = 1;
            }

            // The switch order is read from the text block rather than the slider. Any text that
            // is not one of the five named orders, including "CAB" and an empty string, maps to 5.
            // A null Text would throw inside GetHallSwiMdByName.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd = GetHallSwiMdByName(mainWindow.textBlock_HallSwiMd.Text);

            if (mainWindow.radioBtn_HallCalMdDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCalMd = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCalMd = 1;
            }
            if (mainWindow.radioBtn_HallSvMdDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSvMd = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSvMd = 1;
            }
            // This pair is inverted compared with the others: a checked "En" button stores 0 and
            // anything else stores 1. This matches HandleParamDisplay, which checks the "En"
            // button when the value is 0.
            if (mainWindow.radioBtn_HallLockExtEn.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockExt = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockExt = 1;
            }

            //只有一个sel
            if (mainWindow.radioBtn_HallLimSel0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLimSel = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLimSel = 1;
            }


            // Same two-way rule, using the "_0" button. The field is stored under its reserved
            // name unchanged.
            if (mainWindow.radioBtn_HallRsv1_0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallRsv1 = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallRsv1 = 1;
            }
            // Parsed with float.Parse in the current culture, matching the ToString in
            // HandleParamDisplay. Text such as "1.6" in a culture that uses a comma as the decimal
            // separator would be misread or throw FormatException, and the method would stop here.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.fHallLockSel = float.Parse(mainWindow.textBlock_HallLockSel.Text);
            // byte.Parse throws OverflowException for values above 255, for example "300", and
            // FormatException for non-numeric or empty text. Every field assigned earlier in the
            // method keeps its new value.
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaDu = byte.Parse(mainWindow.textBox_HaDu.Text);
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaTi = byte.Parse(mainWindow.textBox_HaTi.Text);
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed = byte.Parse(mainWindow.textBox_HallAlignSpeed.Text);

            // The nine hall-LA values come from text blocks set by HandleParamDisplay. Each must
            // be a whole number from 0 to 255, or the parse throws and the remaining LA values are
            // left unchanged.
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA0 = byte.Parse(mainWindow.textBlock_HallLa0.Text);
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA125 = byte.Parse(mainWindow.textBlock_HallLa125.Text);
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA250 = byte.Parse(mainWindow.textBlock_HallLa250.Text);
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA375 = byte.Parse(mainWindow.textBlock_HallLa375.Text);
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA500 = byte.Parse(mainWindow.textBlock_HallLa500.Text);
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA625 = byte.Parse(mainWindow.textBlock_HallLa625.Text);
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA750 = byte.Parse(mainWindow.textBlock_HallLa750.Text);
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA875 = byte.Parse(mainWindow.textBlock_HallLa875.Text);
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA999 = byte.Parse(mainWindow.textBlock_HallLa999.Text);
            //只有一个sel
            if (mainWindow.radioBtn_MfpDis.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byMfpEn = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byMfpEn = 1;
            }
            // A decimal value such as 2.5 is accepted here, unlike the integer-only byte fields
            // around it. Empty text throws FormatException.
            mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.fMfpEk3 = float.Parse(mainWindow.textBox_MfpEk3.Text);

            // Carrier select is a four-way group: with none of its buttons checked, byCarrierSel
            // keeps the value it had.
            if (mainWindow.radioBtn_CarrierSel0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel = 0;
            }
            if (mainWindow.radioBtn_CarrierSel1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel = 1;
            }
            if (mainWindow.radioBtn_CarrierSel2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel = 2;
            }
            if (mainWindow.radioBtn_CarrierSel3.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel = 3;
            }

            if (mainWindow.radioBtn_RdsPu0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byRdsPu = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byRdsPu = 1;
            }

            if (mainWindow.radioBtn_HallPu0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallPu = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallPu = 1;
            }
            if (mainWindow.radioBtn_OuvpThr0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byOuvpThr = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byOuvpThr = 1;
            }

            // Motor-off select and idle time use the four-way rule. Values 0–3 come only from a
            // checked button.
            if (mainWindow.radioBtn_McOffSel0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel = 0;
            }
            if (mainWindow.radioBtn_McOffSel1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel = 1;
            }
            if (mainWindow.radioBtn_McOffSel2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel = 2;
            }
            if (mainWindow.radioBtn_McOffSel3.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel = 3;
            }

            if (mainWindow.radioBtn_IdleTime0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime = 0;
            }
            if (mainWindow.radioBtn_IdleTime1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime = 1;
            }
            if (mainWindow.radioBtn_IdleTime2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime = 2;
            }
            if (mainWindow.radioBtn_IdleTime3.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime = 3;
            }
            // Slider values are doubles. The explicit cast truncates toward zero, so a position of
            // 12.9 stores 12.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpThr = (byte)(mainWindow.slider_OvpThr.Value);
            if (mainWindow.radioBtn_PwrFltSel0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel = 0;
            }
            if (mainWindow.radioBtn_PwrFltSel1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel = 1;
            }
            if (mainWindow.radioBtn_PwrFltSel2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel = 2;
            }
            if (mainWindow.radioBtn_PwrFltSel3.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel = 3;
            }

            if (mainWindow.radioBtn_EtcEn0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byEtcEn = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byEtcEn = 1;
            }
            // The limit select is taken from the text block, not from slider_LimitSel, so it holds
            // whatever text HandleParamDisplay or other code last put there.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitSel = byte.Parse(mainWindow.textBlock_LimitSel.Text);

            if (mainWindow.radioBtn_ITripEn0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripEn = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripEn = 1;
            }
            // The ITrip limit and the ISD mode-2 time are parsed as whole bytes, 0–255.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip = byte.Parse(mainWindow.textBox_LimitITrip.Text);
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdMd2Time = byte.Parse(mainWindow.textBlock_IsdMd2Time.Text);

            if (mainWindow.radioBtn_IsdFltSel0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel = 0;
            }
            if (mainWindow.radioBtn_IsdFltSel1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel = 1;
            }
            if (mainWindow.radioBtn_IsdFltSel2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel = 2;
            }
            if (mainWindow.radioBtn_IsdFltSel3.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel = 3;
            }
            if (mainWindow.radioBtn_IripRe0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripRe = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripRe = 1;
            }

            // Undervoltage threshold: the slider value is truncated to a byte, the same way as the
            // overvoltage slider.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byUvpThr = (byte)(mainWindow.slider_UvpThr.Value);
            // ushort.Parse accepts 0–65535. For example "70000" throws OverflowException, leaving
            // the later speed-block and comparator fields unchanged.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0 = ushort.Parse(mainWindow.textBox_SpdBlk0.Text);
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1 = ushort.Parse(mainWindow.textBox_SpdBlk1.Text);
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2 = ushort.Parse(mainWindow.textBox_SpdBlk2.Text);
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid = ushort.Parse(mainWindow.textBox_SpdBlkWid.Text);
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byTheCompSel = byte.Parse(mainWindow.textBox_TheCompSel.Text);
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa = byte.Parse(mainWindow.textBox_OcpDa.Text);
            // The comparator mode index comes straight from the 16-entry combo box. An empty
            // selection stores 255.
            mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel = (byte)(mainWindow.comboBox_CmpModeSel.SelectedIndex);

            // The hysteresis group uses radio buttons named Cmp0Phy0–3 and writes byCmp0Hys under
            // the four-way rule.
            if (mainWindow.radioBtn_Cmp0Phy0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys = 0;
            }
            if (mainWindow.radioBtn_Cmp0Phy1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys = 1;
            }
            if (mainWindow.radioBtn_Cmp0Phy2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys = 2;
            }
            if (mainWindow.radioBtn_Cmp0Phy3.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys = 3;
            }

            if (mainWindow.radioBtn_AmpSingle0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpSingle = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpSingle = 1;
            }
            if (mainWindow.radioBtn_AmpFs0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpFs = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpFs = 1;
            }

            if (mainWindow.radioBtn_OcpDis0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDis = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDis = 1;
            }
            if (mainWindow.radioBtn_OcpSel0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel = 0;
            }
            if (mainWindow.radioBtn_OcpSel1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel = 1;
            }
            if (mainWindow.radioBtn_OcpSel2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel = 2;
            }
            if (mainWindow.radioBtn_OcpSel3.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel = 3;
            }
            // Overcurrent mode has only three buttons, so ConverUIToParam produces byOcpMod values
            // 0–2. HandleParamDisplay maps any value of 2 or more to the third button.
            if (mainWindow.radioBtn_OcpMod0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpMod = 0;
            }
            if (mainWindow.radioBtn_OcpMod1.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpMod = 1;
            }
            if (mainWindow.radioBtn_OcpMod2.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpMod = 2;
            }
            // Sleep-disable and the two direction-enable flags follow the two-way rule. DirEn0
            // reads button "DirEn00" and DirEn1 reads button "DirEn10".
            if (mainWindow.radioBtn_SlpDis0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.bySlpDis = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.bySlpDis = 1;
            }
            if (mainWindow.radioBtn_DirInv0.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirInv = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirInv = 1;
            }
            if (mainWindow.radioBtn_DirEn00.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn0 = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn0 = 1;
            }
            if (mainWindow.radioBtn_DirEn10.IsChecked == true)
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn1 = 0;
            }
            else
            {
                mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn1 = 1;
            }


            #endregion

            // Reached only when every parse succeeded. Any parse failure leaves the method through
            // an exception, not through a false return.
            return true;
        }

        /// <summary>
        /// Forwards to the window's own InitSliderTicks with the same slider and resource-key
        /// prefix. HandleParamDisplay calls both this wrapper and the window's method directly,
        /// which has the same effect.
        /// </summary>
        public void InitSliderTicks(Slider slider, string strValPrefix)
        {
            mainWindow.InitSliderTicks(slider, strValPrefix);
        }

        /// <summary>
        /// Writes m_sMotorParamCfg into the window's controls. For each field it checks the
        /// matching radio button, fills a combo box from localized string resources, sets slider
        /// ticks, or sets a text box. It reads m_sMotorParamCfg without a null check and appends to
        /// three combo boxes, so ClearUIContent must precede any repeat call. Four-way radio groups
        /// send values of 3 or more to the last button, and two-way groups send any non-zero value
        /// to the second button. It always returns 0.
        /// </summary>
        public int HandleParamDisplay()
        {
            // Never changes. The method always returns 0.
            int nRetVal = 0;

            #region 控件更新
            // Reused as the loop counter for both the hall-mode list and the comparator-mode list.
            int i = 0;

            //基本参数

            string strPreHallMd = "Cfg_HallMode";
            // Holds the resource key being built. tempStr2 receives the looked-up display text.
            string tempStr1 = "";
            string tempStr2 = "";
            // Builds five hall-mode entries, but from a sparse set of keys. i = 0 and 1 use
            // suffixes 0 and 1, and i ≥ 2 uses i*2-1, so the keys end in 0, 1, 3, 5 and 7.
            for (i = 0; i < 5; i++)
            {
                if (i <= 1)
                {
                    tempStr1 = strPreHallMd + i.ToString();
                }
                else
                {
                    // For example, i = 3 gives 3*2-1 = 5, so the fourth entry is "Cfg_HallMode5".
                    tempStr1 = strPreHallMd + (i * 2 - 1).ToString();
                }
                // FindResource throws ResourceReferenceKeyNotFoundException if a key is missing,
                // and the string cast throws if the resource is not a string. Either aborts the
                // display with the list partly filled.
                tempStr2 = (string)Window.GetWindow(mainWindow).FindResource(tempStr1);
                mainWindow.comboBox_HallMode.Items.Add(tempStr2);
            }
            // byHallMd holds mode numbers 0, 1, 3, 5 or 7, matching the key suffixes above, rather
            // than list positions.
            byte byHallMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallMd;

            // Converts the mode number to a list position: 0→0, 1→1, 3→2, 5→3, 7→4. Integer
            // division also maps even numbers, for example 4 → (4+1)/2 = 2, the same entry as 3.
            // The byte is promoted to int, so adding 1 to 255 does not wrap.
            mainWindow.comboBox_HallMode.SelectedIndex =((byHallMd+1)/ 2);

            byte byHallComMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallComMd;
            // The final else catches every value other than 0, 1 and 2. A stored 9 would check the
            // HallComMd3 button, and ConverUIToParam would then write 3 back.
            if (byHallComMd == 0)
            {
                mainWindow.radioBtn_HallComMd0.IsChecked = true;
            }
            else if(byHallComMd==1)
            {
                mainWindow.radioBtn_HallComMd1.IsChecked = true;
            }
            else if (byHallComMd == 2)
            {
                mainWindow.radioBtn_HallComMd2.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallComMd3.IsChecked = true;
            }
            
            // Two-way display rule: only 0 checks the "Dis" button, and any non-zero byte checks
            // "En". After a round trip through ConverUIToParam the field becomes exactly 1.
            byte byHall0RevEn = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall0RevEn;
            if (byHall0RevEn == 0)
            {
                mainWindow.radioBtn_Hall0RevDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_Hall0RevEn.IsChecked = true;
            }


            byte byHall1RevEn = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall1RevEn;
            if (byHall1RevEn == 0)
            {
                mainWindow.radioBtn_Hall1RevDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_Hall1RevEn.IsChecked = true;
            }
            
            byte byHall2RevEn = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHall2RevEn;
            if (byHall2RevEn == 0)
            {
                mainWindow.radioBtn_Hall2RevDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_Hall2RevEn.IsChecked = true;
            }

            #region hall_fg_md
            // For a Window instance, GetWindow returns that window, so resources are looked up in
            // the main window's scope and, beyond it, in application resources.
            Window thisWindow = Window.GetWindow(mainWindow);
            // Four fixed entries. The stored byHallFgMd is used directly as the list index, so
            // values 0–3 select an entry.
            mainWindow.comboBox_HallFgMd.Items.Add((string)thisWindow.FindResource("Cfg_HallFgMode0"));
            mainWindow.comboBox_HallFgMd.Items.Add((string)thisWindow.FindResource("Cfg_HallFgMode1"));
            mainWindow.comboBox_HallFgMd.Items.Add((string)thisWindow.FindResource("Cfg_HallFgMode2"));
            mainWindow.comboBox_HallFgMd.Items.Add((string)thisWindow.FindResource("Cfg_HallFgMode3"));

            // No bounds check is made on byHallFgMd before it is used as the index.
            mainWindow.comboBox_HallFgMd.SelectedIndex = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallFgMd;
            #endregion

            byte byHallForMd=mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallForMd;
            if (byHallForMd==0)
            {
                mainWindow.radioBtn_HallForMdDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallForMDEn.IsChecked = true;
            }

            byte byHallStaMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaMd;
            if (byHallStaMd == 0)
            {
                mainWindow.radioBtn_HallStaMdDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallStaMdEn.IsChecked = true;
            }
            
            byte byHallCorMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCorMd;
            if (byHallCorMd == 0)
            {
                mainWindow.radioBtn_HallCorMdDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallCorMdEn.IsChecked = true;
            }



            string strPreHallLockSel = "Cfg_HallLockSel";
            #region hall_lock_sel
            // Tick setup comes from the window's InitSliderTicks using the "Cfg_HallLockSel"
            // prefix. Only the text block receives the stored value, and the slider position is
            // not set here.
            InitSliderTicks(mainWindow.slider_HallLockSel, strPreHallLockSel);
            // float.ToString in the current culture. ConverUIToParam parses this text back, so the
            // round trip depends on both running under the same culture.
            mainWindow.textBlock_HallLockSel.Text = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.fHallLockSel.ToString();
            #endregion



            byte byHallPllEn = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallPllEn;
            if (byHallPllEn == 0)
            {
                mainWindow.radioBtn_HallPllDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallPllEn.IsChecked = true;
            }

            byte byHallLockSwi = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockSwi;
            if (byHallLockSwi == 0)
            {
                mainWindow.radioBtn_HallLockSwiDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallLockSwiEn.IsChecked = true;
            }
            byte byHallStaOp = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallStaOp;
            if (byHallStaOp == 0)
            {
                mainWindow.radioBtn_HallStaOpDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallStaOpEn.IsChecked = true;
            }

            string strPreHallSwiMd = "Cfg_HallSwiMd";
            // Unlike the lock-select slider, this slider also gets its position set from the
            // stored byte.
            InitSliderTicks(mainWindow.slider_HallSwiMd, strPreHallSwiMd);
            // The slider gets the raw byte, while the text block gets the name from
            // GetHallSwiStrByIdx.
            mainWindow.slider_HallSwiMd.Value = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd;
            // Indices 0–5 give "ABC", "BAC", "CBA", "ACB", "BCA" and "CAB". Any other index yields
            // "", which GetHallSwiMdByName later turns into 5. A stored 8 therefore comes back as
            // 5 after one display-and-read cycle.
            string tmpstr = GetHallSwiStrByIdx(mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSwiMd);
            mainWindow.textBlock_HallSwiMd.Text = tmpstr;


            byte byHallCalMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallCalMd;
            if (byHallCalMd == 0)
            {
                mainWindow.radioBtn_HallCalMdDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallCallMdEn.IsChecked = true;
            }
            
            byte byHallSvMd = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallSvMd;
            if (byHallSvMd == 0)
            {
                mainWindow.radioBtn_HallSvMdDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallSvMdEn.IsChecked = true;
            }

            // Must run after the start-option and SV-mode buttons above have been set, because it
            // reads their IsChecked state rather than the bytes. When neither is checked true
            // (false or null both count), the start-current box is shown and the start-duty
            // controls are hidden. Otherwise it is the other way round.
            if(mainWindow.radioBtn_HallStaOpEn.IsChecked!=true&&mainWindow.radioBtn_HallSvMdEn.IsChecked!=true)
            {
                mainWindow.label_StartCurrent.Visibility = Visibility.Visible;
                mainWindow.textBox_StartCurrent.Visibility = Visibility.Visible;
                mainWindow.textBox_StartCurrent.Text = mainWindow.m_sMotorParamCfg.m_sStartCfg.fStartCurrent.ToString();

                mainWindow.label_StartDuty30.Visibility = Visibility.Hidden;
                mainWindow.textBox_StartDuty30.Visibility = Visibility.Hidden;
                mainWindow.label_StartDutyUnit.Visibility = Visibility.Hidden;

                // Both start values are written on both branches, so a hidden box still holds the
                // current value if it is shown later.
                mainWindow.textBox_StartDuty30.Text = mainWindow.m_sMotorParamCfg.m_sStartCfg.byStartDuty.ToString();
                
            }
            else
            {
                mainWindow.label_StartCurrent.Visibility = Visibility.Hidden;
                mainWindow.textBox_StartCurrent.Visibility = Visibility.Hidden;
                // Same text as the other branch. Only the visibility differs between the two
                // branches.
                mainWindow.textBox_StartCurrent.Text = mainWindow.m_sMotorParamCfg.m_sStartCfg.fStartCurrent.ToString();
                
                mainWindow.label_StartDuty30.Visibility = Visibility.Visible;
                mainWindow.textBox_StartDuty30.Visibility = Visibility.Visible;
                mainWindow.label_StartDutyUnit.Visibility = Visibility.Visible;

                mainWindow.textBox_StartDuty30.Text = mainWindow.m_sMotorParamCfg.m_sStartCfg.byStartDuty.ToString();
            }

            // Inverted pair: 0 checks the "En" button and non-zero checks "Dis". ConverUIToParam
            // uses the same inversion, so the value round-trips.
            byte byHallLockExt = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLockExt;
            if (byHallLockExt == 0)
            {
                mainWindow.radioBtn_HallLockExtEn.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallLockExtDis.IsChecked = true;
            }

            byte byHallLimSel = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallLimSel;
            if (byHallLimSel == 0)
            {
                mainWindow.radioBtn_HallLimSel0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallLimSel1.IsChecked = true;
            }
            
            byte byHallRsv1 = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallRsv1;
            if (byHallRsv1 == 0)
            {
                mainWindow.radioBtn_HallRsv1_0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallRsv1_1.IsChecked = true;
            }
            // Plain byte-to-text. The values read back with byte.Parse unchanged.
            mainWindow.textBox_HaDu.Text = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaDu.ToString();
            mainWindow.textBox_HaTi.Text = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHaTi.ToString();
            mainWindow.textBox_HallAlignSpeed.Text = mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallAlignSpeed.ToString();

            //15A参数

            string strPreHallLA0 = "Cfg_HallLA0";
            // All nine LA sliders share the "Cfg_HallLA0" tick prefix. Their stored values go only
            // to the text blocks, not to the slider positions.
            mainWindow.InitSliderTicks(mainWindow.slider_HallLa0, strPreHallLA0);
            mainWindow.textBlock_HallLa0.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA0.ToString();
            mainWindow.InitSliderTicks(mainWindow.slider_HallLa125, strPreHallLA0);
            mainWindow.textBlock_HallLa125.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA125.ToString();
            mainWindow.InitSliderTicks(mainWindow.slider_HallLa250, strPreHallLA0);
            mainWindow.textBlock_HallLa250.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA250.ToString();
            mainWindow.InitSliderTicks(mainWindow.slider_HallLa375, strPreHallLA0);
            mainWindow.textBlock_HallLa375.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA375.ToString();

            mainWindow.InitSliderTicks(mainWindow.slider_HallLa500, strPreHallLA0);
            mainWindow.textBlock_HallLa500.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA500.ToString();
            mainWindow.InitSliderTicks(mainWindow.slider_HallLa625, strPreHallLA0);
            mainWindow.textBlock_HallLa625.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA625.ToString();

            mainWindow.InitSliderTicks(mainWindow.slider_HallLa750, strPreHallLA0);
            mainWindow.textBlock_HallLa750.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA750.ToString();
            mainWindow.InitSliderTicks(mainWindow.slider_HallLa875, strPreHallLA0);
            mainWindow.textBlock_HallLa875.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA875.ToString();
            mainWindow.InitSliderTicks(mainWindow.slider_HallLa999, strPreHallLA0);
            mainWindow.textBlock_HallLa999.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallLA999.ToString();

            byte byMfpEn = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byMfpEn;
            if (byMfpEn == 0)
            {
                mainWindow.radioBtn_MfpDis.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_MfpEn.IsChecked = true;
            }
            // Shown with float.ToString, so 2.5 appears as "2.5" or "2,5" depending on the current
            // culture.
            mainWindow.textBox_MfpEk3.Text = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.fMfpEk3.ToString();
            // Four-way display rule: values 0, 1 and 2 pick their own buttons, and anything from 3
            // up checks CarrierSel3.
            byte byCarrierSel = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byCarrierSel;
            if (byCarrierSel == 0)
            {
                mainWindow.radioBtn_CarrierSel0.IsChecked = true;
            }
            else if (byCarrierSel == 1)
            {
                mainWindow.radioBtn_CarrierSel1.IsChecked = true;
            }
            else if (byCarrierSel == 2)
            {
                mainWindow.radioBtn_CarrierSel2.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_CarrierSel3.IsChecked = true;
            }
            
            byte byRdsPu = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byRdsPu;
            if (byRdsPu == 0)
            {
                mainWindow.radioBtn_RdsPu0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_RdsPu1.IsChecked = true;
            }
            
            byte byHallPu = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byHallPu;
            if (byHallPu == 0)
            {
                mainWindow.radioBtn_HallPu0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_HallPu1.IsChecked = true;
            }
            
            byte byOuvpThr = mainWindow.m_sMotorParamCfg.m_sHallLAMfpCfg.byOuvpThr;
            if (byOuvpThr == 0)
            {
                mainWindow.radioBtn_OuvpThr0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_OuvpThr1.IsChecked = true;
            }
            
            // Motor-off select, idle time, power filter select and ISD filter select all use the
            // same four-way pattern, with the last button catching 3 and above.
            byte byMcOffSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byMcOffSel;
            if (byMcOffSel == 0)
            {
                mainWindow.radioBtn_McOffSel0.IsChecked = true;
            }
            else if (byMcOffSel == 1)
            {
                mainWindow.radioBtn_McOffSel1.IsChecked = true;
            }
            else if (byMcOffSel == 2)
            {
                mainWindow.radioBtn_McOffSel2.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_McOffSel3.IsChecked = true;
            }
            byte byIdleTime = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIdleTime;
            if (byIdleTime == 0)
            {
                mainWindow.radioBtn_IdleTime0.IsChecked = true;
            }
            else if (byIdleTime == 1)
            {
                mainWindow.radioBtn_IdleTime1.IsChecked = true;
            }
            else if (byIdleTime == 2)
            {
                mainWindow.radioBtn_IdleTime2.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_IdleTime3.IsChecked = true;
            }
            string strPreOvpThr = "Cfg_S5OvpThr";
            #region ovp_thr

            // The overvoltage slider gets ticks from the "Cfg_S5OvpThr" prefix and its position
            // from the stored byte. ConverUIToParam later truncates the slider value back to a
            // byte.
            InitSliderTicks(mainWindow.slider_OvpThr, strPreOvpThr);
            mainWindow.slider_OvpThr.Value =  mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOvpThr;
            #endregion

            byte byPwrFltSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byPwrFltSel;
            if (byPwrFltSel == 0)
            {

                mainWindow.radioBtn_PwrFltSel0.IsChecked = true;
            }
            else if (byPwrFltSel == 1)
            {
                mainWindow.radioBtn_PwrFltSel1.IsChecked = true;
            }
            else if (byPwrFltSel == 2)
            {
                mainWindow.radioBtn_PwrFltSel2.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_PwrFltSel3.IsChecked = true;
            }
            
            byte byEtcEn = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byEtcEn;
            if (byEtcEn == 0)
            {
                mainWindow.radioBtn_EtcEn0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_EtcEn1.IsChecked = true;
            }

            // The limit select slider gets ticks, but the stored value goes into the text block
            // that ConverUIToParam parses.
            string strPreLimitSel = "Cfg_LimitSel";
            mainWindow.InitSliderTicks(mainWindow.slider_LimitSel, strPreLimitSel);
            mainWindow.textBlock_LimitSel.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitSel.ToString();

            byte byITripEn = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripEn;
            if (byITripEn == 0)
            {
                mainWindow.radioBtn_ITripEn0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_ITripEn1.IsChecked = true;
            }

            string strPreS5LimitTrip = "Cfg_S5LimitTrip";
            // The ITrip limit value goes into a text box here, while the ISD mode-2 time below
            // goes into a text block. Both are parsed back as bytes.
            mainWindow.InitSliderTicks(mainWindow.slider_LimitITrip, strPreS5LimitTrip);
            mainWindow.textBox_LimitITrip.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byLimitITrip.ToString();
            // The ISD mode-2 time slider takes its ticks from the "Cfg_PwrAmpSel" prefix.
            string strPreIsdMd2Time = "Cfg_PwrAmpSel";
            mainWindow.InitSliderTicks(mainWindow.slider_IsdMd2Time, strPreIsdMd2Time);
            mainWindow.textBlock_IsdMd2Time.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdMd2Time.ToString();

            byte byIsdFltSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byIsdFltSel;
            if (byIsdFltSel == 0)
            {
                mainWindow.radioBtn_IsdFltSel0.IsChecked = true;
            }
            else if (byIsdFltSel == 1)
            {
                mainWindow.radioBtn_IsdFltSel1.IsChecked = true;
            }
            else if (byIsdFltSel == 2)
            {
                mainWindow.radioBtn_IsdFltSel2.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_IsdFltSel3.IsChecked = true;
            }

            byte byITripRe = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byITripRe;
            if (byITripRe == 0)
            {
                mainWindow.radioBtn_IripRe0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_IripRe1.IsChecked = true;
            }

            // The undervoltage slider uses the same "Cfg_S5OvpThr" tick prefix as the overvoltage
            // slider, and its position is set from byUvpThr.
            string strPreUVpThr = "Cfg_S5OvpThr";
            mainWindow.InitSliderTicks(mainWindow.slider_UvpThr, strPreUVpThr);
            mainWindow.slider_UvpThr.Value = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byUvpThr;

            // Each speed-block text box is filled before its matching window Show…Speed call, so
            // that call runs with the new text already in place.
            mainWindow.textBox_SpdBlk0.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk0.ToString();
            mainWindow.ShowSpdBlk0Speed();
            mainWindow.textBox_SpdBlk1.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk1.ToString();
            mainWindow.ShowSpdBlk1Speed();
            mainWindow.textBox_SpdBlk2.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlk2.ToString();
            mainWindow.ShowSpdBlk2Speed();
            mainWindow.textBox_SpdBlkWid.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.wSpdBlkWid.ToString();
            mainWindow.ShowSpdBlkWidSpeed();
            // The comparator selector slider gets ticks from "Cfg_S5TheCompSel". The stored value
            // goes to the text box that ConverUIToParam parses.
            string strPreCmpTheCmpSel = "Cfg_S5TheCompSel";
            mainWindow.InitSliderTicks(mainWindow.slider_TheCompSel, strPreCmpTheCmpSel);
            mainWindow.textBox_TheCompSel.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byTheCompSel.ToString();
            mainWindow.textBox_OcpDa.Text = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDa.ToString();
            // Called after textBox_OcpDa has been set, in the same order as the speed-block calls
            // above.
            mainWindow.ShowOcpDaVoltage();
            #region cmp0_mode_sel
            // Reset only for readability. The for statement assigns i again.
            i = 0;
            string strPreCom0MdSel = "Cfg_Com0MdSel";
            // Sixteen fixed keys, Cfg_Com0MdSel0 to Cfg_Com0MdSel15. A missing key throws during
            // lookup, as in the hall-mode loop.
            for (i = 0; i < 16; i++)
            {
                tempStr1 = strPreCom0MdSel + i.ToString();
                tempStr2 = (string)Window.GetWindow(mainWindow).FindResource(tempStr1);
                mainWindow.comboBox_CmpModeSel.Items.Add(tempStr2);
            }
            // The stored byte is used directly as the index, so values 0–15 select one of the
            // sixteen entries.
            mainWindow.comboBox_CmpModeSel.SelectedIndex =(int)( mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0ModSel);
            #endregion
            byte byCmp0Hys = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byCmp0Hys;
            if (byCmp0Hys == 0)
            {
                mainWindow.radioBtn_Cmp0Phy0.IsChecked = true;
            }
            else if(byCmp0Hys==1)
            {
                mainWindow.radioBtn_Cmp0Phy1.IsChecked = true;
            }
            else if (byCmp0Hys == 2)
            {
                mainWindow.radioBtn_Cmp0Phy2.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_Cmp0Phy3.IsChecked = true;
            }


            byte byAmpSingle = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpSingle;
            if (byAmpSingle == 0)
            {
                mainWindow.radioBtn_AmpSingle0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_AmpSingle1.IsChecked = true;
            }

            byte byAmpFs = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byAmpFs;
            // Shows AmpFs as 0 whenever the FOC group's bySMPMode is 0, whatever byAmpFs holds.
            // For example, with byAmpFs = 1 and bySMPMode = 0 the "0" button is checked, and the
            // next ConverUIToParam stores byAmpFs = 0.
            if ((byAmpFs == 0) || (mainWindow.m_sMotorParamCfg.m_sFocParamCfg.bySMPMode == 0))
            {
                mainWindow.radioBtn_AmpFs0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_AmpFs1.IsChecked = true;
            }

            byte byOcpDis = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpDis;
            if (byOcpDis == 0)
            {
                mainWindow.radioBtn_OcpDis0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_OcpDis1.IsChecked = true;
            }

            byte byOcpSel = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpSel;
            if (byOcpSel == 0)
            {
                mainWindow.radioBtn_OcpSel0.IsChecked = true;
            }
            else if (byOcpSel == 1)
            {
                mainWindow.radioBtn_OcpSel1.IsChecked = true;
            }
            else if (byOcpSel == 2)
            {
                mainWindow.radioBtn_OcpSel2.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_OcpSel3.IsChecked = true;
            }
            
            // Three buttons only: 0 and 1 map directly, and every value from 2 up checks OcpMod2.
            byte byOcpMod = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byOcpMod;
            if (byOcpMod == 0)
            {
                mainWindow.radioBtn_OcpMod0.IsChecked = true;
            }
            else if (byOcpMod == 1)
            {
                mainWindow.radioBtn_OcpMod1.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_OcpMod2.IsChecked = true;
            }
            byte bySlpDis = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.bySlpDis;
            if (bySlpDis == 0)
            {
                mainWindow.radioBtn_SlpDis0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_SlpDis1.IsChecked = true;
            }

            byte byDirInv = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirInv;
            if (byDirInv == 0)
            {
                mainWindow.radioBtn_DirInv0.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_DirInv1.IsChecked = true;
            }

            byte byDirEn0 = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn0;
            if (byDirEn0 == 0)
            {
                mainWindow.radioBtn_DirEn00.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_DirEn01.IsChecked = true;
            }
            
            byte byDirEn1 = mainWindow.m_sMotorParamCfg.m_sOtherParamS5Cfg.byDirEn1;
            if (byDirEn1 == 0)
            {
                mainWindow.radioBtn_DirEn10.IsChecked = true;
            }
            else
            {
                mainWindow.radioBtn_DirEn11.IsChecked = true;
            }
            #endregion
            // Always 0. Failures surface only as exceptions from resource lookup or from control
            // updates.
            return nRetVal;

        }

        /// <summary>
        /// Inverse of GetHallSwiStrByIdx for the first five names: "ABC"→0, "BAC"→1, "CBA"→2,
        /// "ACB"→3 and "BCA"→4. Every other string, including "CAB", an empty string and unexpected
        /// text, returns 5. A null argument throws NullReferenceException at the first CompareTo.
        /// </summary>
        private byte GetHallSwiMdByName(string strTxt)
        {
            byte byHallSwiMd = 0;
            // CompareTo uses a culture-sensitive comparison, and a result of 0 means equal. For
            // these plain letter strings it matches exact text.
            if(strTxt.CompareTo("ABC")==0)
            {
                byHallSwiMd = 0;
            }
            else if (strTxt.CompareTo("BAC") == 0)
            {
                byHallSwiMd = 1;
            }
            else if (strTxt.CompareTo("CBA") == 0)
            {
                byHallSwiMd = 2;
            }
            else if (strTxt.CompareTo("ACB") == 0)
            {
                byHallSwiMd = 3;
            }
            else if (strTxt.CompareTo("BCA") == 0)
            {
                byHallSwiMd = 4;
            }
            else
            {
                // The fallback doubles as the "CAB" case, so unknown text and "CAB" cannot be told
                // apart.
                byHallSwiMd = 5;
            }
            return byHallSwiMd;
        }

        /// <summary>
        /// Maps indices 0–5 to their hall switch-order names. Any other byte leaves the initial
        /// empty string, because the switch has no default case.
        /// </summary>
        public string GetHallSwiStrByIdx(byte byHallSwiMd)
        {
            // Returned unchanged for indices above 5, so callers get "" rather than an exception.
            string strHallSwiMd = "";
            switch (byHallSwiMd)
            {
                case 0:
                    strHallSwiMd = "ABC";
                    break;
                case 1:
                    strHallSwiMd = "BAC";
                    break;
                case 2:
                    strHallSwiMd = "CBA";
                    break;
                case 3:
                    strHallSwiMd = "ACB";
                    break;
                case 4:
                    strHallSwiMd = "BCA";
                    break;
                case 5:
                    strHallSwiMd = "CAB";
                    break;
            }
            return strHallSwiMd;
        }

        /// <summary>
        /// Maps the seven listed lock-select floats 0, 1.6, 2.4, 3.2, 4.1, 4.9 and 5.7 to indices
        /// 0–6 by exact float equality. Every other value, including 5.75 or a rounding neighbour
        /// of a listed value, returns 7.
        /// </summary>
        public byte GetHallLockSelByIdx(float fHallLockSel)
        {
            byte nRetVal = 0;
            // Exact comparison works when the value came from float.Parse of the same decimal
            // text, since "1.6" parses to the same float as the literal 1.6f. A value produced by
            // arithmetic may miss by one unit in the last place and fall through to 7.
            if(fHallLockSel==0f)
            {
                nRetVal = 0;
            }
            else if (fHallLockSel == 1.6f)
            {
                nRetVal = 1;
            }
            else if (fHallLockSel == 2.4f)
            {
                nRetVal = 2;
            }
            else if (fHallLockSel == 3.2f)
            {
                nRetVal = 3;
            }
            else if (fHallLockSel == 4.1f)
            {
                nRetVal = 4;
            }
            else if (fHallLockSel == 4.9f)
            {
                nRetVal = 5;
            }
            else if (fHallLockSel == 5.7f)
            {
                nRetVal = 6;
            }
            else
            {
                // The catch-all for anything not listed, which also covers NaN, since NaN compares
                // unequal to every literal.
                nRetVal = 7;
            }
            return nRetVal;
        }
    }
}
