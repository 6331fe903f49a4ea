/*
 * Declares a parameterless void delegate type nested in the UCCoolFan_6832 user control.
 */
using System.Windows;
using System.Windows.Controls;
using CustomControlLibrary;

namespace RenvaZo
{
    /// <summary>
    /// UCCoolFan_6832.xaml 的交互逻辑
    /// </summary>
    public partial class UCCoolFan_6832 : UserControl
    {
        public delegate void UpdateBinFileDelegate();
    }
}
