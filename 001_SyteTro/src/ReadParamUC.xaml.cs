/*
 * Backs a motor debug panel that reads four 16-bit values from the device and writes a target
 * speed. The four values sit at offsets 0, 2, 4 and 6 from a base address that depends on the chip
 * type. Read buttons go through SendDebugCmdRdParam and run/stop go through SendDebugCmdTgtSpeed,
 * both to mainWindow.SendDebugCmd. Replies come back through SetParam, which picks a text box by
 * matching the address. Speeds are scaled so that 32767 stands for the configured base speed, in
 * both directions, so m_sParamCfg must be set before the control loads or converts any speed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Prod_SyteTro
{
    /// <summary>
    /// ReadParamUC.xaml 的交互逻辑
    /// </summary>
    public partial class ReadParamUC : UserControl
    {
        public MainWindow mainWindow;
        private ParamStructureDef _m_sParamCfg;
        public ParamStructureDef m_sParamCfg
        {
            set { _m_sParamCfg = value; }
            get { return _m_sParamCfg; }
        }
        /// <summary>
        /// SetParam compares reply addresses against this base, so a reply no longer matches any
        /// box if SetBasicReadAddr changes it between the request and the reply.
        /// </summary>
        private ushort m_wBasicReadAddr = 0x700;	//if chiptype==1 or \==3(no FOCTRACK), =0x700, otherwise =0x160
        /// <summary>
        /// Toggled by the loop-read button and overwritten when mainWindow calls SetLoopReadFlag;
        /// SetLoopReadColor draws the button from it.
        /// </summary>
        private bool m_bLoopReadFlag = false;
        private byte m_byIsLoadDefault = 0;

        public ReadParamUC()
        {
            InitializeComponent();
            // The cast throws if the application's main window is not a MainWindow.
            mainWindow = (MainWindow)Application.Current.MainWindow;
            LoadDefaultConfig();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Needs m_sParamCfg to be assigned already, because the base speed sets the slider's
            // range.
            SliderTicksVal(m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed);
            SetNotEditable(myTabGrid.Children);
        }

        internal void MainFormTxtChaned(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 设置Slider的tick
        /// </summary>
        /// <param name="dMaxVal">最大值 </param>
        public void SliderTicksVal(double dMaxVal)
        {

            slider_TgtSpd.Ticks = null;
            double dMin = 0;
            double dMax = 0;
            try
            {
                dMax = dMaxVal;
            }
            catch
            {
                dMax = 9000;
            }
            slider_TgtSpd.Minimum = dMin;
            slider_TgtSpd.Maximum = dMax;
            double dValue = 0;
            int iTick = 0;
            int iTickCount = 20;
            DoubleCollection doubleValue = new DoubleCollection();
            dValue = (dMax - dMin) / iTickCount;

            // The loop stops before iTickCount, so the maximum gets no tick: a base speed of 3000
            // gives a step of 150 and ticks 0 to 2850.
            for (iTick = 0; iTick < iTickCount; iTick++)
            {
                doubleValue.Add(dMin + dValue * iTick);
            }
            slider_TgtSpd.Ticks = doubleValue;
            slider_TgtSpd.Foreground = Brushes.White;
        }


        /// <summary>
        /// 全局参数配置初始化
        /// </summary>
        public bool LoadDefaultConfig()
        {
            ushort wTmp = 0;
            // Shows 0 as the target speed until UpdateUserConfigToUI fills in the stored value.
            txtBox_TgtSpeed.Text = wTmp.ToString();

            return true;
        }

        /// <summary>
        /// 界面转换为参数；
        /// </summary>
        public bool ConverUIToParam()
        {
            // Convert.ToUInt16 throws on text that is not a number or lies outside 0 to 65535, and
            // there is no fallback here, unlike CheckTgtSpeedValidation.
            m_sParamCfg.m_sSetPg3Cfg.wTgtSpeed = Convert.ToUInt16(txtBox_TgtSpeed.Text);
            return true;
        }

        /// <summary>
        /// xml和界面同步，内存---》界面；
        /// </summary>
        public int UpdateParaToUI()
        {
            // Only takes mainWindow's configuration; the controls are refreshed separately by
            // UpdateUserConfigToUI.
            m_sParamCfg = mainWindow.m_sParamCfg;
            return 0;
        }

        /// 显示用户配置值到界面;
        public bool UpdateUserConfigToUI()
        {
            m_byIsLoadDefault = 0x01;
            txtBox_TgtSpeed.Text = m_sParamCfg.m_sSetPg3Cfg.wTgtSpeed.ToString();
            return true;
        }

        public ushort ConverDouble2Word(double dTmp)
        {
            ushort wVal = 0;
            //round off
            if (dTmp > 0)
            {
                // Adding 5 to ten times the value and dividing by 10 adds 0.5, and the cast then
                // truncates: 12.46 gives 12, and 12.5 gives 13.
                wVal = (ushort)((dTmp * 10 + 5) / 10);
            }
            return wVal;
        }


        public int CheckValueValid(double dMin, double dMax, double dCurrent)
        {
            int iRet = 0;
            // Both bounds are inclusive; the result is 1 when the value is outside and 0
            // otherwise.
            if (dCurrent < dMin || dCurrent > dMax)
            {
                string strErrMsg = "invalid value, please input floating number between " + dMin + " and " + dMax;
                return 1;
            }
            return iRet;
        }

        public int CheckValueValid(int iMin, int iMax, ushort wCurrent)
        {
            int iRet = 0;
            // CheckTgtSpeedValidation calls this with 0 and the base speed, so 0 and the base
            // speed itself both pass.
            if (wCurrent < iMin || wCurrent > iMax)
            {
                string strErrMsg = "invalid value, please input decimal integer between " + iMin + " and " + iMax;
                return 1;
            }

            return iRet;
        }

        private void btn_ReadFbPower_Click(object sender, RoutedEventArgs e)
        {
            // Each read asks for 2 bytes at base plus 0, 2, 4 or 6, and SetParam uses the same
            // offsets to route the reply.
            ushort wDataAddr = m_wBasicReadAddr;	//offset =0x00
            SendDebugCmdRdParam(wDataAddr, 2);
        }

        private void btn_ReadActualSpd_Click(object sender, RoutedEventArgs e)
        {
            ushort wDataAddr = (ushort)(m_wBasicReadAddr + 2);	//offset =0x02
            SendDebugCmdRdParam(wDataAddr, 2);
        }

        private void btn_ReadFOCUD_Click(object sender, RoutedEventArgs e)
        {
            ushort wDataAddr = (ushort)(m_wBasicReadAddr + 4);	//offset =0x04
            SendDebugCmdRdParam(wDataAddr, 2);
        }

        private void btn_ReadFOCUQ_Click(object sender, RoutedEventArgs e)
        {
            ushort wDataAddr = (ushort)(m_wBasicReadAddr + 6);	//offset =0x06
            SendDebugCmdRdParam(wDataAddr, 2);
        }

        public int SendDebugCmdRdParam(ushort wDataAddr, ushort wBufSize)
        {
            int iRet = 0;
            byte[] byData = new byte[wBufSize];

            // Passes a zeroed buffer of wBufSize bytes. These reads pass 1 as the last argument,
            // while SendDebugCmdTgtSpeed passes 0.
            iRet = mainWindow.SendDebugCmd(byData, wDataAddr, wBufSize, 1);

            return iRet;
        }

        public void SetBasicReadAddr(byte byChipType)
        {


            // Chip types 1 and 3 read from 0x700 to 0x706; every other type reads from 0x160 to
            // 0x166.
            if (byChipType == 1 || byChipType == 3)//3=ZALLETO
                m_wBasicReadAddr = 0x00700 + 0x00;	//0x00700;   
            else
            {
                //会有，客户做的定制化；
                m_wBasicReadAddr = 0x00160 + 0x00;	//0x00160;
            }
        }

        public void SetParam(ushort wDataAddr, short i16Data)
        {

            // For example, with base 0x160 an address of 0x164 fills the FOCUD box. Only the
            // actual speed is rescaled, and an address matching no offset changes nothing.
            if (wDataAddr == m_wBasicReadAddr)
                txtb_FeedbackPower.Text = i16Data.ToString();
            else if (wDataAddr == m_wBasicReadAddr + 2)
                txtb_ActualSpeed.Text = ShowActualSpdVal(i16Data).ToString();
            else if (wDataAddr == m_wBasicReadAddr + 4)
                txtb_FOCUD.Text = i16Data.ToString();
            else if (wDataAddr == m_wBasicReadAddr + 6)
                txtb_FOCUQ.Text = i16Data.ToString();

        }

        public short ShowActualSpdVal(short i16ActualSpd)
        {
            short i16Val = 0;
            double dTmp = i16ActualSpd;
            double dBaseSpeed = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            // The raw value is a fraction of 32767 times the base speed: raw 16384 with base 3000
            // gives 1500.05, which is shown as 1500.
            dTmp = dTmp / 32767 * dBaseSpeed;
            //round off
            i16Val = ConverDouble2Int16(dTmp);

            return i16Val;
        }

        public short ConverDouble2Int16(double dTmp)
        {
            short wVal = 0;
            //round off
            wVal = (short)((dTmp * 10 + 5) / 10);
            return wVal;
        }

        private void btn_LoopRead_Click(object sender, RoutedEventArgs e)
        {
            // The new state goes to mainWindow before the loop-read command is sent.
            m_bLoopReadFlag = !m_bLoopReadFlag;
            mainWindow.SetLoopReadFlag(m_bLoopReadFlag);

            btnLoopReadClick();
        }

        public void btnLoopReadClick()
        {
            byte[] buf = new byte[4];
            // The same zeroed four-byte buffer is sent on every click, whether the flag has just
            // been turned on or off.
            mainWindow.SendDebugCmdLoopReadMT(buf);
        }


        public void SetLoopReadFlag(bool bLoopReadFlag)
        {
            m_bLoopReadFlag = bLoopReadFlag;
            // Only the stop case resets the caption here; SetLoopReadColor applies the full
            // running or stopped look.
            if (bLoopReadFlag == false)
                btn_LoopRead.Content = "StartRead";
        }

        public void SetLoopReadColor()
        {
            if (m_bLoopReadFlag)
            {
                btn_LoopRead.Content = "Reading...";
                btn_LoopRead.ToolTip = "Click to stop reading";
                btn_LoopRead.Focusable = true;
                btn_LoopRead.Focus();
                btn_LoopRead.Background = new SolidColorBrush(Color.FromRgb(255, 238, 248));
            }
            else
            {
                btn_LoopRead.Content = "StartRead";
                btn_LoopRead.ToolTip = "Click to start reading";
                btn_LoopRead.Focusable = false;
                // FindResource throws if the key is missing, and the as-cast yields null if the
                // resource is not a LinearGradientBrush.
                btn_LoopRead.Background = (this.FindResource("ButtonNormalBackground") as LinearGradientBrush);
            }
        }

        private void chkb_FeedbackPower_Click(object sender, RoutedEventArgs e)
        {

            // Indices 0 to 3 follow the order of the read offsets 0, 2, 4 and 6, and the second
            // argument is 1 while the box is checked.
            if (chkb_FeedbackPower.IsChecked == true)
            {
                mainWindow.SetReadParam(0, 1);
            }
            else
            {
                mainWindow.SetReadParam(0, 0);
            }
        }

        private void chkb_ActualSpd_Click(object sender, RoutedEventArgs e)
        {
            if (chkb_ActualSpd.IsChecked == true)
            {
                mainWindow.SetReadParam(1, 1);
            }
            else
            {
                mainWindow.SetReadParam(1, 0);
            }
        }

        private void chkb_FOCUD_Click(object sender, RoutedEventArgs e)
        {
            if (chkb_FOCUD.IsChecked == true)
            {
                mainWindow.SetReadParam(2, 1);
            }
            else
            {
                mainWindow.SetReadParam(2, 0);
            }
        }

        private void chkb_FOCUQ_Click(object sender, RoutedEventArgs e)
        {
            if (chkb_FOCUQ.IsChecked == true)
            {
                mainWindow.SetReadParam(3, 1);
            }
            else
            {
                mainWindow.SetReadParam(3, 0);
            }
        }
        private void txtBox_TgtSpeed_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter runs the same check as losing focus; the returned code is not used any
                // further.
                int iRet = CheckTgtSpeedValidation();
                if (iRet != 0)
                    return;
            }
        }

        private void txtBox_TgtSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckTgtSpeedValidation();
        }

        public int CheckTgtSpeedValidation()
        {
            string strTmp = txtBox_TgtSpeed.Text;
            ushort wVal = 0;
            // TryParse rejects empty text, signs, non-digits and values above 65535.
            bool bGet = UInt16.TryParse(strTmp, out wVal);
            int bRet = 0;
            if (bGet == false)
            {
                MessageBox.Show("Please input integer number.");
                wVal = m_sParamCfg.m_sSetPg3Cfg.wTgtSpeed;
                // Return codes are 0 when valid, 1 when out of range (from CheckValueValid) and 2
                // when the text cannot be parsed.
                bRet = 2;
            }
            else
            {
                int iMax = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
                bRet = CheckValueValid(0, iMax, wVal);
                if (bRet != 0)
                {
                    wVal = m_sParamCfg.m_sSetPg3Cfg.wTgtSpeed;
                }
            }

            // Both paths write back: the box shows either the accepted value or the previous
            // stored target, and that value is stored again.
            txtBox_TgtSpeed.Text = wVal.ToString();
            m_sParamCfg.m_sSetPg3Cfg.wTgtSpeed = wVal;

            return bRet;
        }

        public int SendDebugCmdTgtSpeed()
        {
            int iRet = 0;
            byte[] byData = new byte[2];

            ushort TgtSpdVal = CalcTgtSpeedValue();
            // The value goes high byte first: 16384 (0x4000) becomes 0x40 then 0x00.
            byData[0] = (byte)((TgtSpdVal >> 8) & 0xFF);
            byData[1] = (byte)(TgtSpdVal & 0xFF);
            ushort wBasicPara1;
            // Chip types 1 and 3 write to the fixed address 0x064E; other types write to
            // mainWindow.m_wBasicWriteAddr02 plus 0x4E.
            if (m_sParamCfg.m_sMotorParamCfg.byChipType == 1 || m_sParamCfg.m_sMotorParamCfg.byChipType == 3)	//3=ZALLETO
            {
                wBasicPara1 = 0x064E;		//sample_poleNum_posmode_tgtSpd  
            }
            else wBasicPara1 = (ushort)(mainWindow.m_wBasicWriteAddr02 + 0x004E);			// /sample_poleNum_test

            iRet = mainWindow.SendDebugCmd(byData, wBasicPara1, 2, 0);
            return iRet;
        }

        public ushort CalcTgtSpeedValue()
        {
            double dTgtVal = m_sParamCfg.m_sSetPg3Cfg.wTgtSpeed;
            double dBaseSpeed = m_sParamCfg.m_sMotorSpeedCfg.wBaseSpeed;
            ushort TgtSpdVal = 0;
            // This is the inverse of ShowActualSpdVal: a target of 1500 with base 3000 gives 0.5 ×
            // 32767 = 16383.5, which rounds to 16384.
            dTgtVal /= dBaseSpeed;
            dTgtVal *= 32767;

            TgtSpdVal = ConverDouble2Word(dTgtVal);
            return TgtSpdVal;
        }

        private void btn_Run_Click(object sender, RoutedEventArgs e)
        {
            SendDebugCmdTgtSpeed();
        }

        private void btn_Stop_Click(object sender, RoutedEventArgs e)
        {
            // Zeroes the stored target before sending, so the text box keeps its old value while
            // the config now holds 0.
            m_sParamCfg.m_sSetPg3Cfg.wTgtSpeed = 0;
            SendDebugCmdTgtSpeed();
        }


        public byte SetNotEditable(UIElementCollection uiControls)
        {

            // Recurses into Grids, into GroupBoxes whose Content is a Grid, and into ScrollViewers
            // whose Content is a StackPanel, and centres the text of every TextBox it finds.
            foreach (UIElement uI in uiControls)
            {
                if (uI is TextBox)
                {
                    (uI as TextBox).HorizontalContentAlignment = HorizontalAlignment.Center;
                }
                else if (uI is Grid)
                {
                    SetNotEditable((uI as Grid).Children);
                }
                else if (uI is GroupBox)
                {
                    if ((uI as GroupBox).Content is Grid)
                    {
                        Grid uIGrid = (uI as GroupBox).Content as Grid;
                        SetNotEditable(uIGrid.Children);
                    }
                }
                else if (uI is ScrollViewer)
                {
                    StackPanel sp = (uI as ScrollViewer).Content as StackPanel;
                    SetNotEditable(sp.Children);
                }
            }
            return 0;
        }
    }
}
