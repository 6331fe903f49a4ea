/*
 * Lets the user pick a firmware image and check its size against the file type. The image is read
 * into a byte list; a file carrying a 1 KiB trailer is also decrypted, stripped of the trailer,
 * and a type byte and a CRC are taken from it. The write button copies that list into an array and
 * can stamp a serial number and the build time into it. It then pushes the sector range and
 * handshake interval to the main window and starts the download there, while a 200 ms timer shows
 * the progress that SetProgressVal stores. Other buttons pass handshake, bootloader exit and MCU
 * CRC reads to the main window, and the CRC read back is compared with the file's. Loading and
 * writing share m_arrList, m_wCrc16Val, m_wSecSize and m_bySpecType, so Write and verify expect a
 * file to have been loaded first.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace Prod_SyteTro
{
    /// <summary>
    /// Interaction logic for WriteUC.xaml
    /// </summary>
    public partial class WriteUC : UserControl
    {
        /// <summary>
        /// Seed and polynomial for crc16: the register starts at 0xFFFF and is XORed with 0x1021
        /// whenever the bit shifted out of the top is set.
        /// </summary>
        public const ushort CRC_SEED = 0xFFFF;
        public const ushort POLY16 = 0x1021;

        /// <summary>
        /// Every device operation in this control is passed to this window. The constructor assigns
        /// it before the setup calls, since the handlers here dereference it.
        /// </summary>
        MainWindow mainWindow;
        /// <summary>
        /// Started only by btn_Write_Click and stopped only by timer_Tick; its interval is how
        /// often the progress bar is redrawn.
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer;
        /// <summary>
        /// Bytes of the loaded image, one boxed byte per entry. WriteEfuse2Bin fills it; for 7, 17
        /// and 33 KiB files it is then replaced by the decrypted image without its trailer, and
        /// btn_Write_Click copies it into an array.
        /// </summary>
        private ArrayList m_arrList;
        /// <summary>
        /// Text of the serial box captured on key down, put back on key up when the entry grows
        /// past four characters.
        /// </summary>
        private String m_sPreSNTxt;

        // 下载信息
        public ushort m_wCrc16Val = 0;
        /// <summary>
        /// Flipped by btn_Write_Click and reset from outside through SetWriteFlag; SetWriteBtnColor
        /// reads it to choose the button text and colour.
        /// </summary>
        private bool m_bWriting = false;    //正在下载
        private bool m_bExitBLCheck = false;   // 写完升级  
        /// <summary>
        /// Written by SetProgressVal and read only by timer_Tick, which copies it onto the progress
        /// bar on each tick.
        /// </summary>
        private byte m_byProgressVal = 0;  // Round(当前写扇区/总扇区数, 2)
        /// <summary>
        /// Set by CheckFileSize (256 for file type 2, otherwise 128) and used as the rounding unit
        /// in the trailer handling, so CheckFileSize has to run before that step.
        /// </summary>
        private ushort m_wSecSize;      // 扇区大小
        /// <summary>
        /// When timer_Tick sees 1 it stops the timer and re-enables the controls; the flag stays 1
        /// until SetProgressVal writes a new value.
        /// </summary>
        private byte m_byTimerStop = 0;    // 1----下载失败，或下载完成
        /// <summary>
        /// Type byte read from the decrypted trailer. Bit 0x04 selects the 0 to 126 sector range,
        /// the partial CRC and the header copy. The byte keeps its last value when a file without a
        /// trailer is loaded.
        /// </summary>
        private byte m_bySpecType;

        // 用户指定Start Sec Num和End Sec Num来升级
        private bool m_userDefineStasEnds = false;

        /// <summary>
        /// Win32 call that sends a line to an attached debugger; used to log the sector range found
        /// in a loaded file.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        #region Init
        public WriteUC()
        {
            InitializeComponent();

            // Assigned before LoadDefaultConfig and the other setup calls, because the handlers in
            // this class dereference it.
            mainWindow = (MainWindow)Application.Current.MainWindow;

            LoadDefaultConfig();
            btn_EditLast2thSec.IsEnabled = false;   //存储crc按键使能（该按键可在升级完成，校验crc成功后进行操作）


            // The timer is built here but not started; a tick every 200 ms means stored progress
            // reaches the bar at most that late.
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(200);      // 设置定时器定时间隔
            timer.Tick += new EventHandler(timer_Tick);

            // 初始化属性
            InitProperties();

            // 初始化控件显示
            InitUICtrl();
        }

        /// <summary>
        /// Seeds an empty saved serial with 0001 in both the text box and the settings object. The
        /// setting is only assigned in memory; no save call is made here.
        /// </summary>
        private void InitProperties()
        {
            if (Prod_SyteTro.Properties.Settings.Default.mySN == String.Empty)
            {
                txtBox_SN.Text = "0001";
                Prod_SyteTro.Properties.Settings.Default.mySN = txtBox_SN.Text;
            }
        }

        /// <summary>
        /// Starts with the user range inputs disabled and their checkbox hidden; the context menu
        /// item can show the checkbox later.
        /// </summary>
        private void InitUICtrl()
        {
            sp_StasEnds.IsEnabled = false;
            chkBox_SpecifyStasEnds.Visibility = Visibility.Hidden;
        }
        #endregion

        //扇区写入进度条变化
        private void timer_Tick(object sender, EventArgs e)
        {
            // The bar always takes the latest stored value first, so the final percentage is drawn
            // before the stop check.
            pgBar_WriteProgress.Value = m_byProgressVal;
            if (m_byTimerStop == 1)
            {
                timer.Stop();
                // A stop below 100 marks a download that ended early, so the bar turns red.
                // Controls are re-enabled either way.
                if (pgBar_WriteProgress.Value < 100)
                {
                    pgBar_WriteProgress.Foreground = System.Windows.Media.Brushes.Red;
                }
                EnableCtrl(true);
            }
        }

        // 设置写进度
        // m_byProgressVal：写扇区进度，m_byTimerStop：标志写扇区到达可写最大扇区数127
        public void SetProgressVal(byte byProgressVal, byte byTimerStop)
        {
            // Only stores the values; timer_Tick applies them on its next tick, so the caller
            // never touches the controls directly.
            m_byProgressVal = byProgressVal;
            m_byTimerStop = byTimerStop;
        }


        public void SetChipID(UInt32 chipID)
        {
            // X04 pads to at least four hex digits, so 0 shows as 0000 and 0x1A2B3C shows as
            // 1A2B3C.
            txb_ChipID.Text = chipID.ToString("X04");
        }

        private int SetSecRangeToMainWnd()
        {
            // Returns 0 after pushing a range to the main window, or 1 without pushing when the
            // user-defined values fail the check below.
            Byte StartSec = 0;
            Byte EndSec = 127;

            if (m_userDefineStasEnds == true)
            {
                int iStartSec;
                int iEndSec;

                // Text that does not parse yields 0. The check limits the sum of both numbers: 10
                // and 120 give 130 and are rejected, while 100 and 27 pass. The values are then
                // narrowed to Byte.
                int.TryParse(txtBox_STAS.Text, out iStartSec);
                int.TryParse(txtBox_ENDS.Text, out iEndSec);

                if ((iStartSec + iEndSec) > 127)
                {
                    return 1;
                }

                StartSec = (Byte)iStartSec;
                EndSec = (Byte)iEndSec;
            }
            else
            {
                //AEABIP 支持22k分区
                if ((m_bySpecType & 0x04) == 0x04)
                {
                    // Spec type bit 0x04, taken from the decrypted trailer, ends the range at 126
                    // instead of 127.
                    StartSec = 0;
                    EndSec = 126;
                }
                else
                {
                    StartSec = 0;
                    EndSec = 127;
                }
            }

            mainWindow.SetSecRange(StartSec, EndSec);

            return 0;
        }

        private int SetHsIntervalToMainWnd()
        {
            // SelectedValue is one of the strings added by LoadDefaultConfig. 100 is sent as 80
            // and the other choices pass unchanged, e.g. 50 stays 50; callers treat a non-zero
            // result from the main window as failure.
            string sHsInterval = cmbBox_HandshakeInterval.SelectedValue.ToString();
            int iHsInterval = 25;

            int.TryParse(sHsInterval, out iHsInterval);

            if (iHsInterval == 100)
            {
                iHsInterval = iHsInterval - 20;
            }

            // 返回设置是否成功
            return mainWindow.SetHsInterval(iHsInterval);
        }

        /// <summary>
        /// Fills the channel list with 0 and 1 and the interval list with 25 to 500, then selects
        /// the first entry of each.
        /// </summary>
        public bool LoadDefaultConfig()
        {
            //channel(CAN通道)
            //  通道1
            cmbBox_Channel.Items.Add("0");
            cmbBox_Channel.Items.Add("1");
            cmbBox_Channel.SelectedIndex = 0;

            cmbBox_HandshakeInterval.Items.Add("25");
            cmbBox_HandshakeInterval.Items.Add("50");
            cmbBox_HandshakeInterval.Items.Add("100");
            cmbBox_HandshakeInterval.Items.Add("200");
            cmbBox_HandshakeInterval.Items.Add("500");
            cmbBox_HandshakeInterval.SelectedIndex = 0;

            return true;
        }

        public bool ClearUIContent()
        {
            // Only the channel list is cleared; the interval list keeps its items.
            cmbBox_Channel.Items.Clear();

            return true;
        }

        private void btn_LoadFile_Click(object sender, RoutedEventArgs e)
        {
            // 打开文件目录对话框首先进入自定义升级文件存放目录
            OpenFileDialog openFile = new OpenFileDialog();
            // The dialog opens in UserConfigFile under the current working directory, and
            // RestoreDirectory puts the working directory back after the dialog closes.
            openFile.InitialDirectory = Environment.CurrentDirectory + @"\UserConfigFile";
            openFile.Filter = "bin files(*.Bin,*.bin)|*.Bin;*bin|All files (*.*)|*.*";
            openFile.RestoreDirectory = true;

            if (openFile.ShowDialog() == true)
            {
                string sFileFullPath = openFile.FileName;
                int iRtn = 0;
                // A missing file gives length 0, which CheckFileSize rejects for every file type.
                long lFileLen = this.GetFileSize(sFileFullPath);     ;
                Byte byChipType = mainWindow.GetChipType();
                Byte byFileType = mainWindow.GetFileType();
                ushort usBeginSec = 0;

                // CheckFileSize also sets m_wSecSize, which the trailer step below divides by, so
                // it has to run first.
                iRtn = CheckFileSize((int)lFileLen, byFileType);
                if (iRtn != 0)
                {
                    MessageBox.Show("Please select correct write file.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // 读取文件
                txtBox_CodeFile.Text = openFile.FileName;      // 界面显示文件路径
                // A new list is needed because WriteEfuse2Bin appends to m_arrList. That call also
                // sets m_wCrc16Val to the CRC of the whole raw file.
                m_arrList = new ArrayList();

                // 获取bin file
                iRtn = WriteEfuse2Bin(false, sFileFullPath);

                byte[] bWriteData = new byte[m_arrList.Count];
                byte[] bDecrptData = new byte[m_arrList.Count];
                if (iRtn != 0)
                {
                    return;
                }

                // These sizes are 1 KiB above the plain image sizes and carry a 1024-byte trailer.
                // The whole file is decrypted and only the first length minus 1024 bytes are kept,
                // e.g. 17 KiB leaves 16384 bytes. Other accepted sizes are used as read.
                if ((lFileLen == 7 * 1024) || (lFileLen == 17 * 1024) || (lFileLen == 33 * 1024))
                {
                    UInt16 usFileLenWithoutHandInfo = (UInt16)(lFileLen - 1024);
                    byte[] bBinForDown = new byte[usFileLenWithoutHandInfo];

                    m_arrList.CopyTo(bWriteData);

                    DllInterface.DecryptB(bWriteData, bDecrptData, bWriteData.Length, 0);
                    Array.Copy(bDecrptData, bBinForDown, usFileLenWithoutHandInfo);

                    // Trailer byte 9 is the spec type, and bytes 46 and 47 form the begin offset
                    // low byte first: 0x34 and 0x12 give 0x1234 (4660). Rounding down to 128-byte
                    // sectors turns that into 4608.
                    m_bySpecType = bDecrptData[usFileLenWithoutHandInfo + 9];
                    usBeginSec = (UInt16)((bDecrptData[usFileLenWithoutHandInfo + 47] << 8) + bDecrptData[usFileLenWithoutHandInfo + 46]);
                    ushort max32pageSec = (UInt16)(usBeginSec / m_wSecSize * m_wSecSize);

                    // With bit 0x04 the shown CRC covers only the decrypted bytes before the
                    // rounded offset. Trailer bytes 48 to 63 then overwrite the 16 image bytes
                    // that start at the begin offset.
                    if ((m_bySpecType & 0x04) == 0x04)
                    {
                        m_wCrc16Val = this.crc16(bDecrptData, max32pageSec);
                        // if STAS NOT AS0 AHEAD, we must copy AEA Header to APP Header
                        for (int i = 0; i < 16; i++)
                        {
                            bBinForDown[usBeginSec + i] = bDecrptData[usFileLenWithoutHandInfo + 48 + i];
                        }
                    }
                    else if ((m_bySpecType & 0x02) == 0x02)
                    {

                    }

                    // The list now holds the trimmed, decrypted image, which btn_Write_Click
                    // sends.
                    m_arrList.Clear();
                    m_arrList.AddRange(bBinForDown);
                }
                else
                {
                }

                ushort crc;
                byte[] crc_buf;
                // The range starts at 2048 for chip type 3, otherwise at 1024, and stops 128 bytes
                // before the end. For example, 16384 bytes with start 1024 give a length of 15232.
                ushort crc_start_address = byChipType == 3 ? (ushort)(2048) : (ushort)(1024);
                int crc_length = m_arrList.Count - crc_start_address - 128;

                crc_buf = new byte[crc_length];
                for (int i = 0; i < crc_length; i++)
                {
                    if (crc_start_address + i < m_arrList.Count)
                        crc_buf[i] = (byte)m_arrList[crc_start_address + i];
                    else
                        break;
                }

                crc = this.crc16(crc_buf, crc_length);

                // The label shows m_wCrc16Val, which is the whole-file CRC unless the bit 0x04
                // branch replaced it.
                label_Crc16Val.Content = "Crc:";
                label_Crc16Val.Content += "0x" + m_wCrc16Val.ToString("X04");
            }
        }

        //获取下载文件的crc
        public void GetBinCrc(string file)
        {
            // Runs the same size check, read, decrypt and trim as btn_LoadFile_Click without a
            // dialog, leaving m_arrList and m_wCrc16Val set for SetCodeFile to display.
            string sFileFullPath = file;
            int iRtn = 0;
            long lFileLen = this.GetFileSize(sFileFullPath); ;
            Byte byChipType = mainWindow.GetChipType();
            Byte byFileType = mainWindow.GetFileType();
            ushort usBeginSec = 0;

            iRtn = CheckFileSize((int)lFileLen, byFileType);
            if (iRtn != 0)
            {
                MessageBox.Show("Please select correct write file.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // 读取文件
            m_arrList = new ArrayList();

            // 获取bin file
            iRtn = WriteEfuse2Bin(false, sFileFullPath);

            byte[] bWriteData = new byte[m_arrList.Count];
            byte[] bDecrptData = new byte[m_arrList.Count];
            if (iRtn != 0)
            {
                return;
            }

            if ((lFileLen == 7 * 1024) || (lFileLen == 17 * 1024) || (lFileLen == 33 * 1024))
            {
                UInt16 usFileLenWithoutHandInfo = (UInt16)(lFileLen - 1024);
                byte[] bBinForDown = new byte[usFileLenWithoutHandInfo];

                m_arrList.CopyTo(bWriteData);

                DllInterface.DecryptB(bWriteData, bDecrptData, bWriteData.Length, 0);
                Array.Copy(bDecrptData, bBinForDown, usFileLenWithoutHandInfo);

                m_bySpecType = bDecrptData[usFileLenWithoutHandInfo + 9];
                usBeginSec = (UInt16)((bDecrptData[usFileLenWithoutHandInfo + 47] << 8) + bDecrptData[usFileLenWithoutHandInfo + 46]);
                ushort max32pageSec = (UInt16)(usBeginSec / m_wSecSize * m_wSecSize);

                if ((m_bySpecType & 0x04) == 0x04)
                {
                    m_wCrc16Val = this.crc16(bDecrptData, max32pageSec);
                    // if STAS NOT AS0 AHEAD, we must copy AEA Header to APP Header
                    for (int i = 0; i < 16; i++)
                    {
                        bBinForDown[usBeginSec + i] = bDecrptData[usFileLenWithoutHandInfo + 48 + i];
                    }
                }
                else if ((m_bySpecType & 0x02) == 0x02)
                {

                }

                m_arrList.Clear();
                m_arrList.AddRange(bBinForDown);
            }
            else
            {
            }
        }

        private void btn_Write_Click(object sender, RoutedEventArgs e)
        {
            // Only the path box is checked; m_arrList is taken to hold the image loaded for that
            // path.
            if (txtBox_CodeFile.Text == string.Empty)
            {
                MessageBox.Show("Please select a bin file.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The flag flips on every click, and the option controls are disabled while it is
            // true.
            m_bWriting = !m_bWriting;        //正在下载
            EnableCtrl(!m_bWriting);

            int iRtn = 0;
            // A copy is sent so serial stamping changes only this download's bytes, not m_arrList;
            // each later write stamps afresh.
            byte[] bBin = new byte[m_arrList.Count];
            for (int i = 0; i < m_arrList.Count; i++)
            {
                bBin[i] = (Byte)m_arrList[i];
            }

            if ((chkBox_AddSN.IsChecked == true) || (chkBox_OnlyWriteSN.IsChecked == true))
            {
                // Either serial option needs a non-empty serial in both the text box and the saved
                // setting.
                if (txtBox_SN.Text == String.Empty || Prod_SyteTro.Properties.Settings.Default.mySN == String.Empty)
                {
                    MessageBox.Show("The serial number cannot be empty.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Stamps the copy in place; an image of 15843 bytes or fewer is left unchanged.
                AddSerialNum(bBin);
            }

            // Resets the chip ID display to 0000 before a new download.
            SetChipID(0);

            // UI界面确认扇区范围
            iRtn = SetSecRangeToMainWnd();
            if (iRtn != 0)
            {
                MessageBox.Show("The secter number is out of range!", "Out of Range", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // UI界面设置通讯参数：Hs Interval
            iRtn = SetHsIntervalToMainWnd();
            if (iRtn != 0)
            {
                MessageBox.Show("Set handshake interval failed!", "Set Parameter Fail", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The bar is set back to green because timer_Tick may have turned it red after an
            // earlier download.
            pgBar_WriteProgress.Foreground = new SolidColorBrush(Color.FromArgb(255, 0x01, 0xd3, 0x28));
            // The timer starts before the download command so that progress stored during the
            // download gets displayed.
            timer.Start();      // 开始定时器计数

            // The edit-last-sector choice is handed over before SendDownloadCmdFromBin starts the
            // download with these bytes.
            mainWindow.SetEditLast2thSector(chkBox_EditLast2thSec.IsChecked);
            mainWindow.SendDownloadCmdFromBin(bBin);       //调用主窗口函数开始升级
        }

        /// <summary>
        /// Switches the option checkboxes, the channel box and the handshake, bootloader-exit and
        /// read-CRC buttons together; the write button itself is left as is.
        /// </summary>
        public void EnableCtrl(bool bIsEnabled)
        {
            chkBox_EditLast2thSec.IsEnabled = bIsEnabled;
            chkBox_ExitBLWhatever.IsEnabled = bIsEnabled;
            chkBox_Verify.IsEnabled = bIsEnabled;
            chkBox_SpecifyStasEnds.IsEnabled = bIsEnabled;
            chkBox_AddSN.IsEnabled = bIsEnabled;
            chkBox_OnlyWriteSN.IsEnabled = bIsEnabled;
            cmbBox_Channel.IsEnabled = bIsEnabled;
            btn_HandShake.IsEnabled = bIsEnabled;
            btn_ExitBootLoader.IsEnabled = bIsEnabled;
            btn_ReadCrc.IsEnabled = bIsEnabled;
        }

        private int HandleFileCrc(string strCodeFilePath)
        {
            // Builds the label from two zero bytes, each formatted as two hex digits, which gives
            // Crc: 0x0000. The method always returns 0.
            Byte[] bCtx = new Byte[10];
            bCtx[0] = (Byte)0x00;
            bCtx[1] = (Byte)0x00;
            string strCtx1 = bCtx[0].ToString("X2");   // 创建检验文件时可通过“01FF”标志相关未知信息
            string strCtx2 = bCtx[1].ToString("X2");

            this.txtBox_CodeFile.Text = strCodeFilePath;
            label_Crc16Val.Content = "Crc:";
            label_Crc16Val.Content += (" 0x" + strCtx1 + strCtx2);

            return 0;
        }

        private int CheckFileSize(int nFileLen, Byte byFileType)
        {
            // Picks the sector size from the file type and accepts two lengths per type. Type 2
            // takes 32 or 33 KiB with 256-byte sectors (error 2). Type 3 takes 6 or 7 KiB (error
            // 3), and any other type takes 16 or 17 KiB (error 1), both with 128-byte sectors.
            int iRtn = 0;

            if (byFileType == 2)
            {
                m_wSecSize = 256;
                if ((nFileLen != 32 * 1024) && (nFileLen != 33 * 1024))
                {
                    iRtn = 2;
                }
            }
            else if (byFileType == 3)
            {
                m_wSecSize = 128;
                if ((nFileLen != 6 * 1024) && (nFileLen != 7 * 1024))
                {
                    iRtn = 3;
                }
            }
            else
            {
                m_wSecSize = 128;
                if ((nFileLen != 16 * 1024) && (nFileLen != 17 * 1024))
                {
                    iRtn = 1;
                }
            }

            // The sector size is stored and sent to the main window even when the length is
            // rejected.
            mainWindow.SetSecSize(m_wSecSize);

            // 返回界面检查结果
            return iRtn;
        }

        public long GetFileSize(string sFullName)
        {
            long lFileLen = 0;

            // A path that does not exist returns 0 instead of throwing.
            if (File.Exists(sFullName))
                lFileLen = new FileInfo(sFullName).Length;

            return lFileLen;
        }

        public bool GetWriteFlag()
        {
            return m_bWriting;
        }

        public void SetWriteFlag(bool bWriteFlag)
        {
            // Clearing the flag also resets the button text; setting it leaves the text for
            // SetWriteBtnColor.
            m_bWriting = bWriteFlag;
            if (bWriteFlag == false)
                this.btn_Write.Content = "Write";
        }

        public void SetWriteBtnColor()
        {
            // Text and background follow m_bWriting: Writing... on pale pink while set, Write on
            // black otherwise.
            if (m_bWriting == true)
            {
                this.btn_Write.Content = "Writing...";
                SolidColorBrush scb = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0xee, 0xf8));   //Writing粉色界面
                this.btn_Write.Background = scb;
            }
            else
            {
                this.btn_Write.Content = "Write";
                this.btn_Write.Background = Brushes.Black;
            }
        }

        public bool GetExitBLWhatever()
        {
            // Mirrors the exit-bootloader checkbox as last stored by its click handler.
            return m_bExitBLCheck;
        }

        public int WriteEfuse2Bin(bool bWriteFlag, String strFilePath)
        {
            // With bWriteFlag true nothing is read and 0 is returned. Otherwise the file is
            // appended to m_arrList, which the caller must have created. Any exception is shown in
            // a message box and yields 1.
            int iResult = 0;
            String filePath = strFilePath;

            if (bWriteFlag == true)
            {
            }
            else
            {
                try
                {
                    FileStream filStream = new FileStream(filePath, FileMode.Open);
                    BinaryReader binReader = new BinaryReader(filStream);
                    byte[] buf = new byte[filStream.Length];

                    // 读取文件
                    binReader.Read(buf, 0, (int)filStream.Length);
                    for (int i = 0; i < buf.Length; i++)
                    {
                        m_arrList.Add(buf[i]);
                    }
                    binReader.Close();
                    filStream.Close();

                    iResult = 0;
                    // The CRC covers every raw file byte, before any decryption or trimming.
                    m_wCrc16Val = this.crc16(buf, buf.Length);      // 生成文件Crc

                    UInt16 beginSec = 0;
                    UInt16 endSec = 0;
                    // The main window reports the download sectors, worked out from the raw bytes,
                    // into the two ref values.
                    mainWindow.GetDownloadSec(ref beginSec, ref endSec, buf);

                    OutputDebugString(String.Format("beginSec:0x{0:X4}, endSec:0x{1:X4}", beginSec, endSec));
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    iResult = 1;
                }
            }

            return iResult;
        }

        private ushort crc16(byte[] buf, int length)
        {
            ushort crc16;
            ushort data16 = 0;
            ushort crcTxBuf;
           
            int i;
            int tempLen = 0;

            // Bytes from index 0 up to length are processed one bit at a time, most significant
            // bit first, with no final XOR or reflection. Length 0 returns the seed 0xFFFF, and
            // the single byte 0x00 gives 0xE1F0.
            crc16 = CRC_SEED;

            for (i = 0; i < length * 8; i++)
            {
                // A new byte is loaded into the high half of data16 on every eighth bit.
                if ((i % 8) == 0)
                    data16 = (ushort)(buf[tempLen++] << 8);

                // The data bit is XORed with the register's top bit before the shift; if the
                // result is 1, POLY16 is applied after the shift.
                crcTxBuf = (ushort)((crc16) ^ data16);

                crc16 <<= 1;
                data16 <<= 1;

                if ((crcTxBuf & 0x8000) != 0)
                    crc16 ^= POLY16;
            }

            return crc16;
        }

        // 添加Serial Number
        private void AddSerialNum(byte[] byBuf)
        {
            DateTime today = System.DateTime.Now;

            // The guard makes sure index 15843, the highest one written, exists. Every field
            // except the day of week and the time is written twice, at a low offset and again 69
            // bytes higher.
            if (byBuf.Length <= 15843)
            {
                return;
            }

            #region Year
            // The year digits come from the year plus 4: first the tens digit, then the units
            // digit, each stored as its encoded digit character.
            int iYear = (today.Year + 4) / 10 % 10;
            byte[] bYear = System.Text.Encoding.Default.GetBytes(iYear.ToString());
            byBuf[15767] = bYear[0];
            byBuf[15836] = bYear[0];

            iYear = (today.Year + 4) % 10;
            bYear = System.Text.Encoding.Default.GetBytes(iYear.ToString());
            byBuf[15768] = bYear[0];
            byBuf[15837] = bYear[0];
            #endregion

            #region Date
            // Each case writes its own two bytes for the day of week to 15819 and 15820.
            switch (today.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    byBuf[15819] = 0x4D;
                    byBuf[15820] = 0x4F;
                    break;
                case DayOfWeek.Tuesday:
                    byBuf[15819] = 0x54;
                    byBuf[15820] = 0x55;
                    break;
                case DayOfWeek.Wednesday:
                    byBuf[15819] = 0x57;
                    byBuf[15820] = 0x45;
                    break;
                case DayOfWeek.Thursday:
                    byBuf[15819] = 0x54;
                    byBuf[15820] = 0x48;
                    break;
                case DayOfWeek.Friday:
                    byBuf[15819] = 0x46;
                    byBuf[15820] = 0x52;
                    break;
                case DayOfWeek.Saturday:
                    byBuf[15819] = 0x53;
                    byBuf[15820] = 0x41;
                    break;
                case DayOfWeek.Sunday:
                    byBuf[15819] = 0x53;
                    byBuf[15820] = 0x55;
                    break;
            }
            #endregion

            #region Week
            // The week number from WeekOfYear is stored as tens and units digit characters, so
            // week 7 gives 0 then 7.
            int iWeek = WeekOfYear(today) / 10;
            byte[] bWeek = System.Text.Encoding.Default.GetBytes(iWeek.ToString());
            byBuf[15769] = bWeek[0];
            byBuf[15838] = bWeek[0];

            iWeek = WeekOfYear(today) % 10;
            bWeek = System.Text.Encoding.Default.GetBytes(iWeek.ToString());
            byBuf[15770] = bWeek[0];
            byBuf[15839] = bWeek[0];
            #endregion

            #region SN Code
            // The four serial positions are zeroed first, so a shorter serial leaves leading zero
            // bytes.
            byBuf[15771] = 0x00;
            byBuf[15840] = 0x00;
            byBuf[15772] = 0x00;
            byBuf[15841] = 0x00;
            byBuf[15773] = 0x00;
            byBuf[15842] = 0x00;
            byBuf[15774] = 0x00;
            byBuf[15843] = 0x00;

            string strSN = txtBox_SN.Text;

            strSN = strSN.ToUpper();
            // After the reversal, byte i goes to 15774 minus i, which puts the text back in order
            // and right-aligned. AB12 fills 15771 to 15774 with A, B, 1, 2; 12 fills only 15773
            // and 15774. Only the last four characters fit the switch.
            byte[] bSn = System.Text.Encoding.Default.GetBytes(strSN);

            // 倒转
            for (int i = 0; i < bSn.Length / 2; i++)
            {
                byte tmp = bSn[i];
                bSn[i] = bSn[bSn.Length - 1 - i];
                bSn[bSn.Length - 1 - i] = tmp;
            }

            for (int i = 0; i < bSn.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        byBuf[15774] = bSn[i];
                        byBuf[15843] = bSn[i];
                        break;
                    case 1:
                        byBuf[15773] = bSn[i];
                        byBuf[15842] = bSn[i];
                        break;
                    case 2:
                        byBuf[15772] = bSn[i];
                        byBuf[15841] = bSn[i];
                        break;
                    case 3:
                        byBuf[15771] = bSn[i];
                        byBuf[15840] = bSn[i];
                        break;
                }
            }
            #endregion

            #region Time
            // Hour, minute and second are each written as two digit characters: hour at 15821 and
            // 15822, minute at 15824 and 15825, second at 15827 and 15828. Offsets 15823 and 15826
            // are untouched, and hour 9 gives 0 then 9.
            int iHour = today.Hour / 10;
            byte[] bHour = System.Text.Encoding.Default.GetBytes(iHour.ToString());
            byBuf[15821] = bHour[0];

            iHour = today.Hour % 10;
            bHour = System.Text.Encoding.Default.GetBytes(iHour.ToString());
            byBuf[15822] = bHour[0];

            int iMinute = today.Minute / 10;
            byte[] bMinute = System.Text.Encoding.Default.GetBytes(iMinute.ToString());
            byBuf[15824] = bMinute[0];

            iMinute = today.Minute % 10;
            bMinute = System.Text.Encoding.Default.GetBytes(iMinute.ToString());
            byBuf[15825] = bMinute[0];

            int iSecond = today.Second / 10;
            byte[] bSecond = System.Text.Encoding.Default.GetBytes(iSecond.ToString());
            byBuf[15827] = bSecond[0];

            iSecond = today.Second % 10;
            bSecond = System.Text.Encoding.Default.GetBytes(iSecond.ToString());
            byBuf[15828] = bSecond[0];
            #endregion
        }

        /// <summary>
        /// 获取某日期是今年第几周
        /// </summary>
        /// <param name="todayTime"></param>
        /// <returns></returns>
        private static int WeekOfYear(DateTime todayTime)
        {
            //当前日期是星期几
            int someDay = System.Convert.ToInt32(System.Convert.ToDateTime(todayTime.Year.ToString(CultureInfo.InvariantCulture) + "- 1-1 ").DayOfWeek);          
            //当前日期是今年第几天
            int sunday = todayTime.DayOfYear;
            ////减去前几天（今日刨除本周）的天数
            int sevenDays = sunday - (7 - someDay);
            // Weeks start on Sunday, which DayOfWeek counts as 0, so week 1 runs up to the first
            // Saturday. If the year's first day is a Wednesday (3), days 1 to 4 give week 1, days
            // 5 to 11 give week 2, and day 12 starts week 3.
            if (sevenDays <= 0)
            {
                return 1;
            }
            else
            {
                ////除以7，如果余数大于0包含最后一周
                int lastWeek = sevenDays / 7;
                // Any remainder counts as a partial week, and the final plus one adds the first
                // week.
                if (sevenDays % 7 != 0)
                    lastWeek++;
                ///因为加上1月1日即所在周，所以加1
                return lastWeek + 1;
            }
        }

        private static string IncrementBase36(string s)
        {
            // Adds one to the last character after uppercasing, in 0 to 9 then A to Z order, and
            // carries to the left past Z: A9 becomes AA and 0Z becomes 10. A character outside
            // that set counts as coming before 0 and becomes 0.
            string ichars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            s = s.ToUpper();

            char ichar = s[s.Length - 1];
            string val = s.Substring(0, s.Length - 1);

            if (ichars.IndexOf(ichar) < ichars.Length - 1)
            {
                ichar = ichars[ichars.IndexOf(ichar) + 1];
                return val + ichar;
            }
            else
            {
                // On a carry the prefix is incremented recursively and the last position resets to
                // 0. The prefix must be non-empty, so the input needs at least one character other
                // than Z.
                return IncrementBase36(val) + '0';
            }
        }
        #region 下载页面按键操作
        private void btn_GetChipID_Click(object sender, RoutedEventArgs e)
        {
            // Passed straight to the main window's chip ID handler.
            mainWindow.btnGetChipIdClick();
        }

        private void btn_HandShake_Click(object sender, RoutedEventArgs e)
        {
            // The chip ID display is cleared and the selected interval pushed before the main
            // window handshakes.
            SetChipID(0);       //从接口里读取chipid
            SetHsIntervalToMainWnd();
            mainWindow.btnHandShakeClick();
        }

        private void btn_ExitBootLoader_Click(object sender, RoutedEventArgs e)
        {
            // false is passed through to the main window's exit command.
            mainWindow.SendExitBootloaderCmd(false);
        }

        private void btn_ReadCrc_Click(object sender, RoutedEventArgs e)
        {
            int iRtn = 0;
            ushort usCrcVal;
            string strStatus;

            // With Verify checked, a loaded file is required and the status bar is cleared. The
            // steps then run in order (sector range, handshake with argument 10, CRC read), and
            // each one stops the process on a non-zero result.
            if (chkBox_Verify.IsChecked == true)
            { 

                if (txtBox_CodeFile.Text == "")
                {
                    MessageBox.Show("The Code File cannot be empty, please select a file.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                mainWindow.SetStatusBar("", Brushes.Gray);
            }

            //UI界面确认扇区范围
            iRtn = SetSecRangeToMainWnd();
            if (iRtn != 0)
            {
                MessageBox.Show("The secter number is out of range!", "Out of Range", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            iRtn = mainWindow.SendCmdToHandShakeBootloader(10);
            if (iRtn != 0)
            {
                MessageBox.Show("Handshake failed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            iRtn = mainWindow.SendCmdToReadMcuCrc16();
            if (iRtn != 0)
            {
                MessageBox.Show("Read crc failed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The MCU value is compared with m_wCrc16Val, the CRC shown for the loaded file. The
            // result colours the indicator and status bar, and the read value is shown either way.
            usCrcVal = mainWindow.GetChipCrc();
            strStatus = "";

            if (chkBox_Verify.IsChecked == true)
            {
                if (usCrcVal != m_wCrc16Val)
                {
                    elps_VerifyStatus.Fill = Brushes.Red;
                    strStatus = "Verify failed. Mcu crc:0x" + usCrcVal.ToString("X4");
                    mainWindow.SetStatusBar(strStatus, Brushes.Red);
                    txb_ReadCrc.Text = "0x" + usCrcVal.ToString("X4");
                }
                else
                {
                    elps_VerifyStatus.Fill = Brushes.LightGreen;
                    strStatus = "Verify success. Mcu crc:0x" + usCrcVal.ToString("X4");
                    mainWindow.SetStatusBar(strStatus, Brushes.LightGreen);
                    txb_ReadCrc.Text = "0x" + usCrcVal.ToString("X4");
                }
            }
            else
            {
                txb_ReadCrc.Text = "0x" + usCrcVal.ToString("X4");
            }
        }

        // 通道设置
        private void cmbBox_Channel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Convert.ToByte parses the selected string, which is 0 or 1 as added by
            // LoadDefaultConfig.
            Byte byChannelVal = System.Convert.ToByte(cmbBox_Channel.SelectedValue);
            mainWindow.SetWriteChannel(byChannelVal);
        }

        // 写完升级
        private void chkBox_ExitBLWhatever_Click(object sender, RoutedEventArgs e)
        {
            // Stored so GetExitBLWhatever can report it without reading the checkbox.
            m_bExitBLCheck = chkBox_ExitBLWhatever.IsChecked.Value;
        }

        // 写最后两个扇区为APP Crc
        private void chkBox_EditLast2thSec_Click(object sender, RoutedEventArgs e)
        {
            // The store button can be used only while this option is checked.
            if (chkBox_EditLast2thSec.IsChecked == true)
            {
                btn_EditLast2thSec.IsEnabled = true;
            }
            else
            {
                btn_EditLast2thSec.IsEnabled = false;
            }
        }

        // 通过设置窗口关闭按钮回到下载窗口时会遇到按键使能不同步问题
        private void chkBox_EditLast2thSec_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Re-evaluated whenever the enabled state changes, e.g. through EnableCtrl, so the
            // button is enabled only while the checkbox is both enabled and checked.
            CheckBox tmpChkBox = sender as CheckBox;
            if ((tmpChkBox.IsEnabled == true) && (tmpChkBox.IsChecked == true))
                btn_EditLast2thSec.IsEnabled = true;
            else
                btn_EditLast2thSec.IsEnabled = false;
        }

        // 以下操作与升级完成后校验Crc相关
        // 若升级完成后校验crc，则允许保存 Wtite操作
        private void btn_EditLast2thSec_Click(object sender, RoutedEventArgs e)
        {
            // Reports state 2 to the main window's edit-last-sector logic.
            mainWindow.SetEditLast2thSecSucc(2);
        }
        #endregion
        // 若write后需校验Crc校验操作，则显示校验结果
        private void chkBox_Verify_Click(object sender, RoutedEventArgs e)
        {
            // Turning verification on shows the indicator and resets it to grey; turning it off
            // hides it.
            if (chkBox_Verify.IsChecked == true)
            {
                elps_VerifyStatus.Visibility = Visibility.Visible;
                elps_VerifyStatus.Fill = Brushes.Gray;
            }
            else
            {
                elps_VerifyStatus.Visibility = Visibility.Hidden;
            }   
        }

        // 添加SN号
        private void chkBox_AddSN_Checked(object sender, RoutedEventArgs e)
        {
            // The two serial options exclude each other. Unchecking the other box runs its
            // Unchecked handler, which sees this box checked and leaves the serial box enabled.
            this.txtBox_SN.IsEnabled = true;
            this.chkBox_OnlyWriteSN.IsChecked = false;
            mainWindow.SetAddSerialNumber(true);
        }

        private void chkBox_AddSN_Unchecked(object sender, RoutedEventArgs e)
        {
            // The serial box stays enabled while the other serial option is checked.
            if ((this.chkBox_OnlyWriteSN.IsChecked == false))
                this.txtBox_SN.IsEnabled = false;

            mainWindow.SetAddSerialNumber(false);
        }

        // 通过设置窗口关闭按钮回到下载窗口时会遇到按键使能不同步问题
        private void chkBox_AddSN_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the option becomes enabled and is checked, the serial box is enabled. Otherwise
            // the box is disabled only if this whole control is disabled.
            if ((chkBox_AddSN.IsEnabled == true) && (chkBox_AddSN.IsChecked == true))
            {
                txtBox_SN.IsEnabled = true;
            }
            else if (this.IsEnabled == false)
            {
                txtBox_SN.IsEnabled = false;
            }
        }

        // 只添加SN
        private void chkBox_OnlyWriteSN_Checked(object sender, RoutedEventArgs e)
        {
            this.txtBox_SN.IsEnabled = true;
            this.chkBox_AddSN.IsChecked = false;
            mainWindow.SetOnlyWriteSerialNumber(true);
        }

        private void chkBox_OnlyWriteSN_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((this.chkBox_AddSN.IsChecked == false))
                this.txtBox_SN.IsEnabled = false;

            mainWindow.SetOnlyWriteSerialNumber(false);
        }

        // SN检查非法字符
        private void txtBox_SN_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Saved on each key down so that key up can roll back an over-long entry.
            this.m_sPreSNTxt = txtBox_SN.Text;
        }

        private void txtBox_SN_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // An empty entry is accepted. In an entry of up to four characters, the first
            // character outside 0 to 9, A to Z and a to z is removed (12# becomes 12), and a lone
            // bad character becomes 0. Longer entries revert to the text saved on key down.
            string strSN = txtBox_SN.Text;

            if (strSN.Length <= 0)
            {
                return;
            }

            if (strSN.Length <= 4)
            {   // 检查SN号合法性
                char chTmp = ' ';
                for (int i = 0; i < strSN.Length; i++)
                {
                    chTmp = strSN[i];
                    if ((chTmp < '0') || ((chTmp > '9') && (chTmp < 'A')) ||
                        ((chTmp > 'Z') && (chTmp < 'a')) || (chTmp > 'z'))
                    {
                        MessageBox.Show("Illegal format", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        if (txtBox_SN.Text.Length == 1) txtBox_SN.Text = "0";        // 不允许空SN
                        else txtBox_SN.Text = txtBox_SN.Text.Remove(i, 1);
                        return;
                    }
                }                
            }
            else if (strSN.Length > 4)
            {
                MessageBox.Show("Illegal Length.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                txtBox_SN.Text = m_sPreSNTxt;
                return;
            }
        }

        #region 勾选UserDefined后输入Start Sec范围
        private void chkBox_SpecifyStasEnds_Checked(object sender, RoutedEventArgs e)
        {
            // 允许用户指定Start Sec
            m_userDefineStasEnds = true;
            // Enabling the panel lets the user type the start and end values that
            // SetSecRangeToMainWnd reads.
            sp_StasEnds.IsEnabled = true;       
        }

        private void chkBox_SpecifyStasEnds_Unchecked(object sender, RoutedEventArgs e)
        {
            m_userDefineStasEnds = false;           // 禁止用户指定Start Sec
            sp_StasEnds.IsEnabled = false;
        }
        #endregion

        // 右键下拉菜单操作
        private void cmItem_ShowStasOption_Checked(object sender, RoutedEventArgs e)
        {
            // 显示私钥版本用户定义范围的选项
            if (chkBox_SpecifyStasEnds != null)
            {
                // The null check skips the change while the checkbox field is not yet assigned.
                chkBox_SpecifyStasEnds.Visibility = Visibility.Visible;
            }
        }

        private void cmItem_ShowStasOption_Unchecked(object sender, RoutedEventArgs e)
        {
            if (chkBox_SpecifyStasEnds != null)
            {
                // Unchecking before hiding turns off the user range through
                // chkBox_SpecifyStasEnds_Unchecked when that handler is attached.
                chkBox_SpecifyStasEnds.IsChecked = false;        // 禁止用户指定Start Sec
                chkBox_SpecifyStasEnds.Visibility = Visibility.Hidden;
            }
        }

        public void SetCodeFile(string file)
        {
            // Loads a file without the dialog: GetBinCrc fills m_arrList and m_wCrc16Val, and then
            // the label shows the CRC.
            txtBox_CodeFile.Text = file;      // 界面显示文件路径

            GetBinCrc(file);
            label_Crc16Val.Content = "Crc:";
            label_Crc16Val.Content += "0x" + m_wCrc16Val.ToString("X04");
        }

        public void UpdateControlsState()
        {
            // Switches to a reduced layout. The serial, handshake, bootloader-exit and edit
            // options are hidden or disabled, while the read-CRC button, its result text and its
            // label are shown and shifted left by negative margins.
            chkBox_EditLast2thSec.IsEnabled = false;
            this.btn_EditLast2thSec.Visibility = Visibility.Hidden;
            chkBox_Verify.IsEnabled = false;
            chkBox_AddSN.IsEnabled = false;
            chkBox_OnlyWriteSN.IsEnabled = false;
            groupBox_SN.Visibility = Visibility.Hidden;
            this.btn_HandShake.Visibility = Visibility.Hidden;
            this.btn_ExitBootLoader.Visibility = Visibility.Hidden;
            this.btn_ReadCrc.Visibility = Visibility.Visible;
            btn_ReadCrc.Margin = new Thickness(-400, 2, 2, 2);
            txb_ReadCrc.Visibility = Visibility.Visible;
            txb_ReadCrc.Margin = new Thickness(-368, 2, 2, -10);
            this.label_McuCRC.Visibility = Visibility.Visible;
            label_McuCRC.Margin = new Thickness(-370, -35, 0, 0);
        }
    }
}
