/*
 * User control for flux-weakening settings, bound to a CSFridge object assigned from outside. The
 * object becomes the DataContext on the first Loaded event, and InitMotorFluxWeakParam writes
 * default values into the same object.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for UCMotorFluxWeakParam.xaml
    /// </summary>
    public partial class UCMotorFluxWeakParam : UserControl
    {
        public CSFridge m_csMotorFluxWeakParam
        {
            get;
            set;
        }
        private bool m_bIsUpdated = true;
        public UCMotorFluxWeakParam()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // m_bIsUpdated is cleared after the first load, so reloading the control does not
            // assign the DataContext again.
            if (m_bIsUpdated == true)
            {
                this.DataContext = m_csMotorFluxWeakParam;
            }
            m_bIsUpdated = false;
        }
        private void NudValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (null != m_csMotorFluxWeakParam)
            { }
        }
        private void CmbSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null != m_csMotorFluxWeakParam)
            { }
        }
        /// <summary>
        /// Turns on the compensation flag and sets the enter level (0.8) above the exit level
        /// (0.7); m_csMotorFluxWeakParam must be set before the call, or the first assignment
        /// throws NullReferenceException.
        /// </summary>
        public void InitMotorFluxWeakParam()
        {
            m_csMotorFluxWeakParam.FiledWeakCompEn = 1;
            m_csMotorFluxWeakParam.EnterFluxWeakUq = 0.8;
            m_csMotorFluxWeakParam.ExitFluxWeakUq = 0.7;
            m_csMotorFluxWeakParam.FieldWeakT = 1000;
            m_csMotorFluxWeakParam.FieldWeakSpdErr = 50;
        }
    }
}
