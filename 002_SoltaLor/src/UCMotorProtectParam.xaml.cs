/*
 * User control for motor protection settings, bound to a CSCommonParam object that the owner
 * assigns to m_csMotorProtectParam. The first Loaded event makes that object the DataContext.
 * InitMotorProtectParam fills it with defaults for current, voltage, power, start, stall,
 * phase-loss and speed-limit protection, setting every enable flag it touches to 1.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenvaZo
{
    /// <summary>
    /// UCMotorProtectParam.xaml 的交互逻辑
    /// </summary>
    public partial class UCMotorProtectParam : UserControl
    {
        public CSCommonParam m_csMotorProtectParam
        {
            get;
            set;
        }
        private bool m_bIsUpdated = true;
        public UCMotorProtectParam()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_bIsUpdated == true)
            {
                // Assigned once; later Loaded events skip this because m_bIsUpdated has been
                // cleared.
                this.DataContext = m_csMotorProtectParam;
            }
            m_bIsUpdated = false;
        }
        private void NudValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if(null != m_csMotorProtectParam)
            {}
        }
        private void CmbSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(null != m_csMotorProtectParam)
            {}
        }
        /// <summary>
        /// m_csMotorProtectParam must be set before this runs, or the first assignment throws
        /// NullReferenceException.
        /// </summary>
        public void InitMotorProtectParam()
        {
            m_csMotorProtectParam.CurOffsetProtectEn = 1;
            m_csMotorProtectParam.CurrRecoverEn = 1;
            // The hard current limit of 2.0 is set above the soft limit of 1.5 that follows.
            m_csMotorProtectParam.OverHardCurrVal = 2.0;

            m_csMotorProtectParam.OverSoftCurrVal = 1.5;
            m_csMotorProtectParam.VoltProtectEn = 1;
            m_csMotorProtectParam.VoltProtectRecoverEn = 1;

            // Each recovery level sits 10 inside its trip level: over-voltage trips at 420 and
            // recovers at 410, and under-voltage trips at 200 and recovers at 210.
            m_csMotorProtectParam.OverVoltProtectVal = 420;
            m_csMotorProtectParam.UnderVoltProtectVal= 200;
            m_csMotorProtectParam.OverVoltRecoverVal= 410;

            m_csMotorProtectParam.UnderVoltRecoverVal = 210;
            m_csMotorProtectParam.OverPowerProtectEn = 1;
            m_csMotorProtectParam.OverPowerProRecEn = 1;

            m_csMotorProtectParam.LimitPowerProtectEn = 1;
            m_csMotorProtectParam.PowerLimitVal = 270;
            m_csMotorProtectParam.PowerLimitK = 71;

            m_csMotorProtectParam.StartProtectEn = 1;
            m_csMotorProtectParam.StartProtectRecoverEn = 1;
            m_csMotorProtectParam.StartProtect1EsVal = 600;
            m_csMotorProtectParam.StartProtect2EsVal = 200;

            m_csMotorProtectParam.StallProtectEn = 1;
            m_csMotorProtectParam.StallProtectRecoverEn = 1;
            m_csMotorProtectParam.StallProtect1EsVal = 500;
            m_csMotorProtectParam.StallProtect2Spd = 1200;
            m_csMotorProtectParam.StallProtect2EsVal = 150;
            // Stall check 3 uses a speed window from 500 to 6000.
            m_csMotorProtectParam.StallProtect3MinSpd = 500;
            m_csMotorProtectParam.StallProtect3MaxSpd = 6000;
            m_csMotorProtectParam.StallProtect4CurrVal = 3.0;

            m_csMotorProtectParam.PhaseLossProtectEn = 1;
            m_csMotorProtectParam.PhaseLossProRecEn = 1;
            m_csMotorProtectParam.PhaseLossCurrVal1 = 0.1;
            m_csMotorProtectParam.PhaseLossCurrVal2 = 0.1;

            m_csMotorProtectParam.LimitSpdProtectEn = 1;
            m_csMotorProtectParam.LimitSpdVal = 2000;
            m_csMotorProtectParam.ShieldSpdN11 = 2000;
            m_csMotorProtectParam.ShieldSpdN12 = 2000;
            m_csMotorProtectParam.ShieldSpdN21 = 4000;
            m_csMotorProtectParam.ShieldSpdN22 = 4000;
            m_csMotorProtectParam.OverLoadSpdRampDec = 100;
        }
    }
}
