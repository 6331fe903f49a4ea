/*
 * User control whose bindings use a CSFridge object set by the owner; the first Loaded event makes
 * it the DataContext, and InitMotorRunExParam writes default speed ramps into it.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for UCFridge_MotorRunEx.xaml
    /// </summary>
    public partial class UCFridge_MotorRunEx : UserControl
    {
        public CSFridge m_csMotorRunExParam
        {
            get;
            set;
        }
        private bool m_bIsUpdated = true;
        public UCFridge_MotorRunEx()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first Loaded event assigns the DataContext; later reloads keep it.
            if (m_bIsUpdated == true)
            {
                this.DataContext = m_csMotorRunExParam;
            }
            m_bIsUpdated = false;
        }
        /// <summary>
        /// m_csMotorRunExParam must be set first, or these assignments throw
        /// NullReferenceException.
        /// </summary>
        public void InitMotorRunExParam()
        {
            m_csMotorRunExParam.SpdRampInc = 60;
            m_csMotorRunExParam.SpdRampDec = 60;
        }
    }
}
