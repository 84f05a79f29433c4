/*
 * Mirrors a block of motor and Hall settings from the main window onto this user control so the
 * same parameters can be edited here. The constructor casts the owner to MainWindow and copies
 * slider ranges and combo item lists from it. It then ties each local control to its main-window
 * twin through CommonFunc helpers and routes chosen local events to the main window's own
 * handlers. Two public methods copy every mirrored value across, one in each direction. The Hall
 * model choice lives in no control but in the main window's
 * m_sMotorParamCfg.m_sHallParamCfg.byHallModsel, which LoadHallModel reads and the two Checked
 * handlers write.
 */
using System.Windows;
using System.Windows.Controls;


namespace IxbeZo
{
    /// <summary>
    /// uc_2HallICCoolFan_s1.xaml 的交互逻辑
    /// </summary>
    public partial class uc_2HallICCoolFan_s1 : UserControl
    {
        /// <summary>
        /// Owner cast to MainWindow; every other member reaches the main window through this. If
        /// the owner passed in is not a MainWindow, it stays null and the first member access in
        /// the constructor throws NullReferenceException.
        /// </summary>
        private MainWindow mainWindow
        {
            get;
            set;
        }

        private uc_2HallICCoolFan_s2 m_uc_2HallICCoolFan_s2Win;

        /// <summary>
        /// Expects the MainWindow that already holds the real controls; each step below depends on
        /// the ones before it.
        /// </summary>
        public uc_2HallICCoolFan_s1(Window owner)
        {
            // Must be assigned before the binding, event and range steps, since all of them
            // dereference mainWindow.
            mainWindow = owner as MainWindow;
            // Creates the named XAML controls; the binding, event and range steps that follow
            // would hit null fields if run before this.
            InitializeComponent();
            SetBinding2MainWindowCtrl(owner);
            Delegate2MainWindowEvent(owner);
            // Runs after the bindings exist, copying ranges and item lists and then setting the
            // Hall model radio button from the stored config.
            InitUICtrl(owner);

            // The Hall compare mode label and its four radio buttons start hidden and disabled; a
            // caller reveals them with ShowHallComMd(true).
            ShowHallComMd(false);
        }

        /// <summary>
        /// Makes each local slider span the same range and tick marks as its main-window twin. WPF
        /// coerces a Slider's Value into Minimum..Maximum, so without this step a mirrored value
        /// outside the local XAML range would be clamped. For example, 200 against a local maximum
        /// of 100 would show, and copy back, as 100.
        /// </summary>
        private void InitUICtrl(Window owner)
        {
            slider_HallSwiMd.Minimum = mainWindow.slider_HallSwiMd.Minimum;
            slider_HallSwiMd.Maximum = mainWindow.slider_HallSwiMd.Maximum;
            slider_HallSwiMd.Ticks = mainWindow.slider_HallSwiMd.Ticks;
            // Sets radioBtn_HallIC or radioBtn_HallSensor from byHallModsel while the other ranges
            // are being copied.
            LoadHallModel();

            // Shares the main window's ItemCollection instead of building a new list, so both
            // combos list the same items in the same order; the copy methods rely on this when
            // they transfer SelectedIndex rather than the selected item.
            comboBox_FanDaBeiShu.ItemsSource = mainWindow.comboBox_FanDaBeiShu.Items;

            slider_BaseFreq.Minimum = mainWindow.slider_BaseFreq.Minimum;
            slider_BaseFreq.Maximum = mainWindow.slider_BaseFreq.Maximum;
            slider_BaseFreq.Ticks = mainWindow.slider_BaseFreq.Ticks;
            slider_SampleTime.Minimum = mainWindow.slider_SampleTime.Minimum;
            slider_SampleTime.Maximum = mainWindow.slider_SampleTime.Maximum;
            slider_SampleTime.Ticks = mainWindow.slider_SampleTime.Ticks;
            slider_SPDBw.Minimum = mainWindow.slider_SPDBw.Minimum;
            slider_SPDBw.Maximum = mainWindow.slider_SPDBw.Maximum;
            slider_SPDBw.Ticks = mainWindow.slider_SPDBw.Ticks;
            slider_LeadAngle.Minimum = mainWindow.slider_LeadAngle.Minimum;
            slider_LeadAngle.Maximum = mainWindow.slider_LeadAngle.Maximum;
            slider_LeadAngle.Ticks = mainWindow.slider_LeadAngle.Ticks;
            slider_TSMIN.Minimum = mainWindow.slider_TSMIN.Minimum;
            slider_TSMIN.Maximum = mainWindow.slider_TSMIN.Maximum;
            slider_TSMIN.Ticks = mainWindow.slider_TSMIN.Ticks;
            slider_DTSEL.Minimum = mainWindow.slider_DTSEL.Minimum;
            slider_DTSEL.Maximum = mainWindow.slider_DTSEL.Maximum;
            slider_DTSEL.Ticks = mainWindow.slider_DTSEL.Ticks;

            // Same shared-items arrangement as comboBox_FanDaBeiShu, so an index means the same
            // control mode in both combos.
            comboBox_ContrlMode.ItemsSource = mainWindow.comboBox_ContrlMode.Items;

            slider_EFreQMin.Minimum = mainWindow.slider_EFreQMin.Minimum;
            slider_EFreQMin.Maximum = mainWindow.slider_EFreQMin.Maximum;
            slider_EFreQMin.Ticks = mainWindow.slider_EFreQMin.Ticks;

            slider_StbInc.Minimum= mainWindow.slider_StbInc.Minimum;
            slider_StbInc.Maximum=mainWindow.slider_StbInc.Maximum;
            slider_StbInc.Ticks=mainWindow.slider_StbInc.Ticks;
            slider_StaInc.Minimum=mainWindow.slider_StaInc.Minimum;
            slider_StaInc.Maximum=mainWindow.slider_StaInc.Maximum;
            slider_StaInc.Ticks=mainWindow.slider_StaInc.Ticks;

            slider_WOutMax.Minimum=mainWindow.slider_WOutMax.Minimum;
            slider_WOutMax.Maximum=mainWindow.slider_WOutMax.Maximum;
            slider_WOutMax.Ticks=mainWindow.slider_WOutMax.Ticks;
        }

        /// <summary>
        /// Links each local control to the main-window control of the same name through CommonFunc
        /// helpers; the three-argument calls further down name the linked property explicitly.
        /// </summary>
        private void SetBinding2MainWindowCtrl(Window owner)
        {
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Hall0RevDis, radioBtn_Hall0RevDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Hall0RevEn, radioBtn_Hall0RevEn);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Hall1RevDis, radioBtn_Hall1RevDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_Hall1RevEn, radioBtn_Hall1RevEn);
            CommonFunc.SetBinding2Slider(mainWindow.slider_HallSwiMd, slider_HallSwiMd);
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_HallSwiMd, textBlock_HallSwiMd);
            // The HallStaOp pair is linked here and copied by both copy methods, but no event
            // handler is forwarded for it.
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallStaOpDis, radioBtn_HallStaOpDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallStaOpEn, radioBtn_HallStaOpEn);

            // Links the four Hall compare mode buttons; the same buttons and label are linked
            // twice more below, on Opacity and on IsEnabled.
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd0, radioBtn_HallComMd0);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd1, radioBtn_HallComMd1);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd3, radioBtn_HallComMd3);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd2, radioBtn_HallComMd2);

            //label_HallComMd  注意绑定的是Opacity属性
            CommonFunc.SetBinding2Label(mainWindow.label_HallComMd, label_HallComMd, Label.OpacityProperty);
            // Opacity is one of the two properties ShowHallComMd sets, so this group's visibility
            // is tied to the main window's group as well as its checked state.
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd0, radioBtn_HallComMd0, RadioButton.OpacityProperty);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd1, radioBtn_HallComMd1, RadioButton.OpacityProperty);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd3, radioBtn_HallComMd3, RadioButton.OpacityProperty);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd2, radioBtn_HallComMd2, RadioButton.OpacityProperty);
            //label_HallComMd  注意绑定的是IsEnabled属性
            CommonFunc.SetBinding2Label(mainWindow.label_HallComMd, label_HallComMd, Label.IsEnabledProperty);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd0, radioBtn_HallComMd0, RadioButton.IsEnabledProperty);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd1, radioBtn_HallComMd1, RadioButton.IsEnabledProperty);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd3, radioBtn_HallComMd3, RadioButton.IsEnabledProperty);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallComMd2, radioBtn_HallComMd2, RadioButton.IsEnabledProperty);

            CommonFunc.SetBinding2TextBox(mainWindow.textBox_JiDuiShu, textBox_JiDuiShu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DianZu, textBox_DianZu);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DianGan, textBox_DianGan);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_FanDianDongShi, textBox_FanDianDongShi);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_CaiYandDianZu, textBox_CaiYandDianZu);
            // The combo is linked here in addition to sharing its item list through ItemsSource in
            // InitUICtrl.
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_FanDaBeiShu, comboBox_FanDaBeiShu);
            CommonFunc.SetBinding2Slider(mainWindow.slider_BaseFreq, slider_BaseFreq);
            CommonFunc.SetBinding2Slider(mainWindow.slider_SampleTime, slider_SampleTime);
            CommonFunc.SetBinding2Slider(mainWindow.slider_SPDBw, slider_SPDBw);
            CommonFunc.SetBinding2Slider(mainWindow.slider_LeadAngle, slider_LeadAngle);
            CommonFunc.SetBinding2Slider(mainWindow.slider_TSMIN, slider_TSMIN);
            CommonFunc.SetBinding2Slider(mainWindow.slider_DTSEL, slider_DTSEL);

            // Auto-bandwidth, control mode and start current sit together here and also have their
            // events forwarded in Delegate2MainWindowEvent.
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_AtoBw, textBox_AtoBw);
            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_ContrlMode, comboBox_ContrlMode);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_StartCurrent, textBox_StartCurrent);

            CommonFunc.SetBinding2Slider(mainWindow.slider_EFreQMin, slider_EFreQMin);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_0x, radioButton_CloSpeed_0x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_1x, radioButton_CloSpeed_1x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_2x, radioButton_CloSpeed_2x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_CloSpeed_4x, radioButton_CloSpeed_4x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_1x, radioButton_EFreQHold_1x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_2x, radioButton_EFreQHold_2x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_4x, radioButton_EFreQHold_4x);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioButton_EFreQHold_8x, radioButton_EFreQHold_8x);

            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DQKp, textBox_DQKp);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_DQKi, textBox_DQKi);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_WKp, textBox_WKp);
            CommonFunc.SetBinding2TextBox(mainWindow.textBox_WKi, textBox_WKi);

            CommonFunc.SetBinding2Slider(mainWindow.slider_StbInc, slider_StbInc);
            CommonFunc.SetBinding2Slider(mainWindow.slider_StaInc, slider_StaInc);

            CommonFunc.SetBinding2Slider(mainWindow.slider_WOutMax,slider_WOutMax);
            // The text block showing the WOutMax value is linked, not computed, here, just as
            // textBlock_HallSwiMd is above.
            CommonFunc.SetBinding2TextBlock(mainWindow.textBlock_WOutMax,textBlock_WOutMax);
        }

        /// <summary>
        /// 为MainWindow相关ui控件的事件添加代理
        /// </summary>
        /// <param name="owner"></param>
        private void Delegate2MainWindowEvent(Window owner)
        {
            // The main window's handlers run with the local control as sender. A handler that
            // reads values from sender sees this control, while one that reads its own named
            // controls sees the main window's.
            radioBtn_Hall0RevDis.Checked += mainWindow.radioBtn_Hall0RevDis_Checked;
            radioBtn_Hall0RevEn.Checked += mainWindow.radioBtn_Hall0RevEn_Checked;
            radioBtn_Hall1RevDis.Checked += mainWindow.radioBtn_Hall1RevDis_Checked;
            radioBtn_Hall1RevEn.Checked += mainWindow.radioBtn_Hall1RevEn_Checked;
            // Only the events listed here are forwarded. The sliders for SampleTime, SPDBw,
            // LeadAngle, TSMIN, DTSEL, EFreQMin, StbInc and StaInc, and the HallStaOp, HallComMd,
            // CloSpeed and EFreQHold radio buttons, get no handler. They reach the main window
            // only through their links or the copy methods.
            slider_HallSwiMd.ValueChanged += mainWindow.slider_HallSwiMd_ValueChanged;

            textBox_JiDuiShu.LostFocus += mainWindow.textBox_JiDuiShu_LostFocus;
            // textBox_JiDuiShu is the only text box whose KeyDown is forwarded too; the others
            // notify the main window only on LostFocus, so typing alone does not reach their
            // handlers.
            textBox_JiDuiShu.KeyDown += mainWindow.textBox_JiDuiShu_KeyDown;
            textBox_DianZu.LostFocus += mainWindow.textBox_DianZu_LostFocus;
            textBox_DianGan.LostFocus += mainWindow.textBox_DianGan_LostFocus;
            textBox_FanDianDongShi.LostFocus += mainWindow.textBox_FanDianDongShi_LostFocus;
            textBox_CaiYandDianZu.LostFocus += mainWindow.textBox_CaiYandDianZu_LostFocus;
            comboBox_FanDaBeiShu.SelectionChanged += mainWindow.comboBox_FanDaBeiShu_SelectionChanged;
            slider_BaseFreq.ValueChanged += mainWindow.slider_BaseFreq_ValueChanged;
            textBox_AtoBw.LostFocus += mainWindow.textBox_AtoBw_LostFocus;
            comboBox_ContrlMode.SelectionChanged += mainWindow.comboBox_ContrlMode_SelectionChanged;
            textBox_StartCurrent.LostFocus += mainWindow.textBox_StartCurrent_LostFocus;

            textBox_DQKp.LostFocus += mainWindow.textBox_DQKp_LostFocus;
            textBox_DQKi.LostFocus += mainWindow.textBox_DQKi_LostFocus;
            textBox_WKp.LostFocus += mainWindow.textBox_WKp_LostFocus;
            textBox_WKi.LostFocus += mainWindow.textBox_WKi_LostFocus;

            slider_WOutMax.ValueChanged+=mainWindow.slider_WOutMax_ValueChanged;
        }

        //霍尔比较模式
        public void ShowHallComMd(bool isVisible)
        {
            // Opacity 0 hides the group but keeps its layout space, and IsEnabled false stops it
            // taking clicks or focus. The two are always set together, so the group is either
            // shown and usable or hidden and inert, never a mix.
            if (isVisible)
            {
                label_HallComMd.Opacity = 1;
                radioBtn_HallComMd0.Opacity = 1;
                radioBtn_HallComMd1.Opacity = 1;
                radioBtn_HallComMd3.Opacity = 1;
                radioBtn_HallComMd2.Opacity = 1;
                label_HallComMd.IsEnabled = true;
                radioBtn_HallComMd0.IsEnabled = true;
                radioBtn_HallComMd1.IsEnabled = true;
                radioBtn_HallComMd3.IsEnabled = true;
                radioBtn_HallComMd2.IsEnabled = true;
            }
            else
            {
                label_HallComMd.Opacity = 0;
                radioBtn_HallComMd0.Opacity = 0;
                radioBtn_HallComMd1.Opacity = 0;
                radioBtn_HallComMd3.Opacity = 0;
                radioBtn_HallComMd2.Opacity = 0;
                label_HallComMd.IsEnabled = false;
                radioBtn_HallComMd0.IsEnabled = false;
                radioBtn_HallComMd1.IsEnabled = false;
                radioBtn_HallComMd3.IsEnabled = false;
                radioBtn_HallComMd2.IsEnabled = false;
            }
        }

        /// <summary>
        /// Choosing the Hall IC option writes 0 to the shared config, the value LoadHallModel maps
        /// back to radioBtn_HallIC, and then picks a comparator mode in the main window's
        /// comboBox_CmpModeSel.
        /// </summary>
        private void radioBtn_HallIC_Checked(object sender, RoutedEventArgs e)
        {
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel = 0;
            // FindResource searches this control, its ancestors and the application resources, and
            // throws if the key is missing. The cast throws if the resource is not a string, and
            // the selection only takes if the combo holds an item whose value equals that string.
            mainWindow.comboBox_CmpModeSel.SelectedValue = (string)this.FindResource("Cfg_Com0MdSel0");  //比较器一SEL0
        }

        /// <summary>
        /// Counterpart of radioBtn_HallIC_Checked: it writes 1, which LoadHallModel maps to
        /// radioBtn_HallSensor, and selects the other comparator resource.
        /// </summary>
        private void radioBtn_HallSensor_Checked(object sender, RoutedEventArgs e)
        {
            mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel = 1;
            mainWindow.comboBox_CmpModeSel.SelectedValue = (string)this.FindResource("Cfg_Com0MdSel8");  //比较器一HallIIC
        }

        /// <summary>
        /// Pushes every mirrored value from this control to the main window. Setting those
        /// properties can raise the main window's own change events, so any handlers attached there
        /// may run once for each changed control. The Hall model buttons are not copied, because
        /// their choice already lives in byHallModsel.
        /// </summary>
        public void uc2hallIcCoolFans1ToMainWin()
        {
            // Both buttons of each pair are copied, so the nullable IsChecked state moves across
            // as it is instead of being inferred from the partner button.
            mainWindow.radioBtn_Hall0RevDis.IsChecked = this.radioBtn_Hall0RevDis.IsChecked;
            mainWindow.radioBtn_Hall0RevEn.IsChecked = this.radioBtn_Hall0RevEn.IsChecked;
            mainWindow.radioBtn_Hall1RevDis.IsChecked = this.radioBtn_Hall1RevDis.IsChecked;
            mainWindow.radioBtn_Hall1RevEn.IsChecked = this.radioBtn_Hall1RevEn.IsChecked;
            mainWindow.slider_HallSwiMd.Value = this.slider_HallSwiMd.Value;
            mainWindow.radioBtn_HallStaOpDis.IsChecked = this.radioBtn_HallStaOpDis.IsChecked;
            mainWindow.radioBtn_HallStaOpEn.IsChecked = this.radioBtn_HallStaOpEn.IsChecked;

            mainWindow.radioBtn_HallComMd0.IsChecked = this.radioBtn_HallComMd0.IsChecked;
            mainWindow.radioBtn_HallComMd1.IsChecked = this.radioBtn_HallComMd1.IsChecked;
            mainWindow.radioBtn_HallComMd3.IsChecked = this.radioBtn_HallComMd3.IsChecked;
            mainWindow.radioBtn_HallComMd2.IsChecked = this.radioBtn_HallComMd2.IsChecked;

            // Text moves across as a raw string with no parsing or range check, and assigning Text
            // raises no LostFocus on the target box.
            mainWindow.textBox_JiDuiShu.Text = this.textBox_JiDuiShu.Text;
            mainWindow.textBox_DianZu.Text = this.textBox_DianZu.Text;
            mainWindow.textBox_DianGan.Text = this.textBox_DianGan.Text;
            mainWindow.textBox_FanDianDongShi.Text = this.textBox_FanDianDongShi.Text;
            mainWindow.textBox_CaiYandDianZu.Text = this.textBox_CaiYandDianZu.Text;
            // SelectedIndex means the same item on both sides only because InitUICtrl gave both
            // combos one item collection; an index of -1 clears the main window's selection.
            mainWindow.comboBox_FanDaBeiShu.SelectedIndex = this.comboBox_FanDaBeiShu.SelectedIndex;
            mainWindow.slider_BaseFreq.Value = this.slider_BaseFreq.Value;
            mainWindow.slider_SampleTime.Value = this.slider_SampleTime.Value;
            mainWindow.slider_SPDBw.Value = this.slider_SPDBw.Value;
            mainWindow.slider_LeadAngle.Value = this.slider_LeadAngle.Value;
            mainWindow.slider_TSMIN.Value = this.slider_TSMIN.Value;
            mainWindow.slider_DTSEL.Value = this.slider_DTSEL.Value;
            mainWindow.textBox_AtoBw.Text = this.textBox_AtoBw.Text;
            mainWindow.comboBox_ContrlMode.SelectedIndex = this.comboBox_ContrlMode.SelectedIndex;
            mainWindow.textBox_StartCurrent.Text = this.textBox_StartCurrent.Text;

            mainWindow.slider_EFreQMin.Value = this.slider_EFreQMin.Value;
            mainWindow.radioButton_CloSpeed_0x.IsChecked = this.radioButton_CloSpeed_0x.IsChecked;
            mainWindow.radioButton_CloSpeed_1x.IsChecked = this.radioButton_CloSpeed_1x.IsChecked;
            mainWindow.radioButton_CloSpeed_2x.IsChecked = this.radioButton_CloSpeed_2x.IsChecked;
            mainWindow.radioButton_CloSpeed_4x.IsChecked = this.radioButton_CloSpeed_4x.IsChecked;
            mainWindow.radioButton_EFreQHold_1x.IsChecked = this.radioButton_EFreQHold_1x.IsChecked;
            mainWindow.radioButton_EFreQHold_2x.IsChecked = this.radioButton_EFreQHold_2x.IsChecked;
            mainWindow.radioButton_EFreQHold_4x.IsChecked = this.radioButton_EFreQHold_4x.IsChecked;
            mainWindow.radioButton_EFreQHold_8x.IsChecked = this.radioButton_EFreQHold_8x.IsChecked;

            mainWindow.textBox_DQKp.Text = this.textBox_DQKp.Text;
            mainWindow.textBox_DQKi.Text = this.textBox_DQKi.Text;
            mainWindow.textBox_WKp.Text = this.textBox_WKp.Text;
            mainWindow.textBox_WKi.Text = this.textBox_WKi.Text;

            mainWindow.slider_StbInc.Value = this.slider_StbInc.Value;
            mainWindow.slider_StaInc.Value = this.slider_StaInc.Value;
            

            mainWindow.slider_WOutMax.Value=this.slider_WOutMax.Value;
        }

        /// <summary>
        /// Pulls every mirrored value from the main window into this control. Because
        /// Delegate2MainWindowEvent subscribed several local events, this can call main-window
        /// handlers with the local control as sender: a changed slider value, a changed combo index
        /// or a newly checked Hall reversal button does so. Text boxes only get Text, which fires
        /// neither LostFocus nor KeyDown.
        /// </summary>
        public void MainWinTouc2hallIcCoolFans1()
        {
            this.radioBtn_Hall0RevDis.IsChecked = mainWindow.radioBtn_Hall0RevDis.IsChecked;
            this.radioBtn_Hall0RevEn.IsChecked = mainWindow.radioBtn_Hall0RevEn.IsChecked;
            this.radioBtn_Hall1RevDis.IsChecked = mainWindow.radioBtn_Hall1RevDis.IsChecked;
            this.radioBtn_Hall1RevEn.IsChecked = mainWindow.radioBtn_Hall1RevEn.IsChecked;
            // If the value differs, this raises the local ValueChanged and so runs
            // mainWindow.slider_HallSwiMd_ValueChanged; an equal value raises nothing.
            this.slider_HallSwiMd.Value = mainWindow.slider_HallSwiMd.Value;
            this.radioBtn_HallStaOpDis.IsChecked = mainWindow.radioBtn_HallStaOpDis.IsChecked;
            this.radioBtn_HallStaOpEn.IsChecked = mainWindow.radioBtn_HallStaOpEn.IsChecked;

            // Re-reads byHallModsel, so the Hall IC or sensor choice reflects any change made
            // since construction; nothing else in this copy touches those two buttons.
            LoadHallModel();

            this.radioBtn_HallComMd0.IsChecked = mainWindow.radioBtn_HallComMd0.IsChecked;
            this.radioBtn_HallComMd1.IsChecked = mainWindow.radioBtn_HallComMd1.IsChecked;
            this.radioBtn_HallComMd3.IsChecked = mainWindow.radioBtn_HallComMd3.IsChecked;
            this.radioBtn_HallComMd2.IsChecked = mainWindow.radioBtn_HallComMd2.IsChecked;

            this.textBox_JiDuiShu.Text = mainWindow.textBox_JiDuiShu.Text;
            this.textBox_DianZu.Text = mainWindow.textBox_DianZu.Text;
            this.textBox_DianGan.Text = mainWindow.textBox_DianGan.Text;
            this.textBox_FanDianDongShi.Text = mainWindow.textBox_FanDianDongShi.Text;
            this.textBox_CaiYandDianZu.Text = mainWindow.textBox_CaiYandDianZu.Text;
            // As in the opposite copy, the index transfer works because the item collections are
            // shared; a changed index also fires the forwarded SelectionChanged handler.
            this.comboBox_FanDaBeiShu.SelectedIndex = mainWindow.comboBox_FanDaBeiShu.SelectedIndex;
            this.slider_BaseFreq.Value = mainWindow.slider_BaseFreq.Value;
            this.slider_SampleTime.Value = mainWindow.slider_SampleTime.Value;
            this.slider_SPDBw.Value = mainWindow.slider_SPDBw.Value;
            this.slider_LeadAngle.Value = mainWindow.slider_LeadAngle.Value;
            this.slider_TSMIN.Value = mainWindow.slider_TSMIN.Value;
            this.slider_DTSEL.Value = mainWindow.slider_DTSEL.Value;
            this.textBox_AtoBw.Text = mainWindow.textBox_AtoBw.Text;
            this.comboBox_ContrlMode.SelectedIndex = mainWindow.comboBox_ContrlMode.SelectedIndex;
            this.textBox_StartCurrent.Text = mainWindow.textBox_StartCurrent.Text;

            this.slider_EFreQMin.Value = mainWindow.slider_EFreQMin.Value;
            this.radioButton_CloSpeed_0x.IsChecked = mainWindow.radioButton_CloSpeed_0x.IsChecked;
            this.radioButton_CloSpeed_1x.IsChecked = mainWindow.radioButton_CloSpeed_1x.IsChecked;
            this.radioButton_CloSpeed_2x.IsChecked = mainWindow.radioButton_CloSpeed_2x.IsChecked;
            this.radioButton_CloSpeed_4x.IsChecked = mainWindow.radioButton_CloSpeed_4x.IsChecked;
            this.radioButton_EFreQHold_1x.IsChecked = mainWindow.radioButton_EFreQHold_1x.IsChecked;
            this.radioButton_EFreQHold_2x.IsChecked = mainWindow.radioButton_EFreQHold_2x.IsChecked;
            this.radioButton_EFreQHold_4x.IsChecked = mainWindow.radioButton_EFreQHold_4x.IsChecked;
            this.radioButton_EFreQHold_8x.IsChecked = mainWindow.radioButton_EFreQHold_8x.IsChecked;

            this.textBox_DQKp.Text = mainWindow.textBox_DQKp.Text;
            this.textBox_DQKi.Text = mainWindow.textBox_DQKi.Text;
            this.textBox_WKp.Text = mainWindow.textBox_WKp.Text;
            this.textBox_WKi.Text = mainWindow.textBox_WKi.Text;

            this.slider_StbInc.Value = mainWindow.slider_StbInc.Value;
            this.slider_StaInc.Value = mainWindow.slider_StaInc.Value;
            

            // Copied last, after the StbInc and StaInc sliders, and its forwarded ValueChanged
            // handler fires only if the value actually changes.
            this.slider_WOutMax.Value=mainWindow.slider_WOutMax.Value;
        }

        public void LoadHallModel()
        {
            // 0 checks radioBtn_HallIC, and every other value, such as 1 or 2, checks
            // radioBtn_HallSensor. Only one button is ever set to true; neither is set to false
            // here.
            if (mainWindow.m_sMotorParamCfg.m_sHallParamCfg.byHallModsel == 0)
                radioBtn_HallIC.IsChecked = true;
            else
                radioBtn_HallSensor.IsChecked = true;
        }
    }
}
