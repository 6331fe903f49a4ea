/*
 * Appends log entries to a text file whose path is held in one static field shared by all methods.
 * The path defaults to log\record.log under the application base directory the first time it is
 * needed, and either setter replaces it for every later call.
 */
using System;
using System.IO;

namespace RenvaZo {
    public class LOG {
        public static bool Write(string message) {
            if (m_strFileName==null) {
                m_strFileName = string.Format("{0:s}log\\record.log",  AppDomain.CurrentDomain.BaseDirectory);
                Directory.CreateDirectory(Path.GetDirectoryName(m_strFileName));
            }
            // Each call opens the file in append mode and closes it again.
            StreamWriter sw = new StreamWriter(m_strFileName, true);
            sw.WriteLine("Time:"+System.DateTime.Now.ToString());
            // The extra "\r\n" plus WriteLine's own line break leaves a blank line after each
            // entry.
            sw.WriteLine(message+"\r\n");
            sw.Close();
            return true;
        }

        public static bool WriteString(string message) {
            if (m_strFileName == null) {
                m_strFileName = string.Format("{0:s}log\\record.log", AppDomain.CurrentDomain.BaseDirectory);
            }
            StreamWriter sw = new StreamWriter(m_strFileName, true);
            sw.WriteLine(message);
            sw.Close();
            return true;
        }
       
        public static bool Write(string message,string fileName) {
            // The new path persists, so later Write and WriteString calls also use it.
            m_strFileName = fileName;
            bool result = Write(message);
            return result;
        }
        public static void SetFileName(string fileName) {
            m_strFileName = fileName;
        }
        public void test() { }
        static string m_strFileName;
    }
}
