/*
 * Round-trips FileScriptParser fields through SaveConfig and LoadConfig on .pfd files. It also
 * checks that a failed load returns nonzero and leaves the fields as they were. xUnit builds a new
 * instance for each test and disposes it afterwards. So every test gets its own temp folder from
 * the constructor, and Dispose deletes that folder.
 */
using System;
using System.IO;
using System.Reflection;
using IxbeZo;
using Xunit;

namespace ET8132Debugger.Tests
{
    /// <summary>
    /// SaveConfig and LoadConfig of the .pfd file, in a temp folder of their own.
    /// </summary>
    public class FileScriptParserTests : IDisposable
    {
        private readonly string m_strDir;

        public FileScriptParserTests()
        {
            m_strDir = Path.Combine(Path.GetTempPath(), "et8132pfd_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        [Fact]
        public void SavedFieldsLoadBackEqual()
        {
            // Fields of several kinds are set, and one string holds <, & and >, which the file
            // format must store and restore unchanged.
            FileScriptParser saved = new FileScriptParser();
            saved.m_byPolePairs = 4;
            saved.m_i16SensorMode = 2;
            saved.m_wFreqBase = 1600;
            saved.m_dwMaxSpeed = 123456;
            saved.m_fLQ = 9.52e-05f;
            saved.m_fKe = 0.21435;
            saved.m_strSwName = "ET8132";
            saved.m_sAppVersion = "1.0.4";
            saved.m_strSlaveId = "0x05";
            saved.m_strHW_Board_Curr_Base = "<a & b>";
            string strPath = Path.Combine(m_strDir, "saved.pfd");

            // Both calls report success as 0; any other result is a failure code.
            Assert.Equal(0, saved.SaveConfig(strPath));
            FileScriptParser loaded = new FileScriptParser();
            Assert.Equal(0, loaded.LoadConfig(strPath));

            // Compares every public field by reflection, so a field added to FileScriptParser is
            // covered without changing this test. Fields left unset must also round-trip their
            // default values.
            foreach (FieldInfo fieldInfo in typeof(FileScriptParser).GetFields())
            {
                Assert.Equal(fieldInfo.GetValue(saved), fieldInfo.GetValue(loaded));
            }
        }

        [Fact]
        public void LoadOfMissingFileFailsAndKeepsFields()
        {
            FileScriptParser parser = new FileScriptParser();
            parser.m_byPolePairs = 4;
            parser.m_strSwName = "ET8132";

            // A missing file gives a nonzero result, and the fields set beforehand keep their
            // values.
            Assert.NotEqual(0, parser.LoadConfig(Path.Combine(m_strDir, "missing.pfd")));
            Assert.Equal(4, parser.m_byPolePairs);
            Assert.Equal("ET8132", parser.m_strSwName);
        }

        /// <summary>
        /// The inputs are text that is not markup, a document with another root element, and a
        /// document with the right root but an unreadable field value. In the last case the
        /// readable 7 must not be applied either, so a load keeps all fields or none.
        /// </summary>
        [Theory]
        [InlineData("not a config file")]
        [InlineData("<?xml version=\"1.0\"?><Other><m_byPolePairs>7</m_byPolePairs></Other>")]
        [InlineData("<FileScriptParser><m_byPolePairs>7</m_byPolePairs><m_byVdcAdj>x</m_byVdcAdj></FileScriptParser>")]
        public void LoadOfOtherFileFailsAndKeepsFields(string strContent)
        {
            string strPath = Path.Combine(m_strDir, "other.pfd");
            File.WriteAllText(strPath, strContent);
            FileScriptParser parser = new FileScriptParser();
            parser.m_byPolePairs = 4;
            parser.m_strSwName = "ET8132";

            Assert.NotEqual(0, parser.LoadConfig(strPath));
            Assert.Equal(4, parser.m_byPolePairs);
            Assert.Equal("ET8132", parser.m_strSwName);
        }
    }
}
