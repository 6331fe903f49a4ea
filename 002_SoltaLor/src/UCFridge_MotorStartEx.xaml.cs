/*
 * A WPF control that shows a CSFridge parameter set. The owner assigns m_csMotorStartExParam
 * before the control loads, and the first Loaded event makes it the DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for UCFridge_MotorStartEx.xaml
    /// </summary>
    public partial class UCFridge_MotorStartEx : UserControl
    {
        public CSFridge m_csMotorStartExParam
        {
            get;
            set;
        }
        /// <summary>
        /// Loaded fires each time the control enters the visual tree, and only the first one binds,
        /// so a property set later is not shown.
        /// </summary>
        private bool m_bIsUpdated = true;
        public UCFridge_MotorStartEx()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_bIsUpdated == true)
            {
                this.DataContext = m_csMotorStartExParam;
            }
            m_bIsUpdated = false;
        }
    }
}
