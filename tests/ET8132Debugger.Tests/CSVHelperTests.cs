/*
 * Checks how CSVHelper writes a DataTable to a CSV file. Two exports to a path whose folders do
 * not yet exist produce one header row and then each data row in order. A path that names an
 * existing folder makes the export return false instead of throwing. Each case works in a fresh
 * folder under the temp path and deletes it afterwards.
 */
using System;
using System.Data;
using System.IO;
using IxbeZo;
using Xunit;

namespace ET8132Debugger.Tests
{
    public class CSVHelperTests
    {
        private static readonly string[] s_strKeys = { "Time", "ExeCnt", "Desc", "Fault Code" };

        /// <summary>
        /// Builds a one-row table with one column per key, in s_strKeys order, so strValues must
        /// hold at least as many values as there are keys.
        /// </summary>
        private static DataTable MakeTable(params string[] strValues)
        {
            DataTable dt = new DataTable();
            foreach (string strKey in s_strKeys)
                dt.Columns.Add(strKey);
            DataRow dr = dt.NewRow();
            for (int i = 0; i < s_strKeys.Length; i++)
                dr[s_strKeys[i]] = strValues[i];
            dt.Rows.Add(dr);
            return dt;
        }

        [Fact]
        public void TwoExports_WriteHeaderOnceAndAppendRowsInOrder()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "csvhelper_" + Guid.NewGuid().ToString("N"));
            string strPath = Path.Combine(strDir, "log", "OnOffErrorInfo.csv");
            try
            {
                CSVHelper csvHelper = new CSVHelper(strPath, s_strKeys);
                Assert.True(csvHelper.ExportDataTable2CSV(MakeTable("01/02 03:04:05", "7", "usb communication fail", "0")));
                Assert.True(csvHelper.ExportDataTable2CSV(MakeTable("01/02 03:04:06", "8", "fail, \"scan\"", "33")));

                // The expected text shows the quoting rule: a field with a comma or a quote is
                // wrapped in quotes, and each inner quote is doubled. Rows end with CRLF, and the
                // second export does not repeat the header.
                Assert.Equal("Time,ExeCnt,Desc,Fault Code\r\n"
                    + "01/02 03:04:05,7,usb communication fail,0\r\n"
                    + "01/02 03:04:06,8,\"fail, \"\"scan\"\"\",33\r\n",
                    File.ReadAllText(strPath));
            }
            finally
            {
                // The folder is there only if the export created it, so the delete is guarded.
                if (Directory.Exists(strDir))
                    Directory.Delete(strDir, true);
            }
        }

        [Fact]
        public void UnwritablePath_ReturnsFalseWithoutThrowing()
        {
            // The path names an existing folder, so the file cannot be opened.
            string strDir = Path.Combine(Path.GetTempPath(), "csvhelper_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            try
            {
                CSVHelper csvHelper = new CSVHelper(strDir, s_strKeys);
                Assert.False(csvHelper.ExportDataTable2CSV(MakeTable("01/02 03:04:05", "7", "x", "0")));
            }
            finally
            {
                Directory.Delete(strDir, true);
            }
        }
    }
}
