/*
 * Copies the motor parameter configuration held in m_sMotorParamCfg into the window's controls,
 * section by section: hardware, FOC, IPD align, start, run, wind handling, protection, other,
 * extend, target speed curve, user commands, on/off test and read-only board info. It also fills
 * controls owned by adWindow and by the m_clsDlgItemSet45 helper. Byte flags become radio button
 * choices, tested either as zero versus nonzero or as 0/1/2 with every larger value going to the
 * last button. Enumerated values become a combo box SelectedIndex, after the combo is filled with
 * localized strings from FindResource. Slider-backed values get tick setup through InitSliderTicks
 * and a text readout, and several steps hand off to display helpers on this class.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;






using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;



namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 显示参数到界面
        /// 
        /// 注意：增减参数时需要同时修改ClearUIContent函数
        /// </summary>
        private int HandleParamDisplay()
        {
            // bNeedAddItem receives the results of AddControlModeAllItems and
            // AddSpdCtrlModeAllItems further down. Apart from the controls, the only field this
            // body assigns is m_byPreCtrlMode; nothing is written back into m_sMotorParamCfg here.
            bool bNeedAddItem;

            //硬件参数
            textBox_JiDuiShu.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu.ToString();
            textBox_DianZu.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu.ToString();
            // "F07" prints exactly seven decimals. A small value such as 0.000012 shows as
            // 0.0000120 instead of the exponent form that plain float.ToString() would give.
            textBox_DianGan.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan.ToString("F07");
            textBox_FanDianDongShi.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi.ToString("F07");
            textBox_CaiYandDianZu.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu.ToString();

            // byValue is a scratch byte reused by every flag group below. Each group loads it
            // immediately before testing it, so no value carries over from one group to the next.
            byte byValue;

            //fandabeishu
            if (comboBox_FanDaBeiShu.Items.Count != 4)
            {
                // The list is rebuilt only when its count is not the expected 4. A repeat call
                // therefore keeps the existing items and only moves the selection. Clear runs
                // first so a partly filled list never ends up with duplicates.
                comboBox_FanDaBeiShu.Items.Clear();
                comboBox_FanDaBeiShu.Items.Add((String)FindResource("FanDaBeiShu1"));
                comboBox_FanDaBeiShu.Items.Add((String)FindResource("FanDaBeiShu2"));
                comboBox_FanDaBeiShu.Items.Add((String)FindResource("FanDaBeiShu3"));
                comboBox_FanDaBeiShu.Items.Add((String)FindResource("FanDaBeiShu4"));
            }
            // The stored byte is used directly as the list position. For example, 0 selects the
            // FanDaBeiShu1 entry and 3 selects the FanDaBeiShu4 entry.
            comboBox_FanDaBeiShu.SelectedIndex = m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu;

            textBox_RV.Text = m_sMotorParamCfg.m_sMotorParamHwCfg.fRV.ToString();

            // Zero checks the 12 button and any nonzero value checks the 65 button. Only the
            // chosen button is set to true; this method never sets its partner to false.
            if (m_sMotorParamCfg.m_sMotorParamHwCfg.byVdcAdj == 0)
                radioButton_VdcAdj12.IsChecked = true;
            else
                radioButton_VdcAdj65.IsChecked = true;




            //Foc参数配置
            //bySMPMode
            if (comboBox_SMPMode.Items.Count != 4)
            {
                comboBox_SMPMode.Items.Clear();
                comboBox_SMPMode.Items.Add((String)FindResource("Cfg_FocSmpMode0"));
                comboBox_SMPMode.Items.Add((String)FindResource("Cfg_FocSmpMode1"));
                // Entries are added in key order 0, 1, 3, 2. A stored 2 therefore selects the text
                // from Cfg_FocSmpMode3, and a stored 3 selects the text from Cfg_FocSmpMode2. The
                // SelectedIndex assigned below follows list position, not the key suffix.
                comboBox_SMPMode.Items.Add((String)FindResource("Cfg_FocSmpMode3"));
                comboBox_SMPMode.Items.Add((String)FindResource("Cfg_FocSmpMode2"));
            }
            comboBox_SMPMode.SelectedIndex = m_sMotorParamCfg.m_sFocParamCfg.bySMPMode;

            //byPllSmoEn:
            byValue = m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn;
            // Same zero/nonzero mapping as the other single-bit flags: 0 checks the Dis button,
            // anything else checks the En button.
            if (byValue == 0)
                radioButton_PllSmo_Dis.IsChecked = true;
            else
                radioButton_PllSmo_En.IsChecked = true;

            //byStaPllEn
            byValue = m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn;
            if (byValue == 0)
                radioButton_StaPll_Dis.IsChecked = true;
            else
                radioButton_StaPll_En.IsChecked = true;


            if (comboBox_Seg7En.Items.Count != 4)
            {
                // Uses the same four-item fill rule as the combos above. The stored bySeg7En is
                // then used as the list position.
                comboBox_Seg7En.Items.Clear();
                comboBox_Seg7En.Items.Add((String)FindResource("Cfg_FocSeg7En0"));
                comboBox_Seg7En.Items.Add((String)FindResource("Cfg_FocSeg7En1"));
                comboBox_Seg7En.Items.Add((String)FindResource("Cfg_FocSeg7En2"));
                comboBox_Seg7En.Items.Add((String)FindResource("Cfg_FocSeg7En3"));
            }
            comboBox_Seg7En.SelectedIndex = m_sMotorParamCfg.m_sFocParamCfg.bySeg7En;

            //byAtanEn
            byValue = m_sMotorParamCfg.m_sFocParamCfg.byAtanEn;
            if (byValue == 0)
                radioButton_Atan_Dis.IsChecked = true;
            else
                radioButton_Atan_En.IsChecked = true;

            //byStaSin
            byValue = m_sMotorParamCfg.m_sFocParamCfg.byStaSin;
            if (byValue == 0)
                radioButton_StaSin_Dis.IsChecked = true;
            else
                radioButton_StaSin_En.IsChecked = true;

            //base freq
            String sSliderName;
            UInt16 wValue;

            sSliderName = "Cfg_FocFreqBase";
            // wFreqBase is copied into wValue and only the text block receives it. For each slider
            // in this FOC block, InitSliderTicks sets ticks from the named entry, but the slider's
            // Value is never assigned from the config in this method.
            wValue = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;
            InitSliderTicks(this.slider_BaseFreq, sSliderName);
            txtBlock_BaseFreq.Text = (wValue).ToString();

            sSliderName = "Cfg_FocSampleTime";
            InitSliderTicks(this.slider_SampleTime, sSliderName);
            txtBlock_SampleTime.Text = m_sMotorParamCfg.m_sFocParamCfg.bySampleTime.ToString();

            sSliderName = "Cfg_FocSPDBw";
            InitSliderTicks(this.slider_SPDBw, sSliderName);
            txtBlock_SpdBw.Text = m_sMotorParamCfg.m_sFocParamCfg.bySpdBw.ToString();

            sSliderName = "Cfg_FocEBwMode";
            InitSliderTicks(this.slider_EBWMode, sSliderName);
            txtBlock_EBwMode.Text = m_sMotorParamCfg.m_sFocParamCfg.byEbwMode.ToString();

            sSliderName = "Cfg_FocLeadAngleSet";
            InitSliderTicks(this.slider_LeadAngle, sSliderName);
            txtBlock_LeadAngle.Text = m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet.ToString();

            sSliderName = "Cfg_FocEknum";
            InitSliderTicks(this.slider_EKNum, sSliderName);
            txtBlock_EKNum.Text = m_sMotorParamCfg.m_sFocParamCfg.byEkNum.ToString();

            // TSMIN and KSILDE have no InitSliderTicks call here; only their text blocks are
            // written.
            txtBlock_TSMIN.Text = m_sMotorParamCfg.m_sFocParamCfg.byTSMIN.ToString();

            sSliderName = "Cfg_FocDTSEL";
            InitSliderTicks(this.slider_DTSEL, sSliderName);
            txtBlock_DTSEL.Text = m_sMotorParamCfg.m_sFocParamCfg.fDTSEL.ToString();

            txtBlock_KSILDE.Text = m_sMotorParamCfg.m_sFocParamCfg.byKSILDE.ToString();

            // EBw and AtoBw go into editable text boxes rather than slider readouts, using default
            // numeric formatting.
            textBox_EBw.Text = m_sMotorParamCfg.m_sFocParamCfg.wEbw.ToString();
            textBox_AtoBw.Text = m_sMotorParamCfg.m_sFocParamCfg.fAtoBw.ToString();



            //IPD align配置
            if (comboBox_RPDAlign.Items.Count != 5)
            {
                // This combo expects five entries, so the fill check compares against 5 rather
                // than 4.
                comboBox_RPDAlign.Items.Clear();
                comboBox_RPDAlign.Items.Add((String)FindResource("Cfg_AlignIPDEn0"));
                comboBox_RPDAlign.Items.Add((String)FindResource("Cfg_AlignIPDEn1"));
                comboBox_RPDAlign.Items.Add((String)FindResource("Cfg_AlignIPDEn2"));
                comboBox_RPDAlign.Items.Add((String)FindResource("Cfg_AlignIPDEn3"));
                comboBox_RPDAlign.Items.Add((String)FindResource("Cfg_AlignIPDEn4"));
            }

            // The stored align mode is applied through SetRPDAlignSelectedIndex instead of
            // assigning SelectedIndex directly.
            SetRPDAlignSelectedIndex(m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn);

            byte byVal;
            // AlignDuty and AlignTime are among the few sliders whose Value is set from the
            // config. The slider is assigned first, and the same byte is then passed to the
            // matching Handle...Display helper.
            byVal = m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty;
            slider_AlignDuty.Value = byVal;
            HandleAlignDutyDisplay(byVal);

            byVal = m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime;
            slider_AlignTime.Value = byVal;
            HandleAlignTimeDisplay(byVal);

            //RPD10
            byValue = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10;
            // The RPD10, RPD11, RPD20 and RvsAlignEn flags each map 0 to the first listed button
            // and any nonzero value to the second.
            if (byValue == 0)
                radioBtn_RPD10_6us.IsChecked = true;
            else
                radioBtn_RPD10_4us.IsChecked = true;

            //RPD11
            byValue = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11;
            if (byValue == 0)
                radioBtn_RPD11_2us.IsChecked = true;
            else
                radioBtn_RPD11_4us.IsChecked = true;

            //RPD12
            textBlock_RPD12.Text = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD123_2.ToString();

            //RPD20
            byValue = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20;
            if (byValue == 0)
                radioBtn_RPD20_6us.IsChecked = true;
            else
                radioBtn_RPD20_4us.IsChecked = true;

            //RvsAlignEn
            byValue = m_sMotorParamCfg.m_sIpdAlignCfg.byRvsAlignEn;
            if (byValue == 0)
                radioBtn_RvsAlignEn0.IsChecked = true;
            else
                radioBtn_RvsAlignEn1.IsChecked = true;

            //RPD21
            textBlock_RPD21.Text = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21.ToString();

            //启动配置
            HandleAlignDisplay(m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn);




            //ControlMode
            bNeedAddItem = AddControlModeAllItems();
            if (!bNeedAddItem)
                SetControlModeSelectedIndex(m_sMotorParamCfg.m_sStartCfg.byControlMode);

            sSliderName = "Cfg_StartEfreqAcc";
            InitSliderTicks(this.slider_EFreQAcc, sSliderName);
            textBlock_EFreQAcc.Text = m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx.ToString();

            sSliderName = "Cfg_StartEfreqMin";
            InitSliderTicks(this.slider_EFreQMin, sSliderName);
            textBlock_EFreQMin.Text = m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx.ToString();


            byValue = m_sMotorParamCfg.m_sStartCfg.byCloSpeed;
            // Values 0, 1 and 2 check the 1x, 2x and 4x buttons. A stored 3 or anything larger
            // falls to the else branch, so a stored 7 shows 0x.
            if (byValue == 0)
                radioButton_CloSpeed_1x.IsChecked = true;
            else if (byValue == 1)
                radioButton_CloSpeed_2x.IsChecked = true;
            else if (byValue == 2)
                radioButton_CloSpeed_4x.IsChecked = true;
            else
                radioButton_CloSpeed_0x.IsChecked = true;

            //adjust efrq hold time
            byValue = m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold;
            // Same 0/1/2 mapping as above, but here the fallback for 3 and above is the 8x button.
            if (byValue == 0)
                radioButton_EFreQHold_1x.IsChecked = true;
            else if (byValue == 1)
                radioButton_EFreQHold_2x.IsChecked = true;
            else if (byValue == 2)
                radioButton_EFreQHold_4x.IsChecked = true;
            else
                radioButton_EFreQHold_8x.IsChecked = true;


            //stator incrase time
            byValue = m_sMotorParamCfg.m_sRunCfg.byStaIncTime;
            // 0, 1 and 2 select the 1 s, 2 s and 4 s buttons; 3 or any larger value selects 6 s.
            if (byValue == 0)
                radioButton_StaIncTime_1s.IsChecked = true;
            else if (byValue == 1)
                radioButton_StaIncTime_2s.IsChecked = true;
            else if (byValue == 2)
                radioButton_StaIncTime_4s.IsChecked = true;
            else
                radioButton_StaIncTime_6s.IsChecked = true;

            //Stbinc
            sSliderName = "Cfg_RunStbInc";
            // StbInc and StaInc get slider ticks and a text readout; their slider values are not
            // set here.
            InitSliderTicks(this.slider_StbInc, sSliderName);
            textBlock_StbInc.Text = m_sMotorParamCfg.m_sRunCfg.byStbInc.ToString();

            //Statinc
            sSliderName = "Cfg_RunStaInc";
            InitSliderTicks(this.slider_StaInc, sSliderName);
            textBlock_StaInc.Text = m_sMotorParamCfg.m_sRunCfg.byStaInc.ToString();

            //DQ KP, KI
            textBox_DQKp.Text = m_sMotorParamCfg.m_sRunCfg.fDqKp.ToString();
            textBox_DQKi.Text = m_sMotorParamCfg.m_sRunCfg.fDqKi.ToString();

            textBox_WKp.Text = m_sMotorParamCfg.m_sRunCfg.fWKp.ToString();
            textBox_WKi.Text = m_sMotorParamCfg.m_sRunCfg.fWKi.ToString();

            //Pwm OnOffhys
            if (m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
                byValue = m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk;
            else
                byValue = m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys;

            if (byValue == 0)
                radioButton_PwmOnOffhys0.IsChecked = true;
            else
                radioButton_PwmOnOffhys1.IsChecked = true;

            //WOutMax
            sSliderName = "Cfg_RunWoutMax";
            InitSliderTicks(this.slider_WOutMax, sSliderName);
            // byWoutMax goes into the text box and is then passed to HandleWOutMaxDisplay.
            textBox_WOutMax.Text = (m_sMotorParamCfg.m_sRunCfg.byWoutMax).ToString();

            HandleWOutMaxDisplay(m_sMotorParamCfg.m_sRunCfg.byWoutMax);


            //RV/FG Set
            if (comboBox_RSDMode.Items.Count != 4)
            {
                comboBox_RSDMode.Items.Clear();
                comboBox_RSDMode.Items.Add((String)FindResource("Cfg_WindRSDMode0"));
                comboBox_RSDMode.Items.Add((String)FindResource("Cfg_WindRSDMode1"));
                comboBox_RSDMode.Items.Add((String)FindResource("Cfg_WindRSDMode2"));
                comboBox_RSDMode.Items.Add((String)FindResource("Cfg_WindRSDMode3"));
            }

            // The RSD mode is applied through SetRSDModeSelectedIndex after the four-item fill
            // check.
            SetRSDModeSelectedIndex(m_sMotorParamCfg.m_sWindHandleCfg.byRsdMode);
            
            //STD SPEED
            sSliderName = "Cfg_WindStaticSpeed";
            // The static speed slider gets eight inline ticks, 0 through 7, through the
            // DoubleCollection overload of InitSliderTicks instead of a named entry.
            DoubleCollection mDblTab2 = new DoubleCollection();
            mDblTab2.Add(0);
            mDblTab2.Add(1);
            mDblTab2.Add(2);
            mDblTab2.Add(3);
            mDblTab2.Add(4);
            mDblTab2.Add(5);
            mDblTab2.Add(6);
            mDblTab2.Add(7);

            // mDblTab1 refers to the same DoubleCollection object as mDblTab2; the assignment
            // copies the reference, not the collection.
            DoubleCollection mDblTab1 = mDblTab2;
           
            InitSliderTicks(this.slider_StaticSpeed, mDblTab1);
            textBlock_StaticSpeed.Text = m_sMotorParamCfg.m_sWindHandleCfg.dStaticSpeed.ToString();

            // GetFreqBaseLevel returns an int that is narrowed to byte in the default unchecked
            // context, so a result of 256 would become 0. That level and dStaticSpeed are passed
            // to UpdateStatisSpeedSliderValue.
            int iLevel = GetFreqBaseLevel();
            UpdateStatisSpeedSliderValue((byte)iLevel, m_sMotorParamCfg.m_sWindHandleCfg.dStaticSpeed);

            //ForwardStaSpeed
            byValue = m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed;
            if (byValue == 0)
                radioBtn_ForwardStaSpeed_1x.IsChecked = true;
            else if (byValue == 1)
                radioBtn_ForwardStaSpeed_2x.IsChecked = true;
            else if (byValue == 2)
                radioBtn_ForwardStaSpeed_4x.IsChecked = true;
            else
                radioBtn_ForwardStaSpeed_8x.IsChecked = true;
            
            //ReverseBrakeSpeed
            sSliderName = "Cfg_WindRevBrakeSpeed";
            InitSliderTicks(this.slider_ReverseBrakeSpeed, sSliderName);
            // The reverse brake slider Value is assigned before DisplayReverseBrakeSpeedText is
            // called. That method takes no arguments.
            slider_ReverseBrakeSpeed.Value = m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed;
            DisplayReverseBrakeSpeedText();

            //RSD230k
            byValue = m_sMotorParamCfg.m_sWindHandleCfg.byRSD230;
            // byRSD230 picks the threshold button: 0 checks L and any nonzero value checks H.
            if (byValue == 0)
                radioBtn_ThresholdL.IsChecked = true;
            else
                radioBtn_ThresholdH.IsChecked = true;
            
            
            //失速配置
            if (comboBox_FaultRestoreTimes.Items.Count != 4)
            {
                // Four fault-recovery entries are built, and byFaultRecovTimes then picks one of
                // them by position.
                comboBox_FaultRestoreTimes.Items.Clear();
                comboBox_FaultRestoreTimes.Items.Add((String)FindResource("Cfg_PtFaultRestoreTimes0"));
                comboBox_FaultRestoreTimes.Items.Add((String)FindResource("Cfg_PtFaultRestoreTimes1"));
                comboBox_FaultRestoreTimes.Items.Add((String)FindResource("Cfg_PtFaultRestoreTimes2"));
                comboBox_FaultRestoreTimes.Items.Add((String)FindResource("Cfg_PtFaultRestoreTimes3"));
            }
            comboBox_FaultRestoreTimes.SelectedIndex = m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes;

            byValue = m_sMotorParamCfg.m_sProtectCfg.byLock0;
            // Lock0, Lock1, Lock2 and LossPhaseEn each use 0 for the Dis button and any nonzero
            // value for the En button.
            if (byValue == 0)
                radioBtn_Lock0Dis.IsChecked = true;
            else
                radioBtn_Lock0En.IsChecked = true;
                
            //Lock1
            byValue = m_sMotorParamCfg.m_sProtectCfg.byLock1;
            if (byValue == 0)
                radioBtn_Lock1Dis.IsChecked = true;
            else
                radioBtn_Lock1En.IsChecked = true;

            //Lock2
            byValue = m_sMotorParamCfg.m_sProtectCfg.byLock2;
            if (byValue == 0)
                radioBtn_Lock2Dis.IsChecked = true;
            else
                radioBtn_Lock2En.IsChecked = true;

            //LossPhase en
            byValue = m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn;
            if (byValue == 0)
                radioBtn_LossPhaseDis.IsChecked = true;
            else
                radioBtn_LossPhaseEn.IsChecked = true;

            //lock min/max speed
            textBox_LockMinSpeed.Text = m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed.ToString();
            // The lock max speed comes from the wLocMaxSpeed field, and the loss-phase current
            // from the float fLpNorhCurrent.
            textBox_LockMaxSpeed.Text = m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed.ToString();
            textBox_LPNorhCur.Text = m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent.ToString();

            sSliderName = "Cfg_PtLockEmfThd";

            //Lock Emf
            sSliderName = "Cfg_PtLockEmf";
            // The Lock Emf slider gets its ticks from Cfg_PtLockEmf, while the stored value is
            // shown only in TextBox_LockEmf.
            InitSliderTicks(this.slider_LockEmf, sSliderName);

            TextBox_LockEmf.Text = m_sMotorParamCfg.m_sProtectCfg.fLockEmf.ToString();

            //其它配置
            //SpdCtrlMode
            bNeedAddItem = AddSpdCtrlModeAllItems();
            // Follows the same rule as the control mode: the speed control mode selection is
            // applied only when AddSpdCtrlModeAllItems returns false.
            if (!bNeedAddItem)
                SetSpdCtrlModeSelectedIndex(m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd);



            // PwmOffDis, PwmRevEn, QuickSta and CurveEnSpd from the other config each use a
            // zero/nonzero test.
            byValue = m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis;
            if (byValue == 0)
                radioBtn_PwmOffDis.IsChecked = true;
            else
                radioBtn_PwmOffEn.IsChecked = true;

            byValue = m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn;
            if (byValue == 0)
                radioBtn_PwmRevDis.IsChecked = true;
            else
                radioBtn_PwmRevEn.IsChecked = true;

            byValue = m_sMotorParamCfg.m_sOhterCfg.byQuickSta;
            if (byValue == 0)
                radioBtn_QuickStaDis.IsChecked = true;
            else
                radioBtn_QuickStaEn.IsChecked = true;

            byValue = m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd;
            if (byValue == 0)
                radioBtn_CurveSpdDis.IsChecked = true;
            else
                radioBtn_CurveSpdEn.IsChecked = true;




            //byStartClk
            if (comboBox_StartClk.Items.Count != 4)
            {
                comboBox_StartClk.Items.Clear();
                comboBox_StartClk.Items.Add((String)FindResource("Cfg_OtherStartClk0"));
                comboBox_StartClk.Items.Add((String)FindResource("Cfg_OtherStartClk1"));
                comboBox_StartClk.Items.Add((String)FindResource("Cfg_OtherStartClk2"));
                comboBox_StartClk.Items.Add((String)FindResource("Cfg_OtherStartClk3"));
            }
            // The stored start clock byte selects one of the four Cfg_OtherStartClk entries by
            // position.
            comboBox_StartClk.SelectedIndex = m_sMotorParamCfg.m_sOhterCfg.byStartClk;

            //byRsdBrakeEn
            if (comboBox_RsdBrakeEn.Items.Count != 2)
            {
                // This combo uses literal English strings instead of resources: index 0 is Disable
                // and index 1 is Enable. Its value comes from the wind handling config's
                // byIsdBrakeEn.
                comboBox_RsdBrakeEn.Items.Clear();
                comboBox_RsdBrakeEn.Items.Add("Disable");
                comboBox_RsdBrakeEn.Items.Add("Enable");
            }
            comboBox_RsdBrakeEn.SelectedIndex = m_sMotorParamCfg.m_sWindHandleCfg.byIsdBrakeEn;

            //FGDiv
            if (comboBox_FgDiv.Items.Count != 4)
            {
                comboBox_FgDiv.Items.Clear();
                comboBox_FgDiv.Items.Add((String)FindResource("Cfg_OtherFGDiv0"));
                comboBox_FgDiv.Items.Add((String)FindResource("Cfg_OtherFGDiv1"));
                comboBox_FgDiv.Items.Add((String)FindResource("Cfg_OtherFGDiv2"));
                comboBox_FgDiv.Items.Add((String)FindResource("Cfg_OtherFGDiv3"));
            }
            // FgDiv, FgMul and FgRdMd each expect four resource entries and select by the stored
            // byte.
            comboBox_FgDiv.SelectedIndex = m_sMotorParamCfg.m_sOhterCfg.byFgDiv;

            //FGMul
            if (comboBox_FgMul.Items.Count != 4)
            {
                comboBox_FgMul.Items.Clear();
                comboBox_FgMul.Items.Add((String)FindResource("Cfg_OtherFGMul0"));
                comboBox_FgMul.Items.Add((String)FindResource("Cfg_OtherFGMul1"));
                comboBox_FgMul.Items.Add((String)FindResource("Cfg_OtherFGMul2"));
                comboBox_FgMul.Items.Add((String)FindResource("Cfg_OtherFGMul3"));
            }
            comboBox_FgMul.SelectedIndex = m_sMotorParamCfg.m_sOhterCfg.byFgMul;

            //byFgRdMd
            if (comboBox_FgRdMd.Items.Count != 4)
            {
                comboBox_FgRdMd.Items.Clear();
                comboBox_FgRdMd.Items.Add((String)FindResource("Cfg_OtherFgRdMd0"));
                comboBox_FgRdMd.Items.Add((String)FindResource("Cfg_OtherFgRdMd1"));
                comboBox_FgRdMd.Items.Add((String)FindResource("Cfg_OtherFgRdMd2"));
                comboBox_FgRdMd.Items.Add((String)FindResource("Cfg_OtherFgRdMd3"));
            }
            comboBox_FgRdMd.SelectedIndex = m_sMotorParamCfg.m_sOhterCfg.byFgRdMd;

            // byFgIdleSet uses the zero/nonzero test for its Dis/En pair.
            byValue = m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet;
            if (byValue == 0)
                radioBtn_FgIdleSetDis.IsChecked = true;
            else
                radioBtn_FgIdleSetEn.IsChecked = true;

            //bySpeedVSet
            if (comboBox_SpeedVSet.Items.Count != 4)
            {
                comboBox_SpeedVSet.Items.Clear();
                comboBox_SpeedVSet.Items.Add((String)FindResource("Cfg_ExtendCfgSpeedVSet0"));
                comboBox_SpeedVSet.Items.Add((String)FindResource("Cfg_ExtendCfgSpeedVSet1"));
                comboBox_SpeedVSet.Items.Add((String)FindResource("Cfg_ExtendCfgSpeedVSet2"));
                comboBox_SpeedVSet.Items.Add((String)FindResource("Cfg_ExtendCfgSpeedVSet3"));
            }
            // bySpeedVSet comes from the extend config, as do wLimitSpeed and byFgTimeSel below.
            comboBox_SpeedVSet.SelectedIndex = m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet;

            //LimitSpeed
            textBox_LimitSpeed.Text = m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed.ToString();
                
            byValue = m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel;
            // 0, 1 and 2 check radioBtn_04s, radioBtn_08s and radioBtn_12s. Any value of 3 or more
            // checks radioBtn_16s.
            if (byValue == 0)
                radioBtn_04s.IsChecked = true;
            else if (byValue == 1)
                radioBtn_08s.IsChecked = true;
            else if (byValue == 2)
                radioBtn_12s.IsChecked = true;
            else
                radioBtn_16s.IsChecked = true;

            //曲线设置
            //Y_MAX_SEL
            byte bCtrlMode;
            bCtrlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;

            // m_byPreCtrlMode is refreshed from the curve config before HandleCurveCfgSpeedDisplay
            // runs with the start config's control mode.
            m_byPreCtrlMode = m_sMotorParamCfg.m_sTargetSpdCurve.byPreCtrlMode;

            HandleCurveCfgSpeedDisplay(bCtrlMode);

            sSliderName = "Cfg_CurveCfgYMaxSel";
            InitSliderTicks(this.slider_YMaxSel, sSliderName);
            slider_YMaxSel.Value = m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel;
            // The readout is 100 minus 1.5 per step, formatted as a double with a percent sign. A
            // stored 0 shows 100%, 10 shows 85%, and 3 shows 95.5%.
            textBlock_YMaxSel.Text = (100 - 1.5 * m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel).ToString() + "%";

            //PWMX98ENx
            byValue = m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En;
            // byPwmX98En uses 0 for the Dis button and any nonzero value for the En button.
            if (byValue == 0)
                radioBtn_PwmX98Dis.IsChecked = true;
            else
                radioBtn_PwmX98En.IsChecked = true;

            //X_ON0
            sSliderName = "Cfg_CurveCfgXON0";
            // X_ON0, X_ON, Y_ON, Y25, Y50 and Y75 each get slider ticks and an editable text box.
            // Their slider values are not assigned from the config here.
            InitSliderTicks(this.slider_XON0, sSliderName);
            textBox_XON0.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byXON0.ToString();

            //X_ON
            sSliderName = "Cfg_CurveCfgXON";
            InitSliderTicks(this.slider_XON, sSliderName);
            textBox_XON.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON.ToString();

            //Y_ON
            sSliderName = "Cfg_CurveCfgYON";
            InitSliderTicks(this.slider_YON, sSliderName);
            textBox_YON.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON.ToString();

            //Y25
            sSliderName = "Cfg_CurveCfgY25";
            InitSliderTicks(this.slider_Y25, sSliderName);
            textBox_Y25.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_25.ToString();

            //Y50
            sSliderName = "Cfg_CurveCfgY50";
            InitSliderTicks(this.slider_Y50, sSliderName);
            textBox_Y50.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_50.ToString();

            //Y75
            sSliderName = "Cfg_CurveCfgY75";
            InitSliderTicks(this.slider_Y75, sSliderName);
            textBox_Y75.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_75.ToString();

            // HandleCtrlModeCurveShow runs only after every curve value above has been written.
            HandleCtrlModeCurveShow();


            //扩展设置
            m_clsDlgItemSet45.ClearUIContent();
            m_clsDlgItemSet45.HandleParamDisplay();



            //设置电机控制命令
            sSliderName = "Cfg_UserCfgSpdCtrl";
            InitSliderTicks(this.slider_SpdCtrl, sSliderName);
            // bySpdCtrl is shown in the text box after the slider's ticks are set.
            textBox_SpdCtrl.Text = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl.ToString();


            byte byDbgMd;
            byDbgMd = m_sMotorParamCfg.m_sUserStatusInfoCfg.byDbgMd;
            // 0, 1 and 2 select dbgmd0, dbgmd1 and dbgmd2; any value of 3 or more selects dbgmd3.
            if (byDbgMd == 0)
                this.radioBtn_dbgmd0.IsChecked = true;
            else if (byDbgMd == 1)
                this.radioBtn_dbgmd1.IsChecked = true;
            else if (byDbgMd == 2)
                this.radioBtn_dbgmd2.IsChecked = true;
            else
                this.radioBtn_dbgmd3.IsChecked = true;


            byValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir;
            // byMotorDir and byPwmEn each map 0 to the Dis button and any nonzero value to the En
            // button.
            if (byValue == 0)
                this.radioBtn_MotorDirDis.IsChecked = true;
            else
                this.radioBtn_MotorDirEn.IsChecked = true;

            byValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn;
            if (byValue == 0)
                this.radioBtn_PwmDis.IsChecked = true;
            else
                this.radioBtn_PwmEn.IsChecked = true;

            // The first debug combo expects six entries and selects by byFDS0. The second combo
            // below expects five entries and selects by byFDS1.
            if (comboBox_FocDebug12.Items.Count != 6)
            {
                comboBox_FocDebug12.Items.Clear();
                comboBox_FocDebug12.Items.Add((String)FindResource("Cfg_UserCfgFDS000"));
                comboBox_FocDebug12.Items.Add((String)FindResource("Cfg_UserCfgFDS001"));
                comboBox_FocDebug12.Items.Add((String)FindResource("Cfg_UserCfgFDS010"));
                comboBox_FocDebug12.Items.Add((String)FindResource("Cfg_UserCfgFDS011"));
                comboBox_FocDebug12.Items.Add((String)FindResource("Cfg_UserCfgFDS0100"));
                comboBox_FocDebug12.Items.Add((String)FindResource("Cfg_UserCfgFDS0101"));
            }
            comboBox_FocDebug12.SelectedIndex = m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0;

            if (comboBox_FocDebug34.Items.Count != 5)
            {
                comboBox_FocDebug34.Items.Clear();
                comboBox_FocDebug34.Items.Add((String)FindResource("Cfg_UserCfgFDS100"));
                comboBox_FocDebug34.Items.Add((String)FindResource("Cfg_UserCfgFDS101"));
                comboBox_FocDebug34.Items.Add((String)FindResource("Cfg_UserCfgFDS110"));
                comboBox_FocDebug34.Items.Add((String)FindResource("Cfg_UserCfgFDS111"));
                comboBox_FocDebug34.Items.Add((String)FindResource("Cfg_UserCfgFDS1100"));
            }
            comboBox_FocDebug34.SelectedIndex = m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1;


            byValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
            String sHex;
            // The "X2" format gives two uppercase hex digits after the 0x prefix. For example, 10
            // becomes "0x0A" and 255 becomes "0xFF".
            sHex = String.Format("0x{0:X2}", byValue);
            textBox_SlvID.Text = sHex;

            //UID
            byValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1;
            sHex = String.Format("0x{0:X2}", byValue);
            textBox_UID1.Text = sHex;
            // The same UID1 hex string fills both the UID box and the set-chip-ID box.
            textBox_SetChipID.Text = sHex;


            //强制启停
            byValue = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty;
            // The start/stop duty and duration bytes are shown in decimal, and the total count is
            // a 16-bit value.
            textBox_StartDuty.Text = byValue.ToString();

            byValue = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration;
            textBox_StartDurationTime.Text = byValue.ToString();

            byValue = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty;
            textBox_StopDuty.Text = byValue.ToString();

            byValue = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration;
            textBox_StopDurationTime.Text = byValue.ToString();

            UInt16 wValue1;
            wValue1 = m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt;
            textBox_TotalOnOffCnt.Text = wValue1.ToString();

            // The done and fail counters are always reset to "0" on the display; they are not read
            // from the config.
            wValue1=0;
            textBox_DoneCnt.Text = wValue1.ToString();

            wValue1=0;
            textBox_FailCnt.Text = wValue1.ToString();


            CacluCurrenAndSpeedBase();
            // m_fMotorSpeedBase is read right after CacluCurrenAndSpeedBase runs, and the cast to
            // int truncates. With a base of 3000.7, the min tooltip reads range 0-1500 and the max
            // tooltip reads range 0-3000.
            textBox_MinSpeed.ToolTip = string.Format("range:0-{0:d} integer", (int)(m_fMotorSpeedBase / 2));
            textBox_MaxSpeed.ToolTip = string.Format("range:0-{0:d} integer", (int)m_fMotorSpeedBase);


            // IsChecked is a nullable bool, so comparing with true treats an unset state as false.
            // Because && short-circuits, the combo's SelectedValue is converted to text only when
            // the hall radio button is checked.
            if(radioBtn_HallSvMdEn.IsChecked == true
                && comboBox_ContrlMode.SelectedValue.ToString() == "VoltageLoop")
            {
                EnableCurveSpdDis(true);
            }
            //只读硬件信息
            textblock_BoardCurrBase.Text = m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Curr_Base;
            textblock_BoardVolBase2.Text = m_sMotorParamCfg.m_sShowBASECfg.strHW_Board_Vol_Base2;
            textblock_MotorPowerBase.Text = m_sMotorParamCfg.m_sShowBASECfg.strMotor_Power_Base;

            // Filled only while empty (Load Default clears them): clearing here on Open would make
            // their SelectionChanged handlers overwrite the values just loaded.
            if (comboBox_IdleBrakeEn.Items.Count == 0)
            {
                comboBox_IdleBrakeEn.Items.Add((String)FindResource("Cfg_UserEnable0"));
                comboBox_IdleBrakeEn.Items.Add((String)FindResource("Cfg_UserEnable1"));
            }
            comboBox_IdleBrakeEn.SelectedIndex = m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn;

            // The adWindow combos follow the same fill-only-when-empty rule as the idle brake
            // combo. Each one is then selected by its byte from the special register config.
            if (adWindow.comboBox_restaEn.Items.Count == 0)
            {
                adWindow.comboBox_restaEn.Items.Add((String)FindResource("Cfg_UserRestaEn0"));
                adWindow.comboBox_restaEn.Items.Add((String)FindResource("Cfg_UserRestaEn1"));
            }
            adWindow.comboBox_restaEn.SelectedIndex = m_sMotorParamCfg.m_eSpecialRegCfg.byRestaEn;

            if (adWindow.comboBox_IsdFwMd.Items.Count == 0)
            {
                adWindow.comboBox_IsdFwMd.Items.Add((String)FindResource("Cfg_UserIsdFwMd0"));
                adWindow.comboBox_IsdFwMd.Items.Add((String)FindResource("Cfg_UserIsdFwMd1"));
            }
            adWindow.comboBox_IsdFwMd.SelectedIndex = m_sMotorParamCfg.m_eSpecialRegCfg.byIsdFwMd;

            if (adWindow.comboBox_lamd.Items.Count == 0)
            {
                adWindow.comboBox_lamd.Items.Add((String)FindResource("Cfg_UserLaMd0"));
                adWindow.comboBox_lamd.Items.Add((String)FindResource("Cfg_UserLaMd1"));
            }
            adWindow.comboBox_lamd.SelectedIndex = m_sMotorParamCfg.m_eSpecialRegCfg.byLaMd;

            if (adWindow.comboBox_newFunc.Items.Count == 0)
            {
                // Here index 0 is Enable and index 1 is Disable, the reverse of the RsdBrakeEn
                // list, so a stored 0 selects Enable.
                adWindow.comboBox_newFunc.Items.Add("Enable");
                adWindow.comboBox_newFunc.Items.Add("Disable");
            }
            adWindow.comboBox_newFunc.SelectedIndex = m_sMotorParamCfg.m_eSpecialRegCfg.byNewFunc;

            // The method always returns 0; no path in it returns any other value.
            return 0;
        }
    }
}
