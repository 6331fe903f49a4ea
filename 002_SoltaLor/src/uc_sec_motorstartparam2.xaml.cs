/*
 * A WPF user control for a second page of motor start parameters that also computes observer gains
 * from them. The motor type, given to the int constructor or left at 0, picks the parameter
 * object: Cool_Fan uses m_csCoolFanParam and every other type uses m_csFridgeParam. On Loaded it
 * first builds the extended child panel if the int constructor asked for it. It then recomputes
 * seven Obsw Kp/Ki gains and seven Obse PLL Kp/Ki gains and writes them back onto the chosen
 * object. The property for the chosen type must be set before the control loads, because the gain
 * code reads and writes that object without a null check.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenvaZo
{
    /// <summary>
    /// UCMotorStartParam2.xaml 的交互逻辑
    /// </summary>
    public partial class UCMotorStartParam2 : UserControl
    {
        #region 字段

        /// <summary>
        /// Set only by the parameterless constructor; the int constructor leaves it null.
        /// </summary>
        private MainWindow mainWindow = null;
        /// <summary>
        /// Backing field for m_csFridgeParam. For every motor type except Cool_Fan this object
        /// becomes the DataContext, is handed to the child panel and receives the computed gains.
        /// </summary>
        private CSFridge ec;

        public CSFridge m_csFridgeParam
        {
            get { return ec; }
            set { ec = value; }
        }
        /// <summary>
        /// Backing field for m_csCoolFanParam, read only when the motor type is Cool_Fan; the shown
        /// code never makes it a DataContext or gives it a child panel.
        /// </summary>
        private CSCoolFan ed;

        public CSCoolFan m_csCoolFanParam
        {
            get { return ed; }
            set { ed = value; }
        }

        /// <summary>
        /// Compared against EnumMotorTypes values, and any value other than Cool_Fan, including the
        /// default 0, takes the fridge branch.
        /// </summary>
        private int m_MotorType = 0;//当前马达类型
        /// <summary>
        /// Only the int constructor sets this, so the child panel is built on the first Loaded
        /// after that constructor and not at all after the parameterless one.
        /// </summary>
        private bool m_bIsUpdated = false;
        /// <summary>
        /// Single Formula instance that performs every gain calculation for this control.
        /// </summary>
        private Formula formula =new Formula();
        #endregion

        #region 构造函数

        public UCMotorStartParam2()
        {
            InitializeComponent();
            // Direct cast, so it throws InvalidCastException if the application's main window is
            // not a MainWindow.
            mainWindow = (MainWindow)Application.Current.MainWindow;
        }

        /// <summary>
        /// 构造函数 你在初始化的时候直接传参数进来
        /// 构造函数传参数的时候不需要使用事件
        /// </summary>
        /// <param name="motorType"></param>
        public UCMotorStartParam2(int motorType)
        {
            InitializeComponent();
            m_MotorType = motorType;//马达类型的标志
            // The panel is not built here because the parameter properties can only be assigned
            // after construction; building waits for UserControl_Loaded, by which time the caller
            // must have set them.
            m_bIsUpdated = true;//更新标志
        }
        #endregion

        #region 控件事件
        /// <summary>
        /// 在用户界面元素首次呈加载到屏幕（可视化树）时发生，此处更新子窗口并计算观测器增益
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing the flag means that if WPF raises Loaded again, for example after the
            // control is removed and re-added, the existing child panel is kept and not rebuilt.
            if (this.m_bIsUpdated) { this.UpdateCCContent(); }
            this.m_bIsUpdated = false;
            // Runs on every Loaded, unlike the panel build, so the gains always reflect the
            // current bandwidth and hardware values when the control is shown.
            ShowObsGain();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 更新界面子窗口，根据电机类型选择对应的UI界面和绑定数据
        /// </summary>
        public void UpdateCCContent()
        {
            //单电阻冰箱，需要将m_csFridgeParam传入，即设置DataContext为m_csFridgeParam
            //子窗口会根据绑定到Model的CSFridge结构体的变量进行读写操作，设计时读取，用户修改时写入
            switch (m_MotorType)//默认冰箱default
            {
                // Cool_Fan gets neither a DataContext nor a child panel here, so cc_MStPExtend
                // keeps whatever content it already had.
                case (int)EnumMotorTypes.Cool_Fan:
                    break;
                default:
                    // This control's own bindings then resolve against the fridge parameters.
                    this.DataContext = this.m_csFridgeParam;
                    UCFridge_MotorStartEx ucf = new UCFridge_MotorStartEx();
                    // The child panel gets its parameters from this property before it is placed
                    // into cc_MStPExtend, so it must already hold the fridge parameters at this
                    // point.
                    ucf.m_csMotorStartExParam = this.m_csFridgeParam;
                    cc_MStPExtend.Content = ucf;
                    break;

            }

        }

        public void TestCode()
        {

        }
        #endregion


        /// <summary>
        /// 增加Obsw/Obse angle proportional and Integral gain 的参数计算并显示
        /// </summary>
        public void ShowObsGain()
        {
            CSCommonParam tempParam = new CSCommonParam();
            // Uses the same branch as UpdateCCContent, so the object whose gains are computed is
            // the one the panel shows. If the property for the selected type is still null, the
            // overload below throws NullReferenceException on its first read.
            switch (m_MotorType)//默认冰箱default
            {
                case (int)EnumMotorTypes.Cool_Fan:
                    tempParam = this.m_csCoolFanParam;
                    break;
                default:
                    tempParam=this.m_csFridgeParam;
                    break;

            }

            ShowObsGain(tempParam);


        }

        /// <summary>
        /// For each index n from 1 to 7 this stores four gains on the passed object, and gain n
        /// always comes from bandwidth n; for example, ObswKiGain3 uses AtoBw3 and ObsePllKpGain3
        /// uses EBw3. None of the gains written here is read again in this method, so the four
        /// groups are independent of their order.
        /// </summary>
        public void ShowObsGain(CSCommonParam m_csMotorStartParam)
        {
            //Obsw proportional gain
            m_csMotorStartParam.ObswKpGain1 = formula.CalcObswKpGain(m_csMotorStartParam.AtoBw1, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKpGain2 = formula.CalcObswKpGain(m_csMotorStartParam.AtoBw2, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKpGain3 = formula.CalcObswKpGain(m_csMotorStartParam.AtoBw3, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKpGain4 = formula.CalcObswKpGain(m_csMotorStartParam.AtoBw4, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKpGain5 = formula.CalcObswKpGain(m_csMotorStartParam.AtoBw5, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKpGain6 = formula.CalcObswKpGain(m_csMotorStartParam.AtoBw6, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKpGain7 = formula.CalcObswKpGain(m_csMotorStartParam.AtoBw7, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);


            //Obsw integral gain
            m_csMotorStartParam.ObswKiGain1 = formula.CalcObswKiGain(m_csMotorStartParam.AtoBw1, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            // The Ki calls take the same inputs as the Kp calls above, plus PwmFre passed as the
            // second argument between the bandwidth and MotorBaseSpd.
            m_csMotorStartParam.ObswKiGain2 = formula.CalcObswKiGain(m_csMotorStartParam.AtoBw2, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKiGain3 = formula.CalcObswKiGain(m_csMotorStartParam.AtoBw3, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKiGain4 = formula.CalcObswKiGain(m_csMotorStartParam.AtoBw4, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKiGain5 = formula.CalcObswKiGain(m_csMotorStartParam.AtoBw5, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKiGain6 = formula.CalcObswKiGain(m_csMotorStartParam.AtoBw6, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);
            m_csMotorStartParam.ObswKiGain7 = formula.CalcObswKiGain(m_csMotorStartParam.AtoBw7, m_csMotorStartParam.PwmFre, m_csMotorStartParam.MotorBaseSpd, m_csMotorStartParam.N);

            //Obse PLL proportional gain
            m_csMotorStartParam.ObsePllKpGain1 = formula.CalcObsePllKpGain(m_csMotorStartParam.EBw1, m_csMotorStartParam.LD, m_csMotorStartParam.RS, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            // The PLL Kp calls take EBw n with LD, RS, HwAdcRef, HwAmpGain, HwRshunt and RV1 to
            // RV3; they do not use the Obsw bandwidths or MotorBaseSpd.
            m_csMotorStartParam.ObsePllKpGain2 = formula.CalcObsePllKpGain(m_csMotorStartParam.EBw2, m_csMotorStartParam.LD, m_csMotorStartParam.RS, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKpGain3 = formula.CalcObsePllKpGain(m_csMotorStartParam.EBw3, m_csMotorStartParam.LD, m_csMotorStartParam.RS, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKpGain4 = formula.CalcObsePllKpGain(m_csMotorStartParam.EBw4, m_csMotorStartParam.LD, m_csMotorStartParam.RS, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKpGain5 = formula.CalcObsePllKpGain(m_csMotorStartParam.EBw5, m_csMotorStartParam.LD, m_csMotorStartParam.RS, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKpGain6 = formula.CalcObsePllKpGain(m_csMotorStartParam.EBw6, m_csMotorStartParam.LD, m_csMotorStartParam.RS, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKpGain7 = formula.CalcObsePllKpGain(m_csMotorStartParam.EBw7, m_csMotorStartParam.LD, m_csMotorStartParam.RS, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);


            //Obse PLL integral gain
            m_csMotorStartParam.ObsePllKiGain1 = formula.CalcObsePllKiGain(m_csMotorStartParam.EBw1, m_csMotorStartParam.LD, m_csMotorStartParam.PwmFre, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            // The PLL Ki calls take PwmFre where Kp takes RS, and they pass HwAmpGain, HwRshunt,
            // HwAdcRef in that order, unlike Kp's HwAdcRef, HwAmpGain, HwRshunt. Any edit must
            // follow each Formula method's own parameter order.
            m_csMotorStartParam.ObsePllKiGain2 = formula.CalcObsePllKiGain(m_csMotorStartParam.EBw2, m_csMotorStartParam.LD, m_csMotorStartParam.PwmFre, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKiGain3 = formula.CalcObsePllKiGain(m_csMotorStartParam.EBw3, m_csMotorStartParam.LD, m_csMotorStartParam.PwmFre, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKiGain4 = formula.CalcObsePllKiGain(m_csMotorStartParam.EBw4, m_csMotorStartParam.LD, m_csMotorStartParam.PwmFre, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKiGain5 = formula.CalcObsePllKiGain(m_csMotorStartParam.EBw5, m_csMotorStartParam.LD, m_csMotorStartParam.PwmFre, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKiGain6 = formula.CalcObsePllKiGain(m_csMotorStartParam.EBw6, m_csMotorStartParam.LD, m_csMotorStartParam.PwmFre, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
            m_csMotorStartParam.ObsePllKiGain7 = formula.CalcObsePllKiGain(m_csMotorStartParam.EBw7, m_csMotorStartParam.LD, m_csMotorStartParam.PwmFre, m_csMotorStartParam.HwAmpGain, m_csMotorStartParam.HwRshunt, m_csMotorStartParam.HwAdcRef, m_csMotorStartParam.RV1, m_csMotorStartParam.RV2, m_csMotorStartParam.RV3);
        }


    }
}
