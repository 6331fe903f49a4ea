/*
 * As a dispatcher unhandled-exception handler, it appends the time and full exception text to
 * log\exception.log under the current directory, then shows the message in an error box.
 */
using System.Windows;
using System.IO;
namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string logFile = System.Environment.CurrentDirectory + @"\log\exception.log";
            Directory.CreateDirectory(Path.GetDirectoryName(logFile));
            StreamWriter sw = new StreamWriter(logFile, true);
            sw.WriteLine("Time:" + System.DateTime.Now.ToString());
            sw.WriteLine(e.Exception.ToString());
            sw.WriteLine();
            sw.Close();
            System.Windows.MessageBox.Show(e.Exception.Message, "DUException",
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            // Marking the exception handled stops the dispatcher from rethrowing it, so the
            // application keeps running.
            e.Handled = true;
        }
    }
}
