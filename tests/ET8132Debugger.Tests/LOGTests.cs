/*
 * Checks LOG.WriteMsg, which writes to the file name set through a LOG instance. Messages are
 * appended when the folder exists. An empty name returns 1, and a missing folder returns 2 without
 * creating the file.
 */
using System;
using System.IO;
using IxbeZo;
using Xunit;

namespace ET8132Debugger.Tests
{
    /// <summary>
    /// LOG keeps one file name for every caller, so these cases run one after the other in this class.
    /// </summary>
    public class LOGTests
    {
        [Fact]
        public void WriteMsgAppendsWhenTheFolderExists()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "et8132log_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            string strFile = Path.Combine(strDir, "info.log");
            // The constructor sets the shared file name, and the instance itself is not kept.
            new LOG(strFile);

            Assert.Equal(0, LOG.WriteMsg("first"));
            Assert.Equal(0, LOG.WriteMsg("second"));

            string[] astrLines = File.ReadAllLines(strFile);
            // Each message takes three lines: a line starting "Time: ", the text, and one more
            // line. Two messages therefore make six lines, with the second text at index 4.
            Assert.Equal(6, astrLines.Length);
            Assert.StartsWith("Time: ", astrLines[0]);
            Assert.Equal("first", astrLines[1]);
            Assert.Equal("second", astrLines[4]);
            Directory.Delete(strDir, true);
        }

        [Fact]
        public void WriteMsgReportsAnEmptyNameAndAMissingFolder()
        {
            LOG log = new LOG();
            log.SetFileName("");
            Assert.Equal(1, LOG.WriteMsg("lost"));

            string strMissing = Path.Combine(Path.GetTempPath(), "et8132log_" + Guid.NewGuid().ToString("N"), "info.log");
            // The same name is shared by every caller, so setting it through any instance changes
            // where the static WriteMsg writes.
            log.SetFileName(strMissing);
            Assert.Equal(2, LOG.WriteMsg("lost"));
            Assert.False(File.Exists(strMissing));
        }
    }
}
