/*
 * Holds a motor's hardware parameter object and exposes it to the XAML through DataContext.
 * ChangeClassType picks the concrete class by motor type, and InitHardParam fills in default
 * values. The ADC reference combo box and HwAdcRef are kept in step both ways: the selection
 * handler writes the value, and SetHwAdcRef picks the item. Only the motor-type constructor sets
 * m_bIsUpdated, so only controls built through it bind DataContext, and only on their first
 * Loaded. The event handlers return early while no parameter object is set.
 */
using System.Windows;
using System.Windows.Controls;

using CustomControlLibrary;

namespace RenvaZo
{
    /// <summary>
    /// UCHardwareParam.xaml 的交互逻辑
    /// </summary>
    public partial class UCHardwareParam:UserControl
    {
        /// <summary>
        /// Set only by the parameterless constructor; it stays null when the motor-type constructor
        /// is used.
        /// </summary>
        MainWindow mainWindow = null;
        //-------------------------------------------
        //m_csHardParam
        //-------------------------------------------
        CSCommonParam hardParam;
        public CSCommonParam m_csHardParam
        {
            get { return hardParam; }
            set { hardParam = value; }
        }

        //-------------------------
        //m_MotorType
        //-------------------------
        int m_MotorType = 0;
        //-------------------------
        //m_bIsUpdated
        //-------------------------
        bool m_bIsUpdated = false;

        public UCHardwareParam()
        {
            InitializeComponent();

            mainWindow = (MainWindow)Application.Current.MainWindow;
        }

        /// <summary>
        /// Stores the motor type but creates no parameter object, so m_csHardParam must be
        /// assigned, for example by ChangeClassType, before Loaded binds it.
        /// </summary>
        public UCHardwareParam(int motorType)
        {
            InitializeComponent();

            m_MotorType = motorType;
            m_bIsUpdated = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_bIsUpdated)
            {
                UpdateCCContent();
                this.DataContext = m_csHardParam;
            }

            // Cleared after the first Loaded because WPF raises Loaded again when the control
            // re-enters the visual tree, and later loads should leave DataContext alone.
            m_bIsUpdated = false;
        }

        public void UpdateCCContent()
        {
            switch (m_MotorType)
            {
                case 1:
                    break;
                case 2:
                    break;
                default:
                    break;  
            }
        }

        /// <summary>
        /// Type 1 yields a CSCoolFan and type 2 a CSFridge; any other value keeps the current
        /// object. The new object is not put into DataContext here.
        /// </summary>
        public void ChangeClassType(int motorType)
        {
            switch (motorType)
            {
                case 1:
                    m_csHardParam = new CSCoolFan();
                    break;
                case 2:
                    m_csHardParam = new CSFridge();
                    break;
                default:
                    break;
            }
        } 

        private void NudValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (m_csHardParam == null)
            {
                return;
            }            
        }

        private void CmbSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_csHardParam == null)
            {
                return;
            }
        }

        private void cmb_HwAdcRef_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_csHardParam == null)
                return;

            // Index 0 gives 3, 1 gives 4, 2 gives 4.5 and 3 gives 5, so picking the third item
            // stores 4.5. Index -1 (no selection) or any higher index leaves HwAdcRef unchanged.
            switch (cmb_HwAdcRef.SelectedIndex)
            {
                case 0:
                    m_csHardParam.HwAdcRef = 3;
                    break;
                case 1:
                    m_csHardParam.HwAdcRef = 4;
                    break;
                case 2:
                    m_csHardParam.HwAdcRef = 4.5;
                    break;
                case 3:
                    m_csHardParam.HwAdcRef = 5;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// m_csHardParam must already be assigned, because every line below dereferences it without
        /// a check.
        /// </summary>
        public void InitHardParam()
        {
            m_csHardParam.RS = 4;
            m_csHardParam.LD = 0.0399;
            m_csHardParam.LQ = 0.0399;
            m_csHardParam.N = 2;
            m_csHardParam.Ke = 37.1;
            m_csHardParam.HwRshunt = 0.1;
            // 5 corresponds to combo index 3 in SetHwAdcRef.
            m_csHardParam.HwAdcRef = 5;
            m_csHardParam.HwAmpGain = 5;
            m_csHardParam.RV1 = 1020;
            m_csHardParam.RV2 = 510;
            m_csHardParam.RV3 = 12;
            m_csHardParam.PwmFre = 5;
            m_csHardParam.PwmDeadTime = 1;
            m_csHardParam.MinWindTime = 2.6;
            m_csHardParam.FocTrgdly = 29;
            m_csHardParam.PwmLevelMode = 0;
            m_csHardParam.ShuntResisterMode = 0;
            m_csHardParam.IPMState = 1;
            m_csHardParam.CwCcw = 0;
        }

        public void SetHwAdcRef(double value)
        {
            // Uses exact double comparison, so only 3, 4, 4.5 and 5 select an item. A value such
            // as 4.4999 leaves the current selection untouched.
            if (value == 3)
            {
                cmb_HwAdcRef.SelectedIndex = 0;
            }
            else if (value == 4)
            {
                cmb_HwAdcRef.SelectedIndex = 1;
            }
            else if (value == 4.5)
            {
                cmb_HwAdcRef.SelectedIndex = 2;
            }
            else if (value == 5)
            {
                cmb_HwAdcRef.SelectedIndex = 3;
            }
        }
    }
}
