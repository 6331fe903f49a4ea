/*
 * Main window of a serial-port parameter tool. At load it fills the motor, chip, port and
 * baud-rate lists, builds three settings tabs for the selected chip family, restores the last
 * saved config file or a per-motor default, and starts a receive thread. Parameters live in
 * m_sParamCfg, which is assigned to every settings control, so the UI is refreshed by loading a
 * file into it and then calling each control's update methods. FUEBK1 and FUEBK2 chips use the
 * three EBike controls, and every other chip type uses the Setting controls. The port button
 * toggles the port open or closed, and closing the window saves FTSampleConfig.pfd and adds the
 * serial number to it before exiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using Prod_SyteTro;
using Prod_SyteTro.Properties;
using Microsoft.Win32;
using UserControl = System.Windows.Controls.UserControl;

namespace Prod_SyteTro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Imports the Win32 OutputDebugString function, which sends a text line to an attached
        /// debugger.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "OutputDebugString", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern void OutputDebugString(string message);
        const byte FRAME_HEAD1 = 0x46;
        const byte FRAME_HEAD2 = 0x54;
        const byte EBIKE_BUF_SIZE = 128;
        const byte EBIKE_DATA_SIZE = 78;
        private Setting1UC m_ucSetting1 = null;
        private Setting2UC m_ucSetting2 = null;
        private Setting3UC m_ucReadParam = null; 
        private WriteUC m_ucWrite = null;
        private EBikeUC m_ucEBike = null;
        private EBikeUC2 m_ucEBike2 = null;
        private EBikeUC3 m_ucEBike3 = null;
        /// <summary>
        /// Created in Window_Loaded, before any configuration is read.
        /// </summary>
        private FileScriptParser commonConfigSetting { get; set; }
        /// <summary>
        /// Parameter set assigned to every settings control in InitUserCtrl_MTxx and
        /// InitUserCtrl_EBike. Its byChipType and byMotorType fields, read after a file is loaded,
        /// decide which tabs are built and which motor entry is selected.
        /// </summary>
        public ParamStructureDef m_sParamCfg = new ParamStructureDef();
        private BootloaderParam m_csBtldrParam = new BootloaderParam(50);
        public AdvancedDlg m_isw = null;
        private WindowSpecialCmd m_SpecialCmdWindow = null;
        public ushort m_wBasicWriteAddr02 = 0x0100; //write basic param start from this address for 06 command
        /// <summary>
        /// Static because the two buffer field initializers below use it, and a field initializer
        /// cannot read an instance field.
        /// </summary>
        private static ushort m_wBufSize = 1024;
        private byte[] m_bySendBuffer = new byte[m_wBufSize];
        private byte[] m_byReceBuffer = new byte[m_wBufSize];
        /// <summary>
        /// Decides in btn_OpenClosePort_Click whether a click opens or closes the port;
        /// Window_Loaded resets it to false.
        /// </summary>
        private bool m_bPortIsOpen;
        private byte m_byCrc8Val;
        private UInt16 m_wCrc16Val;
        private byte m_byContinueSendFlag = 1;
        private byte m_byRetryWriteTimes = 0x00;
        private byte m_byWriteChannel = 0;
        private byte m_byDevConnected = 0;
        private byte m_byProgramStatus = 0;  //0 program not end or not ready, 1 program end ok, 2 program end failed
        private UInt32 m_dwBootloaderVer = 0;
        private UInt32 m_dwChipID = 0;
        private byte m_bySetBaudRate = 0; //0 not change, 1 4800, 2 9600
        private bool m_bSendSrcFromSetFlag = false;
        private string m_strCurrPort;
        private UInt16 m_wTgtMainBlockCrc16 = 0;
        private UInt16 m_wFlashAddr = 0;
        private bool m_bLoopReadFlag = false;
        private byte SMBUS_PEC_ERROR = 0x01;
        private byte SMBUS_PEC_SUCCESS = 0x00;
        private int m_i32BaudRateTmp = 9600;
        private bool m_bPauseSendThread = false;
        private byte[] m_byReadParamBuf = new byte[14];
        private byte m_byCurrTabIndex = 0;
        private byte m_byEditLast2thSector = 0;
        public byte m_byEditLast2thSecSucc = 0;
        private string[] ports = null;
        private bool m_bAddSerialNumber = false;
        private bool m_bOnlyWriteSN = false;
        /// <summary>
        /// The single serial port object. Its name and baud rate are taken from the combo boxes on
        /// every open, while format, timeouts and buffer sizes are set once at load.
        /// </summary>
        private object m_ObjMonitor = new object();
        private System.IO.Ports.SerialPort ComPort = new System.IO.Ports.SerialPort();
        /// <summary>
        /// Port names are wrapped in customer items so the port combo box can bind to the com
        /// property through DisplayMemberPath and SelectedValuePath.
        /// </summary>
        private IList<customer> comList = new List<customer>();
        private static Thread _ComSend;
        /// <summary>
        /// While true, closing the port waits in a message-pumping loop before calling Close.
        /// </summary>
        private bool m_bListening = false;
        /// <summary>
        /// Raised to true just before ComPort.Close and lowered right after it, in both the
        /// failed-open and the close paths.
        /// </summary>
        private bool m_bWaitClose = false;
        private bool recStaus = true;
        private DispatcherTimer SendAutoTick = new DispatcherTimer();
        private Queue recQueue = new Queue();
        private Queue recQueueAll = new Queue();
        private List<byte> m_recList = new List<byte>();
        public struct customer
        {
            public string com { get; set; }
        }
        SendSetStr SendSet = new SendSetStr();
        private ushort m_wCmdID = 0;
        private List<byte[]> m_SpecCmdList = new List<byte[]>();
        private byte m_SpecCmdEnFlag = 0x01;
        private ushort m_wSecSize = 128;
        private byte m_bySTAS = 0;
        private byte m_byENDS = 127;
        private int i32Flag = 0;
        public const int WM_DEVICE_CHANGE = 0x219;// 设备改变     
        private const int DBT_DEVICEARRIVAL = 0x8000; //有新的设备
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004; //设备删除
        private double m_dTmp = 0;
        private UInt16 m_wTmp = 0;
        public const UInt16 CRC_SEED = 0xffff;//16位CRC校验值
        public const UInt16 POLY16 = 0x1021;
        public const int MAX_EFUSE_NUM = 1024;//增加--缓存小于帧长度，掉数据
        public const int MAX_REG_NUM = 384;
        public const ushort MAX_BUF_SIZE = 1024;
        /// <summary>
        /// The constructor allocates its register arrays.
        /// </summary>
        private S_PreReg m_sPreReg = new S_PreReg();
        private string m_strUserFilePath = "";
        /// <summary>
        /// Sized by MAX_EFUSE_NUM, the same 1024 used for the port's read and write buffers.
        /// </summary>
        public byte[] m_byReadEfuseArr = new byte[MAX_EFUSE_NUM];
        private byte m_byDataReverse = 0;

        bool m_bSaveLogFlag = false;

        /// <summary>
        /// The register count starts at 32, while the address and value arrays are allocated with
        /// MAX_REG_NUM (384) entries each. The handlers are added to myTopTalCtrl as routed
        /// handlers, so key presses and button clicks from any child inside the top tab control
        /// reach this window.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            InitControlEvent();
            
            m_sPreReg.byRegisterNum = 32;
            m_sPreReg.adwRegAdd = new UInt16[MAX_REG_NUM];
            m_sPreReg.adwRegVal = new UInt16[MAX_REG_NUM];
            myTopTalCtrl.AddHandler(UIElement.KeyDownEvent,new RoutedEventHandler(TextBoxKeyDown));
            // Catches the Click of every button nested anywhere under myTopTalCtrl, so
            // ButtonClicked runs after each such click.
            myTopTalCtrl.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(ButtonClicked));
        }

        private void TextBoxKeyDown(object sender,RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 用于报告EEPROM存储区最后2 sectors数据是否存在异常位置
        /// </summary>
        private void ButtonClicked(object sender,RoutedEventArgs e)
        {
            // Flag value 2 opens the report window once. Resetting the flag to 0 keeps later
            // button clicks from opening another copy until something sets it to 2 again.
            if(m_byEditLast2thSecSucc == 2)
            {
                FCOLFanRDVer_Window fCOLFanRDVer_Window = new FCOLFanRDVer_Window();
                fCOLFanRDVer_Window.Show();
                m_byEditLast2thSecSucc = 0;
            }
        }
        #region Window Loaded and InitControl
        /// <summary>
        /// Order matters here. m_isw must exist before InitTabCtrl, because InitUserCtrl_MTxx can
        /// call LoadDefaultConfig, which refreshes m_isw for non-EBike chips. InitChipType must
        /// fill the combo boxes before GetChipType reads them, and the tabs must exist before
        /// InitUIConfig pushes values into them.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            commonConfigSetting = new FileScriptParser();

            m_bPortIsOpen = false;
            m_byCrc8Val = 0;
            m_wCrc16Val = 0;

            m_isw = new AdvancedDlg();

            InitChipType();
            InitSerialPort();
            InitTabCtrl(GetChipType());
            InitDownloadTabCtrl();
            InitContentCtrl();
            InitUIConfig();
            InitParams();
            EnableDebugDownloadPage();
            // SerialPort timeouts are in milliseconds, so a blocking read or write gives up after
            // 8 seconds.
            ComPort.ReadTimeout = 8000;
            ComPort.WriteTimeout = 8000;
            ComPort.ReadBufferSize = MAX_EFUSE_NUM;
            ComPort.WriteBufferSize = MAX_EFUSE_NUM;

            // Subscribed once here rather than on each open, so repeated open/close cycles do not
            // attach the handler more than once.
            ComPort.DataReceived += new SerialDataReceivedEventHandler(ComReceive);
            // The receive thread starts once at load and runs independently of the port state. It
            // is not a background thread, so the Environment.Exit in Window_Closed is what ends
            // it.
            Thread ComRecThread = new Thread(ComRec);
            ComRecThread.Start();
        }

        /// <summary>
        /// The frame format is fixed at 8 data bits, no parity and one stop bit; only the port name
        /// and baud rate come from the UI, at open time.
        /// </summary>
        public void InitSerialPort()
        {
            InitComPort();
            InitBaudRate();
            InitDataBits();
            InitParity();
            InitStopBits();
        }

        public void InitComPort()
        {
            ports = System.IO.Ports.SerialPort.GetPortNames(); //获取串口名称字符串数组
            // With no ports found the combo stays empty, and its SelectedValue remains null, which
            // btn_OpenClosePort_Click reports as "no valid port".
            if (ports.Length > 0)
            {
                for (int i = 0; i < ports.Length; i++)
                {
                    comList.Add(new customer { com = ports[i] });
                }
                cmbBox_ComPorts.ItemsSource = comList;
                cmbBox_ComPorts.DisplayMemberPath = "com";//显示路径
                cmbBox_ComPorts.SelectedValuePath = "com"; //选中值路径
                cmbBox_ComPorts.SelectedValue = ports[0];  //默认选中第一个
            }
        }

        /// <summary>
        /// Items are boxed ints, so SelectedValue = 9600 selects the matching entry, and
        /// Convert.ToInt32 turns the selection back into a baud rate on open.
        /// </summary>
        public void InitBaudRate()
        {
            cmbBox_BaudRate.Items.Add(110);
            cmbBox_BaudRate.Items.Add(300);
            cmbBox_BaudRate.Items.Add(600);
            cmbBox_BaudRate.Items.Add(1200);
            cmbBox_BaudRate.Items.Add(2400);
            cmbBox_BaudRate.Items.Add(4800);
            cmbBox_BaudRate.Items.Add(9600);
            cmbBox_BaudRate.Items.Add(14400);
            cmbBox_BaudRate.Items.Add(19200);
            cmbBox_BaudRate.Items.Add(38400);
            cmbBox_BaudRate.Items.Add(57600);
            cmbBox_BaudRate.Items.Add(115200);
            cmbBox_BaudRate.SelectedValue = 9600;
        }

        public void InitDataBits()
        {
            ComPort.DataBits = 8;
        }

        public void InitParity()
        {
            ComPort.Parity = System.IO.Ports.Parity.None;
        }

        public void InitStopBits()
        {
            ComPort.StopBits = System.IO.Ports.StopBits.One;
        }

        /// <summary>
        /// Returns false only when the default fallback also fails. A sample file that loads but
        /// fails on its second read in the non-EBike branch also returns false.
        /// </summary>
        private bool InitUIConfig()
        {
            string strFilePath;
            int result = 0;

            //先尝试加载用户编辑的选项文件
            strFilePath = Environment.CurrentDirectory + "\\UserConfigFile\\" + "FTSampleConfig.pfd";
            // This path is built from the working directory, while Window_Closing and SaveSN build
            // theirs from the executable's base directory.
            if (File.Exists(strFilePath))
            {
                // A non-zero result means the saved sample file could not be used, so the default
                // for the motor selected in the combo box is loaded instead.
                result = OpenSpecifyConfig(strFilePath);
                if (result != 0)
                {
                    result = LoadDefaultConfig(null);
                    if (0 != result)
                    {
                        return false;
                    }
                }
                else
                {
                    byte byCurrChipType = 0;
                    byte byMtType = 0;
                    byCurrChipType = m_sParamCfg.m_sMotorParamCfg.byChipType;
                    // The chip type read from the file drives both the chip combo box and which
                    // family of tabs InitTabCtrl builds next.
                    SetChipType(m_sParamCfg.m_sMotorParamCfg.byChipType);
                    InitTabCtrl(byCurrChipType);
                    if (byCurrChipType == (int)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK1 || byCurrChipType == (int)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK2)
                    {
                        // The motor combo entries are in the same order as byMotorType values, so
                        // the stored number selects the entry directly.
                        cmbBox_MotorType.SelectedIndex =(int)m_sParamCfg.m_sMotorParamCfg.byMotorType;
                        m_ucEBike.SetParams();
                        m_ucEBike.UpdateParamsToUI();
                        m_ucEBike2.SetParams();
                        m_ucEBike2.UpdateParamsToUI();
                        m_ucEBike3.UpdateParamsToUI();
                    }
                    else
                    {
                        // InitTabCtrl may have just created these controls and, in doing so,
                        // loaded the MT4028 default into m_sParamCfg. The file is therefore opened
                        // a second time so its own values are the ones pushed to the UI.
                        m_ucSetting1.ClearUIContent();
                        m_ucSetting2.ClearUIContent();
                        m_ucReadParam.ClearUIContent();
                        result = OpenSpecifyConfig(strFilePath);
                        if (0 != result)
                        {
                            return false;
                        }
                        byMtType = m_sParamCfg.m_sMotorParamCfg.byMotorType;
                        cmbBox_MotorType.SelectedIndex = (int)byMtType;
                        m_ucSetting1.UpdateParaToUI();
                        m_ucSetting1.UpdateUserConfigToUI();
                        m_ucSetting2.UpdateParaToUI();
                        m_ucSetting2.UpdateUserConfigToUI();
                        m_ucReadParam.UpdateParaToUI();
                        m_ucReadParam.UpdateUserConfigToUI();
                    }
                }
            }
            else  //如果用户没有编辑的选项文件，则加载默认选项
            {
                result = LoadDefaultConfig(null);
                if (0 != result)
                {
                    return false;
                }
            }

            return true;
            
        }

        /// <summary>
        /// Loads either the given file, if it exists, or FTDefaultConfig_&lt;motor&gt;.pfd from the
        /// executable's UserConfigFile folder. For example, with "MT6038" selected the file is
        /// FTDefaultConfig_MT6038.pfd. On a non-zero result it returns at once and leaves the UI
        /// unchanged. It expects the controls for the loaded file's chip family to have been
        /// created already.
        /// </summary>
        private int LoadDefaultConfig(string filePath)
        {
            string strFullPath;
            int result = 0;

            // A null or empty filePath, or one that does not exist, falls through to the
            // motor-based default name.
            string strMtType = cmbBox_MotorType.SelectedItem as string;
            if (filePath!=null && filePath != ""  && File.Exists(filePath))
            {
                strFullPath = filePath;
            }
            else
            {
                string strExePath = AppDomain.CurrentDomain.BaseDirectory + "UserConfigFile\\";
                strFullPath = strExePath + "FTDefaultConfig_"+ strMtType +".pfd";
            }
            result = OpenSpecifyConfig(strFullPath);

            if (0 != result)
            {
                return result;
            }

            // The chip type comes from the file just loaded, not from the chip combo box.
            byte byCurrChipType = m_sParamCfg.m_sMotorParamCfg.byChipType;
            if (byCurrChipType == (int)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK1 || byCurrChipType == (int)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK2)
            {
                m_ucEBike.SetParams();
                m_ucEBike.UpdateParamsToUI();
                m_ucEBike2.SetParams();
                m_ucEBike2.UpdateParamsToUI();
                m_ucEBike3.UpdateParamsToUI();
            }
            else
            {
                m_ucSetting1.ClearUIContent();
                m_ucSetting2.ClearUIContent();
                result = OpenSpecifyConfig(strFullPath);
                m_ucSetting1.UpdateParaToUI();
                m_ucSetting1.UpdateUserConfigToUI();
                m_ucSetting2.UpdateParaToUI();
                m_ucSetting2.UpdateUserConfigToUI();
                m_ucReadParam.UpdateParaToUI();
                m_ucReadParam.UpdateUserConfigToUI();
                // Only the non-EBike branch also clears and refreshes the advanced dialog m_isw.
                m_isw.ClearUIContent();
                m_isw.UpdateUserConfigToUI();
            }
            return result;
        }
      
        /// <summary>
        /// Rebuilds myTabCtrl from scratch for a chip type, always selects the first tab, and
        /// always returns 0. For example, a FUEBK2 value builds the EBike tabs, and any other value
        /// builds the Setting tabs.
        /// </summary>
        private int InitTabCtrl(byte byBodySelectionIdx)
        {
            myTabCtrl.Items.Clear();

            if (byBodySelectionIdx == (int)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK1 || byBodySelectionIdx == (int)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK2)
            {
                InitUserCtrl_EBike();
                InitTabCtrl_EBike();
            }
            else
            {
                InitUserCtrl_MTxx();
                InitTabCtrl_MTxx();
            }

            myTabCtrl.SelectedIndex = 0;

            return 0;
        }

        /// <summary>
        /// Creates any missing Setting control and points existing ones at the current m_sParamCfg.
        /// If at least one control was newly created, it loads the MT4028 default, which overwrites
        /// m_sParamCfg's contents.
        /// </summary>
        private void InitUserCtrl_MTxx()
        {
            bool bTpFlag = false;
            if (m_ucSetting1 == null)
            {
                m_ucSetting1 = new Setting1UC() { m_sParamCfg = m_sParamCfg };
                bTpFlag = true;
            }
            else
            {
                m_ucSetting1.m_sParamCfg = m_sParamCfg;
            }
            if (m_ucSetting2 == null)
            {
                m_ucSetting2 = new Setting2UC() { m_sParamCfg = m_sParamCfg };
                bTpFlag = true;
            }
            else
            {
                m_ucSetting2.m_sParamCfg = m_sParamCfg;
            }
            if (m_ucReadParam == null)
            {
                m_ucReadParam = new Setting3UC() { m_sParamCfg = m_sParamCfg };
                bTpFlag = true;
            }
            else
            {
                m_ucReadParam.m_sParamCfg = m_sParamCfg;
            }

            if (bTpFlag == true)
            {
                //解决ui初始化时，ComboxBox里序号-1导致错误退出
                string strExePath = System.AppDomain.CurrentDomain.BaseDirectory + "UserConfigFile\\";
                string strFullPath = strExePath + "FTDefaultConfig_MT4028.pfd";
                LoadDefaultConfig(strFullPath);
            }
        }

        /// <summary>
        /// Same pattern as InitUserCtrl_MTxx, for the three EBike controls; a newly created control
        /// triggers loading of the Scooter default.
        /// </summary>
        private void InitUserCtrl_EBike()
        {
            bool bTpFlag = false;
            if (m_ucEBike == null)
            {
                m_ucEBike = new EBikeUC() { m_sParamCfg = m_sParamCfg };
                bTpFlag = true;
            }
            else
            {
                m_ucEBike.m_sParamCfg = m_sParamCfg;
            }
            if (m_ucEBike2 == null)
            {
                m_ucEBike2 = new EBikeUC2() { m_sParamCfg = m_sParamCfg };
                bTpFlag = true;
            }
            else
            {
                m_ucEBike2.m_sParamCfg = m_sParamCfg;
            }
            if (m_ucEBike3 == null)
            {
                m_ucEBike3 = new EBikeUC3() { m_sParamCfg = m_sParamCfg };
                bTpFlag = true;
            }
            else
            {
                m_ucEBike3.m_sParamCfg = m_sParamCfg;
            }

            if (bTpFlag == true)
            {
                //解决ui初始化时，ComboxBox里序号-1导致错误退出
                string strExePath = System.AppDomain.CurrentDomain.BaseDirectory + "UserConfigFile\\";
                string strFullPath = strExePath + "FTDefaultConfig_Scooter.pfd";
                LoadDefaultConfig(strFullPath);
            }
        }

        /// <summary>
        /// Each control is reused across rebuilds. A WPF element may have only one logical parent,
        /// so the content of whatever element currently holds it is cleared before it is placed in
        /// a new TabItem; otherwise the add throws.
        /// </summary>
        private void InitTabCtrl_MTxx()
        {
            TabItem ti1 = new TabItem();
            ti1.Header = "Setting1";
            var tem = m_ucSetting1.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti1.Content = m_ucSetting1;
            myTabCtrl.Items.Add(ti1);

            TabItem ti2 = new TabItem();
            ti2.Header = "Setting2";
            tem = m_ucSetting2.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti2.Content = m_ucSetting2;
            myTabCtrl.Items.Add(ti2);

            TabItem ti3 = new TabItem();
            ti3.Header = "ReadParam";
            tem = m_ucReadParam.Parent;
            if (tem != null) tem.SetValue(ContentPresenter.ContentProperty, null);
            ti3.Content = m_ucReadParam;
            myTabCtrl.Items.Add(ti3);

        }

        /// <summary>
        /// Same detaching pattern as InitTabCtrl_MTxx, for the EBike controls.
        /// </summary>
        private void InitTabCtrl_EBike()
        {
            TabItem ti1 = new TabItem();
            ti1.Header = "Setting1";
            var tem = m_ucEBike.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti1.Content = m_ucEBike;
            myTabCtrl.Items.Add(ti1);

            TabItem ti2 = new TabItem();
            ti2.Header = "Setting2";
            tem = m_ucEBike2.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti2.Content = m_ucEBike2;
            myTabCtrl.Items.Add(ti2);

            TabItem ti3 = new TabItem();
            ti3.Header = "ReadParam";
            tem = m_ucEBike3.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti3.Content = m_ucEBike3;
            myTabCtrl.Items.Add(ti3);

        }

        /// <summary>
        /// Creates or re-points each EBike control and adds it as a tab in one pass. Unlike
        /// InitUserCtrl_EBike, it loads no default configuration, and it does not clear myTabCtrl
        /// first.
        /// </summary>
        private void InitEBikeUC()
        {
            TabItem ti1 = new TabItem();
            ti1.Header = "Setting1";
            if (m_ucEBike == null)
            {
                m_ucEBike = new EBikeUC() { m_sParamCfg = m_sParamCfg };
            }
            else
            {
                m_ucEBike.m_sParamCfg = m_sParamCfg;
            }
            var tem = m_ucEBike.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti1.Content = m_ucEBike;
            myTabCtrl.Items.Add(ti1);

            TabItem ti2 = new TabItem();
            ti2.Header = "Setting2";
            if (m_ucEBike2 == null)
            {
                m_ucEBike2 = new EBikeUC2() { m_sParamCfg = m_sParamCfg };
            }
            else
            {
                m_ucEBike2.m_sParamCfg = m_sParamCfg;
            }
            tem = m_ucEBike2.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti2.Content = m_ucEBike2;
            myTabCtrl.Items.Add(ti2);

            TabItem ti3 = new TabItem();
            ti3.Header = "ReadParam";
            if (m_ucEBike3 == null)
            {
                m_ucEBike3 = new EBikeUC3() { m_sParamCfg = m_sParamCfg };
            }
            else
            {
                m_ucEBike3.m_sParamCfg = m_sParamCfg;
            }
            tem = m_ucEBike3.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti3.Content = m_ucEBike3;
            myTabCtrl.Items.Add(ti3);

            myTabCtrl.SelectedIndex = 0;
        }

        /// <summary>
        /// The download page goes into the top tab control, myTopTalCtrl, not myTabCtrl, so
        /// InitTabCtrl rebuilds never remove it. Its control is created only once.
        /// </summary>
        private void InitDownloadTabCtrl()
        {
            TabItem ti1 = new TabItem();
            ti1.Header = "Download";
            ti1.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(25, 127, 159)); //色号->RGB
            if (m_ucWrite == null)
            {
                m_ucWrite = new WriteUC();
            }
            var tem = m_ucWrite.Parent;
            if (tem != null)
            {
                tem.SetValue(ContentPresenter.ContentProperty, null);
            }
            ti1.Content = m_ucWrite;
            myTopTalCtrl.Items.Add(ti1);
        }

        public void InitContentCtrl()
        {
        }

        /// <summary>
        /// The entry order is significant: byMotorType is stored as the motor combo's index, so
        /// reordering entries would change which motor a saved number selects.
        /// </summary>
        public void InitChipType()
        {
            cmbBox_MotorType.Items.Add("MT4028");
            cmbBox_MotorType.Items.Add("MT4056_F");
            cmbBox_MotorType.Items.Add("MT4056_R");
            cmbBox_MotorType.Items.Add("MT6038");
            cmbBox_MotorType.Items.Add("MT6056_F");
            cmbBox_MotorType.Items.Add("MT6056_R");
            cmbBox_MotorType.Items.Add("Scooter");
            cmbBox_MotorType.Items.Add("eBike");

            cmbBox_ChipType.Items.Add("FU68XX");
            cmbBox_ChipType.Items.Add("FU6811");
            cmbBox_ChipType.Items.Add("FU6812");
            cmbBox_ChipType.Items.Add("FU6813");
            cmbBox_ChipType.Items.Add("FU6832");
            cmbBox_ChipType.Items.Add("FU5821");
            cmbBox_ChipType.Items.Add("FUEBK1");
            cmbBox_ChipType.Items.Add("FUEBK2");
            cmbBox_ChipType.Items.Add("FU6815");

            //下拉列表 默认选中
            cmbBox_MotorType.SelectedIndex = 6;
            cmbBox_ChipType.SelectedIndex = cmbBox_MotorType.SelectedIndex;
            m_sParamCfg.m_sMotorParamCfg.byMotorType = (byte)cmbBox_MotorType.SelectedIndex;

            string str = cmbBox_MotorType.SelectedItem as string;  //获取选中的项
        }

        /// <summary>
        /// If the flags cannot be parsed, nothing is disabled. The tab count includes the Download
        /// tab added earlier by InitDownloadTabCtrl.
        /// </summary>
        private void EnableDebugDownloadPage()
        {
            byte byRdCmdEn = 0, bySetParamEn = 0;
            int TabIndex = 0;
            bool bRt = ParseDbgDloadEnFromIni(ref byRdCmdEn, ref bySetParamEn);

            if (!bRt)
            {
                return;
            }

            TabIndex = myTopTalCtrl.Items.Count;
            // A read-command flag of 0 disables the debug tab and its command buttons, and moves
            // the selection to tab 1 when one exists.
            if (byRdCmdEn == 0)
            {
                tabItem_Debug.IsEnabled = false;
                ckBox_WriteToFlash.IsEnabled = false;
                btn_OnlyRead.IsEnabled = false;
                btn_SendCWCCW.IsEnabled = false;
                btn_StopMotor.IsEnabled = false;
                btn_GenHFile.IsEnabled = false;
                if (TabIndex > 1)  
                    myTopTalCtrl.SelectedIndex = 1;
            }
            // A set-parameter flag of 0 disables tab 1 and its send settings and selects tab 0.
            // When both flags are 0, this later step wins, so tab 0 ends up selected.
            if (bySetParamEn == 0)
            {
                if (TabIndex > 1)  //Has Debug Item
                {
                    TabItem TabTmp = (TabItem)this.myTopTalCtrl.Items[1];
                    TabTmp.IsEnabled = false;
                    EnableSendSetBox(false);
                    myTopTalCtrl.SelectedIndex = 0;
                }
                
            }
        }
        #endregion

        /// <summary>
        /// Closing runs before Closed, so the configuration file exists by the time SaveSN loads
        /// it.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            string strExePath = AppDomain.CurrentDomain.BaseDirectory + "UserConfigFile\\";
            string strFilePath = strExePath + "FTSampleConfig.pfd";
            SaveConfigFile(strFilePath);
        }

        /// <summary>
        /// SaveSN relies on the file written in Window_Closing. Environment.Exit is needed to stop
        /// the foreground receive thread, which Shutdown alone would leave running.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            SaveSN();
            Settings.Default.Save();
            System.Windows.Application.Current.Shutdown();
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Reloads the just-saved XML config and appends, under the UserConfig root, a WriteWnd
        /// element holding the stored serial number as its SN child. Setting XmlResolver to null
        /// stops the load from resolving external resources such as a DTD.
        /// </summary>
        private void SaveSN()
        {
            string strExePath;
            strExePath = AppDomain.CurrentDomain.BaseDirectory + "UserConfigFile\\";
            string strFilePath = strExePath + "FTSampleConfig.pfd";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strFilePath);

            XmlNode root = doc.SelectSingleNode("UserConfig");

            //添加子节点
            XmlElement node = doc.CreateElement("WriteWnd");     //创建一个节点
            XmlElement nodechild = doc.CreateElement("SN");      //创建一个子节点
            nodechild.InnerText = Settings.Default.mySN;                      //设置节点值
            node.AppendChild(nodechild);                                      //在node节点中添加nodechild子节点
            root.AppendChild(node);
            doc.Save(strFilePath);
        }

        #region Bottom btn click event
        /// <summary>
        /// Cancelling the dialog changes nothing. Otherwise the tabs are rebuilt for the file's
        /// chip type, and for non-EBike chips the file is read again, because InitTabCtrl may have
        /// loaded a default over it while creating controls.
        /// </summary>
        private void MenuOpen_Click(object sender, RoutedEventArgs e)
        {
            int result = 0;

            OpenFileDialog openFileDialog = new OpenFileDialog ();
            openFileDialog.InitialDirectory = Environment.CurrentDirectory + "\\UserConfigFile";
            openFileDialog.Filter = "pfd files(*.pfd)|*.pfd";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == true)
            {
                string strFileName = openFileDialog.FileName.ToString();
                result = OpenSpecifyConfig(strFileName);
              
                byte byCurrChipType; 
                byCurrChipType = m_sParamCfg.m_sMotorParamCfg.byChipType;
                InitTabCtrl(byCurrChipType);
                SetChipType(byCurrChipType);
                if (byCurrChipType == (int)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK1 || byCurrChipType == (int)ParamStructureDef.E_FTMCU_CHIP_TYPE.eFTMcu_CHIP_FUEBK2)
                {
                    m_ucEBike.SetParams();
                    m_ucEBike.UpdateParamsToUI();
                    m_ucEBike2.SetParams();
                    m_ucEBike2.UpdateParamsToUI();
                    m_ucEBike3.UpdateParamsToUI();
                }
                else
                {
                    m_ucSetting1.ClearUIContent();
                    m_ucSetting2.ClearUIContent();
                    result = OpenSpecifyConfig(strFileName);
                    if (0 != result)
                    {
                        return;
                    }
                    cmbBox_MotorType.SelectedIndex = (int)m_sParamCfg.m_sMotorParamCfg.byMotorType;
                    m_ucSetting1.UpdateParaToUI();
                    m_ucSetting1.UpdateUserConfigToUI();
                    m_ucSetting2.UpdateParaToUI();
                    m_ucSetting2.UpdateUserConfigToUI();
                    m_ucReadParam.UpdateParaToUI();
                    m_ucReadParam.UpdateUserConfigToUI();
                }
            } 
        }

        private void MenuSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "pfd files(*.pfd)|*.pfd";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;

            // Only chip type codes 0, 1 and 2 copy UI values back into m_sParamCfg. This happens
            // before the dialog opens, so it takes effect even if the user cancels.
            byte byCurrChipType = 0;
            byCurrChipType = GetChipType();
            if (byCurrChipType == 0 || byCurrChipType == 1 || byCurrChipType == 2)
            {
                m_ucSetting1.ConverUIToParam();
                m_ucSetting2.ConverUIToParam();
                m_ucReadParam.ConverUIToParam();
            }
            saveFileDialog.InitialDirectory = Environment.CurrentDirectory + "\\UserConfigFile";
            if (saveFileDialog.ShowDialog() == true)
            {
                string strFileName = saveFileDialog.FileName.ToString();
                SaveConfigFile(strFileName);
            } 
        }

        /// <summary>
        /// Loads the default for the selected motor so its chip type can rebuild the tabs.
        /// LoadDefaultConfig then reads the same file again and pushes it to the controls, and
        /// finally the chip combo box is set to match.
        /// </summary>
        private void MenuLoadDefault_Click(object sender, RoutedEventArgs e)
        {
            int result = 0;
            result = OpenSpecifyConfig(AppDomain.CurrentDomain.BaseDirectory + "UserConfigFile\\FTDefaultConfig_" + cmbBox_MotorType.SelectedItem + ".pfd");
            InitTabCtrl(m_sParamCfg.m_sMotorParamCfg.byChipType);
            result = LoadDefaultConfig(null);
            SetChipType(m_sParamCfg.m_sMotorParamCfg.byChipType);
        }

        private void MenuAbout_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show(Title + "\nAll rights reserved.@2020 Contoso Ltd.", "About");
        }

        /// <summary>
        /// Reuses the single AdvancedDlg instance created in Window_Loaded, showing it modally and
        /// closing it once the dialog returns.
        /// </summary>
        private void MenuAdvanced_Click(object sender, RoutedEventArgs e)
        {
            m_isw.SetCurrentOsToBk();
            m_isw.ShowDialog();
            m_isw.Close();
        }

        /// <summary>
        /// Opens or closes ComPort depending on m_bPortIsOpen.
        /// </summary>
        private void btn_OpenClosePort_Click(object sender, RoutedEventArgs e)
        {
            if (cmbBox_ComPorts.SelectedValue == null)
            {
                 System.Windows.MessageBox.Show("There is no valid port!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
               

                if (!m_bPortIsOpen)  //打开串口
                {
                    int result = 0;
                    
                    // Any exception while setting up, opening or matching the baud rate reports
                    // that the port is busy and refreshes the port list through GetPorts.
                    try
                    {
                        // Clears received data left over from a previous session before the new
                        // one starts.
                        if (recQueueAll.Count > 0) recQueueAll.Clear();
                        ComPort.PortName = cmbBox_ComPorts.SelectedValue.ToString();
                        ComPort.BaudRate = Convert.ToInt32(cmbBox_BaudRate.SelectedValue);
                        ComPort.Open();
                        m_strCurrPort = ComPort.PortName;
                        if (ckBox_MatchBaudRateAuto.IsChecked == true)  //自适应波特率
                        {
                            // MatchBaudRate runs only when the auto-match box is checked; its
                            // non-zero result closes the port again through the else branch below.
                            result = MatchBaudRate();
                        }
                    }
                    catch
                    {
                        System.Windows.MessageBox.Show("Unable to open serial port, please make sure this serial port is not occupied.", "Error",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                        //刷新COM口
                        GetPorts();
                        return;
                    }

                    if (result == 0)
                    {
                        SetAfterOpen();
                    }
                    else
                    {
                        ComPort.DiscardOutBuffer();
                        ComPort.DiscardInBuffer();
                        m_bWaitClose = true;
                        ComPort.Close();
                        m_bWaitClose = false;

                        SetAfterClose();
                    }
                }
                else //关闭串口
                {
                    try
                    {
                        string time = string.Format("{0:yyyyMMdd}", DateTime.Now);
                        
                        ComPort.DiscardOutBuffer();
                        ComPort.DiscardInBuffer();
                        m_bWaitClose = true;
                        // DispatcherHelper.DoEvents keeps the UI thread processing messages while
                        // it waits for m_bListening to clear, instead of blocking it.
                        while (m_bListening == true)
                        {
                            DispatcherHelper.DoEvents();
                        }
                        ComPort.Close();
                        m_bWaitClose = false;
                        SetAfterClose();
                    }
                    catch
                    {
                        // If the port is already closed when closing fails, SetComLose runs
                        // instead of showing an error.
                        if (ComPort.IsOpen == false)
                        {
                            SetComLose();
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("Unable to close serial port.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    } 
                }
            }
        }
        #endregion
    }

}
