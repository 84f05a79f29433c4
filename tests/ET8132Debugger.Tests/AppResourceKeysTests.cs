using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace ET8132Debugger.Tests
{
    /// <summary>
    /// Every key the code asks FindResource for must be in src/app.xaml: a missing key throws
    /// ResourceReferenceKeyNotFoundException at run time. The file is read as plain XML, so no WPF
    /// is needed.
    /// </summary>
    public class AppResourceKeysTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static string SrcDir()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "src", "app.xaml")))
                dir = dir.Parent;
            Assert.True(dir != null, "src/app.xaml not found above " + AppContext.BaseDirectory);
            return Path.Combine(dir.FullName, "src");
        }

        private static Dictionary<string, string> AppKeys(string src)
        {
            return XDocument.Load(Path.Combine(src, "app.xaml")).Descendants()
                .Where(e => e.Attribute(Xaml + "Key") != null)
                .ToDictionary(e => e.Attribute(Xaml + "Key").Value, e => e.Value);
        }

        private static IEnumerable<string> Range(string prefix, int from, int to)
        {
            return Enumerable.Range(from, to - from + 1).Select(i => prefix + i);
        }

        [Fact]
        public void EveryLiteralFindResourceKeyIsDefined()
        {
            string src = SrcDir();
            Dictionary<string, string> keys = AppKeys(src);
            Regex literal = new Regex(@"FindResource\(\s*@?""([^""]+)""\s*\)");

            List<string> asked = Directory.GetFiles(src, "*.cs")
                .SelectMany(f => literal.Matches(File.ReadAllText(f)).Select(m => m.Groups[1].Value))
                .Distinct().ToList();

            Assert.NotEmpty(asked);
            List<string> missing = asked.Where(k => !keys.ContainsKey(k)).ToList();
            Assert.Empty(missing);
        }

        [Fact]
        public void EveryComposedKeyIsDefined()
        {
            Dictionary<string, string> keys = AppKeys(SrcDir());
            List<string> asked = new List<string>();

            // MyStartupWindow.xaml.cs:56 (AddSensorCircuitTypeItems, i < 7) and MainWindow.6.cs:99 (GetCircuitTypeText)
            asked.AddRange(Range("SensorCircuitType", 0, 6));
            // MyStartupWindow.xaml.cs:68 (AddSensorlessCircuitTypeItems, i < 4) and MainWindow.6.cs:103
            asked.AddRange(Range("SensorlessCircuitType", 0, 3));
            // C_DlgItemSetting45.cs:849 (i <= 1 ? i : 2i-1 for i < 5) and MainWindow.18.xaml.cs:930 (SetHallModeSelectedIndex)
            asked.AddRange(new[] { 0, 1, 3, 5, 7 }.Select(i => "Cfg_HallMode" + i));
            // C_DlgItemSetting45.cs:1321 (cmp0_mode_sel, i < 16)
            asked.AddRange(Range("Cfg_Com0MdSel", 0, 15));
            // MainWindow.2.cs:444 (comboBox_SMPMode_SelectionChanged, i < 4)
            asked.AddRange(Range("Cfg_FocSmpMode", 0, 3));
            // MainWindow.2.cs:505 (i < 4) and MainWindow.6.cs:41 (SetControlModeSelectedIndex)
            asked.AddRange(Range("Cfg_RunControlMode", 0, 3));
            // MainWindow.2.cs:554 (i < 5) and MainWindow.6.cs:21 (SetRPDAlignSelectedIndex)
            asked.AddRange(Range("Cfg_AlignIPDEn", 0, 4));
            // MainWindow.2.cs:585 (i < 4) and MainWindow.6.cs:57 (SetSpdCtrlModeSelectedIndex)
            asked.AddRange(Range("Cfg_OtherSpdCtrlMD", 0, 3));
            // MainWindow.16.xaml.cs:590 (nIndex < 4) and MainWindow.18.xaml.cs:958 (SetRSDModeSelectedIndex)
            asked.AddRange(Range("Cfg_WindRSDMode", 0, 3));

            // InitSliderTicks (MainWindow.7.xaml.cs:432-478) reads prefix + "Cnt", then prefix + i for
            // every tick; the prefixes are the ones its callers pass (MainWindow.9.xaml.cs, C_DlgItemSetting45.cs).
            string[] valueSliders =
            {
                "Cfg_FocFreqBase", "Cfg_FocSampleTime", "Cfg_FocSPDBw", "Cfg_FocEBwMode", "Cfg_FocLeadAngleSet",
                "Cfg_FocEknum", "Cfg_FocDTSEL", "Cfg_StartEfreqAcc", "Cfg_StartEfreqMin", "Cfg_RunStbInc",
                "Cfg_RunStaInc", "Cfg_PtLockEmf", "Cfg_HallLockSel",
            };
            // The index prefixes of MainWindow.7.xaml.cs:453-471 that a caller uses: only prefix + 0
            // and prefix + (Cnt-1) are read, the ticks are the indices.
            string[] indexSliders =
            {
                "Cfg_RunWoutMax", "Cfg_UserCfgSpdCtrl", "Cfg_CurveCfgXON0", "Cfg_CurveCfgXON", "Cfg_CurveCfgYON",
                "Cfg_CurveCfgY25", "Cfg_CurveCfgY50", "Cfg_CurveCfgY75", "Cfg_CurveCfgYMaxSel",
                "Cfg_WindRevBrakeSpeed", "Cfg_HallSwiMd", "Cfg_HallLA0", "Cfg_S5OvpThr", "Cfg_LimitSel",
                "Cfg_S5LimitTrip", "Cfg_PwrAmpSel", "Cfg_S5TheCompSel",
            };
            foreach (string prefix in valueSliders.Concat(indexSliders))
            {
                if (!keys.TryGetValue(prefix + "Cnt", out string cnt))
                {
                    asked.Add(prefix + "Cnt");
                    continue;
                }
                int n = ushort.Parse(cnt);
                Assert.True(n > 0, prefix + "Cnt is 0");
                if (valueSliders.Contains(prefix))
                    asked.AddRange(Range(prefix, 0, n - 1));
                else
                    asked.AddRange(new[] { prefix + 0, prefix + (n - 1) });
            }

            List<string> missing = asked.Where(k => !keys.ContainsKey(k)).Distinct().ToList();
            Assert.Empty(missing);
        }
    }
}
