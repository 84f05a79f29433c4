/*
 * Lets the user choose a drive mode and, for two of the modes, a circuit type, with the choice
 * saved in a config file preselected. The constructor fills both circuit-type combo boxes from
 * string resources, then loads the file and checks the matching radio button. The radio buttons'
 * Checked handlers record the mode and enable at most one combo box. On Confirm the circuit type
 * is taken from the chosen mode's combo box and compared with the file; if either value differs,
 * the user must accept a reset warning, which sets the reload flag. The public getters expose
 * mode, circuit type and reload flag once DialogResult is true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    /// <summary>
    /// MyStartupWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MyStartupWindow : Window
    {
        /// <summary>
        /// Stays -1 until a mode radio button's Checked handler runs. Values 3 and 4 come from the
        /// 2Hall_ICCoolFan and RoboticVacuum buttons.
        /// </summary>
        private short m_i16SensorMode = -1;		//0-- Full mode; 1--Sensor; 2--Sensorless
        /// <summary>
        /// Index into the combo box that matches the mode: 0..6 for mode 1, 0..3 for mode 2, and 0
        /// for every other mode once Confirm has run.
        /// </summary>
        private byte m_byCircuitType = 0;
        /// <summary>
        /// Set only in button_Confirm_Click, and only when the user accepts the warning about a
        /// changed choice; it is never cleared afterwards.
        /// </summary>
        private bool m_bReload = false;
        /// <summary>
        /// Holds the values loaded at construction. Confirm compares the new choice against these
        /// same fields rather than rereading the file.
        /// </summary>
        private FileScriptParser commonConfigSetting = new FileScriptParser();
        /// <summary>
        /// These counts must match the number of SensorCircuitType and SensorlessCircuitType string
        /// resources, since FindResource throws when a key is missing. The tooltip switches below
        /// cover exactly indexes 0..6 and 0..3.
        /// </summary>
        private const byte SENSOR_CIRCUIT_TYPE_COUNT = 7;           //Sensor circuit types count
        private const byte SENSORLESS_CIRCUIT_TYPE_COUNT = 4;       // Sensorless circuit types count
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public MyStartupWindow()
        {
            InitializeComponent();
            // Set in code, so it replaces any title given in XAML.
            Title = "ET8132StartupWindow";

            AddSensorCircuitTypeItems();
            AddSensorlessCircuitTypeItems();

            // Runs after both lists are filled, so the saved circuit type can be selected by
            // index.
            InitSensorModeAndCircuitType();
        }

        private void AddSensorCircuitTypeItems()
        {
            for (int i = 0; i < SENSOR_CIRCUIT_TYPE_COUNT; i++)
            {
                string strResourceName = "SensorCircuitType" + i.ToString();
                // Each resource key is built from the index; for example, i = 3 gives
                // "SensorCircuitType3". The cast requires each resource to be a string.
                comboBox_Sensor_CircuitType.Items.Add((string)FindResource(strResourceName));
            }
            // Index 0 is preselected so the combo box starts with a selection when the saved mode
            // does not set one.
            comboBox_Sensor_CircuitType.SelectedIndex = 0;
        }

        private void AddSensorlessCircuitTypeItems()
        {
            for (int i = 0; i < SENSORLESS_CIRCUIT_TYPE_COUNT; i++)
            {
                string strResourceName = "SensorlessCircuitType" + i.ToString();
                comboBox_Sensorless_CircuitType.Items.Add((string)FindResource(strResourceName));
            }
            comboBox_Sensorless_CircuitType.SelectedIndex = 0;
        }

        private void InitSensorModeAndCircuitType()
        {
            this.commonConfigSetting.LoadConfig(AppDomain.CurrentDomain.BaseDirectory + "UserConfigFile\\FTClosedConfig.pfd");
            short i16SensorMode = commonConfigSetting.m_i16SensorMode;
            byte byCircuitType = commonConfigSetting.m_byCircuitType;
            // This method only checks buttons and never assigns m_i16SensorMode itself; the field
            // is set by the Checked handlers below. Modes 1 and 2 also select the saved circuit
            // type, so mode 2 with type 3 selects the fourth sensorless entry. Any mode other than
            // 1 to 4, including 0, falls to Full.
            if (1 == i16SensorMode)
            {
                radioButton_Sensor.IsChecked = true;
                comboBox_Sensor_CircuitType.SelectedIndex = byCircuitType;
            }
            else if (2 == i16SensorMode)
            {
                radioButton_Sensorless.IsChecked = true;
                comboBox_Sensorless_CircuitType.SelectedIndex = byCircuitType;
            }
            else if (3 == i16SensorMode)
            {
                radioButton_2Hall_ICCoolFan.IsChecked = true;
            }
            else if (4 == i16SensorMode)
            {
                radioButton_RoboticVacuum.IsChecked = true;
            }
            else
            {
                radionButton_Full.IsChecked = true;
            }
        }

        public short GetSensorMode()
        {
            // Returns -1 if no mode radio button has been checked.
            return this.m_i16SensorMode;
        }

        public byte GetCircuitType()
        {
            return this.m_byCircuitType;
        }

        public bool GetReloadFlag()
        {
            return m_bReload;
        }

        private void radioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            // Mode 1 enables only the sensor combo box. m_byCircuitType is left as it is here and
            // is filled in by Confirm.
            m_i16SensorMode = 1;
            comboBox_Sensor_CircuitType.IsEnabled = true;
            comboBox_Sensorless_CircuitType.IsEnabled = false;
        }

        private void radioButton_Sensorless_Checked(object sender, RoutedEventArgs e)
        {
            m_i16SensorMode = 2;
            comboBox_Sensor_CircuitType.IsEnabled = false;
            comboBox_Sensorless_CircuitType.IsEnabled = true;
        }

        private void radionButton_Full_Checked(object sender, RoutedEventArgs e)
        {
            // This is the only handler that also resets the circuit type, though Confirm stores 0
            // for this mode anyway.
            m_i16SensorMode = 0;
            m_byCircuitType = 0;
            comboBox_Sensor_CircuitType.IsEnabled = false;
            comboBox_Sensorless_CircuitType.IsEnabled = false;
        }

        private void radioButton_2Hall_ICCoolFan_Checked(object sender, RoutedEventArgs e)
        {
            m_i16SensorMode = 3;
            comboBox_Sensor_CircuitType.IsEnabled = false;
            comboBox_Sensorless_CircuitType.IsEnabled = false;
        }

        private void comboBox_Sensor_CircuitType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1 (no selection) hits the default case and leaves the tooltip as an empty
            // string.
            int nIndex = comboBox_Sensor_CircuitType.SelectedIndex;
            string strTip = "";
            switch (nIndex)
            {
                case 0:
                    strTip = "3/2 HALL IC + SVPWM/单电阻FOC + ASpeed";
                    break;
                case 1:
                    strTip = "3/2 HALL sensor + SVPWM/单电阻FOC + ASpeed";
                    break;
                case 2:
                    strTip = "1 HALL IC/sensor + SVPWM/单电阻FOC + UV/UW + AS";
                    break;
                case 3:
                    strTip = "2 HALL sensor + SVPWM/单电阻FOC + NTC + AS";
                    break;
                case 4:
                    strTip = "3/2 HALL IC + 双电阻 FOC + AS";
                    break;
                case 5:
                    strTip = "2 HALL sensor + 双电阻FOC + AS";
                    break;
                case 6:
                    strTip = "3/2 HALL IC + 三电阻FOC + AS";
                    break;
                default:
                    break;
            }
            this.comboBox_Sensor_CircuitType.ToolTip = strTip;
        }

        private void comboBox_Sensorless_CircuitType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nIndex = comboBox_Sensorless_CircuitType.SelectedIndex;
            string strTip = "";
            switch (nIndex)
            {
                case 0:
                    strTip = "单电阻FOC + UVW + AS";
                    break;
                case 1:
                    strTip = "单电阻FOC + UV/UW + NTC + AS";
                    break;
                case 2:
                    strTip = "双电阻FOC + UVW + AS";
                    break;
                case 3:
                    strTip = "三电阻FOC + UVW + AS";
                    break;
                default:
                    break;
            }
            this.comboBox_Sensorless_CircuitType.ToolTip = strTip;
        }

        private void button_Confirm_Click(object sender, RoutedEventArgs e)
        {
            //Check radiobutton
            if ((false == radioButton_Sensor.IsChecked) && (false == radioButton_Sensorless.IsChecked) && (false == radionButton_Full.IsChecked) && (false == radioButton_2Hall_ICCoolFan.IsChecked) && (false == radioButton_RoboticVacuum.IsChecked))
            {
                MessageBox.Show("Choose one of these four modes.", "Message", MessageBoxButton.OK);
                return;
            }

            //Check combobox
            if (m_i16SensorMode == 1)
            {
                // The circuit type comes only from the combo box of the chosen mode; for example,
                // Sensorless with its third entry gives 2. Modes 0, 3 and 4 store 0 whatever the
                // combo boxes show.
                m_byCircuitType = (byte)comboBox_Sensor_CircuitType.SelectedIndex;
            }
            else if (m_i16SensorMode == 2)
            {
                m_byCircuitType = (byte)comboBox_Sensorless_CircuitType.SelectedIndex;
            }
            else
            {
                m_byCircuitType = 0;
            }

            //Tip message when user change mode or circuit type different last time
            short i16SensorModeLocalFile = commonConfigSetting.m_i16SensorMode;
            byte byCircuitTypeLocalFile = commonConfigSetting.m_byCircuitType;
            // A change in either the mode or the circuit type triggers the warning. File mode 1
            // type 2 against a new mode 1 type 3 differs, while choosing the same pair as the file
            // skips the prompt and leaves m_bReload false.
            if (this.m_i16SensorMode != i16SensorModeLocalFile
                || this.m_byCircuitType != byCircuitTypeLocalFile)
            {
                MessageBoxResult mbresult = MessageBox.Show("The choice is different from last time! If you click [Yes] button, some parameters will be reset.\r\n\r\nStill confirm?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (mbresult == MessageBoxResult.Yes || mbresult == MessageBoxResult.OK)
                {
                    m_bReload = true;
                }
                else
                {
                    // No and Cancel both return without closing, so the user can change the choice
                    // and confirm again.
                    return;
                }
            }

            // DialogResult can only be set on a window opened with ShowDialog, and setting it to
            // true makes ShowDialog return true.
            this.DialogResult = true;
            this.Close();
        }

        private void radioButton_RoboticVacuum_Checked(object sender, RoutedEventArgs e)
        {
            // Mode 4 disables both combo boxes, so Confirm stores circuit type 0 for it.
            m_i16SensorMode = 4;
            comboBox_Sensor_CircuitType.IsEnabled = false;
            comboBox_Sensorless_CircuitType.IsEnabled = false;
        }
    }
}
