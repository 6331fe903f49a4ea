/*
 * Binds a CSFridge speed-parameter object to the control's DataContext on the first Loaded event,
 * and can fill that object with default speed and PWM values. The caller must assign
 * m_csMotorSpdParam before Loaded so the binding picks it up. It must also be assigned before
 * InitMotorSpdParam, which dereferences it without a check.
 */
using System.Windows;
using System.Windows.Controls;

using CustomControlLibrary;

namespace RenvaZo
{
    /// <summary>
    /// UCMotorSpeedParam.xaml 的交互逻辑
    /// </summary>
    public partial class UCMotorSpeedParam : UserControl
    {
        //-----------------------
        //m_csMotorSpdParam
        //-----------------------
        CSFridge motorSpdParam;
        public CSFridge m_csMotorSpdParam
        {
            get { return motorSpdParam; }
            set { motorSpdParam = value; }
        }

        /// <summary>
        /// Starts true, unlike in UCHardwareParam, so every instance binds on its first Loaded. It
        /// is cleared afterwards so that later Loaded events leave DataContext alone.
        /// </summary>
        bool m_bIsUpdated = true;

        public UCMotorSpeedParam()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_bIsUpdated)
            {
                this.DataContext = m_csMotorSpdParam;
            }

            m_bIsUpdated = false;
        }

        private void NudValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (m_csMotorSpdParam == null)
            {
                return;
            }       
        }

        private void CmbSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_csMotorSpdParam == null)
            {
                return;
            }
        }

        public void InitMotorSpdParam()
        {
            m_csMotorSpdParam.MotorBaseSpd = 9000;
            m_csMotorSpdParam.SpdMode = 0;
            m_csMotorSpdParam.MotorMaxSpd = 4500;
            m_csMotorSpdParam.MotorMinSpd = 1200;
            m_csMotorSpdParam.PwmOnFre = 30;
            m_csMotorSpdParam.PwmOffLowFre = 25;
            m_csMotorSpdParam.PwmOffHightFre = 250;
        }
    }
}
