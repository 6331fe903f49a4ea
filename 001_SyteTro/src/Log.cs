/*
 * Appends timestamped entries to a log file, opening and closing the file on every write. The file
 * name is a shared static, so SetFileName and the two-argument Write redirect every later Write.
 */
using System;
using System.IO;

namespace Prod_SyteTro
{
	public class LOG
	{
		private static string m_strFileName;

		public LOG()
		{
		}

		public static bool Write(string message)
		{
			// The folder is created only for the default path; a name set through SetFileName or
			// the two-argument Write must point to an existing folder, or StreamWriter throws.
			if (m_strFileName == null)
			{
				m_strFileName = string.Format("{0:s}log\\record.log", AppDomain.CurrentDomain.BaseDirectory);
				Directory.CreateDirectory(Path.GetDirectoryName(m_strFileName));
			}
			StreamWriter streamWriter = new StreamWriter(m_strFileName, true);
			streamWriter.WriteLine("-----------<>-----------");
			streamWriter.WriteLine(string.Concat("Time:", DateTime.Now.ToString()));
			streamWriter.WriteLine(message);
			streamWriter.WriteLine("");
			streamWriter.Close();
			return true;
		}

		public static bool Write(string message, string fileName)
		{
			m_strFileName = fileName;
			bool flag = LOG.Write(message);
			return flag;
		}

		public static void SetFileName(string fileName)
		{
			LOG.m_strFileName = fileName;
		}

		public void test()
		{
		}
	}
}
