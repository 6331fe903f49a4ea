/*
 * Dialog that dumps the final 256 bytes of the main window's send buffer as hex and flags the
 * first byte that is not 0xFF. On OK it checks thirteen fixed-length text boxes and copies their
 * characters one by one into the string fields of the shared parameter config. It then arms the
 * next write through SetEditLast2thSecSucc(1).
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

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
            // The cast requires the application's main window to be a MainWindow. The dump is
            // built here, so it shows the buffer as it was when the dialog opened.
            mainWindow = (MainWindow)Application.Current.MainWindow;
            ShowLast2Sectors(mainWindow.GetSendBuffer());
        }

        private void ShowLast2Sectors(byte[] byBuf)
        {
            // A null buffer or one shorter than 256 bytes gets only the status message and an
            // empty dump.
            if ((byBuf == null) || (byBuf.Length < 256))
            {
                txtb_Result.Text = "No code has been written.";
                return;
            }
            int iAbnormal = -1;
            StringBuilder sb = new StringBuilder();
            // Scans from byBuf.Length-256 to the end; for a 16384-byte buffer that is
            // 0x3F00..0x3FFF. iAbnormal keeps only the first index whose byte is not 0xFF.
            for (int i = byBuf.Length - 256; i < byBuf.Length; i++)
            {
                if ((byBuf[i] != 0xFF) && (iAbnormal < 0)) iAbnormal = i;
                // Line breaks follow the absolute index, so a byte ends a row when index+1 is a
                // multiple of 16; for a buffer length that is a multiple of 16 this gives 16 rows
                // of 16 bytes.
                sb.Append(byBuf[i].ToString("X2")).Append(((i + 1) % 16 == 0) ? "\r\n" : " ");
            }
            txtb_Result.Text = (iAbnormal < 0) ? "The last two sectors are blank." : string.Format("Abnormal data in the last two sectors at 0x{0:X4}.", iAbnormal);
            txtBox_Data.Text = sb.ToString();
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            //New128Data按组顺序拼接各字符: 每组须按长度填满单字节字符, 否则其后各组错位
            foreach (TextBox tb in new TextBox[] { txtBox_GPN, txtBox_SPN, txtBox_VPN, txtBox_RL, txtBox_VID, txtBox_Year, txtBox_Month, txtBox_Day, txtBox_SMFG, txtBox_Curr, txtBox_NVol, txtBox_RPM, txtBox_Version })
            {
                // Both checks are needed: Length counts chars, while GetByteCount counts bytes in
                // the system code page. A 10-char entry holding one double-byte character gives 11
                // bytes and is rejected. The first failing box ends the handler before anything is
                // copied.
                if ((tb.Text.Length != tb.MaxLength) || (Encoding.Default.GetByteCount(tb.Text) != tb.MaxLength))
                {
                    MessageBox.Show(string.Format("{0} must have exactly {1} single-byte character(s).", tb.Tag, tb.MaxLength), "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            // The Substring indexes below rely on the lengths just checked, so each box's
            // MaxLength must equal the number of fields filled from it; GPN, for example, supplies
            // ten.
            ParamStructureDef p = mainWindow.m_sParamCfg;
            p.m_sRDSetGPNCfg.strG1 = txtBox_GPN.Text.Substring(0, 1);
            p.m_sRDSetGPNCfg.strG2 = txtBox_GPN.Text.Substring(1, 1);
            p.m_sRDSetGPNCfg.strG3 = txtBox_GPN.Text.Substring(2, 1);
            p.m_sRDSetGPNCfg.strG4 = txtBox_GPN.Text.Substring(3, 1);
            p.m_sRDSetGPNCfg.strG5 = txtBox_GPN.Text.Substring(4, 1);
            p.m_sRDSetGPNCfg.strG6 = txtBox_GPN.Text.Substring(5, 1);
            p.m_sRDSetGPNCfg.strG7 = txtBox_GPN.Text.Substring(6, 1);
            p.m_sRDSetGPNCfg.strG8 = txtBox_GPN.Text.Substring(7, 1);
            p.m_sRDSetGPNCfg.strG9 = txtBox_GPN.Text.Substring(8, 1);
            p.m_sRDSetGPNCfg.strG10 = txtBox_GPN.Text.Substring(9, 1);
            p.m_sRDSetSPNCfg.strSPN1 = txtBox_SPN.Text.Substring(0, 1);
            p.m_sRDSetSPNCfg.strSPN2 = txtBox_SPN.Text.Substring(1, 1);
            p.m_sRDSetSPNCfg.strSPN3 = txtBox_SPN.Text.Substring(2, 1);
            p.m_sRDSetSPNCfg.strSPN4 = txtBox_SPN.Text.Substring(3, 1);
            p.m_sRDSetSPNCfg.strSPN5 = txtBox_SPN.Text.Substring(4, 1);
            p.m_sRDSetSPNCfg.strSPN6 = txtBox_SPN.Text.Substring(5, 1);
            p.m_sRDSetVPNCfg.strVPN1 = txtBox_VPN.Text.Substring(0, 1);
            p.m_sRDSetVPNCfg.strVPN2 = txtBox_VPN.Text.Substring(1, 1);
            p.m_sRDSetVPNCfg.strVPN3 = txtBox_VPN.Text.Substring(2, 1);
            p.m_sRDSetVPNCfg.strVPN4 = txtBox_VPN.Text.Substring(3, 1);
            p.m_sRDSetVPNCfg.strVPN5 = txtBox_VPN.Text.Substring(4, 1);
            p.m_sRDSetVPNCfg.strVPN6 = txtBox_VPN.Text.Substring(5, 1);
            p.m_sRDSetRLCfg.strRL = txtBox_RL.Text.Substring(0, 1);
            p.m_sRDSetVIDCfg.strVID1 = txtBox_VID.Text.Substring(0, 1);
            p.m_sRDSetVIDCfg.strVID2 = txtBox_VID.Text.Substring(1, 1);
            p.m_sRDSetVIDCfg.strVID3 = txtBox_VID.Text.Substring(2, 1);
            p.m_sRDSetYearCfg.strYear1 = txtBox_Year.Text.Substring(0, 1);
            p.m_sRDSetYearCfg.strYear2 = txtBox_Year.Text.Substring(1, 1);
            p.m_sRDSetMonthCfg.strMonth = txtBox_Month.Text.Substring(0, 1);
            p.m_sRDSetDayCfg.strDay1 = txtBox_Day.Text.Substring(0, 1);
            p.m_sRDSetDayCfg.strDay2 = txtBox_Day.Text.Substring(1, 1);
            p.m_sRDSetSMFGCfg.strSMFG1 = txtBox_SMFG.Text.Substring(0, 1);
            p.m_sRDSetSMFGCfg.strSMFG2 = txtBox_SMFG.Text.Substring(1, 1);
            p.m_sRDSetCurrCfg.strCurr1 = txtBox_Curr.Text.Substring(0, 1);
            p.m_sRDSetCurrCfg.strCurr2 = txtBox_Curr.Text.Substring(1, 1);
            p.m_sRDSetCurrCfg.strCurr3 = txtBox_Curr.Text.Substring(2, 1);
            p.m_sRDSetNVolCfg.strNVol1 = txtBox_NVol.Text.Substring(0, 1);
            p.m_sRDSetNVolCfg.strNVol2 = txtBox_NVol.Text.Substring(1, 1);
            p.m_sRDSetRPMCfg.strRPM1 = txtBox_RPM.Text.Substring(0, 1);
            p.m_sRDSetRPMCfg.strRPM2 = txtBox_RPM.Text.Substring(1, 1);
            p.m_sRDSetVersionCfg.strVersion = txtBox_Version.Text.Substring(0, 1);
            // Reached only after every field is copied; Cancel just closes and never calls this.
            mainWindow.SetEditLast2thSecSucc(1);
            Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
