using System.Text;
using System.Windows;

namespace Prod_SyteTro
{
    /// <summary>
    /// 报告烧录镜像最后2个扇区是否存在异常(非空)数据; OK确认后下次烧录改写倒数第2扇区
    /// </summary>
    public partial class FCOLFanRDVer_Window : Window
    {
        private MainWindow mainWindow;

        public FCOLFanRDVer_Window()
        {
            InitializeComponent();
            mainWindow = (MainWindow)Application.Current.MainWindow;
            ShowLast2Sectors(mainWindow.GetSendBuffer());
        }

        private void ShowLast2Sectors(byte[] byBuf)
        {
            if ((byBuf == null) || (byBuf.Length < 256))
            {
                txtb_Result.Text = "No code has been written.";
                return;
            }
            int iAbnormal = -1;
            StringBuilder sb = new StringBuilder();
            for (int i = byBuf.Length - 256; i < byBuf.Length; i++)
            {
                if ((byBuf[i] != 0xFF) && (iAbnormal < 0)) iAbnormal = i;
                sb.Append(byBuf[i].ToString("X2")).Append(((i + 1) % 16 == 0) ? "\r\n" : " ");
            }
            txtb_Result.Text = (iAbnormal < 0) ? "The last two sectors are blank." : string.Format("Abnormal data in the last two sectors at 0x{0:X4}.", iAbnormal);
            txtBox_Data.Text = sb.ToString();
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.SetEditLast2thSecSucc(1);
            Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
