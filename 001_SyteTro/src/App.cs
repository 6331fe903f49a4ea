/*
 * Starts the application: at startup it copies the command-line arguments into strList, logs each
 * with its index and then opens MainWindow. An unhandled exception on the UI thread is shown in a
 * message box, appended with a timestamp to Log\logErrInfo.log under the base directory, and
 * marked handled so the application keeps running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace Prod_SyteTro
{
	public partial class App : Application
	{
        private string strLogAddr;
        private StreamWriter swLog;
		public int eArgsLen = 0;

		public IList<string> strList = new List<string>();

		public App()
		{
		}

		private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			MessageBox.Show(string.Concat("Exception:", e.Exception.Message));
			strLogAddr = AppDomain.CurrentDomain.BaseDirectory + "Log\\logErrInfo.log";
			// CreateDirectory does nothing if the folder already exists, so this is harmless on
			// every later error.
			Directory.CreateDirectory(Path.GetDirectoryName(strLogAddr));
			swLog = new StreamWriter(strLogAddr, true);
			swLog.WriteLine("Time:" + DateTime.Now.ToString());
			swLog.WriteLine(e.Exception.ToString());
			swLog.Close();
			e.Handled = true;
		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			// Other code can read eArgsLen and strList; strList keeps the arguments in
			// command-line order, and eArgsLen equals its count.
			this.eArgsLen = e.Args.Length;
			string str = string.Empty;
			string[] args = e.Args;
			for (int i = 0; i < (int)args.Length; i++)
			{
				str = string.Concat(str, args[i]);
				this.strList.Add(args[i]);
			}
			LOG.Write("Start Write strs:");
			for (int j = 0; j < e.Args.Length; j++)
			{
				// Each logged line is the index, three spaces, then the argument, for example "0
				// -x" for a first argument of -x.
				object[] objArray = new object[] { j, "   ", e.Args[j] };
				LOG.Write(string.Concat(objArray));
			}
			(new MainWindow()).Show();
		}
	}
}
