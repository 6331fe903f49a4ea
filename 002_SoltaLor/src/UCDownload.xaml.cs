/*
 * Lets the user pick or regenerate a bin file and shows its CRC16 checksum, then starts a download
 * through the main window. After that, a 200 ms timer polls until the main window's background
 * work is idle and records a pass or a fail. Generate and Open both store the checksum in
 * m_SrcCrcValue and put the path in textBox_CodeFile. The write button needs that path, passes it
 * to the main window, calls Download and starts the timer. The first tick that finds the work idle
 * stops the timer, so each write click adds one to the counters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for UCDownload.xaml
    /// </summary>
    public partial class UCDownload : UserControl
    {
        /// <summary>
        /// The range 0x1680 to 0x177F inclusive is 0x100 = 256 bytes, which is two sectors of
        /// SECTOR_SIZE.
        /// </summary>
        const UInt16 START_ADDR_COOLFAN_58        = 0x1680;     // Start address of external Flash
        const UInt16 END_ADDR_COOLFAN_58          = 0x177F;     // End address of external Flash
        /// <summary>
        /// Also used as the chunk size for MergeParam2BinFile writes.
        /// </summary>
        const UInt16 SECTOR_SIZE                  = 128;        // SECTOR_SIZE of external Flash

        const int BUF_SIZE = 256;

        /*****************************************************************************************************/
        /* Private variables                                                                                 */
        /*****************************************************************************************************/
        UInt16 m_SrcCrcValue = 0;

        DispatcherTimer m_dTimer = new DispatcherTimer();

		public CSCommonParam m_csDownloadParam { get;
            set; }

		private MainWindow mainWindow
		{
			get
			{
				return this.m_mainWindow;
			}
			set
			{
				this.m_mainWindow = value;
			}
		}

		private MainWindow m_mainWindow;

        public UCDownload()
        {
            InitializeComponent();
			// The cast throws if the application's main window is not a MainWindow.
			mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            // This poll interval sets how quickly a finished download shows up in the counters.
            m_dTimer.Interval = TimeSpan.FromMilliseconds(200);
            m_dTimer.Tick += m_dTimer_Tick;
        }

        /// <summary>
        /// Writes the first len bytes of buffer into binFile starting at fileOffset, in chunks of
        /// at most SECTOR_SIZE. OpenOrCreate keeps the bytes outside that range. buffer must hold
        /// at least len bytes, or Array.Copy throws. For example, len 300 is written as 128, 128
        /// and 44 bytes.
        /// </summary>
        private bool MergeParam2BinFile(Byte[] buffer, string binFile, int fileOffset, int len)
        {
            FileStream fs = new FileStream(binFile, FileMode.OpenOrCreate);
            BinaryWriter bw = new BinaryWriter(fs);

            int BuffLen = SECTOR_SIZE;
            int BwSize = 0;

            Byte[] tempBuf = new Byte[BuffLen];

            bw.BaseStream.Seek(fileOffset, SeekOrigin.Begin);
            while (BwSize < len)
            {
                // Shortens the last chunk to the bytes that remain, so nothing is read past len.
                if (tempBuf.Length > len - BwSize)
                    BuffLen = len - BwSize;
                else
                    BuffLen = tempBuf.Length;

                Array.Copy(buffer, BwSize, tempBuf, 0, BuffLen);
                bw.Write(tempBuf, 0, BuffLen);
                BwSize += BuffLen;
            }

            bw.Close();
            fs.Close();

            return true;
        }

        private void btn_Generate_Click(object sender, RoutedEventArgs e)
        {
            string binFile = Environment.CurrentDirectory + "\\UserCode\\" + "BingXiangYaSuoJiCode.bin";
            UInt16 srcCrc = 0;

            // A nonzero result means regeneration failed, so the file is not read or shown.
            if (mainWindow.UpdateBinFile() != 0)
                return;

            // The checksum covers the whole file from offset 0.
            srcCrc = CommonFunc.crc16_file(binFile, 0, (int)new FileInfo(binFile).Length);
            m_SrcCrcValue = srcCrc;

            textBox_CodeFile.Text = binFile;
            // X4 pads to four hex digits, so 171 shows as 0x00AB.
            label_SrcCrc.Content = "Checksum: 0x" + srcCrc.ToString("X4");
        }

        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            string LastOpenedFile = "";
            UInt16 srcCrc = 0;

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "UserCode";
            dlg.Filter = "Bin File(*.Bin,*.bin)|*.Bin;*.bin";
            dlg.RestoreDirectory = true;

            // Cancelling keeps the previous path and checksum.
            if (dlg.ShowDialog() == false)
                return;

            LastOpenedFile = dlg.FileName;
            srcCrc = CommonFunc.crc16_file(LastOpenedFile, 0, (int)new FileInfo(LastOpenedFile).Length);
            m_SrcCrcValue = srcCrc;

            textBox_CodeFile.Text = LastOpenedFile;
            label_SrcCrc.Content = "Checksum: 0x" + srcCrc.ToString("X4");
        }

        private void checkBox_EnableWritingMode_Checked(object sender, RoutedEventArgs e)
        {
            btn_WriteEfuse.IsEnabled = true;
        }

        private void checkBox_EnableWritingMode_Unchecked(object sender, RoutedEventArgs e)
        {
            btn_WriteEfuse.IsEnabled = false;
        }

        private void btn_WriteEfuse_Click(object sender, RoutedEventArgs e)
        {
            // Gray clears the last result until the timer sets green or red.
            ellipse_Verify.Fill = Brushes.Gray;
            if (textBox_CodeFile.Text == "")
            {
                MessageBox.Show("please select a valid bin file.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            mainWindow.UpdateWriteSrcBinFile(textBox_CodeFile.Text);
            mainWindow.Download();

            m_dTimer.Start();
        }

        private void m_dTimer_Tick(object sender, EventArgs e)
        {
            int TotalCnt = 0;
            int PassedCnt = 0;
            int FailedCnt = 0;

            // While the main window is busy, the timer keeps running and checks again 200 ms
            // later.
            if (mainWindow.IsBwBusy())
                return;

            // TryParse gives 0 for empty or non-numeric text, so the counters start again from
            // zero.
            int.TryParse(this.textBox_TotalCnt.Text, out TotalCnt);
            int.TryParse(this.textBox_PassedCnt.Text, out PassedCnt);
            int.TryParse(this.textBox_FailedCnt.Text, out FailedCnt);

            int devStatus = mainWindow.GetDownloadStatus();

            TotalCnt++;

            // Only status 0 counts as a pass; any other value counts as a fail.
            if (devStatus == 0)
            {
                PassedCnt++;
                ellipse_Verify.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, (byte)1, (byte)211, (byte)40));            
            }
            else
            {
                FailedCnt++;
                ellipse_Verify.Fill = Brushes.Red;
            }

            this.textBox_TotalCnt.Text = TotalCnt.ToString();
            this.textBox_PassedCnt.Text = PassedCnt.ToString();
            this.textBox_FailedCnt.Text = FailedCnt.ToString();

            // Stops polling until the next write click starts the timer again.
            m_dTimer.Stop();
        }          
    }
}
