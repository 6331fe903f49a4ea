/*
 * Main window of a WPF tool that drives a USB debug adapter through the DllWriterAPI library to
 * load, verify and debug firmware on a motor-control chip, and to edit the parameter block merged
 * into that firmware. Device-change messages reach WndProc, which re-enumerates adapters through
 * EnumDevice and keeps m_DevList, arrDeviceSN and arrPortMapInfo in step. Button handlers pack
 * parameters into m_byFlashBuf, merge them into the chosen .bin file, then start the
 * BackgroundWorker with option 0, 1 or 2. bw_RunWorkerCompleted judges success from the last
 * progress value. While debugging, a reader thread and a 200 ms timer share m_displayBuf and
 * m_isHalt to refresh the display.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Threading;
using System.Net.Sockets;
using Microsoft.Win32;
using CustomControlLibrary;

namespace RenvaZo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // Error Code in PC
        private const byte READ_FAIL = 129;
        /// <summary>
        /// WRITE_FAIL and the codes after it are result values returned by the worker methods. For
        /// these codes, and for 0xFFFF from a caught exception, bw_RunWorkerCompleted shows the
        /// library's own status text; any other failing result shows a generic message.
        /// </summary>
        private const byte WRITE_FAIL = 130;
        private const byte ERASE_FAIL = 131;
        private const byte HARD_RESET_FAIL = 132;
        private const byte SOFT_RESET_FAIL = 133;
        private const byte CPU_RUN_FAIL = 134;
        private const byte CPU_HALT_FAIL = 135;
        private const byte NO_DEVICE = 136;

        /// <summary>
        /// Inclusive byte ranges inside the target .bin that receive the parameter block, one range
        /// per product. The 5821 cool fan range 0x1680..0x177F spans 0xFF + 1 = 256 bytes. The 6832
        /// range spans 512 bytes. The fridge range 0x3E00..0x3F01 spans 0x101 + 1 = 258 bytes. All
        /// of them fit in the 512-byte m_byFlashBuf.
        /// </summary>
        private const int START_ADDR_FRIDGE = 0x3E00;
        private const int END_ADDR_FRIDGE = 0x3F01;
        private const int START_ADDR_COOLFAN_58 = 0x1680;
        private const int END_ADDR_COOLFAN_58 = 0x177F;
        private const int START_ADDR_COOLFAN_6832 = 0x3C00;
        private const int END_ADDR_COOLFAN_6832 = 0x3DFF;

        /// <summary>
        /// Opacity the Enable*Button helpers give a button: full when it is enabled, dimmed to 0.4
        /// when it is disabled.
        /// </summary>
        private const float CTRL_EN_OPACITY = 1;
        private const float CTRL_DIS_OPACITY = (float)0.4;

        /// <summary>
        /// ReadXData reads DISPLAY_XDATA_NUM consecutive values starting at
        /// DISPLAY_XDATA_START_ADDR. m_displayBuf has the same length, so each returned value has
        /// its own slot.
        /// </summary>
        private const int DISPLAY_XDATA_START_ADDR = 0x02DB;
        private const int DISPLAY_XDATA_NUM = 37;
        
        // WParam values for WM_DEVICECHANGE.
        public const int WM_DEVICE_CHANGE = 0x0219;
        /// <summary>
        /// WndProc compares wParam with the literals 0x8000 and 0x8004, which equal these two
        /// constants.
        /// </summary>
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Each time a cool fan page is shown, a new control is created and stored here.
        /// LoadConfig, SaveConfig, the CombineCoolFanParamToBin methods, the display code and
        /// Window_Closing all act on whichever instance is current.
        /// </summary>
        private UCCoolFan_58 m_ucCoolFan58;
        private UCCoolFan_6832 m_ucCoolFan6832;
        /// <summary>
        /// A new thread is created for every real-time read session, in bw_RunWorkerCompleted or
        /// btnRun_Click. It ends when isReading is cleared or when it is aborted.
        /// </summary>
        private Thread readThread;


        /// <summary>
        /// Hub and port of the adapter that EnumDevice most recently found missing.
        /// PulloutUSBDevice passes these two values to the library whatever serial it is given, so
        /// they must be set before a pull-out call.
        /// </summary>
        private ushort m_wHubIndex;
        private ushort m_wPortIndex;

        /// <summary>
        /// m_srcCrcValue is the expected CRC, set by Verify or SetSrcCrcValue. m_tgtCrcValue is the
        /// CRC that CompareCRC read back, or a value set from outside through SetTgtCrcValue.
        /// </summary>
        private ushort m_srcCrcValue;
        private ushort m_tgtCrcValue;

        /// <summary>
        /// Set to 20 before the firmware download step. DownloadFwAndSwitchUsb11 takes a copy of
        /// it.
        /// </summary>
        private Int32 m_CurProgress;

        /// <summary>
        /// Created on the first boot loader launch and reused for later launches.
        /// </summary>
        private Process m_BootLoaderProcess;

        /// <summary>
        /// Relative path, without a leading backslash, of the last configuration file the library
        /// accepted in InitUserConfig.
        /// </summary>
        private string _strCurPath;

        /// <summary>
        /// Writes trace text to an attached debugger through kernel32. It is used for the USB type,
        /// device counts, timings and WndProc exceptions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "OutputDebugString", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// Reads and writes the .pfd and .ftm parameter files for LoadConfig, SaveConfig and
        /// Window_Closing.
        /// </summary>
        private FileScriptParser commonConfigSetting
        {
            get
            {
                return m_commonConfigSetting;
            }
            set
            {
                m_commonConfigSetting = value;
            }
        }
        private FileScriptParser m_commonConfigSetting;

        #region  user-defined members
        /// <summary>
        /// Fridge parameter pages. tvi_Fridge_Selected replaces each of them with a new instance
        /// bound to m_csFridgeParam. SetDisplayVal_Common and LoadConfig write to whatever
        /// instances these fields hold at the time.
        /// </summary>
        private UCHardwareParam m_ucHardwareParam = new UCHardwareParam();
        private UCMotorSpeedParam m_ucMotorSpeedParam = new UCMotorSpeedParam();
        private UCMotorStartParam m_ucMotorStartParam = new UCMotorStartParam();
        private UCMotorStartParam2 m_ucMotorStartParam2 = new UCMotorStartParam2();
        private UCMotorRunParam m_ucMotorRunParam = new UCMotorRunParam();
        private UCMotorFluxWeakParam m_ucMotorFluxWeakParam = new UCMotorFluxWeakParam();
        private UCMotorProtectParam m_ucMotorProtectParam = new UCMotorProtectParam();
        private UCEstimatorParam m_ucEstimatorParam = new UCEstimatorParam();
        private UCDisplay m_ucDisplay = new UCDisplay();
        private UCDownload m_ucDownload = new UCDownload();

        // added for Cool Fan
        public CSCoolFan m_csCoolFanParam = new CSCoolFan();
        /// <summary>
        /// m_csFridgeParam is the source of CombineFridgeParamToBin. LoadConfig replaces the two
        /// cool fan parameter objects with freshly loaded ones. formula turns user-entered values
        /// into the integers stored in the flash block.
        /// </summary>
        public CSFridge m_csFridgeParam = new CSFridge();
        public CSCoolFan_58 m_csCoolFanParam_58 = new CSCoolFan_58();
        public CSParamCoolFan_6832 m_csCoolFanParam_6832 = new CSParamCoolFan_6832();
        public Formula formula = new Formula();
        #endregion

        /// <summary>
        /// InitBW replaces this instance with a new one and attaches the handlers to it.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();

        /// <summary>
        /// Display refresh timer. InitTimer sets it to a 200 ms period, the same period the reader
        /// thread sleeps between passes.
        /// </summary>
        private DispatcherTimer displayTimer = new DispatcherTimer();

        /// <summary>
        /// Loop condition of RThreadHandle. Clearing it lets the reader thread leave after its
        /// current pass.
        /// </summary>
        private bool isReading = false;

        /// <summary>
        /// Debug Parameter flash buffer
        /// </summary>
        private byte[] m_byFlashBuf = new byte[512];

        /// <summary>
        /// m_strSourceBinFile is the .bin the parameters are merged into and the file the debug and
        /// firmware steps pass to the library. m_strWriteSrcBinFile is the file passed to the
        /// library in download and verify. ExecuteDebugOperation sets m_strWriteBinFile.
        /// </summary>
        private string m_strSourceBinFile = string.Empty;
        private string m_strWriteSrcBinFile = string.Empty;
        private string m_strWriteBinFile = string.Empty;

        /// <summary>
        /// Product code: 0x02 for the fridge and 0x0B for the 5821 cool fan. When it is 0x0B, the
        /// display, the reader thread and the debug image all use the shorter cool fan format.
        /// startAddr and endAddr hold the range chosen by the last CombineParamToBin call.
        /// </summary>
        private byte m_byMotorType = 0x02;
        private int startAddr = START_ADDR_FRIDGE;
        private int endAddr = END_ADDR_FRIDGE;

        // Fields added for Device management.
        private List<string> arrDeviceSN = new List<string>();
        /// <summary>
        /// EnumDevice fills arrDeviceSN, m_DevList and arrPortMapInfo in the same order, so an
        /// index in one names the same adapter in the others. arrPulloutDeviceSN collects serials
        /// found missing, and the removal branch of EnumDevice consumes it.
        /// </summary>
        private List<string> arrPulloutDeviceSN = new List<string>();

        public List<CDevListItemData> m_DevList = new List<CDevListItemData>();
        private List<DllWriterAPI.S_DevMapInfo> arrPortMapInfo = new List<DllWriterAPI.S_DevMapInfo>();

        #region  // enumerate devices

        /// <summary>
        /// Set to 0x01 while a load or firmware download runs. WndProc then ignores device-change
        /// messages, because SwitchUsb20To11 pulls the adapter out and enumerates it itself.
        /// bw_RunWorkerCompleted and btnExecuteClick set it back to 0x00.
        /// </summary>
        byte m_isDownloadFw = 0x00;
        bool m_needDownloadFw = true;
        /// <summary>
        /// 0x00 CPU exectue, 0x01 CPU halt.
        /// </summary>
        byte m_isHalt = 0x00;
        /// <summary>
        /// 0x00 disable, 0x01 enable. When set, and debug spends several seconds to load file, debugger will read back data only once, then loader file and read back data.
        /// </summary>
        byte m_isRealTimeRead = 0x00;
        /// <summary>
        /// 0x00 CPU start to run code, 0x01 CPU stop running code.
        /// </summary>
        byte m_isMotorStop = 0x01;

        /// <summary>
        /// After downloading or reading complete, set 0 / ready to set CRC value.
        /// </summary>
        byte m_operationStatus = 0x01;
        /// <summary>
        /// 1-Load, 2-Verify
        /// </summary>
        byte m_executeType = 0x00;

        /// <summary>
        /// Set in the finally block of bwDoWork_Verify, whether or not the verify succeeded.
        /// Nothing here clears it, so it stays true after the first verify.
        /// </summary>
        bool m_isReadBackFinish = false;

        /// <summary>
        /// Output Display Variables
        /// </summary>
        short[] m_displayBuf = new short[DISPLAY_XDATA_NUM];

        /// <summary>
        /// Result of the last process scan in btn_BootLoader_Click.
        /// </summary>
        bool m_IsProcessExist = false;

        /// <summary>
        /// Index of the selected chip in cmb_ChipType, used by CompareChipType: 0, 1 and 2 each
        /// expect a different chip ID. At -1, before the first selection, no branch matches, so the
        /// check passes whenever both reads succeed.
        /// </summary>
        int m_cmbChipType = -1;

        /// <summary>
        /// m_IsPowerOn follows PowerOn and PowerOff. CompareChipType sets m_IsNeedPowerOff when the
        /// target was not powered by this tool, and in that case powers it off again if a read
        /// fails.
        /// </summary>
        bool m_IsPowerOn = false;
        bool m_IsNeedPowerOff = false;


        // 被引用的回调函数要么必须作为静态函数公开，要么在调用期间将所有者对象锁定在内存中。
        DllWriterAPI.PFN_GPL32DownloaderCallback pfnStatusCallback = new DllWriterAPI.PFN_GPL32DownloaderCallback(DllWriterAPI._DeviceStatusCallback);

        /// <summary>
        /// Starts at 1, so the constructor's EnumDevice call registers the adapters already plugged
        /// in as plug-ins. WndProc sets it from the device count before each enumeration and back
        /// to 0 afterwards.
        /// </summary>
        int i32Flag = 0x01; // 0 default  1 plugin  2 pullout

        /// <summary>
        /// The action buttons start disabled; EnumDevice enables the debug button once an adapter
        /// is registered. The window hook is attached before the library is initialized with the
        /// firmware download configuration and devices are enumerated.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            commonConfigSetting = new FileScriptParser();

            EnableDownloadButton(false);
            EnableDebugButton(false);
            EnableResetButton(false);
            btn_Stop.IsEnabled = false;

            InitControlEvent();

            string file = @"\conf\PreDownload.conf";
            InitUserConfig(file);

            EnumDevice();
        }

        /// <summary>
        /// Selects the cool fan item before the chip list is filled, then adds the chip entries
        /// with FT6832 as the default. The display timer and the worker handlers are attached only
        /// here, once the window has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            tvi_CoolFan.IsSelected = true;
            InitChipType();
            InitTimer();
            InitBW();
        }

        /// <summary>
        /// Saves the current product's settings to a ClosedConfig file in UserConfigFile; the
        /// selection handlers load that file first on the next start. For cool fan, the chip
        /// chooses between the 6832 and 5821 files. Environment.Exit(0) then ends the process,
        /// including any reader thread still running.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string strName = "";

            if (tvi_CoolFan.IsSelected)//图标选中
            {
                string chipType = cmb_ChipType.SelectedValue.ToString();
                if (chipType == (string)FindResource("ChipType6832"))
                {
                    strName = Environment.CurrentDirectory + @"\UserConfigFile\ClosedConfig_CoolFan6832.pfd";
                    m_ucCoolFan6832.GetParam();
                    int i = commonConfigSetting.SaveConfig_CoolFan6832(strName, m_ucCoolFan6832.m_csCoolFanParam);
                }
                else
                {
                    strName = Environment.CurrentDirectory + @"\UserConfigFile\ClosedConfig_CoolFan5821.pfd";
                    m_ucCoolFan58.GetParam();
                    int i = commonConfigSetting.SaveConfig_CoolFan58(strName, m_ucCoolFan58.m_csCoolFanParam);
                }
            }
            else
            {
                strName = Environment.CurrentDirectory + @"\UserConfigFile\ClosedConfig.pfd";
                int j = commonConfigSetting.SaveConfig(strName, m_csFridgeParam);
            }

            Environment.Exit(0);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The order of these items fixes the combo indices that CompareChipType and m_cmbChipType
        /// rely on: 0 ChipType1, 1 ChipType6832, 2 ChipType5821.
        /// </summary>
        private void InitChipType()
        {
            cmb_ChipType.Items.Add((string)TryFindResource("ChipType1"));
            cmb_ChipType.Items.Add((string)TryFindResource("ChipType6832"));
            cmb_ChipType.Items.Add((string)TryFindResource("ChipType5821"));
            cmb_ChipType.SelectedIndex = 1; //默认FT6832
        }

        private void InitTimer()
        {
            // Ticks every 200 ms once started. timer_Tick stops the timer itself when real-time
            // reading is off.
            displayTimer.Interval = TimeSpan.FromMilliseconds(200);
            displayTimer.Tick += new EventHandler(timer_Tick);
        }

        #region  user-defined methods

        /// <summary>
        /// Re-initializes the library with the USB tool settings in conf\UsbTools.ini, a device
        /// configuration file and the status callback. Each operation calls it with its own .conf
        /// just before it starts. It returns false only when the library reports failure. An
        /// exception is shown in a message box and the method still returns true.
        /// </summary>
        public bool InitUserConfig(string strConfigFile)
        {
            try
            {
                string strUsbToolConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + @"conf\UsbTools.ini";
                // A leading backslash is dropped so the path can be appended to the base
                // directory. For example, @"\conf\PreDownload.conf" becomes conf\PreDownload.conf
                // under AppDomain.CurrentDomain.BaseDirectory.
                if (strConfigFile.StartsWith(@"\")) strConfigFile = strConfigFile.Substring(1, strConfigFile.Length - 1);
                string strDevConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + strConfigFile;

                // pfnStatusCallback is a field, so the delegate stays referenced for as long as
                // the window exists, while the library may still call it.
                if (!DllWriterAPI.DLL_GPL32DownloaderInitialize(strUsbToolConfigFilePath, strDevConfigFilePath, pfnStatusCallback)) return false;

                _strCurPath = strConfigFile;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                MessageBox.Show("load dll failed.");
            }

            return true;
        }
        #endregion

        #region  // user-defined methods

        /// <summary>
        /// Hooks SourceInitialized because the window handle needed for the message hook exists
        /// only from that event on.
        /// </summary>
        public void InitControlEvent()
        {
            this.SourceInitialized += new EventHandler(MainWindow_SourceInitialized);
        }

        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            // The HwndSource hook sees every Win32 message sent to this window, including
            // WM_DEVICECHANGE, which WPF does not raise as an event.
            HwndSource mainWindowPr = PresentationSource.FromVisual(this) as HwndSource;
            if (mainWindowPr != null)
            {
                mainWindowPr.AddHook(new HwndSourceHook(WndProc));
            }
        }

        /// <summary>
        /// Handles only WM_DEVICECHANGE, by re-enumerating adapters. It always returns IntPtr.Zero
        /// and leaves handled false, so every message still reaches default processing. Exceptions
        /// are traced and shown rather than thrown back into the message loop.
        /// </summary>
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                if (WM_DEVICE_CHANGE == msg)
                {
                    // While a firmware download or load is running, device changes are left to the
                    // code doing the download.
                    if (m_isDownloadFw == 0x01)
                    {
                        return IntPtr.Zero;
                    }

                    int iWndParam = wParam.ToInt32();
                    OutputDebugString("wndParam: " + iWndParam.ToString("X"));

                    // The switch marks an arrival as a plug-in only if a removable drive is
                    // present, and a removal completion as a pull-out. The device count below then
                    // overrides that choice.
                    i32Flag = 0;
                    switch (iWndParam)
                    {
                        case 0x8000://DBT_DEVICEARRIVAL
                            DriveInfo[] d1 = DriveInfo.GetDrives();
                            foreach (DriveInfo d in d1)
                            {
                                if (d.DriveType == DriveType.Removable)
                                {
                                    i32Flag = 1; break;
                                }
                            }
                            break;
                        case 0x8004://DBT_DEVICEREMOVECOMPLETE
                            i32Flag = 2;
                            break;
                        default:
                            break;
                    }

                    // 枚举设备
                    if (!DllWriterAPI.DLL_GPL32DownloaderEnumerateDevices()) return IntPtr.Zero;

                    int _DevCount = DllWriterAPI.DLL_GPL32DownloaderGetDeviceCount();
                    // The final mode comes from the adapter count: any adapter means plug-in mode
                    // (1), none means removal mode (2). For example, one adapter gives 1, so
                    // EnumDevice registers it if it is not already known.
                    if (_DevCount > 0) i32Flag = 1; else i32Flag = 2;

                    EnumDevice();

                    m_needDownloadFw = true;
                    // Back to 0, so later EnumDevice calls from elsewhere skip both the plug-in
                    // and the removal branch unless the caller sets a mode first, as
                    // SwitchUsb20To11 does.
                    i32Flag = 0;
                }
            }
            catch (Exception ex)
            {
                OutputDebugString("WndPrException:" + ex.ToString());
                MessageBox.Show(ex.ToString(), "WndPr Exception");
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Synchronizes the local device lists with what the library reports, in the mode given by
        /// i32Flag. It returns false when enumeration fails, when more than one adapter is present,
        /// when plug-in mode finds no adapter, or when a serial or port lookup fails. UI updates
        /// are posted through UIAction because this method can also run on the worker thread.
        /// </summary>
        public bool EnumDevice()
        {
            if (!DllWriterAPI.DLL_GPL32DownloaderEnumerateDevices()) return false;

            int _DevCount = DllWriterAPI.DLL_GPL32DownloaderGetDeviceCount();

            StringBuilder _DevSN = new StringBuilder();
            int iRslt = 0;

            int sns = arrDeviceSN.Count();
            // Only one adapter is supported. With two or more, every reported serial is pulled
            // out, all three lists are cleared and the debug and reset buttons are disabled.
            if (_DevCount > 1)//FU68XXIV 要求只能连接一个机台
            {
                MessageBox.Show("Multiple debug adapters are connected. \r\n\r\nPlease pull out the other adapters, and restart the application!", "Not Only One Device",
                        MessageBoxButton.OK, MessageBoxImage.Warning);

                for (int i31 = 0; i31 < _DevCount; i31++)
                {
                    DllWriterAPI.DLL_GPL32DownloaderGetDeviceSerial(i31, _DevSN);
                    PulloutUSBDevice(_DevSN.ToString());
                }
                if (arrPortMapInfo != null)
                    arrPortMapInfo.Clear();

                if (arrDeviceSN != null)
                    arrDeviceSN.Clear();

                if (m_DevList != null)
                    m_DevList.Clear();

                UIAction(() => { EnableDebugButton(false); EnableResetButton(false); });

                return false;
            }

            // In plug-in mode, adapters already recorded mean there is nothing to add. If none are
            // recorded and none are reported, the call fails.
            if (i32Flag == 0x01)
            {
                if (sns > 0)
                {
                    return true;
                }
                else if (_DevCount <= 0)
                {
                    return false;
                }
            }
            // In removal mode, nothing recorded means there is nothing to remove.
            if (i32Flag == 0x02)
            {
                if (sns <= 0) return true;
            }

            // Reserves room in the serial buffer that the library fills for each index.
            _DevSN.Capacity = 50;

            // Runs when fewer adapters are reported than recorded. Each recorded serial that
            // differs from the serial read at the current index moves to arrPulloutDeviceSN and is
            // dropped from arrDeviceSN and arrPortMapInfo. stats counts the matches seen so far,
            // which is the position of the dropped entry. Example: recorded [A, B] and the read
            // serial A; A matches, so stats becomes 1, then B is removed from arrPortMapInfo[1].
            if (_DevCount < sns)
            {
                for (int i1 = 0; i1 < sns; i1++)
                {
                    iRslt = DllWriterAPI.DLL_GPL32DownloaderGetDeviceSerial(i1, _DevSN);
                    int stats = 0;
                    foreach (string devsn in arrDeviceSN.ToArray())
                    {
                        if (devsn.CompareTo(_DevSN.ToString()) == 0)
                        {
                            stats = stats + 1;
                            continue;
                        }
                        else
                        {
                            arrPulloutDeviceSN.Add(devsn);//拔出
                            arrDeviceSN.Remove(devsn);
                            // The removed adapter's hub and port are kept for PulloutUSBDevice,
                            // which uses these fields rather than looking them up by serial.
                            m_wHubIndex = arrPortMapInfo.ElementAt(stats).wHubIndex;
                            m_wPortIndex = arrPortMapInfo.ElementAt(stats).wPortIndex;
                            arrPortMapInfo.RemoveAt(stats);
                        }
                    }
                }
            }

            if (i32Flag == 0x01)
            {
                for (int i = 0; i < _DevCount; i++)
                {
                    // When the list already has entries, an index is skipped unless the entry at
                    // that index is idle. New entries are created WS_READY, so an adapter already
                    // registered is not added a second time.
                    if (m_DevList.Count > 0)
                    {
                        CDevListItemData _DevListItemData_exist = m_DevList.ElementAt(i);
                        if (_DevListItemData_exist.DevWorkState != CDevListItemData.WORKER_STATE.WS_IDLE)
                        {
                            continue;
                        }
                    }

                    CDevListItemData _DevListItemData = new CDevListItemData();
                    try
                    {
                        iRslt = DllWriterAPI.DLL_GPL32DownloaderGetDeviceSerial(i, _DevSN);
                        // A missing or empty serial aborts the enumeration with false.
                        if (_DevSN == null || _DevSN.Length == 0)
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        // If reading the serial throws, "fail" is appended to the buffer and the
                        // adapter is still registered under that text.
                        _DevSN.Append("fail");
                    }

                    // A new entry starts WS_READY, the state btnExecuteClick needs before it
                    // starts a worker.
                    _DevListItemData.DevWorkState = CDevListItemData.WORKER_STATE.WS_READY;
                    arrDeviceSN.Add(_DevSN.ToString());
                    _DevListItemData.m_strDevSN = _DevSN.ToString();
                    m_DevList.Add(_DevListItemData);

                    DllWriterAPI.S_DevMapInfo aa = new DllWriterAPI.S_DevMapInfo();
                    // Port information is looked up by the same index and appended to
                    // arrPortMapInfo, which keeps it aligned with arrDeviceSN and m_DevList.
                    if (!DllWriterAPI.DLL_GPDwnLibGetUSBPortInfoByIdx(i, ref aa)) return false;

                    arrPortMapInfo.Add(aa);

                    string str_aa = new string(aa.tszDevSN);


                    // Registers the adapter with the library by hub, port and serial before the UI
                    // is told it arrived.
                    if (!PluginUSBDevice(_DevSN.ToString(), aa.wHubIndex, aa.wPortIndex)) return false;

                    Action action = () =>
                    {
                        EnableDebugButton(true);

                        tbl_Status.Text = "USB Device plugs in.";
                    };
                    UIAction(action);
                }
            }
            // For each missing serial, the matching entry is released from the library and removed
            // from m_DevList. An entry still running a task is released only after the worker
            // marks it WS_ENDEDTASK.
            if (i32Flag == 0x02)
            {
                if (arrPulloutDeviceSN.Count > 0)
                {
                    int f = 0;
                    foreach (string devsn in arrPulloutDeviceSN)
                    {
                        f = 0;
                        for (f = 0; f < m_DevList.Count; f++)
                        {
                            string tx_inx_ss = (m_DevList.ElementAt(f)).m_strDevSN;
                            if (tx_inx_ss.CompareTo(devsn) == 0)
                            {
                                if (m_DevList.ElementAt(f).DevWorkState == CDevListItemData.WORKER_STATE.WS_DOINGTASK)
                                {
                                    // Spins until the worker's finally block, which runs on the
                                    // worker thread, changes the state to WS_ENDEDTASK.
                                    while (true)
                                    {
                                        try
                                        {
                                            if (m_DevList.ElementAt(f).DevWorkState == CDevListItemData.WORKER_STATE.WS_ENDEDTASK)
                                            {
                                                break;
                                            }
                                        }
                                        catch (Exception e0)
                                        {
                                            MessageBox.Show(e0.ToString(), "Enum Device Exception");
                                        }
                                    }
                                    PulloutUSBDevice(devsn);
                                    m_DevList.RemoveAt(f);
                                }
                                else
                                {
                                    PulloutUSBDevice(devsn);
                                    m_DevList.RemoveAt(f);
                                }
                            }
                        }
                    }
                }

                // In removal mode the debug and reset buttons are disabled and the status text
                // updated, even if no list entry matched.
                Action action1 = () =>
                {
                    EnableDebugButton(false);
                    EnableResetButton(false);
                    tbl_Status.Text = "USB Device pulls out.";
                };
                UIAction(action1);
            }

            return true;
        }

        private bool PluginUSBDevice(string lpszDeviceSN, ushort wHubIndex, ushort wPortIndex)
        {
            // Returns false when the library refuses to register the adapter at that hub and port.
            if (!DllWriterAPI.DLL_GPL32DownloadPlugInDevice(wHubIndex, wPortIndex, lpszDeviceSN))
            {
                return false;
            }
            return true;
        }

        private bool PulloutUSBDevice(string lpszDeviceSN)
        {
            // Uses m_wHubIndex and m_wPortIndex as last set by EnumDevice, together with the given
            // serial.
            if (!DllWriterAPI.DLL_GPL32DownloadPlugOutDevice(m_wHubIndex, m_wPortIndex, lpszDeviceSN))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Initialize the event handlers for BackgroundWorker object
        /// </summary>
        private void InitBW()
        {
            // Replaces the instance made by the field initializer. Progress reports drive
            // progressBar1, and cancellation is checked only at the start of each worker method.
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.WorkerReportsProgress = true; //支持报告进度更新
            bw.WorkerSupportsCancellation = true; //支持异步取消
        }

        /// <summary>
        /// Post action to dispatch queue.
        /// </summary>
        /// <param name="action"></param>
        private void UIAction(Action action)
        {
            // 跨线程更新UI
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
            // Installs a dispatcher synchronization context for the application's dispatcher on
            // the calling thread and posts the action through it. The action therefore runs later
            // on the UI thread, and the caller does not wait for it.
            SynchronizationContext.Current.Post(obj => action(), null);
        }

        /// <summary>
        /// Runs on the worker thread. The argument chooses the operation: 0 download, 1 debug, 2
        /// verify. The int result becomes e.Result. m_operationStatus stays 0x01 until
        /// bw_RunWorkerCompleted records the outcome.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            int operationType = (int)e.Argument;
            m_operationStatus = 0x01;
            if (operationType == 0)//Download
            {
                e.Result = bwDoWork_Download(sender, e);
            }
            else if (operationType == 1)//Debug
            {
                e.Result = bwDoWork_Debug(sender, e);
            }
            else if (operationType == 2)//Verify
            {
                e.Result = bwDoWork_Verify(sender, e);
            }
        }

        /// <summary>
        /// Loads the write-source bin into the target. It returns 0 on success, the chip check's 1,
        /// 130 when the download start fails, or 65535 when an exception is caught. Progress goes
        /// from 10 straight to 100, and only the success path reports 100.
        /// </summary>
        private int bwDoWork_Download(object sender, DoWorkEventArgs e)
        {
            int operationType = (int)e.Argument;

            int iRslt = 0;
            try
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return -1;
                }

                byte usbType = 0;
                // GetUsbType sets usbType to 0x20 or 0x11, or to 0 when the query fails; 0 takes
                // neither branch below.
                GetUsbType(ref usbType);
                OutputDebugString("usbtype: 0x" + usbType.ToString("x"));

                bw.ReportProgress(10);

                // A 0x20 adapter first receives firmware and is switched to 0x11 mode. An adapter
                // already in 0x11 mode is only powered on.
                if (usbType == 0x20)
                {
                    m_CurProgress = 20;
                    DownloadFwAndSwitchUsb11();
                }
                else if (usbType == 0x11)
                {
                    PowerOn();
                }

                // Stops with a message when the connected chip does not match the combo selection
                // or cannot be read.
                iRslt = CompareChipType();
                if (iRslt != 0) { MessageBox.Show("Please check device."); return iRslt; }

                // The download configuration is loaded right before the library is given
                // m_strWriteSrcBinFile and the download starts on device index 0.
                string file = @"\conf\NewAutoDownloadMTP.conf";
                InitUserConfig(file);
                byte[] devMtpParam = new byte[10];
                DllWriterAPI.DLL_GPLB32DownloaderGetNandID(m_strWriteSrcBinFile, devMtpParam);

                iRslt = DllWriterAPI.DLL_GPL32DownloaderStartDownloadByDeviceIndex(0);
                if (iRslt != 0) { return 130; }

                bw.ReportProgress(100);
            }
            catch (Exception)
            {
                iRslt = 65535;
            }
            finally
            {
                // Runs even after an early return, so the first entry is WS_ENDEDTASK and
                // btnExecuteClick can make it ready again for the next run.
                m_DevList.ElementAt(0).DevWorkState = CDevListItemData.WORKER_STATE.WS_ENDEDTASK;
            }
            return iRslt;
        }

        /// <summary>
        /// Sends a single write to 0xFD00 with length 6. Any nonzero library result returns -4 and
        /// leaves m_IsPowerOn unchanged; success sets it to true.
        /// </summary>
        private int PowerOn()
        {
            int iRslt = 0;

            ushort wAddr = 0;
            byte bLen = 0;

            DllWriterAPI.S_PreRegStruct s_PrgReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
            s_PrgReg.dwRegAddr = new UInt32[100];
            s_PrgReg.dwRegVal = new UInt32[100];
            s_PrgReg.byRegisterNum = 1;

            wAddr = 0xFD00;
            bLen = 6;

            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref s_PrgReg, 0, (byte)bLen, wAddr);
            if (iRslt != 0) { return (-4); }
            m_IsPowerOn = true;
            return (0);
        }

        /// <summary>
        /// Same write as PowerOn, but with length 7. On success it clears m_IsPowerOn.
        /// </summary>
        private int PowerOff()
        {
            int iRslt = 0;

            ushort wAddr = 0;
            byte bLen = 0;

            DllWriterAPI.S_PreRegStruct s_PrgReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
            s_PrgReg.dwRegAddr = new UInt32[100];
            s_PrgReg.dwRegVal = new UInt32[100];
            s_PrgReg.byRegisterNum = 1;

            wAddr = 0xFD00;
            bLen = 7;

            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref s_PrgReg, 0, (byte)bLen, wAddr);
            if (iRslt != 0) { return (-4); }
            m_IsPowerOn = false;
            return (0);
        }

        /// <summary>
        /// Loads the merged debug image and starts the target. Each failing step returns its own
        /// code: 130 for the download, 135 for the halt, 132 and 133 for the two writes to 0xFDFF,
        /// 134 for the run write, 1 for a chip mismatch, and 65535 for an exception. Progress steps
        /// 10, 20, 30, 40, 70, 80, 90 and 100 let bw_RunWorkerCompleted tell a finished run from a
        /// failed one.
        /// </summary>
        private int bwDoWork_Debug(object sender, DoWorkEventArgs e)
        {
            int operationType = (int)e.Argument;

            int iRslt = 0;
            try
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return -1;
                }
                bw.ReportProgress(10);

                OutputDebugString("debug begin at" + DateTime.Now.ToString());
                byte usbType = 0;
                GetUsbType(ref usbType);
                OutputDebugString("usbtype: 0x" + usbType.ToString("x"));

                bw.ReportProgress(20);

                // On a 0x20 adapter, device-change handling is paused while the firmware is
                // downloaded and the USB mode switched. A failure returns 130 and leaves
                // m_isDownloadFw at 0x01 until bw_RunWorkerCompleted resets it.
                if (usbType == 0x20)
                {

                    m_isDownloadFw = 0x01;
                    m_CurProgress = 20;

                    iRslt = DownloadFwAndSwitchUsb11();
                    if (iRslt != 0) { return 130; }

                    m_isDownloadFw = 0x00;
                    m_needDownloadFw = false;
                }
                else
                {
                    // On an adapter already in 0x11 mode, the CPU is halted first only if a
                    // previous debug run left the motor running; btn_Stop, btnReset and
                    // StatusAfterReset set m_isMotorStop back to 0x01.
                    if (m_isMotorStop != 0x01)
                        iRslt = CPUHalt();
                    if (iRslt != 0) { return 135; }
                }


                iRslt = CompareChipType();
                if (iRslt != 0) { MessageBox.Show("Please check device."); return iRslt; }

                bw.ReportProgress(30);

                string file = @"\conf\NewAutoDebugMTP_AllSec.conf";
                InitUserConfig(file);
                #region Combine Bin File
                // ExecuteDebugOperation points m_strWriteBinFile at the source bin and hands that
                // file to the library before the load starts.
                iRslt = ExecuteDebugOperation();
                #endregion

                bw.ReportProgress(40);


                iRslt = DllWriterAPI.DLL_GPL32DownloaderStartDownloadByDeviceIndex(0);
                if (iRslt != 0) { return 130; }
            

                bw.ReportProgress(70);

                DllWriterAPI.S_DevMapInfo aa1 = new DllWriterAPI.S_DevMapInfo();
                if (!DllWriterAPI.DLL_GPDwnLibGetUSBPortInfoByIdx(0, ref aa1)) return -1;

                string str_aa = new string(aa1.tszDevSN);

                // After the load, a hard reset is issued. A failure returns 132 with the bar at
                // 70.
                iRslt = HardReset();
                if (iRslt != 0) { return 132; }


                bw.ReportProgress(80);

                // Another write to 0xFDFF with length 0. A failure returns 133.
                ushort wAddr = 0xfdff;
                byte bLen = 0;
                byte bOpt = 0x00;
                DllWriterAPI.S_PreRegStruct s_PreReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
                s_PreReg.dwRegAddr = new UInt32[100];
                s_PreReg.dwRegVal = new UInt32[100];
                s_PreReg.byRegisterNum = 1;
                iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref s_PreReg, bOpt, bLen, wAddr);
                if (iRslt != 0) { return 133; }


                bw.ReportProgress(90);

                // Same write as FreeRun, at 0xFD00 with length 2. A failure returns 134. Success
                // leads to the final 100% report.
                wAddr = 0xFD00;
                bLen = 2;
                iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref s_PreReg, bOpt, bLen, wAddr);
                if (iRslt != 0) { return 134; }

                bw.ReportProgress(100);
                OutputDebugString("debug end at" + DateTime.Now.ToString());
            }
            catch (Exception)
            {
                iRslt = 65535;
            }
            finally
            {
                m_DevList.ElementAt(0).DevWorkState = CDevListItemData.WORKER_STATE.WS_ENDEDTASK;
            }

            return iRslt;
        }

        /// <summary>
        /// Verifies the target against m_strWriteSrcBinFile. It returns 0 or 130. This method has
        /// no catch, so an exception reaches bw_RunWorkerCompleted as e.Error after the finally
        /// block has run.
        /// </summary>
        private int bwDoWork_Verify(object sender, DoWorkEventArgs e)
        {
            int iRslt = 0;
            try
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return -1;
                }

                byte usbType = 0;
                GetUsbType(ref usbType);
                OutputDebugString("usbtype: 0x" + usbType.ToString("x"));

                bw.ReportProgress(10);

                // m_isDownloadFw covers only the firmware download and USB switch, not the verify
                // itself.
                if (usbType == 0x20)
                {
                    m_CurProgress = 20;

                    m_isDownloadFw = 0x01;
                    DownloadFwAndSwitchUsb11();
                    m_isDownloadFw = 0x00;
                }
                else if (usbType == 0x11)
                {
                    PowerOn();
                }
                string file = @"\conf\NewAutoVerifyMTP.conf";
                InitUserConfig(file);

                byte[] devMtpParam = new byte[10];
                DllWriterAPI.DLL_GPLB32DownloaderGetNandID(m_strWriteSrcBinFile, devMtpParam);

                iRslt = DllWriterAPI.DLL_GPL32DownloaderStartDownloadByDeviceIndex(0);
                if (iRslt != 0) return 130;

                bw.ReportProgress(100);
            }
            finally
            {
                // Marks the device ended and sets the read-back flag on every path, including
                // failure.
                m_DevList.ElementAt(0).DevWorkState = CDevListItemData.WORKER_STATE.WS_ENDEDTASK;
                m_isReadBackFinish = true;
            }
            return iRslt;
        }

        /// <summary>
        /// Returns 1 when enumeration fails. Otherwise the firmware and switch results are combined
        /// with bitwise OR, so the result is nonzero if either step failed: for example 130 | 0
        /// gives 130, and 0 | 0 gives 0.
        /// </summary>
        private int DownloadFwAndSwitchUsb11()
        {
            int iRslt = 0;

            int swCurProgress = m_CurProgress;

            if (!EnumDevice()) return 0x01;

            iRslt = DownloadFw();
            iRslt |= SwitchUsb20To11();
            return iRslt;
        }

        /// <summary>
        /// Loads the firmware download configuration, hands the source bin to the library, and
        /// starts the download on device index 0. It returns 130 if the start fails.
        /// </summary>
        private int DownloadFw()
        {
            int iRslt = 0;
            string file = @"\conf\PreDownload.conf";
            InitUserConfig(file);

            #region Combine Bin File
            iRslt = ExecuteDebugOperation();
            #endregion

            iRslt = DllWriterAPI.DLL_GPL32DownloaderStartDownloadByDeviceIndex(0);
            if (iRslt != 0) return 130;
            return iRslt;
        }

        /// <summary>
        /// Releases the current adapter and waits until it is enumerated again and reports 0x11. It
        /// then powers it on and returns PowerOn's result, or -2 if both pull-out attempts fail.
        /// </summary>
        private int SwitchUsb20To11()
        {
            int iRslt = 0;
            bool flag = false;
            int devCnt = 0;
            byte tUsbType = 0;
            string str_aa;

            // devCnt is still 0 here, so the serial comes from m_DevList[0], which must exist.
            if (devCnt > 0)
            {
                DllWriterAPI.S_DevMapInfo aa = new DllWriterAPI.S_DevMapInfo();
                if (!DllWriterAPI.DLL_GPDwnLibGetUSBPortInfoByIdx(0, ref aa)) { return -1; };
                str_aa = new string(aa.tszDevSN);
            }
            else
            {
                str_aa = m_DevList[0].m_strDevSN;
            }

            OutputDebugString("v2:pulloutB");

            if (!PulloutUSBDevice(str_aa))
            {
                if (m_DevList.Count > 0 && str_aa != m_DevList[0].m_strDevSN)
                {
                    if (!PulloutUSBDevice(m_DevList[0].m_strDevSN)) return -2;
                }
            }

            OutputDebugString("v2:pulloutM1");

            // The local lists are cleared, so EnumDevice finds no recorded serial and registers
            // the adapter again as a new plug-in.
            arrDeviceSN.Clear();
            m_DevList.Clear();

            OutputDebugString("v2:pulloutM2");

            // Plug-in mode for the EnumDevice calls in the loop below.
            i32Flag = 0x01;

            // Polls every 200 ms. Each pass lets EnumDevice register the adapter and, once that
            // succeeds, reads the USB type. The loop ends only when GetUsbType reports 0x11.
            do
            {
                devCnt = DllWriterAPI.DLL_GPL32DownloaderGetDeviceCount();
                OutputDebugString("devCnt_t1:" + @devCnt);
                flag = EnumDevice();
                if (flag)
                {
                    GetUsbType(ref tUsbType);
                    OutputDebugString("usbtype: 0x" + tUsbType.ToString("x"));
                    if (tUsbType == 0x11)
                    {
                        break;
                    }
                }

                Thread.Sleep(200);
            } while (tUsbType != 0x11);

            OutputDebugString("v2:pulloutE");

            devCnt = DllWriterAPI.DLL_GPL32DownloaderGetDeviceCount();
            OutputDebugString("devCnt_t2:" + @devCnt);

            iRslt = PowerOn();

            return iRslt;
        }

        /// <summary>
        /// Returns the library result. usbType receives 0x20 or 0x11 on success and 0 on failure;
        /// callers look only at usbType.
        /// </summary>
        private int GetUsbType(ref byte usbType)
        {
            int iRslt = 0;

            ushort wAddr = 0xFFFF;
            byte bHigh = 0x00;
            byte bLen = 0x00;

            DllWriterAPI.S_PreRegStruct s_PrgReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
            s_PrgReg.dwRegAddr = new UInt32[100];
            s_PrgReg.dwRegVal = new UInt32[100];
            s_PrgReg.byRegisterNum = 1;

            // Queries with address 0xF001, bHigh 0 and length 6, then reads the answer from
            // dwRegVal[0].
            wAddr = 0xF001;
            bHigh = 0x00;
            bLen = 0x06;

            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref s_PrgReg, bHigh, bLen, wAddr);
            if (iRslt == 0)
            {
                // A first value of 0 is reported as 0x20; any other value is reported as 0x11.
                if (s_PrgReg.dwRegVal[0] == 0x00) usbType = 0x20; else usbType = 0x11;
            }
            else { usbType = 0; }

            return iRslt;
        }

        private int bwDoWork(object sender, DoWorkEventArgs e)
        {
            int action = (int)e.Argument;
            int iRslt = 0;
            return iRslt;
        }

        /// <summary>
        /// ProgressChanged event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //e.ProgressPercentage就是反馈的当前进度百分比；
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// RunWorkerCompleted event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception from the worker only shows a message. The mode flags are still reset at
            // the end of this handler.
            if (e.Error != null)
            { //有错误信息，后台操作发生了异常

                MessageBox.Show("Please remove and reinsert usb device. Please try again later!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else if (e.Cancelled)
            {
                MessageBox.Show("The BW is cancelled.", "Cancelled", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // Success is judged by the bar rather than by e.Result, because each worker
                // reports 100 only as its last step. Example: a debug run whose hard reset fails
                // returns 132 with the bar at 70, so it lands here in red.
                if (progressBar1.Value < 100)
                {
                    progressBar1.Foreground = Brushes.Red;

                    // The worker's int result is unboxed. The listed codes and 0xFFFF show
                    // DllWriterAPI._strTextChanged; other values, such as the chip check's 1, show
                    // "Operation Failed!".
                    if ((int)e.Result == READ_FAIL || (int)e.Result == WRITE_FAIL || (int)e.Result == ERASE_FAIL || (int)e.Result == HARD_RESET_FAIL
                        || (int)e.Result == SOFT_RESET_FAIL || (int)e.Result == CPU_RUN_FAIL || (int)e.Result == CPU_HALT_FAIL || (int)e.Result == 0xffff)
                    {
                        tbl_Status.Text = DllWriterAPI._strTextChanged;
                    }
                    else
                    {
                        tbl_Status.Text = "Operation Failed!";
                    }

                    // Ends any real-time reading. The reader thread stops after its current pass,
                    // and the timer stops at once.
                    isReading = false;//notify read debug value thread to end
                    displayTimer.Stop();

                    // Real-time reading is not offered for the 6832 chip.
                    if (cmb_ChipType.SelectedValue.ToString() == (string)TryFindResource("ChipType6832"))
                    {
                        chk_ReadWhileDebug.IsEnabled = false;
                    }
                    else
                    {
                        chk_ReadWhileDebug.IsEnabled = true;
                    }

                    MessageBox.Show("Please check device connection or power. Try again later.", "Message", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {

                    // 0 tells callers polling GetOperationStatus that the operation finished. For
                    // a verify, CompareCRC then replaces it with 0 or 1.
                    m_operationStatus = 0x00;
                    if (m_executeType == 0x01)
                    {
                        EnableDebugButton(true);
                        btn_Stop.IsEnabled = false;

                        tbl_Status.Text = "Load Finished!";
                    }
                    else if (m_executeType == 0x02)
                    {
                        m_operationStatus = CompareCRC();

                        tbl_Status.Text = "Verify end.";
                    }
                    else
                    {
                        // m_executeType 0 means a debug run. The target now runs, so the bar turns
                        // indeterminate and download stays disabled until stop or reset.
                        progressBar1.IsIndeterminate = true;

                        m_isMotorStop = 0x00;



                        EnableDownloadButton(false);

                        tbl_Status.Text = "Debugging...";

                        // With real-time reading on, the reader thread polls the target while the
                        // timer refreshes the display from m_displayBuf.
                        if (m_isRealTimeRead == 0x01)
                        {
                            isReading = true;

                            readThread = new Thread(new ParameterizedThreadStart(RThreadHandle));
                            readThread.Start();

                            displayTimer.Start();
                        }
                        EnableResetButton(true);
                    }
                }
            }

            // Resets the mode flags on every outcome, so the next Download or Verify starts clean
            // and device changes are handled again.
            m_isDownloadFw = 0x00;
            m_executeType = 0x00;
        }

        public bool IsBwBusy()
        {
            return bw.IsBusy;
        }

        /// <summary>
        /// Gets the read-back CRC from the first two bytes the library writes into devMtpParam for
        /// UserCode\readback.bin. It stores that CRC in m_tgtCrcValue and returns 0x01 on a
        /// mismatch with m_srcCrcValue, otherwise 0.
        /// </summary>
        public byte CompareCRC()
        {
            byte iRslt = 0;
            byte[] devMtpParam = new byte[10];
            ushort _DevCrc;
            
            string file = AppDomain.CurrentDomain.BaseDirectory + @"UserCode\readback.bin"; 
            DllWriterAPI.DLL_GPLB32DownloaderGetNandID(file, devMtpParam);
            // Big-endian: bytes 0x12 and 0x34 give 0x1234.
            _DevCrc = (ushort)((devMtpParam[0] << 8) | devMtpParam[1]);
            m_tgtCrcValue = _DevCrc;
            if (_DevCrc != m_srcCrcValue) iRslt = 0x01;
            return iRslt;
        }

        /// <summary>
        /// 0 when the bar reached 100, otherwise 1.
        /// </summary>
        public int GetDownloadStatus()
        {
            if (progressBar1.Value == 100) return 0x00;
            else return 0x01;
        }

        /// <summary>
        /// 0 when the bar reached 100 and the read-back CRC equals srcCRC, 2 when it reached 100
        /// but the CRCs differ, and 1 when the bar is below 100. Example: bar 100, m_tgtCrcValue
        /// 0x1234 and srcCRC 0x1235 give 2.
        /// </summary>
        public int GetDownloadStatus(ushort srcCRC)
        {
            if (progressBar1.Value == 100)
            {
                if (m_tgtCrcValue != srcCRC)
                    return 0x02;
                else
                    return 0x00;
            }
            else
                return 0x01;

        }

        public byte GetOperationStatus()
        {
            return m_operationStatus;
        }

        public void SetSrcCrcValue(ushort value)
        {
            m_srcCrcValue = value;
        }

        public ushort GetTgtCrcValue()
        {
            return m_tgtCrcValue;
        }

        public void SetTgtCrcValue(ushort value)
        {
            m_tgtCrcValue = value;
        }

        public bool IsReadBackFinish()
        {
            return m_isReadBackFinish;
        }

        /// <summary>
        /// Rebuilds the tab control with ten fridge pages, each a new control handed
        /// m_csFridgeParam. It then selects the fridge source bin and loads the last saved or
        /// default fridge settings.
        /// </summary>
        private void tvi_Fridge_Selected(object sender, RoutedEventArgs e)
        {
            tabCtrl1.Items.Clear();

            m_ucHardwareParam = new UCHardwareParam(0x02);
            m_ucHardwareParam.m_csHardParam = m_csFridgeParam;

            m_ucMotorSpeedParam = new UCMotorSpeedParam();
            m_ucMotorSpeedParam.m_csMotorSpdParam = m_csFridgeParam;

            m_ucMotorStartParam = new UCMotorStartParam();
            m_ucMotorStartParam.m_csMotorStartParam = m_csFridgeParam;

            m_ucMotorStartParam2 = new UCMotorStartParam2(0x02);
            m_ucMotorStartParam2.m_csFridgeParam = m_csFridgeParam;

            m_ucMotorRunParam = new UCMotorRunParam(0x02);
            m_ucMotorRunParam.m_csFridgeParam = m_csFridgeParam;

            m_ucMotorFluxWeakParam = new UCMotorFluxWeakParam();
            m_ucMotorFluxWeakParam.m_csMotorFluxWeakParam = m_csFridgeParam;

            m_ucMotorProtectParam = new UCMotorProtectParam();
            m_ucMotorProtectParam.m_csMotorProtectParam = m_csFridgeParam;

            m_ucEstimatorParam = new UCEstimatorParam();
            m_ucEstimatorParam.m_csEstimatorParam = m_csFridgeParam;

            m_ucDisplay = new UCDisplay();
            m_ucDisplay.m_csDisplayParam = m_csFridgeParam;

            m_ucDownload = new UCDownload();
            m_ucDownload.m_csDownloadParam = m_csFridgeParam;

            TabItem tabItem;

            tabItem = new TabItem();
            tabItem.Header = "Hardware";
            tabItem.Content = m_ucHardwareParam;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Motor Speed";
            tabItem.Content = m_ucMotorSpeedParam;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Motor Start1";
            tabItem.Content = m_ucMotorStartParam;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Motor Start2";
            tabItem.Content = m_ucMotorStartParam2;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Motor Run";
            tabItem.Content = m_ucMotorRunParam;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Motor Flux-Weakening";
            tabItem.Content = m_ucMotorFluxWeakParam;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Motor Protect";
            tabItem.Content = m_ucMotorProtectParam;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Estimator";
            tabItem.Content = m_ucEstimatorParam;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Display";
            tabItem.Content = m_ucDisplay;
            tabCtrl1.Items.Add(tabItem);

            tabItem = new TabItem();
            tabItem.Header = "Download";
            tabItem.Content = m_ucDownload;
            tabCtrl1.Items.Add(tabItem);

            // Motor type 0x02 keeps the display, the reader thread and the debug image on the
            // common 37-value path.
            m_byMotorType = 0x02;
            string strFile = @"BingXiangYaSuoJiCode.bin";
            m_strSourceBinFile = Environment.CurrentDirectory + "\\UserCode\\" + strFile;
            // The settings saved on close win over the defaults when both exist.
            string filename = AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\ClosedConfig.pfd";
            if (System.IO.File.Exists(filename))
            {
                LoadConfig(filename);
            }
            else
            {
                string strName = Environment.CurrentDirectory + @"\UserConfigFile\DefaultConfig.pfd";
                LoadConfig(strName);
            }
        }

        private void tvi_LVCeilingFan_Selected(object sender, RoutedEventArgs e)
        {
            tabCtrl1.Items.Clear();
        }

        private void tvi_HVCeilingFan_Selected(object sender, RoutedEventArgs e)
        {
            tabCtrl1.Items.Clear();
        }

        private void tvi_Hood_Selected(object sender, RoutedEventArgs e)
        {
            tabCtrl1.Items.Clear();
        }

        private void tvi_PowerTool_FOC_Selected(object sender, RoutedEventArgs e)
        {
            tabCtrl1.Items.Clear();
        }

        private void tvi_VacuumCleaner_Selected(object sender, RoutedEventArgs e)
        {
            tabCtrl1.Items.Clear();
        }

        private void tvi_PowerTool_SW_Selected(object sender, RoutedEventArgs e)
        {
            tabCtrl1.Items.Clear();
        }

        /// <summary>
        /// added fo Cool Fan
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvi_CoolFan_Selected(object sender, RoutedEventArgs e)
        {
            // With the 6832 chip selected, the 6832 page is shown. Otherwise the 5821 page is
            // shown, with motor type 0x0B, the 5821 source bin and its saved or default settings;
            // this is the same work CoolFan58_SelectedDoWork does.
            if ((string)cmb_ChipType.SelectedValue == (string)TryFindResource("ChipType6832"))
            {
                CoolFan6832_SelectedDoWork();
                return;
            }

            ShowCoolFan58();

            m_byMotorType = 0x0B;
            string strFile = @"CoolingFanCode_5821.bin";
            m_strSourceBinFile = Environment.CurrentDirectory + "\\UserCode\\" + strFile;

            string filename = AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\ClosedConfig_CoolFan5821.pfd";
            if (System.IO.File.Exists(filename))
            {
                LoadConfig(filename);
            }
            else
            {
                string strName = Environment.CurrentDirectory + @"\UserConfigFile\DefaultConfig_CoolFan5821.pfd";
                LoadConfig(strName);
            }
        }

        /// <summary>
        /// Shows the 5821 page and loads its settings. cmb_ChipType_SelectionChanged uses it when
        /// the 5821 chip is picked while cool fan is selected.
        /// </summary>
        private void CoolFan58_SelectedDoWork()
        {
            ShowCoolFan58();

            m_byMotorType = 0x0B;
            string strFile = @"CoolingFanCode_5821.bin";
            m_strSourceBinFile = Environment.CurrentDirectory + "\\UserCode\\" + strFile;

            string filename = AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\ClosedConfig_CoolFan5821.pfd";
            if (System.IO.File.Exists(filename))
            {
                LoadConfig(filename);
            }
            else
            {
                string strName = Environment.CurrentDirectory + @"\UserConfigFile\DefaultConfig_CoolFan5821.pfd";
                LoadConfig(strName);
            }
        }

        /// <summary>
        /// Shows the 6832 page, takes the source bin name from that page, then loads the saved or
        /// default 6832 settings into it.
        /// </summary>
        private void CoolFan6832_SelectedDoWork()
        {
            ShowCoolFan6832();

            UpdateSourceBinFile();

            string filename = AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\ClosedConfig_CoolFan6832.pfd";
            if (System.IO.File.Exists(filename))
            {
                LoadConfig(filename);
            }
            else
            {
                string strName = Environment.CurrentDirectory + @"\UserConfigFile\DefaultConfig_CoolFan6832.pfd";
                LoadConfig(strName);
            }
        }

        /// <summary>
        /// A click calls the selection handler directly, so clicking an item that is already
        /// selected still reloads its page and settings.
        /// </summary>
        private void tvi_CoolFan_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            tvi_CoolFan_Selected(sender, e);
        }

        private void ShowCoolFan58()
        {
            tabCtrl1.Items.Clear();

            // Zero padding and border, with a zero-height tab, so the one cool fan page fills the
            // tab control with no visible header.
            tabCtrl1.Padding = new Thickness(0);
            tabCtrl1.BorderThickness = new Thickness(0);
            TabItem tabItem = new TabItem();

            m_ucCoolFan58 = new UCCoolFan_58();
            tabItem.Content = m_ucCoolFan58;
            tabItem.Height = 0;

            tabCtrl1.Items.Add(tabItem);

            tabCtrl1.SelectedIndex = 0;
        }

        private void ShowCoolFan6832()
        {
            tabCtrl1.Items.Clear();

            tabCtrl1.Padding = new Thickness(0);
            tabCtrl1.BorderThickness = new Thickness(0);
            TabItem tabItem = new TabItem();

            m_ucCoolFan6832 = new UCCoolFan_6832();
            tabItem.Content = m_ucCoolFan6832;
            tabItem.Height = 0;

            tabCtrl1.Items.Add(tabItem);

            tabCtrl1.SelectedIndex = 0;

            // The handler is attached to the new control instance, so the page can tell the window
            // when its code file changes.
            m_ucCoolFan6832.UpdateBinFileEvent += new UCCoolFan_6832.UpdateBinFileDelegate(UpdateSourceBinFile);
        }

        /// <summary>
        /// Records the index for CompareChipType, reloads the cool fan page for the new chip,
        /// enables or disables real-time reading to suit the chip, and puts the chip name in the
        /// title.
        /// </summary>
        private void cmb_ChipType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int cmbIndex = cmb_ChipType.SelectedIndex;
            m_cmbChipType = cmbIndex;

            string strFile = "";
            string ss = cmb_ChipType.SelectedValue.ToString();

            if (ss == (string)TryFindResource("ChipType1"))//图标0
            {


                if (tvi_Fridge.IsSelected)
                {
                    strFile = @"BingXiangYaSuoJiCode.bin";
                    m_strSourceBinFile = Environment.CurrentDirectory + "\\UserCode\\" + strFile;
                }
                chk_ReadWhileDebug.IsEnabled = true;
            }
            else if (ss == (string)TryFindResource("ChipType5821"))
            {
                if (tvi_CoolFan.IsSelected)
                {
                    CoolFan58_SelectedDoWork();
                    chk_ReadWhileDebug.IsEnabled = true;
                }
            }
            else if (ss == (string)TryFindResource("ChipType6832"))
            {
                if (tvi_CoolFan.IsSelected)
                {
                    CoolFan6832_SelectedDoWork();
                    // The 6832 chip also has the option unchecked, not just disabled.
                    chk_ReadWhileDebug.IsEnabled = false;
                    chk_ReadWhileDebug.IsChecked = false;
                }
            }

            // Keeps the title from "Motor" onward and puts the chip name in front. For example, "X
            // Motor Tool" becomes ss + " Motor Tool". The title must contain "Motor", or IndexOf
            // returns -1 and Substring throws.
            Title = ss + " " + Title.Substring(Title.IndexOf("Motor"));
        }

        private void btn_Download_Click(object sender, RoutedEventArgs e)
        {
            // For cool fan, a chip-specific code file under ./usercode, relative to the current
            // directory, becomes both the source and the write-source bin. For other products the
            // current source bin is written.
            string codeFile = "./usercode/coolingfancode_5821.bin";
            if (tvi_CoolFan.IsSelected)
            {
                string chipType = cmb_ChipType.SelectedValue.ToString();
                if (chipType == (string)TryFindResource("ChipType6832"))
                {
                    codeFile = "./usercode/coolingfancode_6832.bin";
                    UpdateSourceBinFile(codeFile);
                    UpdateWriteSrcBinFile(codeFile);
                }
                else
                {
                    codeFile = "./usercode/coolingfancode_5821.bin";
                    UpdateSourceBinFile(codeFile);
                    UpdateWriteSrcBinFile(codeFile);
                }
            }
            else
            {
                UpdateWriteSrcBinFile(m_strSourceBinFile);
            }

            Download();
        }

        public int Download()
        {
            // m_isDownloadFw pauses device-change handling for the whole load. m_executeType 1
            // tells bw_RunWorkerCompleted to report "Load Finished!".
            m_isDownloadFw = 0x01;
            m_executeType = 0x01;

            progressBar1.Value = 0;
            progressBar1.Foreground = new SolidColorBrush(Color.FromArgb(255, 0x01, 0xd3, 0x28));
            tbl_Status.Text = "Start loading...";

            btnExecuteClick(0);
            return 0;
        }

        /// <summary>
        /// Stores the expected CRC and starts option 2. On completion, CompareCRC sets
        /// m_operationStatus to the comparison result.
        /// </summary>
        public int Verify(ushort srcCrcValue)
        {
            m_srcCrcValue = srcCrcValue;

            m_executeType = 0x02;

            progressBar1.Value = 0;
            progressBar1.Foreground = new SolidColorBrush(Color.FromArgb(255, 0x01, 0xd3, 0x28));
            tbl_Status.Text = "Start verifying...";

            btnExecuteClick(2);
            return 0;
        }

        public void UpdateProgressBar(double value, Brush foreground, string statusText)
        {
            progressBar1.Value = value;
            if (foreground != null)
                progressBar1.Foreground = foreground;
            tbl_Status.Text = statusText;
        }

        private void btn_Debug_Click(object sender, RoutedEventArgs e)
        {
            progressBar1.IsIndeterminate = false;
            progressBar1.Value = 0;
            progressBar1.Foreground = new SolidColorBrush(Color.FromArgb(255, 0x01, 0xd3, 0x28));

            chk_ReadWhileDebug.IsEnabled = false;

            tbl_Status.Text = "Starting...";

            // Copies a new zeroed array over m_displayBuf; len is the smaller length, 37 here. The
            // display therefore shows zeros until new data is read.
            short[] displayData = new short[DISPLAY_XDATA_NUM];

            int len = displayData.Length <= m_displayBuf.Length ? displayData.Length : m_displayBuf.Length;
            Array.Copy(displayData, m_displayBuf, len);
            SetDisplayVal();

            string strFile = m_strSourceBinFile;

            int iRslt = 0;

            //combine into flash buffer
            iRslt = CombineParamToBin(strFile);

            // -1 means the source bin does not exist; any other nonzero value means packing or
            // merging failed.
            if (iRslt != 0)
            {
                if (iRslt == -1)
                    tbl_Status.Text = "Cannot find the file specified.";
                else
                    tbl_Status.Text = "Combine parameters failed.";
                return;
            }

            // The log is written after the merge, because PrintDebugLog uses the address range the
            // merge just set.
            if (menu_PrintDebugLog.IsChecked) PrintDebugLog();

            // A reader thread left running from an earlier session is stopped before a new debug
            // run starts.
            if (m_isRealTimeRead == 0x01)
            {
                if (isReading)
                {
                    displayTimer.Stop();
                    isReading = false;
                    readThread.Abort();//暂停线程
                }
            }
            // Option 1 runs bwDoWork_Debug on the worker thread.
            btnExecuteClick(1);
        }

        /// <summary>
        /// Merges the current parameters into the source bin without starting a device operation.
        /// It returns 0 on success or 1 on any failure, with the cause shown in the status line.
        /// </summary>
        public int UpdateBinFile()
        {
            int iRslt = 0;

            string strFile = m_strSourceBinFile;

            //combine into flash buffer
            iRslt = CombineParamToBin(strFile);

            if (iRslt != 0)
            {
                if (iRslt == -1)
                    tbl_Status.Text = "Cannot find the file specified.";
                else
                    tbl_Status.Text = "Combine parameters failed.";
                return 0x01;
            }

            return iRslt;
        }

        /// <summary>
        /// Sets the write bin to the source bin and returns the library result of handing that file
        /// to DLL_GPLB32DownloaderGetNandID.
        /// </summary>
        private int ExecuteDebugOperation()
        {
            int iRslt = 0;
    
            m_strWriteBinFile = m_strSourceBinFile;
            byte[] devMtpParam = new byte[10];
            iRslt = DllWriterAPI.DLL_GPLB32DownloaderGetNandID(m_strSourceBinFile, devMtpParam); 

            return iRslt;
        }

        private int ExecuteDebugOpt(byte byDebugMode)
        {
            int iRslt = 1;

            iRslt = CreateDebugOrDwnFile(byDebugMode);
            if (iRslt != 0)
                return iRslt;
            return 0;
        }

        private int CreateDebugOrDwnFile(byte byDebugMode)
        {
            int iRslt = 0;
            return iRslt;
        }

        /// <summary>
        /// In fact, the thread created in the follow function is Non-foreground thread.
        /// </summary>
        public void btnExecuteClick(int option)
        {
            // For each device entry, a finished state is turned back into ready, and the worker is
            // started with the option after the entry is marked WS_DOINGTASK. Any entry that is
            // not ready stops the method before a worker starts.
            int iRslt = 0;

            for (int i = 0; i < m_DevList.Count; i++)
            {
                iRslt = 0;

                string strDevSN = m_DevList.ElementAt(i).m_strDevSN;

                if (m_DevList.ElementAt(i).DevWorkState == CDevListItemData.WORKER_STATE.WS_ENDEDTASK)
                    m_DevList.ElementAt(i).DevWorkState = CDevListItemData.WORKER_STATE.WS_READY;

                if (!(m_DevList.ElementAt(i).DevWorkState == CDevListItemData.WORKER_STATE.WS_READY))
                    return;


                m_DevList.ElementAt(i).DevWorkState = CDevListItemData.WORKER_STATE.WS_DOINGTASK;

                // option reaches bw_DoWork as e.Argument: 0 download, 1 debug, 2 verify.
                bw.RunWorkerAsync(option);
            }

            // If no worker was started, for example with an empty device list, the mode flags are
            // cleared at once because bw_RunWorkerCompleted will not run.
            if (!bw.IsBusy) { m_isDownloadFw = 0x00; m_executeType = 0x00; }
        }

        /// <summary>
        /// Stops a debug run and restores the idle buttons. With real-time reading on, it only
        /// stops the reader and issues the two reset writes. Otherwise it halts the CPU, reads its
        /// status and the display data, then issues the reset writes; the first failing step stops
        /// the sequence with a status message.
        /// </summary>
        private void btn_Stop_Click(object sender, RoutedEventArgs e)
        {
            progressBar1.IsIndeterminate = false;
            progressBar1.Value = 0;

            EnableDownloadButton(true);
            EnableDebugButton(true);
            btn_Stop.IsEnabled = false;

            if (cmb_ChipType.SelectedValue.ToString() == (string)TryFindResource("ChipType6832"))
            {
                chk_ReadWhileDebug.IsEnabled = false;
            }
            else
            {
                chk_ReadWhileDebug.IsEnabled = true;
            }

            // The motor counts as stopped, so the next debug run does not halt the CPU first.
            m_isMotorStop = 0x01;
            tbl_Status.Text = "Stop!";

            int iRslt = 0;
            int iAdd;
            byte bHigh, bLen;
            DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();
            g_PreReg.dwRegAddr = new UInt32[100];
            g_PreReg.dwRegVal = new UInt32[100];
            // The reader thread halts and runs the CPU on its own passes. Here the timer is
            // stopped, the thread is asked to end, and the writes SoftReset and HardReset use are
            // issued.
            if (m_isRealTimeRead == 0x01)
            {
                displayTimer.Stop();
                isReading = false;

                g_PreReg.byRegisterNum = 1;
                iAdd = 0xFDFE;
                bHigh = 0x00;
                bLen = 0x00;
                iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);

                g_PreReg.byRegisterNum = 1;
                iAdd = 0xFDFF;
                bHigh = 0x00;
                bLen = 0x00;
                iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
            }
            else
            {
                try
                {
                    #region Halt the CPU
                    // Same write as CPUHalt.
                    g_PreReg.byRegisterNum = 1;
                    iAdd = 0xFD00;
                    bHigh = 0x00;
                    bLen = 0x01;
                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
                    if (iRslt != 0) { tbl_Status.Text = "Halt Failed!"; return; }

                    #endregion

                    #region Read CPU Status
                    iAdd = 0xFD03;
                    bHigh = 0x02;
                    bLen = 0x01;
                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
                    // Like CheckCPUStatus, a first register value of 0x10 means halted.
                    if (g_PreReg.dwRegVal[0] == 0x10) m_isHalt = 0x01; else m_isHalt = 0x00;
                    #endregion

                    #region Read Debug Data
                    // Same 37-value read as ReadXData. On failure the method returns before
                    // m_displayBuf is touched.
                    g_PreReg.byRegisterNum = DISPLAY_XDATA_NUM;
                    bHigh = 0x13;
                    bLen = 0x00;
                    iAdd = 0xFD28;
                    g_PreReg.dwRegAddr[0] = DISPLAY_XDATA_START_ADDR;
                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
                    if (iRslt != 0) { tbl_Status.Text = "Read Data Failed!"; return; }

                    for (int i = 0; i < DISPLAY_XDATA_NUM; i++)
                    {
                        m_displayBuf[i] = (short)g_PreReg.dwRegVal[i];
                    }
                    // With real-time reading off, the timer refreshes the display once while
                    // m_isHalt is 0x01 and then stops itself.
                    displayTimer.Start();
                    #endregion

                    #region Run the CPU

                    // Soft reset, then hard reset, using the writes of SoftReset and HardReset.
                    g_PreReg.byRegisterNum = 1;
                    iAdd = 0xFDFE;
                    bHigh = 0x00;
                    bLen = 0x00;
                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
                    if (iRslt != 0) { tbl_Status.Text = "Soft Reset Failed!"; return; }

                    g_PreReg.byRegisterNum = 1;
                    iAdd = 0xFDFF;
                    bHigh = 0x00;
                    bLen = 0x00;
                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
                    if (iRslt != 0) { tbl_Status.Text = "Hard Reset Failed!"; return; }
                    #endregion
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    // Marks the first device ended, so a new operation can be started on it.
                    m_DevList.ElementAt(0).DevWorkState = CDevListItemData.WORKER_STATE.WS_ENDEDTASK;
                }
            }
        }

        /// <summary>
        /// Sets the running state of the buttons, starts the reader thread and timer when real-time
        /// reading is on, then lets the CPU run. CheckCPUStatus runs only if the run command
        /// succeeded.
        /// </summary>
        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            int iRslt = 0;

            StatusAfterRun();

            if (m_isRealTimeRead == 0x01)
            {
                isReading = true;

                readThread = new Thread(new ParameterizedThreadStart(RThreadHandle));
                readThread.Start();

                displayTimer.Start();
            }

            iRslt = FreeRun();
            if (iRslt != 0) { return; }

            iRslt = CheckCPUStatus();
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            StatusAfterStop();

            int iRslt = 0;

            // Retrive update variables value in RAM emdedded in Program          
            if (m_isRealTimeRead == 0x01 && isReading)
            {
                // The reader thread is aborted here and not left to finish its pass, so no new
                // read overlaps the halt below.
                displayTimer.Stop();
                isReading = false;
                readThread.Abort(); //暂停线程
            }

            // Halts the CPU, records the halt status, reads the 37 display values and refreshes
            // the display. A failed halt or read leaves the display unchanged.
            iRslt = CPUHalt();
            if (iRslt != 0) { tbl_Status.Text = "Halt Failed!"; return; }

            iRslt = CheckCPUStatus();
            if (iRslt == 0x10) m_isHalt = 0x01; else m_isHalt = 0x00;

            iRslt = ReadXData();
            if (iRslt != 0) { tbl_Status.Text = "Read Data Failed!"; return; }

            SetDisplayVal();
        }

        /// <summary>
        /// Returns the buttons to the idle state, stops real-time reading, then halts, reads status
        /// and data, refreshes the display, and issues a soft and then a hard reset. A failed halt
        /// only sets the status text and the sequence continues; a failed reset ends it.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            StatusAfterReset();
            if (m_isRealTimeRead == 0x01 && isReading)
            {
                displayTimer.Stop();
                isReading = false;
                readThread.Abort();//暂停线程
            }

            int iRslt = 0;

            iRslt = CPUHalt();
            if (iRslt != 0) { tbl_Status.Text = "Halt Failed!"; }

            iRslt = CheckCPUStatus();
            if (iRslt == 0x10) m_isHalt = 0x01; else m_isHalt = 0x00;

            iRslt = ReadXData();
            // On a failed read, the buffer is cleared so the display shows zeros and not stale
            // values.
            if (iRslt != 0)
            {
                Array.Clear(m_displayBuf, 0, m_displayBuf.Length);
                tbl_Status.Text = "Read Data Failed!";
            }

            // The 6832 cool fan page is also told to refresh with its own arguments.
            if (tvi_CoolFan.IsSelected)
            {
                if (cmb_ChipType.SelectedValue.ToString() == (string)TryFindResource("ChipType6832"))//图标0
                {
                    m_ucCoolFan6832.DisplayValue(0x3F00, 11);
                }
            }

            SetDisplayVal();

            iRslt = SoftReset();
            if (iRslt != 0) { tbl_Status.Text = "Soft Reset Failed!"; return; }

            iRslt = HardReset();
            if (iRslt != 0) { tbl_Status.Text = "Hard Reset Failed!"; return; }
        }

        /// <summary>
        /// Reads the two values the 5821 cool fan display uses, with single reads from 0xC0 and
        /// 0xC1, into m_displayBuf[0] and [1]. The results are ORed, so any failure gives a nonzero
        /// result, and both slots are written either way.
        /// </summary>
        private int ReadCurSpeed_CoolFan58()
        {
            int iRslt = 0;
            DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();//
            g_PreReg.dwRegAddr = new UInt32[100];
            g_PreReg.dwRegVal = new UInt32[100];

            byte bHigh = 0x02;
            byte bLen = 0x00;


            int iAdd = 0xFD28;
            g_PreReg.dwRegAddr[0] = 0xC0;
            g_PreReg.byRegisterNum = 1;
            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
            m_displayBuf[0] = (short)g_PreReg.dwRegVal[0];

            g_PreReg.dwRegAddr[0] = 0xC1;
            g_PreReg.byRegisterNum = 1;
            iRslt |= DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
            m_displayBuf[1] = (short)g_PreReg.dwRegVal[0];

            return iRslt;
        }

        private int ReadXData()
        {
            int iRslt = 0;

            DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();//
            g_PreReg.dwRegAddr = new UInt32[100];
            g_PreReg.dwRegVal = new UInt32[100];

            // Only dwRegAddr[0] is set to the start address, while byRegisterNum asks for 37
            // values. They are read back from dwRegVal[0..36] and truncated to short, and only
            // when the call succeeded.
            g_PreReg.byRegisterNum = DISPLAY_XDATA_NUM;
            byte bHigh = 0x13;
            byte bLen = 0x00;

            int iAdd = 0xFD28;
            g_PreReg.dwRegAddr[0] = DISPLAY_XDATA_START_ADDR;
            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, iAdd);
            //Dump to buffer

            if (iRslt == 0)
            {
                for (int i = 0; i < DISPLAY_XDATA_NUM; i++)
                {
                    m_displayBuf[i] = (short)g_PreReg.dwRegVal[i];
                }
            }

            return iRslt;
        }

        /// <summary>
        /// Write to 0xFD00 with length 2, returning the library result.
        /// </summary>
        private int FreeRun()
        {
            int iRslt = 0;

            DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
            g_PreReg.dwRegAddr = new UInt32[100];
            g_PreReg.dwRegVal = new UInt32[100];

            g_PreReg.byRegisterNum = 1;
            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, 0x00, 0x02, 0xFD00);

            return iRslt;
        }

        /// <summary>
        /// Write to 0xFD00 with length 1, returning the library result.
        /// </summary>
        private int CPUHalt()
        {
            int iRslt = 0;

            DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
            g_PreReg.dwRegAddr = new UInt32[100];
            g_PreReg.dwRegVal = new UInt32[100];

            g_PreReg.byRegisterNum = 1;
            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, 0x00, 0x01, 0xFD00);
            return iRslt;
        }

        /// <summary>
        /// Returns the first register value read with bHigh 0x02 from 0xFD03, not the library
        /// result code. Callers treat 0x10 as halted. If the call fails, the value is whatever
        /// dwRegVal[0] holds, which is 0 unless the library wrote to it.
        /// </summary>
        private int CheckCPUStatus()
        {
            int iRslt = 0;

            DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
            g_PreReg.dwRegAddr = new UInt32[100];
            g_PreReg.dwRegVal = new UInt32[100];

            g_PreReg.byRegisterNum = 1;
            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, 0x02, 0x01, 0xFD03);
            iRslt = (int)g_PreReg.dwRegVal[0];
            return iRslt;
        }

        /// <summary>
        /// Write to 0xFDFE with length 0, returning the library result.
        /// </summary>
        private int SoftReset()
        {
            int iRslt = 0;

            DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
            g_PreReg.dwRegAddr = new UInt32[100];
            g_PreReg.dwRegVal = new UInt32[100];

            g_PreReg.byRegisterNum = 1;
            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, 0x00, 0x00, 0xFDFE);
            return iRslt;
        }

        /// <summary>
        /// Write to 0xFDFF with length 0, returning the library result.
        /// </summary>
        private int HardReset()
        {
            int iRslt = 0;

            DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();//g_PreReg
            g_PreReg.dwRegAddr = new UInt32[100];
            g_PreReg.dwRegVal = new UInt32[100];
            g_PreReg.byRegisterNum = 1;

            iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, 0x00, 0x00, 0xFDFF);
            return iRslt;
        }

        /// <summary>
        /// Sets the debug, run, stop and reset buttons together, dimming each disabled one to
        /// CTRL_DIS_OPACITY.
        /// </summary>
        private void EnableToolbarDebugButton(bool isBtnDebugEnable, bool isBtnRunEnable, bool isBtnStopEnable, bool isBtnResetEnable)
        {
            EnableDebugButton(isBtnDebugEnable);
            btnRun.IsEnabled = isBtnRunEnable;
            btnRun.Opacity = isBtnRunEnable ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
            btn_Stop.IsEnabled = isBtnStopEnable;
            btn_Stop.Opacity = isBtnStopEnable ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
            EnableResetButton(isBtnResetEnable);
        }

        /// <summary>
        /// Disabled buttons are drawn at 0.4 opacity and enabled ones at full opacity.
        /// </summary>
        private void EnableDownloadButton(bool isEnabled)
        {
            btn_Download.IsEnabled = isEnabled;
            btn_Download.Opacity = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
        }

        private void EnableDebugButton(bool isEnabled)
        {
            btn_Debug.IsEnabled = isEnabled;
            btn_Debug.Opacity = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
        }

        private void EnableResetButton(bool isEnabled)
        {
            btnReset.IsEnabled = isEnabled;
            btnReset.Opacity = isEnabled ? CTRL_EN_OPACITY : CTRL_DIS_OPACITY;
        }

        private void EnableOldDebugButton(bool isBtnDownloadEnable, bool isBtnDebugEnable, bool isBtnStopEnable)
        {
            btn_Download.IsEnabled = isBtnDownloadEnable;
            btn_Debug.IsEnabled = isBtnDebugEnable;
            btn_Stop.IsEnabled = isBtnStopEnable;
        }

        private void StatusAfterDebug()
        {
            progressBar1.IsIndeterminate = true;

            chk_ReadWhileDebug.IsEnabled = false;

            m_isMotorStop = 0x00;
            tbl_Status.Text = "Debugging...";
            EnableResetButton(true);
        }

        /// <summary>
        /// While the CPU runs, only stop and reset stay enabled.
        /// </summary>
        private void StatusAfterRun()
        {
            progressBar1.IsIndeterminate = true;

            tbl_Status.Text = "Running...";

            EnableToolbarDebugButton(false, false, true, true);
        }

        /// <summary>
        /// After a stop, debug, run and reset are enabled again and stop is disabled.
        /// </summary>
        private void StatusAfterStop()
        {
            progressBar1.IsIndeterminate = false;
            progressBar1.Value = 0;

            tbl_Status.Text = "Stop!";

            EnableToolbarDebugButton(true, true, false, true);
        }

        /// <summary>
        /// m_isMotorStop 0x01 means the next debug run skips the initial halt. Download and debug
        /// are enabled again.
        /// </summary>
        private void StatusAfterReset()
        {
            m_isMotorStop = 0x01;
            progressBar1.IsIndeterminate = false;
            progressBar1.Value = 0;

            if (cmb_ChipType.SelectedValue.ToString() == (string)TryFindResource("ChipType6832"))
            {
                chk_ReadWhileDebug.IsEnabled = false;
            }
            else
            {
                chk_ReadWhileDebug.IsEnabled = true;
            }

            tbl_Status.Text = "Reset!";

            EnableDownloadButton(true);
            EnableDebugButton(true);
        }

        /// <summary>
        /// Reader thread body, looping every 200 ms while isReading is set. Each pass halts the
        /// CPU, records whether it halted, reads the display values for the current motor type,
        /// then runs the CPU and records the status again. m_isHalt is shared with timer_Tick on
        /// the UI thread.
        /// </summary>
        private void RThreadHandle(object obj)
        {
            // isReading is checked only at the top of each pass, so clearing it ends the loop
            // after at most one more pass.
            while (isReading)
            {
                Thread.Sleep(200);
                int iRslt = 0;

                ushort wAddr;
                byte bHigh, bLen;
                DllWriterAPI.S_PreRegStruct g_PreReg = new DllWriterAPI.S_PreRegStruct();//
                g_PreReg.dwRegAddr = new UInt32[100];
                g_PreReg.dwRegVal = new UInt32[100];

                // Read CPU Halt Status
                try
                {
                    // Same halt write as CPUHalt, followed by the status read CheckCPUStatus uses.
                    g_PreReg.byRegisterNum = 1;

                    wAddr = 0xFD00;
                    bHigh = 0x00;
                    bLen = 0x01;

                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, wAddr);

                    wAddr = 0xFD03;
                    bHigh = 0x02;
                    bLen = 0x01;
                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, wAddr);
                    if (g_PreReg.dwRegVal[0] == 0x10) m_isHalt = 0x01; else m_isHalt = 0x00;

                    // The 5821 cool fan needs only two values; other products read all 37.
                    if (m_byMotorType == 0x0B)//added for coolfan control
                    {
                        ReadCurSpeed_CoolFan58();
                    }
                    else
                        ReadXData();

                    // Run CPU

                    g_PreReg.byRegisterNum = 1;

                    // Same run write as FreeRun, followed by another status read, so m_isHalt
                    // reflects the state after the run command.
                    wAddr = 0xFD00;
                    bHigh = 0x00;
                    bLen = 0x02;
                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, wAddr);

                    wAddr = 0xFD03;
                    bHigh = 0x02;
                    bLen = 0x01;
                    iRslt = DllWriterAPI.DLL_GPL32DownloadWriteData(ref g_PreReg, bHigh, bLen, wAddr);

                    if (g_PreReg.dwRegVal[0] == 0x10) m_isHalt = 0x01; else m_isHalt = 0x00;
                }
                catch { }
            }
        }

        /// <summary>
        /// Refreshes the display only while m_isHalt is 0x01, meaning the last status read reported
        /// a halted CPU.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            if (m_isHalt == 0x00)
            {
                return;
            }
            else
            {
                SetDisplayVal();

                // Without real-time reading, the timer serves as a one-shot refresh and stops
                // after the first update.
                if (m_isRealTimeRead == 0x00)
                    displayTimer.Stop();
            }
        }
        /// <summary>
        /// Data widget begin ---------------------------------------------------------------------------------------------
        /// </summary>
        private void SetDisplayVal()//调试数据显示
        {
            // Motor type 0x0B goes to the 5821 cool fan page; any other type goes to the common
            // display page.
            if (m_byMotorType == 0x0B)
            {
                SetDisplayVal_CoolFan58();
            }
            else
            {
                SetDisplayVal_Common();
            }
        }

        /// <summary>
        /// Decodes m_displayBuf into the 22 values the common display shows. Most values join two
        /// buffer slots as high and low byte; a few are single signed bytes or raw slots. Slots 22
        /// to 36 of MtpParam stay 0.
        /// </summary>
        private void SetDisplayVal_Common()//调试数据显示
        {
            short[] MtpParam = new short[DISPLAY_XDATA_NUM];
            byte tempH;
            byte tempL;
            // Slots 0, 1 and 14 are treated as signed bytes: a raw 0xFF becomes -1.
            MtpParam[0] = (sbyte)m_displayBuf[0];
            MtpParam[1] = (sbyte)m_displayBuf[1];
            // Each pair forms a 16-bit value, high slot first. Slots 2 = 0x01 and 3 = 0x2C give
            // 0x012C, which is 300.
            tempH = (byte)m_displayBuf[2];
            tempL = (byte)m_displayBuf[3];
            MtpParam[2] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[4];
            tempL = (byte)m_displayBuf[5];
            MtpParam[3] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[6];
            tempL = (byte)m_displayBuf[7];
            MtpParam[4] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[8];
            tempL = (byte)m_displayBuf[9];
            MtpParam[5] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[10];
            tempL = (byte)m_displayBuf[11];
            MtpParam[6] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[12];
            tempL = (byte)m_displayBuf[13];
            MtpParam[7] = (short)((tempH << 8) | tempL);
            MtpParam[8] = (sbyte)m_displayBuf[14];
            tempH = (byte)m_displayBuf[15];
            tempL = (byte)m_displayBuf[16];
            MtpParam[9] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[17];
            tempL = (byte)m_displayBuf[18];
            MtpParam[10] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[19];
            tempL = (byte)m_displayBuf[20];
            MtpParam[11] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[21];
            tempL = (byte)m_displayBuf[22];
            MtpParam[12] = (short)((tempH << 8) | tempL);
            // Slots 23, 24, 35 and 36 are copied unchanged as 16-bit values.
            MtpParam[13] = m_displayBuf[23];
            MtpParam[14] = m_displayBuf[24];
            tempH = (byte)m_displayBuf[25];
            tempL = (byte)m_displayBuf[26];
            MtpParam[15] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[27];
            tempL = (byte)m_displayBuf[28];
            MtpParam[16] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[29];
            tempL = (byte)m_displayBuf[30];
            MtpParam[17] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[31];
            tempL = (byte)m_displayBuf[32];
            MtpParam[18] = (short)((tempH << 8) | tempL);
            tempH = (byte)m_displayBuf[33];
            tempL = (byte)m_displayBuf[34];
            MtpParam[19] = (short)((tempH << 8) | tempL);
            MtpParam[20] = m_displayBuf[35];
            MtpParam[21] = m_displayBuf[36];

            m_ucDisplay.SetDisplayVal(MtpParam);
        }

        private void SetDisplayVal_CoolFan58()
        {
            // The 5821 page receives the raw buffer; with the 5821 reader, only slots 0 and 1
            // change between reads.
            m_ucCoolFan58.SetDisplayVal(m_displayBuf);
        }

        /// <summary>
        /// Data widget end ---------------------------------------------------------------------------------------------
        /// </summary>
        private bool SetWriteAddrToIniFile(ushort wAddr)
        {
            // Writes the address as four hex digits, with a 0x prefix under Step 3 and without one
            // under Step 4. For example, 0x02DB becomes "0x02DB" and "02DB". Only the second
            // write's result is returned.
            string strProFile = AppDomain.CurrentDomain.BaseDirectory + @"conf\NewAutoDebugMTP.conf";
            bool r = CommonFunc.WritePrivateProfileString("Step 3", "Address", string.Format("0x{0:s}", wAddr.ToString("X4")), strProFile);
            r = CommonFunc.WritePrivateProfileString("Step 4", "Address", wAddr.ToString("X4"), strProFile);
            return r;
        }
        ///<summary>
        ///update source bin file, use in : control btn update bin file, Download method 
        /// </summary>
        public bool UpdateSourceBinFile(string binFileName)
        {
            // Changes only the path; the file is not checked here, and CombineParamToBin returns
            // -1 later if it is missing.
            m_strSourceBinFile = binFileName;
            return true;
        }
        /// <summary>
        /// update Write Source bin file,  use in: Control Btn Download, Download Method
        /// </summary>
        /// <param name="binFileName"></param>
        /// <returns></returns>
        public bool UpdateWriteSrcBinFile(string binFileName)
        {
            // The path given here is the file bwDoWork_Download and bwDoWork_Verify hand to the
            // library.
            m_strWriteSrcBinFile = binFileName;
            return true;
        }

        /// <summary>
        /// Writes log\PrintDebug.log under the current directory, overwriting any earlier log. It
        /// has one line per flash-buffer byte, addressed from startAddr.
        /// </summary>
        private void PrintDebugLog()
        {
            string strFile = Environment.CurrentDirectory + @"\log\PrintDebug.log";
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            System.IO.StreamWriter file = new System.IO.StreamWriter(strFile, false);

            int address = startAddr;
            // By default, all 512 bytes are listed (indices 0 to 511).
            int length = m_byFlashBuf.Length - 1;
            //for Fridge
            if (tvi_Fridge.IsSelected)
            {
                // For the fridge, only its range is listed: 0x3F01 - 0x3E00 = 257, so 258 lines
                // from 0x3E00 to 0x3F01.
                length = endAddr - startAddr;
            }
            file.WriteLine("address    value");
            file.WriteLine("-----------------");
            for (int i = 0; i <= length; i++)
            {
                file.WriteLine("[0x" + address.ToString("X") + "] = 0x" + m_byFlashBuf[i].ToString("X2"));
                address++;
            }

            file.Close();
        }

        /// <summary>
        /// Returns -1 when the bin file is missing; otherwise it returns the result of the merge
        /// overload, given the file's length.
        /// </summary>
        private int CombineParamToBin(string strBinFile)
        {
            int ret;

            if (!File.Exists(strBinFile))
            {
                return -1;
            }

            long fileLength = new System.IO.FileInfo(strBinFile).Length;

            /*combine into flash buffer*/
            ret = CombineParamToBin(strBinFile, fileLength);

            return ret;
        }

        /// <summary>
        /// Packs the current product's parameters into m_byFlashBuf and sets the address range. It
        /// then overwrites that range of the bin file and writes a separate debug image. It returns
        /// 0 on success, -2 when packing fails, and 1 when any file step throws. If neither product
        /// is selected, nothing is packed and the previous range is used.
        /// </summary>
        private int CombineParamToBin(string strBinFile, long fileSize)
        {
            int ret = 0;
            /*4.6 start to combine the parameter to buffer*/

            if (tvi_Fridge.IsSelected)
            {
                ret = CombineFridgeParamToBin();
                startAddr = START_ADDR_FRIDGE;
                endAddr = END_ADDR_FRIDGE;
            }
            else if (tvi_CoolFan.IsSelected)
            {
                string chipTypeString = cmb_ChipType.SelectedValue.ToString();
                if (chipTypeString == (string)TryFindResource("ChipType6832"))
                {
                    ret = CombineCoolFanParamToBin_6832();
                    startAddr = START_ADDR_COOLFAN_6832;
                    endAddr = END_ADDR_COOLFAN_6832;
                }
                else
                {
                    ret = CombineCoolFanParamToBin_58();
                    startAddr = START_ADDR_COOLFAN_58;
                    endAddr = END_ADDR_COOLFAN_58;
                }
            }

            // Any nonzero packing result is reported as -2, which btn_Debug_Click and
            // UpdateBinFile show as "Combine parameters failed."
            if (ret != 0)
            {
                return -2;
            }

            // The buffer has the file's length, so the merged file keeps its size.
            byte[] aa = new byte[fileSize];
            try
            {
                FileStream filesteam = new FileStream(strBinFile, FileMode.Open);
                BinaryReader Reader = new BinaryReader(filesteam);


                Reader.Read(aa, 0, aa.Length);

                int tmpaddr = startAddr;

                //for fridge
                int tmplength = m_byFlashBuf.Length;
                // tmplength is the last offset of the range: 0xFF for the 5821 cool fan, 0x1FF for
                // the 6832, 0x101 for the fridge.
                tmplength = endAddr - startAddr;
                for (int i = 0; i <= tmplength; i++)
                {
                    // The file must be at least endAddr + 1 bytes long. A shorter file makes this
                    // index throw, which the catch below turns into result 1.
                    aa[tmpaddr + i] = m_byFlashBuf[i];
                }

                Reader.Close();//读二进制文件
                filesteam.Close();


                // FileMode.Create truncates the source bin and writes the merged bytes back in
                // place.
                filesteam = new FileStream(strBinFile, FileMode.Create);
                BinaryWriter Writer = new BinaryWriter(filesteam);
                Writer.Write(aa);
                Writer.Close();//写二进制文件
                filesteam.Close();


                //for debugger data widget
                byte[] bb = new byte[512];

                // The debug image is 256 bytes for motor type 0x0B and 512 bytes otherwise.
                if (m_byMotorType == 0x0B)
                {
                    bb = new byte[256];
                }

                // The image starts with the parameter block and continues with the file bytes that
                // follow the range, stopping where the file ends. For the fridge, bytes 0 to 257
                // come from m_byFlashBuf and 258 to 511 from the file after 0x3F01. For the 5821
                // cool fan, all 256 bytes come from the block.
                for (int i = 0; i < bb.Length; i++)
                {
                    if (i >= bb.Length || i >= aa.Length - tmpaddr)
                    {
                        break;
                    }
                    else if (i <= tmplength)
                    {
                        bb[i] = m_byFlashBuf[i];
                    }
                    else
                    {
                        bb[i] = aa[tmpaddr + i];
                    }
                }


                // The debug image always goes to the same fixed file, UserCode\FU68XXDebug.bin,
                // under the base directory.
                string strFile = AppDomain.CurrentDomain.BaseDirectory + @"UserCode\FU68XXDebug.bin";

                filesteam = new FileStream(strFile, FileMode.Create);
                Writer = new BinaryWriter(filesteam);
                Writer.Write(bb);
                Writer.Close();
                filesteam.Close();
            }
            catch (Exception e1)
            {
                // Errors are shown here and not rethrown, so the caller sees only the result 1.
                MessageBox.Show(e1.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Fills m_byFlashBuf offsets 0x000 to 0x101, exactly the 258 bytes of the fridge range,
        /// from m_csFridgeParam. Sixteen-bit values are stored high byte first, and each converted
        /// one calls its formula once per byte. It always returns 0.
        /// </summary>
        private int CombineFridgeParamToBin()
        {
            CSFridge csPara = m_csFridgeParam;

            // Some converted values take a single byte. Raw settings such as FocTrgdly are stored
            // as they are.
            m_byFlashBuf[0x0000] = formula.CalcHwAdcRef(csPara.HwAdcRef);
            m_byFlashBuf[0x0001] = formula.CalcPwmDeadTime(csPara.PwmDeadTime);
            m_byFlashBuf[0x0002] = formula.CalcMinWindTime(csPara.PwmFre, csPara.MinWindTime);
            m_byFlashBuf[0x0003] = csPara.FocTrgdly;
            m_byFlashBuf[0x0004] = csPara.PwmLevelMode;
            m_byFlashBuf[0x0005] = csPara.ShuntResisterMode;
            m_byFlashBuf[0x0006] = csPara.IPMState;
            m_byFlashBuf[0x0007] = csPara.CwCcw;
            m_byFlashBuf[0x0008] = csPara.EstimateAlgorithm;
            m_byFlashBuf[0x0009] = csPara.TailWindMode;
            // Example of the byte order: a TailWindTime of 0x01F4 puts 0x01 at 0x0A and 0xF4 at
            // 0x0B.
            m_byFlashBuf[0x000A] = (byte)(csPara.TailWindTime >> 8);
            m_byFlashBuf[0x000B] = (byte)(csPara.TailWindTime);

            m_byFlashBuf[0x000C] = (byte)(formula.CalcSpeedKlpfWind(csPara.SpdKlpfWind, csPara.PwmFre) >> 8);
            m_byFlashBuf[0x000D] = (byte)(formula.CalcSpeedKlpfWind(csPara.SpdKlpfWind, csPara.PwmFre));
            m_byFlashBuf[0x000E] = (byte)(formula.CalcObswKpGainWind(csPara.AtoBwWind, (double)csPara.MotorBaseSpd, (double)csPara.N) >> 8);
            m_byFlashBuf[0x000F] = (byte)(formula.CalcObswKpGainWind(csPara.AtoBwWind, (double)csPara.MotorBaseSpd, (double)csPara.N));
            m_byFlashBuf[0x0010] = (byte)(formula.CalcObswKiGainWind(csPara.AtoBwWind, csPara.PwmFre, (double)csPara.MotorBaseSpd, (double)csPara.N) >> 8);
            m_byFlashBuf[0x0011] = (byte)(formula.CalcObswKiGainWind(csPara.AtoBwWind, csPara.PwmFre, (double)csPara.MotorBaseSpd, (double)csPara.N));
            m_byFlashBuf[0x0012] = (byte)(formula.CalcObswKpGainCcwWind(csPara.AtoBwCcwWind, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0013] = (byte)(formula.CalcObswKpGainCcwWind(csPara.AtoBwCcwWind, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0014] = (byte)(formula.CalcObswKiGainCcwWind(csPara.AtoBwCcwWind, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0015] = (byte)(formula.CalcObswKiGainCcwWind(csPara.AtoBwCcwWind, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0016] = (byte)(formula.CalcAlignFirstAngle(csPara.AlignFirstAngle) >> 8);
            m_byFlashBuf[0x0017] = (byte)(formula.CalcAlignFirstAngle(csPara.AlignFirstAngle));
            m_byFlashBuf[0x0018] = (byte)(formula.CalcAlignSecondAngle(csPara.AlignSecondAngle) >> 8);
            m_byFlashBuf[0x0019] = (byte)(formula.CalcAlignSecondAngle(csPara.AlignSecondAngle));
            // Current-related values are converted with the shunt resistor, amplifier gain and ADC
            // reference, so changing any of those three changes every current entry.
            m_byFlashBuf[0x001A] = (byte)(formula.CalcIQAlign(csPara.IQAlign, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x001B] = (byte)(formula.CalcIQAlign(csPara.IQAlign, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x001C] = (byte)(csPara.AlignTime >> 8);
            m_byFlashBuf[0x001D] = (byte)(csPara.AlignTime);
            m_byFlashBuf[0x001E] = (byte)(formula.CalcDQAlignKp(csPara.DQAlignKp) >> 8);
            m_byFlashBuf[0x001F] = (byte)(formula.CalcDQAlignKp(csPara.DQAlignKp));
            m_byFlashBuf[0x0020] = (byte)(formula.CalcDQAlignKi(csPara.DQAlignKi) >> 8);
            m_byFlashBuf[0x0021] = (byte)(formula.CalcDQAlignKi(csPara.DQAlignKi));
            m_byFlashBuf[0x0022] = (byte)(formula.CalcIQStart(csPara.IQStart, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x0023] = (byte)(formula.CalcIQStart(csPara.IQStart, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x0024] = (byte)(formula.CalcDQStartKp(csPara.DQStartKp) >> 8);
            m_byFlashBuf[0x0025] = (byte)(formula.CalcDQStartKp(csPara.DQStartKp));
            m_byFlashBuf[0x0026] = (byte)(formula.CalcDQStartKi(csPara.DQStartKi) >> 8);
            m_byFlashBuf[0x0027] = (byte)(formula.CalcDQStartKi(csPara.DQStartKi));
            m_byFlashBuf[0x0028] = (csPara.MotorOmegaRampAcc);
            m_byFlashBuf[0x0029] = (byte)(formula.CalcMotorOmegaAccMin(csPara.MotorOmegaAccMin, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x002A] = (byte)(formula.CalcMotorOmegaAccMin(csPara.MotorOmegaAccMin, csPara.MotorBaseSpd));
            m_byFlashBuf[0x002B] = (byte)(formula.CalcMotorOmegaAccEnd(csPara.MotorOmegaAccEnd, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x002C] = (byte)(formula.CalcMotorOmegaAccEnd(csPara.MotorOmegaAccEnd, csPara.MotorBaseSpd));
            // Seven observer gain pairs, one per AtoBw1 to AtoBw7, take four bytes each, filling
            // 0x2D to 0x48 (7 × 4 = 28 bytes).
            m_byFlashBuf[0x002D] = (byte)(formula.CalcObswKpGain(csPara.AtoBw1, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x002E] = (byte)(formula.CalcObswKpGain(csPara.AtoBw1, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x002F] = (byte)(formula.CalcObswKiGain(csPara.AtoBw1, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0030] = (byte)(formula.CalcObswKiGain(csPara.AtoBw1, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0031] = (byte)(formula.CalcObswKpGain(csPara.AtoBw2, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0032] = (byte)(formula.CalcObswKpGain(csPara.AtoBw2, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0033] = (byte)(formula.CalcObswKiGain(csPara.AtoBw2, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0034] = (byte)(formula.CalcObswKiGain(csPara.AtoBw2, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0035] = (byte)(formula.CalcObswKpGain(csPara.AtoBw3, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0036] = (byte)(formula.CalcObswKpGain(csPara.AtoBw3, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0037] = (byte)(formula.CalcObswKiGain(csPara.AtoBw3, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0038] = (byte)(formula.CalcObswKiGain(csPara.AtoBw3, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0039] = (byte)(formula.CalcObswKpGain(csPara.AtoBw4, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x003A] = (byte)(formula.CalcObswKpGain(csPara.AtoBw4, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x003B] = (byte)(formula.CalcObswKiGain(csPara.AtoBw4, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x003C] = (byte)(formula.CalcObswKiGain(csPara.AtoBw4, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x003D] = (byte)(formula.CalcObswKpGain(csPara.AtoBw5, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x003E] = (byte)(formula.CalcObswKpGain(csPara.AtoBw5, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x003F] = (byte)(formula.CalcObswKiGain(csPara.AtoBw5, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0040] = (byte)(formula.CalcObswKiGain(csPara.AtoBw5, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0041] = (byte)(formula.CalcObswKpGain(csPara.AtoBw6, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0042] = (byte)(formula.CalcObswKpGain(csPara.AtoBw6, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0043] = (byte)(formula.CalcObswKiGain(csPara.AtoBw6, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0044] = (byte)(formula.CalcObswKiGain(csPara.AtoBw6, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0045] = (byte)(formula.CalcObswKpGain(csPara.AtoBw7, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0046] = (byte)(formula.CalcObswKpGain(csPara.AtoBw7, csPara.MotorBaseSpd, csPara.N));
            m_byFlashBuf[0x0047] = (byte)(formula.CalcObswKiGain(csPara.AtoBw7, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N) >> 8);
            m_byFlashBuf[0x0048] = (byte)(formula.CalcObswKiGain(csPara.AtoBw7, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N));
            // Seven PLL gain pairs for EBw1 to EBw7 follow at 0x49 to 0x64, again four bytes per
            // step.
            m_byFlashBuf[0x0049] = (byte)(formula.CalcObsePllKpGain(csPara.EBw1, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x004A] = (byte)(formula.CalcObsePllKpGain(csPara.EBw1, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x004B] = (byte)(formula.CalcObsePllKiGain(csPara.EBw1, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x004C] = (byte)(formula.CalcObsePllKiGain(csPara.EBw1, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x004D] = (byte)(formula.CalcObsePllKpGain(csPara.EBw2, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x004E] = (byte)(formula.CalcObsePllKpGain(csPara.EBw2, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x004F] = (byte)(formula.CalcObsePllKiGain(csPara.EBw2, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0050] = (byte)(formula.CalcObsePllKiGain(csPara.EBw2, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0051] = (byte)(formula.CalcObsePllKpGain(csPara.EBw3, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0052] = (byte)(formula.CalcObsePllKpGain(csPara.EBw3, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0053] = (byte)(formula.CalcObsePllKiGain(csPara.EBw3, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0054] = (byte)(formula.CalcObsePllKiGain(csPara.EBw3, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0055] = (byte)(formula.CalcObsePllKpGain(csPara.EBw4, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0056] = (byte)(formula.CalcObsePllKpGain(csPara.EBw4, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0057] = (byte)(formula.CalcObsePllKiGain(csPara.EBw4, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0058] = (byte)(formula.CalcObsePllKiGain(csPara.EBw4, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0059] = (byte)(formula.CalcObsePllKpGain(csPara.EBw5, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x005A] = (byte)(formula.CalcObsePllKpGain(csPara.EBw5, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x005B] = (byte)(formula.CalcObsePllKiGain(csPara.EBw5, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x005C] = (byte)(formula.CalcObsePllKiGain(csPara.EBw5, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x005D] = (byte)(formula.CalcObsePllKpGain(csPara.EBw6, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x005E] = (byte)(formula.CalcObsePllKpGain(csPara.EBw6, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x005F] = (byte)(formula.CalcObsePllKiGain(csPara.EBw6, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0060] = (byte)(formula.CalcObsePllKiGain(csPara.EBw6, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0061] = (byte)(formula.CalcObsePllKpGain(csPara.EBw7, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0062] = (byte)(formula.CalcObsePllKpGain(csPara.EBw7, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0063] = (byte)(formula.CalcObsePllKiGain(csPara.EBw7, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0064] = (byte)(formula.CalcObsePllKiGain(csPara.EBw7, csPara.LD, csPara.PwmFre, csPara.HwAmpGain, csPara.HwRshunt, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0065] = (csPara.OutLoopMode);
            m_byFlashBuf[0x0066] = (byte)(formula.CalcIqref(csPara.Iqref, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x0067] = (byte)(formula.CalcIqref(csPara.Iqref, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x0068] = (csPara.IQRefInc);
            m_byFlashBuf[0x0069] = (csPara.IQRefDec);
            m_byFlashBuf[0x006A] = (byte)(formula.CalcOutLoopTargetVal(csPara.OutLoopTgtVal, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x006B] = (byte)(formula.CalcOutLoopTargetVal(csPara.OutLoopTgtVal, csPara.MotorBaseSpd));
            m_byFlashBuf[0x006C] = (byte)(formula.CalcDQRunKp(csPara.DQRunKp) >> 8);
            m_byFlashBuf[0x006D] = (byte)(formula.CalcDQRunKp(csPara.DQRunKp));
            m_byFlashBuf[0x006E] = (byte)(formula.CalcDQRunKi(csPara.DQRunKi) >> 8);
            m_byFlashBuf[0x006F] = (byte)(formula.CalcDQRunKi(csPara.DQRunKi));
            m_byFlashBuf[0x0070] = (byte)(formula.CalcDOutMax(csPara.DOutMax) >> 8);
            m_byFlashBuf[0x0071] = (byte)(formula.CalcDOutMax(csPara.DOutMax));
            m_byFlashBuf[0x0072] = (byte)(formula.CalcDOutMin(csPara.DOutMin) >> 8);
            m_byFlashBuf[0x0073] = (byte)(formula.CalcDOutMin(csPara.DOutMin));
            m_byFlashBuf[0x0074] = (byte)(formula.CalcQOutMax(csPara.QOutMax) >> 8);
            m_byFlashBuf[0x0075] = (byte)(formula.CalcQOutMax(csPara.QOutMax));
            m_byFlashBuf[0x0076] = (byte)(formula.CalcQOutMin(csPara.QOutMin) >> 8);
            m_byFlashBuf[0x0077] = (byte)(formula.CalcQOutMin(csPara.QOutMin));
            m_byFlashBuf[0x0078] = (byte)(formula.CalcPi2MinSpd(csPara.Pi2MinSpeed, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x0079] = (byte)(formula.CalcPi2MinSpd(csPara.Pi2MinSpeed, csPara.MotorBaseSpd));
            m_byFlashBuf[0x007A] = (byte)(formula.CalcPi3MinSpd(csPara.Pi3MinSpeed, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x007B] = (byte)(formula.CalcPi3MinSpd(csPara.Pi3MinSpeed, csPara.MotorBaseSpd));
            m_byFlashBuf[0x007C] = (byte)(formula.CalcSpdLoopRunKp1(csPara.SpdLoopRunKp1) >> 8);
            m_byFlashBuf[0x007D] = (byte)(formula.CalcSpdLoopRunKp1(csPara.SpdLoopRunKp1));
            m_byFlashBuf[0x007E] = (byte)(formula.CalcSpdLoopRunKi1(csPara.SpdLoopRunKi1) >> 8);
            m_byFlashBuf[0x007F] = (byte)(formula.CalcSpdLoopRunKi1(csPara.SpdLoopRunKi1));
            m_byFlashBuf[0x0080] = (byte)(formula.CalcSpdLoopRunKp2(csPara.SpdLoopRunKp2) >> 8);
            m_byFlashBuf[0x0081] = (byte)(formula.CalcSpdLoopRunKp2(csPara.SpdLoopRunKp2));
            m_byFlashBuf[0x0082] = (byte)(formula.CalcSpdLoopRunKi2(csPara.SpdLoopRunKi2) >> 8);
            m_byFlashBuf[0x0083] = (byte)(formula.CalcSpdLoopRunKi2(csPara.SpdLoopRunKi2));
            m_byFlashBuf[0x0084] = (byte)(formula.CalcSpdLoopRunKp3(csPara.SpdLoopRunKp3) >> 8);
            m_byFlashBuf[0x0085] = (byte)(formula.CalcSpdLoopRunKp3(csPara.SpdLoopRunKp3));
            m_byFlashBuf[0x0086] = (byte)(formula.CalcSpdLoopRunKi3(csPara.SpdLoopRunKi3) >> 8);
            m_byFlashBuf[0x0087] = (byte)(formula.CalcSpdLoopRunKi3(csPara.SpdLoopRunKi3));
            m_byFlashBuf[0x0088] = (byte)(formula.CalcSOutMaxRun(csPara.SOutMaxRun, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x0089] = (byte)(formula.CalcSOutMaxRun(csPara.SOutMaxRun, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x008A] = (byte)(formula.CalcSOutMinRun(csPara.SOutMinRun, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x008B] = (byte)(formula.CalcSOutMinRun(csPara.SOutMinRun, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));

            // Protection enable and recover flags take one byte each, and the thresholds next to
            // them use the same current or voltage conversions as above.
            m_byFlashBuf[0x008C] = (byte)(csPara.CurOffsetProtectEn);
            m_byFlashBuf[0x008D] = (byte)(csPara.CurrRecoverEn);
            m_byFlashBuf[0x008E] = (formula.CalcOverHardCurrVal(csPara.OverHardCurrVal, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x008F] = (byte)(formula.CalcOverSoftCurrVal(csPara.OverSoftCurrVal, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x0090] = (byte)(formula.CalcOverSoftCurrVal(csPara.OverSoftCurrVal, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x0091] = (byte)(csPara.VoltProtectEn);
            m_byFlashBuf[0x0092] = (byte)(csPara.VoltProtectRecoverEn);
            m_byFlashBuf[0x0093] = (byte)(formula.CalcOverVoltProtectVal(csPara.OverVoltProtectVal, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0094] = (byte)(formula.CalcOverVoltProtectVal(csPara.OverVoltProtectVal, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0095] = (byte)(formula.CalcUnderVoltProtectVal(csPara.UnderVoltProtectVal, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0096] = (byte)(formula.CalcUnderVoltProtectVal(csPara.UnderVoltProtectVal, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0097] = (byte)(formula.CalcOverVoltRecoverVal(csPara.OverVoltRecoverVal, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x0098] = (byte)(formula.CalcOverVoltRecoverVal(csPara.OverVoltRecoverVal, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x0099] = (byte)(formula.CalcUnderVoltRecoverVal(csPara.UnderVoltRecoverVal, csPara.RV1, csPara.RV2, csPara.RV3) >> 8);
            m_byFlashBuf[0x009A] = (byte)(formula.CalcUnderVoltRecoverVal(csPara.UnderVoltRecoverVal, csPara.RV1, csPara.RV2, csPara.RV3));
            m_byFlashBuf[0x009B] = (byte)(csPara.OverPowerProtectEn);
            m_byFlashBuf[0x009C] = (byte)(csPara.OverPowerProRecEn);
            m_byFlashBuf[0x009D] = (byte)(csPara.LimitPowerProtectEn);


            // The power limit value is converted together with PowerLimitK, which is also stored
            // raw as one byte at 0xA0.
            m_byFlashBuf[0x009E] = (byte)(formula.CalcPowerLimitVal(csPara.PowerLimitVal, csPara.PowerLimitK) >> 8);
            m_byFlashBuf[0x009F] = (byte)(formula.CalcPowerLimitVal(csPara.PowerLimitVal, csPara.PowerLimitK));
            m_byFlashBuf[0x00A0] = (byte)(csPara.PowerLimitK);
            m_byFlashBuf[0x00A1] = (byte)(csPara.StartProtectEn);
            m_byFlashBuf[0x00A2] = (byte)(csPara.StartProtectRecoverEn);
            m_byFlashBuf[0x00A3] = (byte)(csPara.StartProtect1EsVal >> 8);
            m_byFlashBuf[0x00A4] = (byte)(csPara.StartProtect1EsVal);
            m_byFlashBuf[0x00A5] = (byte)(csPara.StartProtect2EsVal >> 8);
            m_byFlashBuf[0x00A6] = (byte)(csPara.StartProtect2EsVal);
            m_byFlashBuf[0x00A7] = (byte)(csPara.StallProtectEn);
            m_byFlashBuf[0x00A8] = (byte)(csPara.StallProtectRecoverEn);
            m_byFlashBuf[0x00A9] = (byte)(csPara.StallProtect1EsVal >> 8);
            m_byFlashBuf[0x00AA] = (byte)(csPara.StallProtect1EsVal);

            m_byFlashBuf[0x00AB] = (byte)(formula.CalcStallProtect2Spd(csPara.StallProtect2Spd, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00AC] = (byte)(formula.CalcStallProtect2Spd(csPara.StallProtect2Spd, csPara.MotorBaseSpd));

            m_byFlashBuf[0x00AD] = (byte)(csPara.StallProtect2EsVal >> 8);
            m_byFlashBuf[0x00AE] = (byte)(csPara.StallProtect2EsVal);

            m_byFlashBuf[0x00AF] = (byte)(formula.CalcStallProtect3MinSpd(csPara.StallProtect3MinSpd, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00B0] = (byte)(formula.CalcStallProtect3MinSpd(csPara.StallProtect3MinSpd, csPara.MotorBaseSpd));

            m_byFlashBuf[0x00B1] = (byte)(formula.CalcStallProtect3MaxSpd(csPara.StallProtect3MaxSpd, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00B2] = (byte)(formula.CalcStallProtect3MaxSpd(csPara.StallProtect3MaxSpd, csPara.MotorBaseSpd));

            m_byFlashBuf[0x00B3] = (byte)(formula.CalcStallProtect4CurrVal(csPara.StallProtect4CurrVal, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x00B4] = (byte)(formula.CalcStallProtect4CurrVal(csPara.StallProtect4CurrVal, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));

            m_byFlashBuf[0x00B5] = (byte)(csPara.PhaseLossProtectEn);
            m_byFlashBuf[0x00B6] = (byte)(csPara.PhaseLossProRecEn);
            m_byFlashBuf[0x00B7] = (byte)(formula.CalcPhaseLossCurrVal1(csPara.PhaseLossCurrVal1, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x00B8] = (byte)(formula.CalcPhaseLossCurrVal1(csPara.PhaseLossCurrVal1, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x00B9] = (byte)(formula.CalcPhaseLossCurrVal2(csPara.PhaseLossCurrVal2, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x00BA] = (byte)(formula.CalcPhaseLossCurrVal2(csPara.PhaseLossCurrVal2, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x00BB] = (byte)(csPara.LimitSpdProtectEn);
            m_byFlashBuf[0x00BC] = (byte)(formula.CalcLimitSpdVal(csPara.LimitSpdVal, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00BD] = (byte)(formula.CalcLimitSpdVal(csPara.LimitSpdVal, csPara.MotorBaseSpd));

            m_byFlashBuf[0x00BE] = (byte)(formula.CalcShieldSpdN11(csPara.ShieldSpdN11, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00BF] = (byte)(formula.CalcShieldSpdN11(csPara.ShieldSpdN11, csPara.MotorBaseSpd));

            m_byFlashBuf[0x00C0] = (byte)(formula.CalcShieldSpdN12(csPara.ShieldSpdN12, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00C1] = (byte)(formula.CalcShieldSpdN12(csPara.ShieldSpdN12, csPara.MotorBaseSpd));

            m_byFlashBuf[0x00C2] = (byte)(formula.CalcShieldSpdN21(csPara.ShieldSpdN21, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00C3] = (byte)(formula.CalcShieldSpdN21(csPara.ShieldSpdN21, csPara.MotorBaseSpd));

            m_byFlashBuf[0x00C4] = (byte)(formula.CalcShieldSpdN22(csPara.ShieldSpdN22, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00C5] = (byte)(formula.CalcShieldSpdN22(csPara.ShieldSpdN22, csPara.MotorBaseSpd));

            m_byFlashBuf[0x00C6] = (formula.CalcOverLoadSpdRampDec(csPara.OverLoadSpdRampDec, csPara.MotorBaseSpd));


            // Observer constants 0xC7 to 0xDC come from motor and hardware values; several
            // formulas share PwmFre, LD and RS.
            m_byFlashBuf[0x00C7] = (byte)(formula.CalcObsKslide(csPara.ObsKslide) >> 8);
            m_byFlashBuf[0x00C8] = (byte)(formula.CalcObsKslide(csPara.ObsKslide));
            m_byFlashBuf[0x00C9] = (byte)(formula.CalcSpdKlpf(csPara.SpdKlpf, csPara.PwmFre) >> 8);
            m_byFlashBuf[0x00CA] = (byte)(formula.CalcSpdKlpf(csPara.SpdKlpf, csPara.PwmFre));
            m_byFlashBuf[0x00CB] = (byte)(formula.CalcObsFbase(csPara.MotorBaseSpd, csPara.N, csPara.PwmFre) >> 8);
            m_byFlashBuf[0x00CC] = (byte)(formula.CalcObsFbase(csPara.MotorBaseSpd, csPara.N, csPara.PwmFre));
            m_byFlashBuf[0x00CD] = (byte)(formula.CalcObsKlpf(csPara.MotorBaseSpd, csPara.N, csPara.PwmFre) >> 8);
            m_byFlashBuf[0x00CE] = (byte)(formula.CalcObsKlpf(csPara.MotorBaseSpd, csPara.N, csPara.PwmFre));
            m_byFlashBuf[0x00CF] = (byte)(formula.CalcObsEaKs(csPara.MotorSpdSmoMinRpm, csPara.MotorBaseSpd, csPara.N, csPara.PwmFre) >> 8);
            m_byFlashBuf[0x00D0] = (byte)(formula.CalcObsEaKs(csPara.MotorSpdSmoMinRpm, csPara.MotorBaseSpd, csPara.N, csPara.PwmFre));
            m_byFlashBuf[0x00D1] = (byte)(formula.CalcObsK1t(csPara.LD, csPara.RS, csPara.PwmFre) >> 8);
            m_byFlashBuf[0x00D2] = (byte)(formula.CalcObsK1t(csPara.LD, csPara.RS, csPara.PwmFre));
            m_byFlashBuf[0x00D3] = (byte)(formula.CalcObsK2t(csPara.PwmFre, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3, csPara.VC, csPara.HwAmpGain, csPara.HwRshunt) >> 8);
            m_byFlashBuf[0x00D4] = (byte)(formula.CalcObsK2t(csPara.PwmFre, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3, csPara.VC, csPara.HwAmpGain, csPara.HwRshunt));
            m_byFlashBuf[0x00D5] = (byte)(formula.CalcObsK2tSmo(csPara.PwmFre, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3, csPara.VC, csPara.HwAmpGain, csPara.HwRshunt) >> 8);
            m_byFlashBuf[0x00D6] = (byte)(formula.CalcObsK2tSmo(csPara.PwmFre, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3, csPara.VC, csPara.HwAmpGain, csPara.HwRshunt));
            m_byFlashBuf[0x00D7] = (byte)(formula.CalcObsK2tAct(csPara.PwmFre, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3, csPara.HwAmpGain, csPara.HwRshunt) >> 8);
            m_byFlashBuf[0x00D8] = (byte)(formula.CalcObsK2tAct(csPara.PwmFre, csPara.LD, csPara.RS, csPara.HwAdcRef, csPara.RV1, csPara.RV2, csPara.RV3, csPara.HwAmpGain, csPara.HwRshunt));
            m_byFlashBuf[0x00D9] = (byte)(formula.CalcObsK3t(csPara.PwmFre, csPara.LD, csPara.RS, csPara.MotorBaseSpd, csPara.Ke, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt) >> 8);
            m_byFlashBuf[0x00DA] = (byte)(formula.CalcObsK3t(csPara.PwmFre, csPara.LD, csPara.RS, csPara.MotorBaseSpd, csPara.Ke, csPara.HwAdcRef, csPara.HwAmpGain, csPara.HwRshunt));
            m_byFlashBuf[0x00DB] = (byte)(formula.CalcObsK4t(csPara.LD, csPara.LQ, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N, csPara.RS) >> 8);
            m_byFlashBuf[0x00DC] = (byte)(formula.CalcObsK4t(csPara.LD, csPara.LQ, csPara.PwmFre, csPara.MotorBaseSpd, csPara.N, csPara.RS));

            // Speed mode and the speed limits follow; speeds are converted relative to
            // MotorBaseSpd.
            m_byFlashBuf[0x00DD] = (csPara.SpdMode);

            m_byFlashBuf[0x00DE] = (byte)(formula.CalcMotorMaxSpeed(csPara.MotorMaxSpd, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00DF] = (byte)(formula.CalcMotorMaxSpeed(csPara.MotorMaxSpd, csPara.MotorBaseSpd));
            m_byFlashBuf[0x00E0] = (byte)(formula.CalcMotorMinSpeed(csPara.MotorMinSpd, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00E1] = (byte)(formula.CalcMotorMinSpeed(csPara.MotorMinSpd, csPara.MotorBaseSpd));
            m_byFlashBuf[0x00E2] = (csPara.PwmOnFre);
            m_byFlashBuf[0x00E3] = (csPara.PwmOffLowFre);
            m_byFlashBuf[0x00E4] = (byte)(csPara.PwmOffHightFre >> 8);
            m_byFlashBuf[0x00E5] = (byte)(csPara.PwmOffHightFre);
            m_byFlashBuf[0x00E6] = (byte)(formula.CalcCurrLoop2SpdLoopSpd(csPara.CurLoop2SpdLoopSpd, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00E7] = (byte)(formula.CalcCurrLoop2SpdLoopSpd(csPara.CurLoop2SpdLoopSpd, csPara.MotorBaseSpd));
            m_byFlashBuf[0x00E8] = (byte)(formula.CalcStartMinSpdValue(csPara.StartMinSpdVal, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00E9] = (byte)(formula.CalcStartMinSpdValue(csPara.StartMinSpdVal, csPara.MotorBaseSpd));
            m_byFlashBuf[0x00EA] = (byte)(formula.CalcReturnOilSpd(csPara.ReturnOilSpd, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x00EB] = (byte)(formula.CalcReturnOilSpd(csPara.ReturnOilSpd, csPara.MotorBaseSpd));
            m_byFlashBuf[0x00EC] = (byte)(formula.CalcReturnOilTime(csPara.ReturnOilTime) >> 8);
            m_byFlashBuf[0x00ED] = (byte)(formula.CalcReturnOilTime(csPara.ReturnOilTime));

            //Added for Motor start analysis 980 spd
            m_byFlashBuf[0x00EE] = (byte)(formula.CalcSpdLoopStartKp(csPara.SpdLoopStartKp) >> 8);
            // Start-up speed loop gains and output limits take 0xEE to 0xF5; the single-byte ramp
            // values follow.
            m_byFlashBuf[0x00EF] = (byte)(formula.CalcSpdLoopStartKp(csPara.SpdLoopStartKp));
            m_byFlashBuf[0x00F0] = (byte)(formula.CalcSpdLoopStartKi(csPara.SpdLoopStartKi) >> 8);
            m_byFlashBuf[0x00F1] = (byte)(formula.CalcSpdLoopStartKi(csPara.SpdLoopStartKi));
            m_byFlashBuf[0x00F2] = (byte)(formula.CalcSOutMaxStart(csPara.SOutMaxStart, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x00F3] = (byte)(formula.CalcSOutMaxStart(csPara.SOutMaxStart, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));
            m_byFlashBuf[0x00F4] = (byte)(formula.CalcSOutMinStart(csPara.SOutMinStart, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef) >> 8);
            m_byFlashBuf[0x00F5] = (byte)(formula.CalcSOutMinStart(csPara.SOutMinStart, csPara.HwRshunt, csPara.HwAmpGain, csPara.HwAdcRef));

            m_byFlashBuf[0x00F6] = (formula.CalcStartSpdRampInc(csPara.StartSpdRampInc, csPara.MotorBaseSpd));
            m_byFlashBuf[0x00F7] = (formula.CalcSpdRampInc(csPara.SpdRampInc, csPara.MotorBaseSpd));
            m_byFlashBuf[0x00F8] = (formula.CalcSpdRampDec(csPara.SpdRampDec, csPara.MotorBaseSpd));
            m_byFlashBuf[0x00F9] = (csPara.FiledWeakCompEn);
            m_byFlashBuf[0x00FA] = (byte)(formula.CalcEnterFluxWeakUq(csPara.EnterFluxWeakUq) >> 8);
            m_byFlashBuf[0x00FB] = (byte)(formula.CalcEnterFluxWeakUq(csPara.EnterFluxWeakUq));
            m_byFlashBuf[0x00FC] = (byte)(formula.CalcExitFluxWeakUq(csPara.ExitFluxWeakUq) >> 8);
            m_byFlashBuf[0x00FD] = (byte)(formula.CalcExitFluxWeakUq(csPara.ExitFluxWeakUq));
            //基频削弱环时间常数计算
            m_byFlashBuf[0x00FE] = (byte)(csPara.FieldWeakT >> 8);
            m_byFlashBuf[0x00FF] = (byte)(csPara.FieldWeakT);
            // The last pair sits at 0x100 and 0x101, matching END_ADDR_FRIDGE - START_ADDR_FRIDGE.
            m_byFlashBuf[0x0100] = (byte)(formula.CalcFieldWeakSpdErr(csPara.FieldWeakSpdErr, csPara.MotorBaseSpd) >> 8);
            m_byFlashBuf[0x0101] = (byte)(formula.CalcFieldWeakSpdErr(csPara.FieldWeakSpdErr, csPara.MotorBaseSpd));


            return 0;
        }

        /// <summary>
        /// Copies the 5821 page's data into the front of m_byFlashBuf, at most 512 bytes. A null or
        /// empty result returns -2. Bytes beyond the copied length keep whatever an earlier pack
        /// left.
        /// </summary>
        private int CombineCoolFanParamToBin_58()
        {
            byte[] CoolFanDataBuffer = m_ucCoolFan58.GetData();
            if (CoolFanDataBuffer == null || CoolFanDataBuffer.Length == 0)
            {
                return -2;
            }

            for (int i = 0; i < CoolFanDataBuffer.Length; i++)
            {
                if (i >= CoolFanDataBuffer.Length || i >= m_byFlashBuf.Length)
                {
                    break;
                }

                m_byFlashBuf[i] = CoolFanDataBuffer[i];
            }

            return 0;
        }

        /// <summary>
        /// Same copy for the 6832 page.
        /// </summary>
        private int CombineCoolFanParamToBin_6832()
        {
            byte[] CoolFanDataBuffer = m_ucCoolFan6832.GetData();
            if (CoolFanDataBuffer == null || CoolFanDataBuffer.Length == 0)
            {
                return -2;
            }

            for (int i = 0; i < CoolFanDataBuffer.Length; i++)
            {
                if (i >= CoolFanDataBuffer.Length || i >= m_byFlashBuf.Length)
                {
                    break;
                }

                m_byFlashBuf[i] = CoolFanDataBuffer[i];
            }

            return 0;
        }

        private void tabCtrl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void btn_Download_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void chk_ReadWhileDebug_Checked(object sender, RoutedEventArgs e)
        {
            // Real-time reading is read when a debug run finishes, in bw_RunWorkerCompleted, and
            // by the run, stop and reset handlers.
            m_isRealTimeRead = 0x01;
        }

        private void chk_ReadWhileDebug_Unchecked(object sender, RoutedEventArgs e)
        {
            m_isRealTimeRead = 0x00;
        }

        /// <summary>
        /// Loads the chosen file into the parameters of the product currently selected; the filter
        /// lists .ftm before .pfd.
        /// </summary>
        private void menu_Open_Click(object sender, RoutedEventArgs e)
        {
            var openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "ftm files(*.ftm)|*.ftm|pfd files(*.pfd)|*.pfd";
            openFileDlg.FilterIndex = 1;
            openFileDlg.RestoreDirectory = true;

            if (openFileDlg.ShowDialog() == true)
            {
                string fileName = openFileDlg.FileName;

                LoadConfig(fileName);
            }
        }

        /// <summary>
        /// Saves the parameters of the product currently selected, as SaveConfig decides.
        /// </summary>
        private void menu_Save_Click(object sender, RoutedEventArgs e)
        {
            var openFileDlg = new SaveFileDialog();
            openFileDlg.Filter = "ftm files(*.ftm)|*.ftm|pfd files(*.pfd)|*.pfd";
            openFileDlg.FilterIndex = 1;
            openFileDlg.RestoreDirectory = true;

            if (openFileDlg.ShowDialog() == true)
            {
                string fileName = openFileDlg.FileName;

                SaveConfig(fileName);
            }
        }

        /// <summary>
        /// Loads the fridge defaults unless cool fan is selected; in that case the chip chooses the
        /// 6832 or 5821 defaults.
        /// </summary>
        private void menu_LoadDefault_Click(object sender, RoutedEventArgs e)
        {
            string strName = Environment.CurrentDirectory + @"\UserConfigFile\DefaultConfig.pfd";
            if (tvi_CoolFan.IsSelected)//图标选中
            {
                string chipType = cmb_ChipType.SelectedValue.ToString();
                if (chipType == (string)TryFindResource("ChipType6832"))
                {
                    strName = AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\DefaultConfig_CoolFan6832.pfd";
                }
                else
                {
                    strName = AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\DefaultConfig_CoolFan5821.pfd";
                }
            }

            LoadConfig(strName);
        }

        /// <summary>
        /// Loads a parameter file for the selected product and returns the parser's result. Cool
        /// fan settings are loaded into a new object, pushed to the page, and then kept in the
        /// matching field.
        /// </summary>
        private int LoadConfig(string fileName)
        {
            int iRslt = 0;
            if (tvi_Fridge.IsSelected)
            {
                iRslt = commonConfigSetting.LoadConfig(fileName, m_csFridgeParam);
                // HwAdcRef is also pushed to the hardware page, since the current conversions
                // depend on it.
                m_ucHardwareParam.SetHwAdcRef(m_csFridgeParam.HwAdcRef);
            }
            else if (tvi_CoolFan.IsSelected)
            {
                string chipTypeString = "";
                // Before the combo has a selection, SelectedValue is null, so the chip string
                // stays empty and the 5821 branch is used.
                if (cmb_ChipType.SelectedIndex != -1)
                {
                    chipTypeString = cmb_ChipType.SelectedValue.ToString();
                }
                if (chipTypeString == (string)TryFindResource("ChipType6832"))
                {
                    CSParamCoolFan_6832 tempParam2 = new CSParamCoolFan_6832();
                    iRslt = commonConfigSetting.LoadConfig_CoolFan6832(fileName, tempParam2);
                    m_ucCoolFan6832.SetParam(tempParam2);
                    m_csCoolFanParam_6832 = tempParam2;
                }
                else
                {
                    CSCoolFan_58 tempParam = new CSCoolFan_58();
                    iRslt = commonConfigSetting.LoadConfig_CoolFan58(fileName, tempParam);
                    m_ucCoolFan58.SetParam(tempParam);
                    m_csCoolFanParam_58 = tempParam;
                }
            }
            return iRslt;
        }

        /// <summary>
        /// Saves the fridge object directly. Cool fan values are first read back from the current
        /// page through GetParam, so edits on the page are included.
        /// </summary>
        private int SaveConfig(string fileName)
        {
            int iRslt = 0;
            if (tvi_Fridge.IsSelected)
            {
                iRslt = commonConfigSetting.SaveConfig(fileName, m_csFridgeParam);
            }
            else if (tvi_CoolFan.IsSelected)
            {
                string chipTypeString = cmb_ChipType.SelectedValue.ToString();
                if (chipTypeString == (string)TryFindResource("ChipType6832"))
                {
                    CSParamCoolFan_6832 param_6832 = (CSParamCoolFan_6832)m_ucCoolFan6832.GetParam();
                    iRslt = commonConfigSetting.SaveConfig_CoolFan6832(fileName, param_6832);
                }
                else
                {
                    CSCoolFan_58 param_58 = (CSCoolFan_58)m_ucCoolFan58.GetParam();
                    iRslt = commonConfigSetting.SaveConfig_CoolFan58(fileName, param_58);
                }
            }
            return iRslt;
        }

        private void menu_About_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow aboutWnd = new AboutWindow();
            aboutWnd.ShowDialog();
        }

        private void menu_Test1_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl, F and T held together open the login window as a modal dialog.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.F) && Keyboard.IsKeyDown(Key.T))
            {
                LoginWindow logWnd = new LoginWindow();
                logWnd.ShowDialog();
                logWnd.Close();
            }
        }

        /// <summary>
        /// Read-back is implemented only for cool fan, by the page of the selected chip.
        /// </summary>
        private void btn_Readback_Click(object sender, RoutedEventArgs e)
        {
            if (tvi_CoolFan.IsSelected)
            {
                string chipType = cmb_ChipType.SelectedValue.ToString();
                if (chipType == (string)TryFindResource("ChipType6832"))
                {
                    m_ucCoolFan6832.ReadbackAndDisplay();
                }
                else
                {
                    m_ucCoolFan58.ReadbackAndDisplay();
                }
            }
        }

        /// <summary>
        /// Starts BootLoader\SyteTro.exe unless a process of that name is running. The source bin
        /// is first rebuilt from the current parameters, and the chip name and bin path are passed
        /// as arguments.
        /// </summary>
        private void btn_BootLoader_Click(object sender, RoutedEventArgs e)
        {
            //是否已经打开
            Process[] CurProcr = Process.GetProcesses();  //获取正在运行的程序列表
            // m_IsProcessExist ends true only when a matching process name is found. An empty
            // process list leaves its previous value.
            foreach (Process p in CurProcr)
            {
                if (p.ProcessName == "SyteTro")
                {
                    m_IsProcessExist = true;
                    break;
                }
                m_IsProcessExist = false; //没有该进程
            }
            if (!m_IsProcessExist)
            {
                UpdateBinFile();
                if (m_BootLoaderProcess == null )
                {
                    m_BootLoaderProcess = new Process();
                }
                string ExePath = Environment.CurrentDirectory + @"\BootLoader\SyteTro.exe";
                string Param1 = "-C";
                Param1 += (string)cmb_ChipType.SelectedValue;
                string Param2 = "-F";
                Param2 += m_strSourceBinFile;

                string Param3 = "-Control1";
    
                LOG.Write("BinFile:  " + Param2);
                m_BootLoaderProcess.StartInfo.FileName = ExePath;
                // The -F switch and path are quoted together, so a path with spaces stays one
                // argument. Example: -CChipA "-FC:\app\UserCode\x.bin" -Control1.
                m_BootLoaderProcess.StartInfo.Arguments = Param1 + " " + '"' + Param2 + '"' + " " + Param3;
                m_BootLoaderProcess.StartInfo.UseShellExecute = true;
                m_BootLoaderProcess.Start();  //启动该进程
            }
            else
            {
                MessageBox.Show("BootLoader is open!");
            }
        }

        /// <summary>
        /// Rebuilds the source bin and stops with a message on failure. For the 6832 cool fan, the
        /// page's code file is then updated.
        /// </summary>
        private void btn_UpdateBin_Click(object sender, RoutedEventArgs e)
        {
            int iRslt = UpdateBinFile();
            if (iRslt != 0)
            {
                MessageBox.Show("Update bin file fail!");
                return;
            }

            string ss = cmb_ChipType.SelectedValue.ToString();

            if (ss == (string)TryFindResource("ChipType1"))//图标0
            {


                if (tvi_Fridge.IsSelected)
                {
                }
            }
            else if (ss == (string)TryFindResource("ChipType5821"))
            {
                if (tvi_CoolFan.IsSelected)
                {
                }
            }
            else if (ss == (string)TryFindResource("ChipType6832"))
            {
                if (tvi_CoolFan.IsSelected)
                {
                    m_ucCoolFan6832.SetCodeFile();
                }
            }

        }

        /// <summary>
        /// Reads the chip ID as two bytes and compares it with the ID expected for m_cmbChipType.
        /// It returns 0 on a match, 1 on a mismatch or a failed read, and powers the target off
        /// after a failed read if this tool had not powered it on.
        /// </summary>
        private int CompareChipType()
        {
            if (m_IsPowerOn != true)
            {
                m_IsNeedPowerOff = true;
            }

            int iRslt = 0;
            int chipType = 0;
            ushort wAddr;
            byte bHigh, bLen;
            // One-register read; wRegAdd[0] chooses the ID byte, 0 for the high byte and 1 for the
            // low byte.
            DllWriterAPI.S_RegisterStruct g_Reg = new DllWriterAPI.S_RegisterStruct();//g_PreReg
            g_Reg.wRegAdd = new ushort[100];
            g_Reg.wRegAdd[0] = 0x0000;
            g_Reg.byRegVal = new byte[100];
            g_Reg.byRegisterNum = 1;
            try
            {
                wAddr = 0xFD04;
                bHigh = 0x13;
                bLen = 0x01;
                iRslt = DllWriterAPI.DLL_GPL32DownloadReadData(ref g_Reg, bHigh, bLen, wAddr);
                if (iRslt == 0) 
                {
                    // High byte times 256 plus low byte: 0x68 and 0x04 give 0x6804.
                    chipType += g_Reg.byRegVal[0] * 16 * 16 ;
                }
                else //通讯出问题
                {
                    if (m_IsNeedPowerOff)
                    {
                        PowerOff();
                        m_IsNeedPowerOff = false;
                    }
                    return 1;//通讯出问题
                }
                g_Reg.wRegAdd[0] = 0x0001;
                iRslt = DllWriterAPI.DLL_GPL32DownloadReadData(ref g_Reg, bHigh, bLen, wAddr);
                if (iRslt == 0) 
                {
                    chipType += g_Reg.byRegVal[0];
                }
                else //通讯出问题
                {
                    if (m_IsNeedPowerOff)
                    {
                        PowerOff();
                        m_IsNeedPowerOff = false;
                    }
                    return 1;
                }
                // Combo index 1 expects 0x6804, index 0 expects 0x6802, and index 2 expects
                // 0x5821.
                if (m_cmbChipType == 0x01)
                {
                    if (chipType != 0x6804)
                    {
                        iRslt = 1;
                    }
                }
                else if (m_cmbChipType == 0x00)
                {
                    if (chipType != 0x6802)
                    {
                        iRslt = 1;
                    }
                }
                else if (m_cmbChipType == 0x02)
                {
                    if (chipType != 0x5821)
                    {
                        iRslt = 1;
                    }
                }

            }
            finally
            {
                // On the success and mismatch paths the power-off flag is only cleared; PowerOff
                // runs only after a failed read.
                if (m_IsNeedPowerOff)
                {
                    m_IsNeedPowerOff = false;
                }
            }
            return iRslt;
        }

        /// <summary>
        /// Sets the source bin only for the 6832 cool fan, from the file name the page returns.
        /// </summary>
        private void UpdateSourceBinFile()
        {
            string ss = cmb_ChipType.SelectedValue.ToString();

            if (ss == (string)TryFindResource("ChipType1"))//图标0
            {
                if (tvi_Fridge.IsSelected)
                {
                }
            }
            else if (ss == (string)TryFindResource("ChipType5821"))
            {
                if (tvi_CoolFan.IsSelected)
                {
                }
            }
            else if (ss == (string)TryFindResource("ChipType6832"))
            {
                if (tvi_CoolFan.IsSelected)
                {
                    string Filename = m_ucCoolFan6832.SetCodeFile();
                    // An empty name from the page clears the source bin, so a later merge returns
                    // -1 ("Cannot find the file specified.").
                    if (Filename != "") m_strSourceBinFile = Environment.CurrentDirectory + @"\UserCode\" + Filename; else m_strSourceBinFile = "";
                }
            }
        }
        #endregion
        #endregion
    }
}
