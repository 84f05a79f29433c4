/*
 * Appends text to files under the program folder. WriteMsg adds timestamped entries to a log whose
 * path is one static field, and WriteExecuteResult writes to a fixed usercode\output.txt. The
 * constructors and SetFileName only change that shared path, so every WriteMsg caller is affected.
 */
using System;
using System.IO;


namespace IxbeZo
{
    class LOG
    {
        private static string m_fileName = AppDomain.CurrentDomain.BaseDirectory + "log\\info.log";

        public LOG()
        {

        }

        public LOG (string fileName)
        {
            m_fileName = fileName;
        }

        public void SetFileName (string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>
        /// Returns 0 when the entry is written, 1 for an empty path, and 2 if opening or writing
        /// throws, for example when the log folder is missing. Each entry is a time line, the
        /// message and a blank line.
        /// </summary>
        public static int WriteMsg(string message)    //写日志到文件
        {
            if("" == m_fileName)
            {
                return 1;
            }

            try
            {
                StreamWriter streamWrit = new StreamWriter (m_fileName, true);
                streamWrit.WriteLine("Time: " + System.DateTime.Now.ToString());
                streamWrit.WriteLine(message);
                streamWrit.WriteLine();
                
                streamWrit.Close();
            }
            catch (Exception e)
            {
                return 2;
                
            }
            
            return 0;

        }

        /// <summary>
        /// Any exception is swallowed, so callers see no failure; passing append as false replaces
        /// the file's contents.
        /// </summary>
        public static void WriteExecuteResult(string text, bool append)
        {
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "usercode\\output.txt";
            try
            {
                StreamWriter streamWrit = new StreamWriter(fileName, append); //填True为续写文件
                streamWrit.WriteLine(text);
                streamWrit.Close();
            }
            catch(Exception e)
            {                
            }
        }

    }
}
