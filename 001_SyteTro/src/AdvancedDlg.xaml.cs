/*
 * A WPF dialog that edits a table of curve points, each holding a duty percentage in LvwSpecL and
 * a speed in LvwTyp, and draws the resulting closed-loop curve. The constructor binds the list
 * view to one item collection, m_os, and keeps a second collection, m_osBk, as a backup. Cancel
 * copies the backup rows back into the live rows, and SetCurrentOsToBk copies in the other
 * direction. The Calc methods turn rows into Q15 words, scaling speed against the main window's
 * base speed. Closing only hides the window, so one instance and its rows are reused. The file
 * also defines an alternating row-colour converter and the row type.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Prod_SyteTro
{
    /// <summary>
    /// Interaction logic for AdvancedDlg.xaml
    /// </summary>
    public partial class AdvancedDlg : Window
    {
        /// <summary>
        /// Backing field for mainWindow, which the constructor sets from
        /// Application.Current.MainWindow.
        /// </summary>
        private MainWindow k;
        public MainWindow mainWindow
        {
            get { return k; }
            set { k = value; }
        }

        /// <summary>
        /// m_os is the live collection shown in listView. m_osBk holds separate copies of the rows,
        /// which Cancel restores from.
        /// </summary>
        private ObservableCollection<QcItemInfo> m_os;
        private ObservableCollection<QcItemInfo> m_osBk;

        /// <summary>
        /// The constructor and UpdateParaToUI replace this with the main window's m_sParamCfg, so
        /// the initial new instance is discarded. CalcRpmByIndex and CalcSlopeByIndex read
        /// wBaseSpeed from it.
        /// </summary>
        public ParamStructureDef m_sAdvancedParamCfg = new ParamStructureDef();
        private FTMcuQcItems m_itms = new FTMcuQcItems();
        private FTMcuQcItems m_itmsBk = new FTMcuQcItems();
        /// <summary>
        /// Passed as a Byte to SetChipType on both the live and the backup collections, so both are
        /// set up for the same chip.
        /// </summary>
        private ParamStructureDef.E_FTMCU_CHIP_TYPE m_eChipType = ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FU68XX;

        private double m_dTmp = 0;
        private UInt16 m_wTmp = 0;

        #region \u9AD8\u7EA7\u53C2\u6570\u8BBE\u7F6E
        /// <summary>
        /// InitializeComponent must run first so that listView exists. mainWindow must be set
        /// before its m_sParamCfg is read. The cast throws if the application's main window is not
        /// a MainWindow.
        /// </summary>
        public AdvancedDlg()
        {
            InitializeComponent();
            mainWindow = (MainWindow)Application.Current.MainWindow;

            m_sAdvancedParamCfg = this.mainWindow.m_sParamCfg;

            m_itms.SetChipType((Byte)m_eChipType);

            this.listView.ItemsSource = m_itms;
            m_os = (ObservableCollection<QcItemInfo>)listView.ItemsSource;

            m_itmsBk.SetChipType((Byte)m_eChipType);
            m_osBk = m_itmsBk;
        }

        /// <summary>
        /// Rounds half up: (d*10+5)/10 equals d+0.5, and the cast truncates. For example, 3276.7
        /// becomes 3277.2 and then 3277, while 16383.5 becomes 16384. Zero or negative input
        /// returns 0.
        /// </summary>
        public UInt16 ConverDouble2Word(double dTmp)
        {
            UInt16 wTmp = 0;
            if (dTmp > 0)
            {
                wTmp = (UInt16)(((dTmp * 10.0) + 5) / 10.0);
            }
            return wTmp;
        }


        /// <summary>
        /// Uses the same +0.5 step but has no sign guard, so for negatives the truncation goes
        /// toward zero: -2.7 becomes -2.2 and then -2.
        /// </summary>
        public Int16 ConverDouble2Int16(double dTmp)
        {
            Int16 wTmp = 0;
            wTmp = (Int16)(((dTmp * 10.0) + 5) / 10.0);
            return wTmp;
        }

        /// <summary>
        /// Scales a fraction to Q15 by multiplying by 32767, so 1.0 gives 32767 and 0.5 gives
        /// 16383.5. The result is not rounded here.
        /// </summary>
        public double Q15(double dVal)
        {
            dVal *= 32767.0;
            return dVal;
        }

        /// <summary>
        /// Treats LvwSpecL as a percent. For example, 50 becomes 0.5, then 16383.5, then rounds to
        /// 16384.
        /// </summary>
        public UInt16 CalcDutyByIndex(int i32Idx)
        {
            double dTmp = m_os[i32Idx].LvwSpecL;
            dTmp /= 100.0;
            UInt16 wTmp = 0;

            dTmp = Q15(dTmp);
            wTmp = ConverDouble2Word(dTmp);

            return wTmp;
        }

        /// <summary>
        /// Normalises LvwTyp by wBaseSpeed before the Q15 step. For example, 2000 with a base of
        /// 4000 gives 0.5 and then 16384.
        /// </summary>
        public UInt16 CalcRpmByIndex(int i32Idx)
        {
            double dTmp = m_os[i32Idx].LvwTyp;
            dTmp /= m_sAdvancedParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            UInt16 wTmp = 0;

            dTmp = Q15(dTmp);
            wTmp = ConverDouble2Word(dTmp);

            return wTmp;
        }

        /// <summary>
        /// Computes the speed-per-duty slope between row i32Idx and the next row, so i32Idx+1 must
        /// be a valid index. For example, rows (20%, 1000) and (60%, 3000) with a base of 4000 give
        /// 0.5/0.4 = 1.25, then 40958.75, which rounds to 40959. A falling slope returns 0.
        /// </summary>
        public UInt16 CalcSlopeByIndex(int i32Idx)
        {
            double dRpm1 = m_os[i32Idx].LvwTyp;
            dRpm1 /= m_sAdvancedParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            double dDuty1 = m_os[i32Idx].LvwSpecL;
            dDuty1 /= 100.0;

            double dRpm2 = m_os[i32Idx + 1].LvwTyp;
            dRpm2 /= m_sAdvancedParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            double dDuty2 = m_os[i32Idx + 1].LvwSpecL;
            dDuty2 /= 100.0;

            double dwTemp = (dRpm2 - dRpm1) / (dDuty2 - dDuty1);
            UInt16 wTmp = 0;

            dwTemp = Q15(dwTemp);
            wTmp = ConverDouble2Word(dwTemp);

            return wTmp;
        }

        /// <summary>
        /// Returns the raw speed of the row, truncated to an integer, with no Q15 scaling.
        /// </summary>
        public UInt16 GetMultiSpeedByIndex(byte byIdx)
        {
            UInt16 wTmp = 0;

            wTmp = (UInt16)m_os[byIdx].LvwTyp;

            return wTmp;
        }

        /// <summary>
        /// Returns the raw duty percent of the row, unscaled.
        /// </summary>
        public double GetMultiDutyByIndex(byte byIdx)
        {
            double dTmp = 0;

            dTmp = m_os[byIdx].LvwSpecL;

            return dTmp;
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {

            // Writes into the shared configuration obtained from the main window, then redraws.
            // Close is turned into Hide by Window_Closing.
            m_sAdvancedParamCfg.m_sBoardParamCfg.dADCRef = 4.8;

            HandleCloseLoopCurveShow6831();
            this.Close();

        }

        /// <summary>
        /// Restores every live row from a copy of the backup row at the same index, so m_osBk must
        /// hold at least as many rows as m_os. Using RemoveAt followed by Insert keeps both the
        /// order and the count.
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            QcItemInfo objNew;
            for (int i = 0; i < m_os.Count; ++i)
            {
                QcItemInfo objBk = m_osBk[i];
                objNew = new QcItemInfo(ref objBk);
                m_os.RemoveAt(i);
                m_os.Insert(i, objNew);
            }
            this.Close();
        }

        /// <summary>
        /// Copies each live row into the backup, so later edits in the list view do not reach the
        /// backup rows. Always returns true.
        /// </summary>
        public bool SetCurrentOsToBk()
        {
            QcItemInfo objNew;
            for (int i = 0, count = m_os.Count; i < count; i++)
            {
                QcItemInfo objCur = m_os[i];
                objNew = new QcItemInfo(ref objCur);
                m_osBk.RemoveAt(i);
                m_osBk.Insert(i, objNew);
            }

            return true;
        }

        /// <summary>
        /// Empties the live collection, which is the same object as m_itms. i32Count is therefore 0
        /// afterwards. Always returns true.
        /// </summary>
        public bool ClearUIContent()
        {
            m_os.Clear();
            Int32 i32Count = m_os.Count;

            return true;
        }

        /// <summary>
        /// Re-reads the main window's configuration. Always returns 0.
        /// </summary>
        public Int32 UpdateParaToUI()
        {
            m_sAdvancedParamCfg = this.mainWindow.m_sParamCfg;

            return 0;
        }

        /// <summary>
        /// Reapplies the chip type, rebinds the list view and redraws. The redraw reads the last
        /// row, so m_os must be non-empty at this point.
        /// </summary>
        public bool UpdateUserConfigToUI()
        {
            m_itms.SetChipType((Byte)m_eChipType);

            this.listView.ItemsSource = m_itms;
            m_os = (ObservableCollection<QcItemInfo>)listView.ItemsSource;
            HandleCloseLoopCurveShow6831();
            return true;
        }
        #endregion

        /// <summary>
        /// Cancelling the close and hiding instead keeps this instance and its rows for the next
        /// time it is shown.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// Creates a new drawing element on each call and replaces the grid's contents with it. It
        /// fills the element's duty and speed tables row by row, then sets the stop-region values.
        /// wStopVLowVRange is 360+1440 = 1800. The maximum is the last row's speed plus 1000. All
        /// run-region values are zeroed. m_os needs at least one row. Returns 0.
        /// </summary>
        private Int32 HandleCloseLoopCurveShow6831()
        {
            NormalDrawingElement6831ClsLp ne = new NormalDrawingElement6831ClsLp();
            gridCLCurve.Children.Clear();
            gridCLCurve.Children.Add(ne);

            UInt16 wDTypCorr = 360;
            UInt16 wDRange = 1440;
            float dtime = (float)(12.0);
            Byte tTmp = 1;

            UInt16 vrTmp = (UInt16)(wDTypCorr + wDRange);

            Int32 i32Count = m_os.Count;
            ne.InitEfuseBuffer(i32Count);

            for (Int32 i = 0; i < i32Count; ++i)
            {
                ne.m_fTableCurveDuty[i] = (float)m_os[i].LvwSpecL;
                ne.m_fTableCurveRPM[i] = (float)m_os[i].LvwTyp;
            }

            ne.wStopVLow = wDTypCorr;
            ne.wStopVRange = wDRange;
            ne.wStopVLowVRange = vrTmp;
            ne.fStopSminDutyHyster = dtime;
            ne.fStopVLowVRangeMax = (float)m_os[i32Count - 1].LvwTyp + 1000;
            ne.bySminMode = tTmp;

            ne.wRunVLow = 0;
            ne.wRunVRange = 0;
            ne.wRunVLowVRange = 0;
            ne.fRunSminDutyHyster = 0;
            ne.fRunVLowVRangeMax = 0;

            return 0;
        }

        /// <summary>
        /// Maps the pointer to a PWM and RPM reading. The plot spans x 50..570 (520 px) for 0..100
        /// percent, and y is clamped to 35..413 (378 px), inverted and scaled to the last row's
        /// speed. For example, x=310 gives 50 percent, and y=224 with a last speed of 3000 gives
        /// 1500. Outside the x span, both readings show 0.
        /// </summary>
        private void gridCLCurve_MouseMove(object sender, MouseEventArgs e)
        {
            Point Pos = e.GetPosition(gridCLCurve);
            double tempX = Pos.X;
            double tempY = Pos.Y;
            UInt16 xDuty = 0;
            UInt16 yRpm = 0;

            if (tempX >= 50 && tempX <= 570)
            {
                tempX = tempX - 50;
                tempX = tempX / 520 * 100;

                Int32 i32Count = m_os.Count;

                if (tempY < 35)
                    tempY = 35;

                if (tempY > 413)
                    tempY = 413;

                tempY = (1 - (tempY - 35) / 378) * m_os[i32Count - 1].LvwTyp;

                xDuty = (UInt16)tempX;
                yRpm = (UInt16)tempY;
            }
            else
            {
                xDuty = 0;
                yRpm = 0;
            }

            String strX = "PWM: " + xDuty.ToString() + " %";
            String strY = "RPM: " + yRpm.ToString();

            labelPWM.Content = strX;
            labelRPM.Content = strY;
        }

        /// <summary>
        /// Redraws after editing, so changed rows are reflected in the curve.
        /// </summary>
        private void listView_LostFocus(object sender, RoutedEventArgs e)
        {
            HandleCloseLoopCurveShow6831();
        }

        /// <summary>
        /// Clears the live rows and then rebuilds and redraws them through UpdateUserConfigToUI.
        /// </summary>
        private void btn_Reset_Click(object sender, RoutedEventArgs e)
        {
            ClearUIContent();
            UpdateUserConfigToUI();

        }
    }

    /// <summary>
    /// Colours list rows by their position: even indices are light blue and odd indices are beige.
    /// The value must be a ListViewItem inside a ListView, otherwise the cast or the index lookup
    /// fails.
    /// </summary>
    public sealed class BackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            ListViewItem item = (ListViewItem)value;
            ListView listView = ItemsControl.ItemsControlFromItemContainer(item)
                       as ListView;
            int index = listView.ItemContainerGenerator.IndexFromContainer(item);
            if (index % 2 == 0)
            {
                return Brushes.LightBlue;
            }
            else
            {
                return Brushes.Beige;
            }
        }
        /// <summary>
        /// Uses the same logic as Convert and returns a brush, not the original item.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo culture)
        {
            ListViewItem item = (ListViewItem)value;
            ListView listView = ItemsControl.ItemsControlFromItemContainer(item)
                     as ListView;
            int index = listView.ItemContainerGenerator.IndexFromContainer(item);
            if (index % 2 == 0)
            {
                return Brushes.LightBlue;
            }
            else
            {
                return Brushes.Beige;
            }
        }
    }

    /// <summary>
    /// Row data for the list view. The Lvw properties wrap the m_lsv fields.
    /// </summary>
    public class QcItemInfo
    {
        private string _firstName;
        private string _lastName;
        private string _employeeNumber;


        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string EmployeeNumber
        {
            get { return _employeeNumber; }
            set { _employeeNumber = value; }
        }

        private Boolean m_bChecked;
        private Byte m_lsvID; // module addr
        private Byte m_lsvItemId; // same offset in all module
        private String m_lsvName; // parameter name
        private double m_lsvSpecL;  // spec min(LSL)
        private double m_lsvTyp; // typical
        private double m_lsvSpecH; // spec max(USL)
        private double m_lsvTgtVal; // read back value
        public String m_lsvStatus; // pass/fail
        private String m_lsvUnit; // units for parameter
        private String m_lsvRemark; // remarks for parameter
        private String m_lsvUID; // unique id for write efuse use
        private Byte m_lsvIsEnter; // read/write enter qc
        private Int32 m_lsvReturn; // return code of read/write


        public double LvwSpecL
        {
            get { return m_lsvSpecL; }
            set { m_lsvSpecL = value; }
        }

        public double LvwTyp
        {
            get { return m_lsvTyp; }
            set { m_lsvTyp = value; }
        }

        public double LvwSpecH
        {
            get { return m_lsvSpecH; }
            set { m_lsvSpecH = value; }
        }

        public double LvwTgtVal
        {
            get { return m_lsvTgtVal; }
            set { m_lsvTgtVal = value; }
        }

        public String LvwStatus
        {
            get { return m_lsvStatus; }
            set { m_lsvStatus = value; }
        }

        public String LvwUnit
        {
            get { return m_lsvUnit; }
            set { m_lsvUnit = value; }
        }

        public String LvwRemark
        {
            get { return m_lsvRemark; }
            set { m_lsvRemark = value; }
        }

        public String LvwUID
        {
            get { return m_lsvUID; }
            set { m_lsvUID = value; }
        }

        public Byte LvwIsEnter
        {
            get { return m_lsvIsEnter; }
            set { m_lsvIsEnter = value; }
        }

        public Int32 LvwReturn
        {
            get { return m_lsvReturn; }
            set { m_lsvReturn = value; }
        }

        public Boolean lvwChked
        {
            get { return m_bChecked; }
            set { m_bChecked = value; }
        }
        public Byte LvwID
        {
            get { return m_lsvID; }
            set { m_lsvID = value; }
        }

        public Byte LvwItemId
        {
            get { return m_lsvItemId; }
            set { m_lsvItemId = value; }
        }

        public String LvwName
        {
            get { return m_lsvName; }
            set { m_lsvName = value; }
        }

        /// <summary>
        /// New rows start unchecked.
        /// </summary>
        public QcItemInfo()
        { m_bChecked = false; }

        /// <summary>
        /// Copies m_bChecked and every m_lsv field from qcObj. The ref parameter is only read. The
        /// FirstName, LastName and EmployeeNumber fields are not copied.
        /// </summary>
        public QcItemInfo(ref QcItemInfo qcObj)
        {
            m_bChecked = qcObj.m_bChecked;
            m_lsvID = qcObj.m_lsvID;
            m_lsvItemId = qcObj.m_lsvItemId;
            m_lsvName = qcObj.m_lsvName;
            m_lsvSpecL = qcObj.m_lsvSpecL;
            m_lsvTyp = qcObj.m_lsvTyp;
            m_lsvSpecH = qcObj.m_lsvSpecH;
            m_lsvTgtVal = qcObj.m_lsvTgtVal;
            m_lsvUnit = qcObj.m_lsvUnit;
            m_lsvStatus = qcObj.m_lsvStatus;
            m_lsvRemark = qcObj.m_lsvRemark;
            m_lsvUID = qcObj.m_lsvUID;
            m_lsvIsEnter = qcObj.m_lsvIsEnter;
            m_lsvReturn = qcObj.m_lsvReturn;
        }
    }
}
