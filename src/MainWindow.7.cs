/*
 * Builds the main window's whole visual tree in code and wires it to the window's event handlers.
 * The layout is a menu, a status bar and a two-column grid: the left column holds the ID panel and
 * a tree, and the right column holds an eight-tab control above a row of action buttons. The small
 * static helpers create radio buttons, buttons and LEDs, and compose them into group boxes, wrap
 * panels and scrolling pages. InitializeComponent assigns every control field before it touches
 * them for name registration, slider ranges, value bindings and handler wiring. Handlers are
 * attached last, so none of them runs while the tree is still being built.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Net.Sockets;
using System.Diagnostics;

namespace IxbeZo
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// menuOpen and menuAbout are the only menu entries kept as fields; Save, Load Default
        /// Config and the Debug menu's two entries are locals of InitializeComponent, reachable
        /// afterwards only through the Click handlers wired there.
        /// </summary>
        internal MenuItem menuOpen;
        internal MenuItem menuAbout;
        /// <summary>
        /// grid1 has a fixed 220-pixel left column and a star-sized right column, with a star row
        /// above an Auto row; the left panel spans both rows, the tabs take column 1 row 0, and the
        /// action buttons take column 1 row 1.
        /// </summary>
        internal Grid grid1;
        internal Label label_Title;
        internal CheckBox checkBox_SimulateComm;
        /// <summary>
        /// treeView1 is the last child added to the left DockPanel, after the top-docked title and
        /// checkbox and the bottom-docked ID group, so it fills whatever height is left between
        /// them.
        /// </summary>
        internal TreeView treeView1;
        /// <summary>
        /// Docked to the bottom of the left column, so Read ID and Write ID stay below the tree;
        /// only textBox_SlvID and textBox_UID1 get LostFocus handlers, while the two Set boxes get
        /// none in this file.
        /// </summary>
        internal GroupBox groupBox_ID;
        internal TextBox textBox_SlvID;
        internal Label label44;
        internal TextBox textBox_UID1;
        internal Label label45;
        internal TextBox textBox_SetI2CAddr;
        internal TextBox textBox_SetChipID;
        internal Button btn_ReadID;
        internal Button btn_WriteID;
        /// <summary>
        /// Docked to the bottom of the root DockPanel before grid1 is added, so grid1, as the
        /// root's last child, fills the space between the menu and this bar; StatusLed is its only
        /// item.
        /// </summary>
        internal StatusBar statusBar1;
        /// <summary>
        /// Registered under the name "StatusLed" in the window's own name scope, so storyboards can
        /// target it by name.
        /// </summary>
        internal Ellipse StatusLed;
        /// <summary>
        /// Tabs are added in this order: sensor basics, sensorless basics, functions, curve,
        /// protection, display, the tab holding groupBox_TempSolution, and download; switching tabs
        /// runs tabControl1_SelectionChanged.
        /// </summary>
        internal TabControl tabControl1;
        internal TabItem tabItem_SensorBasic;
        internal GroupBox groupBox_TempParamCfg;
        internal Label label115;
        internal Label label_HallComMd;
        internal Label label117;
        internal Label label118;
        internal Label label119;
        internal Label label120;
        internal Label label121;
        internal Label label122;
        internal Label label123;
        internal Label label124;
        internal Label label125;
        internal Label label126;
        internal Label label127;
        internal Label label128;
        internal Label label129;
        internal Label label130;
        internal ComboBox comboBox_HallMode;
        internal RadioButton radioBtn_HallComMd0;
        internal RadioButton radioBtn_HallComMd1;
        /// <summary>
        /// Declared and passed to Fill before radioBtn_HallComMd2, so the wrap panel shows it to
        /// the left of option 2.
        /// </summary>
        internal RadioButton radioBtn_HallComMd3;
        internal RadioButton radioBtn_HallComMd2;
        /// <summary>
        /// Each Dis/En pair shares one group name, and both buttons of the three Hall reverse pairs
        /// have Checked handlers, so a switch runs only the handler of the button that became
        /// checked.
        /// </summary>
        internal RadioButton radioBtn_Hall0RevDis;
        internal RadioButton radioBtn_Hall0RevEn;
        internal RadioButton radioBtn_Hall1RevDis;
        internal RadioButton radioBtn_Hall1RevEn;
        internal RadioButton radioBtn_Hall2RevDis;
        internal RadioButton radioBtn_Hall2RevEn;
        internal ComboBox comboBox_HallFgMd;
        /// <summary>
        /// The HallForMd pair gets no handler in this file; its state is read whenever other code
        /// reads it.
        /// </summary>
        internal RadioButton radioBtn_HallForMdDis;
        internal RadioButton radioBtn_HallForMDEn;
        internal RadioButton radioBtn_HallStaMdDis;
        internal RadioButton radioBtn_HallStaMdEn;
        internal RadioButton radioBtn_HallCorMdDis;
        internal RadioButton radioBtn_HallCorMdEn;
        internal RadioButton radioBtn_HallPllDis;
        internal RadioButton radioBtn_HallPllEn;
        internal RadioButton radioBtn_HallLockSwiDis;
        internal RadioButton radioBtn_HallLockSwiEn;
        internal RadioButton radioBtn_HallStaOpDis;
        internal RadioButton radioBtn_HallStaOpEn;
        internal RadioButton radioBtn_HallCalMdDis;
        internal RadioButton radioBtn_HallCallMdEn;
        internal RadioButton radioBtn_HallSvMdDis;
        internal RadioButton radioBtn_HallSvMdEn;
        /// <summary>
        /// The En button comes before Dis here, the reverse of most pairs, which puts Enable first
        /// on screen.
        /// </summary>
        internal RadioButton radioBtn_HallLockExtEn;
        internal RadioButton radioBtn_HallLockExtDis;
        internal RadioButton radioBtn_HallPu0;
        internal RadioButton radioBtn_HallPu1;
        /// <summary>
        /// Bound both ways to textBlock_HallLockSel and also has its own ValueChanged handler;
        /// slider_HallSwiMd has a handler but no bound text.
        /// </summary>
        internal Slider slider_HallLockSel;
        internal TextBlock textBlock_HallLockSel;
        internal Slider slider_HallSwiMd;
        internal TextBlock textBlock_HallSwiMd;
        internal GroupBox groupBox_HallLeadAngle;
        internal Label label131;
        /// <summary>
        /// Each of the nine lead-angle sliders sits in a label, slider, value-text triple, is bound
        /// to its text block, and has its own ValueChanged handler.
        /// </summary>
        internal Slider slider_HallLa0;
        internal TextBlock textBlock_HallLa0;
        internal Label label132;
        internal Slider slider_HallLa125;
        internal TextBlock textBlock_HallLa125;
        internal Label label133;
        internal Slider slider_HallLa250;
        internal TextBlock textBlock_HallLa250;
        internal Label label134;
        internal Slider slider_HallLa375;
        internal TextBlock textBlock_HallLa375;
        internal Label label135;
        internal Slider slider_HallLa500;
        internal TextBlock textBlock_HallLa500;
        internal Label label136;
        internal Slider slider_HallLa625;
        internal TextBlock textBlock_HallLa625;
        internal Label label137;
        internal Slider slider_HallLa750;
        internal TextBlock textBlock_HallLa750;
        internal Label label138;
        internal Slider slider_HallLa875;
        internal TextBlock textBlock_HallLa875;
        internal Label label139;
        internal Slider slider_HallLa999;
        internal TextBlock textBlock_HallLa999;
        /// <summary>
        /// Shares one grid with textBlock_HallLaCurvePosition; that grid's MouseMove goes to
        /// Grid_MouseMove.
        /// </summary>
        internal ContentControl contentCtrl_HallLaCurve;
        /// <summary>
        /// Added to the grid after the curve control and in the same cell, so it is drawn on top of
        /// the curve.
        /// </summary>
        internal TextBlock textBlock_HallLaCurvePosition;
        internal RadioButton radioBtn_HallLimSel0;
        internal RadioButton radioBtn_HallLimSel1;
        internal RadioButton radioBtn_HallRsv1_0;
        internal RadioButton radioBtn_HallRsv1_1;
        internal TabItem tabItem_SensorlessBasic;
        internal GroupBox groupBox_mortorHwParam;
        internal Label label_JiDuiShu;
        internal Label label_DianZu;
        internal Label label_DianGan;
        internal Label label_FanDianDongShi;
        internal Label label_CaiYandDianZu;
        internal Label label_FanDaBeiShu;
        internal TextBox textBox_JiDuiShu;
        internal TextBox textBox_DianZu;
        internal TextBox textBox_DianGan;
        internal TextBox textBox_FanDianDongShi;
        internal TextBox textBox_CaiYandDianZu;
        internal ComboBox comboBox_FanDaBeiShu;
        internal TextBox textBox_RV;
        internal RadioButton radioButton_VdcAdj12;
        internal RadioButton radioButton_VdcAdj65;
        internal GroupBox groupBox_FOCParamerters;
        internal Label label2;
        internal Label label_PllSmo;
        internal Label label_AOEN;
        internal Label label_AOEK3;
        internal Label label_StaPll;
        internal Label label6;
        internal Label label_SinAtan;
        internal Label label9;
        internal Label label10;
        internal Label label11;
        internal Label label12;
        internal Label label_EBWMode;
        internal Label label14;
        internal Label label15;
        internal Label label_EBW;
        /// <summary>
        /// Mirrors slider_BaseFreq through a TextBlock binding, so the text follows the slider but
        /// never moves it.
        /// </summary>
        internal TextBlock txtBlock_BaseFreq;
        internal Label label_BaseFreq;
        internal TextBlock txtBlock_SampleTime;
        internal Label label_SampleTime;
        internal TextBlock txtBlock_SpdBw;
        internal TextBlock txtBlock_EBwMode;
        internal TextBlock txtBlock_LeadAngle;
        internal Label label_Angle;
        internal TextBlock txtBlock_EKNum;
        internal TextBlock txtBlock_TSMIN;
        internal TextBlock txtBlock_DTSEL;
        internal Label label_DTSEL;
        internal TextBlock txtBlock_KSILDE;
        internal ComboBox comboBox_SMPMode;
        internal RadioButton radioButton_PllSmo_Dis;
        internal RadioButton radioButton_PllSmo_En;
        internal RadioButton radioBtn_MfpDis;
        internal RadioButton radioBtn_MfpEn;
        internal TextBox textBox_MfpEk3;
        internal RadioButton radioButton_StaPll_Dis;
        internal RadioButton radioButton_StaPll_En;
        internal ComboBox comboBox_Seg7En;
        internal RadioButton radioButton_Atan_Dis;
        internal RadioButton radioButton_Atan_En;
        internal RadioButton radioButton_StaSin_Dis;
        internal RadioButton radioButton_StaSin_En;
        internal Slider slider_BaseFreq;
        internal Slider slider_SampleTime;
        internal Slider slider_SPDBw;
        internal Slider slider_EBWMode;
        internal Slider slider_LeadAngle;
        internal Slider slider_EKNum;
        /// <summary>
        /// A maximum of 15 is the largest value a 4-bit field holds, and snapping to whole steps
        /// gives the 16 values 0 to 15.
        /// </summary>
        internal Slider slider_TSMIN;
        internal Slider slider_DTSEL;
        /// <summary>
        /// A maximum of 7 fits a 3-bit field.
        /// </summary>
        internal Slider slider_KSILDE;
        internal TextBox textBox_EBw;
        internal TextBox textBox_AtoBw;
        internal GroupBox groupBox_StartConfig;
        internal Label label24;
        internal Label label_StartCurrent;
        internal Label label26;
        internal Label label27;
        internal Label label28;
        internal Label label29;
        internal Label label_StartDuty30;
        internal ComboBox comboBox_ContrlMode;
        internal TextBox textBox_StartCurrent;
        internal TextBox textBox_StartDuty30;
        internal Label label_StartDutyUnit;
        internal Slider slider_EFreQAcc;
        internal TextBlock textBlock_EFreQAcc;
        internal Slider slider_EFreQMin;
        internal TextBlock textBlock_EFreQMin;
        internal Label label32;
        internal RadioButton radioButton_CloSpeed_0x;
        internal RadioButton radioButton_CloSpeed_1x;
        internal RadioButton radioButton_CloSpeed_2x;
        internal RadioButton radioButton_CloSpeed_4x;
        internal RadioButton radioButton_EFreQHold_1x;
        internal RadioButton radioButton_EFreQHold_2x;
        internal RadioButton radioButton_EFreQHold_4x;
        internal RadioButton radioButton_EFreQHold_8x;
        internal GroupBox groupBox_RunConfig;
        internal Label label33;
        internal Label label34;
        internal Label label35;
        internal Label label36;
        internal Label label37;
        internal Label label38;
        internal Label label39;
        internal Label label40;
        internal TextBox textBox_DQKp;
        internal TextBox textBox_DQKi;
        internal TextBox textBox_WKp;
        internal TextBox textBox_WKi;
        /// <summary>
        /// Bound to textBox_WOutMax, a TextBox, so a value typed there moves this slider once the
        /// box loses focus; the slider's ValueChanged handler and the box's LostFocus handler both
        /// still run.
        /// </summary>
        internal Slider slider_WOutMax;
        internal RadioButton radioButton_StaIncTime_1s;
        internal RadioButton radioButton_StaIncTime_2s;
        internal RadioButton radioButton_StaIncTime_4s;
        internal RadioButton radioButton_StaIncTime_6s;
        internal Slider slider_StbInc;
        internal Slider slider_StaInc;
        internal TextBlock textBlock_StbInc;
        internal TextBlock textBlock_StaInc;
        internal RadioButton radioBtn_ITripEn0;
        internal RadioButton radioBtn_ITripEn1;
        internal TextBox textBox_WOutMax;
        internal Label label42;
        /// <summary>
        /// Not bound to any slider in this file, unlike textBox_WOutMax.
        /// </summary>
        internal TextBlock textBlock_WOutMax;
        internal TabItem tabItem_Function;
        internal GroupBox groupBox_AligneCfg;
        internal Label label49;
        internal Label label52;
        internal Label label53;
        internal Label label54;
        internal Label label50;
        internal Label label51;
        internal Label label56;
        internal Label label55;
        internal ComboBox comboBox_RPDAlign;
        internal RadioButton radioBtn_RPD10_6us;
        internal RadioButton radioBtn_RPD10_4us;
        internal RadioButton radioBtn_RPD11_2us;
        internal RadioButton radioBtn_RPD11_4us;
        /// <summary>
        /// A maximum of 63 fits a 6-bit field.
        /// </summary>
        internal Slider slider_RPD12;
        internal TextBlock textBlock_RPD12;
        internal RadioButton radioBtn_RPD20_6us;
        internal RadioButton radioBtn_RPD20_4us;
        /// <summary>
        /// slider_AlignDuty and slider_AlignTime both stop at 15, a 4-bit field, and each has a
        /// ValueChanged handler.
        /// </summary>
        internal Slider slider_AlignDuty;
        internal TextBlock textBlock_AlignDuty;
        internal Slider slider_AlignTime;
        internal TextBlock textBlock_AlignTime;
        /// <summary>
        /// A maximum of 3 fits a 2-bit field, so the slider lands on 0, 1, 2 or 3.
        /// </summary>
        internal Slider slider_RPD21;
        internal TextBlock textBlock_RPD21;
        internal GroupBox groupBox_ShunniWindConfig;
        internal Label label80;
        internal ComboBox comboBox_RSDMode;
        internal Label label81;
        internal Label label82;
        internal Label label83;
        internal RadioButton radioBtn_IsdFltSel0;
        internal RadioButton radioBtn_IsdFltSel1;
        internal RadioButton radioBtn_IsdFltSel2;
        internal RadioButton radioBtn_IsdFltSel3;
        internal RadioButton radioBtn_RvsAlignEn0;
        internal RadioButton radioBtn_RvsAlignEn1;
        /// <summary>
        /// Has a ValueChanged handler but no binding here; textBlock_StaticSpeed is not tied to it
        /// in this file.
        /// </summary>
        internal Slider slider_StaticSpeed;
        internal RadioButton radioBtn_ThresholdL;
        internal RadioButton radioBtn_ThresholdH;
        internal Slider slider_IsdMd2Time;
        internal TextBlock textBlock_IsdMd2Time;
        internal TextBlock textBlock_StaticSpeed;
        internal RadioButton radioBtn_ForwardStaSpeed_1x;
        internal RadioButton radioBtn_ForwardStaSpeed_2x;
        internal RadioButton radioBtn_ForwardStaSpeed_4x;
        internal RadioButton radioBtn_ForwardStaSpeed_8x;
        internal Slider slider_ReverseBrakeSpeed;
        internal TextBlock textBlock_ReverseBrakeSpeed;
        internal TextBox textBox_HaDu;
        internal TextBox textBox_HaTi;
        internal TextBox textBox_HallAlignSpeed;
        internal ComboBox comboBox_RsdBrakeEn;
        internal ComboBox comboBox_FgDiv;
        internal ComboBox comboBox_FgMul;
        internal ComboBox comboBox_FgRdMd;
        internal RadioButton radioBtn_FgIdleSetDis;
        internal RadioButton radioBtn_FgIdleSetEn;
        internal RadioButton radioBtn_RdsPu0;
        internal RadioButton radioBtn_RdsPu1;
        internal Label label_FGCloseDelaySet;
        /// <summary>
        /// The four delay buttons share the "FgCloseDelay" group, so only one of the four is
        /// checked at a time.
        /// </summary>
        internal RadioButton radioBtn_04s;
        internal RadioButton radioBtn_08s;
        internal RadioButton radioBtn_12s;
        internal RadioButton radioBtn_16s;
        internal ComboBox comboBox_SpdCtrlMD;
        internal ComboBox comboBox_StartClk;
        internal ComboBox comboBox_SpeedVSet;
        internal RadioButton radioButton_PwmOnOffhys0;
        internal RadioButton radioButton_PwmOnOffhys1;
        internal RadioButton radioBtn_IripRe0;
        internal RadioButton radioBtn_IripRe1;
        internal RadioButton radioBtn_QuickStaDis;
        internal RadioButton radioBtn_QuickStaEn;
        internal TabItem tabItem_Curve;
        internal GroupBox groupBox_ExtendCfg;
        internal Label label_LimitSpeed;
        internal TextBox textBox_LimitSpeed;
        internal Label label_PwmOffDis;
        /// <summary>
        /// The PwmOff and PwmRev pairs use Click rather than Checked, and Click is raised by user
        /// clicks, not when code sets IsChecked, so a loaded configuration does not run these
        /// handlers.
        /// </summary>
        internal RadioButton radioBtn_PwmOffDis;
        internal RadioButton radioBtn_PwmOffEn;
        internal Label label19;
        internal RadioButton radioBtn_PwmRevDis;
        internal RadioButton radioBtn_PwmRevEn;
        internal Label label20;
        /// <summary>
        /// Both CurveSpd buttons have Checked and Unchecked handlers, so one click on the other
        /// button raises Unchecked on the old one and Checked on the new one.
        /// </summary>
        internal RadioButton radioBtn_CurveSpdDis;
        internal RadioButton radioBtn_CurveSpdEn;
        internal GroupBox groupBox_CurveCfg;
        internal Label label_MinSpeed;
        internal Label label_MaxSpeed;
        internal Label label_YMaxSel;
        internal Label label_PwmX98;
        internal Label label_XON0;
        internal Label label_XON;
        internal Label label_YON;
        internal Label label_Y25;
        internal Label label_Y50;
        internal Label label_Y75;
        internal TextBox textBox_MinSpeed;
        internal TextBox textBox_MaxSpeed;
        /// <summary>
        /// Has a ValueChanged handler, but neither textBox_YMaxSel nor textBlock_YMaxSel is bound
        /// to it here.
        /// </summary>
        internal Slider slider_YMaxSel;
        internal TextBox textBox_YMaxSel;
        internal TextBlock textBlock_YMaxSel;
        internal RadioButton radioBtn_PwmX98Dis;
        internal RadioButton radioBtn_PwmX98En;
        /// <summary>
        /// Bound both ways to textBox_XON0, and both have handlers, so a value typed into the box
        /// and committed on lost focus runs the box's LostFocus handler and, through the binding,
        /// the slider's ValueChanged handler.
        /// </summary>
        internal Slider slider_XON0;
        internal TextBox textBox_XON0;
        internal TextBlock textBlock_XON0;
        internal Label label_XON0_Percent;
        internal Slider slider_XON;
        internal TextBox textBox_XON;
        internal TextBlock textBlock_XON;
        internal Label label_XON_Percent;
        internal Slider slider_YON;
        internal TextBox textBox_YON;
        internal TextBlock textBlock_YON;
        internal Label label_YON_Percent;
        internal Slider slider_Y25;
        internal TextBox textBox_Y25;
        internal TextBlock textBlock_Y25;
        internal Label label_Y25_Percent;
        internal Slider slider_Y50;
        internal TextBox textBox_Y50;
        internal TextBlock textBlock_Y50;
        internal Label label_Y50_Percent;
        internal Slider slider_Y75;
        internal TextBox textBox_Y75;
        internal TextBlock textBlock_Y75;
        internal Label label_Y75_Percent;
        internal GroupBox groupBox_Curve;
        /// <summary>
        /// Holds the PWM and RPM read-outs and sends MouseMove to gridCLCurve_MouseMove.
        /// </summary>
        internal Grid gridCLCurve;
        internal Label labelPWM;
        internal Label labelRPM;
        internal TabItem tabItem_Protect;
        internal GroupBox groupBox_ProtectConfig;
        internal ComboBox comboBox_FaultRestoreTimes;
        internal RadioButton radioBtn_LossPhaseDis;
        internal RadioButton radioBtn_LossPhaseEn;
        internal RadioButton radioBtn_Lock0Dis;
        internal RadioButton radioBtn_Lock0En;
        internal RadioButton radioBtn_Lock1Dis;
        internal RadioButton radioBtn_Lock1En;
        internal RadioButton radioBtn_Lock2Dis;
        internal RadioButton radioBtn_Lock2En;
        internal Slider slider_LockEmf;
        /// <summary>
        /// A TextBox bound both ways to slider_LockEmf; neither control has a handler in this file.
        /// </summary>
        internal TextBox TextBox_LockEmf;
        /// <summary>
        /// Bound to textBox_LimitITrip, and only the slider has a ValueChanged handler.
        /// </summary>
        internal Slider slider_LimitITrip;
        internal TextBox textBox_LimitITrip;
        internal RadioButton radioBtn_OcpDis0;
        internal RadioButton radioBtn_OcpDis1;
        internal TextBox textBox_OcpDa;
        internal TextBlock textBlock_OcpDa_Voltage;
        internal RadioButton radioBtn_OcpSel0;
        internal RadioButton radioBtn_OcpSel1;
        internal RadioButton radioBtn_OcpSel2;
        internal RadioButton radioBtn_OcpSel3;
        internal RadioButton radioBtn_OuvpThr0;
        internal RadioButton radioBtn_OuvpThr1;
        /// <summary>
        /// Has a ValueChanged handler, but textBox_UvpThr is not bound to it here; slider_OvpThr
        /// and textBox_OvpThr are set up the same way.
        /// </summary>
        internal Slider slider_UvpThr;
        internal TextBox textBox_UvpThr;
        internal Slider slider_OvpThr;
        internal TextBox textBox_OvpThr;
        internal RadioButton radioBtn_EtcEn0;
        internal RadioButton radioBtn_EtcEn1;
        internal RadioButton radioBtn_OcpMod0;
        internal RadioButton radioBtn_OcpMod1;
        internal RadioButton radioBtn_OcpMod2;
        internal TextBox textBox_LPNorhCur;
        internal TextBox textBox_LockMinSpeed;
        internal TextBox textBox_LockMaxSpeed;
        internal Label label_idlebrake_en;
        internal ComboBox comboBox_IdleBrakeEn;
        internal RadioButton radioBtn_CarrierSel0;
        internal RadioButton radioBtn_CarrierSel1;
        internal RadioButton radioBtn_CarrierSel2;
        internal RadioButton radioBtn_CarrierSel3;
        internal RadioButton radioBtn_SlpDis0;
        internal RadioButton radioBtn_SlpDis1;
        internal RadioButton radioBtn_McOffSel0;
        internal RadioButton radioBtn_McOffSel1;
        internal RadioButton radioBtn_McOffSel2;
        internal RadioButton radioBtn_McOffSel3;
        internal RadioButton radioBtn_IdleTime0;
        internal RadioButton radioBtn_IdleTime1;
        internal RadioButton radioBtn_IdleTime2;
        internal RadioButton radioBtn_IdleTime3;
        /// <summary>
        /// Each speed-block box has both LostFocus and KeyDown handlers; the In/Out speed text
        /// blocks next to it have none.
        /// </summary>
        internal TextBox textBox_SpdBlk0;
        internal TextBlock textBlock_SpdBlk0_InSpeed;
        internal TextBlock textBlock_SpdBlk0_OutSpeed;
        internal TextBox textBox_SpdBlk1;
        internal TextBlock textBlock_SpdBlk1_InSpeed;
        internal TextBlock textBlock_SpdBlk1_OutSpeed;
        internal TextBox textBox_SpdBlk2;
        internal TextBlock textBlock_SpdBlk2_InSpeed;
        internal TextBlock textBlock_SpdBlk2_OutSpeed;
        internal TextBox textBox_SpdBlkWid;
        internal TextBlock textBlock_SpdBlkWid_Speed;
        internal Slider slider_TheCompSel;
        /// <summary>
        /// Declared as a TextBlock, so BindValue gives it the text-block path and it only shows
        /// slider_TheCompSel's value.
        /// </summary>
        internal TextBlock textBox_TheCompSel;
        internal RadioButton radioBtn_PwrFltSel0;
        internal RadioButton radioBtn_PwrFltSel1;
        internal RadioButton radioBtn_PwrFltSel2;
        internal RadioButton radioBtn_PwrFltSel3;
        internal ComboBox comboBox_CmpModeSel;
        internal RadioButton radioBtn_Cmp0Phy0;
        internal RadioButton radioBtn_Cmp0Phy1;
        internal RadioButton radioBtn_Cmp0Phy2;
        internal RadioButton radioBtn_Cmp0Phy3;
        internal RadioButton radioBtn_AmpSingle0;
        internal RadioButton radioBtn_AmpSingle1;
        internal RadioButton radioBtn_AmpFs0;
        internal RadioButton radioBtn_AmpFs1;
        internal RadioButton radioBtn_DirInv0;
        internal RadioButton radioBtn_DirInv1;
        internal RadioButton radioBtn_DirEn00;
        internal RadioButton radioBtn_DirEn01;
        internal RadioButton radioBtn_DirEn10;
        internal RadioButton radioBtn_DirEn11;
        internal Slider slider_LimitSel;
        internal TextBlock textBlock_LimitSel;
        internal TabItem tabItem_Display;
        internal GroupBox groupBox_UserStatus;
        internal Label label87;
        internal Label label88;
        internal RadioButton radioBtn_dbgmd0;
        internal RadioButton radioBtn_dbgmd1;
        internal RadioButton radioBtn_dbgmd2;
        internal RadioButton radioBtn_dbgmd3;
        internal Label label89;
        internal Label label90;
        internal Label label91;
        internal Label label92;
        internal Label label93;
        /// <summary>
        /// Bound to textBox_SpdCtrl, which also has its own LostFocus handler.
        /// </summary>
        internal Slider slider_SpdCtrl;
        internal TextBox textBox_SpdCtrl;
        internal Label label94;
        internal RadioButton radioBtn_MotorDirDis;
        internal RadioButton radioBtn_MotorDirEn;
        internal RadioButton radioBtn_PwmDis;
        internal RadioButton radioBtn_PwmEn;
        internal ComboBox comboBox_FocDebug12;
        internal ComboBox comboBox_FocDebug34;
        internal TextBox textBox_MotorStatus;
        internal Label lblMessage;
        /// <summary>
        /// Registered under the name "flagEllipse" next to StatusLed, for the same name-based
        /// storyboard lookup.
        /// </summary>
        internal Ellipse flagEllipse;
        internal Label label_Speed;
        internal TextBox textBox_TargetSpeed;
        internal Label label_rpm;
        internal Label label_BoardCurrBase;
        internal TextBlock textblock_BoardCurrBase;
        internal Label label_BoardVolBase2;
        internal TextBlock textblock_BoardVolBase2;
        internal Label label_MotorPowerBase;
        internal TextBlock textblock_MotorPowerBase;
        internal GroupBox groupBox_FaultStatus;
        internal Label label30;
        internal TextBox textBox_FaultStatus;
        /// <summary>
        /// The eight fault indicators come from Led, so each starts as a 14-pixel gray circle.
        /// </summary>
        internal Ellipse ellipse_DuZhan;
        internal Ellipse ellipse_LossPhase;
        internal Ellipse ellipse_OverVoltage;
        internal Ellipse ellipse_UnderVoltage;
        internal Ellipse ellipse_OverTemp;
        internal Ellipse ellipse_OverCurrent;
        internal Ellipse ellipse_IrefErr;
        internal Ellipse ellipse_HallAbn;
        internal Label label_DuZhan;
        internal Label label_PhaseLoss;
        internal Label label_OVOL;
        internal Label label_UVOL;
        internal Label label_TSD;
        internal Label label_OCP;
        internal GroupBox groupBox_StatusReg;
        internal Label label31;
        internal Label label_OMEGA;
        internal Label label_UDC;
        internal Label label_WOUT;
        internal Label label_UQ;
        internal Label label_UD;
        internal Label label_IA_MAX;
        internal Label label_IB_MAX;
        internal Label label_ITRIP;
        internal Label label_HallOmega;
        internal Label label_IPDPOSITION;
        internal TextBox textBox_THETA;
        internal TextBox textBox_OMEGA;
        internal TextBox textBox_UDC;
        internal TextBox textBox_WOUT;
        internal TextBox textBox_UQ;
        internal TextBox textBox_UD;
        internal TextBox textBox_IA_MAX;
        internal TextBox textBox_IB_MAX;
        internal TextBox textBox_ITRIP;
        internal TextBox textBox_HallOmega;
        internal TextBox textBox_IPDPOSITION;
        internal Label label_IA_AREF;
        internal Label label_IB_AREF;
        internal Label label_IC_AREF;
        internal Label label_EMF;
        internal Label label_PWM_REAL;
        internal Label label_IQFDB;
        internal Label label_tim_arr;
        internal Label label_IC_MAX;
        internal Label label_POWER;
        internal Label label_RSV;
        internal TextBox textBox_IA_AREF;
        internal TextBox textBox_IB_AREF;
        internal TextBox textBox_IC_AREF;
        internal TextBox textBox_EMF;
        internal TextBox textBox_PWM_REAL;
        internal TextBox textBox_IQFDB;
        internal TextBox textBox_tim_arr;
        internal TextBox textBox_IC_MAX;
        internal TextBox textBox_POWER;
        internal TextBox textBox_RSV;
        internal TextBox textBox_StatusReg_SpdCtrl;
        internal GroupBox groupBox_OnOffTest;
        internal Label label_OnOffEn;
        internal Label label_StartDuty;
        internal Label label_StopDuty;
        internal Label label_TotalCnt;
        internal Label label_StartTime;
        internal Label label_StopTime;
        internal Label label_ExeCnt;
        internal Label label_FailCnt;
        /// <summary>
        /// Handled on Click, so code that sets IsChecked does not run
        /// checkBox_EnNewOnOffTest_Click; checkBox_DirSwitch is wired on Checked.
        /// </summary>
        internal CheckBox checkBox_EnNewOnOffTest;
        internal TextBox textBox_StartDuty;
        internal TextBox textBox_StopDuty;
        internal TextBox textBox_TotalOnOffCnt;
        internal TextBox textBox_StartDurationTime;
        internal TextBox textBox_StopDurationTime;
        internal TextBox textBox_DoneCnt;
        internal TextBox textBox_FailCnt;
        internal Label label_StartUnit;
        internal Label label_StopUnit;
        internal Label label_StartDurationUnit;
        internal Label label_StopDurationUnit;
        internal CheckBox checkBox_DirSwitch;
        internal TabItem tabItem_OnOff;
        internal GroupBox groupBox_TempSolution;
        internal Label label21;
        internal Label label22;
        internal Label label23;
        internal ComboBox comboBox_HallMd;
        internal ComboBox comboBox_HallSwiMd;
        internal ComboBox comboBox_PwmFlgSel;
        internal Label label73;
        internal Label label84;
        /// <summary>
        /// None of these register-named boxes gets a handler in this file.
        /// </summary>
        internal TextBox textBox_A8;
        internal Label label48;
        internal Label label57;
        internal Label label58;
        internal TextBox textBox_A9;
        internal TextBox textBox_AA;
        internal TextBox textBox_AB;
        internal TextBox textBox_AC;
        internal Label label59;
        internal Label label68;
        internal TextBox textBox_AD;
        internal Label label70;
        internal Label label71;
        internal Label label85;
        internal TextBox textBox_AE;
        internal TextBox textBox_AF;
        internal TextBox textBox_B0;
        internal TextBox textBox_B1;
        internal Label label43;
        internal Label label46;
        internal Label label47;
        internal TextBox textBox_B2;
        internal TextBox textBox_B3;
        internal TextBox textBox_B4;
        internal Label label95;
        internal Label label96;
        internal Label label97;
        internal TextBox textBox_B5;
        internal TextBox textBox_B6;
        internal TextBox textBox_B7;
        internal Label label98;
        internal TextBox textBox_94;
        internal Label label99;
        internal TextBox textBox_mpf_k3;
        internal Label label100;
        internal TextBox textBox_B8;
        internal Label label101;
        internal TextBox textBox_B9;
        internal Label label102;
        internal TextBox textBox_BA;
        internal Label label103;
        internal TextBox textBox_BB;
        internal Label label104;
        internal TextBox textBox_BC;
        internal Label label105;
        internal TextBox textBox_BD;
        internal Label label106;
        internal TextBox textBox_BE;
        internal Label label107;
        internal TextBox textBox_BF;
        internal Label label108;
        internal TextBox textBox_97;
        internal Label label109;
        internal TextBox textBox_98;
        internal Label label110;
        internal TextBox textBox_99;
        internal Label label111;
        internal TextBox textBox_9A;
        internal Label label112;
        internal TextBox textBox_9B;
        internal Label label113;
        internal TextBox textBox_A1;
        internal Label label114;
        internal TextBox textBox_A2;
        /// <summary>
        /// Its content is a bare WrapPanel rather than a Page, so this tab has no scroll viewer
        /// around it.
        /// </summary>
        internal TabItem tabItem_Download;
        internal Button btn_Generate;
        internal Button btn_WriteEfuse;
        internal Button btn_Erase;
        internal Button btn_Verify;
        internal Button btn_Open;
        internal Label label_CodeFile;
        internal TextBox textBox_CodeFile;
        internal Label label_SrcCrc;
        internal Ellipse ellipse_Verify;
        internal Label label_TargetCrc;
        internal Label label_VerifyStatus;
        internal Label label_SrcCodeFile;
        internal Label label_ChipCode;
        internal CheckBox checkBox_EnableWritingMode;
        internal CheckBox checkBox_EnableChangeVdc;
        internal Label label_WriteFile;
        internal Label label_VerifyFile;
        internal TextBox textBox_TotalCnt;
        internal TextBox textBox_PassedCnt;
        internal TextBox textBox_FailedCnt;
        internal Label label_CodeFileAddress;
        internal Label label_Bin_I2CAddr;
        /// <summary>
        /// The three action buttons sit in a horizontal StackPanel in grid1's Auto row, so that row
        /// is as tall as the buttons and the tabs get the rest.
        /// </summary>
        internal Button btnDebug;
        internal Button btnStop;
        internal Button btn_OnOffTest;

        /// <summary>
        /// Builds the tree top-down, sets Content, then gives the window a name scope before
        /// RegisterName, because RegisterName needs one. It then sets the slider maxima and the
        /// bindings, and attaches handlers last. Because the maxima and bindings come before any
        /// handler is attached, no ValueChanged or TextChanged handler runs during construction.
        /// Every field is assigned inside this method, so the bindings and handler lines at the end
        /// rely on that order.
        /// </summary>
        private void InitializeComponent()
        {
            DockPanel root = new DockPanel();

            Menu menu = new Menu();
            DockPanel.SetDock(menu, Dock.Top);
            MenuItem menuFile = new MenuItem();
            menuFile.Header = "File";
            menuOpen = new MenuItem();
            menuOpen.Header = "Open";
            MenuItem menuSave = new MenuItem();
            menuSave.Header = "Save";
            MenuItem menuLoadDefaultCfg = new MenuItem();
            menuLoadDefaultCfg.Header = "Load Default Config";
            menuFile.Items.Add(menuOpen);
            menuFile.Items.Add(menuSave);
            menuFile.Items.Add(menuLoadDefaultCfg);
            MenuItem menuRun = new MenuItem();
            menuRun.Header = "Debug";
            MenuItem menuDebug = new MenuItem();
            menuDebug.Header = "Debug";
            MenuItem menuStop = new MenuItem();
            menuStop.Header = "Stop";
            menuRun.Items.Add(menuDebug);
            menuRun.Items.Add(menuStop);
            MenuItem menuHelp = new MenuItem();
            menuHelp.Header = "Help";
            menuAbout = new MenuItem();
            menuAbout.Header = "About";
            menuHelp.Items.Add(menuAbout);
            menu.Items.Add(menuFile);
            menu.Items.Add(menuRun);
            menu.Items.Add(menuHelp);
            root.Children.Add(menu);

            statusBar1 = new StatusBar();
            DockPanel.SetDock(statusBar1, Dock.Bottom);
            StatusLed = Led();
            statusBar1.Items.Add(StatusLed);
            root.Children.Add(statusBar1);

            grid1 = new Grid();
            ColumnDefinition leftColumn = new ColumnDefinition();
            leftColumn.Width = new GridLength(220);
            grid1.ColumnDefinitions.Add(leftColumn);
            grid1.ColumnDefinitions.Add(new ColumnDefinition());
            grid1.RowDefinitions.Add(new RowDefinition());
            RowDefinition buttonRow = new RowDefinition();
            buttonRow.Height = GridLength.Auto;
            grid1.RowDefinitions.Add(buttonRow);
            root.Children.Add(grid1);

            DockPanel leftPanel = new DockPanel();
            label_Title = new Label();
            DockPanel.SetDock(label_Title, Dock.Top);
            leftPanel.Children.Add(label_Title);
            checkBox_SimulateComm = new CheckBox();
            DockPanel.SetDock(checkBox_SimulateComm, Dock.Top);
            leftPanel.Children.Add(checkBox_SimulateComm);
            Fill(groupBox_ID = new GroupBox(),
                textBox_SlvID = new TextBox(), label44 = new Label(), textBox_UID1 = new TextBox(), label45 = new Label(),
                textBox_SetI2CAddr = new TextBox(), textBox_SetChipID = new TextBox(),
                btn_ReadID = Command("Read ID"), btn_WriteID = Command("Write ID"));
            DockPanel.SetDock(groupBox_ID, Dock.Bottom);
            leftPanel.Children.Add(groupBox_ID);
            treeView1 = new TreeView();
            leftPanel.Children.Add(treeView1);
            Grid.SetRowSpan(leftPanel, 2);
            grid1.Children.Add(leftPanel);

            tabControl1 = new TabControl();
            Grid.SetColumn(tabControl1, 1);
            grid1.Children.Add(tabControl1);

            tabItem_SensorBasic = new TabItem();
            Fill(groupBox_TempParamCfg = new GroupBox(),
                label115 = new Label(), label_HallComMd = new Label(), label117 = new Label(), label118 = new Label(),
                label119 = new Label(), label120 = new Label(), label121 = new Label(), label122 = new Label(),
                label123 = new Label(), label124 = new Label(), label125 = new Label(), label126 = new Label(),
                label127 = new Label(), label128 = new Label(), label129 = new Label(), label130 = new Label(),
                comboBox_HallMode = new ComboBox(),
                radioBtn_HallComMd0 = Radio("HallComMd"), radioBtn_HallComMd1 = Radio("HallComMd"),
                radioBtn_HallComMd3 = Radio("HallComMd"), radioBtn_HallComMd2 = Radio("HallComMd"),
                radioBtn_Hall0RevDis = Radio("Hall0Rev"), radioBtn_Hall0RevEn = Radio("Hall0Rev"),
                radioBtn_Hall1RevDis = Radio("Hall1Rev"), radioBtn_Hall1RevEn = Radio("Hall1Rev"),
                radioBtn_Hall2RevDis = Radio("Hall2Rev"), radioBtn_Hall2RevEn = Radio("Hall2Rev"),
                comboBox_HallFgMd = new ComboBox(),
                radioBtn_HallForMdDis = Radio("HallForMd"), radioBtn_HallForMDEn = Radio("HallForMd"),
                radioBtn_HallStaMdDis = Radio("HallStaMd"), radioBtn_HallStaMdEn = Radio("HallStaMd"),
                radioBtn_HallCorMdDis = Radio("HallCorMd"), radioBtn_HallCorMdEn = Radio("HallCorMd"),
                radioBtn_HallPllDis = Radio("HallPll"), radioBtn_HallPllEn = Radio("HallPll"),
                radioBtn_HallLockSwiDis = Radio("HallLockSwi"), radioBtn_HallLockSwiEn = Radio("HallLockSwi"),
                radioBtn_HallStaOpDis = Radio("HallStaOp"), radioBtn_HallStaOpEn = Radio("HallStaOp"),
                radioBtn_HallCalMdDis = Radio("HallCalMd"), radioBtn_HallCallMdEn = Radio("HallCalMd"),
                radioBtn_HallSvMdDis = Radio("HallSvMd"), radioBtn_HallSvMdEn = Radio("HallSvMd"),
                radioBtn_HallLockExtEn = Radio("HallLockExt"), radioBtn_HallLockExtDis = Radio("HallLockExt"),
                radioBtn_HallPu0 = Radio("HallPu"), radioBtn_HallPu1 = Radio("HallPu"),
                slider_HallLockSel = new Slider(), textBlock_HallLockSel = new TextBlock(),
                slider_HallSwiMd = new Slider(), textBlock_HallSwiMd = new TextBlock());
            Grid hallLaCurveGrid = new Grid();
            contentCtrl_HallLaCurve = new ContentControl();
            hallLaCurveGrid.Children.Add(contentCtrl_HallLaCurve);
            textBlock_HallLaCurvePosition = new TextBlock();
            hallLaCurveGrid.Children.Add(textBlock_HallLaCurvePosition);
            Fill(groupBox_HallLeadAngle = new GroupBox(),
                label131 = new Label(), slider_HallLa0 = new Slider(), textBlock_HallLa0 = new TextBlock(),
                label132 = new Label(), slider_HallLa125 = new Slider(), textBlock_HallLa125 = new TextBlock(),
                label133 = new Label(), slider_HallLa250 = new Slider(), textBlock_HallLa250 = new TextBlock(),
                label134 = new Label(), slider_HallLa375 = new Slider(), textBlock_HallLa375 = new TextBlock(),
                label135 = new Label(), slider_HallLa500 = new Slider(), textBlock_HallLa500 = new TextBlock(),
                label136 = new Label(), slider_HallLa625 = new Slider(), textBlock_HallLa625 = new TextBlock(),
                label137 = new Label(), slider_HallLa750 = new Slider(), textBlock_HallLa750 = new TextBlock(),
                label138 = new Label(), slider_HallLa875 = new Slider(), textBlock_HallLa875 = new TextBlock(),
                label139 = new Label(), slider_HallLa999 = new Slider(), textBlock_HallLa999 = new TextBlock(),
                hallLaCurveGrid,
                radioBtn_HallLimSel0 = Radio("HallLimSel"), radioBtn_HallLimSel1 = Radio("HallLimSel"),
                radioBtn_HallRsv1_0 = Radio("HallRsv1"), radioBtn_HallRsv1_1 = Radio("HallRsv1"));
            tabItem_SensorBasic.Content = Page(groupBox_TempParamCfg, groupBox_HallLeadAngle);
            tabControl1.Items.Add(tabItem_SensorBasic);

            tabItem_SensorlessBasic = new TabItem();
            Fill(groupBox_mortorHwParam = new GroupBox(),
                label_JiDuiShu = new Label(), label_DianZu = new Label(), label_DianGan = new Label(),
                label_FanDianDongShi = new Label(), label_CaiYandDianZu = new Label(), label_FanDaBeiShu = new Label(),
                textBox_JiDuiShu = new TextBox(), textBox_DianZu = new TextBox(), textBox_DianGan = new TextBox(),
                textBox_FanDianDongShi = new TextBox(), textBox_CaiYandDianZu = new TextBox(),
                comboBox_FanDaBeiShu = new ComboBox(), textBox_RV = new TextBox(),
                radioButton_VdcAdj12 = Radio("VdcAdj"), radioButton_VdcAdj65 = Radio("VdcAdj"));
            Fill(groupBox_FOCParamerters = new GroupBox(),
                label2 = new Label(), label_PllSmo = new Label(), label_AOEN = new Label(), label_AOEK3 = new Label(),
                label_StaPll = new Label(), label6 = new Label(), label_SinAtan = new Label(), label9 = new Label(),
                label10 = new Label(), label11 = new Label(), label12 = new Label(), label_EBWMode = new Label(),
                label14 = new Label(), label15 = new Label(), label_EBW = new Label(),
                txtBlock_BaseFreq = new TextBlock(), label_BaseFreq = new Label(),
                txtBlock_SampleTime = new TextBlock(), label_SampleTime = new Label(),
                txtBlock_SpdBw = new TextBlock(), txtBlock_EBwMode = new TextBlock(),
                txtBlock_LeadAngle = new TextBlock(), label_Angle = new Label(),
                txtBlock_EKNum = new TextBlock(), txtBlock_TSMIN = new TextBlock(),
                txtBlock_DTSEL = new TextBlock(), label_DTSEL = new Label(), txtBlock_KSILDE = new TextBlock(),
                comboBox_SMPMode = new ComboBox(),
                radioButton_PllSmo_Dis = Radio("PllSmo"), radioButton_PllSmo_En = Radio("PllSmo"),
                radioBtn_MfpDis = Radio("Mfp"), radioBtn_MfpEn = Radio("Mfp"),
                textBox_MfpEk3 = new TextBox(),
                radioButton_StaPll_Dis = Radio("StaPll"), radioButton_StaPll_En = Radio("StaPll"),
                comboBox_Seg7En = new ComboBox(),
                radioButton_Atan_Dis = Radio("Atan"), radioButton_Atan_En = Radio("Atan"),
                radioButton_StaSin_Dis = Radio("StaSin"), radioButton_StaSin_En = Radio("StaSin"),
                slider_BaseFreq = new Slider(), slider_SampleTime = new Slider(), slider_SPDBw = new Slider(),
                slider_EBWMode = new Slider(), slider_LeadAngle = new Slider(), slider_EKNum = new Slider(),
                slider_TSMIN = new Slider(), slider_DTSEL = new Slider(), slider_KSILDE = new Slider(),
                textBox_EBw = new TextBox(), textBox_AtoBw = new TextBox());
            Fill(groupBox_StartConfig = new GroupBox(),
                label24 = new Label(), label_StartCurrent = new Label(), label26 = new Label(), label27 = new Label(),
                label28 = new Label(), label29 = new Label(), label_StartDuty30 = new Label(),
                comboBox_ContrlMode = new ComboBox(), textBox_StartCurrent = new TextBox(),
                textBox_StartDuty30 = new TextBox(), label_StartDutyUnit = new Label(),
                slider_EFreQAcc = new Slider(), textBlock_EFreQAcc = new TextBlock(),
                slider_EFreQMin = new Slider(), textBlock_EFreQMin = new TextBlock(),
                label32 = new Label(),
                radioButton_CloSpeed_0x = Radio("CloSpeed"), radioButton_CloSpeed_1x = Radio("CloSpeed"),
                radioButton_CloSpeed_2x = Radio("CloSpeed"), radioButton_CloSpeed_4x = Radio("CloSpeed"),
                radioButton_EFreQHold_1x = Radio("EFreQHold"), radioButton_EFreQHold_2x = Radio("EFreQHold"),
                radioButton_EFreQHold_4x = Radio("EFreQHold"), radioButton_EFreQHold_8x = Radio("EFreQHold"));
            Fill(groupBox_RunConfig = new GroupBox(),
                label33 = new Label(), label34 = new Label(), label35 = new Label(), label36 = new Label(),
                label37 = new Label(), label38 = new Label(), label39 = new Label(), label40 = new Label(),
                textBox_DQKp = new TextBox(), textBox_DQKi = new TextBox(),
                textBox_WKp = new TextBox(), textBox_WKi = new TextBox(),
                slider_WOutMax = new Slider(),
                radioButton_StaIncTime_1s = Radio("StaIncTime"), radioButton_StaIncTime_2s = Radio("StaIncTime"),
                radioButton_StaIncTime_4s = Radio("StaIncTime"), radioButton_StaIncTime_6s = Radio("StaIncTime"),
                slider_StbInc = new Slider(), slider_StaInc = new Slider(),
                textBlock_StbInc = new TextBlock(), textBlock_StaInc = new TextBlock(),
                radioBtn_ITripEn0 = Radio("ITripEn"), radioBtn_ITripEn1 = Radio("ITripEn"),
                textBox_WOutMax = new TextBox(), label42 = new Label(), textBlock_WOutMax = new TextBlock());
            tabItem_SensorlessBasic.Content = Page(groupBox_mortorHwParam, groupBox_FOCParamerters, groupBox_StartConfig, groupBox_RunConfig);
            tabControl1.Items.Add(tabItem_SensorlessBasic);

            tabItem_Function = new TabItem();
            Fill(groupBox_AligneCfg = new GroupBox(),
                label49 = new Label(), label52 = new Label(), label53 = new Label(), label54 = new Label(),
                label50 = new Label(), label51 = new Label(), label56 = new Label(), label55 = new Label(),
                comboBox_RPDAlign = new ComboBox(),
                radioBtn_RPD10_6us = Radio("RPD10"), radioBtn_RPD10_4us = Radio("RPD10"),
                radioBtn_RPD11_2us = Radio("RPD11"), radioBtn_RPD11_4us = Radio("RPD11"),
                slider_RPD12 = new Slider(), textBlock_RPD12 = new TextBlock(),
                radioBtn_RPD20_6us = Radio("RPD20"), radioBtn_RPD20_4us = Radio("RPD20"),
                slider_AlignDuty = new Slider(), textBlock_AlignDuty = new TextBlock(),
                slider_AlignTime = new Slider(), textBlock_AlignTime = new TextBlock(),
                slider_RPD21 = new Slider(), textBlock_RPD21 = new TextBlock());
            Fill(groupBox_ShunniWindConfig = new GroupBox(),
                label80 = new Label(), comboBox_RSDMode = new ComboBox(),
                label81 = new Label(), label82 = new Label(), label83 = new Label(),
                radioBtn_IsdFltSel0 = Radio("IsdFltSel"), radioBtn_IsdFltSel1 = Radio("IsdFltSel"),
                radioBtn_IsdFltSel2 = Radio("IsdFltSel"), radioBtn_IsdFltSel3 = Radio("IsdFltSel"),
                radioBtn_RvsAlignEn0 = Radio("RvsAlignEn"), radioBtn_RvsAlignEn1 = Radio("RvsAlignEn"),
                slider_StaticSpeed = new Slider(),
                radioBtn_ThresholdL = Radio("Threshold"), radioBtn_ThresholdH = Radio("Threshold"),
                slider_IsdMd2Time = new Slider(), textBlock_IsdMd2Time = new TextBlock(),
                textBlock_StaticSpeed = new TextBlock(),
                radioBtn_ForwardStaSpeed_1x = Radio("ForwardStaSpeed"), radioBtn_ForwardStaSpeed_2x = Radio("ForwardStaSpeed"),
                radioBtn_ForwardStaSpeed_4x = Radio("ForwardStaSpeed"), radioBtn_ForwardStaSpeed_8x = Radio("ForwardStaSpeed"),
                slider_ReverseBrakeSpeed = new Slider(), textBlock_ReverseBrakeSpeed = new TextBlock(),
                textBox_HaDu = new TextBox(), textBox_HaTi = new TextBox(), textBox_HallAlignSpeed = new TextBox(),
                comboBox_RsdBrakeEn = new ComboBox(), comboBox_FgDiv = new ComboBox(),
                comboBox_FgMul = new ComboBox(), comboBox_FgRdMd = new ComboBox(),
                radioBtn_FgIdleSetDis = Radio("FgIdleSet"), radioBtn_FgIdleSetEn = Radio("FgIdleSet"),
                radioBtn_RdsPu0 = Radio("RdsPu"), radioBtn_RdsPu1 = Radio("RdsPu"),
                label_FGCloseDelaySet = new Label(),
                radioBtn_04s = Radio("FgCloseDelay"), radioBtn_08s = Radio("FgCloseDelay"),
                radioBtn_12s = Radio("FgCloseDelay"), radioBtn_16s = Radio("FgCloseDelay"),
                comboBox_SpdCtrlMD = new ComboBox(), comboBox_StartClk = new ComboBox(), comboBox_SpeedVSet = new ComboBox(),
                radioButton_PwmOnOffhys0 = Radio("PwmOnOffhys"), radioButton_PwmOnOffhys1 = Radio("PwmOnOffhys"),
                radioBtn_IripRe0 = Radio("IripRe"), radioBtn_IripRe1 = Radio("IripRe"),
                radioBtn_QuickStaDis = Radio("QuickSta"), radioBtn_QuickStaEn = Radio("QuickSta"));
            tabItem_Function.Content = Page(groupBox_AligneCfg, groupBox_ShunniWindConfig);
            tabControl1.Items.Add(tabItem_Function);

            tabItem_Curve = new TabItem();
            Fill(groupBox_ExtendCfg = new GroupBox(),
                label_LimitSpeed = new Label(), textBox_LimitSpeed = new TextBox(),
                label_PwmOffDis = new Label(), radioBtn_PwmOffDis = Radio("PwmOff"), radioBtn_PwmOffEn = Radio("PwmOff"),
                label19 = new Label(), radioBtn_PwmRevDis = Radio("PwmRev"), radioBtn_PwmRevEn = Radio("PwmRev"),
                label20 = new Label(), radioBtn_CurveSpdDis = Radio("CurveSpd"), radioBtn_CurveSpdEn = Radio("CurveSpd"));
            Fill(groupBox_CurveCfg = new GroupBox(),
                label_MinSpeed = new Label(), label_MaxSpeed = new Label(), label_YMaxSel = new Label(),
                label_PwmX98 = new Label(), label_XON0 = new Label(), label_XON = new Label(),
                label_YON = new Label(), label_Y25 = new Label(), label_Y50 = new Label(), label_Y75 = new Label(),
                textBox_MinSpeed = new TextBox(), textBox_MaxSpeed = new TextBox(),
                slider_YMaxSel = new Slider(), textBox_YMaxSel = new TextBox(), textBlock_YMaxSel = new TextBlock(),
                radioBtn_PwmX98Dis = Radio("PwmX98"), radioBtn_PwmX98En = Radio("PwmX98"),
                slider_XON0 = new Slider(), textBox_XON0 = new TextBox(), textBlock_XON0 = new TextBlock(), label_XON0_Percent = new Label(),
                slider_XON = new Slider(), textBox_XON = new TextBox(), textBlock_XON = new TextBlock(), label_XON_Percent = new Label(),
                slider_YON = new Slider(), textBox_YON = new TextBox(), textBlock_YON = new TextBlock(), label_YON_Percent = new Label(),
                slider_Y25 = new Slider(), textBox_Y25 = new TextBox(), textBlock_Y25 = new TextBlock(), label_Y25_Percent = new Label(),
                slider_Y50 = new Slider(), textBox_Y50 = new TextBox(), textBlock_Y50 = new TextBlock(), label_Y50_Percent = new Label(),
                slider_Y75 = new Slider(), textBox_Y75 = new TextBox(), textBlock_Y75 = new TextBlock(), label_Y75_Percent = new Label());
            groupBox_Curve = new GroupBox();
            gridCLCurve = new Grid();
            // The two read-outs of gridCLCurve_MouseMove sit side by side above the curve.
            labelPWM = new Label();
            labelPWM.HorizontalAlignment = HorizontalAlignment.Left;
            labelPWM.VerticalAlignment = VerticalAlignment.Top;
            labelPWM.Margin = new Thickness(50, 0, 0, 0);
            gridCLCurve.Children.Add(labelPWM);
            labelRPM = new Label();
            labelRPM.HorizontalAlignment = HorizontalAlignment.Left;
            labelRPM.VerticalAlignment = VerticalAlignment.Top;
            labelRPM.Margin = new Thickness(250, 0, 0, 0);
            gridCLCurve.Children.Add(labelRPM);
            groupBox_Curve.Content = gridCLCurve;
            tabItem_Curve.Content = Page(groupBox_ExtendCfg, groupBox_CurveCfg, groupBox_Curve);
            tabControl1.Items.Add(tabItem_Curve);

            tabItem_Protect = new TabItem();
            Fill(groupBox_ProtectConfig = new GroupBox(),
                comboBox_FaultRestoreTimes = new ComboBox(),
                radioBtn_LossPhaseDis = Radio("LossPhase"), radioBtn_LossPhaseEn = Radio("LossPhase"),
                radioBtn_Lock0Dis = Radio("Lock0"), radioBtn_Lock0En = Radio("Lock0"),
                radioBtn_Lock1Dis = Radio("Lock1"), radioBtn_Lock1En = Radio("Lock1"),
                radioBtn_Lock2Dis = Radio("Lock2"), radioBtn_Lock2En = Radio("Lock2"),
                slider_LockEmf = new Slider(), TextBox_LockEmf = new TextBox(),
                slider_LimitITrip = new Slider(), textBox_LimitITrip = new TextBox(),
                radioBtn_OcpDis0 = Radio("OcpDis"), radioBtn_OcpDis1 = Radio("OcpDis"),
                textBox_OcpDa = new TextBox(), textBlock_OcpDa_Voltage = new TextBlock(),
                radioBtn_OcpSel0 = Radio("OcpSel"), radioBtn_OcpSel1 = Radio("OcpSel"),
                radioBtn_OcpSel2 = Radio("OcpSel"), radioBtn_OcpSel3 = Radio("OcpSel"),
                radioBtn_OuvpThr0 = Radio("OuvpThr"), radioBtn_OuvpThr1 = Radio("OuvpThr"),
                slider_UvpThr = new Slider(), textBox_UvpThr = new TextBox(),
                slider_OvpThr = new Slider(), textBox_OvpThr = new TextBox(),
                radioBtn_EtcEn0 = Radio("EtcEn"), radioBtn_EtcEn1 = Radio("EtcEn"),
                radioBtn_OcpMod0 = Radio("OcpMod"), radioBtn_OcpMod1 = Radio("OcpMod"), radioBtn_OcpMod2 = Radio("OcpMod"),
                textBox_LPNorhCur = new TextBox(), textBox_LockMinSpeed = new TextBox(), textBox_LockMaxSpeed = new TextBox(),
                label_idlebrake_en = new Label(), comboBox_IdleBrakeEn = new ComboBox(),
                radioBtn_CarrierSel0 = Radio("CarrierSel"), radioBtn_CarrierSel1 = Radio("CarrierSel"),
                radioBtn_CarrierSel2 = Radio("CarrierSel"), radioBtn_CarrierSel3 = Radio("CarrierSel"),
                radioBtn_SlpDis0 = Radio("SlpDis"), radioBtn_SlpDis1 = Radio("SlpDis"),
                radioBtn_McOffSel0 = Radio("McOffSel"), radioBtn_McOffSel1 = Radio("McOffSel"),
                radioBtn_McOffSel2 = Radio("McOffSel"), radioBtn_McOffSel3 = Radio("McOffSel"),
                radioBtn_IdleTime0 = Radio("IdleTime"), radioBtn_IdleTime1 = Radio("IdleTime"),
                radioBtn_IdleTime2 = Radio("IdleTime"), radioBtn_IdleTime3 = Radio("IdleTime"),
                textBox_SpdBlk0 = new TextBox(), textBlock_SpdBlk0_InSpeed = new TextBlock(), textBlock_SpdBlk0_OutSpeed = new TextBlock(),
                textBox_SpdBlk1 = new TextBox(), textBlock_SpdBlk1_InSpeed = new TextBlock(), textBlock_SpdBlk1_OutSpeed = new TextBlock(),
                textBox_SpdBlk2 = new TextBox(), textBlock_SpdBlk2_InSpeed = new TextBlock(), textBlock_SpdBlk2_OutSpeed = new TextBlock(),
                textBox_SpdBlkWid = new TextBox(), textBlock_SpdBlkWid_Speed = new TextBlock(),
                slider_TheCompSel = new Slider(), textBox_TheCompSel = new TextBlock(),
                radioBtn_PwrFltSel0 = Radio("PwrFltSel"), radioBtn_PwrFltSel1 = Radio("PwrFltSel"),
                radioBtn_PwrFltSel2 = Radio("PwrFltSel"), radioBtn_PwrFltSel3 = Radio("PwrFltSel"),
                comboBox_CmpModeSel = new ComboBox(),
                radioBtn_Cmp0Phy0 = Radio("Cmp0Phy"), radioBtn_Cmp0Phy1 = Radio("Cmp0Phy"),
                radioBtn_Cmp0Phy2 = Radio("Cmp0Phy"), radioBtn_Cmp0Phy3 = Radio("Cmp0Phy"),
                radioBtn_AmpSingle0 = Radio("AmpSingle"), radioBtn_AmpSingle1 = Radio("AmpSingle"),
                radioBtn_AmpFs0 = Radio("AmpFs"), radioBtn_AmpFs1 = Radio("AmpFs"),
                radioBtn_DirInv0 = Radio("DirInv"), radioBtn_DirInv1 = Radio("DirInv"),
                radioBtn_DirEn00 = Radio("DirEn0"), radioBtn_DirEn01 = Radio("DirEn0"),
                radioBtn_DirEn10 = Radio("DirEn1"), radioBtn_DirEn11 = Radio("DirEn1"),
                slider_LimitSel = new Slider(), textBlock_LimitSel = new TextBlock());
            tabItem_Protect.Content = Page(groupBox_ProtectConfig);
            tabControl1.Items.Add(tabItem_Protect);

            tabItem_Display = new TabItem();
            Fill(groupBox_UserStatus = new GroupBox(),
                label87 = new Label(), label88 = new Label(),
                radioBtn_dbgmd0 = Radio("dbgmd"), radioBtn_dbgmd1 = Radio("dbgmd"),
                radioBtn_dbgmd2 = Radio("dbgmd"), radioBtn_dbgmd3 = Radio("dbgmd"),
                label89 = new Label(), label90 = new Label(), label91 = new Label(), label92 = new Label(), label93 = new Label(),
                slider_SpdCtrl = new Slider(), textBox_SpdCtrl = new TextBox(), label94 = new Label(),
                radioBtn_MotorDirDis = Radio("MotorDir"), radioBtn_MotorDirEn = Radio("MotorDir"),
                radioBtn_PwmDis = Radio("Pwm"), radioBtn_PwmEn = Radio("Pwm"),
                comboBox_FocDebug12 = new ComboBox(), comboBox_FocDebug34 = new ComboBox(),
                textBox_MotorStatus = new TextBox(), lblMessage = new Label(), flagEllipse = Led(),
                label_Speed = new Label(), textBox_TargetSpeed = new TextBox(), label_rpm = new Label(),
                label_BoardCurrBase = new Label(), textblock_BoardCurrBase = new TextBlock(),
                label_BoardVolBase2 = new Label(), textblock_BoardVolBase2 = new TextBlock(),
                label_MotorPowerBase = new Label(), textblock_MotorPowerBase = new TextBlock());
            // EnumDevice copies this text into the status bar when a debugger is already plugged in
            // at start, before InitStatusReg runs.
            lblMessage.Content = "IDLE";
            Fill(groupBox_FaultStatus = new GroupBox(),
                label30 = new Label(), textBox_FaultStatus = new TextBox(),
                ellipse_DuZhan = Led(), ellipse_LossPhase = Led(), ellipse_OverVoltage = Led(), ellipse_UnderVoltage = Led(),
                ellipse_OverTemp = Led(), ellipse_OverCurrent = Led(), ellipse_IrefErr = Led(), ellipse_HallAbn = Led(),
                label_DuZhan = new Label(), label_PhaseLoss = new Label(), label_OVOL = new Label(),
                label_UVOL = new Label(), label_TSD = new Label(), label_OCP = new Label());
            Fill(groupBox_StatusReg = new GroupBox(),
                label31 = new Label(), label_OMEGA = new Label(), label_UDC = new Label(), label_WOUT = new Label(),
                label_UQ = new Label(), label_UD = new Label(), label_IA_MAX = new Label(), label_IB_MAX = new Label(),
                label_ITRIP = new Label(), label_HallOmega = new Label(), label_IPDPOSITION = new Label(),
                textBox_THETA = new TextBox(), textBox_OMEGA = new TextBox(), textBox_UDC = new TextBox(),
                textBox_WOUT = new TextBox(), textBox_UQ = new TextBox(), textBox_UD = new TextBox(),
                textBox_IA_MAX = new TextBox(), textBox_IB_MAX = new TextBox(), textBox_ITRIP = new TextBox(),
                textBox_HallOmega = new TextBox(), textBox_IPDPOSITION = new TextBox(),
                label_IA_AREF = new Label(), label_IB_AREF = new Label(), label_IC_AREF = new Label(),
                label_EMF = new Label(), label_PWM_REAL = new Label(), label_IQFDB = new Label(),
                label_tim_arr = new Label(), label_IC_MAX = new Label(), label_POWER = new Label(), label_RSV = new Label(),
                textBox_IA_AREF = new TextBox(), textBox_IB_AREF = new TextBox(), textBox_IC_AREF = new TextBox(),
                textBox_EMF = new TextBox(), textBox_PWM_REAL = new TextBox(), textBox_IQFDB = new TextBox(),
                textBox_tim_arr = new TextBox(), textBox_IC_MAX = new TextBox(), textBox_POWER = new TextBox(),
                textBox_RSV = new TextBox(), textBox_StatusReg_SpdCtrl = new TextBox());
            Fill(groupBox_OnOffTest = new GroupBox(),
                label_OnOffEn = new Label(), label_StartDuty = new Label(), label_StopDuty = new Label(),
                label_TotalCnt = new Label(), label_StartTime = new Label(), label_StopTime = new Label(),
                label_ExeCnt = new Label(), label_FailCnt = new Label(),
                checkBox_EnNewOnOffTest = new CheckBox(),
                textBox_StartDuty = new TextBox(), textBox_StopDuty = new TextBox(), textBox_TotalOnOffCnt = new TextBox(),
                textBox_StartDurationTime = new TextBox(), textBox_StopDurationTime = new TextBox(),
                textBox_DoneCnt = new TextBox(), textBox_FailCnt = new TextBox(),
                label_StartUnit = new Label(), label_StopUnit = new Label(),
                label_StartDurationUnit = new Label(), label_StopDurationUnit = new Label(),
                checkBox_DirSwitch = new CheckBox());
            tabItem_Display.Content = Page(groupBox_UserStatus, groupBox_FaultStatus, groupBox_StatusReg, groupBox_OnOffTest);
            tabControl1.Items.Add(tabItem_Display);

            tabItem_OnOff = new TabItem();
            Fill(groupBox_TempSolution = new GroupBox(),
                label21 = new Label(), label22 = new Label(), label23 = new Label(),
                comboBox_HallMd = new ComboBox(), comboBox_HallSwiMd = new ComboBox(), comboBox_PwmFlgSel = new ComboBox(),
                label73 = new Label(), label84 = new Label(), textBox_A8 = new TextBox(),
                label48 = new Label(), label57 = new Label(), label58 = new Label(),
                textBox_A9 = new TextBox(), textBox_AA = new TextBox(), textBox_AB = new TextBox(), textBox_AC = new TextBox(),
                label59 = new Label(), label68 = new Label(), textBox_AD = new TextBox(),
                label70 = new Label(), label71 = new Label(), label85 = new Label(),
                textBox_AE = new TextBox(), textBox_AF = new TextBox(), textBox_B0 = new TextBox(), textBox_B1 = new TextBox(),
                label43 = new Label(), label46 = new Label(), label47 = new Label(),
                textBox_B2 = new TextBox(), textBox_B3 = new TextBox(), textBox_B4 = new TextBox(),
                label95 = new Label(), label96 = new Label(), label97 = new Label(),
                textBox_B5 = new TextBox(), textBox_B6 = new TextBox(), textBox_B7 = new TextBox(),
                label98 = new Label(), textBox_94 = new TextBox(),
                label99 = new Label(), textBox_mpf_k3 = new TextBox(),
                label100 = new Label(), textBox_B8 = new TextBox(),
                label101 = new Label(), textBox_B9 = new TextBox(),
                label102 = new Label(), textBox_BA = new TextBox(),
                label103 = new Label(), textBox_BB = new TextBox(),
                label104 = new Label(), textBox_BC = new TextBox(),
                label105 = new Label(), textBox_BD = new TextBox(),
                label106 = new Label(), textBox_BE = new TextBox(),
                label107 = new Label(), textBox_BF = new TextBox(),
                label108 = new Label(), textBox_97 = new TextBox(),
                label109 = new Label(), textBox_98 = new TextBox(),
                label110 = new Label(), textBox_99 = new TextBox(),
                label111 = new Label(), textBox_9A = new TextBox(),
                label112 = new Label(), textBox_9B = new TextBox(),
                label113 = new Label(), textBox_A1 = new TextBox(),
                label114 = new Label(), textBox_A2 = new TextBox());
            tabItem_OnOff.Content = Page(groupBox_TempSolution);
            tabControl1.Items.Add(tabItem_OnOff);

            tabItem_Download = new TabItem();
            WrapPanel downloadPanel = new WrapPanel();
            AddAll(downloadPanel,
                btn_Generate = Command("Generate"), btn_WriteEfuse = Command("Write eFuse"),
                btn_Erase = Command("Erase"), btn_Verify = Command("Verify"), btn_Open = Command("Open"),
                label_CodeFile = new Label(), textBox_CodeFile = new TextBox(),
                label_SrcCrc = new Label(), ellipse_Verify = Led(), label_TargetCrc = new Label(),
                label_VerifyStatus = new Label(), label_SrcCodeFile = new Label(), label_ChipCode = new Label(),
                checkBox_EnableWritingMode = new CheckBox(), checkBox_EnableChangeVdc = new CheckBox(),
                label_WriteFile = new Label(), label_VerifyFile = new Label(),
                textBox_TotalCnt = new TextBox(), textBox_PassedCnt = new TextBox(), textBox_FailedCnt = new TextBox(),
                label_CodeFileAddress = new Label(), label_Bin_I2CAddr = new Label());
            tabItem_Download.Content = downloadPanel;
            tabControl1.Items.Add(tabItem_Download);

            StackPanel actionPanel = new StackPanel();
            actionPanel.Orientation = Orientation.Horizontal;
            AddAll(actionPanel,
                btnDebug = Command("Debug"), btnStop = Command("Stop"), btn_OnOffTest = Command("On/Off Test"));
            Grid.SetColumn(actionPanel, 1);
            Grid.SetRow(actionPanel, 1);
            grid1.Children.Add(actionPanel);

            Content = root;

            // As x:Name would: the blink storyboards of ExecuteDebugOpt find the two LEDs by name.
            NameScope.SetNameScope(this, new NameScope());
            StatusLed.Name = "StatusLed";
            RegisterName(StatusLed.Name, StatusLed);
            flagEllipse.Name = "flagEllipse";
            RegisterName(flagEllipse.Name, flagEllipse);

            // The widths of the register fields CalculateParam packs these values into.
            slider_TSMIN.Maximum = 15;
            slider_KSILDE.Maximum = 7;
            slider_RPD12.Maximum = 63;
            slider_AlignDuty.Maximum = 15;
            slider_AlignTime.Maximum = 15;
            slider_RPD21.Maximum = 3;

            // ConverUIToParam reads these texts (slider_DTSEL itself), as the XAML pages bind them.
            BindValue(txtBlock_BaseFreq, slider_BaseFreq);
            BindValue(txtBlock_SampleTime, slider_SampleTime);
            BindValue(txtBlock_SpdBw, slider_SPDBw);
            BindValue(txtBlock_EBwMode, slider_EBWMode);
            BindValue(txtBlock_LeadAngle, slider_LeadAngle);
            BindValue(txtBlock_EKNum, slider_EKNum);
            BindValue(txtBlock_TSMIN, slider_TSMIN);
            BindValue(txtBlock_DTSEL, slider_DTSEL);
            BindValue(txtBlock_KSILDE, slider_KSILDE);
            BindValue(textBlock_EFreQAcc, slider_EFreQAcc);
            BindValue(textBlock_EFreQMin, slider_EFreQMin);
            BindValue(textBlock_StbInc, slider_StbInc);
            BindValue(textBlock_StaInc, slider_StaInc);
            BindValue(textBox_WOutMax, slider_WOutMax);
            BindValue(textBlock_RPD12, slider_RPD12);
            BindValue(textBlock_RPD21, slider_RPD21);
            BindValue(textBlock_IsdMd2Time, slider_IsdMd2Time);
            BindValue(textBlock_HallLockSel, slider_HallLockSel);
            BindValue(textBlock_HallLa0, slider_HallLa0);
            BindValue(textBlock_HallLa125, slider_HallLa125);
            BindValue(textBlock_HallLa250, slider_HallLa250);
            BindValue(textBlock_HallLa375, slider_HallLa375);
            BindValue(textBlock_HallLa500, slider_HallLa500);
            BindValue(textBlock_HallLa625, slider_HallLa625);
            BindValue(textBlock_HallLa750, slider_HallLa750);
            BindValue(textBlock_HallLa875, slider_HallLa875);
            BindValue(textBlock_HallLa999, slider_HallLa999);
            BindValue(textBox_XON0, slider_XON0);
            BindValue(textBox_XON, slider_XON);
            BindValue(textBox_YON, slider_YON);
            BindValue(textBox_Y25, slider_Y25);
            BindValue(textBox_Y50, slider_Y50);
            BindValue(textBox_Y75, slider_Y75);
            BindValue(TextBox_LockEmf, slider_LockEmf);
            BindValue(textBox_LimitITrip, slider_LimitITrip);
            BindValue(textBox_TheCompSel, slider_TheCompSel);
            BindValue(textBlock_LimitSel, slider_LimitSel);
            BindValue(textBox_SpdCtrl, slider_SpdCtrl);

            Loaded += Window_Loaded;
            Closing += Window_Closing;
            KeyDown += Window_KeyDown;
            menuOpen.Click += menuOpen_Click;
            menuSave.Click += MenuSave_Click;
            menuLoadDefaultCfg.Click += MenuLoadDefaultCfg_Click;
            menuDebug.Click += MenuDebug_Click;
            menuStop.Click += MenuStop_Click;
            menuAbout.Click += menuAbout_Click;
            treeView1.SelectedItemChanged += treeView1_SelectedItemChanged;
            textBox_SlvID.LostFocus += textBox_SlvID_LostFocus;
            textBox_UID1.LostFocus += textBox_UID1_LostFocus;
            btn_ReadID.Click += btn_ReadID_Click;
            btn_WriteID.Click += btn_WriteID_Click;
            tabControl1.SelectionChanged += tabControl1_SelectionChanged;
            comboBox_HallMode.SelectionChanged += comboBox_HallMode_SelectionChanged;
            radioBtn_Hall0RevDis.Checked += radioBtn_Hall0RevDis_Checked;
            radioBtn_Hall0RevEn.Checked += radioBtn_Hall0RevEn_Checked;
            radioBtn_Hall1RevDis.Checked += radioBtn_Hall1RevDis_Checked;
            radioBtn_Hall1RevEn.Checked += radioBtn_Hall1RevEn_Checked;
            radioBtn_Hall2RevDis.Checked += radioBtn_Hall2RevDis_Checked;
            radioBtn_Hall2RevEn.Checked += radioBtn_Hall2RevEn_Checked;
            comboBox_HallFgMd.SelectionChanged += comboBox_HallFgMd_SelectionChanged;
            radioBtn_HallStaMdDis.Checked += radioBtn_HallStaMdDis_Checked;
            radioBtn_HallStaMdEn.Checked += radioBtn_HallStaMdEn_Checked;
            radioBtn_HallCorMdDis.Checked += radioBtn_HallCorMdDis_Checked;
            radioBtn_HallCorMdEn.Checked += radioBtn_HallCorMdEn_Checked;
            radioBtn_HallStaOpDis.Checked += radioBtn_HallStaOpDis_Checked;
            radioBtn_HallStaOpEn.Checked += radioBtn_HallStaOpEn_Checked;
            radioBtn_HallSvMdDis.Checked += radioBtn_HallSvMdDis_Checked;
            radioBtn_HallSvMdEn.Checked += radioBtn_HallSvMdEn_Checked;
            slider_HallLockSel.ValueChanged += slider_HallLockSel_ValueChanged;
            slider_HallSwiMd.ValueChanged += slider_HallSwiMd_ValueChanged;
            slider_HallLa0.ValueChanged += slider_HallLa0_ValueChanged;
            slider_HallLa125.ValueChanged += slider_HallLa125_ValueChanged;
            slider_HallLa250.ValueChanged += slider_HallLa250_ValueChanged;
            slider_HallLa375.ValueChanged += slider_HallLa375_ValueChanged;
            slider_HallLa500.ValueChanged += slider_HallLa500_ValueChanged;
            slider_HallLa625.ValueChanged += slider_HallLa625_ValueChanged;
            slider_HallLa750.ValueChanged += slider_HallLa750_ValueChanged;
            slider_HallLa875.ValueChanged += slider_HallLa875_ValueChanged;
            slider_HallLa999.ValueChanged += slider_HallLa999_ValueChanged;
            hallLaCurveGrid.MouseMove += Grid_MouseMove;
            textBox_JiDuiShu.LostFocus += textBox_JiDuiShu_LostFocus;
            textBox_JiDuiShu.KeyDown += textBox_JiDuiShu_KeyDown;
            textBox_DianZu.LostFocus += textBox_DianZu_LostFocus;
            textBox_DianGan.LostFocus += textBox_DianGan_LostFocus;
            textBox_FanDianDongShi.LostFocus += textBox_FanDianDongShi_LostFocus;
            textBox_CaiYandDianZu.LostFocus += textBox_CaiYandDianZu_LostFocus;
            comboBox_FanDaBeiShu.SelectionChanged += comboBox_FanDaBeiShu_SelectionChanged;
            textBox_RV.LostFocus += textBox_RV_LostFocus;
            radioButton_VdcAdj12.Checked += radioButton_VdcAdj12_Checked;
            radioButton_VdcAdj65.Checked += radioButton_VdcAdj65_Checked;
            comboBox_SMPMode.SelectionChanged += comboBox_SMPMode_SelectionChanged;
            radioButton_PllSmo_Dis.Checked += radioButton_PllSmo_Dis_Checked;
            radioButton_PllSmo_En.Checked += radioButton_PllSmo_En_Checked;
            radioBtn_MfpDis.Checked += radioBtn_MfpDis_Checked;
            radioBtn_MfpEn.Checked += radioBtn_MfpEn_Checked;
            textBox_MfpEk3.LostFocus += textBox_MfpEk3_LostFocus;
            radioButton_StaPll_Dis.Checked += radioButton_StaPll_Dis_Checked;
            radioButton_StaPll_En.Checked += radioButton_StaPll_En_Checked;
            comboBox_Seg7En.SelectionChanged += comboBox_Seg7En_SelectionChanged;
            slider_BaseFreq.ValueChanged += slider_BaseFreq_ValueChanged;
            textBox_EBw.LostFocus += textBox_EBw_LostFocus;
            textBox_AtoBw.LostFocus += textBox_AtoBw_LostFocus;
            comboBox_ContrlMode.SelectionChanged += comboBox_ContrlMode_SelectionChanged;
            textBox_StartCurrent.LostFocus += textBox_StartCurrent_LostFocus;
            textBox_StartDuty30.LostFocus += textBox_StartDuty30_LostFocus;
            textBox_DQKp.LostFocus += textBox_DQKp_LostFocus;
            textBox_DQKi.LostFocus += textBox_DQKi_LostFocus;
            textBox_WKp.LostFocus += textBox_WKp_LostFocus;
            textBox_WKi.LostFocus += textBox_WKi_LostFocus;
            slider_WOutMax.ValueChanged += slider_WOutMax_ValueChanged;
            textBox_WOutMax.LostFocus += textBox_WOutMax_LostFocus;
            comboBox_RPDAlign.SelectionChanged += comboBox_RPDAlign_SelectionChanged;
            slider_AlignDuty.ValueChanged += slider_AlignDuty_ValueChanged;
            slider_AlignTime.ValueChanged += slider_AlignTime_ValueChanged;
            comboBox_RSDMode.SelectionChanged += comboBox_RSDMode_SelectionChanged;
            radioBtn_RvsAlignEn0.Checked += radioBtn_RvsAlignEn0_Checked;
            radioBtn_RvsAlignEn1.Checked += radioBtn_RvsAlignEn1_Checked;
            slider_StaticSpeed.ValueChanged += slider_StaticSpeed_ValueChanged;
            slider_IsdMd2Time.ValueChanged += slider_IsdMd2Time_ValueChanged;
            slider_ReverseBrakeSpeed.ValueChanged += slider_ReverseBrakeSpeed_ValueChanged;
            textBox_HaDu.LostFocus += textBox_HaDu_LostFocus;
            textBox_HaTi.LostFocus += textBox_HaTi_LostFocus;
            textBox_HallAlignSpeed.LostFocus += textBox_HallAlignSpeed_LostFocus;
            comboBox_RsdBrakeEn.SelectionChanged += comboBox_RsdBrakeEn_SelectionChanged;
            comboBox_FgDiv.SelectionChanged += comboBox_FgDiv_SelectionChanged;
            comboBox_FgMul.SelectionChanged += comboBox_FgMul_SelectionChanged;
            comboBox_FgRdMd.SelectionChanged += comboBox_FgRdMd_SelectionChanged;
            comboBox_SpdCtrlMD.SelectionChanged += comboBox_SpdCtrlMD_SelectionChanged;
            comboBox_StartClk.SelectionChanged += comboBox_StartClk_SelectionChanged;
            textBox_LimitSpeed.LostFocus += textBox_LimitSpeed_LostFocus;
            radioBtn_PwmOffDis.Click += radioBtn_PwmOffDis_Click;
            radioBtn_PwmOffEn.Click += radioBtn_PwmOffEn_Click;
            radioBtn_PwmRevDis.Click += radioBtn_PwmRevDis_Click;
            radioBtn_PwmRevEn.Click += radioBtn_PwmRevEn_Click;
            radioBtn_CurveSpdDis.Checked += radioBtn_CurveSpdDis_Checked;
            radioBtn_CurveSpdDis.Unchecked += radioBtn_CurveSpdDis_Unchecked;
            radioBtn_CurveSpdEn.Checked += radioBtn_CurveSpdEn_Checked;
            radioBtn_CurveSpdEn.Unchecked += radioBtn_CurveSpdEn_Unchecked;
            textBox_MinSpeed.KeyDown += textBox_MinSpeed_KeyDown;
            textBox_MinSpeed.LostFocus += textBox_MinSpeed_LostFocus;
            textBox_MaxSpeed.KeyDown += textBox_MaxSpeed_KeyDown;
            textBox_MaxSpeed.LostFocus += textBox_MaxSpeed_LostFocus;
            slider_YMaxSel.ValueChanged += slider_YMaxSel_ValueChanged;
            radioBtn_PwmX98Dis.Click += radioBtn_PwmX98Dis_Click;
            radioBtn_PwmX98En.Click += radioBtn_PwmX98En_Click;
            slider_XON0.ValueChanged += slider_XON0_ValueChanged;
            textBox_XON0.LostFocus += textBox_XON0_LostFocus;
            slider_XON.ValueChanged += slider_XON_ValueChanged;
            textBox_XON.LostFocus += textBox_XON_LostFocus;
            slider_YON.ValueChanged += slider_YON_ValueChanged;
            textBox_YON.LostFocus += textBox_YON_LostFocus;
            slider_Y25.ValueChanged += slider_Y25_ValueChanged;
            textBox_Y25.LostFocus += textBox_Y25_LostFocus;
            slider_Y50.ValueChanged += slider_Y50_ValueChanged;
            textBox_Y50.LostFocus += textBox_Y50_LostFocus;
            slider_Y75.ValueChanged += slider_Y75_ValueChanged;
            textBox_Y75.LostFocus += textBox_Y75_LostFocus;
            gridCLCurve.MouseMove += gridCLCurve_MouseMove;
            comboBox_FaultRestoreTimes.SelectionChanged += comboBox_FaultRestoreTimes_SelectionChanged;
            slider_LimitITrip.ValueChanged += slider_LimitITrip_ValueChanged;
            textBox_OcpDa.LostFocus += textBox_OcpDa_LostFocus;
            textBox_OcpDa.KeyDown += textBox_OcpDa_KeyDown;
            slider_UvpThr.ValueChanged += slider_UvpThr_ValueChanged;
            slider_OvpThr.ValueChanged += slider_OvpThr_ValueChanged;
            textBox_LPNorhCur.LostFocus += textBox_LPNorhCur_LostFocus;
            textBox_LockMinSpeed.LostFocus += textBox_LockMinSpeed_LostFocus;
            textBox_LockMaxSpeed.LostFocus += textBox_LockMaxSpeed_LostFocus;
            comboBox_IdleBrakeEn.SelectionChanged += comboBox_IdleBrakeEn_SelectionChanged;
            textBox_SpdBlk0.LostFocus += textBox_SpdBlk0_LostFocus;
            textBox_SpdBlk0.KeyDown += textBox_SpdBlk0_KeyDown;
            textBox_SpdBlk1.LostFocus += textBox_SpdBlk1_LostFocus;
            textBox_SpdBlk1.KeyDown += textBox_SpdBlk1_KeyDown;
            textBox_SpdBlk2.LostFocus += textBox_SpdBlk2_LostFocus;
            textBox_SpdBlk2.KeyDown += textBox_SpdBlk2_KeyDown;
            textBox_SpdBlkWid.LostFocus += textBox_SpdBlkWid_LostFocus;
            textBox_SpdBlkWid.KeyDown += textBox_SpdBlkWid_KeyDown;
            slider_TheCompSel.ValueChanged += slider_TheCompSel_ValueChanged;
            comboBox_CmpModeSel.SelectionChanged += comboBox_CmpModeSel_SelectionChanged;
            slider_LimitSel.ValueChanged += slider_LimitSel_ValueChanged;
            textBox_SpdCtrl.LostFocus += textBox_SpdCtrl_LostFocus;
            comboBox_FocDebug12.SelectionChanged += comboBox_FocDebug12_SelectionChanged;
            comboBox_FocDebug34.SelectionChanged += comboBox_FocDebug34_SelectionChanged;
            checkBox_EnNewOnOffTest.Click += checkBox_EnNewOnOffTest_Click;
            checkBox_DirSwitch.Checked += checkBox_DirSwitch_Checked;
            btn_Generate.Click += btn_Generate_Click;
            btn_WriteEfuse.Click += btn_WriteEfuse_Click;
            btn_Erase.Click += btn_Erase_Click;
            btn_Verify.Click += btn_Verify_Click;
            btn_Open.Click += btn_Open_Click;
            checkBox_EnableWritingMode.Click += checkBox_EnableWritingMode_Click;
            checkBox_EnableChangeVdc.Click += checkBox_EnableChangeVdc_Click;
            btnDebug.Click += btnDebug_Click;
            btnStop.Click += btnStop_Click;
            btn_OnOffTest.Click += btn_OnOffTest_Click;
        }

        /// <summary>
        /// Every button made with the same groupName is mutually exclusive, e.g. the two "Hall0Rev"
        /// buttons; each option uses its own name, so groups don't affect each other.
        /// </summary>
        private static RadioButton Radio(string groupName)
        {
            RadioButton radioButton = new RadioButton();
            // GroupName, not a shared parent, makes the buttons exclusive here, since a whole
            // group lands in one wrap panel alongside other groups.
            radioButton.GroupName = groupName;
            return radioButton;
        }

        /// <summary>
        /// Binds a value text and its slider both ways, like Text="{Binding ElementName=slider_X,
        /// Path=Value}" with IsSnapToTickEnabled on the XAML pages: a moved slider sets the text,
        /// and a value written into the text moves the slider.
        /// </summary>
        private static void BindValue(FrameworkElement valueText, Slider slider)
        {
            // Snapping with no Ticks set rounds to multiples of the default TickFrequency of 1, so
            // a slider with a maximum of 3 only takes 0, 1, 2 or 3.
            slider.IsSnapToTickEnabled = true;
            // Uses Source instead of ElementName, so the binding needs no name lookup for these
            // code-built controls.
            Binding binding = new Binding("Value");
            binding.Source = slider;
            binding.Mode = BindingMode.TwoWay;
            // For a TextBlock the trigger has no effect, since a TextBlock never writes its text
            // back.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The as cast yields null for a TextBlock, which selects the display-only path.
            TextBox textBox = valueText as TextBox;
            if (textBox == null)
            {
                // textBox_TheCompSel, which is declared as a TextBlock, takes this path too.
                valueText.SetBinding(TextBlock.TextProperty, binding);
                return;
            }
            // Typed text reaches the slider when the box loses focus; text set by the code
            // (a loaded configuration) reaches it at once.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            textBox.SetBinding(TextBox.TextProperty, binding);
            // Attached after SetBinding, so the slider's initial value copied into the box does
            // not run the handler.
            textBox.TextChanged += BoundTextBox_TextChanged;
        }

        /// <summary>
        /// Runs on every text change, including the one the binding makes when the slider moves;
        /// that case writes the same value straight back to the slider.
        /// </summary>
        private static void BoundTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // Skipped while the user is typing, or typing "12" would first move the slider to 1;
            // the typed value is committed on lost focus instead.
            if (!textBox.IsKeyboardFocusWithin)
            {
                // If the text doesn't parse as a number, the conversion fails and the slider keeps
                // its previous value.
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        /// <summary>
        /// Content is the caption; each button's Click handler is attached at the end of
        /// InitializeComponent.
        /// </summary>
        private static Button Command(string text)
        {
            Button button = new Button();
            button.Content = text;
            return button;
        }

        /// <summary>
        /// Each LED starts as a 14-by-14 gray circle.
        /// </summary>
        private static Ellipse Led()
        {
            Ellipse ellipse = new Ellipse();
            ellipse.Width = 14;
            ellipse.Height = 14;
            ellipse.Fill = Brushes.Gray;
            return ellipse;
        }

        /// <summary>
        /// Children appear in argument order, which is the on-screen order in a wrap or stack
        /// panel; an element that already has a parent can't be added again.
        /// </summary>
        private static void AddAll(Panel panel, params UIElement[] elements)
        {
            foreach (UIElement element in elements)
            {
                panel.Children.Add(element);
            }
        }

        /// <summary>
        /// Returns the group box so it can be built inline within an assignment. All elements flow
        /// through one WrapPanel, so each label sits next to its input only because it is passed
        /// right before it.
        /// </summary>
        private static GroupBox Fill(GroupBox groupBox, params UIElement[] elements)
        {
            WrapPanel panel = new WrapPanel();
            AddAll(panel, elements);
            groupBox.Content = panel;
            return groupBox;
        }

        /// <summary>
        /// Stacks the group boxes vertically inside a ScrollViewer, so a tab taller than the window
        /// can be scrolled.
        /// </summary>
        private static ScrollViewer Page(params UIElement[] elements)
        {
            StackPanel panel = new StackPanel();
            AddAll(panel, elements);
            ScrollViewer viewer = new ScrollViewer();
            viewer.Content = panel;
            return viewer;
        }
    }
}
