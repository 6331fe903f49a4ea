/*
 * Provides a WPF dialog with two modes. In header mode it lets the user pick a C header path, and
 * WriteArrayToTxt renders the motor configuration copied from the main window as a block of
 * #define lines. In e-bike mode it lets the user pick a binary file, and pressing OK patches a
 * byte range of that file from a 128-byte buffer. Callers set the dialog up before showing it:
 * SetEBikeFlag picks the mode, SetEBikeBuf and SetFileOffsetLen supply the bytes and the range,
 * SetMotorConfigParam takes the configuration, and SetFilePath preloads a path. Both modes keep
 * the chosen path in one shared field, and OK and Cancel both clear the mode flag.
 */
namespace Prod_SyteTro
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Microsoft.Win32;

    public partial class GenHFileDlg : Window
    {
        /// <summary>
        /// Set once in the constructor; SetMotorConfigParam takes its configuration from here, and
        /// WriteArrayToTxt reads the twelve multi-speed and multi-duty entries through it.
        /// </summary>
        MainWindow mainWindow;

        /// <summary>
        /// Starts as an empty string and holds the last path chosen in the browse dialog or passed
        /// to SetFilePath; GetHeaderFilePath and GetBinFilePath both return it.
        /// </summary>
        string m_strUserFilePath;
        /// <summary>
        /// Decides whether the browse button looks for .bin or .h files and whether OK patches a
        /// binary file; btnOk_Click and btnCancel_Click both reset it to false, so it has to be set
        /// again before each showing.
        /// </summary>
        private bool m_bIsEBike = false;

        /// <summary>
        /// Fixed-size source for the binary patch; SetEBikeBuf fills it and btnOk_Click passes it
        /// to WriteArrayToBin, so at most 128 bytes can ever be written.
        /// </summary>
        byte[] m_byEfuseBuf = new byte[128];
        /// <summary>
        /// Byte position in the target file where the patch starts; set by SetFileOffsetLen, and 0
        /// until then.
        /// </summary>
        int m_offset = 0;
        /// <summary>
        /// Count of buffer bytes to write, 0 until SetFileOffsetLen runs; with a count of 0 the OK
        /// handler writes nothing but still needs offset 0 to be below the file length.
        /// </summary>
        int m_len = 0;

        /// <summary>
        /// WriteArrayToTxt reads every configurable value from this property, so
        /// SetMotorConfigParam has to run first for the header to reflect the main window's current
        /// settings.
        /// </summary>
        public ParamStructureDef m_sParamCfg { get; set; }


        public GenHFileDlg()
        {
            // Must run before anything touches textBox_HeaderFile or button_HeaderFile, because it
            // creates the controls declared in the XAML.
            InitializeComponent();
            // The cast throws InvalidCastException if the application's main window is of another
            // type, so the dialog can only be built inside this application.
            mainWindow = (MainWindow)(System.Windows.Application.Current.MainWindow);

            m_strUserFilePath = "";
        }

        private void button_HeaderFile_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog();
            // The folder is resolved against the process's current working directory, which is not
            // always the executable's folder.
            dlg.InitialDirectory = Environment.CurrentDirectory + "\\UserConfigFile";
            // The e-bike branch shows the path in the text box, and btnOk_Click later uses that
            // text as the target file; the header branch only records the path.
            if (m_bIsEBike)
            {
                dlg.Filter = "bin files(*.bin)|*.bin|All files (*.*)|*.*";
                if (dlg.ShowDialog() == true)
                {
                    // Open document
                    textBox_HeaderFile.Text = dlg.FileName;
                    // The tooltip shows the full path when the text box is too narrow to display
                    // it.
                    textBox_HeaderFile.ToolTip = dlg.FileName;
                    // Keeps a copy for the getters; btnOk_Click itself reads the text box, not
                    // this field.
                    m_strUserFilePath = textBox_HeaderFile.Text;
                }
            }
            else
            {
                dlg.DefaultExt = ".h";
                // The first entry is the default because FilterIndex is 1-based.
                dlg.Filter = "Header files(*.H,*.h)|*.H;*h|All files (*.*)|*.*";
                dlg.FilterIndex = 1;
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes, so later relative lookups such as the UserConfigFile folder still
                // resolve the same way.
                dlg.RestoreDirectory = true;

                Nullable<bool> result;
                // ShowDialog returns a nullable bool; only true means a file was chosen, and on
                // cancel the previous path and text box stay as they were.
                result = dlg.ShowDialog();
                if (result == true)
                {
                    m_strUserFilePath = dlg.FileName;
                    button_HeaderFile.ToolTip = m_strUserFilePath;

                    // Shows the new path in the text box, which the e-bike branch sets directly
                    // instead.
                    InitUIContent();
                }
            }
        }

        /// <summary>
        /// Returns an empty string until a file has been chosen or SetFilePath has succeeded.
        /// </summary>
        public string GetHeaderFilePath()
        {
            return m_strUserFilePath;
        }
        /// <summary>
        /// Same field as the header path; both modes share one stored path.
        /// </summary>
        public string GetBinFilePath()
        {
            return GetHeaderFilePath();
        }

        /// <summary>
        /// Rejects an empty string with false and leaves the current path untouched; a null
        /// argument throws on the Length check.
        /// </summary>
        public bool SetFilePath(string strFilePath)
        {
            if (strFilePath.Length <= 0)
                return false;

            m_strUserFilePath = strFilePath;
            // Keeps the text box in step with the stored path so btnOk_Click sees the preloaded
            // path in e-bike mode.
            InitUIContent();
            return true;
        }

        /// <summary>
        /// Always returns true; its only effect is to mirror the stored path into the text box.
        /// </summary>
        private bool InitUIContent()
        {
            textBox_HeaderFile.Text = m_strUserFilePath;

            return true;

        }

        /// <summary>
        /// Takes the main window's configuration as it stands at call time and always returns 0.
        /// </summary>
        public int SetMotorConfigParam()
        {
            m_sParamCfg = mainWindow.m_sParamCfg;

            return 0;
        }

        /// <summary>
        /// Call this before showing the dialog; the OK and Cancel handlers clear the flag
        /// afterwards.
        /// </summary>
        public void SetEBikeFlag(bool bIsEBike)
        {
            m_bIsEBike = bIsEBike;
        }

        /// <summary>
        /// Copies the smaller of the two lengths. For example, a 200-byte input keeps its first 128
        /// bytes, while a 16-byte input overwrites only bytes 0 to 15 and leaves bytes 16 to 127 as
        /// they were. A null argument throws.
        /// </summary>
        public void SetEBikeBuf(byte[] byBuf)
        {
            int len = (byBuf.Length <= m_byEfuseBuf.Length) ? byBuf.Length : m_byEfuseBuf.Length;
            Array.Copy(byBuf, m_byEfuseBuf, len);
        }

        /// <summary>
        /// Stores the values without checking them; WriteArrayToBin checks the range against the
        /// file length when OK is pressed.
        /// </summary>
        public void SetFileOffsetLen(int offset, int len)
        {
            m_offset = offset;
            m_len = len;
        }

        /// <summary>
        /// Builds the whole header text in memory and then writes it in one pass. It returns false
        /// for a null path or for any exception raised while building or writing, so a failed call
        /// leaves no partial file from this method.
        /// </summary>
        public bool WriteArrayToTxt(byte[] byEfuseBuf, string path)
        {
            // An empty path gets past this check, but FileStream then throws, which the catch
            // turns into false.
            if (path == null)
            {
                return false;
            }

            try
            {
                uint McuClk = 0;
                uint PwmClk = 0;
                string HWstr = "";
                string CharUseTimer = "";
                string AlignUseTimer = "";
                bool UserCustomerParam = true; //用于选择配置参数的方式
                // The flag is set to true just above, so the banner and the #ifndef/#define
                // include guard are always written; the #endif at the end closes that guard.
                if (UserCustomerParam == true)
                {
                    HWstr += "/**************************** (C) COPYRIGHT 2015 Selrotec shenzhen *****************************\r\n";
                    HWstr += "* File Name          : Customer.h \r\n";
                    HWstr += "* Author             : Selrotec  Appliction Team\r\n";
                    HWstr += "* Version            : V1.0 \r\n";
                    HWstr += "* Date               : 01/07/2015 \r\n";
                    HWstr += "* Description        : This file contains all the user interface parameter used for Motor Control. \r\n";
                    HWstr += "*************************************************************************************************** \r\n";
                    HWstr += "* All Rights Reserved \r\n";
                    HWstr += "**************************************************************************************************/\r\n";
                    HWstr += "\r\n";
                    HWstr += "/* Define to prevent recursive inclusion --------------------------------------------------------*/\r\n";
                    HWstr += "#ifndef __CUSTOMER_H_\r\n";
                    HWstr += "#define __CUSTOMER_H_\r\n";
                }

                HWstr += "\r\n";
                // Scratch variables reused line by line: int_tmp feeds MOTOR_SPEED_BASE, float_tmp
                // every F-formatted value, and u_tmp every D-formatted count or flag.
                int int_tmp = 0;
                string WriteStr;
                double float_tmp = 0;
                UInt16 u_tmp = 0;

                HWstr += "/*芯片参数值------------------------------------------------------------------*/\r\n";
                HWstr += "/*CPU and PWM Parameter*/\r\n";
                // Lines whose value is assigned as a literal here come out the same for every
                // configuration; only the values read from m_sParamCfg or mainWindow change the
                // output.
                float_tmp = 24.0;
                // F1 rounds to one decimal, so 24.0 becomes (24.0); string.Format uses the current
                // culture, so the decimal separator follows the system's number settings.
                WriteStr = string.Format("#define \tMCU_CLOCK\t\t ({0:F1})               // 主频24M\r\n", float_tmp);
                HWstr += WriteStr;
                // The configured frequency is widened to double before formatting, so a value of
                // 16 is written as (16.0).
                float_tmp = m_sParamCfg.m_sMotorSpeedCfg.wPwmFreq;
                WriteStr = string.Format("#define \tPWM_FREQUENCY\t ({0:F1})               // 载波频率(KHZ)\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "/*deadtime Parameter*/\r\n";
                float_tmp = 0.7;
                WriteStr = string.Format("#define \tPWM_DEADTIME     ({0:F1})               // 死区时间(us)  死区时间一般设置在0.8~1.5之间\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "/*single resistor sample Parameter*/\r\n";
                // Left as a C expression, so the firmware build computes it; with PWM_DEADTIME at
                // 0.7 the window is 1.6 us.
                HWstr += "#define \tMIN_WIND_TIME\t (PWM_DEADTIME+0.90)    // 单电阻最小采样窗口(us)\r\n";
                HWstr += "\r\n";
                HWstr += "/*Power filter Parameter*/\r\n";
                float_tmp = 0.25;
                // The _Q15 wrapper is emitted as plain text around the formatted number; the
                // fixed-point conversion happens when the header is compiled, not here.
                WriteStr = string.Format("#define \tPOWER_KLQFP      _Q15({0:F2})\t\t    // 功率计算低通滤波系数\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";

                HWstr += "/*电机参数值------------------------------------------------------------------*/\r\n";
                HWstr += "/*motor Parameter*/\r\n";
                // D writes a plain integer, so 4 pole pairs become (4); the value is stored in a
                // UInt16 first.
                u_tmp = m_sParamCfg.m_sMotorParamCfg.wPole;
                WriteStr = string.Format("#define \tPole_Pairs       ({0:D})                // 极对数\r\n", u_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorParamCfg.dRS;
                WriteStr = string.Format("#define \tRS               ({0:F3})            // 相电阻 , ohm\t\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorParamCfg.dLD;
                // F6 keeps six decimals because inductances are given in henries, so 0.00035
                // prints as (0.000350); anything below 0.0000005 prints as zero.
                WriteStr = string.Format("#define \tLD               ({0:F6})               // D轴相电感 , H\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorParamCfg.dLQ;
                WriteStr = string.Format("#define \tLQ               ({0:F6})\t            // Q轴相电感 , H\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorParamCfg.dKe;
                WriteStr = string.Format("#define \tKe               ({0:F3})\t\t\t    //\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";

                HWstr += "/*硬件板子参数设置值------------------------------------------------------------------*/\r\n";
                HWstr += "/*hardware current sample Parameter*/\r\n";
                HWstr += "/*电流基准的电路参数*/\r\n";
                float_tmp = m_sParamCfg.m_sBoardParamCfg.dRShunt;
                WriteStr = string.Format("#define \tHW_RSHUNT\t\t ({0:F3})               // 采样电阻， ohm\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sBoardParamCfg.dAMP;
                WriteStr = string.Format("#define \tHW_AMPGAIN\t\t ({0:F2})\t\t\t    // 运放放大倍数r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sBoardParamCfg.dADCRef;
                WriteStr = string.Format("#define \tHW_ADC_REF\t\t ({0:F1})\t\t\t    // ADC参考电压\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";

                HWstr += "/*hardware voltage sample Parameter*/\r\n";
                HWstr += "/*母线电压采样分压电路参数*/\r\n";
                // The divider resistors come from the motor parameter block, not the board block,
                // and are written in kilo-ohms with one decimal.
                float_tmp = m_sParamCfg.m_sMotorParamCfg.wRV1;
                WriteStr = string.Format("#define \tRV1\t\t  \t\t ({0:F1}) \t            // 单位K欧姆\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorParamCfg.wRV2;
                WriteStr = string.Format("#define \tRV2 \t\t  \t ({0:F1}) \t            // 单位K欧姆r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorParamCfg.wRV3 ;
                WriteStr = string.Format("#define \tRV3_Actual\t\t ({0:F1}) \t            // 单位K欧姆，实际PCB上的值\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                // RV3_Start refers to VC before VC is defined a few lines further down; C macros
                // expand where they are used, so the order does not matter to the compiler.
                HWstr += "#define \tRV3_Start\t\t (2.0*VC)\r\n";
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorStartCfg.dVC;
                WriteStr = string.Format("#define \tVC\t\t         ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                // These ratios turn the divider into a full-scale bus voltage. For example,
                // RV1=100, RV2=0 and RV3_Actual=10 give RV_Actual=11, and with HW_ADC_REF at 5.0
                // the board maximum comes to 55 V.
                HWstr += "#define \tRV_Actual\t     ((RV1+RV2+RV3_Actual)/RV3_Actual)      // Max Voltage 30V\r\n";
                HWstr += "#define \tRV_Start\t\t ((RV1+RV2+RV3_Start)/RV3_Start) \t\t// Max Voltage 30V\r\n";
                HWstr += "#define \tHW_BOARD_VOLT_MAX_Actual\t (HW_ADC_REF*RV_Actual)\t\r\n";
                HWstr += "#define \tHW_BOARD_VOLT_MAX_Start\t     (HW_ADC_REF*RV_Start)\t\r\n";

                HWstr += WriteStr;
                HWstr += "\r\n";

                HWstr += "\r\n";
                HWstr += "/*时间设置值------------------------------------------------------------*/\r\n";
                // In this block only Align_Time comes from the configuration; Calib_Time,
                // Charge_Time and the four staged Align_Time values are fixed.
                u_tmp = 1000;
                WriteStr = string.Format("#define \tCalib_Time                  {0:D}            // 单位:次，校正次数，固定1000次\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 300;
                WriteStr = string.Format("#define \tCharge_Time                 {0:D}            // 单位:ms，预充电时间\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = m_sParamCfg.m_sMotorStartCfg.wAlignTime;
                WriteStr = string.Format("#define \tAlign_Time                  {0:D}            // 单位:ms，预定位时间\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "/*逆风启动时候需要分段给不同时间的预定位计数*/\r\n";
                u_tmp = 2000;
                WriteStr = string.Format("#define \tAlign_Time1                 {0:D}            // 单位:ms，预定位时间r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1500;
                WriteStr = string.Format("#define \tAlign_Time2                 {0:D}            // 单位:ms，预定位时间\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1000;
                WriteStr = string.Format("#define \tAlign_Time3                 {0:D}            // 单位:ms，预定位时间\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 500;
                WriteStr = string.Format("#define \tAlign_Time4                 {0:D}            // 单位:ms，预定位时间\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "\r\n";

                HWstr += "/*正常运行时估算算法的参数设置值------------------------------------------------------------*/\r\n";
                HWstr += "/* obsever parameter value */\r\n";
                // Emitted as an expression over MOTOR_SPEED_BASE and Pole_Pairs, both written
                // later or earlier in this file; 3000 rpm with 4 pole pairs gives (3000/60)*4 =
                // 200 Hz.
                HWstr += "#define \tBASE_FREQ\t    ((MOTOR_SPEED_BASE/60)*Pole_Pairs)\t  // speed base value UINT HZ，基准频率\r\n";
                float_tmp = 0.70;
                WriteStr = string.Format("#define \tOBS_KSLIDE\t\t\t        _Q15({0:F1})      // SMO算法里的滑膜增益值\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "\r\n";
                HWstr += "/*逆风判断时的估算算法设置值------------------------------------------------------------*/\r\n";
                // The tailwind detection time, observer and speed bandwidths, and the tailwind PI
                // gains below are all fixed literals.
                u_tmp = 100;
                WriteStr = string.Format("#define \tTailWind_Time\t\t\t    {0:D}        \t  // 顺逆风检测时间，单位:ms */\r\n", u_tmp);
                HWstr += WriteStr;
                float_tmp = 20;
                WriteStr = string.Format("#define \tATO_BW_Wind\t\t\t        {0:F1}           // observer bandwidth filter value，逆风判断观测器带宽的滤波值，经典值为8.0-100.0\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 30;
                WriteStr = string.Format("#define \tSPD_BW_Wind\t\t\t        {0:F1}\t\t     // speed bandwidth filter value，逆风判断速度带宽的滤波值，经典值为5.0-40.0 \r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "/**逆风顺风状态下的KP、KI****/\r\n";
                float_tmp = 1.80;
                WriteStr = string.Format("#define \tDKP_TailWind\t\t        _Q12({0:F2})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.38;
                WriteStr = string.Format("#define \tDKI_TailWind\t\t        _Q12({0:F2})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 1.80;
                WriteStr = string.Format("#define \tQKP_TailWind\t\t        _Q12({0:F2})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.38;
                WriteStr = string.Format("#define \tQKI_TailWind\t\t        _Q12({0:F2})\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "\r\n";

                HWstr += "/*启动参数参数值------------------------------------------------------------*/\r\n";
                HWstr += "/* current set value */\r\n";
                // I_Value scales amps to a Q15 fraction of the ADC reference; 1 A through a 0.05
                // ohm shunt with gain 8 and a 5.0 V reference becomes _Q15(0.08), and every
                // current define below passes through it.
                HWstr += "#define \tI_Value(Curr_Value)\t\t    _Q15(((Curr_Value*HW_RSHUNT*HW_AMPGAIN)/(HW_ADC_REF)))  \r\n";
                HWstr += "/*********** IPD parameter ***********/\r\n";
                HWstr += "/******* 初始位置检查参数 **********/\r\n";
                u_tmp = 0;
                WriteStr = string.Format("#define \tPosCheckEnable              ({0:D})\t\t // 初始位置使能\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 0;
                WriteStr = string.Format("#define \tAlignTestMode               ({0:D})\t     // 预定位测试模式\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
               
                u_tmp = 0;
                WriteStr = string.Format("#define \tLarge_Inductor              ({0:D})  \t\t //  \r\n", u_tmp);
                HWstr += WriteStr;
                // Large_Inductor is fixed at 0 and Small_Inductor at 1, and Inductor_Choosen
                // always selects Small_Inductor.
                u_tmp = 1;  //小于0.001h，一般表贴电机取1， 大于0.01h，取0 ，在0.001-0.01h之间，测试电机状态，来选值
                WriteStr = string.Format("#define \tSmall_Inductor              ({0:D})  \t\t // 小于0.001h  \r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "#define \tInductor_Choosen            (Small_Inductor)  \r\n";
                HWstr += "\r\n";
                // The IPD pulse on, off and brake times and the duty are fixed literals; the
                // emitted comments give the minimum each one needs.
                u_tmp = 200;
                WriteStr = string.Format("#define \tPWM_ON_Time                 ({0:D})         // us，必须大于200us\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 560;
                WriteStr = string.Format("#define \tPWM_OFF_Time                ({0:D})         // us ，必须大于200us\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 200;
                WriteStr = string.Format("#define \tPWM_Brake_Time              ({0:D})         // us ，必须大于200us\r\n", u_tmp);
                HWstr += WriteStr;
                float_tmp = 0.70;
                WriteStr = string.Format("#define \tPWM_Duty                    ({0:F2})         // 必须大于0.6 \r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "\r\n";
                HWstr += "/***预定位的Kp、Ki****/\r\n";
                float_tmp = 1.50;
                WriteStr = string.Format("#define \tDKP_Alignment\t            _Q12({0:F2})     // 预定位的KP\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.05;
                WriteStr = string.Format("#define \tDKI_Alignment\t            _Q12({0:F2})     // 预定位的KI\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 1.50;
                WriteStr = string.Format("#define \tQKP_Alignment\t            _Q12({0:F2})\t // 预定位的KP\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.05;
                WriteStr = string.Format("#define \tQKI_Alignment\t            _Q12({0:F2})\t // 预定位的KI\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.0;
                WriteStr = string.Format("#define \tID_Align_CURRENT            I_Value({0:F2})  // D 轴定位电流\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0;
                WriteStr = string.Format("#define \tIQ_Align_CURRENT            I_Value({0:F2})\t // Q 轴定位电流\r\n", float_tmp);
                HWstr += WriteStr;
                // The configured dIQAlign is emitted as a Q15 value with two decimals under the
                // name Align_DAxisValue; the D and Q align currents beside it are fixed.
                float_tmp = m_sParamCfg.m_sMotorStartCfg.dIQAlign;
                WriteStr = string.Format("#define \tAlign_DAxisValue            _Q15({0:F2})\t // 预定位 UD 分量大小\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 3.5;
                WriteStr = string.Format("#define \tIQ_Align_CURRENT1           I_Value({0:F2})\t // Q 轴定位电流\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 3.0;
                WriteStr = string.Format("#define \tIQ_Align_CURRENT2           I_Value({0:F2})\t // Q 轴定位电流\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 1.5;
                WriteStr = string.Format("#define \tIQ_Align_CURRENT3           I_Value({0:F2})\t // Q 轴定位电流\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 1.5;
                WriteStr = string.Format("#define \tIQ_Align_CURRENT4           I_Value({0:F2})  // Q 轴定位电流\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                // The configured align angle is widened to double and written with two decimals.
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wAlignAngle;
                WriteStr = string.Format("#define \tAlign_Angle                 ({0:F2})\t\t // 预定位角度\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 0;
                WriteStr = string.Format("#define \tID_Start_CURRENT            I_Value({0:F2})  // D 轴启动电流\r\n", float_tmp);
                HWstr += WriteStr;
                // Only the Q-axis start current comes from the configuration; the D-axis start and
                // run currents are 0 and the Q-axis run current is fixed at 0.90 A.
                float_tmp = m_sParamCfg.m_sMotorStartCfg.dIQStart;
                WriteStr = string.Format("#define \tIQ_Start_CURRENT            I_Value({0:F2})\t // Q 轴启动电流\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 0;
                WriteStr = string.Format("#define \tID_RUN_CURRENT              I_Value({0:F2})\t // D 轴运行电流\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.90;
                WriteStr = string.Format("#define \tIQ_RUN_CURRENT              I_Value({0:F2})\t // Q 轴运行电流\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";

                HWstr += "/********Omega启动的参数**********/\r\n";
                // The minimum, RUN1 to RUN5 and tail bandwidths come from the start configuration,
                // each with one decimal, while ATO_BW itself is fixed at 8.0.
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wAtoBw;
                WriteStr = string.Format("#define \tATO_BW_Min                  ({0:F1})\t\t    // \r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun1;
                WriteStr = string.Format("#define \tATO_BW_RUN1                  ({0:F1})\t\t    // \r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)m_sParamCfg.m_sMotorStartCfg.wAtoBwRun2;
                WriteStr = string.Format("#define \tATO_BW_RUN2                  ({0:F1})\t\t    // ATO BW RUN2\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun3;
                WriteStr = string.Format("#define \tATO_BW_RUN3                   ({0:F1})\t            // ATO 带宽滤波步进值\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun4;
                WriteStr = string.Format("#define \tATO_BW_RUN4                   ({0:F1})\t            // ATO 带宽滤波步进值\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wAtoBwRun5;
                WriteStr = string.Format("#define \tATO_BW_RUN5                   ({0:F1})\t            // ATO 带宽滤波步进值\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 8.0;
                WriteStr = string.Format("#define \tATO_BW                      ({0:F1})\t\t    // ATO 带宽滤波初始值\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "/*******顺风闭环启动ATO分段值****/\r\n";
                float_tmp = (double)m_sParamCfg.m_sMotorStartCfg.wAtoBwTailLow;
                WriteStr = string.Format("#define \tATO_BW_TailLow\t\t\t    {0:F1}\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)m_sParamCfg.m_sMotorStartCfg.wAtoBwTailHigh;
                // The configured high tailwind bandwidth is written under the name ATO_BW_RUN6.
                WriteStr = string.Format("#define \tATO_BW_RUN6\t\t\t\t\t{0:F1}\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 35.0;
                // The text "//30.0" directly after the value starts a C comment, so the compiler
                // only sees the formatted 35.00.
                WriteStr = string.Format("#define \tSPD_BW\t\t\t\t\t\t{0:F2}//30.0\t\t// speed bandwidth filter value，速度带宽的滤波值，经典值为5.0-40.0 \r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.85;
                WriteStr = string.Format("#define \tATT_COEF\t\t\t\t\t{0:F2}\t\t\t    // obeserver filter value，无需改动\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";

                HWstr += "/*转速参数值------------------------------------------------------------*/\r\n";
                HWstr += "/* motor run speed value */\r\n";
                // Kept as an integer so BASE_FREQ, which divides it by 60, gets a whole number;
                // 3000 is written as (3000).
                int_tmp = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
                WriteStr = string.Format("#define \tMOTOR_SPEED_BASE\t\t\t({0:D})\t\t        // 速度基准 RPM \r\n", int_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "/* motor start speed value */\r\n";
                HWstr += "//open 算法启动参数\r\n";
                // The open-loop forced-start values are fixed; the Omega start values below come
                // from the start configuration.
                float_tmp = 125.0;
                WriteStr = string.Format("#define \tMOTOR_OPEN_ACC\t\t\t\t({0:F2})\t\t\t// 强拖启动的增量(每载波周期加一次)\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.0;
                WriteStr = string.Format("#define \tMOTOR_OPEN_ACC_MIN\t\t\t({0:F2})\t\t\t// 强拖启动的初始速度\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 90.0;   
                WriteStr = string.Format("#define \tMOTOR_OPEN_ACC_CNT\t\t    ({0:F2})            // 强拖启动的执行次数(MOTOR_OPEN_ACC_CNT*256)\r\n", float_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define \tMOTOR_OPEN_ACC_CYCLE\t\t({0:D})\t\t\t    // OPEN启动循环拖动的次数\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "//OMEGA启动参数\r\n";
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaRampACC;
                WriteStr = string.Format("#define \tMotor_Omega_Ramp_ACC\t\t({0:F1})\t\t        // omega 启动的增量\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccMin;
                WriteStr = string.Format("#define \tMOTOR_OMEGA_ACC_MIN\t\t\t({0:F1})\t       \t    // omega 启动的最小切换转速(RPM)\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorStartCfg.wMotorOmegaAccEnd;
                WriteStr = string.Format("#define \tMOTOR_OMEGA_ACC_END\t\t\t({0:F1})\t \t\t    // omega 启动的限制转速(RPM)\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "/* motor loop control speed value */\r\n";
                float_tmp = 2000;
                WriteStr = string.Format("#define \tMOTOR_LOOP_RPM\t\t\t\t({0:F1})               // 由mode 0到mode1切换转速\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "/* motor run speed value */\r\n";
                HWstr += "//电机运行时最大最小转速、堵转保护转速\r\n";
                // The SMO minimum comes from the speed block, while the minimum and maximum rpm
                // come from the PWM speed mode block.
                float_tmp = m_sParamCfg.m_sMotorSpeedCfg.wMinSmo;
                WriteStr = string.Format("#define \tMOTOR_SPEED_MIN_SMO\t\t\t({0:F1})               // 运行最小转速(RPM)\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMin;
                WriteStr = string.Format("#define \tMOTOR_SPEED_MIN_RPM\t\t\t({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedMax;
                WriteStr = string.Format("#define \tMOTOR_SPEED_MAX_RPM\t\t\t({0:F1})               // 运行最大转速(RPM)\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "/******电机开机、关机的设置------------------------------------------------------*/\r\n";
                HWstr += "/* motor ON/0FF value */\r\n";
                // Both off thresholds are fixed; the on threshold and the speed curve limits below
                // come from the PWM speed mode block.
                float_tmp = 0.08;
                WriteStr = string.Format("#define \tOFFPWMDuty\t                _Q15({0:F2}) //3.55%   // 关机PWM占空比，小于该占空比关机\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "//关机PWM占空比，小于该占空比时关机\r\n";
                float_tmp = 1;
                WriteStr = string.Format("#define \tOFFPWMDutyHigh\t            _Q15({0:F2}) //3.55%   // 关机PWM占空比，大于该占空比关机\r\n", float_tmp);
                HWstr += WriteStr;
                // F2 rounds duties to hundredths, so a configured 0.044 is written as _Q15(0.04)
                // and finer steps are lost.
                float_tmp = m_sParamCfg.m_sPwmSpeedModeCfg.dOnOffPwmDuty;
                WriteStr = string.Format("#define \tONPWMDuty\t                _Q15({0:F2}) //4.4%   // 开机PWM占空比，大于该占空比时开机\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sPwmSpeedModeCfg.dMinPwmDuty;
                WriteStr = string.Format("#define \tMINPWMDuty\t                _Q15({0:F2})          // 速度曲线上最小PWM占空比\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sPwmSpeedModeCfg.dMaxPwmDuty;
                WriteStr = string.Format("#define \tMAXPWMDuty\t                _Q15({0:F2})          // 速度曲线上最大PWM占空比\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";

                HWstr += "/*******运行时的参数*****************/\r\n";
                HWstr += "/**电流环参数设置值------------------------------------------------------------*/\r\n";
                HWstr += "/* D axis parameter set value */\r\n";
                // Only DKP and DKI come from the run configuration; DKP1, DKI1 and the four Q-axis
                // gains that follow are fixed.
                float_tmp = m_sParamCfg.m_sMotorRunCfg.dDQKp;
                WriteStr = string.Format("#define \tDKP\t                        _Q12({0:F2})          // D axis KP   顺逆风启动和初始化阶段D轴PI\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorRunCfg.dDQKi;
                WriteStr = string.Format("#define \tDKI\t                        _Q12({0:F2})          // D axis KI   顺逆风启动和初始化阶段D轴PI\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 0.6;
                WriteStr = string.Format("#define \tDKP1\t                    _Q12({0:F2})          // D axis KP   电流环运行时候D轴PI\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.01;
                WriteStr = string.Format("#define \tDKI1\t                    _Q12({0:F2})          // D axis KI   电流环运行时候D轴PI\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "/* Q axis parameter set value */\r\n";
                float_tmp = 0.50;
                WriteStr = string.Format("#define \tQKP\t                        _Q12({0:F2})          // Q axis KP   顺逆风启动和初始化阶段Q轴PI\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.01;
                WriteStr = string.Format("#define \tQKI\t                        _Q12({0:F2})          // Q axis KI   顺逆风启动和初始化阶段Q轴PI\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 0.5;
                WriteStr = string.Format("#define \tQKP1\t                    _Q12({0:F2})          // Q axis KP   电流环运行时候D轴PI\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.01;
                WriteStr = string.Format("#define \tQKI1\t                    _Q12({0:F2})          // Q axis KI    电流环运行时候D轴PI\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "/* D Q axis output max limit */\r\n";
                // The four output limits are read from the direction block; this method does not
                // check the squared-sum bound mentioned in the emitted comment.
                float_tmp = m_sParamCfg.m_sMotorDirectionCfg.dDOutMax;
                WriteStr = string.Format("#define \tDOUTMAX\t                    _Q15({0:F2})          // D axis output max value \t//(DOUTMAX^2+QOUTMAX$2)<=1\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorDirectionCfg.dDOutMin;
                WriteStr = string.Format("#define \tDOUTMIN\t                    _Q15({0:F2})          // D axis output min value\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = m_sParamCfg.m_sMotorDirectionCfg.dQOutMax;
                WriteStr = string.Format("#define \tQOUTMAX\t                    _Q15({0:F2})          // Q axis output max value\t//(DOUTMAX^2+QOUTMAX$2)<=1\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorDirectionCfg.dQOutMin;
                WriteStr = string.Format("#define \tQOUTMIN\t                    _Q15({0:F2})          // Q axis output min value\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "/* current max current */\r\n";
                // QOUTINC is written as a plain integer, and QOUTCURRENT in amps with one decimal,
                // which QOUTVALUE then scales with I_Value.
                u_tmp =m_sParamCfg.m_sMotorRunCfg.wQOutInc;
                WriteStr = string.Format("#define \tQOUTINC                     ({0:D})               // 运行最小转速(RPM)\r\n", u_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorRunCfg.wQOutCurrent;
                WriteStr = string.Format("#define \tQOUTCURRENT\t\t\t\t    ({0:F1})              // 运行最小转速(RPM)\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "#define \tQOUTVALUE                   I_Value(QOUTCURRENT)\r\n";

                HWstr += "/*速度环参数设置值------------------------------------------------------------*/\r\n";
                // The speed loop period is fixed at 15 ms and segmented acceleration is disabled,
                // so only SKP0 and SKI0 come from the configuration.
                u_tmp = 15;
                WriteStr = string.Format("#define \tSPEED_LOOP_TIME             ({0:D})//20          // 速度环调节周期，单位：ms\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 0;
                WriteStr = string.Format("#define \tSpeedLoopIncSegAdaptState   ({0:D})              // 速度环爬坡分段加速功能，0--失能（固定一个爬坡加速度，一组PI） 1-- 使能（多个加速度多组PI）\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKp;
                WriteStr = string.Format("#define \tSKP0\t                    _Q12({0:F2})          // 初始KP\r\n", float_tmp);
                HWstr += WriteStr;

                // KI uses F3 rather than F2 so small integral gains such as 0.009 survive instead
                // of rounding to 0.01.
                float_tmp = m_sParamCfg.m_sMotorRunCfg.dSpeedLoopKi;
                WriteStr = string.Format("#define \tSKI0\t                    _Q12({0:F3})          // 初始KI\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 0.8;
                WriteStr = string.Format("#define \tSKP1\t                    _Q12({0:F2})          // 目標轉速大於25000RPM KP\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.009;
                WriteStr = string.Format("#define \tSKI1\t                    _Q12({0:F3})          // 目標轉速大於25000RPM KI\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 0.5;
                WriteStr = string.Format("#define \tSKP2\t                    _Q12({0:F2})          // 目標轉速大於15000RPM KP\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.01;
                WriteStr = string.Format("#define \tSKI2\t                    _Q12({0:F3})          // 目標轉速大於15000RPM KI\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 1.2;
                WriteStr = string.Format("#define \tSKP3\t                    _Q12({0:F2})          // 目標轉速大於11000RPM KP\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.015;
                WriteStr = string.Format("#define \tSKI3\t                    _Q12({0:F3})          // 目標轉速大於11000RPM KI\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = 1.2;
                WriteStr = string.Format("#define \tSKP4\t                    _Q12({0:F2})          // 目標轉速大於0RPM KP\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.01;
                WriteStr = string.Format("#define \tSKI4\t                    _Q12({0:F3})          // 目標轉速大於0RPM KP\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                // SpeedInc comes from the configured ramp increment, and IncStepValue from the
                // configured ramp decrement.
                u_tmp = m_sParamCfg.m_sMotorRunCfg.wSpeedRampInc;
                WriteStr = string.Format("#define \tSpeedInc                    ({0:D})               // 速度环加速的增量\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = m_sParamCfg.m_sMotorRunCfg.wSpeedRampDec;
                WriteStr = string.Format("#define \tIncStepValue                ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 0;
                // Written behind "//", so DecValue reaches the header only as a C comment and is
                // never defined.
                WriteStr = string.Format("//#define \tDecValue                    ({0:D})               // 速度环减速的减量\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                // The upper limit comes from the configuration, while the lower limit is always
                // the negative of I_Value(0.50).
                float_tmp = m_sParamCfg.m_sMotorRunCfg.dSOutMax;
                WriteStr = string.Format("#define \tSOUTMAX\t\t\t\t        I_Value({0:F1})       // speed loop output max value\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = 0.50;
                WriteStr = string.Format("#define \tSOUTMIN\t\t\t\t        -I_Value({0:F2})      // speed loop output min value\r\n", float_tmp);
                HWstr += WriteStr;

                HWstr += "/*模式选择设置值------------------------------------------------------------*/\r\n";
                HWstr += "/*TailWind mode*/\r\n";
                u_tmp = 0;
                WriteStr = string.Format("#define \tIPMtest                     ({0:D})               // IPM测试或者MOS测试，MCU输出固定占空比\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define \tNormalRun                   ({0:D})               // 正常按电机状态机运行\r\n", u_tmp);
                HWstr += WriteStr;
                // Only a value of exactly 1 selects NormalRun; 0 and any other value select
                // IPMtest.
                if (m_sParamCfg.m_sMotorSpeedCfg.wIpmState == 1)
                    HWstr += "#define\t\tIPMState\t\t\t        (NormalRun)\r\n";
                else
                    HWstr += "#define\t\tIPMState\t\t\t        (IPMtest)\r\n";
                HWstr += "\r\n";
                HWstr += "/*Driver Mode:3P3N or 6N*/\r\n";
                u_tmp = 0;
                WriteStr = string.Format("#define \tDriver_6N                   ({0:D})               // FOC 6N mode，一般适用于高压\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define \tDriver_3P3N                 ({0:D})               // FOC 3P3N mode，一般使用于低压\r\n", u_tmp);
                HWstr += WriteStr;
                // DriverMode is always Driver_3P3N, whatever the configuration holds.
                HWstr += "#define \tDriverMode\t\t\t        (Driver_3P3N)\r\n";
                HWstr += "\r\n";

                HWstr += "/*PWM high or low level Mode*/\r\n";
                u_tmp = 0;
                WriteStr = string.Format("#define \tHigh_Level                  ({0:D})               // IPM测试或者MOS测试，MCU输出固定占空比\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define \tLow_Level                   ({0:D})              // 正常按电机状态机运行\r\n", u_tmp);
                HWstr += WriteStr;
                // The PWM level is fixed to High_Level.
                HWstr += "#define \tPWM_Level_Mode\t\t\t    (High_Level)\r\n";
                HWstr += "\r\n";

                HWstr += "\r\n";
                HWstr += "/*speed loop mode*/\r\n";
                u_tmp = 0;
                WriteStr = string.Format("#define \tOUTLoop_Disable             ({0:D})               // 關閉外环\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define \tOUTLoop_Enable              ({0:D})              // 使能外环\r\n", u_tmp);
                HWstr += WriteStr;
                // A value of 1 enables the outer speed loop, and every other value disables it.
                if (m_sParamCfg.m_sMotorSpeedCfg.wOutLoopMode == 1)
                    HWstr += "#define \tOUTLoop_Mode                (OUTLoop_Enable)\r\n";
                else
                    HWstr += "#define \tOUTLoop_Mode                (OUTLoop_Disable)\r\n";
                HWstr += "\r\n";

                HWstr += "/*TailWind mode*/\r\n";
                u_tmp = 0;
                WriteStr = string.Format("#define \tNoTailWind                  ({0:D})               // 无逆风顺风判断\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define \tTailWind                    ({0:D})              // 逆风顺风判断\r\n", u_tmp);
                HWstr += WriteStr;
                // A value of 1 turns on tailwind detection, and every other value turns it off.
                if (m_sParamCfg.m_sMotorSpeedCfg.wTailWindMode == 1)
                    HWstr += "#define \tTailWind_Mode\t\t\t    (TailWind)\r\n";
                else
                    HWstr += "#define \tTailWind_Mode\t\t\t    (NoTailWind)\r\n";
                HWstr += "\r\n";

                HWstr += "/*open loop mode*/\r\n";
                u_tmp = 0;
                WriteStr = string.Format("#define \tOpen_Start                  ({0:D})               // 开环强拖启动\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define \tOmega_Start                 ({0:D})              // Omega启动\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 2;
                WriteStr = string.Format("#define \tOpen_Omega_Start            ({0:D})               // 先开环启，后Omega启动\r\n", u_tmp);
                HWstr += WriteStr;
                // The start mode is fixed to Omega_Start, so the open-loop constants above are
                // emitted but not selected.
                HWstr += "#define \tOpen_Start_Mode\t\t\t    (Omega_Start)\r\n";
                HWstr += "\r\n";
                
                
                HWstr += "/*sample resister mode*/\r\n";
                u_tmp = 1;
                WriteStr = string.Format("#define \tSingle_Resistor             ({0:D})               // 单电阻\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 0;
                WriteStr = string.Format("#define \tDouble_Resistor             ({0:D})              // 双电阻\r\n", u_tmp);
                HWstr += WriteStr;
                // Current sensing is fixed to a single shunt resistor.
                HWstr += "#define \tShunt_Resistor_Mode\t\t\t(Single_Resistor)\r\n";
                HWstr += "\r\n";
                HWstr += "#define \tCW     (0)\r\n";
                HWstr += "#define \tCCW    (1)\r\n";
                // A value of 1 selects CCW, and every other value selects CW.
                if (m_sParamCfg.m_sMotorDirectionCfg.wCWCCW == 1)
                    HWstr += "#define \tMOTORDIRECTION  (CCW)\r\n";
                else
                    HWstr += "#define \tMOTORDIRECTION  (CW)\r\n";
                HWstr += "\r\n";


                HWstr += "/*保护参数值------------------------------------------------------------------*/\r\n";
                HWstr += "/*** protect value ***/\r\n";
                u_tmp = 1;
                // D1 asks for at least one digit, so 1 prints as (1) and a two-digit number still
                // prints in full.
                WriteStr = string.Format("#define  Hardware_FO_Protect         ({0:D1})          // 硬件FO过流保护使能，适用于IPM有FO保护的场合\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 2;
                WriteStr = string.Format("#define  Hardware_CMP_Protect        ({0:D1})         // 硬件CMP比较过流保护使能，适用于MOS管应用场合\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 3;
                WriteStr = string.Format("#define  Hardware_FO_CMP_Protect     ({0:D1})         // 硬件CMP比较和FO过流保护都使能\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                // The format string has no placeholder, so u_tmp is ignored and the line always
                // selects Hardware_CMP_Protect.
                WriteStr = string.Format("#define  HardwareCurrent_Protect     (Hardware_CMP_Protect)   // 硬件过流保护实现方式，必选其一\r\n", u_tmp);
                HWstr += WriteStr;

                float_tmp = 20.00;
                WriteStr = string.Format("#define  OverSoftCurrentValue        I_Value({0:F2})         // 软件过流值\r\n", float_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define  CurrentRecoverEnable        ({0:D1})                // 过流保护使能位, 0，不使能；1，使能\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 200;
                WriteStr = string.Format("#define  OverCurrentRecoverTime      ({0:D})                 // 过流保护恢复时间，单位5ms\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                // The four protection enables are copied as numbers; the firmware reads 0 as off
                // and 1 as on, and this method passes other values through unchanged.
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wVolProtectEn;
                WriteStr = string.Format("#define  VoltageProtectEnable        ({0:D1})               // 电压保护，0,不使能；1，使能\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wStartProtectEn;
                WriteStr = string.Format("#define  StartProtectEnable          ({0:D1})               // 启动保护，0,不使能；1，使能\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wStallProtectEn;
                WriteStr = string.Format("#define  StallProtectEnable          ({0:D1})               // 堵转保护，0,不使能；1，使能\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wPhaseLossProtectEn;
                WriteStr = string.Format("#define  PhaseLossProtectEnable      ({0:D1})               // 缺相保护，0,不使能；1，使能\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                u_tmp = 1;
                WriteStr = string.Format("#define  FOCSPIEnable                ({0:D1})               // 使用SPI觀測FOC模塊參數\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                HWstr += "/***过压保护客户一般要求在正负百分之二十内***/\r\n";
                // The over- and under-voltage thresholds and their recovery values are written in
                // volts with one decimal.
                float_tmp = m_sParamCfg.m_sMotorProtectCfg.wOverVoltProtectVal;
                WriteStr = string.Format("#define  Over_Protect_Voltage        ({0:F1})               // 直流电压过压保护值，V\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorProtectCfg.wOverVoltRecoverVal;
                WriteStr = string.Format("#define  Over_Recover_Vlotage        ({0:F1})               // 直流电压过压保护恢复值，V\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorProtectCfg.wUnderVoltProtectVal;
                WriteStr = string.Format("#define  Under_Protect_Voltage       ({0:F1})               // 直流电压欠压保护值，V\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorProtectCfg.wUnderVoltRecoverVal;
                WriteStr = string.Format("#define  Under_Recover_Vlotage       ({0:F1})               // 直流电压欠压保护恢复值，V\r\n", float_tmp);
                HWstr += WriteStr;
                HWstr += "/*啟動保護參數*/\r\n";
                // The start and stall protection groups mix plain integers (back-EMF values and
                // recovery times) with one-decimal rpm and current values.
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wStartFailtEsVal;
                WriteStr = string.Format("#define  StartFailtEsValue           ({0:D})               // 啟動保護反電動勢參數\r\n", u_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorProtectCfg.wStalMinRPM;
                WriteStr = string.Format("#define  MOTOR_SPEED_STAL_MIN_RPM    ({0:F1})               // 啟動保護转速(RPM)\r\n", float_tmp);
                HWstr += WriteStr;
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wStartRecoverTime;
                WriteStr = string.Format("#define  StartRecoverTime            ({0:D})               // 啟動保護恢復時間\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "/*堵轉保護參數*/\r\n";
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wStallFailtEsVal;
                WriteStr = string.Format("#define  StallFailtEsValue           ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorProtectCfg.wStalMaxRPM;
                WriteStr = string.Format("#define  MOTOR_SPEED_STAL_MAX_RPM    ({0:F1})             // 堵转转速(RPM) \r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = m_sParamCfg.m_sMotorProtectCfg.dStallCurrentValue;
                WriteStr = string.Format("#define  StallCurrentValue1          I_Value({0:F1})     // stall over current value，堵转过流相電流峰值 \r\n", float_tmp);
                HWstr += WriteStr;
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wStallRecoverTime;
                WriteStr = string.Format("#define  StallRecoverTime            ({0:D})             // 堵轉保護恢復時間\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                float_tmp = m_sParamCfg.m_sMotorProtectCfg.dPhaseLossCurrentValue;
                WriteStr = string.Format("#define  PhaseLossCurrentValue       I_Value({0:F1})     // PhaseLossCurrentValue，缺相电流值 \r\n", float_tmp);
                HWstr += WriteStr;
                u_tmp = m_sParamCfg.m_sMotorProtectCfg.wPhaseLossRecoverTime;
                WriteStr = string.Format("#define  PhaseLossRecoverTime        ({0:D})              // 缺相保护时间，单位 5ms\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";
                u_tmp = 0;
                WriteStr = string.Format("#define  NO_Speed                      ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define  SpeedLinear                   ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 2;
                WriteStr = string.Format("#define  SpeedMultiCur                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                // 1 selects SpeedLinear and 2 selects SpeedMultiCur; 0 and any other value fall
                // back to NO_Speed.
                if (m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn == 1)
                    HWstr += "#define  SpeedMode                   (SpeedLinear)\r\n";
                else if (m_sParamCfg.m_sPwmSpeedModeCfg.wSpeedModeEn == 2)
                    HWstr += "#define  SpeedMode                   (SpeedMultiCur)\r\n";
                else
                    HWstr += "#define  SpeedMode                   (NO_Speed)\r\n";
                HWstr += "\r\n";
                HWstr += "/***正PWMduty or 负PWMduty Choose***/\r\n";
                u_tmp = 0;
                
                WriteStr = string.Format("#define  PosiPWMDUTY                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = 1;
                WriteStr = string.Format("#define  NegaPWMDUTY                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                // The duty polarity is always PosiPWMDUTY.
                HWstr += "#define  PWMDUTY_Choose              (PosiPWMDUTY)\r\n";
                HWstr += "\r\n";

                // Indices 0 through 11 are read through the main window; each result is stored in
                // a UInt16 and written as a plain integer.
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(0);
                WriteStr = string.Format("#define  GUIMultiSpeed0                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(1);
                WriteStr = string.Format("#define  GUIMultiSpeed1                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(2);
                WriteStr = string.Format("#define  GUIMultiSpeed2                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(3);
                WriteStr = string.Format("#define  GUIMultiSpeed3                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(4);
                WriteStr = string.Format("#define  GUIMultiSpeed4                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(5);
                WriteStr = string.Format("#define  GUIMultiSpeed5                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(6);
                WriteStr = string.Format("#define  GUIMultiSpeed6                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(7);
                WriteStr = string.Format("#define  GUIMultiSpeed7                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(8);
                WriteStr = string.Format("#define  GUIMultiSpeed8                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(9);
                WriteStr = string.Format("#define  GUIMultiSpeed9                 ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(10);
                WriteStr = string.Format("#define  GUIMultiSpeed10                ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                u_tmp = mainWindow.m_isw.GetMultiSpeedByIndex(11);
                WriteStr = string.Format("#define  GUIMultiSpeed11                ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";

                // The twelve duty entries are widened to double and written with one decimal.
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(0);
                WriteStr = string.Format("#define  GUIMultiDuty0               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(1);
                WriteStr = string.Format("#define  GUIMultiDuty1               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(2);
                WriteStr = string.Format("#define  GUIMultiDuty2               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(3);
                WriteStr = string.Format("#define  GUIMultiDuty3               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(4);
                WriteStr = string.Format("#define  GUIMultiDuty4               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(5);
                WriteStr = string.Format("#define  GUIMultiDuty5               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(6);
                WriteStr = string.Format("#define  GUIMultiDuty6               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(7);
                WriteStr = string.Format("#define  GUIMultiDuty7               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(8);
                WriteStr = string.Format("#define  GUIMultiDuty8               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(9);
                WriteStr = string.Format("#define  GUIMultiDuty9               ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(10);
                WriteStr = string.Format("#define  GUIMultiDuty10              ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;
                float_tmp = (double)mainWindow.m_isw.GetMultiDutyByIndex(11);
                WriteStr = string.Format("#define  GUIMultiDuty11              ({0:F1})\r\n", float_tmp);
                HWstr += WriteStr;

                u_tmp = 0;
                WriteStr = string.Format("#define  PWMCaptureLPF_Choose        ({0:D})\r\n", u_tmp);
                HWstr += WriteStr;
                HWstr += "\r\n";

                // The FG gain factor is fixed and written with three decimals.
                float_tmp = 0.991;
                WriteStr = string.Format("#define  FG_GainFactor               ({0:F3})\r\n", float_tmp);
                HWstr += WriteStr;

                // Closes the include guard opened by the #ifndef in the banner.
                HWstr += "#endif\r\n";

                // Removes the last character of the text, the line feed after #endif, so the file
                // ends in a carriage return.
                HWstr = HWstr.Substring(0, HWstr.Length - 1);

                // FileMode.Create truncates an existing file or creates a new one, so the whole
                // file is replaced; StreamWriter's default UTF-8 encoding keeps the Chinese
                // comment text readable.
                FileStream fs2 = new FileStream(path, FileMode.Create, FileAccess.Write);
                StreamWriter sw2 = new StreamWriter(fs2);
                sw2.Write(HWstr);
                sw2.Flush();
                // Closing the writer also closes the FileStream under it, and the second Close on
                // the stream is allowed.
                sw2.Close();
                fs2.Close();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Overwrites len bytes starting at offset in an existing file and leaves every other byte
        /// alone. For example, with a 4096-byte file, offset 256 and len 64, bytes 256 to 319 are
        /// replaced. It returns false for a null or empty name, a range it rejects, or any
        /// exception.
        /// </summary>
        public bool WriteArrayToBin(byte[] byEfuseBuf, string fileName, int offset, int len)
        {
            if (fileName == null || fileName == "")
            {
                return false;
            }
            try
            {
                //以读写的方式打开文件    
                FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                BinaryWriter bw = new BinaryWriter(fs);

                // OpenOrCreate makes a new file when none exists; its length is then 0, so the
                // range check below fails and the method returns false, leaving an empty file
                // behind.
                int filelen = (int)fs.Length;
                // The range has to end before the last byte. With a 100-byte file, offset 90 and
                // len 10 give 100 >= 100 and are rejected, while len 9 passes.
                if (offset >= filelen || (offset + len) >= filelen)
                {
                    bw.Close();
                    fs.Close();
                    return false;
                }

                //读取文件的所有数据  
                byte[] fileNameb = new byte[filelen];
                fs.Read(fileNameb, 0, filelen);

                // The loop reads byEfuseBuf up to index len-1, so a len above the buffer's 128
                // bytes throws here, before anything is written, and the method returns false.
                for (int i=0; i<len; i++)
                {
                    fileNameb[offset + i] = byEfuseBuf[i];
                }

                // The write starts at the offset and takes bytes from the start of the buffer; the
                // file is not truncated, so bytes outside the range keep their values.
                bw.Seek(offset, SeekOrigin.Begin);
                bw.Write(byEfuseBuf, 0, len);
                //清空缓冲区
                bw.Flush();
                //关闭流 
                bw.Close();
                fs.Close();

            }
            catch
            {
                // Any I/O or indexing exception ends up here and is reported only as false.
                return false;
            }

            return true;
        }

        /// <summary>
        /// In e-bike mode the target is whatever the text box currently shows, which is set either
        /// by browsing or by SetFilePath through InitUIContent.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (m_bIsEBike)
            {
                string fileName = textBox_HeaderFile.Text;
                // Setting DialogResult closes a window shown with ShowDialog, so a failed patch
                // closes the dialog with false instead of keeping it open.
                DialogResult = WriteArrayToBin(m_byEfuseBuf, fileName, m_offset, m_len);
            }
            else
                DialogResult = true;

            // Resets the mode so the next showing defaults to header mode unless SetEBikeFlag is
            // called again.
            m_bIsEBike = false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog with false; nothing is written and the stored path is kept.
            DialogResult = false;

            // Cancel resets the mode in the same way as OK.
            m_bIsEBike = false;
        }
    }
}
