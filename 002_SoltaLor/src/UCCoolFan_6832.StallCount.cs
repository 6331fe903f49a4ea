/*
 * Commits the static stall-count text box into the cool-fan parameter object, either when Enter is
 * pressed or when the box loses focus. The text is checked against the range 0 to 3000, may be
 * replaced by one of those bounds, and is then parsed into Protection_StallCountStatic. Both
 * handlers repeat the same steps, so a change to the range must be made in each.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Media3D;
using System.Timers;
using Microsoft.Win32;

namespace RenvaZo
{
    /// <summary>
    /// UCCoolFan_6832.xaml 的交互逻辑
    /// </summary>
    public partial class UCCoolFan_6832 : System.Windows.Controls.UserControl
    {
        private void textBox_StallCountStatic_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            /* 回车 */
            if (e.Key == Key.Return)
            {
                // The check result picks the text: 0 keeps it, 1 writes the lower bound 0, and any
                // other value writes the upper bound 3000.
                int tempCheckValue = CheckInputValid((sender as TextBox).Text, 0, 3000);
                if (tempCheckValue == 0)
                {
                    // do nothing
                }
                else if (tempCheckValue == 1)
                {
                    (sender as TextBox).Text = "0";
                }
                else
                {
                    (sender as TextBox).Text = "3000";
                }

                // Parsing runs after any replacement, so the stored value matches the text as set
                // above; both bounds fit in a UInt16.
                m_csCoolFanParam.Protection_StallCountStatic = Convert.ToUInt16((sender as TextBox).Text);
            }
        }

        private void textBox_StallCountStatic_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // These are the Enter handler's steps, so leaving the box without pressing Enter also
            // commits the value.
            int tempCheckValue = CheckInputValid((sender as TextBox).Text, 0, 3000);
            if (tempCheckValue == 0)
            {
                // do nothing
            }
            else if (tempCheckValue == 1)
            {
                (sender as TextBox).Text = "0";
            }
            else
            {
                (sender as TextBox).Text = "3000";
            }

            m_csCoolFanParam.Protection_StallCountStatic = Convert.ToUInt16((sender as TextBox).Text);
        }
    }
}
