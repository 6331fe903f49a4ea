/*
 * Hosts motor run parameters for a chosen motor type. The typed constructor marks the content for
 * building. On the first load, the fridge parameter object becomes the DataContext and is handed
 * to an extended view shown in cc_MRPExtend.
 */
using System.Windows;
using System.Windows.Controls;
using CustomControlLibrary;

namespace RenvaZo
{
    /// <summary>
    /// UCMotorRunParam.xaml 的交互逻辑
    /// </summary>
    public partial class UCMotorRunParam : UserControl
    {
        public CSFridge m_csFridgeParam { get; set; } 
        public CSCoolFan m_csCoolFanParam { get; set; }

        private int m_MotorType = 0;
        private bool m_bIsUpdated = false;//是否需要更新？

        public UCMotorRunParam()
        {
            InitializeComponent();
        }

        public UCMotorRunParam(int motorType)
        {
            InitializeComponent();
            m_MotorType = motorType;
            // Only this constructor sets the flag, so a control made with the parameterless one
            // never builds the extended content.
            m_bIsUpdated = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_bIsUpdated)    //假如，信息需要更新，更新CC显示内容
            {
                UpdateCCContent();
            }
            // The flag is cleared after the first load, so later Loaded events, such as re-adding
            // the control to a visual tree, do not rebuild the content.
            m_bIsUpdated = false;
        }

        public void UpdateCCContent()
        {
            //根据Motor的类型来浏览不同的User界面。
            switch (m_MotorType)
            {
                // Type 1 leaves the content and DataContext unchanged. Type 2 and every other
                // value, including the default 0, use the fridge view.
                case 0x01:
                    break;
                case 0x02:
                default:
                    DataContext = m_csFridgeParam;
                    // m_csFridgeParam must be set before this runs, and this control and the
                    // extended view then share that one object.
                    UCFridge_MotorRunEx mrpex = new UCFridge_MotorRunEx
                    {
                        m_csMotorRunExParam = m_csFridgeParam
                    };
                    cc_MRPExtend.Content = mrpex;
                    
                    break;
            }
        }

        /// <summary>
        /// 数值发生变化的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NudValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (m_csFridgeParam == null)   //当前控件没有绑定对象实体，或被绑定的NUD没有关联数值
            {
                return;
            }
        }

        private void CmbSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //当前控件没有绑定对象实体，或被绑定的NUD没有关联数值时
            if (m_csFridgeParam == null)  
            {
                return;
            }
        }

        /// <summary>
        /// Overwrites these fields in place on the given object without touching DataContext. A
        /// null argument throws NullReferenceException.
        /// </summary>
        public void InitMotorRunParam(CSCommonParam Param)
        {
            Param.OutLoopMode = 1;
            Param.Iqref = 1.0;
            Param.IQRefInc = 5;
            Param.IQRefDec = 5;
            Param.OutLoopTgtVal = 1000;
            Param.DQRunKp = 1.0;
            Param.DQRunKi = 0.01;
            Param.DOutMax = 0.6;
            Param.DOutMin = -0.6;
            Param.QOutMax = 0.99;
            Param.QOutMin = 0.0;
            Param.Pi2MinSpeed = 2000;
            Param.Pi3MinSpeed = 4000;
            Param.SpdLoopRunKp1 = 1.5;
            Param.SpdLoopRunKi1 = 0.01;
            Param.SpdLoopRunKp2 = 1.5;
            Param.SpdLoopRunKi2 = 0.01;
            Param.SpdLoopRunKp3 = 1.5;
            Param.SpdLoopRunKi3 = 0.01;
            Param.SOutMaxRun = 2.5;
            Param.SOutMinRun = 0.0;
        }


    }
}
