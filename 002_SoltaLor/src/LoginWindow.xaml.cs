/*
 * Password gate in front of SpecialSetWindow_5821. The OK button and the Return key both run
 * HandleOK, which trims the entered password and compares it with a fixed string. On a match it
 * hands the main window's m_csCoolFanParam_58 to the new window, hides itself, waits for that
 * modal window to close and then closes. A wrong or empty entry shows a message box and leaves the
 * login window open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenvaZo
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
            // This cast throws if the application's main window is not a MainWindow; HandleOK
            // later reads m_csCoolFanParam_58 through this reference.
            mainWindow = (MainWindow)Application.Current.MainWindow;
            FocusManager.SetFocusedElement(this, passwordBox_Super);
            passwordBox_Super.SelectAll();
            passwordBox_Super.Focus();
        }

        public MainWindow mainWindow { get; set; }

        /// <summary>
        /// 确认按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            HandleOK();
        }

        private void passwordBox_Super_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                HandleOK();
            }
        }

        private int HandleOK()
        {
            int t_retVal = 0;
            // The trimmed text is written back into the box, so "  abc " becomes "abc" and an
            // entry of only spaces counts as empty.
            passwordBox_Super.Password = passwordBox_Super.Password.Trim();
            {
                string str = "PASSWORD_PLACEHOLDER";
                if (passwordBox_Super.Password.Length > 0)
                {
                    if (passwordBox_Super.Password == str)
                    {
                        SpecialSetWindow_5821 specialSetWindow = new SpecialSetWindow_5821();
                        specialSetWindow.m_csCoolFanParam = mainWindow.m_csCoolFanParam_58;
                        this.Visibility = Visibility.Hidden;
                        // ShowDialog blocks until the special settings window closes, so the Close
                        // below runs only after that.
                        specialSetWindow.ShowDialog();
                        Close();
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Error password，please input correct password！");
                        passwordBox_Super.Password = "";
                        // Return codes are 0 for a match, 1 for a wrong password and 2 for an
                        // empty entry; both the click and key handlers discard them.
                        t_retVal = 1;
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("The input string should not be empty！");
                    t_retVal = 2;
                }
            }
            return t_retVal;
        }

        private void ReceiveValues(object sender, PassValuesEventArgs e)
        {
        }


        /// <summary>
        /// 取消按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ShowModalDialog(bool bShow)
        {

        }
    }
}
