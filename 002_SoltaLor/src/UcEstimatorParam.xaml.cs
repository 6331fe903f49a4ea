/*
 * User control that binds to a CSCommonParam object and keeps its derived observer values up to
 * date. Loaded sets that object as the DataContext on the first load only, then recomputes. Each
 * change to a numeric input recomputes again through ShowObs, which passes the raw inputs to
 * Formula and writes the Obs results back. m_csEstimatorParam must be set before the control
 * loads, because Loaded uses it without a null check.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenvaZo
{
    /// <summary>
    /// UCEstimatorParam.xaml 的交互逻辑
    /// </summary>
    public partial class UCEstimatorParam : UserControl
    {
        /// <summary>
        /// Starts true and is cleared on the first Loaded, so a later Loaded keeps the first
        /// DataContext even if m_csEstimatorParam has been replaced.
        /// </summary>
        private bool m_bIsUpdated = true;

        Formula formula = new Formula();
        public CSCommonParam m_csEstimatorParam
        {
            get;
            set;
        }

        public UCEstimatorParam()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 控件加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_bIsUpdated)
            {
                //DataContext和控件的绑定！
                this.DataContext = m_csEstimatorParam;
            }
            m_bIsUpdated = false;
            ShowObs();
        }

        private void NudValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            // Returns early when no parameter object is assigned, because ShowObs uses it without
            // a check.
            if (m_csEstimatorParam == null)
                return;
            ShowObs();
        }

        /// <summary>
        /// Sets three default inputs but does not call ShowObs, so ObsEaKs, which reads
        /// MotorSpdSmoMinRpm, stays stale until the next recompute.
        /// </summary>
        public void InitEstimatorParam()
        {
            //辨识默认参数
            m_csEstimatorParam.MotorSpdSmoMinRpm = 200;
            m_csEstimatorParam.ObsKslide = 0.85;
            m_csEstimatorParam.SpdKlpf = 10;
        }

        /// <summary>
        /// None of the results feeds another, so the assignments below can run in any order; each
        /// reads only the raw motor and hardware fields.
        /// </summary>
        public void ShowObs()
        {
            //辨识参数计算
            m_csEstimatorParam.ObsFbase = formula.CalcObsFbase(m_csEstimatorParam.MotorBaseSpd, m_csEstimatorParam.N, m_csEstimatorParam.PwmFre);
            m_csEstimatorParam.ObsKlpf = formula.CalcObsKlpf(m_csEstimatorParam.MotorBaseSpd, m_csEstimatorParam.N, m_csEstimatorParam.PwmFre);
            m_csEstimatorParam.ObsEaKs = formula.CalcObsEaKs(m_csEstimatorParam.MotorSpdSmoMinRpm, m_csEstimatorParam.MotorBaseSpd, m_csEstimatorParam.N, m_csEstimatorParam.PwmFre);
            m_csEstimatorParam.ObsK1t = formula.CalcObsK1t(m_csEstimatorParam.LD, m_csEstimatorParam.RS, m_csEstimatorParam.PwmFre);
            m_csEstimatorParam.ObsK2t = formula.CalcObsK2t(m_csEstimatorParam.PwmFre, m_csEstimatorParam.LD, m_csEstimatorParam.RS, m_csEstimatorParam.HwAdcRef, m_csEstimatorParam.RV1, m_csEstimatorParam.RV2, m_csEstimatorParam.RV3, m_csEstimatorParam.VC, m_csEstimatorParam.HwAmpGain, m_csEstimatorParam.HwRshunt);
            m_csEstimatorParam.ObsK2tSmo = formula.CalcObsK2tSmo(m_csEstimatorParam.PwmFre, m_csEstimatorParam.LD, m_csEstimatorParam.RS, m_csEstimatorParam.HwAdcRef, m_csEstimatorParam.RV1, m_csEstimatorParam.RV2, m_csEstimatorParam.RV3, m_csEstimatorParam.VC, m_csEstimatorParam.HwAmpGain, m_csEstimatorParam.HwRshunt);
            // Unlike the ObsK2t and ObsK2tSmo calls, this one does not pass VC.
            m_csEstimatorParam.ObsK2tAct = formula.CalcObsK2tAct(m_csEstimatorParam.PwmFre, m_csEstimatorParam.LD, m_csEstimatorParam.RS, m_csEstimatorParam.HwAdcRef, m_csEstimatorParam.RV1, m_csEstimatorParam.RV2, m_csEstimatorParam.RV3, m_csEstimatorParam.HwAmpGain, m_csEstimatorParam.HwRshunt);
            m_csEstimatorParam.ObsK3t = formula.CalcObsK3t(m_csEstimatorParam.PwmFre, m_csEstimatorParam.LD, m_csEstimatorParam.RS, m_csEstimatorParam.MotorBaseSpd, m_csEstimatorParam.Ke, m_csEstimatorParam.HwAdcRef, m_csEstimatorParam.HwAmpGain, m_csEstimatorParam.HwRshunt);
            m_csEstimatorParam.ObsK4t = formula.CalcObsK4t(m_csEstimatorParam.LD, m_csEstimatorParam.LQ, m_csEstimatorParam.PwmFre, m_csEstimatorParam.MotorBaseSpd, m_csEstimatorParam.N, m_csEstimatorParam.RS);
        }
    }
}
