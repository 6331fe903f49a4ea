/*
 * Dialog for editing a cooling-fan parameter object. The constructor fills the Hall-edge combo box
 * with two resource strings, and Window_Loaded points the RV text box and the combo box at
 * m_csCoolFanParam so their bindings read and write it. Reset writes default values into that
 * object; OK only closes the window, leaving whatever the bindings stored.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for SpecialSetWindow.xaml
    /// </summary>
    public partial class SpecialSetWindow_5821 : Window
    {
        public delegate void PassValueHandler(object sender, PassValuesEventArgs e);//声明委托
        public event PassValueHandler PassValuesEvent;//声明事件

        public MainWindow mainWindow { get; set; }
        //冷却风扇模块
        public CSCoolFan_58 m_csCoolFanParam = new CSCoolFan_58();

        public SpecialSetWindow_5821()
        {
            InitializeComponent();

            // Clearing first drops any items declared in XAML, so the list holds exactly the two
            // resource strings; FindResource throws if either key is missing.
            ClearComboBoxItems();
            AddItems2ComboBox();
        }
        #region 加载程序界面
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            byte hallEdge = m_csCoolFanParam.HallEdge;

            SetBinding2UIControl();
        }

        private void SetBinding2UIControl()
        {
            textBox_RV.DataContext = m_csCoolFanParam;
            comboBox_HallEdge.DataContext = m_csCoolFanParam;
        }

        private void ClearComboBoxItems()
        {
            comboBox_HallEdge.Items.Clear();
        }

        private void AddItems2ComboBox()
        {
            comboBox_HallEdge.Items.Add(this.FindResource("HallEdge0") as string);
            comboBox_HallEdge.Items.Add(this.FindResource("HallEdge1") as string);
        }

        private void LoadDefaultUI()
        {
            // The list is rebuilt only when it has been emptied; otherwise the existing entries
            // stay and only the values reset.
            if (0 == comboBox_HallEdge.Items.Count)
            {
                ClearComboBoxItems();
                AddItems2ComboBox();
            }
            // Defaults go to the bound object, not to the controls, so the controls show them only
            // through their bindings.
            m_csCoolFanParam.RV = 20.0f;
            m_csCoolFanParam.HallEdge = 0;
        }
        #endregion

        #region 执行按钮
        private void btn_Reset_Click(object sender, RoutedEventArgs e)
        {
            LoadDefaultUI();
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 控件事件
        private void textBox_RV_LostFocus(object sender, RoutedEventArgs e)
        {
            float value = m_csCoolFanParam.RV;
        }

        private void comboBox_HallEdge_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int value = m_csCoolFanParam.HallEdge; 
        }
        #endregion
    }
}
