/*
 * Shows an about window whose version text box is filled from the main window's title while the
 * window is being constructed.
 */
using System.Windows;
using System.Windows.Controls;

using CustomControlLibrary;

namespace RenvaZo
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            tb_Vertion.Text = mainWindow.Title;
        }
    }
}
