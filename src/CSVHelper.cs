using System;
using System.Data;
using System.IO;
using System.Text;

namespace IxbeZo
{
    /// <summary>
    /// Appends the rows of a DataTable to a CSV file, fields in the order of the keys. The header
    /// line of keys is written only while the file is missing or empty, so every export adds its
    /// rows under one header.
    /// </summary>
    public class CSVHelper
    {
        private string m_strFilePath;
        private string[] m_strKeys;

        public CSVHelper(string filePath, string[] keys)
        {
            m_strFilePath = filePath;
            m_strKeys = keys;
        }

        /// <summary>
        /// Returns false when the file cannot be written. The error is not passed on: the callers
        /// log a communication fault and go on to tell the user.
        /// </summary>
        public bool ExportDataTable2CSV(DataTable dt)
        {
            try
            {
                // Nothing else creates the log folder.
                string strDir = Path.GetDirectoryName(m_strFilePath);
                if (!string.IsNullOrEmpty(strDir))
                    Directory.CreateDirectory(strDir);

                FileInfo fileInfo = new FileInfo(m_strFilePath);
                bool bWriteHeader = !fileInfo.Exists || fileInfo.Length == 0;

                // UTF-8 with BOM, for Excel; StreamWriter writes the BOM only at the start of the
                // file.
                using (StreamWriter sw = new StreamWriter(m_strFilePath, true, new UTF8Encoding(true)))
                {
                    sw.NewLine = "\r\n";
                    if (bWriteHeader)
                        sw.WriteLine(JoinFields(m_strKeys));
                    foreach (DataRow dr in dt.Rows)
                    {
                        string[] strFields = new string[m_strKeys.Length];
                        for (int i = 0; i < m_strKeys.Length; i++)
                        {
                            if (dt.Columns.Contains(m_strKeys[i]))
                                strFields[i] = Convert.ToString(dr[m_strKeys[i]]);
                            else
                                strFields[i] = "";
                        }
                        sw.WriteLine(JoinFields(strFields));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A field holding a comma, quote or line break is quoted, with its quotes doubled.
        /// </summary>
        private static string JoinFields(string[] strFields)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < strFields.Length; i++)
            {
                string strField = strFields[i] ?? "";
                if (i > 0)
                    sb.Append(',');
                if (strField.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                    sb.Append('"').Append(strField.Replace("\"", "\"\"")).Append('"');
                else
                    sb.Append(strField);
            }
            return sb.ToString();
        }
    }
}
