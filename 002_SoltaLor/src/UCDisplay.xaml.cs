/*
 * Shows status values that arrive as a short array. The array is copied field by field into a
 * parameter object, and that object becomes the control's DataContext so its bindings display the
 * values.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenvaZo
{
    /// <summary>
    /// UCDisplay.xaml 的交互逻辑
    /// </summary>
    public partial class UCDisplay : UserControl
    {
        public CSCommonParam m_csDisplayParam { get; set; }

        public UCDisplay()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on Loaded rather than in the constructor, so an object assigned after
            // construction is still used. Assigning a new object after load does not change the
            // DataContext.
            DataContext = m_csDisplayParam;
        }

        /// <summary>
        /// Needs m_csDisplayParam set and at least 22 entries. A shorter buffer throws
        /// IndexOutOfRangeException after the earlier fields are already written.
        /// </summary>
        public void SetDisplayVal(short[] buf)
        {
            m_csDisplayParam.ONOFFFLAG = buf[0];
            m_csDisplayParam.CTRLMODE = buf[1];
            m_csDisplayParam.PWMFRE = buf[2];
            m_csDisplayParam.MCID = buf[3];
            m_csDisplayParam.MCIDREF = buf[4];
            m_csDisplayParam.MCIQ = buf[5];
            m_csDisplayParam.MCIQREF = buf[6];
            m_csDisplayParam.REALPOWER = buf[7];
            m_csDisplayParam.FIELDWENKENFLAG = buf[8];
            m_csDisplayParam.UQFLT = buf[9];
            m_csDisplayParam.UDFLT = buf[10];
            m_csDisplayParam.ESVAL = buf[11];
            m_csDisplayParam.SPDFLT = buf[12];
            m_csDisplayParam.STALLFLAG = buf[13];
            m_csDisplayParam.STARTFLAG = buf[14];
            m_csDisplayParam.OUTLOOPTGTVAL = buf[15];
            m_csDisplayParam.ADCDCBUS = buf[16];
            m_csDisplayParam.IWOFFSET = buf[17];
            m_csDisplayParam.IVOFFSET = buf[18];
            m_csDisplayParam.IUOFFSET = buf[19];
            m_csDisplayParam.MOTORSTATE = buf[20];
            m_csDisplayParam.MOTORFAULTSOURCE = buf[21];
        }


    }
}
