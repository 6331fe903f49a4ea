/*
 * Edits a motor start parameter object through data binding and keeps its derived observer gains
 * up to date. The first Loaded event binds the object as DataContext. Loading and each numeric
 * value change then recompute four gain values through Formula, from the wind bandwidths,
 * MotorBaseSpd, N and PwmFre. IntiMotorStParam fills the object with fixed default values.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for UCMotorStartParam.xaml
    /// </summary>
    public partial class UCMotorStartParam : System.Windows.Controls.UserControl
    {
        private CSCommonParam en;

        /// <summary>
        /// Parameter object shown by the control; the Loaded handler reads its fields without a
        /// null check, so it must be assigned before the control loads.
        /// </summary>
        public CSCommonParam m_csMotorStartParam
        {
            get { return en; }
            set
            {
                en = value;
            }
        }

        /// <summary>
        /// True until the first Loaded event, so later Loaded events, which WPF can raise again
        /// when the control re-enters the visual tree, keep the current DataContext.
        /// </summary>
        private bool m_bIsUpdated = true;    
       
        public UCMotorStartParam()
        {
            InitializeComponent();
        }

        Formula formula = new Formula();

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_bIsUpdated)
            {           
                    this.DataContext = m_csMotorStartParam;            
            }
            m_bIsUpdated = false;
            ShowObswWind();
        } 
    
        /// <summary>
        /// Returns early while no object is set, because the gain calculation reads the object's
        /// fields.
        /// </summary>
        private void NudValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (m_csMotorStartParam == null) return;       
            ShowObswWind();
        }

        /// <summary>
        /// Only guards against a missing object; a selection change does not recompute any gain.
        /// </summary>
        private void CmbSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_csMotorStartParam == null)
            {               
                return;
            }     
        }

        /// <summary>
        /// Overwrites the start settings with defaults but does not recompute the observer gains,
        /// which follow on the next value change or load; the object must not be null.
        /// </summary>
        public void IntiMotorStParam()
        {
            m_csMotorStartParam.EstimateAlgorithm = 1;  //估计算法 默认SMC
            m_csMotorStartParam.TailWindMode = 0;   //获取方式
            m_csMotorStartParam.TailWindTime = 800; //TailWindTime
            m_csMotorStartParam.AtoBwWind = 40.0;
            m_csMotorStartParam.SpdKlpfWind = 10;
            m_csMotorStartParam.AtoBwCcwWind = 10.0;
            m_csMotorStartParam.AlignFirstAngle = 120;
            m_csMotorStartParam.AlignSecondAngle = 120; 
            m_csMotorStartParam.IQAlign = 1.0;
            m_csMotorStartParam.AlignTime = 2000;
            m_csMotorStartParam.DQAlignKp = 1.0;
            m_csMotorStartParam.DQAlignKi = 0.01;              
            m_csMotorStartParam.VC = 1.4;             
            m_csMotorStartParam.IQStart = 1.0;           
            m_csMotorStartParam.DQStartKp = 1.0;
            m_csMotorStartParam.DQStartKi = 0.01;
            m_csMotorStartParam.MotorOmegaRampAcc = 50;
            m_csMotorStartParam.MotorOmegaAccMin = 200;
            m_csMotorStartParam.MotorOmegaAccEnd = 400;
            m_csMotorStartParam.AtoBw1 = 20.0;      
            m_csMotorStartParam.AtoBw2 = 25.0;       
            m_csMotorStartParam.AtoBw3 = 30.0;      
            m_csMotorStartParam.AtoBw4 = 35.0;      
            m_csMotorStartParam.AtoBw5 = 40.0;      
            m_csMotorStartParam.AtoBw6 = 40.0;      
            m_csMotorStartParam.AtoBw7 = 40.0;     
            m_csMotorStartParam.EBw1 = 100.0;       
            m_csMotorStartParam.EBw2 = 120.0;       
            m_csMotorStartParam.EBw3 = 150.0;       
            m_csMotorStartParam.EBw4 = 180.0;      
            m_csMotorStartParam.EBw5 = 450.0;      
            m_csMotorStartParam.EBw6 = 450.0;      
            m_csMotorStartParam.EBw7 = 450.0;      

        }

         /// <summary>
         /// Each Kp gain uses its bandwidth, MotorBaseSpd and N, and each Ki gain also takes
         /// PwmFre; one pair comes from AtoBwWind and the other from AtoBwCcwWind.
         /// </summary>
         private void ShowObswWind()
        {       
            m_csMotorStartParam.ObswKpGainWind = formula.CalcObswKpGainWind(m_csMotorStartParam.AtoBwWind, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKiGainWind = formula.CalcObswKiGainWind(m_csMotorStartParam.AtoBwWind, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKpGainCcwWind = formula.CalcObswKpGainCcwWind(m_csMotorStartParam.AtoBwCcwWind,m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKiGainCcwWind = formula.CalcObswKiGainCcwWind(m_csMotorStartParam.AtoBwCcwWind, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
        }
    }
}
