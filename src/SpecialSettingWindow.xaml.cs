/*
 * Edits a block of special register settings held in a ParamStructureDef, and lets the user read
 * registers and efuse data through the main window. When the window loads, each combo box is
 * filled with its options and selects the entry whose index equals the stored byte. Each selection
 * handler then copies SelectedIndex back as a byte, so a list position is the register code. Reset
 * empties every list and refills it with index 0 selected. OK copies all controls into the config,
 * raises PassValuesEvent with a field-by-field copy of it, and closes the window;
 * m_sSpecialParamCfg must be assigned before the window loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    /// <summary>
    /// SpecialSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SpecialSettingWindow : Window
    {
        DateTime dtBeginTime;
        DateTime dtEndTime;
        /// <summary>
        /// Raised only by btn_OK_Click, carrying the edited register block. It is invoked directly,
        /// so a handler must be subscribed before OK is pressed.
        /// </summary>
        public event PassValuesHandler PassValuesEvent = null;
        public delegate void PassValuesHandler(object sender, PassValuesEventArgs e);
        public SpecialSettingWindow()
        {
            InitializeComponent();
            InitUserControl();
            // Casts the application's main window to MainWindow, which throws if that window is
            // some other Window type. Every register and efuse action below goes through this
            // reference.
            mainWindow = (MainWindow)Application.Current.MainWindow;
        }
        int InitUserControl()
        {
            return 0;
        }
        /// <summary>
        /// Puts the stored config on screen. Each box selects the index equal to its stored byte,
        /// so a byTSMin of 2 selects the third carrier-frequency entry. Items are only appended,
        /// never cleared, so this expects freshly built, empty lists; a second call would duplicate
        /// every entry.
        /// </summary>
        int LoadUserConfigUI()
        {
            // Must run first, because the SelectedIndex assignments below for TsdSel and for the
            // group from HallOvMd onward target boxes that only this call fills; with an empty
            // list there would be nothing to select.
            AddComboBoxItems();
            //1.2Control
            comboBox_IsdDirRev.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_IsdDirRev.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_IsdDirRev.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byIsdDirRev;
            comboBox_OvpSel.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_OvpSel.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_OvpSel.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byOvpSel;
            // TsdSel holds the ints 0 to 15, so the number shown equals the stored byte.
            comboBox_TsdSel.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byTsdSel;
            comboBox_DpmDis.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_DpmDis.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_DpmDis.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byDpmDis;
            comboBox_Foc_Dis.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_Foc_Dis.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_Foc_Dis.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byFocDis;
            comboBox_BootMod.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_BootMod.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_BootMod.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byBootMod;
            comboBox_TsdDis.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_TsdDis.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_TsdDis.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byTsdDis;
            comboBox_TsMin.Items.Add(FindResource("Cfg_CarrierFreq0"));
            comboBox_TsMin.Items.Add(FindResource("Cfg_CarrierFreq1"));
            comboBox_TsMin.Items.Add(FindResource("Cfg_CarrierFreq2"));
            comboBox_TsMin.Items.Add(FindResource("Cfg_CarrierFreq3"));
            comboBox_TsMin.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byTSMin;
            //1.3Control
            comboBox_RvsCurSel.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_RvsCurSel.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_RvsCurSel.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byRvsCutSel;
            //new single set: default is 1.8v,if checked then chose 3.6v
            if (m_sSpecialParamCfg.m_eSpecialRegCfg.byNewSingle == 1) checkBox_SmpMode.IsChecked = true;
            else checkBox_SmpMode.IsChecked = false;
            //Dig_TST config
            int i = 0;
            // Dig test values are the strings "0" to "31", so the text and the index match; for
            // example, a byDigTst of 7 selects "7".
            for (i = 0; i < 32; i++)
            {
                string s = i.ToString();
                comboBox_DigTest.Items.Add(s);

            }
            comboBox_DigTest.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byDigTst;
            comboBox_DigMoniCt.Items.Add(FindResource("Cfg_SPDigMoniCt0"));
            comboBox_DigMoniCt.Items.Add(FindResource("Cfg_SPDigMoniCt1"));
            comboBox_DigMoniCt.Items.Add(FindResource("Cfg_SPDigMoniCt2"));
            comboBox_DigMoniCt.Items.Add(FindResource("Cfg_SPDigMoniCt3"));
            comboBox_DigMoniCt.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byDigMoniCt;
            comboBox_TestMode.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_TestMode.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_TestMode.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byTestMode;
            comboBox_IrefDis.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_IrefDis.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_IrefDis.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byIrefDis;
            comboBox_HallOvMd.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byHallOvMd;
            comboBox_HallLttEn.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byHallLttEn;
            comboBox_StallTstQmax.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstQMax;
            comboBox_StallTstInc.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstInc;
            comboBox_StallTstEn.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstEn;
            comboBox_DrvDisMod.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byDrvDisMod;
            comboBox_Cmp0CkSel.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byCmp0CkSel;
            comboBox_UvloDis.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byUvloDis;
            comboBox_OvpDis.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byOvpDis;
            comboBox_FocLdVoltKp.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byFlocLdVoltKp;
            comboBox_FocLqVoltKp.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byFlocLqVoltKp;
            comboBox_FocFluxVoltKp.SelectedIndex = m_sSpecialParamCfg.m_eSpecialRegCfg.byFocFluxVoltKp;

            return 0;

        }
        /// <summary>
        /// Fills the lists that are identical in the load and reset paths. It only appends, so
        /// callers must start from empty lists, meaning a fresh window or a call after
        /// ClearUIContent. A list position is the value written to the config: the Kp boxes offer 0
        /// to 31, Cmp0CkSel offers 0 to 3, and UvloDis and OvpDis map Disable to 0 and Enable to 1.
        /// </summary>
        private void AddComboBoxItems()
        {
            int i = 0;
            for (i = 0; i < 16; i++)
            {
                // Adds boxed ints rather than strings. They display the same way, and only the
                // index is ever read back.
                comboBox_TsdSel.Items.Add(i);
            }
            comboBox_HallOvMd.Items.Add(FindResource("Cfg_UserHallOvMd0"));
            comboBox_HallOvMd.Items.Add(FindResource("Cfg_UserHallOvMd1"));
            comboBox_HallLttEn.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_HallLttEn.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_StallTstQmax.Items.Add(FindResource("Cfg_UserStallTstQmax0"));
            comboBox_StallTstQmax.Items.Add(FindResource("Cfg_UserStallTstQmax1"));
            comboBox_StallTstInc.Items.Add(FindResource("Cfg_UserHallLttEn0"));
            comboBox_StallTstInc.Items.Add(FindResource("Cfg_UserHallLttEn1"));
            comboBox_StallTstEn.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_StallTstEn.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_DrvDisMod.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_DrvDisMod.Items.Add(FindResource("Cfg_UserEnable1"));
            for (i = 0; i < 4; i++)
            {
                comboBox_Cmp0CkSel.Items.Add(i.ToString());
            }
            for (i = 0; i < 32; i++)
            {
                comboBox_FocLdVoltKp.Items.Add(i.ToString());
                comboBox_FocLqVoltKp.Items.Add(i.ToString());
                comboBox_FocFluxVoltKp.Items.Add(i.ToString());
            }
            comboBox_UvloDis.Items.Add("Disable");
            comboBox_UvloDis.Items.Add("Enable");
            
            comboBox_OvpDis.Items.Add("Disable");
            comboBox_OvpDis.Items.Add("Enable");
        }
        /// <summary>
        /// Rebuilds the lists the same way as LoadUserConfigUI, but selects index 0 everywhere and
        /// unchecks the sample-mode box, so OK afterwards stores 0 for every byte this window
        /// edits. It relies on btn_Reset_Click having emptied the lists first.
        /// </summary>
        private void LoadDefaultUI()
        {
            AddComboBoxItems();
            //1.2Control
            comboBox_IsdDirRev.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_IsdDirRev.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_IsdDirRev.SelectedIndex = 0;
            comboBox_OvpSel.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_OvpSel.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_OvpSel.SelectedIndex = 0;
            comboBox_TsdSel.SelectedIndex = 0;
            comboBox_DpmDis.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_DpmDis.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_DpmDis.SelectedIndex = 0;
            comboBox_Foc_Dis.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_Foc_Dis.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_Foc_Dis.SelectedIndex = 0;
            comboBox_BootMod.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_BootMod.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_BootMod.SelectedIndex = 0;
            comboBox_TsdDis.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_TsdDis.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_TsdDis.SelectedIndex = 0;
            comboBox_TsMin.Items.Add(FindResource("Cfg_CarrierFreq0"));
            comboBox_TsMin.Items.Add(FindResource("Cfg_CarrierFreq1"));
            comboBox_TsMin.Items.Add(FindResource("Cfg_CarrierFreq2"));
            comboBox_TsMin.Items.Add(FindResource("Cfg_CarrierFreq3"));
            comboBox_TsMin.SelectedIndex = 0;
            //1.3Control
            comboBox_RvsCurSel.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_RvsCurSel.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_RvsCurSel.SelectedIndex = 0;
            //new single set: default is 1.8v,if checked then chose 3.6v
            bool defValue = false;
            // Setting IsChecked in code does not raise Click, so checkBox_SmpMode_Click does not
            // run here; byNewSingle becomes 0 only when UpdateUIDataToParam runs on OK.
            checkBox_SmpMode.IsChecked = defValue;
            //Dig_TST config
            int i = 0;
            for (i = 0; i < 32; i++)
            {
                string s = i.ToString();
                comboBox_DigTest.Items.Add(s);

            }
            comboBox_DigTest.SelectedIndex = 0;
            comboBox_DigMoniCt.Items.Add(FindResource("Cfg_SPDigMoniCt0"));
            comboBox_DigMoniCt.Items.Add(FindResource("Cfg_SPDigMoniCt1"));
            comboBox_DigMoniCt.Items.Add(FindResource("Cfg_SPDigMoniCt2"));
            comboBox_DigMoniCt.Items.Add(FindResource("Cfg_SPDigMoniCt3"));
            comboBox_DigMoniCt.SelectedIndex = 0;
            comboBox_TestMode.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_TestMode.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_TestMode.SelectedIndex = 0;
            comboBox_IrefDis.Items.Add(FindResource("Cfg_UserEnable0"));
            comboBox_IrefDis.Items.Add(FindResource("Cfg_UserEnable1"));
            comboBox_IrefDis.SelectedIndex = 0;
            comboBox_HallOvMd.SelectedIndex = 0;
            comboBox_HallLttEn.SelectedIndex = 0;
            comboBox_StallTstQmax.SelectedIndex = 0;
            comboBox_StallTstInc.SelectedIndex = 0;
            comboBox_StallTstEn.SelectedIndex = 0;
            comboBox_DrvDisMod.SelectedIndex = 0;
            comboBox_Cmp0CkSel.SelectedIndex = 0;
            comboBox_UvloDis.SelectedIndex = 0;
            comboBox_OvpDis.SelectedIndex = 0;
            comboBox_FocLdVoltKp.SelectedIndex = 0;
            comboBox_FocLqVoltKp.SelectedIndex = 0;
            comboBox_FocFluxVoltKp.SelectedIndex = 0;
        }
        /// <summary>
        /// Finishes the edit. UpdateUIDataToParam runs first, so the stored config matches the
        /// controls at the moment OK is pressed. The event then gets a new S_SpecialRegCfg built
        /// field by field from that config. Fields this window never shows, such as byOcpSel,
        /// byDzSet, byIsdBrakeEn, fRV, byLaMd and byNewFunc, are carried over unchanged from the
        /// stored config.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            //save UI to pEse
            UpdateUIDataToParam();
            //update pEse
            PassValuesEventArgs ex = new PassValuesEventArgs(new ParamStructureDef.S_SpecialRegCfg
            {
                byOcpSel = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byOcpSel,
                byIsdDirRev = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byIsdDirRev,
                byOvpSel = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byOvpSel,
                byTsdSel = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byTsdSel,
                byDzSet = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byDzSet,
                byDpmDis = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byDpmDis,
                byOvpDis = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byOvpDis,
                byOcpDis = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byOcpDis,
                byTsdDis = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byTsdDis,
                byFocDis = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byFocDis,
                byBootMod = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byBootMod,
                byIsdBrakeEn = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byIsdBrakeEn,
                byIdleBrakeEn = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byIdleBrakeEn,
                byTSMin = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byTSMin,
                byRvsAlignEn = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byRvsAlignEn,
                byRvsCutSel = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byRvsCutSel,
                byNewSingle = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byNewSingle,
                byDigTst = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byDigTst,
                byDigMoniCt = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byDigMoniCt,
                fRV = this.m_sSpecialParamCfg.m_eSpecialRegCfg.fRV,
                byTestMode = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byTestMode,
                byIrefDis = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byIrefDis,
                byHallOvMd = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byHallOvMd,
                byHallLttEn = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byHallLttEn,
                byStallTstQMax = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstQMax,
                byStallTstInc = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstInc,
                byStallTstEn = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstEn,
                byDrvDisMod = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byDrvDisMod,
                byCmp0CkSel = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byCmp0CkSel,
                byUvloDis = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byUvloDis,
                byFlocLdVoltKp = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byFlocLdVoltKp,
                byFlocLqVoltKp = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byFlocLqVoltKp,
                byFocFluxVoltKp = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byFocFluxVoltKp,
                byRestaEn = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byRestaEn,
                byIsdFwMd = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byIsdFwMd,
                byLaMd = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byLaMd,
                byNewFunc = this.m_sSpecialParamCfg.m_eSpecialRegCfg.byNewFunc
            });
            // Listeners receive the values before the window closes.
            this.PassValuesEvent(this, ex);
            this.Close();
        }

        /// <summary>
        /// Runs once the XAML controls exist. m_sSpecialParamCfg must already be assigned here,
        /// because every selected index is read from it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadUserConfigUI();
        }
        /// <summary>
        /// Register block being edited. It is supplied by the caller through m_sSpecialParamCfg and
        /// updated in place by the selection handlers and by UpdateUIDataToParam.
        /// </summary>
        ParamStructureDef specialParamCfg;
        public ParamStructureDef m_sSpecialParamCfg
        {
            get { return specialParamCfg; }
            set { specialParamCfg = value; }
        }

        /// <summary>
        /// Clearing must come first because LoadDefaultUI only appends. Without it, each list would
        /// hold its options twice; IsdDirRev, for example, would show four entries.
        /// </summary>
        private void btn_Reset_Click(object sender, RoutedEventArgs e)
        {
            ClearUIContent();
            LoadDefaultUI();
        }
        /// <summary>
        /// Empties every combo box that the load paths fill. The sample-mode checkbox is left alone
        /// because LoadDefaultUI sets it directly. A cleared box has no selection, and a handler
        /// casting SelectedIndex -1 to byte stores 255 in the default unchecked context until
        /// LoadDefaultUI selects index 0 again.
        /// </summary>
        bool ClearUIContent()
        {
            comboBox_IsdDirRev.Items.Clear();
            comboBox_OvpSel.Items.Clear();
            comboBox_TsdSel.Items.Clear();
            comboBox_DpmDis.Items.Clear();
            comboBox_Foc_Dis.Items.Clear();
            comboBox_BootMod.Items.Clear();
            comboBox_TsdDis.Items.Clear();
            comboBox_TsMin.Items.Clear();
            comboBox_RvsCurSel.Items.Clear();
            comboBox_DigTest.Items.Clear();
            comboBox_DigMoniCt.Items.Clear();
            comboBox_TestMode.Items.Clear();
            comboBox_IrefDis.Items.Clear();
            comboBox_HallOvMd.Items.Clear();
            comboBox_HallLttEn.Items.Clear();
            comboBox_StallTstQmax.Items.Clear();
            comboBox_StallTstInc.Items.Clear();
            comboBox_StallTstEn.Items.Clear();
            comboBox_DrvDisMod.Items.Clear();
            comboBox_Cmp0CkSel.Items.Clear();
            comboBox_UvloDis.Items.Clear();
            comboBox_OvpDis.Items.Clear();
            comboBox_FocLdVoltKp.Items.Clear();
            comboBox_FocLqVoltKp.Items.Clear();
            comboBox_FocFluxVoltKp.Items.Clear();
            return true;
        }

        /// <summary>
        /// Copies all 25 combo indexes and the checkbox state into the config, casting each index
        /// to byte. An unselected box (-1) would become 255 in the default unchecked context.
        /// Returns 0 in every case.
        /// </summary>
        int UpdateUIDataToParam()
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byIsdDirRev = (byte)comboBox_IsdDirRev.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byOvpSel = (byte)comboBox_OvpSel.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byTsdSel = (byte)comboBox_TsdSel.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byDpmDis = (byte)comboBox_DpmDis.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byFocDis = (byte)comboBox_Foc_Dis.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byBootMod = (byte)comboBox_BootMod.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byTsdDis = (byte)comboBox_TsdDis.SelectedIndex;
            //最小载波周期
            m_sSpecialParamCfg.m_eSpecialRegCfg.byTSMin = (byte)comboBox_TsMin.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byRvsCutSel = (byte)comboBox_RvsCurSel.SelectedIndex;
            // GetValueOrDefault maps an indeterminate (null) state to false, so only a definite
            // check stores 1.
            if (checkBox_SmpMode.IsChecked.GetValueOrDefault() == true)
                m_sSpecialParamCfg.m_eSpecialRegCfg.byNewSingle = 1;
            else m_sSpecialParamCfg.m_eSpecialRegCfg.byNewSingle = 0;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byDigTst = (byte)comboBox_DigTest.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byDigMoniCt = (byte)comboBox_DigMoniCt.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byTestMode = (byte)comboBox_TestMode.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byIrefDis = (byte)comboBox_IrefDis.SelectedIndex;
            //HL_CFG,4,HALL_OV_MD
            m_sSpecialParamCfg.m_eSpecialRegCfg.byHallOvMd = (byte)comboBox_HallOvMd.SelectedIndex;
            //HL_CFG,2,HALL_LTT_EN
            m_sSpecialParamCfg.m_eSpecialRegCfg.byHallLttEn = (byte)comboBox_HallLttEn.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstQMax = (byte)comboBox_StallTstQmax.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstInc = (byte)comboBox_StallTstInc.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstEn = (byte)comboBox_StallTstEn.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byDrvDisMod = (byte)comboBox_DrvDisMod.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byCmp0CkSel = (byte)comboBox_Cmp0CkSel.SelectedIndex;
            //PA_CTRL,3, BIT[1:2] UVLO_DIS  
            m_sSpecialParamCfg.m_eSpecialRegCfg.byUvloDis = (byte)comboBox_UvloDis.SelectedIndex;
            //PA_CTRL,3, BIT[3]OVP_DIS 
            m_sSpecialParamCfg.m_eSpecialRegCfg.byOvpDis = (byte)comboBox_OvpDis.SelectedIndex;

            m_sSpecialParamCfg.m_eSpecialRegCfg.byFlocLdVoltKp = (byte)comboBox_FocLdVoltKp.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byFlocLqVoltKp = (byte)comboBox_FocLqVoltKp.SelectedIndex;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byFocFluxVoltKp = (byte)comboBox_FocFluxVoltKp.SelectedIndex;
            return 0;
        }
        /// <summary>
        /// Asks the main window to read the registers. A return of 0 counts as success and any
        /// other value as failure, and the status label reports which.
        /// </summary>
        private void btn_ReadReg_Click(object sender, RoutedEventArgs e)
        {
            int i32Ret = 0;
            label_RegStatus.Content = "Status2: 0%";
            i32Ret = mainWindow.ReadRegister();
            if (i32Ret == 0) label_RegStatus.Content = "Status2:100%...read register successfully";
            else label_RegStatus.Content = "Status2:80%...read register fail";
        }

        /// <summary>
        /// Uses a save dialog rather than an open dialog, so the user can name a bin file that does
        /// not exist yet. The chosen path only fills textBox_ReadEfuse; btn_ReadEfuse_Click writes
        /// to it later.
        /// </summary>
        private void btn_OpenEfuse_Click(object sender, RoutedEventArgs e)
        {
            //打开一个文件选择对话框
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Filter = "Bin files(*.Bin,*.bin)|*.Bin;*bin";
            // FilterIndex is 1-based, so this picks the first and only filter.
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = true;
            // ShowDialog returns a nullable bool. Comparing it to true treats cancel and null
            // alike, leaving the text box unchanged.
            if (dialog.ShowDialog() == true)
            {
                textBox_ReadEfuse.Text = dialog.FileName;
            }

        }

        /// <summary>
        /// Reads the efuse through the main window and saves it to the path in textBox_ReadEfuse,
        /// in two steps that each stop at the first nonzero return. The percentage in the status
        /// label marks how far the flow got: 30% means the verify step failed, 70% means writing
        /// the bin failed, and 100% means both passed.
        /// </summary>
        private void btn_ReadEfuse_Click(object sender, RoutedEventArgs e)
        {
            int i32Ret = 0;
            // Only an empty path is rejected here; any other text goes straight to LogEfuse2Bin.
            if (textBox_ReadEfuse.Text.Length == 0)
            {
                MessageBox.Show("file path is empty, please specify a bin file name to readback");
                return;
            }
            //Step 1.download data
            label_EfuseStatus.Content = "Status1:20%...";
            i32Ret = mainWindow.HandleVerifyFlow();
            if (i32Ret != 0)
            {
                label_EfuseStatus.Content = "Status1:30%...Read efuse fail";
                return;

            }
            //Step 2.generate bin file            
            label_EfuseStatus.Content = "Status1:60%...";
            string tmpStr = textBox_ReadEfuse.Text;
            // Runs only after HandleVerifyFlow returned 0. The path is passed exactly as typed or
            // chosen.
            i32Ret = mainWindow.LogEfuse2Bin(tmpStr);
            if (i32Ret != 0)
            {
                label_EfuseStatus.Content = "Status1:70%...Log efuse fail";
                return;

            }
            label_EfuseStatus.Content = "Status1:80%...";
            // X4 gives at least four uppercase hex digits, so 0x2F shows as 0x002F and 0x1A2B
            // shows as 0x1A2B.
            string readEfuseAdmin = string.Format("0x{0:X4}", mainWindow.m_wTgtSrcVal);
            label_readEfuseAdmin.Content = readEfuseAdmin;
            label_EfuseStatus.Content = "Status1:100%.Read efuse successfully";

        }
        MainWindow ownerMainWindow;
        /// <summary>
        /// The constructor fills this from Application.Current.MainWindow. A caller may replace it,
        /// and the register, efuse and hall buttons call through whatever it holds.
        /// </summary>
        public MainWindow mainWindow
        {
            get { return ownerMainWindow; }
            set { ownerMainWindow = value; }

        }

        /// <summary>
        /// Same steps and status messages as btn_ReadReg_Click.
        /// </summary>
        private void btn_ReadReg_Click_1(object sender, RoutedEventArgs e)
        {
            int i32Ret = 0;
            label_RegStatus.Content = "Status2: 0%";
            i32Ret = mainWindow.ReadRegister();
            if (i32Ret == 0) label_RegStatus.Content = "Status2:100%...read register successfully";
            else label_RegStatus.Content = "Status2:80%...read register fail";
        }

        /// <summary>
        /// Each selection handler from here down stores the new SelectedIndex as the matching
        /// config byte, so the config follows the UI while the user edits. Selection changes made
        /// in code by the load and reset paths reach these handlers too. Because options were added
        /// in code order, the index is the code: choosing the second entry stores 1.
        /// </summary>
        private void comboBox_IsdDirRev_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byIsdDirRev = (byte)comboBox_IsdDirRev.SelectedIndex;
        }

        private void comboBox_OvpSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byOvpSel = (byte)comboBox_OvpSel.SelectedIndex;
        }

        private void comboBox_TsdSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byTsdSel = (byte)comboBox_TsdSel.SelectedIndex;
        }

        private void comboBox_DpmDis_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byDpmDis = (byte)comboBox_DpmDis.SelectedIndex;
        }

        private void comboBox_Foc_Dis_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byFocDis = (byte)comboBox_Foc_Dis.SelectedIndex;
        }

        private void comboBox_BootMod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byBootMod = (byte)comboBox_BootMod.SelectedIndex;
        }

        private void comboBox_TsdDis_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byTsdDis = (byte)comboBox_TsdDis.SelectedIndex;
        }

        /// <summary>
        /// TsMin offers four carrier-frequency entries, so byTSMin ranges from 0 to 3 while an
        /// entry is selected.
        /// </summary>
        private void comboBox_TsMin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byTSMin = (byte)comboBox_TsMin.SelectedIndex;
        }
        private void comboBox_RvsCurSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byRvsCutSel = (byte)comboBox_RvsCurSel.SelectedIndex;
        }

        /// <summary>
        /// Click fires for user clicks, not when IsChecked is set in code. The load path sets
        /// IsChecked from byNewSingle itself, and after Reset only OK writes the 0 back. An
        /// indeterminate (null) state stores 0.
        /// </summary>
        private void checkBox_SmpMode_Click(object sender, RoutedEventArgs e)
        {
            
            if (checkBox_SmpMode.IsChecked.GetValueOrDefault() == true)
                 m_sSpecialParamCfg.m_eSpecialRegCfg.byNewSingle = 1;
            else m_sSpecialParamCfg.m_eSpecialRegCfg.byNewSingle = 0;
           
        }

        /// <summary>
        /// DigTest lists 0 to 31, so byDigTst stays within 0 to 31 while an entry is selected.
        /// </summary>
        private void comboBox_DigTest_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byDigTst = (byte)comboBox_DigTest.SelectedIndex;
        }

        private void comboBox_TestMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byTestMode = (byte)comboBox_TestMode.SelectedIndex;
        }

        private void comboBox_DigMoniCt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byDigMoniCt = (byte)comboBox_DigMoniCt.SelectedIndex;
        }

        private void comboBox_IrefDis_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the index from the sender rather than the named field; the result is the same
            // when the event comes from comboBox_IrefDis.
            ComboBox cmbBox = sender as ComboBox;
            m_sSpecialParamCfg.m_eSpecialRegCfg.byIrefDis = (byte)cmbBox.SelectedIndex;
        }

        private void comboBox_HallOvMd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byHallOvMd = (byte)comboBox_HallOvMd.SelectedIndex;
        }

        private void comboBox_HallLttEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byHallLttEn = (byte)comboBox_HallLttEn.SelectedIndex;
        }

        private void comboBox_StallTstQmax_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstQMax = (byte)comboBox_StallTstQmax.SelectedIndex;
        }

        private void comboBox_StallTstInc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstInc = (byte)comboBox_StallTstInc.SelectedIndex;
        }

        private void comboBox_StallTstEn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byStallTstEn = (byte)comboBox_StallTstEn.SelectedIndex;
        }

        private void comboBox_DrvDisMod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byDrvDisMod = (byte)comboBox_DrvDisMod.SelectedIndex;
        }

        private void comboBox_Cmp0CkSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byCmp0CkSel = (byte)comboBox_Cmp0CkSel.SelectedIndex;
        }

        private void comboBox_AdcVRef_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void comboBox_UvloDis_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byUvloDis = (byte)comboBox_UvloDis.SelectedIndex;
        }

        private void comboBox_OvpDis_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byOvpDis = (byte)comboBox_OvpDis.SelectedIndex;
        }

        private void comboBox_FocLdVoltKp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The three Kp boxes list 0 to 31, so the stored byte equals the number shown;
            // choosing "12" stores 12. The config field keeps its own spelling, byFlocLdVoltKp.
            m_sSpecialParamCfg.m_eSpecialRegCfg.byFlocLdVoltKp = (byte)comboBox_FocLdVoltKp.SelectedIndex;
        }

        private void comboBox_FocLqVoltKp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byFlocLqVoltKp = (byte)comboBox_FocLqVoltKp.SelectedIndex;
        }

        private void comboBox_FocFluxVoltKp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sSpecialParamCfg.m_eSpecialRegCfg.byFocFluxVoltKp = (byte)comboBox_FocFluxVoltKp.SelectedIndex;
        }

        private void checkBox_ShowHallComMd_Click(object sender, RoutedEventArgs e)
        {
            // Passes true only for a definite check; an indeterminate (null) state is sent as
            // false.
            mainWindow.ShowHallComMd(checkBox_ShowHallComMd.IsChecked.GetValueOrDefault()==true);
        }
    }
}
